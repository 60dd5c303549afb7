namespace EduVNC
{
    partial class EduVNCServerTab
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceBox = new System.Windows.Forms.GroupBox();
            this.ViewOnlyCB = new System.Windows.Forms.CheckBox();
            this.ServiceSave = new System.Windows.Forms.Button();
            this.IsServiceCB = new System.Windows.Forms.CheckBox();
            this.ServiceNameTB = new System.Windows.Forms.TextBox();
            this.ServiceButton = new System.Windows.Forms.Button();
            this.UseLogCB = new System.Windows.Forms.CheckBox();
            this.UsePassCB = new System.Windows.Forms.CheckBox();
            this.EnabledCB = new System.Windows.Forms.CheckBox();
            this.PasswordTB = new System.Windows.Forms.TextBox();
            this.AskMeCB = new System.Windows.Forms.CheckBox();
            this.UseBalloonsCB = new System.Windows.Forms.CheckBox();
            this.ForceBalloonsCB = new System.Windows.Forms.CheckBox();
            this.PortNum = new System.Windows.Forms.NumericUpDown();
            this.ServiceBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PortNum)).BeginInit();
            this.SuspendLayout();
            // 
            // ServiceBox
            // 
            this.ServiceBox.Controls.Add(this.ViewOnlyCB);
            this.ServiceBox.Controls.Add(this.ServiceSave);
            this.ServiceBox.Controls.Add(this.IsServiceCB);
            this.ServiceBox.Controls.Add(this.ServiceNameTB);
            this.ServiceBox.Controls.Add(this.ServiceButton);
            this.ServiceBox.Controls.Add(this.UseLogCB);
            this.ServiceBox.Controls.Add(this.UsePassCB);
            this.ServiceBox.Controls.Add(this.EnabledCB);
            this.ServiceBox.Controls.Add(this.PasswordTB);
            this.ServiceBox.Controls.Add(this.AskMeCB);
            this.ServiceBox.Controls.Add(this.UseBalloonsCB);
            this.ServiceBox.Controls.Add(this.ForceBalloonsCB);
            this.ServiceBox.Controls.Add(this.PortNum);
            this.ServiceBox.Location = new System.Drawing.Point(7, 3);
            this.ServiceBox.Name = "ServiceBox";
            this.ServiceBox.Size = new System.Drawing.Size(363, 278);
            this.ServiceBox.TabIndex = 17;
            this.ServiceBox.TabStop = false;
            this.ServiceBox.Text = "Control";
            // 
            // ViewOnlyCB
            // 
            this.ViewOnlyCB.AutoSize = true;
            this.ViewOnlyCB.Location = new System.Drawing.Point(17, 127);
            this.ViewOnlyCB.Name = "ViewOnlyCB";
            this.ViewOnlyCB.Size = new System.Drawing.Size(159, 17);
            this.ViewOnlyCB.TabIndex = 27;
            this.ViewOnlyCB.Text = "View only, no remote control";
            this.ViewOnlyCB.UseVisualStyleBackColor = true;
            // 
            // ServiceSave
            // 
            this.ServiceSave.Enabled = false;
            this.ServiceSave.Location = new System.Drawing.Point(169, 245);
            this.ServiceSave.Name = "ServiceSave";
            this.ServiceSave.Size = new System.Drawing.Size(180, 23);
            this.ServiceSave.TabIndex = 26;
            this.ServiceSave.Text = "Save Settings to Registry";
            this.ServiceSave.UseVisualStyleBackColor = true;
            this.ServiceSave.Click += new System.EventHandler(this.ServiceSave_Click);
            // 
            // IsServiceCB
            // 
            this.IsServiceCB.AutoSize = true;
            this.IsServiceCB.Location = new System.Drawing.Point(17, 78);
            this.IsServiceCB.Name = "IsServiceCB";
            this.IsServiceCB.Size = new System.Drawing.Size(129, 17);
            this.IsServiceCB.TabIndex = 25;
            this.IsServiceCB.Text = "Run as service name:";
            this.IsServiceCB.UseVisualStyleBackColor = true;
            this.IsServiceCB.CheckedChanged += new System.EventHandler(this.IsServiceCB_CheckedChanged);
            // 
            // ServiceNameTB
            // 
            this.ServiceNameTB.Location = new System.Drawing.Point(169, 75);
            this.ServiceNameTB.MaxLength = 10;
            this.ServiceNameTB.Name = "ServiceNameTB";
            this.ServiceNameTB.Size = new System.Drawing.Size(180, 20);
            this.ServiceNameTB.TabIndex = 23;
            this.ServiceNameTB.Text = "Control";
            this.ServiceNameTB.WordWrap = false;
            this.ServiceNameTB.TextChanged += new System.EventHandler(this.ServiceNameTB_TextChanged);
            // 
            // ServiceButton
            // 
            this.ServiceButton.Enabled = false;
            this.ServiceButton.Location = new System.Drawing.Point(17, 19);
            this.ServiceButton.Name = "ServiceButton";
            this.ServiceButton.Size = new System.Drawing.Size(114, 24);
            this.ServiceButton.TabIndex = 20;
            this.ServiceButton.Text = "Start";
            this.ServiceButton.UseVisualStyleBackColor = true;
            this.ServiceButton.Click += new System.EventHandler(this.ServiceButton_Click);
            // 
            // UseLogCB
            // 
            this.UseLogCB.AutoSize = true;
            this.UseLogCB.Location = new System.Drawing.Point(17, 196);
            this.UseLogCB.Name = "UseLogCB";
            this.UseLogCB.Size = new System.Drawing.Size(141, 17);
            this.UseLogCB.TabIndex = 19;
            this.UseLogCB.Text = "Log activity to EventLog";
            this.UseLogCB.UseVisualStyleBackColor = true;
            // 
            // UsePassCB
            // 
            this.UsePassCB.AutoSize = true;
            this.UsePassCB.Checked = true;
            this.UsePassCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.UsePassCB.Location = new System.Drawing.Point(17, 104);
            this.UsePassCB.Name = "UsePassCB";
            this.UsePassCB.Size = new System.Drawing.Size(111, 17);
            this.UsePassCB.TabIndex = 15;
            this.UsePassCB.Text = "Password protect:";
            this.UsePassCB.UseVisualStyleBackColor = true;
            this.UsePassCB.CheckedChanged += new System.EventHandler(this.UsePassCB_CheckedChanged);
            // 
            // EnabledCB
            // 
            this.EnabledCB.AutoSize = true;
            this.EnabledCB.Checked = true;
            this.EnabledCB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EnabledCB.Location = new System.Drawing.Point(17, 52);
            this.EnabledCB.Name = "EnabledCB";
            this.EnabledCB.Size = new System.Drawing.Size(98, 17);
            this.EnabledCB.TabIndex = 14;
            this.EnabledCB.Text = "Enable on port:";
            this.EnabledCB.UseVisualStyleBackColor = true;
            this.EnabledCB.CheckedChanged += new System.EventHandler(this.EnabledCB_CheckedChanged);
            // 
            // PasswordTB
            // 
            this.PasswordTB.Location = new System.Drawing.Point(169, 101);
            this.PasswordTB.Name = "PasswordTB";
            this.PasswordTB.Size = new System.Drawing.Size(180, 20);
            this.PasswordTB.TabIndex = 13;
            this.PasswordTB.UseSystemPasswordChar = true;
            this.PasswordTB.TextChanged += new System.EventHandler(this.PasswordTB_TextChanged);
            // 
            // AskMeCB
            // 
            this.AskMeCB.AutoSize = true;
            this.AskMeCB.Location = new System.Drawing.Point(17, 173);
            this.AskMeCB.Name = "AskMeCB";
            this.AskMeCB.Size = new System.Drawing.Size(106, 17);
            this.AskMeCB.TabIndex = 0;
            this.AskMeCB.Text = "Ask for permission";
            this.AskMeCB.UseVisualStyleBackColor = true;
            // 
            // UseBalloonsCB
            // 
            this.UseBalloonsCB.AutoSize = true;
            this.UseBalloonsCB.Location = new System.Drawing.Point(17, 150);
            this.UseBalloonsCB.Name = "UseBalloonsCB";
            this.UseBalloonsCB.Size = new System.Drawing.Size(144, 17);
            this.UseBalloonsCB.TabIndex = 0;
            this.UseBalloonsCB.Text = "Use balloon notifications";
            this.UseBalloonsCB.UseVisualStyleBackColor = true;
            this.UseBalloonsCB.CheckedChanged += new System.EventHandler(this.UseBalloonsCB_CheckedChanged);
            // 
            // ForceBalloonsCB
            // 
            this.ForceBalloonsCB.AutoSize = true;
            this.ForceBalloonsCB.Enabled = false;
            this.ForceBalloonsCB.Location = new System.Drawing.Point(169, 150);
            this.ForceBalloonsCB.Name = "ForceBalloonsCB";
            this.ForceBalloonsCB.Size = new System.Drawing.Size(159, 17);
            this.ForceBalloonsCB.TabIndex = 0;
            this.ForceBalloonsCB.Text = "Force balloons when hidden";
            this.ForceBalloonsCB.UseVisualStyleBackColor = true;
            this.ForceBalloonsCB.CheckedChanged += new System.EventHandler(this.ForceBalloonsCB_CheckedChanged);
            // 
            // PortNum
            // 
            this.PortNum.Location = new System.Drawing.Point(169, 49);
            this.PortNum.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.PortNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.PortNum.Name = "PortNum";
            this.PortNum.Size = new System.Drawing.Size(82, 20);
            this.PortNum.TabIndex = 11;
            this.PortNum.Value = new decimal(new int[] {
            5885,
            0,
            0,
            0});
            // 
            // ServiceTab
            // 
            this.Controls.Add(this.ServiceBox);
            this.Location = new System.Drawing.Point(4, 22);
            this.Name = "ServiceTab";
            this.Size = new System.Drawing.Size(376, 284);
            this.TabIndex = 3;
            this.Text = "Control";
            this.UseVisualStyleBackColor = true;
            this.ServiceBox.ResumeLayout(false);
            this.ServiceBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PortNum)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox ServiceBox;
        private System.Windows.Forms.CheckBox ViewOnlyCB;
        private System.Windows.Forms.Button ServiceSave;
        private System.Windows.Forms.CheckBox IsServiceCB;
        private System.Windows.Forms.TextBox ServiceNameTB;
        private System.Windows.Forms.Button ServiceButton;
        private System.Windows.Forms.CheckBox UseLogCB;
        private System.Windows.Forms.CheckBox UsePassCB;
        private System.Windows.Forms.CheckBox EnabledCB;
        private System.Windows.Forms.TextBox PasswordTB;
        private System.Windows.Forms.NumericUpDown PortNum;
        private System.Windows.Forms.CheckBox AskMeCB;
        private System.Windows.Forms.CheckBox UseBalloonsCB;
        private System.Windows.Forms.CheckBox ForceBalloonsCB;
    }
}
