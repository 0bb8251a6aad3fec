/*
 * Wizard page that shows the Hyper-V host picked earlier, proposes a folder for the new virtual
 * machine and one for its disks, and lists the host's virtual networks with check boxes. Each
 * activation fetches the host configuration through the context's engine and Hyper-V session. It
 * then fills the VM path from the host's default location, builds the disk path from that path
 * plus the target VM name, and refills the network list. Editing either path re-evaluates
 * Continue, and the Browse buttons open a directory picker connected to the host. Leaving the page
 * writes both paths and the checked networks into the migration context, where the conversion
 * reads the paths.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
	using AssemblyResources;

	internal sealed class HostResources: WizardPage
	{
		public HostResources()
		{
			InitializeComponent();

			Header = MultipleResource.ConvertWizardHostResourcesHeader;
			lPrompt.Text = MultipleResource.ConvertWizardHostResourcesPrompt;
			lSelectedHost.Text = MultipleResource.ConvertWizardHostResourcesSelectedHost;
			lVMPathGroup.Text = MultipleResource.ConvertWizardHostResourcesVirtualMachinePathsGroup;
			lStoreVMLocation.Text = MultipleResource.ConvertWizardHostResourcesVMLocation;
			lStoreVMDiskLocation.Text = MultipleResource.ConvertWizardHostResourcesVMDiskLocation;
			lVirtualNetworksGroup.Text = MultipleResource.ConvertWizardHostResourcesVirtualNetworksGroup;
			lVirtualNetworks.Text = MultipleResource.ConvertWizardHostResourcesVirtualNetworks;

			// Column weights 2 and 1 split the list width about 67% and 33% between network name
			// and connection type.
			virtualNetworksHeader = new LorreTro.Migration.EasyConvertor.Controls.ListViewHeader(lvNetworks, new int[2] { 2, 1 } /* 67% 33% */,
																								 new string [] { MultipleResource.VirtualNetworkHeader,
																								 MultipleResource.ConnectionTypeHeader});
			virtualNetworksHeader.InitializeListViewHeader();

			// Both path boxes share one handler, so an edit to either re-runs AdjustCanContinue;
			// the text is only checked for being non-empty.
			txtStoreVMPath.TextChanged += OnPathTextChanged;
			txtStoreVMDiskPath.TextChanged += OnPathTextChanged;
			butBrowseVMLocation.Click += OnBrowseVMLocation;
			butBrowseVMDiskLocation.Click += OnBrowseVHDLocation;
		}

		/// <summary>
		/// Hides the base property and yields null when the page sits in a wizard of another type.
		/// </summary>
		public new ESXToHyperVSimpleWizard Wizard
		{
			get { return base.Wizard as ESXToHyperVSimpleWizard; }
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The header is created only after InitializeComponent, which can already change the
			// size, so it may still be null here.
			if (virtualNetworksHeader != null)
				virtualNetworksHeader.AdjustColumnWidths();
		}

		protected override void OnPageActivated()
		{
			// The cached host is dropped on every activation so a host or session changed on an
			// earlier page is fetched again rather than reused.
			host = null;
			// Without a host or configuration the page returns early, so paths and networks from
			// an earlier activation stay on screen and Continue keeps its last state.
			if (Host == null)
				return;
			// A missing value or one of another type gives null through the cast and ends
			// activation early.
			HostConfiguration configuration = Utils.GetManagedEntityProperty(Host, "HostConfiguration") as HostConfiguration;
			if (configuration == null)
				return;

			lSelectedHostName.Text = configuration.Name;
			txtStoreVMPath.Text = configuration.DefaultVMLocation;
			// Reads the VM path back from the text box so the disk path is built from the same
			// value the user sees.
			txtStoreVMDiskPath.Text = GetDisksLocation(txtStoreVMPath.Text);

			PopulateVirtualNetworks(configuration.VirtualNetworks);
			// Setting the text boxes already raises TextChanged, but not when the new text equals
			// the old, so Continue is re-evaluated explicitly here.
			AdjustCanContinue();
		}

		private ManagedEntity host;
		/// <summary>
		/// Host configuration is fetched lazily once per activation and stays null until a context
		/// with engine and Hyper-V session is available.
		/// </summary>
		private ManagedEntity Host
		{
			get
			{
				if (host == null)
				{
					MigrationContext context = Wizard == null ? null : Wizard.Context;
					if (context != null && context.Engine != null && context.HyperVSession != null)
						host = context.Engine.GetHostConfiguration(context.HyperVSession);
				}
				return host;
			}
		}

		private MigrationContext Context
		{
			get { return Wizard == null ? null : Wizard.Context; }
		}

		protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
		{
			MigrationContext context = Wizard == null ? null : Wizard.Context;
			// Any missing context, configuration or path blocks leaving the page when the move can
			// be cancelled; when it cannot, nothing is written back to the context.
			if (context == null || context.TargetVmConfiguration == null || lvNetworks == null ||
				txtStoreVMPath.TextLength == 0 || txtStoreVMDiskPath.TextLength == 0)
			{
				e.Cancel = isCancelable;
				return;
			}
			// PerformConvertion compares these two values: with VM path "D:\VMs" and the default
			// disk path "D:\VMs\web01", the disk path starts with the location and a null
			// destination is passed to the engine.
			context.TargetVmConfiguration.Location = txtStoreVMPath.Text;
			context.TargetVHDPath = txtStoreVMDiskPath.Text;

			// Only checked rows are kept, in list order; an empty array means no network was
			// picked. Rows are mapped through their Tag, which PopulateVirtualNetworks sets to the
			// VirtualNetwork.
			context.VirtualNetworks = lvNetworks.Items.Cast<ListViewItem>().Where((network) => network.Checked).
													   Select((network) => network.Tag as VirtualNetwork).ToArray();
		}

		private void AdjustCanContinue()
		{
			bool canContinue = txtStoreVMDiskPath.TextLength > 0 && txtStoreVMPath.TextLength > 0;
			// Continue needs both paths non-empty; network choice does not affect it.
			Wizard.SetCanContinue(canContinue, false);
		}

		private void PopulateVirtualNetworks(VirtualNetwork[] virtualNetworks)
		{
			lvNetworks.BeginUpdate();
			try
			{
				// Clearing first makes each activation replace the rows instead of appending; with
				// a null array the list stays empty and the finally block still runs.
				lvNetworks.Items.Clear();
				if (virtualNetworks == null)
					return;

				foreach (VirtualNetwork virtualNetwork in virtualNetworks)
				{
					VirtualNetwork.VirtualNetworkBindingInfo bindingInfo = virtualNetwork.GetBindingInfo();
					// A network with no binding info is shown as private.
					VPortConnectionType connectionType = bindingInfo == null ? VPortConnectionType.Private : bindingInfo.ConnectionType;
					// Rows are added unchecked, so no network is chosen until the user ticks one.
					ListViewItem item = new ListViewItem(new ListViewItem.ListViewSubItem[]{
																new ListViewItem.ListViewSubItem(null, virtualNetwork.Name),
																new ListViewItem.ListViewSubItem(null, GetConnectionTypeName(connectionType))}, 0);
					item.Tag = virtualNetwork;
					lvNetworks.Items.Add(item);
				}
			}
			finally
			{
				lvNetworks.EndUpdate();
				// Column widths are recomputed after EndUpdate so they match the rows just added,
				// including when the list was left empty.
				virtualNetworksHeader.AdjustColumnWidths();
			}
		}

		private static string GetConnectionTypeName(VPortConnectionType connectionType)
		{
			switch (connectionType)
			{
				// Private is also the fallback label for any connection type not listed here.
				case VPortConnectionType.Private:
				default:
					return MultipleResource.PrivateNetwork;
				case VPortConnectionType.Internal:
					return MultipleResource.InternalNetwork;
				case VPortConnectionType.External:
					return MultipleResource.ExternalNetwork;
			}
		}

		private string GetDisksLocation(string vmLocation)
		{
			MigrationContext context = Wizard == null ? null : Wizard.Context;
			// Returns empty when there is no VM folder or no target configuration, which leaves
			// Continue disabled.
			if (string.IsNullOrEmpty(vmLocation) || context == null || context.TargetVmConfiguration == null)
				return string.Empty;

			// The disk folder is the VM folder plus the target VM's name, with one backslash
			// between them: "D:\VMs" or "D:\VMs\" with name "web01" gives "D:\VMs\web01".
			string location = string.Format("{0}", vmLocation);
			if (!location.EndsWith("\\"))
				location += "\\";
			location += string.Format("{0}", context.TargetVmConfiguration.Name);
			return location;
		}

		private void OnPathTextChanged(object sender, EventArgs e)
		{
			AdjustCanContinue();
		}

		private void OnBrowseVMLocation(object sender, EventArgs e)
		{
			string path;
			if (SelectPath(out path))
			{
				txtStoreVMPath.Text = path;
				// Picking a new VM folder also overwrites any disk folder typed by hand, so the
				// two stay in step.
				txtStoreVMDiskPath.Text = GetDisksLocation(txtStoreVMPath.Text);
			}
		}

		private void OnBrowseVHDLocation(object sender, EventArgs e)
		{
			string path;
			// Browsing for the disk folder changes only that box and leaves the VM folder as it
			// is.
			if (SelectPath(out path))
				txtStoreVMDiskPath.Text = path;
		}

		/// <summary>
		/// Returns false with an empty path when there is no host, context or engine, or when the
		/// dialog is closed without OK; callers leave the text boxes untouched then.
		/// </summary>
		private bool SelectPath(out string path)
		{
			path = string.Empty;
			// Reading Host here can start the lazy host fetch if activation did not obtain one.
			if (Host == null || Context == null || Context.Engine == null)
				return false;

			// The picker connects to the host by name, reusing the connection options of the
			// Hyper-V management scope; a null scope passes null options.
			System.Management.ManagementScope scope = Context.Engine.GetManagementScope(Context.HyperVSession);
			using (SelectFileDlg selectionDlg = new SelectFileDlg { Options = SelectFileOptions.SelectDirectory,
															 TargetConnection = new TargetConnection(Host.Name, scope == null ? null : scope.Options) })
			{
				// CenterParent together with ShowDialog(this) places the picker over the form that
				// hosts this page.
				selectionDlg.StartPosition = FormStartPosition.CenterParent;
				if (selectionDlg.ShowDialog(this) == DialogResult.OK)
				{
					path = selectionDlg.SelectedEntry;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Most captions set here are replaced by resource strings in the constructor, and the host
		/// name label is overwritten on activation.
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
            this.SuspendLayout();
            // 
            // lSelectedHost
            // 
            this.lSelectedHost.AutoSize = true;
            this.lSelectedHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectedHost.Location = new System.Drawing.Point(20, 56);
            this.lSelectedHost.Name = "lSelectedHost";
            this.lSelectedHost.Size = new System.Drawing.Size(114, 17);
            this.lSelectedHost.TabIndex = 1;
            this.lSelectedHost.Text = "Selected Host:";
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(20, 20);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(454, 24);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Specify host resources to use for new virtual machine";
            // 
            // lSelectedHostName
            // 
            this.lSelectedHostName.AutoSize = true;
            this.lSelectedHostName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectedHostName.Location = new System.Drawing.Point(140, 56);
            this.lSelectedHostName.Name = "lSelectedHostName";
            this.lSelectedHostName.Size = new System.Drawing.Size(39, 17);
            this.lSelectedHostName.TabIndex = 2;
            this.lSelectedHostName.Text = "host";
            // 
            // txtStoreVMPath
            // 
            this.txtStoreVMPath.Location = new System.Drawing.Point(50, 131);
            this.txtStoreVMPath.Name = "txtStoreVMPath";
            this.txtStoreVMPath.Size = new System.Drawing.Size(360, 22);
            this.txtStoreVMPath.TabIndex = 5;
            // 
            // lStoreVMLocation
            // 
            this.lStoreVMLocation.AutoSize = true;
            this.lStoreVMLocation.Location = new System.Drawing.Point(50, 110);
            this.lStoreVMLocation.Name = "lStoreVMLocation";
            this.lStoreVMLocation.Size = new System.Drawing.Size(239, 17);
            this.lStoreVMLocation.TabIndex = 4;
            this.lStoreVMLocation.Text = "Store virtual machine in this location:";
            // 
            // lVMPathGroup
            // 
            this.lVMPathGroup.AutoSize = true;
            this.lVMPathGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lVMPathGroup.Location = new System.Drawing.Point(23, 85);
            this.lVMPathGroup.Name = "lVMPathGroup";
            this.lVMPathGroup.Size = new System.Drawing.Size(166, 17);
            this.lVMPathGroup.TabIndex = 3;
            this.lVMPathGroup.Text = "Virtual Machine Paths";
            // 
            // butBrowseVMLocation
            // 
            this.butBrowseVMLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butBrowseVMLocation.Location = new System.Drawing.Point(426, 126);
            this.butBrowseVMLocation.Name = "butBrowseVMLocation";
            this.butBrowseVMLocation.Size = new System.Drawing.Size(83, 32);
            this.butBrowseVMLocation.TabIndex = 6;
            this.butBrowseVMLocation.Text = "Browse...";
            this.butBrowseVMLocation.UseVisualStyleBackColor = true;
            // 
            // butBrowseVMDiskLocation
            // 
            this.butBrowseVMDiskLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.butBrowseVMDiskLocation.Location = new System.Drawing.Point(426, 173);
            this.butBrowseVMDiskLocation.Name = "butBrowseVMDiskLocation";
            this.butBrowseVMDiskLocation.Size = new System.Drawing.Size(83, 32);
            this.butBrowseVMDiskLocation.TabIndex = 9;
            this.butBrowseVMDiskLocation.Text = "Browse...";
            this.butBrowseVMDiskLocation.UseVisualStyleBackColor = true;
            // 
            // txtStoreVMDiskPath
            // 
            this.txtStoreVMDiskPath.Location = new System.Drawing.Point(50, 178);
            this.txtStoreVMDiskPath.Name = "txtStoreVMDiskPath";
            this.txtStoreVMDiskPath.Size = new System.Drawing.Size(360, 22);
            this.txtStoreVMDiskPath.TabIndex = 8;
            // 
            // lStoreVMDiskLocation
            // 
            this.lStoreVMDiskLocation.AutoSize = true;
            this.lStoreVMDiskLocation.Location = new System.Drawing.Point(50, 157);
            this.lStoreVMDiskLocation.Name = "lStoreVMDiskLocation";
            this.lStoreVMDiskLocation.Size = new System.Drawing.Size(360, 17);
            this.lStoreVMDiskLocation.TabIndex = 7;
            this.lStoreVMDiskLocation.Text = "Store virtual machine virtual hard disk(s) in this location:";
            // 
            // lvNetworks
            // 
            this.lvNetworks.CheckBoxes = true;
            this.lvNetworks.FullRowSelect = true;
            this.lvNetworks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvNetworks.HideSelection = false;
            this.lvNetworks.Location = new System.Drawing.Point(26, 258);
            this.lvNetworks.Name = "lvNetworks";
            this.lvNetworks.Size = new System.Drawing.Size(488, 124);
            this.lvNetworks.TabIndex = 12;
            this.lvNetworks.UseCompatibleStateImageBehavior = false;
            this.lvNetworks.View = System.Windows.Forms.View.Details;
            // 
            // lVirtualNetworks
            // 
            this.lVirtualNetworks.AutoSize = true;
            this.lVirtualNetworks.Location = new System.Drawing.Point(26, 237);
            this.lVirtualNetworks.Name = "lVirtualNetworks";
            this.lVirtualNetworks.Size = new System.Drawing.Size(396, 17);
            this.lVirtualNetworks.TabIndex = 11;
            this.lVirtualNetworks.Text = "Specify which virtual network(s) to use for the virtual machine:";
            // 
            // lVirtualNetworksGroup
            // 
            this.lVirtualNetworksGroup.AutoSize = true;
            this.lVirtualNetworksGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lVirtualNetworksGroup.Location = new System.Drawing.Point(21, 212);
            this.lVirtualNetworksGroup.Name = "lVirtualNetworksGroup";
            this.lVirtualNetworksGroup.Size = new System.Drawing.Size(126, 17);
            this.lVirtualNetworksGroup.TabIndex = 10;
            this.lVirtualNetworksGroup.Text = "Virtual Networks";
            // 
            // HostResources
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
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
            this.Size = new System.Drawing.Size(578, 423);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private System.Windows.Forms.Label lSelectedHost;
		private System.Windows.Forms.Label lPrompt;
		private System.Windows.Forms.TextBox txtStoreVMPath;
		private System.Windows.Forms.Label lStoreVMLocation;
		private System.Windows.Forms.Label lVMPathGroup;
		private System.Windows.Forms.Button butBrowseVMLocation;
		private System.Windows.Forms.Button butBrowseVMDiskLocation;
		private System.Windows.Forms.TextBox txtStoreVMDiskPath;
		private System.Windows.Forms.Label lStoreVMDiskLocation;
		private System.Windows.Forms.ListView lvNetworks;
		private System.Windows.Forms.Label lVirtualNetworks;
		private System.Windows.Forms.Label lVirtualNetworksGroup;
		private System.Windows.Forms.Label lSelectedHostName;
		/// <summary>
		/// Created in the constructor after InitializeComponent; it spreads the network list's
		/// width 2:1 over its two columns on each resize and after every refill.
		/// </summary>
		private LorreTro.Migration.EasyConvertor.Controls.ListViewHeader virtualNetworksHeader;
	}
}
