/*
 * A wizard page that lets the user pick a local volume for conversion scratch space and stores the
 * chosen folder in MigrationContext.TempPath. On activation it sums the capacities of the source
 * VM's IDE and SCSI disks, shows that need in GB, and lists the machine's logical disks from WMI.
 * Each disk is rated 0 to 5 by how many times its free space covers the need. Picking a volume
 * proposes a V2V folder on it, offers to empty an existing one and then creates it, and the Change
 * button can choose another folder. Continue is enabled only while a volume is selected, and
 * leaving the page saves the path.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using LorreTro.Migration.ManagementModel;
using System.Drawing;
using LorreTro.Migration.EasyConvertor.Controls;
using System.IO;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Dialogs;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    /// <summary>
    /// Wizard Page for selecting the local temporary folder used by the conversion.
    /// </summary>
    internal sealed partial class SelectTempPath : WizardPage
    {
        #region Members

        /// <summary>
        /// Manages the list view's four columns; it is null until the constructor assigns it, which
        /// OnSizeChanged has to allow for.
        /// </summary>
        private ListViewHeader tempDiskHeader = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectTempPath()
        {
            InitializeComponent();
			// The six rating images are added in order, so each image index equals a rating from 0
			// to 5 as returned by GetDiskRating; GetAvailableDisks uses that rating as each item's
			// image index.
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
			tempDiskHeader = new ListViewHeader(lvAvailalbleTempDisks,
				new int[] { 4, 4, 3, 5},
				new string[]{MultipleResource.RatingHeader, MultipleResource.DiskVolumeHeader, MultipleResource.DiskSizeHeader, MultipleResource.DiskFreeSpaceHeader});
			tempDiskHeader.InitializeListViewHeader();
		}

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Wizard this page belongs to.
        /// </summary>
        public ESXToHyperVSimpleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVSimpleWizard; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Repaints the ListView.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // InitializeComponent sets the control's Size before tempDiskHeader is created, so
            // this handler can run while the field is still null.
            if (null != tempDiskHeader)
            {
                tempDiskHeader.AdjustColumnWidths();
            }
        }
        
        /// <summary>
        /// Updates available temp disks on local resource.
        /// </summary>
        protected override void OnPageActivated()
        {
            MigrationContext context = (null == Wizard ? null : Wizard.Context);
            ManagedEntity sourceVm = ((null == context) ? null : context.SourceVm);
            // Without a guest configuration for the source VM, the page returns before clearing
            // the list or disabling Continue, so the earlier contents and label stay in place.
            GuestConfiguration guestConfig = ((null == sourceVm) ? null : (Utils.GetManagedEntityProperty(sourceVm, "GuestConfiguration") as GuestConfiguration));
            if (null == guestConfig)
            {
                return;
            }

            ulong needFreeSpaceInKB = 0;
            foreach (GuestIDEController idc in guestConfig.IDEControllers)
            {
                foreach (DiskDrive dd in idc.Disks)
                {
                    needFreeSpaceInKB += dd.CapacityInKB;
                }
            }

            foreach (GuestSCSIController scsiController in guestConfig.SCSIControllers)
            {
                foreach (DiskDrive dd in scsiController.Disks)
                {
                    needFreeSpaceInKB += dd.CapacityInKB;
                }
            }
            
            // Multiplying needFreeSpaceInKB by 1024 gives bytes, and three divisions by 1024 give
            // GB, rounded to two decimals; for example, 41,943,040 KB shows as 40.
            lNeededFreeSpace.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                MultipleResource.ConvertWizardSelectTempDiskNeedFreeSpace, Math.Round(needFreeSpaceInKB * 1024.0 / 1024 / 1024 / 1024, 2));
            this.Wizard.SetCanContinue(false, false);

            lvAvailalbleTempDisks.Items.Clear();
            // With the list just emptied, calling the selection handler takes its no-selection
            // path and disables Continue.
            OnSelectedTempDiskChanged(lvAvailalbleTempDisks, EventArgs.Empty);
            tbSelectedPath.Text = string.Empty;
            this.Wizard.Update();

            // The cursor is restored and the progress message closed in finally, so an exception
            // from the WMI query does not leave them on screen.
            Cursor oldCursor = this.Wizard.Cursor;
            this.Wizard.Cursor = Cursors.WaitCursor;
            Control backgroundMessage = null;
            try
            {
                backgroundMessage = this.Wizard.ShowBackgroundMessage(MultipleResource.BackgroundStatusReadingConfiguration);
                GetAvailableDisks(needFreeSpaceInKB);
            }
            finally
            {
                this.Wizard.Cursor = oldCursor;
                if (null != backgroundMessage)
                {
                    this.Wizard.HideBackgroundMessage(backgroundMessage);
                }
            }
        }

        /// <summary>
        /// Saves new value of Temporary disk.
        /// </summary>
        protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
        {
            MigrationContext context = (null == Wizard ? null : Wizard.Context);
            if ((null == context) || (null == lvAvailalbleTempDisks) || (0 == lvAvailalbleTempDisks.SelectedItems.Count))
            {
                // Leaving the page is blocked only when the transition is cancelable; otherwise
                // the page is left without saving a temp path.
                e.Cancel = isCancelable;
                return;
            }
            
            string path = tbSelectedPath.Text;
            if (null == path)
            {
                e.Cancel = isCancelable;
                return;
            }
        	
            // PerformConvertion passes this TempPath to the engine's conversion call.
            context.TempPath = path;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets all fixed disks and its free space and creates and adds appropriate item to listview.
        /// </summary>
        private void GetAvailableDisks(ulong needFreeSpace)
        {
            // In Win32_LogicalDisk, DriveType 3 selects local disks and DriveType 4 selects
            // network drives.
            using (ManagementObjectSearcher mosLogicalDisks = new ManagementObjectSearcher(
                                                           "SELECT * FROM Win32_LogicalDisk WHERE DriveType='3' OR DriveType='4'"))
            using (ManagementObjectCollection logicalDisks = mosLogicalDisks.Get())
            foreach (ManagementObject moLogicalDisk in logicalDisks)
            {
                int diskRating = GetDiskRating(moLogicalDisk, needFreeSpace);
				// The first subitem has no text, so the item's image index, which is the rating,
				// draws the rating in the first column. Size and FreeSpace come in bytes and are
				// divided by 1024 three times to give GB.
				ListViewItem listItem = new ListViewItem(new ListViewItem.ListViewSubItem[] {
                        new ListViewItem.ListViewSubItem(null, string.Empty),
                        new ListViewItem.ListViewSubItem(null, moLogicalDisk["Name"].ToString()),
                        new ListViewItem.ListViewSubItem(null, string.Format(
                                System.Globalization.CultureInfo.CurrentCulture, "{0:n0} GB",
                                Math.Round(Convert.ToDouble(moLogicalDisk["Size"]) / 1024 / 1024 / 1024, 2))),
                        new ListViewItem.ListViewSubItem(null, string.Format(
                                    System.Globalization.CultureInfo.CurrentCulture,
                                    "{0:n0} GB", Math.Round(Convert.ToDouble(moLogicalDisk["FreeSpace"]) / 1024 / 1024 / 1024, 2)))
                }, diskRating);
	            // The Tag keeps the drive name, such as D:, which OnSelectedTempDiskChanged reads
	            // to build the folder path.
	            listItem.Tag = moLogicalDisk["Name"].ToString();
				lvAvailalbleTempDisks.Items.Add(listItem);
				moLogicalDisk.Dispose();
			}

            tempDiskHeader.AdjustColumnWidths();
        }


        /// <summary>
        /// Gets Rated for disk. Rating is positive integer between 0 and 5.
        /// </summary>
        /// <param name="moLogicalDisk">Represents Windows Logical Disk object of Win32_LogicalDisk class.</param>
        /// <param name="needFreeSpace">Needed free space in KB.</param>
        private static int GetDiskRating(ManagementObject moLogicalDisk, ulong needFreeSpace)
        {
            if (null == moLogicalDisk)
            {
                return 0;
            }

        	ulong rating = 1;

            // Dividing the free space in bytes by 1024 gives KB, the same unit as needFreeSpace.
            ulong freeSpace = (ulong)Math.Round(Convert.ToDouble(moLogicalDisk["FreeSpace"]) / 1024, 2);
			if (freeSpace > 0)
			{
        		// Integer division counts how many times the free space covers the need, and the
        		// result is capped at 5 below. For example, a need of 41,943,040 KB and
        		// 104,857,600 KB free give 2, and free space below the need gives 0. A zero need
        		// gives 5 whenever any space is free.
        		rating *= needFreeSpace > 0 ? freeSpace/needFreeSpace : 5;
			}
			else
			{
				rating = 0;
			}

        	if (rating > 5)
			{
        		rating = 5;
			}

        	return (int)rating;
		}

        /// <summary>
        /// Called when user has been click Change button to show select folder dialog.
        /// </summary>
        private void OnChangePathClick(object sender, EventArgs e)
        {
            // Seeding the dialog with the current text opens it at the proposed folder.
            fbdSelectTempFolder.SelectedPath = tbSelectedPath.Text;
			DialogResult selectFolderDlgResult = fbdSelectTempFolder.ShowDialog();
			if (DialogResult.OK == selectFolderDlgResult)
			{
				tbSelectedPath.Text = fbdSelectTempFolder.SelectedPath;
			}
		}

        /// <summary>
        /// Called when user change a selected value of selectiong items.
        /// </summary>
        private void OnSelectedTempDiskChanged(object sender, EventArgs e)
        {
            if (0 < lvAvailalbleTempDisks.SelectedIndices.Count)
            {
                // The drive name in the Tag gets a V2V folder appended, so D: becomes D:\V2V.
                tbSelectedPath.Text = (string)lvAvailalbleTempDisks.SelectedItems[0].Tag + "\\V2V";
				string tbSelectedPathText = tbSelectedPath.Text;
				DirectoryInfo dirInfo = new DirectoryInfo(tbSelectedPathText);
				try
				{
					// An existing V2V folder is emptied only if the user agrees, then created.
					if (dirInfo.Exists && ShowMessage(string.Format(System.Globalization.CultureInfo.CurrentCulture, MultipleResource.ConvertWizardSelectTempDiskDeleteFolder, tbSelectedPathText),
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						dirInfo.Delete(true);
					}
					// Create also runs when the folder exists and the user declined deletion; it
					// then leaves the folder and its contents as they are.
					dirInfo.Create();
				}
				catch (Exception error) when (error is IOException || error is UnauthorizedAccessException)
				{
					// Only IO and access errors are shown to the user; any other exception leaves
					// this handler.
					ShowMessage(error.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
            }

            // Continue depends only on a volume being selected, not on whether the folder could be
            // created.
            this.Wizard.SetCanContinue(0 < lvAvailalbleTempDisks.SelectedIndices.Count, false);
        }

        #endregion
	}
}
