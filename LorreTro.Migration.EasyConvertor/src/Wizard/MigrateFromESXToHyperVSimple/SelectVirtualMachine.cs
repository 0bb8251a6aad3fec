using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Controls;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
	internal sealed class SelectVirtualMachine : WizardPage
	{
		public SelectVirtualMachine()
		{
			InitializeComponent();

			// Images are added in the same order as the ImageIndex members, so each member's value
			// is its position in imageList. Adding, removing or reordering an image here means
			// changing the enum to match.
			imageList.Images.Add(MultipleResource.ESXImage);
			imageList.Images.Add(MultipleResource.FolderImage);
			imageList.Images.Add(MultipleResource.DataCenterImage);
			imageList.Images.Add(MultipleResource.ESXHostImage);
			imageList.Images.Add(MultipleResource.ESXGuestImage);
			imageList.Images.Add(MultipleResource.ESXGuestRunningImage);

			tvHosts.AfterSelect += OnAfterContainerSelect;
			lvVMs.SelectedIndexChanged += OnSelectedVMChanged;

			Header = MultipleResource.ConvertWizardSelectVMHeader;

			lPrompt.Text = MultipleResource.ConvertWizardSelectVMPrompt;
			lAvailableHosts.Text = MultipleResource.ConvertWizardSelectVMAvailableHosts;
			lConvertibleMachines.Text = MultipleResource.ConvertWizardSelectVMConvertibleMachines;

			vmHeader = new ListViewHeader(lvVMs, new int[] { 2, 4, 1 },
				new string[] { MultipleResource.NameHeader, MultipleResource.OSHeader, MultipleResource.ConvertWizardSelectVMStateHeader });

			vmHeader.InitializeListViewHeader();
		}

		/// <summary>
		/// Values must stay in step with the order of the imageList.Images.Add calls in the
		/// constructor. For example, ESXGuestRunningImage = 5 is the sixth image added.
		/// </summary>
		enum ImageIndex
		{
			ESXImage,
			FolderImage,
			DataCenterImage,
			ESXHostImage,
			ESXGuestImage,
			ESXGuestRunningImage
		}

		public ESXToHyperVSimpleWizard Wizard
		{
			get { return base.Wizard as ESXToHyperVSimpleWizard; }
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// InitializeComponent sets the size before vmHeader is assigned, so this handler can
			// run while vmHeader is still null.
			if (vmHeader != null)
				vmHeader.AdjustColumnWidths();
		}

		// Updates the display, called when the page is shown
		protected override void OnPageActivated()
		{
			if (Wizard == null || lvVMs == null || tvHosts == null)
				return;

			// Continue stays disabled until a VM without snapshots is selected in
			// OnSelectedVMChanged.
			Wizard.SetCanContinue(false, false);

			// Clear the windows
			lvVMs.Items.Clear();
			OnSelectedVMChanged(lvVMs, EventArgs.Empty);

			tvHosts.Nodes.Clear();
			Wizard.Update();

			// Get all containers
			var savedCursor = Wizard.Cursor;
			Wizard.Cursor = Cursors.WaitCursor;
			Control dialog = null;
			try
			{
				dialog = Wizard.ShowBackgroundMessage(MultipleResource.BackgroundStatusReadingConfiguration);
				var context = Wizard == null ? null : Wizard.Context;
				if (context == null || context.Engine == null || context.VMWareSession == null)
					return;

				var containers = context.Engine.EnumManagementContainers(context.VMWareSession);
				if (containers == null || containers.Count == 0)
					return;

				// Selecting the root node inside PopulateTree raises AfterSelect, which fills the
				// VM list. Nothing else needs to refresh it here.
				PopulateContainers(context, containers);
			}
			finally
			{
				Wizard.Cursor = savedCursor;
				if (dialog != null)
					Wizard.HideBackgroundMessage(dialog);
			}
		}

		protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
		{
			var context = Wizard == null ? null : Wizard.Context;
			ManagedEntity vm;

			// Leaving the page is refused, when the caller allows it, unless a VM row with a
			// parent entity is selected.
			if (context == null || lvVMs == null || lvVMs.SelectedItems.Count == 0 ||
                (vm = lvVMs.SelectedItems[0].Tag as ManagedEntity) == null || vm.Parent == null)
			{
				e.Cancel = isCancelable;
				return;
			}

			context.SourceVm = vm;

			// A lone root node with no children is the single-host case from PopulateTree. There
			// the node shows the infrastructure server name rather than the host entity's name, so
			// that server name becomes the source host.
			if (tvHosts.Nodes.Count == 1 && tvHosts.Nodes[0].Nodes.Count == 0)
			{
				context.ESXSourceHost = context.ESXInfrastructureServer;
			}
			else
			{
				context.ESXSourceHost = vm.Parent.Name;
			}
		}

		private void UpdateVirtualMachineListForContainer(
			ManagedEntity container)
		{
			var savedCursor = Wizard.Cursor;
			Wizard.Cursor = Cursors.WaitCursor;

			lvVMs.BeginUpdate();

			try
			{
				// Clear the windows
				lvVMs.Items.Clear();

				if (lvVMs == null)
					return;

				List<ManagedEntity> vms = new List<ManagedEntity>();

				// container is null when we are trying to select all VMs. In such case we need to go over all existing hosts and
			    // and add all VMs from the inventory
                if (container == null)
                {
                    // A null container comes from the synthetic root node, which has no Tag. Its
                    // children are the top-level containers, so all VMs are gathered from them.
                    if (tvHosts.Nodes.Count == 1)
                    {
                        foreach(TreeNode tn in tvHosts.Nodes[0].Nodes)
                        {
                            GetAllContainedVMs(tn.Tag as ManagedEntity, vms);
                        }
                    }
                         
                }
                else
                {
                    GetAllContainedVMs(container, vms);    
                }
               

				// Add the VMs in each container to the list view.
				foreach (ManagedEntity vm in vms)
				{
					int imageIndex = GetImageIndexForVM(vm);
					// Set the state.
					string state;
					// The State column is derived from the chosen icon, so a VM whose state cannot
					// be read shows as off.
					if (imageIndex == (int)ImageIndex.ESXGuestRunningImage)
						state = MultipleResource.ConvertWizardSelectVMStatusOn;
					else
						state = MultipleResource.ConvertWizardSelectVMStatusOff;

					// Get the OS
					object oOperatingSystem;
					string os;
					if (vm.Properties.TryGetValue("OperatingSystem", out oOperatingSystem))
						os = oOperatingSystem as string;
					else
						os = MultipleResource.ConvertWizardSelectVMOSUnknown;

					ListViewItem lvi = new ListViewItem(
					  new ListViewItem.ListViewSubItem[] {
					new ListViewItem.ListViewSubItem(null, vm.Name),
					new ListViewItem.ListViewSubItem(null, os),
					new ListViewItem.ListViewSubItem(null, state)
					  }, imageIndex);
					lvi.Tag = vm;
					lvVMs.Items.Add(lvi);
				}
			}
			finally
			{
				Wizard.Cursor = savedCursor;
				lvVMs.EndUpdate();
				vmHeader.AdjustColumnWidths();
				// Re-evaluates whether the wizard may continue, since the list contents have just
				// changed.
				OnSelectedVMChanged(lvVMs, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Retrieves the image index for the given VM.
		/// </summary>
		/// <param name="entity">The VM.</param>
		/// <returns>The image index for the VM.</returns>
		private static int GetImageIndexForVM(ManagedEntity entity)
		{
			object oState;

			// Any VM without a readable enum State gets the stopped-guest icon.
			if (entity == null ||
				!entity.Properties.TryGetValue("State", out oState) ||
				oState == null || !oState.GetType().IsEnum)
			{
				return (int)ImageIndex.ESXGuestImage;
			}

			if ((int)oState == (int)ResourceState.Running)
				return (int)ImageIndex.ESXGuestRunningImage;

			return (int)ImageIndex.ESXGuestImage;
		}

		/// <summary>
		/// Populates the container with the containers.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="containers">The containers.</param>
		private void PopulateContainers(
			MigrationContext context,
			ReadOnlyCollection<ManagedEntity> containers)
		{
			tvHosts.BeginUpdate();
			try
			{
				// Clear the tree
				tvHosts.Nodes.Clear();

				// fill in the resource group/resource pools.
				PopulateTree(context, containers);

				// With a single root node there is nothing to connect, so the tree lines are
				// hidden.
				if (tvHosts.Nodes.Count <= 1)
				{
					tvHosts.ShowLines = false;
				}
				else
					tvHosts.ShowLines = true;
			}
			finally
			{
				tvHosts.EndUpdate();
				Update();
			}
		}

		/// <summary>
		/// Populates the tree with managed entities.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="containers">The containers.</param>
		private void PopulateTree(
			MigrationContext context,
			ReadOnlyCollection<ManagedEntity> containers)
		{
			if (context == null || containers == null || containers.Count == 0)
				return;

			TreeNode resourceRoot = null;

			// A single host at the top level becomes the root itself and carries the host entity
			// in its Tag. In that case it gets no child nodes.
			if (containers.Count == 1 && IsEntityHost(containers[0]))
			{
				// add the host if it's the only entity at the root level.
				resourceRoot = new TreeNode(
					context.ESXInfrastructureServer,
					(int)ImageIndex.ESXHostImage,
					(int)ImageIndex.ESXHostImage)
				{
					Tag = containers[0]
				};
			}
			else
			{
				// add the root if more than one entity, but only as 'root'
				resourceRoot = new TreeNode(
					context.ESXInfrastructureServer,
					(int)ImageIndex.ESXImage,
					(int)ImageIndex.ESXImage);

				AddSubtree(resourceRoot, containers);
			}

			// Add/expand the root node.
			tvHosts.Nodes.Add(resourceRoot);
			// Setting SelectedNode raises AfterSelect, which loads the VM list for this node.
			tvHosts.ExpandAll();

			// select the root node
			tvHosts.SelectedNode = resourceRoot;
		}

		/// <summary>
		/// Adds the subtree, child of <paramref name="rootNode"/>
		/// using the collection of <paramref name="items"/>-- a 
		/// collection of ManagedEntity.
		/// </summary>
		/// <param name="rootNode">The root node.</param>
		/// <param name="items">The items.</param>
		/// <returns>The first child (of <paramref name="items"/>) TreeNode.</returns>
		private TreeNode AddSubtree(TreeNode rootNode, ReadOnlyCollection<ManagedEntity> items)
		{
			if (items == null)
				return null;

			TreeNode firstNode = null;
			foreach (ManagedEntity value in items)
			{
				// Entity types not matched in GetImageIndexForManagedEntity get -1.
				int imageIndex = GetImageIndexForManagedEntity(value);

				TreeNode treeNode = new TreeNode(value.Name, imageIndex, imageIndex)
				{
					Tag = value
				};

				if (firstNode == null)
					firstNode = treeNode;

				treeNode.Tag = value;

				// A null rootNode adds the item at the top level of the tree.
				if (rootNode == null)
					tvHosts.Nodes.Add(treeNode);
				else
					rootNode.Nodes.Add(treeNode);

				// If we've got a host, don't go down the whole tree.
				if (IsEntityHost(value))
					continue;

				// Recursively add all children
				foreach (ManagedEntity child in value.Children)
				{
					// Children are passed one at a time. Each recursive call adds that child under
					// treeNode and then descends into its own children, which are not expanded
					// beyond a host.
					AddSubtree(treeNode, new ReadOnlyCollection<ManagedEntity>(new ManagedEntity[] { child }));
				}
			}

			return firstNode;
		}

		/// <summary>
		/// Determines whether the managed entity is a host entity.
		/// </summary>
		/// <param name="entity">The managed entity instance to check.</param>
		/// <returns>true if the entity is a host; false otherwise.</returns>
		private static bool IsEntityHost(ManagedEntity entity)
		{
			// The comparison uses lower case so that "HostSystem" in any casing matches. A null
			// Type would throw here.
			return entity != null && entity.Type.ToLower() == "hostsystem";
		}

		/// <summary>
		/// Determines whether the managed entity is a virtual machine entity.
		/// </summary>
		/// <param name="entity">The managed entity instance to check.</param>
		/// <returns>true if the entity is a virtual machine; false otherwise.</returns>
		private static bool IsEntityVM(ManagedEntity entity)
		{
			return entity != null && entity.Type.ToLower() == "virtualmachine";
		}

		/// <summary>
		/// Gets the image index for managed entity.
		/// </summary>
		/// <param name="entity">The managed entity.</param>
		/// <returns>The image index.</returns>
		private static int GetImageIndexForManagedEntity(ManagedEntity entity)
		{
			// Returns -1 for null or unknown types, which the tree treats as no specific image.
			if (entity == null)
				return -1;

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
			}

			return -1;
		}


		/// <summary>
		/// Gets the all contained vms and add them to the list (<paramref name="vms"/>).
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="vms">The list of VMs.</param>
		private static void GetAllContainedVMs(ManagedEntity container, List<ManagedEntity> vms)
		{

			// Only direct children that are VMs are collected at each level. Recursion then
			// descends into every child, VMs included, until it reaches a host.
			if (container == null || vms == null || container.Children == null)
				return;

			var virtualMachines = from child in container.Children
								  where IsEntityVM(child)
								  select child;

			vms.AddRange(virtualMachines);

			// If it's a host, don't go down the whole tree.
			if (IsEntityHost(container))
				return;

			// Otherwise, for each child get all vms in child.
			foreach (ManagedEntity entity in container.Children)
			{
				GetAllContainedVMs(entity, vms);
			}
		}

		private void OnSelectedVMChanged(object sender, EventArgs e)
		{
			var wizard = Wizard;
			if (wizard == null || lvVMs == null)
				return;

			// With no selection, continuing is disabled.
			if (lvVMs.SelectedIndices.Count > 0)
			{
				ManagedEntity vm = lvVMs.SelectedItems[0].Tag as ManagedEntity;

				// Every listed VM is expected to carry a boolean "hasSnapshots" property. A VM
				// with snapshots cannot be chosen, so continue is disabled and the user is told
				// why.
				if ((bool)vm.Properties["hasSnapshots"])
				{
					string errMsg = String.Format(MultipleResource.ConvertWizardSelectVMhasSnapshots, vm.Name);
					wizard.ShowMessage(errMsg);
					wizard.SetCanContinue(false, false);
					return;
				}

				wizard.SetCanContinue(true, false);
			}
			else
				wizard.SetCanContinue(false, false);
		}

		private void OnAfterContainerSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node == null)
				return;

			UpdateVirtualMachineListForContainer(e.Node.Tag as ManagedEntity);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			imageList = new System.Windows.Forms.ImageList(components);
			lPrompt = new System.Windows.Forms.Label();
			lAvailableHosts = new System.Windows.Forms.Label();
			tvHosts = new System.Windows.Forms.TreeView();
			lConvertibleMachines = new System.Windows.Forms.Label();
			lvVMs = new System.Windows.Forms.ListView();
			SuspendLayout();
			// 
			// imageList
			// 
			imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			imageList.ImageSize = new System.Drawing.Size(16, 16);
			imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// lPrompt
			// 
			lPrompt.AutoSize = true;
			lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
			lPrompt.Location = new System.Drawing.Point(20, 20);
			lPrompt.Name = "lPrompt";
			lPrompt.Size = new System.Drawing.Size(470, 24);
			lPrompt.TabIndex = 0;
			lPrompt.Text = "Select the virtual machine that you would like to convert";
			// 
			// lAvailableHosts
			// 
			lAvailableHosts.AutoSize = true;
			lAvailableHosts.Location = new System.Drawing.Point(20, 57);
			lAvailableHosts.Name = "lAvailableHosts";
			lAvailableHosts.Size = new System.Drawing.Size(107, 17);
			lAvailableHosts.TabIndex = 1;
			lAvailableHosts.Text = "Available hosts:";
			// 
			// tvHosts
			// 
			tvHosts.FullRowSelect = false;
			tvHosts.HideSelection = false;
			tvHosts.ImageIndex = 0;
			tvHosts.ImageList = imageList;
			tvHosts.Location = new System.Drawing.Point(20, 78);
			tvHosts.Name = "tvHosts";
			tvHosts.SelectedImageIndex = 0;
			tvHosts.Size = new System.Drawing.Size(488, 101);
			tvHosts.TabIndex = 2;
			// 
			// lConvertibleMachines
			// 
			lConvertibleMachines.AutoSize = true;
			lConvertibleMachines.Location = new System.Drawing.Point(20, 194);
			lConvertibleMachines.Name = "lConvertibleMachines";
			lConvertibleMachines.Size = new System.Drawing.Size(147, 17);
			lConvertibleMachines.TabIndex = 3;
			lConvertibleMachines.Text = "Convertible Machines:";
			// 
			// lvVMs
			// 
			lvVMs.FullRowSelect = true;
			lvVMs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			lvVMs.HideSelection = false;
			lvVMs.Location = new System.Drawing.Point(20, 215);
			lvVMs.Name = "lvVMs";
			lvVMs.Size = new System.Drawing.Size(488, 156);
			lvVMs.SmallImageList = imageList;
			lvVMs.TabIndex = 4;
			lvVMs.UseCompatibleStateImageBehavior = false;
			lvVMs.View = System.Windows.Forms.View.Details;
			// 
			// SelectVirtualMachine
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			Controls.Add(lvVMs);
			Controls.Add(lConvertibleMachines);
			Controls.Add(tvHosts);
			Controls.Add(lAvailableHosts);
			Controls.Add(lPrompt);
			Margin = new System.Windows.Forms.Padding(0);
			Name = "SelectVirtualMachine";
			Size = new System.Drawing.Size(578, 423);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private ListViewHeader vmHeader;
		private Label lAvailableHosts;
		private TreeView tvHosts;
		private Label lConvertibleMachines;
		private ListView lvVMs;
		private Label lPrompt;
		private ImageList imageList;
		private IContainer components;
	}
}
