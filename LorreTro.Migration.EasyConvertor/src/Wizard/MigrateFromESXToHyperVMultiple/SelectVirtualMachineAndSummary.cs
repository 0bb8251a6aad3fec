/*
 * Two wizard pages share one MigrationContext for a multi-VM migration from ESX to Hyper-V.
 * SelectVirtualMachine asks the context's Engine for the VMware management containers and builds a
 * tree from them. Picking a tree node fills a checkable list with the VMs under that node, and
 * leaving the page copies the checked VMs into context.SourceVms. Summary then shows one VM at a
 * time, chosen from a combo box. Its selected index is used to read the same position in
 * SourceVms, TargetVmsConfiguration, TargetVHDPaths, TargetVirtualNetworks and
 * StartVmsAfterMigration, so those lists must stay aligned by position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.Controls;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using System.Collections.ObjectModel;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    #region public class SelectVirtualMachine

    internal sealed class SelectVirtualMachine : WizardPage
    {
        /// <summary>
        /// The values are positions in imageList and must match the order in which the constructor
        /// adds the six images; reordering either side shows the wrong icons.
        /// </summary>
        private enum ImageIndex
        {
            ESXImage = 0,
            FolderImage = 1,
            DataCenterImage = 2,
            ESXHostImage = 3,
            ESXGuestImage = 4,
            ESXGuestRunningImage = 5
        }

        private Label lAvailableHosts;
        private TreeView tvHosts;
        private Label lConvertibleMachines;
        private ListView lvVMs;
        private Label lPrompt;
        private ImageList imageList;
        private IContainer components;
        private ListViewHeader vmHeader;

        public SelectVirtualMachine()
        {
            InitializeComponent();

            // The order of these additions fixes the numeric index of each image, matching the
            // ImageIndex enum.
            imageList.Images.Add(MultipleResource.ESXImage);
            imageList.Images.Add(MultipleResource.FolderImage);
            imageList.Images.Add(MultipleResource.DataCenterImage);
            imageList.Images.Add(MultipleResource.ESXHostImage);
            imageList.Images.Add(MultipleResource.ESXGuestImage);
            imageList.Images.Add(MultipleResource.ESXGuestRunningImage);

            // Selecting a tree node rebuilds the VM list, and checking a list item re-evaluates
            // whether Next is allowed.
            tvHosts.AfterSelect += OnAfterContainerSelect;
            lvVMs.ItemChecked += lvVMs_ItemChecked;

            //
            // Localize the page
            //
            Header = MultipleResource.ConvertWizardSelectVMHeader;
            lPrompt.Text = MultipleResource.ConvertWizardSelectVMPrompt;
            lAvailableHosts.Text = MultipleResource.ConvertWizardSelectVMAvailableHosts;
            lConvertibleMachines.Text = MultipleResource.ConvertWizardSelectVMConvertibleMachines;
            // Creates a header with three columns, name, OS and power state, which is the order of
            // the sub-items built in UpdateVirtualMachineListForContainer.
            vmHeader = new ListViewHeader(lvVMs,
                                          new [] { 2, 4, 1}, 
                                          new [] { MultipleResource.NameHeader, 
                                                   MultipleResource.OSHeader, 
                                                   MultipleResource.ConvertWizardSelectVMStateHeader });

            vmHeader.InitializeListViewHeader();
        }

        public ESXToHyperVMultipleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVMultipleWizard; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // OnSizeChanged can run while InitializeComponent is still laying out the page, before
            // vmHeader is assigned, so the null check is needed.
            if (vmHeader != null)
            {
                vmHeader.AdjustColumnWidths();
            }
        }

        protected override void OnPageActivated()
        {
            // The page may be activated before it is attached to this wizard type or before its
            // controls exist; in that case nothing is scanned.
            if (Wizard == null || lvVMs == null || tvHosts == null)
            {
                return;
            }

            // 
            // Show for status indicating that we're scanning available hosts and VMS
            // 
            
            // Disable Next button during the scanning
            Wizard.SetCanContinue(false, false);

            // Clear previous scan results
            lvVMs.Items.Clear();
            // Both views are emptied before the scan, so results from an earlier visit never mix
            // with new ones.
            tvHosts.Nodes.Clear();

            // Force the wizard page to redraw
            Wizard.Update();

            // Show wait cursor and scan
            Cursor cursor = Wizard.Cursor;
            // The scan below is synchronous on the UI thread; Update above paints the cleared page
            // first, and the wait cursor covers the blocking call.
            Wizard.Cursor = Cursors.WaitCursor;

            Control actionMessage = null;
            // The finally block restores the cursor and hides the status message on every exit,
            // including the early returns on a missing context or an empty result.
            try
            {
                actionMessage = Wizard.ShowBackgroundMessage(MultipleResource.BackgroundStatusReadingConfiguration);

                MigrationContext context = (Wizard == null) ? null : Wizard.Context;
                if (context == null || context.Engine == null || context.VMWareSession == null)
                {
                    // something is wrong, nothing to show
                    return;
                }

                //
                // The user may go back to the page, so clean up any selections from previous run
                //
                if (context.SourceVms.Count > 0)
                {
                    // SourceVms is rebuilt from the checked items in OnPageDeactivated, so stale
                    // entries from an earlier pass are dropped here to avoid duplicates.
                    context.SourceVms.Clear();
                }

                ReadOnlyCollection<ManagedEntity> managedContainers = context.Engine.EnumManagementContainers(context.VMWareSession);
                
                if (managedContainers == null || managedContainers.Count == 0)
                {
                    // Nothing found - nothing to display. Cannot happen by this point since we already made 
                    // sure we can query the hierarchy
                    return;
                }
                // Next stays disabled at this point; it is enabled only when an item is checked in
                // lvVMs_ItemChecked.
                PopulateContainers(context, managedContainers);
            }
            finally
            {
                Wizard.Cursor = cursor;
                if (actionMessage != null)
                {
                    // Restore the header's height
                    Wizard.HideBackgroundMessage(actionMessage);
                }
            }
        }

        protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
        {
            MigrationContext context = (Wizard == null) ? null : Wizard.Context;
            // With no context or no checked VM, nothing is copied, and leaving the page is blocked
            // whenever the move can be cancelled.
            if (context == null || lvVMs == null || lvVMs.CheckedItems.Count == 0)
            {
                // No binding - just go
                e.Cancel = isCancelable; // Cancel move only if the page can be cancelled
                return;
            }

            // Copy the selected VMs in the context object to use by other 
            // wizard pages
            foreach (ListViewItem item in lvVMs.CheckedItems)
            {
                // Only entities with a Parent are added, so a tagged entity without a parent never
                // reaches SourceVms.
                ManagedEntity entity = item.Tag as ManagedEntity;
                // we can not convert ESX host
                if (entity.Parent != null)
                    context.SourceVms.Add(entity);
            }

            //if source vms would be one
            //set the host used to get the VM config as the infra server
            //that prevent the additional host being added to plan
            if (tvHosts.Nodes.Count == 1 && tvHosts.Nodes[0].Nodes.Count == 0)
            {
                // This matches the standalone-host tree from PopulateTree: one root node that is
                // the host itself and has no child nodes. For example, a single ESX host gives
                // Nodes.Count 1 and Nodes[0].Nodes.Count 0, so the source host becomes the
                // infrastructure server name.
                context.ESXSourceHost = context.ESXInfrastructureServer;
            }
        }

        #region Virtual machine list

        /// <summary>
        /// Rebuilds the VM list for the chosen tree node, wrapping the work in
        /// BeginUpdate/EndUpdate so the list redraws once. A null container means the untagged root
        /// of a multi-container tree was chosen.
        /// </summary>
        private void UpdateVirtualMachineListForContainer(ManagedEntity container)
        {
            // Display as much info as possible by the time it's ready
            Cursor cursor = Wizard.Cursor;
            Wizard.Cursor = Cursors.WaitCursor;

            lvVMs.BeginUpdate();

            try
            {
                lvVMs.Items.Clear();
                if (lvVMs == null)
                    // no controls - nothing to show
                    return;

                var entitiesToDisplay = new List<ManagedEntity>();
                // Only the root node built in the multi-container branch of PopulateTree has no
                // Tag. Its child nodes are walked so that every VM under every top-level container
                // is listed.
                if (container == null)
                {
                    // Select all VMs on on all hosts
                    if (tvHosts.Nodes.Count == 1)
                    {
                        TreeNode topTreeNode = tvHosts.Nodes[0];
                        foreach (TreeNode node in topTreeNode.Nodes)
                        {
                            // Container is another node - show everything under it
                            GetAllContainedVMs(node.Tag as ManagedEntity, entitiesToDisplay);
                        }
                    }
                }
                else
                {
                    // In ESX, we only select a single host
                    GetAllContainedVMs(container, entitiesToDisplay);
                }

                foreach (ManagedEntity entity in entitiesToDisplay)
                {
                    // The power-state text is derived from the chosen icon: only the running-guest
                    // image maps to the On text, and everything else reads Off.
                    int imageIndex = GetImageIndexForVM(entity);
                    string powerState;
                    if (imageIndex == (int)ImageIndex.ESXGuestRunningImage)
                    {
                        powerState = MultipleResource.ConvertWizardSelectVMStatusOn;
                    }
                    else
                    {
                        powerState = MultipleResource.ConvertWizardSelectVMStatusOff;
                    }

                    string osName;
                    object propertyValue;
                    // A missing OperatingSystem property gives the localized unknown text. A
                    // present but non-string value becomes null through the as cast.
                    if (entity.Properties.TryGetValue("OperatingSystem", out propertyValue))
                    {
                        osName = propertyValue as string;
                    }
                    else
                    {
                        osName = MultipleResource.ConvertWizardSelectVMOSUnknown;
                    }

                    ListViewItem item = new ListViewItem(new[] { new ListViewItem.ListViewSubItem(null, entity.Name),
                                                                 new ListViewItem.ListViewSubItem(null, osName),
                                                                 new ListViewItem.ListViewSubItem(null, powerState)}, 
                                                         imageIndex);
                    // The entity is stored on the item so OnPageDeactivated and lvVMs_ItemChecked
                    // can read it back from the checked rows.
                    item.Tag = entity;
                    lvVMs.Items.Add(item);
                }
                
            }
            finally
            {
                Wizard.Cursor = cursor;
                lvVMs.EndUpdate();

                // Widths are adjusted after EndUpdate, once the list holds its final rows.
                vmHeader.AdjustColumnWidths();
            }
        }

        /// <summary>
        /// Returns the running-guest image only when the entity has a non-null State value of an
        /// enum type whose integer value equals VMPowerStates.PoweredOn. A missing, null or
        /// non-enum State, or a null entity, gives the plain guest image.
        /// </summary>
        private static int GetImageIndexForVM(ManagedEntity entity)
        {
            object value;

            if (entity != null &&
                entity.Properties.TryGetValue("State", out value) &&
                value != null && value.GetType().IsEnum && (int)value == (int)VMPowerStates.PoweredOn)
            {
                return (int)ImageIndex.ESXGuestRunningImage;
            }

            return (int)ImageIndex.ESXGuestImage;
        }
        #endregion

        #region tree view
        /// <summary>
        /// Rebuilds the tree inside BeginUpdate/EndUpdate and shows connecting lines only when
        /// there is more than one top-level node.
        /// </summary>
        private void PopulateContainers(MigrationContext context, ReadOnlyCollection<ManagedEntity> containers)
        {
            tvHosts.BeginUpdate();
            try
            {
                tvHosts.Nodes.Clear();

                // containers are considered to be hosts, since VMWare SDK uses the term "management server" for 
                // whatever it manages - whether it's a host of datacenter
                PopulateTree(context, containers);
                if (tvHosts.Nodes.Count <= 1)
                {
                    tvHosts.ShowLines = false;
                }
                else
                {
                    tvHosts.ShowLines = true;
                }
            }
            finally
            {
                tvHosts.EndUpdate();
                this.Update();
            }
        }

        /// <summary>
        /// Builds one root node labelled with the infrastructure server name. A lone host container
        /// becomes the root itself, tagged with the host and given no children. Any other input
        /// gets an untagged root with each container beneath it as a subtree.
        /// </summary>
        private void PopulateTree(MigrationContext context, ReadOnlyCollection<ManagedEntity> containers)
        {
            if (context == null || containers == null || containers.Count == 0)
            {
                return;
            }

            TreeNode rootNode = null;
            if (containers.Count == 1 && IsEntityHost(containers[0]))
            {
                // for standalone hosts root node is actually
                // the host, without containers
                rootNode = new TreeNode(context.ESXInfrastructureServer,
                                        (int)ImageIndex.ESXHostImage,
                                        (int)ImageIndex.ESXHostImage)
                {
                    Tag = containers[0]
                };
            }
            else
            {
                // otherwise we create the root node and 
                // add each of the containers as child
                rootNode = new TreeNode(context.ESXInfrastructureServer,
                                        (int)ImageIndex.ESXImage,
                                        (int)ImageIndex.ESXImage);
                AddSubtree(rootNode, containers);
            }

            tvHosts.Nodes.Add(rootNode);
            // Selecting the root raises AfterSelect, which calls OnAfterContainerSelect and fills
            // the VM list without any user action.
            tvHosts.ExpandAll();

            // With only one root container select it by default to make container virtual machines list visible
            tvHosts.SelectedNode = rootNode;
        }

        /// <summary>
        /// Adds one node per item, tagged with its entity, under rootNode, or at the top level of
        /// the tree when rootNode is null. Non-host items are expanded recursively, one child at a
        /// time, each wrapped in a single-element collection. It returns the first node created in
        /// this call, or null when items is null.
        /// </summary>
        private TreeNode AddSubtree(TreeNode rootNode,
                                    ReadOnlyCollection<ManagedEntity> items/* Either a host or a container*/)
        {
            if (items == null)
            {
                return null;
            }

            TreeNode selectedItemNode = null;

            foreach (ManagedEntity item in items)
            {
                // Add the root of the subtree first
                int imageIndex = GetImageIndexForManagedEntity(item);
                TreeNode childContainer = new TreeNode(item.Name,
                                                       imageIndex,
                                                       imageIndex)
                {
                    Tag = item
                };

                if (selectedItemNode == null)
                    // select the first sub(folder|cluster|datacenter). The rest of them will be shown in the container!
                    selectedItemNode = childContainer;

                childContainer.Tag = item;
                if (rootNode == null)
                {
                    tvHosts.Nodes.Add(childContainer);
                }
                else
                {
                    rootNode.Nodes.Add(childContainer);
                }

                // Recursion stops at hosts, so a host's children are never added as tree nodes;
                // they reach the list through GetAllContainedVMs instead.
                if (!IsEntityHost(item))
                {
                    // Continue with the child containers
                    foreach (ManagedEntity childItem in item.Children)
                    {
                        AddSubtree(childContainer, new ReadOnlyCollection<ManagedEntity>(new[] { childItem }));
                    }
                }
                // ESX host item is already collected and we should 
                // not process its children as they are virtual machines
            }

            return selectedItemNode;
        }

        /// <summary>
        /// Compares the type name case-insensitively by lowering it first, so "HostSystem" and
        /// "hostsystem" both match. A null entity is never a host.
        /// </summary>
        private static bool IsEntityHost(ManagedEntity entity)
        {
            return entity != null && entity.Type.ToLower() == "hostsystem";
        }

        private static bool IsEntityVM(ManagedEntity entity)
        {
            return entity != null && entity.Type.ToLower() == "virtualmachine";
        }

        /// <summary>
        /// Maps the lowered type name to a tree icon. Null entities and unrecognised types give -1.
        /// </summary>
        private static int GetImageIndexForManagedEntity(ManagedEntity entity)
        {
            if (entity == null)
            {
                return -1;
            }

            switch (entity.Type.ToLower())
            {
                case "datacenter":
                    return (int)ImageIndex.DataCenterImage;
                case "folder":
                    return (int)ImageIndex.FolderImage;
                case "hostsystem":
                    return (int)ImageIndex.ESXHostImage;
                case "virtualmachine":
                    return (int)ImageIndex.ESXGuestImage;
                default:
                    return -1;
            }


        }
        #endregion

        /// <summary>
        /// Appends to vms the direct VM children of container, then descends into every child
        /// unless container is a host. For example, datacenter → folder → host → VMs adds nothing
        /// at the datacenter or folder levels and adds the host's VMs when the walk reaches the
        /// host. A child without a Children collection ends its branch through the null check.
        /// </summary>
        private static void GetAllContainedVMs(ManagedEntity container, List<ManagedEntity> vms)
        {
            if (container == null || vms == null || container.Children == null)
            {
                return;
            }

            // Add all the VMs for the container
            IEnumerable<ManagedEntity> containedVMs = container.Children.Where(child => IsEntityVM(child));
            vms.AddRange(containedVMs);

            if (IsEntityHost(container))
                return;

            // Handle containers
            foreach (ManagedEntity childContainer in container.Children)
            {
                GetAllContainedVMs(childContainer, vms);
            }
        }

        private void lvVMs_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            List<ListViewItem> selectedItems = new List<ListViewItem>();
            // The checked set is recounted from all items on every change rather than taken from
            // the event's single item.
            IEnumerable<ListViewItem> selectedItemsQuery = lvVMs.Items.Cast<ListViewItem>().Where(item => item.Checked);
            selectedItems.AddRange(selectedItemsQuery);

            if (selectedItems.Count == 0)
            {
                Wizard.SetCanContinue(false, false);
                return;
            }

            // Next is enabled before snapshot screening. Unchecking an item below raises this
            // handler again, which recounts and disables Next if nothing remains checked.
            Wizard.SetCanContinue(true, false);
            foreach (ListViewItem item in selectedItems)
            {
                ManagedEntity entity = item.Tag as ManagedEntity;
                
                // The hasSnapshots property is read with a direct cast, so each listed entity is
                // expected to carry it as a boolean; VMs that have one are reported by name and
                // unchecked.
                if ((bool) (entity.Properties["hasSnapshots"]))
                {
                    string message = string.Format(MultipleResource.ConvertWizardSelectVMhasSnapshots,
                                                   entity.Name);
                    Wizard.ShowMessage(message);
                    item.Checked = false;
                }
            }
        }

        /// <summary>
        /// Passes the node's tagged entity on; an untagged node arrives as null, which
        /// UpdateVirtualMachineListForContainer treats as the whole tree.
        /// </summary>
        private void OnAfterContainerSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node == null)
            {
                return;
            }

            UpdateVirtualMachineListForContainer(e.Node.Tag as ManagedEntity);
        }

        /// <summary>
        /// Designer-style layout. The texts of lPrompt, lAvailableHosts and lConvertibleMachines
        /// set here are replaced by resource strings in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.imageList = new ImageList(this.components);
            this.lPrompt = new Label();
            this.lAvailableHosts = new Label();
            this.tvHosts = new TreeView();
            this.lConvertibleMachines = new Label();
            this.lvVMs = new ListView();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new Size(16, 16);
            this.imageList.TransparentColor = Color.Magenta;
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new Font("Microsoft Sans Serif", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = SystemColors.HotTrack;
            this.lPrompt.Location = new Point(20, 20);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new Size(470, 24);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Select the virtual machine that you would like to convert";
            // 
            // lAvailableHosts
            // 
            this.lAvailableHosts.AutoSize = true;
            this.lAvailableHosts.Location = new Point(20, 57);
            this.lAvailableHosts.Name = "lAvailableHosts";
            this.lAvailableHosts.Size = new Size(107, 17);
            this.lAvailableHosts.TabIndex = 1;
            this.lAvailableHosts.Text = "Available hosts:";
            // 
            // tvHosts
            // 
            this.tvHosts.FullRowSelect = false;
            this.tvHosts.HideSelection = false;
            this.tvHosts.ImageIndex = 0;
            this.tvHosts.ImageList = this.imageList;
            this.tvHosts.Location = new Point(20, 78);
            this.tvHosts.Name = "tvHosts";
            this.tvHosts.SelectedImageIndex = 0;
            this.tvHosts.Size = new Size(488, 101);
            this.tvHosts.TabIndex = 2;
            // 
            // lConvertibleMachines
            // 
            this.lConvertibleMachines.AutoSize = true;
            this.lConvertibleMachines.Location = new Point(20, 194);
            this.lConvertibleMachines.Name = "lConvertibleMachines";
            this.lConvertibleMachines.Size = new Size(147, 17);
            this.lConvertibleMachines.TabIndex = 3;
            this.lConvertibleMachines.Text = "Convertible Machines:";
            // 
            // lvVMs
            // 
            this.lvVMs.CheckBoxes = true;
            this.lvVMs.FullRowSelect = true;
            this.lvVMs.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvVMs.HideSelection = false;
            this.lvVMs.Location = new Point(20, 215);
            this.lvVMs.Name = "lvVMs";
            this.lvVMs.Size = new Size(488, 156);
            this.lvVMs.SmallImageList = this.imageList;
            this.lvVMs.TabIndex = 4;
            this.lvVMs.UseCompatibleStateImageBehavior = false;
            this.lvVMs.View = View.Details;
            // 
            // SelectVirtualMachine
            // 
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lvVMs);
            this.Controls.Add(this.lConvertibleMachines);
            this.Controls.Add(this.tvHosts);
            this.Controls.Add(this.lAvailableHosts);
            this.Controls.Add(this.lPrompt);
            this.Margin = new Padding(0);
            this.Name = "SelectVirtualMachine";
            this.Size = new Size(578, 423);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #endregion

    #region public class Summary
    internal sealed class Summary : WizardPage
    {
        private Label lSelectedSettingsSummary;
        private ListView lvSettings;
        private CheckBox cbxStartAfterDeploying;
        private Label lNote;
        private Label lPrompt;
        private ListViewHeader header;
        /// <summary>
        /// Selecting a combo box entry is the only place that fills the settings list, and it reads
        /// the VM at that index from each per-VM collection.
        /// </summary>
        private Label lSelectForReview;
        private ComboBox cbxSelectForReview;

        /// <summary>
        /// Handlers are attached after InitializeComponent and after the page's texts are set, so
        /// they do not fire during construction.
        /// </summary>
        public Summary()
        {
            InitializeComponent();

            //
            // Localize the page
            //
            Header = MultipleResource.ConvertWizardSummaryHeader;
            lPrompt.Text = MultipleResource.ConvertWizardSummaryPrompt;
            lSelectedSettingsSummary.Text = MultipleResource.ConvertWizardSummarySettings;
            cbxStartAfterDeploying.Text = MultipleResource.ConvertWizardSummaryStartAfterDeploying;
            lNote.Text = MultipleResource.ConvertWizardSummaryNote;

            header = new ListViewHeader(lvSettings,
                                        new[] {2/*larger*/, 3},
                                        new[] {MultipleResource.SettingHeader, MultipleResource.ValueHeader});
            header.InitializeListViewHeader();
            cbxSelectForReview.SelectedIndexChanged += cbxSelectForReview_SelectedIndexChanged;
            cbxStartAfterDeploying.CheckedChanged += cbxStartAfterDeploying_CheckedChanged;
        }

        public ESXToHyperVMultipleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVMultipleWizard; }
        }

        /// <summary>
        /// OnSizeChanged can run during InitializeComponent, before header exists, so the null
        /// check is needed.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (header != null)
            {
                header.AdjustColumnWidths();
            }
        }

        protected override void OnPageActivated()
        {
            MigrationContext context = (Wizard == null) ? null : Wizard.Context;
            // The same four-part guard is used in cbxSelectForReview_SelectedIndexChanged. When it
            // fails, Finish is never enabled.
            if (context == null ||
                context.TargetVmsConfiguration == null ||
                context.HyperVSession == null ||
                context.Engine == null)
            {
                return;
            }

            // Force the wizard page to redraw
            Wizard.Update();

            // Show wait cursor and scan
            Cursor cursor = Wizard.Cursor;
            Wizard.Cursor = Cursors.WaitCursor;

            try
            {
                //
                // The user may go back to the page, so clean up any selections from previous run
                //
                if (context.StartVmsAfterMigration.Count > 0)
                {
                    // The flags are rebuilt with one false per source VM. This keeps the list the
                    // same length as SourceVms so the index writes in
                    // cbxStartAfterDeploying_CheckedChanged stay in range.
                    context.StartVmsAfterMigration.Clear();
                }

                string[] sources = new string[context.SourceVms.Count];
                for (int i = 0; i < context.SourceVms.Count; i++ )
                {
                    sources[i] = context.SourceVms[i].Name;
                    context.StartVmsAfterMigration.Add(false);
                    // TargetVmsConfiguration and TargetVirtualNetworks are indexed with the same i
                    // as SourceVms, so both must hold at least as many entries as SourceVms.
                    context.TargetVmsConfiguration[i].UseNetwork = GetVirtualNetworks(context, i);
                }
                // Binding the name array makes the combo box index equal to the SourceVms index
                // used by both handlers.
                cbxSelectForReview.DataSource = sources;
            }
            finally
            {
                // Restore cursor
                Wizard.Cursor = cursor;
            }

            // Finish is enabled only after the guard has passed and the per-VM data has been
            // prepared.
            Wizard.SetCanFinish(true);                
        }

        /// <summary>
        /// Left empty so that leaving the summary never cancels the move and writes nothing back.
        /// </summary>
        protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e) { }


        private void cbxStartAfterDeploying_CheckedChanged(object sender, EventArgs e)
        {
            MigrationContext context = (Wizard == null) ? null : Wizard.Context;
            if (context == null)
            {
                // nothing to do
                return;
            }

            // Stores the checkbox state for the VM currently shown; SelectedIndex indexes
            // StartVmsAfterMigration directly.
            context.StartVmsAfterMigration[cbxSelectForReview.SelectedIndex] = cbxStartAfterDeploying.Checked;
        }

        private void cbxSelectForReview_SelectedIndexChanged(object sender, EventArgs e)
        {
            MigrationContext context = (Wizard == null) ? null : Wizard.Context;
            if (context == null ||
                context.TargetVmsConfiguration == null ||
                context.HyperVSession == null ||
                context.Engine == null)
            {
                // something is wrong - nothing to do
                return;
            }

            int selected = cbxSelectForReview.SelectedIndex;
            // Setting Checked raises CheckedChanged, which writes the same value back to the same
            // index, so the flag is unchanged.
            cbxStartAfterDeploying.Checked = context.StartVmsAfterMigration[selected];
            lvSettings.BeginUpdate();
            try
            {
                lvSettings.Items.Clear();

                // The Hyper-V host configuration is queried again on every selection. When it
                // comes back null, the list is left empty after the Clear above.
                ManagedEntity host = context.Engine.GetHostConfiguration(context.HyperVSession);
                if (host == null)
                {
                    return;
                }

                AddSetting(MultipleResource.SourceSettingName, GetSourceVmName(context, selected));
                
                AddSetting(MultipleResource.NewVmSettingName, context.TargetVmsConfiguration[selected].Name);
                AddSetting(MultipleResource.TargetHostSettingName, host.Name);
                AddSetting(MultipleResource.TargetVmPathSettingName, context.TargetVmsConfiguration[selected].Location);
                AddSetting(MultipleResource.TargetVhdPathSettingName, context.TargetVHDPaths[selected]);
                // This label is a literal string, unlike the other rows, which take their names
                // from resources.
                AddSetting("Use Network(s)", GetVirtualNetworks(context, selected));
                AddSetting(MultipleResource.LocalTempPath, context.TempPath);
                
            }
            finally
            {
                lvSettings.EndUpdate();

                header.AdjustColumnWidths();
            }
        }

        /// <summary>
        /// Rows with an empty or null name are skipped, and a null value is shown as an empty cell.
        /// </summary>
        private void AddSetting(string settingName, string value)
        {
            if (string.IsNullOrEmpty(settingName))
            {
                return;
            }

            lvSettings.Items.Add(new ListViewItem(new[] { new ListViewItem.ListViewSubItem(null, settingName),
                                                          new ListViewItem.ListViewSubItem(null, value ?? string.Empty)}, 0));
        }

        /// <summary>
        /// Returns null when the context, the source list or ESXSourceHost is missing; AddSetting
        /// then shows an empty value. Otherwise the VM name and the source host are combined
        /// through the resource format string.
        /// </summary>
        private static string GetSourceVmName(MigrationContext context, int selected)
        {
            if (context == null || context.SourceVms == null || context.ESXSourceHost == null)
            {
                return null;
            }

            return string.Format(MultipleResource.SourceVmFormat,
                                 context.SourceVms[selected].Name,
                                 context.ESXSourceHost);
        }

        /// <summary>
        /// Joins the target network names for the VM at selected with commas and removes the
        /// trailing comma. For example, networks A and B build "A,B," and return "A,B". An empty
        /// set leaves no comma and returns "any". A missing context or network list returns null.
        /// </summary>
        private static string GetVirtualNetworks(MigrationContext context, int selected)
        {
            if (context == null || context.TargetVirtualNetworks == null)
            {
                return null;
            }

            string networks = "";
            foreach (VirtualNetwork net in context.TargetVirtualNetworks[selected])
            {
                networks += net.Name + ",";
            }
            if (!networks.Contains(','))
                return "any";
            return networks.Remove(networks.LastIndexOf(','));
        }

        /// <summary>
        /// Designer-style layout. The constructor replaces the texts of every control here except
        /// lSelectForReview.
        /// </summary>
        private void InitializeComponent()
        {
            this.lSelectedSettingsSummary = new Label();
            this.lvSettings = new ListView();
            this.lPrompt = new Label();
            this.cbxStartAfterDeploying = new CheckBox();
            this.lNote = new Label();
            this.lSelectForReview = new Label();
            this.cbxSelectForReview = new ComboBox();
            this.SuspendLayout();
            // 
            // lSelectedSettingsSummary
            // 
            this.lSelectedSettingsSummary.AutoSize = true;
            this.lSelectedSettingsSummary.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lSelectedSettingsSummary.Location = new Point(24, 107);
            this.lSelectedSettingsSummary.Margin = new Padding(2, 0, 2, 0);
            this.lSelectedSettingsSummary.Name = "lSelectedSettingsSummary";
            this.lSelectedSettingsSummary.Size = new Size(202, 17);
            this.lSelectedSettingsSummary.TabIndex = 1;
            this.lSelectedSettingsSummary.Text = "Selected settings summary";
            // 
            // lvSettings
            // 
            this.lvSettings.FullRowSelect = true;
            this.lvSettings.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvSettings.HideSelection = false;
            this.lvSettings.Location = new Point(24, 126);
            this.lvSettings.Margin = new Padding(2);
            this.lvSettings.Name = "lvSettings";
            this.lvSettings.Size = new Size(529, 181);
            this.lvSettings.TabIndex = 2;
            this.lvSettings.UseCompatibleStateImageBehavior = false;
            this.lvSettings.View = View.Details;
            // 
            // lPrompt
            // 
            this.lPrompt.Font = new Font("Microsoft Sans Serif", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = SystemColors.HotTrack;
            this.lPrompt.Location = new Point(20, 20);
            this.lPrompt.Margin = new Padding(2, 0, 2, 0);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new Size(516, 56);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Please review and confirm settings and actions for the virtual machine conversion";
            // 
            // cbxStartAfterDeploying
            // 
            this.cbxStartAfterDeploying.AutoSize = true;
            this.cbxStartAfterDeploying.Location = new Point(24, 311);
            this.cbxStartAfterDeploying.Margin = new Padding(2);
            this.cbxStartAfterDeploying.Name = "cbxStartAfterDeploying";
            this.cbxStartAfterDeploying.Size = new Size(440, 21);
            this.cbxStartAfterDeploying.TabIndex = 3;
            this.cbxStartAfterDeploying.Text = "Start the virtual machine after deploying it on the destination host";
            this.cbxStartAfterDeploying.UseVisualStyleBackColor = true;
            // 
            // lNote
            // 
            this.lNote.Location = new Point(24, 348);
            this.lNote.Margin = new Padding(2, 0, 2, 0);
            this.lNote.Name = "lNote";
            this.lNote.Size = new Size(529, 62);
            this.lNote.TabIndex = 4;
            this.lNote.Text = "Note: virtual machine will be shutdown on source host before the conversion.";
            // 
            // lSelectForReview
            // 
            this.lSelectForReview.AutoSize = true;
            this.lSelectForReview.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lSelectForReview.Location = new Point(24, 77);
            this.lSelectForReview.Margin = new Padding(2, 0, 2, 0);
            this.lSelectForReview.Name = "lSelectForReview";
            this.lSelectForReview.Size = new Size(134, 17);
            this.lSelectForReview.TabIndex = 24;
            this.lSelectForReview.Text = "Select for review:";
            // 
            // cbxSelectForReview
            // 
            this.cbxSelectForReview.BackColor = SystemColors.Window;
            this.cbxSelectForReview.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxSelectForReview.FormattingEnabled = true;
            this.cbxSelectForReview.Location = new Point(159, 74);
            this.cbxSelectForReview.Margin = new Padding(2);
            this.cbxSelectForReview.Name = "cbxSelectForReview";
            this.cbxSelectForReview.Size = new Size(305, 24);
            this.cbxSelectForReview.TabIndex = 23;
            // 
            // Summary
            // 
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lSelectForReview);
            this.Controls.Add(this.cbxSelectForReview);
            this.Controls.Add(this.lNote);
            this.Controls.Add(this.cbxStartAfterDeploying);
            this.Controls.Add(this.lSelectedSettingsSummary);
            this.Controls.Add(this.lvSettings);
            this.Controls.Add(this.lPrompt);
            this.Margin = new Padding(0);
            this.Name = "Summary";
            this.Size = new Size(576, 410);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #endregion
}
