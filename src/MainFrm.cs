using System;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Win32;

namespace EduVNC
{
    public partial class MainFrm : Form
    {
        private Boolean AdvancedOptions = false;
        private Boolean CanEdit;

        public MainFrm()
        {
            this.InitializeComponent();
            this.TrayIcon.Icon = SystemIcons.Application;
            CanEdit = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            String[] names = new String[0];
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\EduVNC", false);
                if (key.GetValue("AdvancedOptions") != null)
                    AdvancedOptions = Convert.ToBoolean((String)key.GetValue("AdvancedOptions"));
                names = key.GetSubKeyNames();
                key.Close();
            }
            catch (Exception) { }
            foreach (String name in names)
                addTab(name);
            if (ServersTC.TabCount == 0)
                addTab("Control");
        }

        private void addTab(String name)
        {
            EduVNCServerTab tab = new EduVNCServerTab(this, name, AdvancedOptions);
            tab.allowEditing(CanEdit);
            ServersTC.TabPages.Add(tab);
        }

        private Boolean hasTab(String name)
        {
            foreach (EduVNCServerTab tab in ServersTC.TabPages)
                if (tab.getServiceName() == name)
                    return true;
            return false;
        }

        private void AddButton_Click(object sender, EventArgs e)
        {
            String name = "Control";
            for (Int32 i = 1; hasTab(name); i++)
                name = "Control" + i;
            addTab(name);
            ServersTC.SelectedIndex = ServersTC.TabCount - 1;
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            EduVNCServerTab tab = ServersTC.SelectedTab as EduVNCServerTab;
            if (tab != null)
            {
                tab.ServiceDestroy();
                ServersTC.TabPages.Remove(tab);
                tab.Dispose();
            }
        }

        public void doBalloon(String title, String text, Boolean force)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new Action<String, String, Boolean>(doBalloon), title, text, force);
            else if (this.Visible || force)
                TrayIcon.ShowBalloonTip(5000, title, text, ToolTipIcon.Info);
        }

        private void MainFrm_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
                this.Hide();
        }

        private void TrayIcon_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (EduVNCServerTab tab in ServersTC.TabPages)
                if (tab.ServerStarted())
                    tab.ServiceStop();
            TrayIcon.Visible = false;
        }
    }
}
