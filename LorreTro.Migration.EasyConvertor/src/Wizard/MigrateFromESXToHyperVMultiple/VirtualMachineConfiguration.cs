/*
 * Lets the user review and edit the target configuration of each source VM picked for conversion,
 * one VM at a time. On activation the page fills the context's TargetVmsConfiguration with one
 * GuestConfiguration per source VM, reusing one cached on the VM or else asking the engine for it,
 * and binds the VM names to the review combo. Choosing a VM in that combo loads its configuration
 * into the controls. Each control's change handler then writes the edited value back into the
 * configuration at the combo's selected index. The MigrationContext from the wizard is the shared
 * state throughout, and Continue is enabled only while the name and startup delay shown are valid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.EasyConvertor.AssemblyResources;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    /// <summary>
    /// Represents a wizard page for configuring the virtual machine which is being created.
    /// </summary>
    sealed internal class VirtualMachineConfiguration : WizardPage
    {
        /// <summary>
        /// Display texts for the start action combo, in the order of the StartupAction values they
        /// stand for: the item at index 2 is stored as StartupAction value 2.
        /// </summary>
        private static readonly string[] startActionNames = new string[]
        {
            "None",
            "Automatically restart previously running",
            "Always start this virtual machine automatically"            
        };

        /// <summary>
        /// Display texts for the stop action combo; an item's index is stored directly as the
        /// ShutdownAction value, so the order carries meaning.
        /// </summary>
        private static readonly string[] stopActionNames = new string[]
        {
            "Turn Off virtual machine",
            "Save the virtual machine state",  
            "Shut down the guest operating system"
        };

        private System.Windows.Forms.Label lNameGroup;
        private System.Windows.Forms.Label lName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lHardwareResourcesGroup;
        private System.Windows.Forms.Label lNumberOfProcessors;
        private System.Windows.Forms.NumericUpDown nupProcessors;
        private System.Windows.Forms.NumericUpDown nupMemory;
        private System.Windows.Forms.Label lMemory;
        private System.Windows.Forms.Label lMB;
        private System.Windows.Forms.Label lStartAction;
        private System.Windows.Forms.Label lAutomaticStartActionGroup;
        private System.Windows.Forms.ComboBox cbxStartAction;
        private System.Windows.Forms.Label lDelaySeconds;
        private System.Windows.Forms.Label lStartupDelay;
        private System.Windows.Forms.TextBox txtStartupDelay;
        private System.Windows.Forms.ComboBox cbxShutdownAction;
        private System.Windows.Forms.Label lAutomaticStopAction;
        private System.Windows.Forms.Label lAutomaticStopActionGroup;
        /// <summary>
        /// Shows the validation icon next to the startup delay box; ValidateDelay sets and clears
        /// it.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        /// <summary>
        /// Container handed to the ErrorProvider constructor in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label lPrompt;


        /// <summary>
        /// Item i shows SourceVms[i].Name; its SelectedIndex is the index every change handler uses
        /// into TargetVmsConfiguration to choose which configuration to edit.
        /// </summary>
        private ComboBox cbxSelectForReview;

        private Label lSelectForReview;

        /// <summary>
        /// Initializes a new instance of the VirtualMachineConfiguration class.
        /// </summary>
        public VirtualMachineConfiguration()
        {
            // Must run first, because the lines below set texts and data sources on controls that
            // it creates.
            InitializeComponent();

            // Resource strings replace the designer's default texts for the header, prompt and
            // labels.
            Header = MultipleResource.ConvertWizardVMConfigurationHeader;
            lPrompt.Text = MultipleResource.ConvertWizardVMConfigurationPrompt;

            lNameGroup.Text = MultipleResource.ConvertWizardVMConfigurationNameGroup;
            lName.Text = MultipleResource.ConvertWizardVMConfigurationName;

            lHardwareResourcesGroup.Text = MultipleResource.ConvertWizardVMConfigurationHardwareResourceGroup;
            lNumberOfProcessors.Text = MultipleResource.ConvertWizardVMConfigurationNumberOfProcessors;
            lMemory.Text = MultipleResource.ConvertWizardVMConfigurationMemory;
            lMB.Text = MultipleResource.ConvertWizardVMConfigurationMemoryMB;            

            lAutomaticStartActionGroup.Text = MultipleResource.ConvertWizardVMConfigurationStartupActionGroup;
            lStartAction.Text = MultipleResource.ConvertWizardVMConfigurationStartupAction;
            lStartupDelay.Text = MultipleResource.ConvertWizardVMConfigurationStartupDelay;
            lDelaySeconds.Text = MultipleResource.ConvertWizardVMConfigurationStartupDelaySeconds; 

            lAutomaticStopActionGroup.Text = MultipleResource.ConvertWizardVMConfigurationStopActionGroup;
            lAutomaticStopAction.Text = MultipleResource.ConvertWizardVMConfigurationStopAction;

            // Binding the arrays fills both action combos; the handlers for these combos are
            // attached further down, so this binding does not run them.
            cbxStartAction.DataSource = startActionNames;
            cbxShutdownAction.DataSource = stopActionNames;

            // These handlers are attached only after the controls are built and bound, so none of
            // them runs during construction.
            txtName.TextChanged += OnNameChanged;
            txtStartupDelay.TextChanged += OnDelayChanged;

            cbxSelectForReview.SelectedIndexChanged += cbxSelectForReview_SelectedIndexChanged;
            cbxStartAction.SelectedIndexChanged += cbxStartAction_SelectedIndexChanged;
            cbxShutdownAction.SelectedIndexChanged += cbxShutdownAction_SelectedIndexChanged;
            nupProcessors.ValueChanged += nupProcessors_ValueChanged;
            nupMemory.ValueChanged += nupMemory_ValueChanged;
        }

        /// <summary>
        /// Get reference to wizard application class.
        /// </summary>
        public new ESXToHyperVMultipleWizard Wizard
        {
            get
            {
                // The as-cast yields null when the host wizard is not an
                // ESXToHyperVMultipleWizard, which is why the context lookups in this class test
                // Wizard for null first.
                return base.Wizard as ESXToHyperVMultipleWizard;
            }
        }

        /// <summary>
        /// Occurs when the wizard page is initialized.
        /// </summary>
        protected override void OnPageActivated()
        {
            // Continue is turned off before any check, so an incomplete context leaves the page
            // unable to advance.
            if (Wizard != null)
            {
                // Continue stays disabled while the page loads and whenever the context is
                // incomplete, because the early return below leaves it off.
                Wizard.SetCanContinue(false, false);
            }
            // Nothing is loaded unless the engine, session and source VM list are all present.
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.Engine == null || context.VMWareSession == null || context.SourceVms == null)
            {
                return;
            }

            Wizard.Update();
            // The wait cursor is restored in finally so that a failure while fetching
            // configurations does not leave it showing.
            Cursor oldCursor = Wizard.Cursor;
            Wizard.Cursor = Cursors.WaitCursor;                     
            try
            {                
                // Configurations are rebuilt on every activation, so edits made on an earlier
                // visit to this page are replaced by the cached configuration for each source VM.
                if (context.TargetVmsConfiguration.Count > 0)
                {
                    context.TargetVmsConfiguration.Clear();
                }

                // One name per source VM, in the same order as SourceVms, so the review combo's
                // index i refers to SourceVms[i].
                string[] displayNames = new string[context.SourceVms.Count];

                for (int i = 0; i < context.SourceVms.Count; i++)
                {
                    displayNames[i] = context.SourceVms[i].Name;
                    // A source VM whose configuration cannot be obtained is skipped, so
                    // TargetVmsConfiguration can end up shorter than SourceVms while displayNames
                    // still lists every VM; the review index then no longer lines up with the
                    // configuration list past the first skipped entry.
                    GuestConfiguration guestConfiguration = CreateTargetVmConfiguration(i);

                    if (guestConfiguration != null)
                    {
                        context.TargetVmsConfiguration.Add(guestConfiguration);
                    }
                }

                // Binding the data source selects the first item and raises SelectedIndexChanged,
                // which fills the controls from TargetVmsConfiguration[0]; with an empty list the
                // index is -1 and no controls are filled.
                cbxSelectForReview.DataSource = displayNames;

            }            
            finally
            {
                // Runs whether or not the loop above threw, so the previous cursor always comes
                // back.
                Wizard.Cursor = oldCursor;
            }

            // Evaluates the values that were just loaded into the controls; for example, a first
            // VM with an empty name keeps Continue off. If the try block throws, this line is not
            // reached and Continue stays off from the start of the method.
            UpdateCanContinue();
        }

        /// <summary>
        /// Occurs when the wizard page is about to be deactivated.
        /// </summary>
        protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Reads only the text boxes, so the result reflects the VM currently under review and none
        /// of the other configurations.
        /// </summary>
        private void UpdateCanContinue()
        {
            int delay;
            // Continue needs a startup delay that parses as a non-negative int and a non-empty
            // name; for example "15" passes, while "-1", "abc" or an empty box blocks it.
            bool canContinue = int.TryParse(txtStartupDelay.Text, out delay) && delay >= 0 && (txtName.TextLength > 0);

            Wizard.SetCanContinue(canContinue, false);
        }

        /// <summary>
        /// Shows or clears the error icon on the delay box and refreshes the Continue state;
        /// returns whether the delay is valid.
        /// </summary>
        private bool ValidateDelay()
        {
            // Uses the same rule as UpdateCanContinue, and the two must stay in step: "0" passes
            // both checks, and "-5" or "" fails both.
            int delay;
            bool isOk;
            if (!int.TryParse(txtStartupDelay.Text, out delay) || (delay < 0))
            {
                // Attaches the resource message to the delay box, which shows the error icon
                // beside it.
                errorProvider.SetError(txtStartupDelay, MultipleResource.InvalidNonNegativeInterger);
                isOk = false;
            }
            else
            {
                // A null message clears the icon that an earlier invalid entry left.
                errorProvider.SetError(txtStartupDelay, null);
                isOk = true;
            }
            UpdateCanContinue();
            return isOk;
        }

        /// <summary>
        /// Returns the guest configuration for the source VM at the given index, asking the engine
        /// only when none is cached; returns null if the context is incomplete or the engine
        /// returns none.
        /// </summary>
        private GuestConfiguration CreateTargetVmConfiguration(int selected)
        {
            // selected must be a valid index into SourceVms; OnPageActivated passes each index
            // from 0 to Count - 1.
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.Engine == null || context.VMWareSession == null || context.SourceVms == null)
            {
                return null;
            }

            object objectValue;
            GuestConfiguration configuration;
            // The fetched configuration is cached in the source VM's Properties, so returning to
            // this page reuses the same GuestConfiguration object, including edits already made to
            // it, instead of calling the engine again.
            if (!context.SourceVms[selected].Properties.TryGetValue("GuestConfiguration", out objectValue) || (configuration = objectValue as GuestConfiguration) == null)
            {
                // If the engine returns null, that null is cached as well; the next call finds the
                // key, but the as-cast gives null, so the engine is asked again.
                configuration = context.Engine.GetGuestConfiguration(context.VMWareSession, context.SourceVms[selected].Id);
                context.SourceVms[selected].Properties["GuestConfiguration"] = configuration;
            }

            // A null result is passed on to the caller, which leaves that VM out of
            // TargetVmsConfiguration.
            if (configuration == null)
            {
                return null;
            }

            return configuration;
        }

        //Updates UI controls according to target vm configuration.
        private void UpdateControls(int selected)
        {
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.TargetVmsConfiguration == null)
            {
                return;
            }

            // selected is the review combo's index, applied directly to TargetVmsConfiguration.
            GuestConfiguration configuration = context.TargetVmsConfiguration[selected];

            if (configuration == null)
            {
                return;
            }

            // Setting these controls raises their change handlers, which write the same values
            // back into the configuration selected by cbxSelectForReview; this works because that
            // combo already points at the entry being shown.
            txtName.Text = configuration.Name;

            // The number is written as text; OnDelayChanged parses it back and stores it, so the
            // round trip leaves StartupDelay unchanged.
            txtStartupDelay.Text = configuration.StartupDelay.ToString();
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside its Minimum..Maximum
            // range, here 1..32768 MB for memory and 1..4 for processors, so a source VM's values
            // are brought into that range.
            nupMemory.Value = Math.Min(Math.Max(configuration.Memory, nupMemory.Minimum), nupMemory.Maximum);
            // For example, a source VM with 8 logical processors shows Math.Min(Math.Max(8, 1), 4)
            // = 4, and one with 0 shows 1. When the result differs from the control's current
            // value, nupProcessors_ValueChanged writes it into the configuration, so the clamped
            // count replaces the source value.
            nupProcessors.Value = Math.Min(Math.Max(configuration.CPU.LogicalProcessors, nupProcessors.Minimum), nupProcessors.Maximum);

            // Out-of-range action values leave the combo on its current selection rather than
            // throwing.
            if (((int)configuration.AutomaticStartupAction >= 0) &&
                    ((int)configuration.AutomaticStartupAction < cbxStartAction.Items.Count))
            {
                // Setting SelectedIndex to a new value raises cbxStartAction_SelectedIndexChanged,
                // which stores the same action back into the configuration.
                cbxStartAction.SelectedIndex = (int)configuration.AutomaticStartupAction;
            }

            if (((int)configuration.AutomaticShutdownAction >= 0) &&
                    ((int)configuration.AutomaticShutdownAction < cbxShutdownAction.Items.Count))
            {
                // Like the start action above, a changed selection stores the same action back
                // through cbxShutdownAction_SelectedIndexChanged.
                cbxShutdownAction.SelectedIndex = (int)configuration.AutomaticShutdownAction;
            }
        }


        private void cbxSelectForReview_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each new review selection reloads every control from the chosen VM's configuration.
            UpdateControls(cbxSelectForReview.SelectedIndex);
        }

        private void OnNameChanged(object sender, EventArgs e)
        {
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            // The sender check ties this handler to txtName alone; the other handlers below use
            // the same guard for their own control.
            if (context == null || context.TargetVmsConfiguration == null || sender != txtName)
            {
                return;
            }

            // Every edit is written into the configuration picked by the review combo, so each
            // control change applies only to the VM currently under review.
            GuestConfiguration configuration = context.TargetVmsConfiguration[cbxSelectForReview.SelectedIndex];
            // An empty name is stored as well, and the UpdateCanContinue call that follows keeps
            // Continue off until a name is entered.
            configuration.Name = txtName.Text;
            UpdateCanContinue();
        }

        private void cbxStartAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.TargetVmsConfiguration == null || sender != cbxStartAction)
            {
                return;
            }

            GuestConfiguration configuration = context.TargetVmsConfiguration[cbxSelectForReview.SelectedIndex];
            // The combo index is cast straight to StartupAction, so startActionNames must stay in
            // the same order as that enum's values; UpdateControls relies on the same mapping in
            // reverse.
            configuration.AutomaticStartupAction = (StartupAction)(short)cbxStartAction.SelectedIndex;
        }

        private void cbxShutdownAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard as the start action handler, here for the shutdown combo.
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.TargetVmsConfiguration == null || sender != cbxShutdownAction)
            {
                return;
            }

            GuestConfiguration configuration = context.TargetVmsConfiguration[cbxSelectForReview.SelectedIndex];
            // The combo index is cast straight to ShutdownAction, so stopActionNames must stay in
            // the same order as that enum's values.
            configuration.AutomaticShutdownAction = (ShutdownAction)(short)cbxShutdownAction.SelectedIndex;
        }

        private void OnDelayChanged(object sender, EventArgs e)
        {
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.TargetVmsConfiguration == null || sender != txtStartupDelay)
            {
                return;
            }

            // The configuration is looked up before parsing, so even an invalid entry reaches the
            // error display through ValidateDelay below.
            GuestConfiguration configuration = context.TargetVmsConfiguration[cbxSelectForReview.SelectedIndex];
            int delay = -1;
            // An invalid delay is not stored, so the configuration keeps its last valid value
            // while the error icon is shown and Continue is disabled.
            if (int.TryParse(txtStartupDelay.Text, out delay) && delay >= 0)
            {
                configuration.StartupDelay = delay;
            }
            // Runs for valid and invalid text alike, and sets or clears the icon and the Continue
            // state to match the current box.
            ValidateDelay();
        }

        private void nupProcessors_ValueChanged(object sender, EventArgs e)
        {
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.TargetVmsConfiguration == null || sender != nupProcessors)
            {
                return;
            }

            GuestConfiguration configuration = context.TargetVmsConfiguration[cbxSelectForReview.SelectedIndex];
            // The designer limits this control to 1 through 4, so the cast to long always yields a
            // whole count in that range.
            configuration.CPU.LogicalProcessors = (long)nupProcessors.Value;
        }

        private void nupMemory_ValueChanged(object sender, EventArgs e)
        {
            MigrationContext context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.TargetVmsConfiguration == null || sender != nupMemory)
            {
                return;
            }

            GuestConfiguration configuration = context.TargetVmsConfiguration[cbxSelectForReview.SelectedIndex];
            // The value is a whole number of megabytes from 1 to 32768, as set in the designer,
            // and the label beside the box reads MB.
            configuration.Memory = (long)nupMemory.Value;
        }

    

        #region Component Designer generated code

        #region InitializeComponent()

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lPrompt = new System.Windows.Forms.Label();
            this.lNameGroup = new System.Windows.Forms.Label();
            this.lName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lHardwareResourcesGroup = new System.Windows.Forms.Label();
            this.lNumberOfProcessors = new System.Windows.Forms.Label();
            this.nupProcessors = new System.Windows.Forms.NumericUpDown();
            this.nupMemory = new System.Windows.Forms.NumericUpDown();
            this.lMemory = new System.Windows.Forms.Label();
            this.lMB = new System.Windows.Forms.Label();
            this.lStartAction = new System.Windows.Forms.Label();
            this.lAutomaticStartActionGroup = new System.Windows.Forms.Label();
            this.cbxStartAction = new System.Windows.Forms.ComboBox();
            this.lDelaySeconds = new System.Windows.Forms.Label();
            this.lStartupDelay = new System.Windows.Forms.Label();
            this.txtStartupDelay = new System.Windows.Forms.TextBox();
            this.cbxShutdownAction = new System.Windows.Forms.ComboBox();
            this.lAutomaticStopAction = new System.Windows.Forms.Label();
            this.lAutomaticStopActionGroup = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.cbxSelectForReview = new System.Windows.Forms.ComboBox();
            this.lSelectForReview = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nupProcessors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMemory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lPrompt.Location = new System.Drawing.Point(19, 20);
            this.lPrompt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new System.Drawing.Size(378, 24);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Review new virtual machine(s) configuration";
            // 
            // lNameGroup
            // 
            this.lNameGroup.AutoSize = true;
            this.lNameGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lNameGroup.Location = new System.Drawing.Point(20, 103);
            this.lNameGroup.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lNameGroup.Name = "lNameGroup";
            this.lNameGroup.Size = new System.Drawing.Size(49, 17);
            this.lNameGroup.TabIndex = 1;
            this.lNameGroup.Text = "Name";
            // 
            // lName
            // 
            this.lName.AutoSize = true;
            this.lName.Location = new System.Drawing.Point(94, 81);
            this.lName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lName.Name = "lName";
            this.lName.Size = new System.Drawing.Size(148, 17);
            this.lName.TabIndex = 2;
            this.lName.Text = "Virtual machine name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(93, 100);
            this.txtName.Margin = new System.Windows.Forms.Padding(2);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(338, 22);
            this.txtName.TabIndex = 3;
            // 
            // lHardwareResourcesGroup
            // 
            this.lHardwareResourcesGroup.AutoSize = true;
            this.lHardwareResourcesGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lHardwareResourcesGroup.Location = new System.Drawing.Point(20, 136);
            this.lHardwareResourcesGroup.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lHardwareResourcesGroup.Name = "lHardwareResourcesGroup";
            this.lHardwareResourcesGroup.Size = new System.Drawing.Size(159, 17);
            this.lHardwareResourcesGroup.TabIndex = 4;
            this.lHardwareResourcesGroup.Text = "Hardware Resources";
            // 
            // lNumberOfProcessors
            // 
            this.lNumberOfProcessors.AutoSize = true;
            this.lNumberOfProcessors.Location = new System.Drawing.Point(48, 161);
            this.lNumberOfProcessors.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lNumberOfProcessors.Name = "lNumberOfProcessors";
            this.lNumberOfProcessors.Size = new System.Drawing.Size(152, 17);
            this.lNumberOfProcessors.TabIndex = 5;
            this.lNumberOfProcessors.Text = "Number of processors:";
            // 
            // nupProcessors
            // 
            this.nupProcessors.Location = new System.Drawing.Point(205, 158);
            this.nupProcessors.Margin = new System.Windows.Forms.Padding(2);
            this.nupProcessors.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nupProcessors.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nupProcessors.Name = "nupProcessors";
            this.nupProcessors.Size = new System.Drawing.Size(68, 22);
            this.nupProcessors.TabIndex = 6;
            this.nupProcessors.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nupMemory
            // 
            this.nupMemory.Location = new System.Drawing.Point(205, 184);
            this.nupMemory.Margin = new System.Windows.Forms.Padding(2);
            this.nupMemory.Maximum = new decimal(new int[] {
            32768,
            0,
            0,
            0});
            this.nupMemory.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nupMemory.Name = "nupMemory";
            this.nupMemory.Size = new System.Drawing.Size(68, 22);
            this.nupMemory.TabIndex = 8;
            this.nupMemory.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lMemory
            // 
            this.lMemory.AutoSize = true;
            this.lMemory.Location = new System.Drawing.Point(48, 188);
            this.lMemory.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lMemory.Name = "lMemory";
            this.lMemory.Size = new System.Drawing.Size(101, 17);
            this.lMemory.TabIndex = 7;
            this.lMemory.Text = "Static memory:";
            // 
            // lMB
            // 
            this.lMB.AutoSize = true;
            this.lMB.Location = new System.Drawing.Point(278, 188);
            this.lMB.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lMB.Name = "lMB";
            this.lMB.Size = new System.Drawing.Size(28, 17);
            this.lMB.TabIndex = 9;
            this.lMB.Text = "MB";
            // 
            // lStartAction
            // 
            this.lStartAction.AutoSize = true;
            this.lStartAction.Location = new System.Drawing.Point(48, 242);
            this.lStartAction.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lStartAction.Name = "lStartAction";
            this.lStartAction.Size = new System.Drawing.Size(294, 17);
            this.lStartAction.TabIndex = 11;
            this.lStartAction.Text = "The action to be taken when the host started:";
            // 
            // lAutomaticStartActionGroup
            // 
            this.lAutomaticStartActionGroup.AutoSize = true;
            this.lAutomaticStartActionGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lAutomaticStartActionGroup.Location = new System.Drawing.Point(20, 218);
            this.lAutomaticStartActionGroup.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lAutomaticStartActionGroup.Name = "lAutomaticStartActionGroup";
            this.lAutomaticStartActionGroup.Size = new System.Drawing.Size(169, 17);
            this.lAutomaticStartActionGroup.TabIndex = 10;
            this.lAutomaticStartActionGroup.Text = "Automatic Start Action";
            // 
            // cbxStartAction
            // 
            this.cbxStartAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxStartAction.FormattingEnabled = true;
            this.cbxStartAction.Location = new System.Drawing.Point(93, 264);
            this.cbxStartAction.Margin = new System.Windows.Forms.Padding(2);
            this.cbxStartAction.Name = "cbxStartAction";
            this.cbxStartAction.Size = new System.Drawing.Size(338, 24);
            this.cbxStartAction.TabIndex = 12;
            // 
            // lDelaySeconds
            // 
            this.lDelaySeconds.AutoSize = true;
            this.lDelaySeconds.Location = new System.Drawing.Point(278, 293);
            this.lDelaySeconds.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lDelaySeconds.Name = "lDelaySeconds";
            this.lDelaySeconds.Size = new System.Drawing.Size(61, 17);
            this.lDelaySeconds.TabIndex = 15;
            this.lDelaySeconds.Text = "seconds";
            // 
            // lStartupDelay
            // 
            this.lStartupDelay.AutoSize = true;
            this.lStartupDelay.Location = new System.Drawing.Point(93, 293);
            this.lStartupDelay.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lStartupDelay.Name = "lStartupDelay";
            this.lStartupDelay.Size = new System.Drawing.Size(96, 17);
            this.lStartupDelay.TabIndex = 13;
            this.lStartupDelay.Text = "Startup delay:";
            // 
            // txtStartupDelay
            // 
            this.txtStartupDelay.Location = new System.Drawing.Point(205, 290);
            this.txtStartupDelay.Margin = new System.Windows.Forms.Padding(2);
            this.txtStartupDelay.Name = "txtStartupDelay";
            this.txtStartupDelay.Size = new System.Drawing.Size(68, 22);
            this.txtStartupDelay.TabIndex = 14;
            // 
            // cbxShutdownAction
            // 
            this.cbxShutdownAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxShutdownAction.FormattingEnabled = true;
            this.cbxShutdownAction.Location = new System.Drawing.Point(93, 370);
            this.cbxShutdownAction.Margin = new System.Windows.Forms.Padding(2);
            this.cbxShutdownAction.Name = "cbxShutdownAction";
            this.cbxShutdownAction.Size = new System.Drawing.Size(338, 24);
            this.cbxShutdownAction.TabIndex = 18;
            // 
            // lAutomaticStopAction
            // 
            this.lAutomaticStopAction.AutoSize = true;
            this.lAutomaticStopAction.Location = new System.Drawing.Point(48, 351);
            this.lAutomaticStopAction.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lAutomaticStopAction.Name = "lAutomaticStopAction";
            this.lAutomaticStopAction.Size = new System.Drawing.Size(324, 17);
            this.lAutomaticStopAction.TabIndex = 17;
            this.lAutomaticStopAction.Text = "The action to be taken when the host is shutdown:";
            // 
            // lAutomaticStopActionGroup
            // 
            this.lAutomaticStopActionGroup.AutoSize = true;
            this.lAutomaticStopActionGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lAutomaticStopActionGroup.Location = new System.Drawing.Point(20, 326);
            this.lAutomaticStopActionGroup.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lAutomaticStopActionGroup.Name = "lAutomaticStopActionGroup";
            this.lAutomaticStopActionGroup.Size = new System.Drawing.Size(167, 17);
            this.lAutomaticStopActionGroup.TabIndex = 16;
            this.lAutomaticStopActionGroup.Text = "Automatic Stop Action";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // cbxSelectForReview
            // 
            this.cbxSelectForReview.BackColor = System.Drawing.SystemColors.Window;
            this.cbxSelectForReview.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSelectForReview.FormattingEnabled = true;
            this.cbxSelectForReview.Location = new System.Drawing.Point(158, 46);
            this.cbxSelectForReview.Margin = new System.Windows.Forms.Padding(2);
            this.cbxSelectForReview.Name = "cbxSelectForReview";
            this.cbxSelectForReview.Size = new System.Drawing.Size(273, 24);
            this.cbxSelectForReview.TabIndex = 19;
            // 
            // lSelectForReview
            // 
            this.lSelectForReview.AutoSize = true;
            this.lSelectForReview.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lSelectForReview.Location = new System.Drawing.Point(20, 49);
            this.lSelectForReview.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lSelectForReview.Name = "lSelectForReview";
            this.lSelectForReview.Size = new System.Drawing.Size(134, 17);
            this.lSelectForReview.TabIndex = 20;
            this.lSelectForReview.Text = "Select for review:";
            // 
            // VirtualMachineConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lSelectForReview);
            this.Controls.Add(this.cbxSelectForReview);
            this.Controls.Add(this.cbxShutdownAction);
            this.Controls.Add(this.lAutomaticStopAction);
            this.Controls.Add(this.lAutomaticStopActionGroup);
            this.Controls.Add(this.txtStartupDelay);
            this.Controls.Add(this.lDelaySeconds);
            this.Controls.Add(this.lStartupDelay);
            this.Controls.Add(this.cbxStartAction);
            this.Controls.Add(this.lStartAction);
            this.Controls.Add(this.lAutomaticStartActionGroup);
            this.Controls.Add(this.lMB);
            this.Controls.Add(this.nupMemory);
            this.Controls.Add(this.lMemory);
            this.Controls.Add(this.nupProcessors);
            this.Controls.Add(this.lNumberOfProcessors);
            this.Controls.Add(this.lHardwareResourcesGroup);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lName);
            this.Controls.Add(this.lNameGroup);
            this.Controls.Add(this.lPrompt);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "VirtualMachineConfiguration";
            this.Size = new System.Drawing.Size(578, 422);
            ((System.ComponentModel.ISupportInitialize)(this.nupProcessors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nupMemory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
#endregion

        }
        #endregion
    }
}
