namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    partial class Summary
    {
        private System.Windows.Forms.Label lSelectedSettingsSummary;
        private System.Windows.Forms.ListView lvSettings;
        private System.Windows.Forms.CheckBox cbxStartAfterDeploying;
        private System.Windows.Forms.Label lNote;
        private System.Windows.Forms.Label lPrompt;

        private void InitializeComponent()
        {
            this.lSelectedSettingsSummary = new System.Windows.Forms.Label();
            this.lvSettings = new System.Windows.Forms.ListView();
            this.lPrompt = new System.Windows.Forms.Label();
            this.cbxStartAfterDeploying = new System.Windows.Forms.CheckBox();
            this.lNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lSelectedSettingsSummary
            // 
            this.lSelectedSettingsSummary.AutoSize = true;
            this.lSelectedSettingsSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectedSettingsSummary.Location = new System.Drawing.Point(13, 61);
            this.lSelectedSettingsSummary.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lSelectedSettingsSummary.Name = "lSelectedSettingsSummary";
            this.lSelectedSettingsSummary.Size = new System.Drawing.Size(157, 13);
            this.lSelectedSettingsSummary.TabIndex = 1;
            this.lSelectedSettingsSummary.Text = "Selected settings summary";
            // 
            // lvSettings
            // 
            this.lvSettings.FullRowSelect = true;
            this.lvSettings.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvSettings.HideSelection = false;
            this.lvSettings.Location = new System.Drawing.Point(16, 76);
            this.lvSettings.Margin = new System.Windows.Forms.Padding(2);
            this.lvSettings.Name = "lvSettings";
            this.lvSettings.Size = new System.Drawing.Size(391, 170);
            this.lvSettings.TabIndex = 2;
            this.lvSettings.UseCompatibleStateImageBehavior = false;
            this.lvSettings.View = System.Windows.Forms.View.Details;
            // 
            // lPrompt
            // 
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(16, 16);
            this.lPrompt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(413, 45);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Please review and confirm settings and actions for the virtual machine conversion";
            // 
            // cbxStartAfterDeploying
            // 
            this.cbxStartAfterDeploying.AutoSize = true;
            this.cbxStartAfterDeploying.Location = new System.Drawing.Point(16, 250);
            this.cbxStartAfterDeploying.Margin = new System.Windows.Forms.Padding(2);
            this.cbxStartAfterDeploying.Name = "cbxStartAfterDeploying";
            this.cbxStartAfterDeploying.Size = new System.Drawing.Size(330, 17);
            this.cbxStartAfterDeploying.TabIndex = 3;
            this.cbxStartAfterDeploying.Text = "Start the virtual machine after deploying it on the destination host";
            this.cbxStartAfterDeploying.UseVisualStyleBackColor = true;
            // 
            // lNote
            // 
            this.lNote.Location = new System.Drawing.Point(16, 278);
            this.lNote.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lNote.Name = "lNote";
            this.lNote.Size = new System.Drawing.Size(393, 51);
            this.lNote.TabIndex = 4;
            this.lNote.Text = "Note: virtual machine will be shutdown on source host before the conversion.";
            // 
            // Summary
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lNote);
            this.Controls.Add(this.cbxStartAfterDeploying);
            this.Controls.Add(this.lSelectedSettingsSummary);
            this.Controls.Add(this.lvSettings);
            this.Controls.Add(this.lPrompt);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Summary";
            this.Size = new System.Drawing.Size(462, 338);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
