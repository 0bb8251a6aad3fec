/*
 * A wizard page where the user sets, for each chosen machine, the Hyper-V host folder for its
 * files, the folder for its disks and the virtual networks it joins. On activation it reads the
 * host's configuration through the engine, lists the host's networks and rebuilds the per-machine
 * lists in MigrationContext, where entry i belongs to combo box item i. Choosing a machine loads
 * its stored values into the controls, and the text box and check box handlers write edits back to
 * the entry at SelectedIndex. The Browse buttons open SelectFileDlg on the host, and Continue
 * needs both paths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using LorreTro.Migration.EasyConvertor.Controls;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.EasyConvertor.AssemblyResources;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    internal sealed class HostResources : WizardPage
    {
        private Label lSelectedHost;
        private Label lPrompt;
        private TextBox txtStoreVMPath;
        private Label lStoreVMLocation;
        private Label lVMPathGroup;
        private Button butBrowseVMLocation;
        private Button butBrowseVMDiskLocation;
        private TextBox txtStoreVMDiskPath;
        private Label lStoreVMDiskLocation;
        private ListView lvNetworks;
        private Label lVirtualNetworks;
        private Label lVirtualNetworksGroup;
        private Label lSelectedHostName;
        private ListViewHeader virtualNetworksHeader;
        private Label lSelectForReview;
        private ComboBox cbxSelectForReview;
        /// <summary>
        /// Host entity cached by the Host property and dropped on every activation.
        /// </summary>
        private ManagedEntity host;

        public HostResources()
		{
            InitializeComponent();

            Header                   = MultipleResource.ConvertWizardHostResourcesHeader;
            lPrompt.Text             = MultipleResource.ConvertWizardHostResourcesPrompt;
            lSelectedHost.Text       = MultipleResource.ConvertWizardHostResourcesSelectedHost;
            lVMPathGroup.Text        = MultipleResource.ConvertWizardHostResourcesVirtualMachinePathsGroup;
            lStoreVMLocation.Text    = MultipleResource.ConvertWizardHostResourcesVMLocation;
            lStoreVMDiskLocation.Text = MultipleResource.ConvertWizardHostResourcesVMDiskLocation;
            lVirtualNetworksGroup.Text = MultipleResource.ConvertWizardHostResourcesVirtualNetworksGroup;
            lVirtualNetworks.Text    = MultipleResource.ConvertWizardHostResourcesVirtualNetworks;
            // Weights 2 and 1 give the network name two thirds of the list width and the
            // connection type one third; for a client width of 430 pixels that is 286 and 143.
            virtualNetworksHeader    = new ListViewHeader(lvNetworks, new int[] { 2, 1 }, 
                new string[] { MultipleResource.VirtualNetworkHeader,
                MultipleResource.ConnectionTypeHeader });
           
            // Creates the two columns that PopulateVirtualNetworks fills, name first and
            // connection type second.
            virtualNetworksHeader.InitializeListViewHeader();


            txtStoreVMPath.TextChanged     += new EventHandler(txtStoreVMPath_TextChanged);            
            txtStoreVMDiskPath.TextChanged += new EventHandler(txtStoreVMDiskPath_TextChanged);
            
            butBrowseVMLocation.Click     += new EventHandler(OnBrowseVMLocation);
            butBrowseVMDiskLocation.Click += new EventHandler(OnBrowseVHDLocation);
            cbxSelectForReview.SelectedIndexChanged += new EventHandler(cbxSelectForReview_SelectedIndexChanged);
            // This is the handler that cbxSelectForReview_SelectedIndexChanged detaches and
            // reattaches while it reloads the check boxes.
            this.lvNetworks.ItemChecked += new ItemCheckedEventHandler(lvNetworks_ItemChecked);
        }

        /// <summary>
        /// Null when the page sits in another kind of wizard; the handlers then find no context and
        /// do nothing.
        /// </summary>
        public ESXToHyperVMultipleWizard Wizard { get { return base.Wizard as ESXToHyperVMultipleWizard; } } 
        
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The header is created after InitializeComponent, and size changes can arrive before
            // it exists.
            if (virtualNetworksHeader != null)
            {
                // Keeps the 2:1 column split when the page is resized.
                virtualNetworksHeader.AdjustColumnWidths();
            }
        }

        protected override void OnPageActivated()
        {
            MigrationContext context = this.Wizard != null ? this.Wizard.Context : null;
            // The host itself comes from HyperVSession, which the Host property checks separately.
            if (context == null || context.Engine == null || context.VMWareSession == null 
                || context.SourceVms == null)
            {
                return;
            }
            // Clear the cached host so the Host property queries the engine again on every
            // activation and does not show a host from an earlier visit.
            this.host = null;

            // Without a host the page keeps whatever it showed before, and Continue is left as it
            // was.
            if (this.Host == null)
                return;

            // Get all host parameters needed for the target form
            HostConfiguration hostConfig = Utils.GetManagedEntityProperty(Host, 
                "HostConfiguration") as HostConfiguration;

            if (hostConfig == null)
                return;
                       
            // The name shown comes from the host configuration, not from the entity's Name that
            // SelectPath passes to the folder dialog.
            lSelectedHostName.Text = hostConfig.Name;
            this.PopulateVirtualNetworks(hostConfig.VirtualNetworks);
            // Stale entries from an earlier activation are dropped before the lists are rebuilt.
            if (context.TargetVHDPaths.Count > 0)
            {
                context.TargetVHDPaths.Clear();
            }
            if (context.TargetVirtualNetworks.Count > 0)
            {
                context.TargetVirtualNetworks.Clear();
            }
            // Every per-machine list is rebuilt here, and position i in each list belongs to the
            // machine at index i in the combo box. The handlers below use SelectedIndex to index
            // into all of these lists.
            string[] vmNames = new string[context.SourceVms.Count];
            // The loop counts SourceVms but reads TargetVmsConfiguration at the same index, so the
            // two lists must line up entry for entry.
            for( int i = 0; i < context.SourceVms.Count; i++)
            {
                vmNames[i] = context.TargetVmsConfiguration[i].Name;
                // Every machine restarts in the host's default folder, replacing a folder chosen
                // on an earlier visit; with "D:\VMs" and machines web01 and db01 the disk paths
                // become "D:\VMs\web01" and "D:\VMs\db01".
                context.TargetVmsConfiguration[i].Location = hostConfig.DefaultVMLocation;
                context.TargetVHDPaths.Add(GetDisksLocation(hostConfig.DefaultVMLocation, i));
                // The network items were just recreated and start unchecked, so each machine
                // begins with an empty network array.
                context.TargetVirtualNetworks.Add(
                    (from network in lvNetworks.Items.Cast<ListViewItem>()
                    where network.Checked == true
                    select network.Tag as VirtualNetwork).ToArray<VirtualNetwork>());
            }
            // Binding the names usually selects the first entry. That raises SelectedIndexChanged,
            // which fills the path boxes and check boxes for that machine.
            this.cbxSelectForReview.DataSource = vmNames;
            // Runs after binding, when the text boxes already hold the first machine's paths.
            AdjustCanContinue();
        }

        /// <summary>
        /// Leaving the page checks nothing: the handlers have already written every edit into the
        /// context.
        /// </summary>
        protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
        {
        }

        private void cbxSelectForReview_SelectedIndexChanged(object sender, EventArgs e)
        {
            MigrationContext context = this.Wizard != null ? this.Wizard.Context : null;               
            if (context == null || context.TargetVmsConfiguration == null)
                return;
            // React only to the combo box itself.
            if (sender != cbxSelectForReview)
                return;

            // Read before the VM path is shown: showing it derives and stores a new disk path.
            string vhdPath = context.TargetVHDPaths[this.cbxSelectForReview.SelectedIndex];
            // When the text changes, this assignment raises txtStoreVMPath_TextChanged, which
            // stores the location and puts the derived disk folder in the disk box and in
            // TargetVHDPaths.
            this.txtStoreVMPath.Text = context.TargetVmsConfiguration[this.cbxSelectForReview.SelectedIndex].Location;
            // When it differs, this puts the saved disk path back, and
            // txtStoreVMDiskPath_TextChanged writes it back into TargetVHDPaths, replacing the
            // derived one.
            this.txtStoreVMDiskPath.Text = vhdPath;
            // Unhook ItemChecked while the check boxes are reset and reloaded. Otherwise each
            // uncheck would run lvNetworks_ItemChecked and overwrite the selected machine's stored
            // network list before it is read back in the loop below.
            this.lvNetworks.ItemChecked -= this.lvNetworks_ItemChecked;
            foreach (ListViewItem item in this.lvNetworks.Items)
            {
                // Unchecking every item first drops the checks left by the machine shown before.
                item.Checked = false;
            }
            VirtualNetwork targetVirtualNetwork;
            // Matches by name, so a stored network checks every item of that name, and one the
            // host no longer lists checks nothing.
            foreach (VirtualNetwork virtualNetwork in context.TargetVirtualNetworks[this.cbxSelectForReview.SelectedIndex])
            {
                foreach (ListViewItem item in this.lvNetworks.Items)
                {
                    targetVirtualNetwork = item.Tag as VirtualNetwork;
                    if (targetVirtualNetwork.Name == virtualNetwork.Name)
                    {
                        item.Checked = true;
                    }
                }
            }

            // Rehook only after the check boxes match the stored list, so later clicks by the user
            // are saved again.
            this.lvNetworks.ItemChecked += this.lvNetworks_ItemChecked;
            AdjustCanContinue();
        }

        private ManagedEntity Host
        {
            get
            {
                // Queried again on every access while it stays null, which happens whenever the
                // context has no HyperVSession.
                if (host == null)
                {
                    MigrationContext context = this.Wizard != null ? this.Wizard.Context : null;
                    if (context != null && context.Engine != null && context.HyperVSession != null)
                    {
                        host = context.Engine.GetHostConfiguration(context.HyperVSession);
                    }
                }

                return host;
            }
        }

        private MigrationContext Context
        {
            // Used by SelectPath; the other members read Wizard.Context themselves.
            get { return this.Wizard != null ? this.Wizard.Context : null; }
        }

        private void AdjustCanContinue()
        {            
            // Continue is allowed only while both the VM path and the disk path are non-empty.
            bool canContinue =  this.txtStoreVMDiskPath.TextLength > 0 && this.txtStoreVMPath.TextLength > 0;
            this.Wizard.SetCanContinue(canContinue, false);
        }

        /// <summary>
        /// Rebuilds the network list from the host's networks; clearing the items drops any check
        /// boxes set before.
        /// </summary>
        private void PopulateVirtualNetworks(VirtualNetwork[] virtualNetworks)
        {
            this.lvNetworks.BeginUpdate();
            try
            {
                lvNetworks.Items.Clear();
                if (virtualNetworks == null)
                {
                    return;
                }

                foreach (var virtualNetwork in virtualNetworks)
                {
                    var bindingInfo = virtualNetwork.GetBindingInfo();
                    // A network with no binding info is treated as Unknown.
                    VPortConnectionType connectionType = bindingInfo == null ? 
                        VPortConnectionType.Unknown : bindingInfo.ConnectionType;

                    // The subitems follow the column order, and Tag keeps the VirtualNetwork that
                    // the check handlers read back.
                    lvNetworks.Items.Add(new ListViewItem(new ListViewItem.ListViewSubItem[] { 
                    new ListViewItem.ListViewSubItem(null, virtualNetwork.Name),
                    new ListViewItem.ListViewSubItem(null, GetConnectionTypeName(connectionType)),
                    },0){ Tag = virtualNetwork });
                }
            }
            finally
            {
                this.lvNetworks.EndUpdate();
                // This runs in the finally block, so the columns are resized even after the early
                // return for a null list.
                virtualNetworksHeader.AdjustColumnWidths();
            }
        }

        private static string GetConnectionTypeName(VPortConnectionType connectionType)
        {
            switch (connectionType)
            {
                case VPortConnectionType.Internal:
                    return MultipleResource.InternalNetwork;

                case VPortConnectionType.External:
                    return MultipleResource.ExternalNetwork;

                default: 
                    // Any other connection type, including Unknown, is shown as a private network.
                    return MultipleResource.PrivateNetwork;
            }
        }

        /// <summary>
        /// Builds the disk folder as the VM folder plus the machine's name, adding a backslash only
        /// when one is missing. For example, "D:\VMs" or "D:\VMs\" with the name "web01" both give
        /// "D:\VMs\web01". An empty location gives an empty string, and an empty string keeps
        /// Continue disabled.
        /// </summary>
        private string GetDisksLocation( string vmLocation, int selected)
        {
            MigrationContext context = this.Wizard != null ? this.Wizard.Context : null ;
            if (string.IsNullOrEmpty(vmLocation) || context == null || context.TargetVmsConfiguration == null)
                return string.Empty;

            string location = string.Format("{0}" , vmLocation);
            if(!location.EndsWith("\\"))
                location += "\\";
            location += string.Format("{0}", context.TargetVmsConfiguration[selected].Name);

            return location;
        }

        private void txtStoreVMDiskPath_TextChanged(object sender, EventArgs e)
        {
            MigrationContext context = this.Wizard != null ? this.Wizard.Context : null;
            if (context == null || context.TargetVmsConfiguration == null)
                return;
            if (sender != txtStoreVMDiskPath)
                return;

            // The VM path is saved here as well, so both stored paths follow the text boxes
            // whichever box changed.
            context.TargetVmsConfiguration[this.cbxSelectForReview.SelectedIndex].Location = txtStoreVMPath.Text;
            // Both writes go to the entry of the machine shown in the combo box.
            context.TargetVHDPaths[this.cbxSelectForReview.SelectedIndex] = txtStoreVMDiskPath.Text;
            AdjustCanContinue();
        }

        private void txtStoreVMPath_TextChanged(object sender, EventArgs e)
        {
            MigrationContext context = this.Wizard != null ? this.Wizard.Context : null;
            if (context == null || context.TargetVmsConfiguration == null)
                return;
            if (sender != txtStoreVMPath)
                return;
            
            context.TargetVmsConfiguration[this.cbxSelectForReview.SelectedIndex].Location = txtStoreVMPath.Text;
            // Changing the VM folder replaces the disk folder with the derived default. That
            // assignment also raises txtStoreVMDiskPath_TextChanged, which saves the disk path.
            this.txtStoreVMDiskPath.Text = GetDisksLocation(this.txtStoreVMPath.Text, this.cbxSelectForReview.SelectedIndex);            
            // Clearing the VM box makes GetDisksLocation return an empty string, so both boxes end
            // up empty and Continue turns off.
            AdjustCanContinue();
        }

        private void lvNetworks_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            MigrationContext context = this.Wizard != null ? this.Wizard.Context : null;
            if (context == null || context.TargetVmsConfiguration == null)
                return;
            if (sender != lvNetworks)
                return;
            // With no machine selected there is no list entry to write, for example when items are
            // checked before the combo box has a data source.
            if (this.cbxSelectForReview.SelectedIndex < 0)
                return;
            
            // Rebuilds the array from all checked items, so its order follows the list, not the
            // order of clicks.
            context.TargetVirtualNetworks[this.cbxSelectForReview.SelectedIndex] = (from network in this.lvNetworks.Items.Cast<ListViewItem>()
                                                                                    where network.Checked == true
                                                                                    select network.Tag as VirtualNetwork).ToArray<VirtualNetwork>();
        }

        private void OnBrowseVMLocation(object sender, EventArgs e)
        {
            string path;
            // Nothing changes when SelectPath returns false, as when no host is known or the user
            // cancels the dialog.
            if (SelectPath(out path))
            {
                this.txtStoreVMPath.Text = path;
                // Leaves the disk box at the chosen folder plus the machine's name; picking
                // "D:\VMs" for web01 gives "D:\VMs\web01".
                this.txtStoreVMDiskPath.Text = GetDisksLocation(this.txtStoreVMPath.Text, this.cbxSelectForReview.SelectedIndex);
            }
        }

        private void OnBrowseVHDLocation(object sender, EventArgs e)
        {
            string path;
            if (SelectPath(out path))
            {
                // Only the disk box changes; its TextChanged handler stores both paths.
                this.txtStoreVMDiskPath.Text = path;
            }
        }
        #region SelectPath
        private bool SelectPath(out string path)
        {
            path = String.Empty;

            // Browsing needs the host and the engine. Without them the dialog is not shown and
            // false is returned with an empty path.
            if (Host == null || this.Context == null || this.Context.Engine == null)
                return false;
            
            // The scope's connection options supply the credentials the dialog uses to reach the
            // host.
            ManagementScope scope = Context.Engine.GetManagementScope(Context.HyperVSession);

            using (SelectFileDlg dlg = new SelectFileDlg())
            {
                dlg.Options = SelectFileOptions.SelectDirectory;
                // The folder dialog connects to the host by name, using the connection options of the
                // host's management scope. If there is no scope, null options are passed.
                dlg.TargetConnection = new TargetConnection(Host.Name,
                    scope == null ? null : scope.Options as ConnectionOptions);
                dlg.StartPosition = FormStartPosition.CenterParent;

                // Cancel leaves path empty and returns false, so the caller leaves its text boxes
                // unchanged.
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    path = dlg.SelectedEntry;
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// The constructor replaces most label texts set here with resource strings;
        /// lSelectedHostName is set on activation, while lSelectForReview and the Browse buttons
        /// keep these texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.lSelectedHost = new System.Windows.Forms.Label();
            this.lPrompt = new System.Windows.Forms.Label();
            this.lSelectedHostName = new System.Windows.Forms.Label();
            this.txtStoreVMPath = new System.Windows.Forms.TextBox();
            this.lStoreVMLocation = new System.Windows.Forms.Label();
            this.lVMPathGroup = new System.Windows.Forms.Label();
            this.butBrowseVMLocation = new System.Windows.Forms.Button();
            this.butBrowseVMDiskLocation = new System.Windows.Forms.Button();
            this.txtStoreVMDiskPath = new System.Windows.Forms.TextBox();
            this.lStoreVMDiskLocation = new System.Windows.Forms.Label();
            this.lvNetworks = new System.Windows.Forms.ListView();
            this.lVirtualNetworks = new System.Windows.Forms.Label();
            this.lVirtualNetworksGroup = new System.Windows.Forms.Label();
            this.lSelectForReview = new System.Windows.Forms.Label();
            this.cbxSelectForReview = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lSelectedHost
            // 
            this.lSelectedHost.AutoSize = true;
            this.lSelectedHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectedHost.Location = new System.Drawing.Point(23, 38);
            this.lSelectedHost.Name = "lSelectedHost";
            this.lSelectedHost.Size = new System.Drawing.Size(91, 13);
            this.lSelectedHost.TabIndex = 1;
            this.lSelectedHost.Text = "Selected Host:";
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(22, 10);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(360, 18);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Specify host resources to use for new virtual machine";
            // 
            // lSelectedHostName
            // 
            this.lSelectedHostName.AutoSize = true;
            this.lSelectedHostName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectedHostName.Location = new System.Drawing.Point(141, 38);
            this.lSelectedHostName.Name = "lSelectedHostName";
            this.lSelectedHostName.Size = new System.Drawing.Size(31, 13);
            this.lSelectedHostName.TabIndex = 2;
            this.lSelectedHostName.Text = "host";
            // 
            // txtStoreVMPath
            // 
            this.txtStoreVMPath.Location = new System.Drawing.Point(50, 126);
            this.txtStoreVMPath.Name = "txtStoreVMPath";
            this.txtStoreVMPath.Size = new System.Drawing.Size(299, 20);
            this.txtStoreVMPath.TabIndex = 5;
            // 
            // lStoreVMLocation
            // 
            this.lStoreVMLocation.AutoSize = true;
            this.lStoreVMLocation.Location = new System.Drawing.Point(47, 110);
            this.lStoreVMLocation.Name = "lStoreVMLocation";
            this.lStoreVMLocation.Size = new System.Drawing.Size(179, 13);
            this.lStoreVMLocation.TabIndex = 4;
            this.lStoreVMLocation.Text = "Store virtual machine in this location:";
            // 
            // lVMPathGroup
            // 
            this.lVMPathGroup.AutoSize = true;
            this.lVMPathGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lVMPathGroup.Location = new System.Drawing.Point(23, 90);
            this.lVMPathGroup.Name = "lVMPathGroup";
            this.lVMPathGroup.Size = new System.Drawing.Size(131, 13);
            this.lVMPathGroup.TabIndex = 3;
            this.lVMPathGroup.Text = "Virtual Machine Paths";
            // 
            // butBrowseVMLocation
            // 
            this.butBrowseVMLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butBrowseVMLocation.Location = new System.Drawing.Point(364, 119);
            this.butBrowseVMLocation.Name = "butBrowseVMLocation";
            this.butBrowseVMLocation.Size = new System.Drawing.Size(83, 32);
            this.butBrowseVMLocation.TabIndex = 6;
            this.butBrowseVMLocation.Text = "Browse...";
            this.butBrowseVMLocation.UseVisualStyleBackColor = true;
            // 
            // butBrowseVMDiskLocation
            // 
            this.butBrowseVMDiskLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butBrowseVMDiskLocation.Location = new System.Drawing.Point(364, 173);
            this.butBrowseVMDiskLocation.Name = "butBrowseVMDiskLocation";
            this.butBrowseVMDiskLocation.Size = new System.Drawing.Size(83, 32);
            this.butBrowseVMDiskLocation.TabIndex = 9;
            this.butBrowseVMDiskLocation.Text = "Browse...";
            this.butBrowseVMDiskLocation.UseVisualStyleBackColor = true;
            // 
            // txtStoreVMDiskPath
            // 
            this.txtStoreVMDiskPath.Location = new System.Drawing.Point(50, 180);
            this.txtStoreVMDiskPath.Name = "txtStoreVMDiskPath";
            this.txtStoreVMDiskPath.Size = new System.Drawing.Size(299, 20);
            this.txtStoreVMDiskPath.TabIndex = 8;
            // 
            // lStoreVMDiskLocation
            // 
            this.lStoreVMDiskLocation.AutoSize = true;
            this.lStoreVMDiskLocation.Location = new System.Drawing.Point(47, 161);
            this.lStoreVMDiskLocation.Name = "lStoreVMDiskLocation";
            this.lStoreVMDiskLocation.Size = new System.Drawing.Size(267, 13);
            this.lStoreVMDiskLocation.TabIndex = 7;
            this.lStoreVMDiskLocation.Text = "Store virtual machine virtual hard disk(s) in this location:";
            // 
            // lvNetworks
            // 
            this.lvNetworks.CheckBoxes = true;
            this.lvNetworks.FullRowSelect = true;
            this.lvNetworks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvNetworks.HideSelection = false;
            this.lvNetworks.Location = new System.Drawing.Point(15, 248);
            this.lvNetworks.Name = "lvNetworks";
            this.lvNetworks.Size = new System.Drawing.Size(432, 59);
            this.lvNetworks.TabIndex = 12;
            this.lvNetworks.UseCompatibleStateImageBehavior = false;
            this.lvNetworks.View = System.Windows.Forms.View.Details;
            // 
            // lVirtualNetworks
            // 
            this.lVirtualNetworks.AutoSize = true;
            this.lVirtualNetworks.Location = new System.Drawing.Point(23, 231);
            this.lVirtualNetworks.Name = "lVirtualNetworks";
            this.lVirtualNetworks.Size = new System.Drawing.Size(298, 13);
            this.lVirtualNetworks.TabIndex = 11;
            this.lVirtualNetworks.Text = "Specify which virtual network(s) to use for the virtual machine:";
            // 
            // lVirtualNetworksGroup
            // 
            this.lVirtualNetworksGroup.AutoSize = true;
            this.lVirtualNetworksGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lVirtualNetworksGroup.Location = new System.Drawing.Point(23, 210);
            this.lVirtualNetworksGroup.Name = "lVirtualNetworksGroup";
            this.lVirtualNetworksGroup.Size = new System.Drawing.Size(100, 13);
            this.lVirtualNetworksGroup.TabIndex = 10;
            this.lVirtualNetworksGroup.Text = "Virtual Networks";
            // 
            // lSelectForReview
            // 
            this.lSelectForReview.AutoSize = true;
            this.lSelectForReview.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectForReview.Location = new System.Drawing.Point(23, 64);
            this.lSelectForReview.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lSelectForReview.Name = "lSelectForReview";
            this.lSelectForReview.Size = new System.Drawing.Size(107, 13);
            this.lSelectForReview.TabIndex = 22;
            this.lSelectForReview.Text = "Select for review:";
            // 
            // cbxSelectForReview
            // 
            this.cbxSelectForReview.BackColor = System.Drawing.SystemColors.Window;
            this.cbxSelectForReview.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSelectForReview.FormattingEnabled = true;
            this.cbxSelectForReview.Location = new System.Drawing.Point(142, 62);
            this.cbxSelectForReview.Margin = new System.Windows.Forms.Padding(2);
            this.cbxSelectForReview.Name = "cbxSelectForReview";
            this.cbxSelectForReview.Size = new System.Drawing.Size(207, 21);
            this.cbxSelectForReview.TabIndex = 21;
            // 
            // HostResources
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lSelectForReview);
            this.Controls.Add(this.cbxSelectForReview);
            this.Controls.Add(this.lVirtualNetworksGroup);
            this.Controls.Add(this.lvNetworks);
            this.Controls.Add(this.lVirtualNetworks);
            this.Controls.Add(this.butBrowseVMDiskLocation);
            this.Controls.Add(this.txtStoreVMDiskPath);
            this.Controls.Add(this.lStoreVMDiskLocation);
            this.Controls.Add(this.butBrowseVMLocation);
            this.Controls.Add(this.txtStoreVMPath);
            this.Controls.Add(this.lStoreVMLocation);
            this.Controls.Add(this.lVMPathGroup);
            this.Controls.Add(this.lSelectedHostName);
            this.Controls.Add(this.lSelectedHost);
            this.Controls.Add(this.lPrompt);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HostResources";
            this.Size = new System.Drawing.Size(461, 328);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
