namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    partial class VirtualMachineConfiguration
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lPrompt;
        private System.Windows.Forms.Label lNameGroup;
        private System.Windows.Forms.Label lName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lHardwareResourcesGroup;
        private System.Windows.Forms.Label lNumberOfProcessors;
        private System.Windows.Forms.NumericUpDown nupProcessors;
        private System.Windows.Forms.NumericUpDown nupMemory;
        private System.Windows.Forms.Label lMemory;
        private System.Windows.Forms.Label lMB;
        private System.Windows.Forms.Label lStartAction;
        private System.Windows.Forms.Label lAutomaticStartActionGroup;
        private System.Windows.Forms.ComboBox cbxStartAction;
        private System.Windows.Forms.Label lDelaySeconds;
        private System.Windows.Forms.Label lStartupDelay;
        private System.Windows.Forms.TextBox txtStartupDelay;
        private System.Windows.Forms.ComboBox cbxShutdownAction;
        private System.Windows.Forms.Label lAutomaticStopAction;
        private System.Windows.Forms.Label lAutomaticStopActionGroup;
        private System.Windows.Forms.ErrorProvider errorProvider;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lPrompt = new System.Windows.Forms.Label();
            this.lNameGroup = new System.Windows.Forms.Label();
            this.lName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lHardwareResourcesGroup = new System.Windows.Forms.Label();
            this.lNumberOfProcessors = new System.Windows.Forms.Label();
            this.nupProcessors = new System.Windows.Forms.NumericUpDown();
            this.nupMemory = new System.Windows.Forms.NumericUpDown();
            this.lMemory = new System.Windows.Forms.Label();
            this.lMB = new System.Windows.Forms.Label();
            this.lStartAction = new System.Windows.Forms.Label();
            this.lAutomaticStartActionGroup = new System.Windows.Forms.Label();
            this.cbxStartAction = new System.Windows.Forms.ComboBox();
            this.lDelaySeconds = new System.Windows.Forms.Label();
            this.lStartupDelay = new System.Windows.Forms.Label();
            this.txtStartupDelay = new System.Windows.Forms.TextBox();
            this.cbxShutdownAction = new System.Windows.Forms.ComboBox();
            this.lAutomaticStopAction = new System.Windows.Forms.Label();
            this.lAutomaticStopActionGroup = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nupProcessors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMemory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(20, 20);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(357, 24);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Review new virtual machine configuration";
            // 
            // lNameGroup
            // 
            this.lNameGroup.AutoSize = true;
            this.lNameGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lNameGroup.Location = new System.Drawing.Point(20, 56);
            this.lNameGroup.Name = "lNameGroup";
            this.lNameGroup.Size = new System.Drawing.Size(49, 17);
            this.lNameGroup.TabIndex = 1;
            this.lNameGroup.Text = "Name";
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(47, 81);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(148, 17);
            this.lName.TabIndex = 2;
            this.lName.Text = "Virtual machine name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(47, 102);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(341, 22);
            this.txtName.TabIndex = 3;
            // 
            // lHardwareResourcesGroup
            // 
            this.lHardwareResourcesGroup.AutoSize = true;
            this.lHardwareResourcesGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lHardwareResourcesGroup.Location = new System.Drawing.Point(20, 136);
            this.lHardwareResourcesGroup.Name = "lHardwareResourcesGroup";
            this.lHardwareResourcesGroup.Size = new System.Drawing.Size(159, 17);
            this.lHardwareResourcesGroup.TabIndex = 4;
            this.lHardwareResourcesGroup.Text = "Hardware Resources";
            // 
            // lNumberOfProcessors
            // 
            this.lNumberOfProcessors.AutoSize = true;
            this.lNumberOfProcessors.Location = new System.Drawing.Point(47, 161);
            this.lNumberOfProcessors.Name = "lNumberOfProcessors";
            this.lNumberOfProcessors.Size = new System.Drawing.Size(152, 17);
            this.lNumberOfProcessors.TabIndex = 5;
            this.lNumberOfProcessors.Text = "Number of processors:";
            // 
            // nupProcessors
            // 
            this.nupProcessors.Location = new System.Drawing.Point(205, 158);
            this.nupProcessors.Maximum = new decimal(new int[] { 4, 0, 0, 0 });
            this.nupProcessors.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupProcessors.Name = "nupProcessors";
            this.nupProcessors.Size = new System.Drawing.Size(67, 22);
            this.nupProcessors.TabIndex = 6;
            this.nupProcessors.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nupMemory
            // 
            this.nupMemory.Location = new System.Drawing.Point(205, 184);
            this.nupMemory.Maximum = new decimal(new int[] { 32768, 0, 0, 0 });
            this.nupMemory.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nupMemory.Name = "nupMemory";
            this.nupMemory.Size = new System.Drawing.Size(67, 22);
            this.nupMemory.TabIndex = 8;
            this.nupMemory.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // lMemory
            // 
            this.lMemory.AutoSize = true;
            this.lMemory.Location = new System.Drawing.Point(47, 187);
            this.lMemory.Name = "lMemory";
            this.lMemory.Size = new System.Drawing.Size(101, 17);
            this.lMemory.TabIndex = 7;
            this.lMemory.Text = "Static memory:";
            // 
            // lMB
            // 
            this.lMB.AutoSize = true;
            this.lMB.Location = new System.Drawing.Point(278, 187);
            this.lMB.Name = "lMB";
            this.lMB.Size = new System.Drawing.Size(28, 17);
            this.lMB.TabIndex = 9;
            this.lMB.Text = "MB";
            // 
            // lStartAction
            // 
            this.lStartAction.AutoSize = true;
            this.lStartAction.Location = new System.Drawing.Point(47, 243);
            this.lStartAction.Name = "lStartAction";
            this.lStartAction.Size = new System.Drawing.Size(294, 17);
            this.lStartAction.TabIndex = 11;
            this.lStartAction.Text = "The action to be taken when the host started:";
            // 
            // lAutomaticStartActionGroup
            // 
            this.lAutomaticStartActionGroup.AutoSize = true;
            this.lAutomaticStartActionGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lAutomaticStartActionGroup.Location = new System.Drawing.Point(20, 218);
            this.lAutomaticStartActionGroup.Name = "lAutomaticStartActionGroup";
            this.lAutomaticStartActionGroup.Size = new System.Drawing.Size(169, 17);
            this.lAutomaticStartActionGroup.TabIndex = 10;
            this.lAutomaticStartActionGroup.Text = "Automatic Start Action";
            // 
            // cbxStartAction
            // 
            this.cbxStartAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStartAction.FormattingEnabled = true;
            this.cbxStartAction.Location = new System.Drawing.Point(47, 264);
            this.cbxStartAction.Name = "cbxStartAction";
            this.cbxStartAction.Size = new System.Drawing.Size(338, 24);
            this.cbxStartAction.TabIndex = 12;
            // 
            // lDelaySeconds
            // 
            this.lDelaySeconds.AutoSize = true;
            this.lDelaySeconds.Location = new System.Drawing.Point(242, 295);
            this.lDelaySeconds.Name = "lDelaySeconds";
            this.lDelaySeconds.Size = new System.Drawing.Size(61, 17);
            this.lDelaySeconds.TabIndex = 15;
            this.lDelaySeconds.Text = "seconds";
            // 
            // lStartupDelay
            // 
            this.lStartupDelay.AutoSize = true;
            this.lStartupDelay.Location = new System.Drawing.Point(47, 295);
            this.lStartupDelay.Name = "lStartupDelay";
            this.lStartupDelay.Size = new System.Drawing.Size(96, 17);
            this.lStartupDelay.TabIndex = 13;
            this.lStartupDelay.Text = "Startup delay:";
            // 
            // txtStartupDelay
            // 
            this.txtStartupDelay.Location = new System.Drawing.Point(148, 292);
            this.txtStartupDelay.Name = "txtStartupDelay";
            this.txtStartupDelay.Size = new System.Drawing.Size(88, 22);
            this.txtStartupDelay.TabIndex = 14;
            // 
            // cbxShutdownAction
            // 
            this.cbxShutdownAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxShutdownAction.FormattingEnabled = true;
            this.cbxShutdownAction.Location = new System.Drawing.Point(47, 372);
            this.cbxShutdownAction.Name = "cbxShutdownAction";
            this.cbxShutdownAction.Size = new System.Drawing.Size(338, 24);
            this.cbxShutdownAction.TabIndex = 18;
            // 
            // lAutomaticStopAction
            // 
            this.lAutomaticStopAction.AutoSize = true;
            this.lAutomaticStopAction.Location = new System.Drawing.Point(47, 351);
            this.lAutomaticStopAction.Name = "lAutomaticStopAction";
            this.lAutomaticStopAction.Size = new System.Drawing.Size(324, 17);
            this.lAutomaticStopAction.TabIndex = 17;
            this.lAutomaticStopAction.Text = "The action to be taken when the host is shutdown:";
            // 
            // lAutomaticStopActionGroup
            // 
            this.lAutomaticStopActionGroup.AutoSize = true;
            this.lAutomaticStopActionGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lAutomaticStopActionGroup.Location = new System.Drawing.Point(20, 326);
            this.lAutomaticStopActionGroup.Name = "lAutomaticStopActionGroup";
            this.lAutomaticStopActionGroup.Size = new System.Drawing.Size(167, 17);
            this.lAutomaticStopActionGroup.TabIndex = 16;
            this.lAutomaticStopActionGroup.Text = "Automatic Stop Action";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // VirtualMachineConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.cbxShutdownAction);
            this.Controls.Add(this.lAutomaticStopAction);
            this.Controls.Add(this.lAutomaticStopActionGroup);
            this.Controls.Add(this.txtStartupDelay);
            this.Controls.Add(this.lDelaySeconds);
            this.Controls.Add(this.lStartupDelay);
            this.Controls.Add(this.cbxStartAction);
            this.Controls.Add(this.lStartAction);
            this.Controls.Add(this.lAutomaticStartActionGroup);
            this.Controls.Add(this.lMB);
            this.Controls.Add(this.nupMemory);
            this.Controls.Add(this.lMemory);
            this.Controls.Add(this.nupProcessors);
            this.Controls.Add(this.lNumberOfProcessors);
            this.Controls.Add(this.lHardwareResourcesGroup);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lName);
            this.Controls.Add(this.lNameGroup);
            this.Controls.Add(this.lPrompt);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "VirtualMachineConfiguration";
            this.Size = new System.Drawing.Size(578, 423);
            ((System.ComponentModel.ISupportInitialize)(this.nupProcessors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMemory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
