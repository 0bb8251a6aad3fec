namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    partial class SelectHost
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lPrompt = new System.Windows.Forms.Label();
            this.lHostAddress = new System.Windows.Forms.Label();
            this.cbxHostAddress = new System.Windows.Forms.ComboBox();
            this.butAssess = new System.Windows.Forms.Button();
            this.lvAvailalbleHosts = new System.Windows.Forms.ListView();
            this.lAvailableHosts = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(20, 20);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(380, 24);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Select a Hyper-V host for the virtual machine";
            // 
            // lHostAddress
            // 
            this.lHostAddress.AutoSize = true;
            this.lHostAddress.Location = new System.Drawing.Point(20, 57);
            this.lHostAddress.Name = "lHostAddress";
            this.lHostAddress.Size = new System.Drawing.Size(268, 17);
            this.lHostAddress.TabIndex = 1;
            this.lHostAddress.Text = "Target Hyper-V host name or IP address:";
            // 
            // cbxHostAddress
            // 
            this.cbxHostAddress.FormattingEnabled = true;
            this.cbxHostAddress.Location = new System.Drawing.Point(23, 78);
            this.cbxHostAddress.Name = "cbxHostAddress";
            this.cbxHostAddress.Size = new System.Drawing.Size(402, 24);
            this.cbxHostAddress.TabIndex = 2;
            // 
            // butAssess
            // 
            this.butAssess.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butAssess.Location = new System.Drawing.Point(447, 74);
            this.butAssess.Name = "butAssess";
            this.butAssess.Size = new System.Drawing.Size(83, 32);
            this.butAssess.TabIndex = 3;
            this.butAssess.Text = "Assess";
            this.butAssess.UseVisualStyleBackColor = true;
            // 
            // lvAvailalbleHosts
            // 
            this.lvAvailalbleHosts.FullRowSelect = true;
            this.lvAvailalbleHosts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAvailalbleHosts.HideSelection = false;
            this.lvAvailalbleHosts.Location = new System.Drawing.Point(23, 166);
            this.lvAvailalbleHosts.Name = "lvAvailalbleHosts";
            this.lvAvailalbleHosts.Size = new System.Drawing.Size(507, 192);
            this.lvAvailalbleHosts.TabIndex = 5;
            this.lvAvailalbleHosts.UseCompatibleStateImageBehavior = false;
            this.lvAvailalbleHosts.View = System.Windows.Forms.View.Details;
            this.lvAvailalbleHosts.SmallImageList = this.imageList;
            // 
            // lAvailableHosts
            // 
            this.lAvailableHosts.Location = new System.Drawing.Point(23, 121);
            this.lAvailableHosts.Name = "lAvailableHosts";
            this.lAvailableHosts.Size = new System.Drawing.Size(507, 42);
            this.lAvailableHosts.TabIndex = 4;
            this.lAvailableHosts.Text = "Availalble hosts rating (based on avaialble resources and the virtual machine requ" +
                "irements):";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new System.Drawing.Size(80, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // SelectHost
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lvAvailalbleHosts);
            this.Controls.Add(this.lAvailableHosts);
            this.Controls.Add(this.butAssess);
            this.Controls.Add(this.cbxHostAddress);
            this.Controls.Add(this.lHostAddress);
            this.Controls.Add(this.lPrompt);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SelectHost";
            this.Size = new System.Drawing.Size(578, 423);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lHostAddress;
        private System.Windows.Forms.ComboBox cbxHostAddress;
        private System.Windows.Forms.Button butAssess;
        private System.Windows.Forms.ListView lvAvailalbleHosts;
        private System.Windows.Forms.Label lAvailableHosts;
        private System.Windows.Forms.Label lPrompt;
        private LorreTro.Migration.EasyConvertor.Controls.ListViewHeader hostHeader;
        private System.Windows.Forms.ImageList imageList;
    }
}
