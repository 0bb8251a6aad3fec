namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    internal sealed partial class SelectTempPath
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label lPrompt;
        private System.Windows.Forms.Label lSelectTempDisk;
        private System.Windows.Forms.ListView lvAvailalbleTempDisks;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label lSelectedPath;
        private System.Windows.Forms.TextBox tbSelectedPath;
        private System.Windows.Forms.Button btnChangePath;
        private System.Windows.Forms.FolderBrowserDialog fbdSelectTempFolder;
        private System.Windows.Forms.Label lNeededFreeSpace;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lPrompt = new System.Windows.Forms.Label();
            this.lSelectTempDisk = new System.Windows.Forms.Label();
            this.lvAvailalbleTempDisks = new System.Windows.Forms.ListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.fbdSelectTempFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.lSelectedPath = new System.Windows.Forms.Label();
            this.tbSelectedPath = new System.Windows.Forms.TextBox();
            this.btnChangePath = new System.Windows.Forms.Button();
            this.lNeededFreeSpace = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(16, 16);
            this.lPrompt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(364, 18);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Specify local resources to use for conversion process";
            // 
            // lSelectTempDisk
            // 
            this.lSelectTempDisk.Location = new System.Drawing.Point(16, 78);
            this.lSelectTempDisk.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lSelectTempDisk.Name = "lSelectTempDisk";
            this.lSelectTempDisk.Size = new System.Drawing.Size(406, 17);
            this.lSelectTempDisk.TabIndex = 1;
            this.lSelectTempDisk.Text = "Select the volume that you would like to use:";
            // 
            // lvAvailalbleTempDisks
            // 
            this.lvAvailalbleTempDisks.FullRowSelect = true;
            this.lvAvailalbleTempDisks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAvailalbleTempDisks.HideSelection = false;
            this.lvAvailalbleTempDisks.Location = new System.Drawing.Point(19, 97);
            this.lvAvailalbleTempDisks.Margin = new System.Windows.Forms.Padding(2);
            this.lvAvailalbleTempDisks.Name = "lvAvailalbleTempDisks";
            this.lvAvailalbleTempDisks.Size = new System.Drawing.Size(406, 154);
            this.lvAvailalbleTempDisks.SmallImageList = this.imageList;
            this.lvAvailalbleTempDisks.TabIndex = 2;
            this.lvAvailalbleTempDisks.UseCompatibleStateImageBehavior = false;
            this.lvAvailalbleTempDisks.View = System.Windows.Forms.View.Details;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new System.Drawing.Size(80, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // fbdSelectTempFolder
            // 
            this.fbdSelectTempFolder.Description = "Select or create a temporary folder";
            this.fbdSelectTempFolder.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // lSelectedPath
            // 
            this.lSelectedPath.Location = new System.Drawing.Point(16, 269);
            this.lSelectedPath.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lSelectedPath.Name = "lSelectedPath";
            this.lSelectedPath.Size = new System.Drawing.Size(145, 14);
            this.lSelectedPath.TabIndex = 3;
            this.lSelectedPath.Text = "Name of temporary folder:";
            // 
            // tbSelectedPath
            // 
            this.tbSelectedPath.BackColor = System.Drawing.SystemColors.Info;
            this.tbSelectedPath.Location = new System.Drawing.Point(18, 285);
            this.tbSelectedPath.Margin = new System.Windows.Forms.Padding(2);
            this.tbSelectedPath.Name = "tbSelectedPath";
            this.tbSelectedPath.ReadOnly = true;
            this.tbSelectedPath.Size = new System.Drawing.Size(335, 20);
            this.tbSelectedPath.TabIndex = 2;
            // 
            // btnChangePath
            // 
            this.btnChangePath.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnChangePath.Location = new System.Drawing.Point(358, 281);
            this.btnChangePath.Margin = new System.Windows.Forms.Padding(2);
            this.btnChangePath.Name = "btnChangePath";
            this.btnChangePath.Size = new System.Drawing.Size(66, 26);
            this.btnChangePath.TabIndex = 3;
            this.btnChangePath.Text = "Change...";
            this.btnChangePath.UseVisualStyleBackColor = true;
            // 
            // lNeededFreeSpace
            // 
            this.lNeededFreeSpace.AutoSize = true;
            this.lNeededFreeSpace.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F);
            this.lNeededFreeSpace.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lNeededFreeSpace.Location = new System.Drawing.Point(16, 44);
            this.lNeededFreeSpace.Name = "lNeededFreeSpace";
            this.lNeededFreeSpace.Size = new System.Drawing.Size(206, 18);
            this.lNeededFreeSpace.TabIndex = 4;
            this.lNeededFreeSpace.Text = "(Need about {0} of free space)";
            // 
            // SelectTempPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.lNeededFreeSpace);
            this.Controls.Add(this.lPrompt);
            this.Controls.Add(this.lSelectTempDisk);
            this.Controls.Add(this.lvAvailalbleTempDisks);
            this.Controls.Add(this.lSelectedPath);
            this.Controls.Add(this.tbSelectedPath);
            this.Controls.Add(this.btnChangePath);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "SelectTempPath";
            this.Size = new System.Drawing.Size(462, 338);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
