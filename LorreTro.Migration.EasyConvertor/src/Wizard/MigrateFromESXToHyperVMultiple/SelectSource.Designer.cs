namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    partial class SelectSource
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lDescription = new System.Windows.Forms.Label();
            this.lPrompt = new System.Windows.Forms.Label();
            this.lAddress = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lUserName = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lPassword = new System.Windows.Forms.Label();
            this.cbxUseWindowsCredentials = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lDescription
            // 
            this.lDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lDescription.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lDescription.Location = new System.Drawing.Point(20, 20);
            this.lDescription.Name = "lDescription";
            this.lDescription.Size = new System.Drawing.Size(503, 101);
            this.lDescription.TabIndex = 0;
            this.lDescription.Text = "This wizard will automatically convert virtual machine hosted on VMware infrastru" +
                "cture to virtual machine that is compatible with Microsoft virtualization and de" +
                "ploy it to Hyper-V host.";
            // 
            // lPrompt
            // 
            this.lPrompt.Location = new System.Drawing.Point(20, 134);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(503, 72);
            this.lPrompt.TabIndex = 1;
            this.lPrompt.Text = "To select virtual machine directly from VMware host, enter IP address or host name" +
                ". To browse multiple hosts and select virtual machine, enter the IP address or n" +
                "ame of vCenter Server.";
            // 
            // lAddress
            // 
            this.lAddress.AutoSize = true;
            this.lAddress.Location = new System.Drawing.Point(63, 221);
            this.lAddress.Name = "lAddress";
            this.lAddress.Size = new System.Drawing.Size(120, 17);
            this.lAddress.TabIndex = 2;
            this.lAddress.Text = "IP address/Name:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(204, 218);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(281, 22);
            this.txtAddress.TabIndex = 3;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(204, 246);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(281, 22);
            this.txtUserName.TabIndex = 5;
            // 
            // lUserName
            // 
            this.lUserName.AutoSize = true;
            this.lUserName.Location = new System.Drawing.Point(63, 249);
            this.lUserName.Name = "lUserName";
            this.lUserName.Size = new System.Drawing.Size(83, 17);
            this.lUserName.TabIndex = 4;
            this.lUserName.Text = "User Name:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(204, 274);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(281, 22);
            this.txtPassword.TabIndex = 7;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Location = new System.Drawing.Point(63, 277);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new System.Drawing.Size(73, 17);
            this.lPassword.TabIndex = 6;
            this.lPassword.Text = "Password:";
            // 
            // cbxUseWindowsCredentials
            // 
            this.cbxUseWindowsCredentials.AutoSize = true;
            this.cbxUseWindowsCredentials.Enabled = false;
            this.cbxUseWindowsCredentials.Location = new System.Drawing.Point(204, 312);
            this.cbxUseWindowsCredentials.Name = "cbxUseWindowsCredentials";
            this.cbxUseWindowsCredentials.Size = new System.Drawing.Size(240, 21);
            this.cbxUseWindowsCredentials.TabIndex = 8;
            this.cbxUseWindowsCredentials.Text = "Use Windows session credentials";
            this.cbxUseWindowsCredentials.UseVisualStyleBackColor = true;
            // 
            // SelectSource
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.cbxUseWindowsCredentials);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lUserName);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lAddress);
            this.Controls.Add(this.lPrompt);
            this.Controls.Add(this.lDescription);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SelectSource";
            this.Size = new System.Drawing.Size(578, 423);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lPrompt;
        private System.Windows.Forms.Label lAddress;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.CheckBox cbxUseWindowsCredentials;
        private System.Windows.Forms.Label lDescription;
    }
}
