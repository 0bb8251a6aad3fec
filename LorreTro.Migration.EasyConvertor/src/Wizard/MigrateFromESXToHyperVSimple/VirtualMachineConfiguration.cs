/*
 * Lets the user review and edit the source VM's guest configuration before conversion. On
 * activation the page fetches that configuration from the engine only if it is not already cached
 * in the source VM's Properties under "GuestConfiguration". It then copies the name, delay,
 * memory, processors and start/stop actions into the controls. On deactivation it writes the
 * edited values back into that same cached object and hands it to the context as the target
 * configuration. Continue is enabled only while the name is non-empty and the startup delay parses
 * as a non-negative integer, and this is rechecked on every edit of either box.
 */
using System;
using System.Windows.Forms;

using AssemblyResources = LorreTro.Migration.EasyConvertor.AssemblyResources;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    internal sealed partial class VirtualMachineConfiguration : WizardPage
    {
        /// <summary>
        /// Index order matters: the activate and deactivate handlers map StartupAction values
        /// straight to and from the combo's SelectedIndex, so entry i stands for enum value i.
        /// </summary>
        private static readonly string[] startActionNames = new string[]
        {
            "None",
            "Automatically restart previously running",
            "Always start this virtual machine automatically"
        };

        /// <summary>
        /// The same index-to-value mapping applies here, with ShutdownAction in place of
        /// StartupAction.
        /// </summary>
        private static readonly string[] stopActionNames = new string[]
        {
            "Turn Off virtual machine",
            "Save the virtual machine state",
            "Shut down the guest operating system"
        };

        public VirtualMachineConfiguration()
        {
            this.InitializeComponent();
            this.Header = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationHeader;

            this.lPrompt.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationPrompt;

            this.lNameGroup.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationNameGroup;
            this.lName.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationName;

            this.lHardwareResourcesGroup.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationHardwareResourceGroup;
            this.lNumberOfProcessors.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationNumberOfProcessors;
            this.lMemory.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationMemory;
            this.lMB.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationMemoryMB;

            this.lAutomaticStartActionGroup.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationStartupActionGroup;
            this.lStartAction.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationStartupAction;
            this.lStartupDelay.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationStartupDelay;
            this.lDelaySeconds.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationStartupDelaySeconds;
            this.lAutomaticStopActionGroup.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationStopActionGroup;
            this.lAutomaticStopAction.Text = AssemblyResources.MultipleResource.ConvertWizardVMConfigurationStopAction;

            this.cbxStartAction.DataSource = startActionNames;
            this.cbxShutdownAction.DataSource = stopActionNames;

            // The handlers are attached only after InitializeComponent, so designer setup does not
            // trigger validation.
            this.txtName.TextChanged += OnNameChanged;
            this.txtStartupDelay.TextChanged += OnDelayChanged;
        }

        public ESXToHyperVSimpleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVSimpleWizard; }
        }

        protected override void OnPageActivated()
        {
            // initialize
            if (this.Wizard != null)
                this.Wizard.SetCanContinue(false, false);

            // Continue was disabled above, so an incomplete context leaves the page blocked until
            // it is activated again with all four parts present.
            var aContext = this.Wizard == null ? null : this.Wizard.Context;
            if (aContext == null || aContext.Engine == null
                || aContext.VMWareSession == null || aContext.SourceVm == null)
                return;

            // Repaints the wizard and shows a wait cursor before the engine call; the finally
            // block restores the saved cursor, even on the early return.
            this.Wizard.Update();
            var aCursor = this.Wizard.Cursor;
            this.Wizard.Cursor = Cursors.WaitCursor;
            try
            {
                LorreTro.Migration.ManagementModel.GuestConfiguration aPrivateConfiguration;
                object aConfigurationObject;
                // Reuses the configuration cached on an earlier visit, so edits saved on
                // deactivation survive going back. A missing or wrongly typed entry triggers a
                // fresh fetch that replaces it.
                if (!aContext.SourceVm.Properties.TryGetValue("GuestConfiguration", out aConfigurationObject) || (aPrivateConfiguration = aConfigurationObject as LorreTro.Migration.ManagementModel.GuestConfiguration) == null)
                {
                    aPrivateConfiguration = aContext.Engine.GetGuestConfiguration(aContext.VMWareSession, aContext.SourceVm.Id);
                    aContext.SourceVm.Properties["GuestConfiguration"] = aPrivateConfiguration;
                }
                // A null fetch returns with Continue still disabled. The null is also stored, and
                // because the cast then fails, the next activation asks the engine again.
                if (aPrivateConfiguration == null)
                    return;

                this.txtName.Text = aPrivateConfiguration.Name;
                this.txtStartupDelay.Text = aPrivateConfiguration.StartupDelay.ToString();
                // NumericUpDown throws if the value lies outside Minimum and Maximum (1 to 32768
                // for memory, 1 to 4 for processors), so the value is brought into that range.
                this.nupMemory.Value = Math.Min(Math.Max(aPrivateConfiguration.Memory, nupMemory.Minimum), nupMemory.Maximum);
                this.nupProcessors.Value = Math.Min(Math.Max(aPrivateConfiguration.CPU.LogicalProcessors, nupProcessors.Minimum), nupProcessors.Maximum);
                // Enum values outside the list range are ignored and the combo keeps its current
                // selection; for example, a value of 5 with three entries changes nothing.
                if ((int)aPrivateConfiguration.AutomaticStartupAction >= 0 && (int)aPrivateConfiguration.AutomaticStartupAction < cbxStartAction.Items.Count)
                    this.cbxStartAction.SelectedIndex = (int)aPrivateConfiguration.AutomaticStartupAction;
                if ((int)aPrivateConfiguration.AutomaticShutdownAction >= 0 && (int)aPrivateConfiguration.AutomaticShutdownAction < cbxShutdownAction.Items.Count)
                    this.cbxShutdownAction.SelectedIndex = (int)aPrivateConfiguration.AutomaticShutdownAction;
            }
            finally
            {
                this.Wizard.Cursor = aCursor;
            }
            UpdateCanContinue();
        }

        protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
        {
            var aContext = this.Wizard == null ? null : this.Wizard.Context;
            LorreTro.Migration.ManagementModel.GuestConfiguration aPrivateConfiguration;
            object aConfigurationObject;
            // Leaving is blocked, if cancellable, when no cached configuration exists or the delay
            // is invalid; ValidateDelay also sets the error icon.
            if (aContext == null || aContext.SourceVm == null
                || !aContext.SourceVm.Properties.TryGetValue("GuestConfiguration", out aConfigurationObject)
                || (aPrivateConfiguration = aConfigurationObject as LorreTro.Migration.ManagementModel.GuestConfiguration) == null
                || !ValidateDelay())
            {
                e.Cancel = isCancelable;
                return;
            }

            // Edits go into the cached object itself, so the Properties entry and
            // TargetVmConfiguration refer to the same configuration.
            aPrivateConfiguration.Name = this.txtName.Text;
            aPrivateConfiguration.Memory = (long)this.nupMemory.Value;
            aPrivateConfiguration.CPU.LogicalProcessors = (long)this.nupProcessors.Value;
            int aStartupDelay = -1;
            // ValidateDelay has already accepted the text, so this parse succeeds here; a failure
            // would keep the fetched StartupDelay.
            if (int.TryParse(this.txtStartupDelay.Text, out aStartupDelay) && aStartupDelay >= 0)
                aPrivateConfiguration.StartupDelay = aStartupDelay;
            aPrivateConfiguration.AutomaticStartupAction = (LorreTro.Migration.ManagementModel.StartupAction)(short)this.cbxStartAction.SelectedIndex;
            aPrivateConfiguration.AutomaticShutdownAction = (LorreTro.Migration.ManagementModel.ShutdownAction)(short)this.cbxShutdownAction.SelectedIndex;
            aContext.TargetVmConfiguration = aPrivateConfiguration;
        }

        private void UpdateCanContinue()
        {
            int aStartupDelay;
            // Example: a delay of "30" with the name "vm1" enables Continue, while "-5", "abc" or
            // an empty name disables it.
            bool aCanContinue = int.TryParse(this.txtStartupDelay.Text, out aStartupDelay) && aStartupDelay >= 0 && this.txtName.TextLength > 0;
            this.Wizard.SetCanContinue(aCanContinue, false);
        }

        private bool ValidateDelay()
        {
            int aStartupDelay;
            bool isValidDelay;
            // Sets or clears the error icon on the delay box, then refreshes Continue, so both
            // stay in step with the text.
            if (!int.TryParse(this.txtStartupDelay.Text, out aStartupDelay) || aStartupDelay < 0)
            {
                this.errorProvider.SetError(this.txtStartupDelay, AssemblyResources.MultipleResource.InvalidNonNegativeInterger);
                isValidDelay = false;
            }
            else
            {
                this.errorProvider.SetError(this.txtStartupDelay, null);
                isValidDelay = true;
            }
            UpdateCanContinue();
            return isValidDelay;
        }

        private void OnNameChanged(object sender, EventArgs e)
        {
            // Skipped while no wizard is attached, because UpdateCanContinue dereferences Wizard.
            if (this.Wizard == null || sender != this.txtName)
                return;

            UpdateCanContinue();
        }

        private void OnDelayChanged(object sender, EventArgs e)
        {
            // Runs full validation on each change to the box, so the error icon appears or clears
            // as the user types and Continue follows.
            ValidateDelay();
        }
    }
}
