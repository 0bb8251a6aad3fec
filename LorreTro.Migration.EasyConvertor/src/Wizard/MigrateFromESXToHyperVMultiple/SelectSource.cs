/*
 * Wizard page that collects a VMware host or vCenter address with a user name and password, and
 * opens the VMware session when the user moves on. Continue is enabled only while the address box
 * is non-empty. On leaving, the entries and the wizard context are packed into an
 * ESXConnectionContext. StartSession then runs through a background dialog that opens the session
 * via the context's StartVMWareSession. Unless that dialog closes with OK, the page shows an error
 * and cancels navigation when allowed.
 */
using System;
using System.Windows.Forms;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.Dialogs;
using ESXConnectionContext = LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple.ESXConnectionContext;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    using AssemblyResources = LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource;

    /// <summary>
    /// Represents the select source Wizard Page.
    /// </summary>
    internal sealed partial class SelectSource : WizardPage
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectSource"/> class.
        /// </summary>
        public SelectSource()
        {
            InitializeComponent();

            Header = AssemblyResources.ConvertWizardSelectSourceHeader;
            lDescription.Text = AssemblyResources.ConvertWizardSelectSourceDescription;
            lPrompt.Text = AssemblyResources.ConvertWizardSelectSourcePrompt;
            lAddress.Text = AssemblyResources.ConvertWizardSelectSourceAddress;
            lUserName.Text = AssemblyResources.ConvertWizardSelectSourceUserName;
            lPassword.Text = AssemblyResources.ConvertWizardSelectSourcePassword;
            cbxUseWindowsCredentials.Text = AssemblyResources.ConvertWizardSelectSourceUseWindowsSessionCredentials;

            // Address edits drive Continue through OnAddressChanged.
            txtAddress.TextChanged += new EventHandler(OnAddressChanged);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Wizard instance.
        /// </summary>
        public ESXToHyperVMultipleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVMultipleWizard; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Occurs when the page has been activated.
        /// </summary>
        protected override void OnPageActivated()
        {
            base.OnPageActivated();

            // Syncs Continue with any address already typed when the page is revisited, since no
            // TextChanged fires for existing text.
            OnAddressChanged(txtAddress, EventArgs.Empty);
        }

        protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
        {
            // Create the session to VMWare host and if it is failed then let user know and cancel navigation

            var context = Wizard == null ? null : Wizard.Context;
            // Without a context there is nothing to connect; navigation is cancelled when allowed,
            // before the cursor is touched.
            if (context == null)
            {
                e.Cancel = isCancelable;
                return;
            }

            var cursor = Wizard.Cursor;
            Wizard.Cursor = Cursors.WaitCursor;

            bool result = false;
            try
            {
                BackgroundHyperVMultipleActionDlg connect = new BackgroundHyperVMultipleActionDlg();
                
                // Fields are copied as typed; an empty user name and password are passed through
                // unchanged.
                ESXConnectionContext connectionContext = new ESXConnectionContext{ MigrationContext = context, Host = txtAddress.Text, User= txtUserName.Text, Password= txtPassword.Text };
                // The dialog gets StartSession, the connection context, a 0 argument and a status
                // text. Its location comes from the wizard, and the Manual start position makes
                // that location take effect.
                connect.SetAction(StartSession, connectionContext, 0, AssemblyResources.BackgroundStatusConnectingVMWareHost);
                connect.Location = Wizard.GetBackgroundMessageLocation(connect);
                connect.StartPosition = FormStartPosition.Manual;
                // Only DialogResult.OK counts as a successful connection.
                if (connect.ShowDialog(Wizard) != DialogResult.OK)
                    result = false;
                else
                    result = true;
            }
            catch (Exception ex)
            {
                // Exceptions while building or showing the dialog go to the exception policy and
                // count as failure.
                ExceptionPolicy.HandleException(ex);
                result = false;
            }
            finally
            {
                Wizard.Cursor = cursor;
            }

            // Any failure shows the select-source error text and, when the move is cancelable,
            // keeps the user on the page to correct the entries.
            if (!result)
            {
                ShowMessage( AssemblyResources.ConvertWizardSelectSourceError);
                e.Cancel = isCancelable;
            }
        }

        private static bool StartSession(object context, int i)
        {
            ESXConnectionContext connectionContext = context as ESXConnectionContext;

            // Short-circuit evaluation: StartVMWareSession runs only when the argument is an
            // ESXConnectionContext carrying a migration context; anything else counts as not
            // started.
            bool started = connectionContext != null &&
                connectionContext.MigrationContext != null &&
                connectionContext.MigrationContext.StartVMWareSession(connectionContext.Host, connectionContext.User, connectionContext.Password);
            if (!started)
            {
                // Failure is reported through ExceptionPolicy.RaiseException, not through the
                // return value, which is true on the path past it.
                ExceptionPolicy.RaiseException(new InvalidOperationException("Failed to connect to host"));
            }

            return true;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Occurs when VMWare host address is changed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Additional event data.</param>
        private void OnAddressChanged(object sender, EventArgs e)
        {
            if (Wizard == null) return;

            Wizard.SetCanContinue(txtAddress.TextLength > 0, false);
        }

        #endregion
    }
}
