using System;
using System.ServiceProcess;

using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using EduVNC.Classes;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace EduVNC
{
    public partial class EduVNCServerTab : TabPage
    {
        private EduVNCServer ServiceServer;
        private String ServiceName;
        private Boolean IsStarted;

        private MainFrm my_parent;

        private String HashedPassword = "";
        private String PasswordSalt = "";
        private Boolean isHashed = false;
        private Boolean AdvancedOptions = false;
        private Boolean useIPv6;
        private String askMessage;


        /// <summary>
        /// Order matters. Setting ServiceNameTB.Text fires ServiceNameTB_TextChanged, which copies
        /// the text back into ServiceName and the captions. Loading the registry fires the
        /// CheckedChanged and TextChanged handlers, and these are what can enable ServiceButton,
        /// which starts disabled. Auto-start runs only after that.
        /// </summary>
        public EduVNCServerTab(MainFrm mp, String myName, Boolean ao)
        {
            my_parent = mp;
            ServiceName = myName;
            AdvancedOptions = ao;
            this.InitializeComponent();
            this.ServiceNameTB.Text = this.ServiceName;
            getRegistryValues();
            if ((this.ServiceButton.Enabled) && (this.IsServiceCB.Checked))
                this.ServiceButton_Click(null, null);
            this.Show();
        }

        public void allowEditing(Boolean canEdit)
        {
            ServiceBox.Enabled = canEdit;
        }

        public String getServiceName()
        {
            return ServiceName;
        }
        public Boolean ServerStarted()
        {
            return IsStarted;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        /// <summary>
        /// Any failure, including a missing EduVNC key, unchecks service mode instead of
        /// propagating.
        /// </summary>
        private void eraseRegistryValues()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine;
                key = key.OpenSubKey("SOFTWARE\\EduVNC\\", true);
                key.DeleteSubKey(this.ServiceName);
                key.Close();
            }
            catch (Exception)
            {
                this.IsServiceCB.Checked = false;
            }
        }

        /// <summary>
        /// Writes under HKLM\SOFTWARE\EduVNC\&lt;ServiceName&gt;, which needs write access to HKLM.
        /// Every value is a string: booleans as "True"/"False" for Convert.ToBoolean, and the port
        /// as e.g. "5885". On failure service mode is unchecked.
        /// </summary>
        private void setRegistryValues()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine;
                // The using blocks close the intermediate keys. The returned subkey stays open
                // until 358.
                using (RegistryKey software = key.OpenSubKey("SOFTWARE", true))
                using (RegistryKey eduVNC = software.CreateSubKey("EduVNC"))
                    key = eduVNC.CreateSubKey(this.ServiceName);
                key.SetValue("Port", this.PortNum.Value.ToString());
                key.SetValue("Enabled", EnabledCB.Checked.ToString());
                key.SetValue("UsePassword", UsePassCB.Checked.ToString());
                key.SetValue("UseLog", this.UseLogCB.Checked.ToString());
                key.SetValue("ViewOnly", this.ViewOnlyCB.Checked.ToString());
                key.SetValue("IsService", this.IsServiceCB.Checked.ToString());
                key.SetValue("AskMe", this.AskMeCB.Checked.ToString());
                key.SetValue("UseBalloons", this.UseBalloonsCB.Checked.ToString());
                key.SetValue("ForceBalloons", this.ForceBalloonsCB.Checked.ToString());
                // Rehash only if the text changed since the last hash or no salt exists yet.
                // Otherwise the stored hash is written back unchanged.
                if (!isHashed || this.PasswordSalt.Length == 0)
                    hashPassword();
                key.SetValue("Password", this.HashedPassword);
                key.SetValue("PasswordHashed", this.isHashed.ToString());
                key.SetValue("PasswordSalt", this.PasswordSalt);
                key.Close();
            }
            catch (Exception){
                this.IsServiceCB.Checked = false;
            }
        }

        /// <summary>
        /// A missing key makes OpenSubKey return null, and the next GetValue throws. The catch then
        /// writes the current control values as defaults. Values loaded before a failure, such as a
        /// port outside 1..65535, are kept.
        /// </summary>
        private void getRegistryValues()
        {
            try
            {
                RegistryKey key;
                key = Registry.LocalMachine;
                key = key.OpenSubKey("SOFTWARE\\EduVNC\\" + this.ServiceName, false);
                if (key.GetValue("Port") != null)
                    this.PortNum.Value = Convert.ToDecimal((String)key.GetValue("Port"));
                if (key.GetValue("Password") != null)
                {
                    // The text box receives the stored hash, not the typed password. isHashed
                    // keeps that hash from being hashed again.
                    this.PasswordTB.Text = (String)key.GetValue("Password");
                    this.HashedPassword = (String)key.GetValue("Password");
                }
                if (key.GetValue("PasswordSalt") != null)
                {
                    this.PasswordSalt = (String)key.GetValue("PasswordSalt");
                }
                // Read after Password on purpose. Assigning PasswordTB.Text at 376 fires
                // PasswordTB_TextChanged, which clears isHashed, and this line restores the stored
                // flag.
                if (key.GetValue("PasswordHashed") != null)
                {
                    this.isHashed = Convert.ToBoolean((String)key.GetValue("PasswordHashed"));
                }
                if (key.GetValue("Enabled") != null)
                    EnabledCB.Checked = Convert.ToBoolean((String)key.GetValue("Enabled"));
                if (key.GetValue("UsePassword") != null)
                    UsePassCB.Checked = Convert.ToBoolean((String)key.GetValue("UsePassword"));
                if (key.GetValue("UseLog") != null)
                    this.UseLogCB.Checked = Convert.ToBoolean((String)key.GetValue("UseLog"));
                if (key.GetValue("ViewOnly") != null)
                    this.ViewOnlyCB.Checked = Convert.ToBoolean((String)key.GetValue("ViewOnly"));
                if (key.GetValue("IsService") != null)
                    this.IsServiceCB.Checked = Convert.ToBoolean((String)key.GetValue("IsService"));
                if (key.GetValue("AskMe") != null)
                    this.AskMeCB.Checked = Convert.ToBoolean((String)key.GetValue("AskMe"));
                if (key.GetValue("UseBalloons") != null)
                    this.UseBalloonsCB.Checked = Convert.ToBoolean((String)key.GetValue("UseBalloons"));
                if (key.GetValue("ForceBalloons") != null)
                    this.ForceBalloonsCB.Checked = Convert.ToBoolean((String)key.GetValue("ForceBalloons"));
                // useIPv6 and AskMessage are only read here, never written by setRegistryValues.
                if (AdvancedOptions)
                {
                    if (key.GetValue("useIPv6") != null)
                        useIPv6 = Convert.ToBoolean((String)key.GetValue("useIPv6"));
                    if (key.GetValue("AskMessage") != null)
                        askMessage = (String)key.GetValue("AskMessage");
                }
                key.Close();
            }
            catch (Exception)
            {
                this.setRegistryValues();
            }
        }

        /// <summary>
        /// Passing false locks every setting while the server runs. Otherwise most controls follow
        /// EnabledCB, but PasswordTB follows UsePassCB.
        /// </summary>
        private void enControl(Boolean enabled)
        {
            this.PortNum.Enabled = EnabledCB.Checked && enabled;
            this.UsePassCB.Enabled = EnabledCB.Checked && enabled;
            this.PasswordTB.Enabled = UsePassCB.Checked && enabled;
            this.UseLogCB.Enabled = EnabledCB.Checked && enabled;
            this.IsServiceCB.Enabled = EnabledCB.Checked && enabled;
            this.ViewOnlyCB.Enabled = EnabledCB.Checked && enabled;
            this.ServiceNameTB.Enabled = (EnabledCB.Checked && enabled && !IsServiceCB.Checked);
            this.ServiceSave.Enabled = (EnabledCB.Checked && enabled && IsServiceCB.Checked);
            this.AskMeCB.Enabled = EnabledCB.Checked && enabled;
            this.UseBalloonsCB.Enabled = EnabledCB.Checked && enabled;
            this.ForceBalloonsCB.Enabled = EnabledCB.Checked && UseBalloonsCB.Checked && enabled;
        }
        private void UsePassCB_CheckedChanged(object sender, EventArgs e)
        {
            PasswordTB.Enabled = UsePassCB.Checked;
            // Start needs the port enabled and either a non-empty password or no password
            // required.
            ServiceButton.Enabled = (EnabledCB.Checked && ((PasswordTB.Text != "") || !UsePassCB.Checked));
            this.ServiceSave.Enabled = (IsServiceCB.Checked && ServiceButton.Enabled);
        }

        private void EnabledCB_CheckedChanged(object sender, EventArgs e)
        {
            enControl(EnabledCB.Checked);
            ServiceButton.Enabled = (EnabledCB.Checked && ((PasswordTB.Text != "") || !UsePassCB.Checked));
            this.ServiceSave.Enabled = (IsServiceCB.Checked && ServiceButton.Enabled);
        }
        /// <summary>
        /// The event source is created in the "EduVNC" log on first use. Errors are swallowed, so
        /// logging cannot break start or stop.
        /// </summary>
        internal void addLog(String Message, String value)
        {
            if (UseLogCB.Checked)
            {
                try
                {
                    if (!System.Diagnostics.EventLog.SourceExists(this.ServiceName))
                        System.Diagnostics.EventLog.CreateEventSource(this.ServiceName, "EduVNC");
                    System.Diagnostics.EventLog.WriteEntry(this.ServiceName, Message + ":" + value, EventLogEntryType.Information);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// No-op when not running. On failure IsStarted stays true and the exception is rethrown.
        /// </summary>
        public void ServiceStop()
        {
            if (IsStarted)
            {
                try
                {
                    this.ServiceServer.Stop();
                    EnabledCB.Enabled = true;
                    enControl(true);
                    this.ServiceButton.Text = "Start";
                    this.IsStarted = false;
                }
                catch (Exception e1)
                {
                    addLog("Error", "Failed to stop service: " + this.ServiceName + Environment.NewLine + e1.ToString());
                    throw;
                }
            }
        }

        public void ServiceDestroy()
        {
            if(IsStarted)
                ServiceStop();
            eraseRegistryValues();
        }
        /// <summary>
        /// Controls are locked before the server is built so settings cannot change mid-start. On
        /// failure they are unlocked and the exception rethrown.
        /// </summary>
        public void ServiceStart()
        {
            if (!IsStarted)
            {
                try
                {
                    EnabledCB.Enabled = false;
                    enControl(false);
                    if (!isHashed || PasswordSalt.Length == 0)
                        hashPassword();
                    ServiceServer = new EduVNCServer(this, this.ServiceName, Convert.ToInt32(PortNum.Value), HashedPassword, ViewOnlyCB.Checked, UsePassCB.Checked, UseLogCB.Checked, AskMeCB.Checked, PasswordSalt);
                    ServiceServer.setIPv6(useIPv6);
                    // A null message leaves the server's own askMsg as it is.
                    if (askMessage != null)
                        ServiceServer.askMsg = askMessage;
                    this.ServiceServer.Start();
                    ServiceButton.Text = "Stop";
                    this.IsStarted = true;
                }
                catch (Exception e1)
                {
                    addLog("Error", "Failed to start service: "+this.ServiceName+Environment.NewLine+e1.ToString());
                    EnabledCB.Enabled = true;
                    enControl(true);
                    this.ServiceButton.Text = "Start";
                    this.IsStarted = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// In service mode unsaved settings are saved first. Start or stop errors show as the
        /// "Error" caption with IsStarted reset.
        /// </summary>
        private void ServiceButton_Click(object sender, EventArgs e)
        {
            if (EnabledCB.Checked && ServiceButton.Enabled)
            {
                if (IsServiceCB.Checked && ServiceSave.Enabled)
                    this.ServiceSave_Click(null, null);
                try
                {
                    if (!IsStarted)
                        this.ServiceStart();
                    else
                        this.ServiceStop();
                }
                catch (Exception)
                {
                    this.IsStarted = false;
                    ServiceButton.Text = "Error";
                }
            }
        }

        private void PasswordTB_TextChanged(object sender, EventArgs e)
        {
            // Also requires a service name. Any edit marks the password unhashed so the next save
            // or start rehashes it.
            this.ServiceButton.Enabled = (EnabledCB.Checked && ((PasswordTB.Text != "") || !UsePassCB.Checked) && this.ServiceNameTB.Text != "");
            this.ServiceSave.Enabled = (IsServiceCB.Checked && ServiceButton.Enabled);
            this.isHashed = false;
        }

        private void ServiceNameTB_TextChanged(object sender, EventArgs e)
        {
            ServiceNameTB.Text.Replace(" ", "");
            ServiceName = ServiceNameTB.Text;
            this.ServiceBox.Text = this.ServiceName;
            this.Text = this.ServiceName;
        }

        private void ServiceSave_Click(object sender, EventArgs e)
        {
            setRegistryValues();
            this.ServiceSave.Enabled = false;
        }

        private void IsServiceCB_CheckedChanged(object sender, EventArgs e)
        {
            // An empty name forces the box unchecked. That re-enters this handler once with no
            // further change.
            if (ServiceNameTB.Text == "")
            {
                IsServiceCB.Checked = false;
            }
            else
            {
                this.ServiceNameTB.Enabled = !this.IsServiceCB.Checked;
                this.ServiceSave.Enabled = (IsServiceCB.Checked && ServiceButton.Enabled);
            }
        }

        public void doBalloon(String title, String text)
        {
            if (UseBalloonsCB.Checked)
            {
                my_parent.doBalloon(title, text, ForceBalloonsCB.Checked);
            }
        }

        /// <summary>
        /// Hash is SHA-1 over UTF-8 of password followed by salt, written as lowercase hex. The 20
        /// digest bytes become 40 characters. A salt, once set, is reused for every later rehash.
        /// </summary>
        private void hashPassword()
        {
            SHA1Managed hash = new SHA1Managed();
            StringBuilder sb = new StringBuilder();
            Byte[] mdRes;
            if (PasswordSalt.Length == 0)
            {
                // 16 random bytes encode to a 24-character Base64 salt.
                Byte[] saltBytes = new Byte[16];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                    rng.GetBytes(saltBytes);
                PasswordSalt = Convert.ToBase64String(saltBytes);
            }
            mdRes = hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(PasswordTB.Text + PasswordSalt));
            foreach (Byte b in mdRes)
                sb.Append(b.ToString("x2"));
            HashedPassword = sb.ToString();
            this.isHashed = true;
        }

        private void UseBalloonsCB_CheckedChanged(object sender, EventArgs e)
        {
            this.ForceBalloonsCB.Enabled = UseBalloonsCB.Checked;
        }

        private void ForceBalloonsCB_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
