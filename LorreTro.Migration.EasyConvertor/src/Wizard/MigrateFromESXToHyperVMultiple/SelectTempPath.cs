/*
 * Wizard page where the user picks a local volume and folder for temporary conversion files. On
 * activation it adds up the IDE and SCSI disk capacities of each source VM and takes the largest
 * VM total as the needed space. It then lists the volumes returned by a WMI query, each with a 0
 * to 5 rating icon that compares free space to that need. Selecting a row builds a V2V folder path
 * on that volume, creates the folder and enables continuing. Leaving the page stores the path in
 * the migration context, or cancels the page change if no volume is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Management;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Controls;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple {
	/// <summary>
	/// Wizard page for selecting the temporary folder used by the conversion.
	/// </summary>
	internal sealed class SelectTempPath : WizardPage {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private Label lPrompt;
		private Label lSelectTempDisk;
		private ListView lvAvailalbleTempDisks;
		private ImageList imageList;
		private ListViewHeader tempDiskHeader;
		private Label lSelectedPath;
		private TextBox tbSelectedPath;
		private Button btnChangePath;
		private FolderBrowserDialog fbdSelectTempFolder;
		private Label lNeededFreeSpace;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectTempPath"/> class.
		/// </summary>
		public SelectTempPath()
		{
			InitializeComponent();

			// Images are added in rating order, so an image index equals the rating from
			// GetDiskRating (0 to 5); reordering them would show wrong icons.
			imageList.Images.Add(MultipleResource.RatingZeroImage);
			imageList.Images.Add(MultipleResource.RatingOneImage);
			imageList.Images.Add(MultipleResource.RatingTwoImage);
			imageList.Images.Add(MultipleResource.RatingThreeImage);
			imageList.Images.Add(MultipleResource.RatingFourImage);
			imageList.Images.Add(MultipleResource.RatingFiveImage);

			Header = MultipleResource.ConvertWizardSelectTempDiskHeader;
			lPrompt.Text = MultipleResource.ConvertWizardSelectTempDiskPrompt;
			lSelectTempDisk.Text = MultipleResource.ConvertWizardSelectTempDiskLabel;
			lSelectedPath.Text = MultipleResource.ConvertWizardSelectTempDiskSelectedPath;
			fbdSelectTempFolder.Description = MultipleResource.ConvertWizardSelectTempDiskSelectFolder;

			btnChangePath.Click += OnChangePathClick;
			lvAvailalbleTempDisks.SelectedIndexChanged += OnSelectedTempDiskChanged;

			// Header titles are in the same order as the sub-items built in GetAvailableDisks:
			// rating, volume, size, free space.
			tempDiskHeader = new ListViewHeader(lvAvailalbleTempDisks, new Int32[] { 4, 4, 3, 5 }, new string[] { MultipleResource.RatingHeader, MultipleResource.DiskVolumeHeader, MultipleResource.DiskSizeHeader, MultipleResource.DiskFreeSpaceHeader });
			tempDiskHeader.InitializeListViewHeader();
		}

		/// <summary>
		/// The wizard hosting this page
		/// </summary>
		public ESXToHyperVMultipleWizard Wizard {
			get { return base.Wizard as ESXToHyperVMultipleWizard; }
		}

		/// <summary>
		/// Called when wizard page size changed. Runs AdjustColumnWidths to set correct
		/// sizes for each column.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);

			// InitializeComponent sets Size before the constructor creates tempDiskHeader, so a
			// size change can arrive while it is still null.
			if (tempDiskHeader != null) {
				tempDiskHeader.AdjustColumnWidths();
			}
		}

		/// <summary>
		/// Gets info about temp disk space and prepares wizard page to representation.
		/// </summary>
		protected override void OnPageActivated() {
			// Get minimal temp disk space needed
			MigrationContext context = Wizard == null ? null : Wizard.Context;
			if (context == null || context.SourceVms == null) {
				return;
			}

			// Holds the largest single VM total, not the sum over all VMs, in KB. For example, VM
			// A with 20 GB + 10 GB (31,457,280 KB) and VM B with 40 GB (41,943,040 KB) give
			// 41,943,040 KB.
			UInt64 minNeedSpace = 0;
			foreach (ManagedEntity vm in context.SourceVms) {
				GuestConfiguration guestConfiguration = Utils.GetManagedEntityProperty(vm, "GuestConfiguration") as GuestConfiguration;
				UInt64 guestSpace = 0;
				foreach (Controller controller in guestConfiguration.IDEControllers) {
					GuestIDEController ideController = (GuestIDEController) controller;
					foreach (DiskDrive diskDrive in ideController.Disks) {
						guestSpace += diskDrive.CapacityInKB;
					}
				}
				
				foreach (Controller controller in guestConfiguration.SCSIControllers) {
					GuestSCSIController scsiController = (GuestSCSIController) controller;
					foreach (DiskDrive diskDrive in scsiController.Disks) {
						guestSpace += diskDrive.CapacityInKB;
					}
				}
				
				if(guestSpace > minNeedSpace) minNeedSpace = guestSpace;
			}


			// The KB value times 1024 gives bytes, then three divisions by 1024 give GB, rounded
			// to two decimals; 41,943,040 KB shows as 40.
			lNeededFreeSpace.Text = String.Format(CultureInfo.CurrentCulture, MultipleResource.ConvertWizardSelectTempDiskNeedFreeSpace, Math.Round(minNeedSpace*1024.0/1024/1024/1024, 2));
			// Continuing stays disabled until a volume is selected; the call below runs with an
			// empty list, so it only re-disables continuing.
			Wizard.SetCanContinue(false, false);

			lvAvailalbleTempDisks.Items.Clear();
			OnSelectedTempDiskChanged(lvAvailalbleTempDisks, EventArgs.Empty);
			tbSelectedPath.Text = String.Empty;
			// Repaints the wizard before the blocking WMI query starts, so the cleared list and
			// empty path are visible while it runs.
			Wizard.Update();

			Cursor oldCursor = Wizard.Cursor;
			Wizard.Cursor = Cursors.WaitCursor;
			Control backgroundMessage = null;
			try {
				backgroundMessage = Wizard.ShowBackgroundMessage(MultipleResource.BackgroundStatusReadingConfiguration);
				GetAvailableDisks(minNeedSpace);
			}
			finally {
				Wizard.Cursor = oldCursor;
				if (backgroundMessage != null) {
					Wizard.HideBackgroundMessage(backgroundMessage);
				}
			}
		}

		/// <summary>
		/// Saves selected path to context
		/// </summary>
		/// <param name="isCancelable">Flag if page can be changed.</param>
		/// <param name="e">Event args. Allows to prevent page change.</param>
		protected override void OnPageDeactivated(Boolean isCancelable, CancelEventArgs e) {
			MigrationContext context = Wizard == null ? null : Wizard.Context;
			// The page can be left only with a selected volume; otherwise the change is cancelled
			// when the wizard allows cancelling.
			if (context == null || lvAvailalbleTempDisks == null || lvAvailalbleTempDisks.SelectedItems.Count == 0 || tbSelectedPath.Text == null) {
				e.Cancel = isCancelable;
				return;
			}
			
			// The text box value is stored, not the row Tag, because the Change button can point
			// it at any folder.
			context.TempPath = tbSelectedPath.Text;
		}

		#region Control events

		/// <summary>
		/// Get information about disks.
		/// </summary>
		/// <param name="minNeedSpace">Minimal space needed, used to rate the disks</param>
		private void GetAvailableDisks(ulong minNeedSpace) {
			// DriveType 3 is a local disk and 4 a network drive in Win32_LogicalDisk.
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_LogicalDisk WHERE DriveType='3' OR DriveType='4'"))
			using (ManagementObjectCollection logicalDisks = searcher.Get())
			foreach (ManagementObject moLogicalDisk in logicalDisks) {
				// The rating becomes the item's image index, and the first sub-item is empty, so
				// the rating column shows only the icon.
				int rating = GetDiskRating(moLogicalDisk, minNeedSpace);
				ListViewItem lvItem = new ListViewItem(
					new ListViewItem.ListViewSubItem[] {
						new ListViewItem.ListViewSubItem(null, String.Empty),
						new ListViewItem.ListViewSubItem(null, moLogicalDisk["Name"].ToString()),
						new ListViewItem.ListViewSubItem(null, String.Format(CultureInfo.CurrentCulture, "{0:n0} GB", Math.Round((Convert.ToDouble(moLogicalDisk["Size"])/1024/1024/1024), 2))),
						new ListViewItem.ListViewSubItem(null, String.Format(CultureInfo.CurrentCulture, "{0:n0} GB", Math.Round((Convert.ToDouble(moLogicalDisk["FreeSpace"])/1024/1024/1024), 2)))
					}, rating);

				// The volume name, such as "D:", is kept in Tag so OnSelectedTempDiskChanged can
				// build the path from it.
				lvItem.Tag = moLogicalDisk["Name"].ToString();
				lvAvailalbleTempDisks.Items.Add(lvItem);
				// Each WMI object is disposed once its values have been copied into the list item.
				moLogicalDisk.Dispose();
			}
			tempDiskHeader.AdjustColumnWidths();
		}

		/// <summary>
		/// Calculate disk rating
		/// </summary>
		/// <param name="moLogicalDisk">Logical disk WMI object</param>
		/// <param name="minNeedSpace">Minimal space needed, in KB</param>
		/// <returns>Disk rating</returns>
		private static int GetDiskRating(ManagementObject moLogicalDisk, ulong minNeedSpace) {
			if (moLogicalDisk == null) {
				return 0;
			}

			UInt64 rating = 1;
			// Free space in bytes divided by 1024 gives KB, the same unit as minNeedSpace; the
			// cast truncates the fraction.
			UInt64 freeSpace = (UInt64)Math.Round((Convert.ToDouble(moLogicalDisk["FreeSpace"])/1024), 2);
			if (freeSpace > 0) {
				// Integer division counts how many times the free space holds the need: 100 GB
				// free against 40 GB gives 2, and 30 GB free gives 0. A zero need gives 5.
				rating *= minNeedSpace > 0 ? freeSpace/minNeedSpace : 5;
			}
			else {
				rating = 0;
			}

			// Caps the rating at 5, the highest image index.
			if (rating > 5) {
				rating = 5;
			}

			return (Int32) rating;
		}

		/// <summary>
		/// Shows folder selection dialog for temp folder and sets the result to the path text box
		/// </summary>
		/// <param name="sender">Who raised event.</param>
		/// <param name="e">Event args.</param>
		private void OnChangePathClick(object sender, EventArgs e) {
			// The dialog opens at the current path; if the dialog is cancelled, the text box keeps
			// its old path.
			fbdSelectTempFolder.SelectedPath = tbSelectedPath.Text;
			
			DialogResult result = fbdSelectTempFolder.ShowDialog();
			if (result == DialogResult.OK) {
				tbSelectedPath.Text = fbdSelectTempFolder.SelectedPath;
			}
		}

		/// <summary>
		/// Generates and recreates the temp folder and enables continuing when a disk is selected
		/// </summary>
		/// <param name="sender">Who raised event.</param>
		/// <param name="e">Event args.</param>
		private void OnSelectedTempDiskChanged(object sender, EventArgs e) {
			if (lvAvailalbleTempDisks.SelectedIndices.Count > 0) {
				// Builds the folder path from the volume name, for example "D:" becomes "D:\V2V".
				tbSelectedPath.Text = (string)lvAvailalbleTempDisks.SelectedItems[0].Tag + @"\V2V";

				string path = tbSelectedPath.Text;
				var di = new DirectoryInfo(path);
				try {
					// An existing V2V folder on the volume is emptied only if the user agrees.
					if (di.Exists && ShowMessage(String.Format(CultureInfo.CurrentCulture, MultipleResource.ConvertWizardSelectTempDiskDeleteFolder, path),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
						di.Delete(true);
					}

					// Create does nothing on an existing folder, so a declined folder keeps its
					// contents and a deleted one comes back empty.
					di.Create();
				}
				catch (Exception error) when (error is IOException || error is UnauthorizedAccessException) {
					// Only IO and access errors are caught and shown; continuing is still enabled
					// below because a row stays selected.
					ShowMessage(error.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// Continuing is enabled exactly when a row is selected, even if creating the folder
			// failed.
			Wizard.SetCanContinue(lvAvailalbleTempDisks.SelectedIndices.Count > 0, false);
		}

		#endregion

		#region Component Designer

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			this.lPrompt = new Label();
			this.lSelectTempDisk = new Label();
			this.lvAvailalbleTempDisks = new ListView();
			this.imageList = new ImageList(components);
			this.fbdSelectTempFolder = new FolderBrowserDialog();
			this.lSelectedPath = new Label();
			this.tbSelectedPath = new TextBox();
			this.btnChangePath = new Button();
			this.lNeededFreeSpace = new Label();
			this.SuspendLayout();
			// 
			// lPrompt
			// 
			this.lPrompt.AutoSize = true;
			this.lPrompt.Font = new Font("Microsoft Sans Serif", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.lPrompt.ForeColor = SystemColors.HotTrack;
			this.lPrompt.Location = new Point(16, 16);
			this.lPrompt.Margin = new Padding(2, 0, 2, 0);
			this.lPrompt.Name = "lPrompt";
			this.lPrompt.Size = new Size(364, 18);
			this.lPrompt.TabIndex = 0;
			this.lPrompt.Text = "Specify local resources to use for conversion process";
			// 
			// lSelectTempDisk
			// 
			this.lSelectTempDisk.Location = new Point(16, 78);
			this.lSelectTempDisk.Margin = new Padding(2, 0, 2, 0);
			this.lSelectTempDisk.Name = "lSelectTempDisk";
			this.lSelectTempDisk.Size = new Size(406, 17);
			this.lSelectTempDisk.TabIndex = 1;
			this.lSelectTempDisk.Text = "Select the volume that you would like to use:";
			// 
			// lvAvailalbleTempDisks
			// 
			this.lvAvailalbleTempDisks.FullRowSelect = true;
			this.lvAvailalbleTempDisks.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.lvAvailalbleTempDisks.HideSelection = false;
			this.lvAvailalbleTempDisks.Location = new Point(19, 97);
			this.lvAvailalbleTempDisks.Margin = new Padding(2);
			this.lvAvailalbleTempDisks.Name = "lvAvailalbleTempDisks";
			this.lvAvailalbleTempDisks.Size = new Size(406, 154);
			this.lvAvailalbleTempDisks.SmallImageList = this.imageList;
			this.lvAvailalbleTempDisks.TabIndex = 2;
			this.lvAvailalbleTempDisks.UseCompatibleStateImageBehavior = false;
			this.lvAvailalbleTempDisks.View = View.Details;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = ColorDepth.Depth24Bit;
			this.imageList.ImageSize = new Size(80, 16);
			this.imageList.TransparentColor = Color.Magenta;
			// 
			// fbdSelectTempFolder
			// 
			this.fbdSelectTempFolder.Description = "Select or create a temporary folder";
			this.fbdSelectTempFolder.RootFolder = Environment.SpecialFolder.MyComputer;
			// 
			// lSelectedPath
			// 
			this.lSelectedPath.Location = new Point(16, 269);
			this.lSelectedPath.Margin = new Padding(2, 0, 2, 0);
			this.lSelectedPath.Name = "lSelectedPath";
			this.lSelectedPath.Size = new Size(145, 14);
			this.lSelectedPath.TabIndex = 3;
			this.lSelectedPath.Text = "Name of temporary folder:";
			// 
			// tbSelectedPath
			// 
			this.tbSelectedPath.BackColor = SystemColors.Info;
			this.tbSelectedPath.Location = new Point(18, 285);
			this.tbSelectedPath.Margin = new Padding(2);
			this.tbSelectedPath.Name = "tbSelectedPath";
			this.tbSelectedPath.ReadOnly = true;
			this.tbSelectedPath.Size = new Size(335, 20);
			this.tbSelectedPath.TabIndex = 2;
			// 
			// btnChangePath
			// 
			this.btnChangePath.FlatStyle = FlatStyle.System;
			this.btnChangePath.Location = new Point(358, 281);
			this.btnChangePath.Margin = new Padding(2);
			this.btnChangePath.Name = "btnChangePath";
			this.btnChangePath.Size = new Size(66, 26);
			this.btnChangePath.TabIndex = 3;
			this.btnChangePath.Text = "Change...";
			this.btnChangePath.UseVisualStyleBackColor = true;
			// 
			// lNeededFreeSpace
			// 
			this.lNeededFreeSpace.AutoSize = true;
			this.lNeededFreeSpace.Font = new Font("Microsoft Sans Serif", 10.8F);
			this.lNeededFreeSpace.ForeColor = SystemColors.HotTrack;
			this.lNeededFreeSpace.Location = new Point(16, 44);
			this.lNeededFreeSpace.Name = "lNeededFreeSpace";
			this.lNeededFreeSpace.Size = new Size(206, 18);
			this.lNeededFreeSpace.TabIndex = 4;
			this.lNeededFreeSpace.Text = "(Need about {0} of free space)";
			// 
			// SelectTempPath
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.lNeededFreeSpace);
			this.Controls.Add(this.lPrompt);
			this.Controls.Add(this.lSelectTempDisk);
			this.Controls.Add(this.lvAvailalbleTempDisks);
			this.Controls.Add(this.lSelectedPath);
			this.Controls.Add(this.tbSelectedPath);
			this.Controls.Add(this.btnChangePath);
			this.Margin = new Padding(0);
			this.Name = "SelectTempPath";
			this.Size = new Size(462, 338);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	} // class SelectTempPath
} // namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
