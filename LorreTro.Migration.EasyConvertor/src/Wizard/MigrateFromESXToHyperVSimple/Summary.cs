/*
 * Shows a review page that, given a complete migration context, fills a two-column list with the
 * source VM, new VM name, target host, VM and VHD paths, networks and temp path, then enables
 * Finish. Everything is read from the shared MigrationContext. On deactivation the page writes
 * back two values: the start-after-deploy choice into the context, and the joined network names
 * into the target VM configuration. Column widths are recomputed whenever the list is refilled or
 * the page is resized.
 */
using System;
using System.Windows.Forms;

using AssemblyResources = LorreTro.Migration.EasyConvertor.AssemblyResources;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    internal sealed partial class Summary : WizardPage
    {
        /// <summary>
        /// Assigned only after InitializeComponent has run, so it is still null while the designer
        /// code sets the page size.
        /// </summary>
        private LorreTro.Migration.EasyConvertor.Controls.ListViewHeader header;

        public Summary()
        {
            InitializeComponent();
            Header = AssemblyResources.MultipleResource.ConvertWizardSummaryHeader;

            lPrompt.Text = AssemblyResources.MultipleResource.ConvertWizardSummaryPrompt;
            lSelectedSettingsSummary.Text = AssemblyResources.MultipleResource.ConvertWizardSummarySettings;
            cbxStartAfterDeploying.Text = AssemblyResources.MultipleResource.ConvertWizardSummaryStartAfterDeploying;
            lNote.Text = AssemblyResources.MultipleResource.ConvertWizardSummaryNote;

            this.header = new LorreTro.Migration.EasyConvertor.Controls.ListViewHeader(lvSettings, new int[] { 2, 3 }, new string[] {
                LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.SettingHeader, LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.ValueHeader
            });
            this.header.InitializeListViewHeader();
        }

        public ESXToHyperVSimpleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVSimpleWizard; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // InitializeComponent sets Size before the constructor assigns header, which raises
            // this override early; the check keeps that first call from dereferencing null.
            if (this.header != null)
                this.header.AdjustColumnWidths();
        }

        protected override void OnPageActivated()
        {
            var aContext = this.Wizard == null ? null : this.Wizard.Context;
            // If any of these four is missing, the list stays unfilled and Finish is not enabled,
            // since InitializeSettingsList reads all four.
            if (aContext == null || aContext.TargetVmConfiguration == null
                || aContext.HyperVSession == null || aContext.Engine == null)
                return;

            InitializeSettingsList(aContext);
            this.Wizard.SetCanFinish(true);
        }

        protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
        {
            var aContext = this.Wizard == null ? null : this.Wizard.Context;
            if (aContext == null || aContext.TargetVmConfiguration == null)
            {
                // A missing target configuration blocks leaving the page when the move can be
                // cancelled; otherwise the page is left with nothing saved.
                e.Cancel = isCancelable;
                return;
            }
            aContext.StartVmAfterMigration = this.cbxStartAfterDeploying.Checked;
            // The same comma-joined string shown in the list becomes the target's network setting,
            // including the "any" fallback.
            aContext.TargetVmConfiguration.UseNetwork = GetVirtualNetworks(aContext);
        }

        private void InitializeSettingsList(MigrationContext context)
        {
            this.lvSettings.BeginUpdate();
            try
            {
                this.lvSettings.Items.Clear();

                var aHostConfiguration = context.Engine.GetHostConfiguration(context.HyperVSession);
                // If the host cannot be described, the list stays empty; the finally block still
                // ends the update and resizes the columns.
                if (aHostConfiguration == null)
                    return;

                AddSetting(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.SourceSettingName, GetSourceVmName(context));
                AddSetting(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.NewVmSettingName, context.TargetVmConfiguration.Name);
                AddSetting(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.TargetHostSettingName, aHostConfiguration.Name);
                AddSetting(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.TargetVmPathSettingName, context.TargetVmConfiguration.Location);
                AddSetting(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.TargetVhdPathSettingName, context.TargetVHDPath);
                AddSetting("Use Network(s)", GetVirtualNetworks(context));
                AddSetting(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.LocalTempPath, context.TempPath);
            }
            finally
            {
                this.lvSettings.EndUpdate();
                this.header.AdjustColumnWidths();
            }
        }

        private void AddSetting(string settingName, string value)
        {
            // Rows with an empty title are dropped, while a null value is shown as an empty cell.
            if (string.IsNullOrEmpty(settingName))
                return;

            this.lvSettings.Items.Add(new ListViewItem(new ListViewItem.ListViewSubItem[]
            { 
                new ListViewItem.ListViewSubItem(null, settingName), 
                new ListViewItem.ListViewSubItem (null, value ?? string.Empty),
            }, 0));
        }

        private static string GetSourceVmName(MigrationContext context)
        {
            if (context == null || context.SourceVm == null || context.ESXSourceHost == null)
                return null;
            return string.Format(LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource.SourceVmFormat, context.SourceVm.Name, context.ESXSourceHost);
        }

        private static string GetVirtualNetworks(MigrationContext context)
        {
            if (context == null || context.VirtualNetworks == null)
                return null;
            // Example: networks A and B build "A,B,", and the trailing comma is then cut to give
            // "A,B". An empty collection adds no comma at all, so the result is "any".
            string vmNetworks = "";
            foreach (LorreTro.Migration.ManagementModel.VirtualNetwork elem in context.VirtualNetworks)
            {
                vmNetworks += elem.Name + ",";
            }
            if (!vmNetworks.Contains(","))
                return "any";
            return vmNetworks.Remove(vmNetworks.LastIndexOf(","));
        }
    }
}
