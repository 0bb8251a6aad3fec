/*
 * Wizard page where the user picks the Hyper-V host that will receive the virtual machine. Typing
 * an address enables Assess. OnAssess opens a session through the conversion engine and asks for
 * credentials when access is refused. AddHost then lists the host with a 0–5 rating image, its
 * name, OS and free space, and keeps the session in the item's Tag. Selecting an item enables
 * Continue, and leaving the page stores that item's session in the wizard context as
 * HyperVSession, which activation clears again. Listed hosts and the address history stay across
 * visits to the same page instance.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.Controls;
using LorreTro.Migration.EasyConvertor.Dialogs;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    using AssemblyResources = LorreTro.Migration.EasyConvertor.AssemblyResources.MultipleResource;

    /// <summary>
    /// Represents the select Hyper-V host Wizard Page.
    /// </summary>
    internal sealed partial class SelectHost : WizardPage
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectHost"/> class.
        /// </summary>
        public SelectHost()
        {
            InitializeComponent();

            // Images are added in rating order so that the image index equals the rating: index 0
            // is the zero-rating image and index 5 the five-rating one, matching the values
            // GetHostRating returns and AddHost uses as the item's image index.
            imageList.Images.Add(AssemblyResources.RatingZeroImage);
            imageList.Images.Add(AssemblyResources.RatingOneImage);
            imageList.Images.Add(AssemblyResources.RatingTwoImage);
            imageList.Images.Add(AssemblyResources.RatingThreeImage);
            imageList.Images.Add(AssemblyResources.RatingFourImage);
            imageList.Images.Add(AssemblyResources.RatingFiveImage);

            Header = AssemblyResources.ConvertWizardSelectHostHeader;
            lPrompt.Text = AssemblyResources.ConvertWizardSelectHostPrompt;
            lHostAddress.Text = AssemblyResources.ConvertWizardSelectHostAddress;
            butAssess.Text = AssemblyResources.ConvertWizardSelectHostAssess;
            lAvailableHosts.Text = AssemblyResources.ConvertWizardSelectHostAvailalbleHosts;

            butAssess.Click += new EventHandler(OnAssess);
            cbxHostAddress.TextChanged += new EventHandler(OnHostAddressChanged);
            // Selection changes drive the wizard's Continue button through OnSelectedHostChanged.
            lvAvailalbleHosts.SelectedIndexChanged += new EventHandler(OnSelectedHostChanged);

            // One width value per column, in the same order as the four header texts (rating,
            // name, OS, available space). AdjustColumnWidths is rerun on resize and after each
            // added host.
            hostHeader = new ListViewHeader(lvAvailalbleHosts, new int[] { 4, 4, 5, 3 }, new string[]
            {
                    AssemblyResources.RatingHeader,
                    AssemblyResources.NameHeader,
                    AssemblyResources.OSHeader,
                    AssemblyResources.AvailabalbeSpaceHeader
            });
            hostHeader.InitializeListViewHeader();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Wizard instance.
        /// </summary>
        public ESXToHyperVMultipleWizard Wizard
        {
            // The base wizard is cast with as, so this is null when the page belongs to another
            // wizard type or none; every handler then returns early.
            get { return base.Wizard as ESXToHyperVMultipleWizard; }
        }

        #endregion

        #region Methods

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // InitializeComponent sets the control's Size, which can raise this override before
            // the constructor assigns hostHeader, hence the null check.
            if (hostHeader != null)
                hostHeader.AdjustColumnWidths();
        }

        /// <summary>
        /// Occurs when the page has been activated.
        /// </summary>
        protected override void OnPageActivated()
        {
            var context = Wizard == null ? null : Wizard.Context;
            if (context == null) return;

            // Drops any session stored by an earlier pass, so the context holds a Hyper-V session
            // only after OnPageDeactivated succeeds again.
            context.HyperVSession = null;

            if (cbxHostAddress != null)
            {
                // If the box held text, this raises TextChanged and OnHostAddressChanged disables
                // Assess; list items from earlier assessments are kept.
                cbxHostAddress.Text = string.Empty;
            }

            // Refreshes Continue from the current list selection, since a host may still be
            // selected from a previous visit.
            OnSelectedHostChanged(lvAvailalbleHosts, EventArgs.Empty);
        }

        protected override void OnPageDeactivated(bool isCancelable, System.ComponentModel.CancelEventArgs e)
        {
            var context = Wizard == null ? null : Wizard.Context;
            // Leaving requires a selected item whose Tag is a ProviderSession; otherwise
            // navigation is cancelled, but only when the move is cancelable.
            if (context == null || lvAvailalbleHosts == null || lvAvailalbleHosts.SelectedItems.Count == 0 ||
                lvAvailalbleHosts.SelectedItems[0].Tag as ProviderSession == null)
            {
                e.Cancel = isCancelable;
                return;
            }

            // The selected item's session becomes the context's Hyper-V session for later pages.
            context.HyperVSession = (ProviderSession)lvAvailalbleHosts.SelectedItems[0].Tag;
        }

        /// <summary>
        /// Adds the host with specified address to available hosts list.
        /// </summary>
        /// <param name="hostAddress">The host address.</param>
        /// <param name="session">The Hyper-V session.</param>
        private void AddHost(string hostAddress, ProviderSession session)
        {
            var context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.Engine == null ||
                string.IsNullOrEmpty(hostAddress) || session == null)
            {
                return;
            }

            // The host entity is fetched over the new session; if there is no entity or no
            // HostConfiguration model, the host is silently not listed.
            var host = context.Engine.GetHostConfiguration(session);
            if (host == null) return;

            var hostConfiguration = Utils.GetManagedEntityProperty(host, "HostConfiguration") as ManagementModel.HostConfiguration;
            if (hostConfiguration == null)
                return;

            // Duplicates are detected by host Id, with each listed item's session queried again
            // through IsSessionItem. The same host reached by name and by IP address is listed
            // once, and a duplicate adds nothing to the address history either.
            if (lvAvailalbleHosts.Items.Cast<ListViewItem>().Where(item => IsSessionItem(context.Engine, item, host)).Any())
                return;

            // Remembers the address in the drop-down for reuse.
            if (!cbxHostAddress.Items.Contains(hostAddress))
            {
                cbxHostAddress.Items.Add(hostAddress);
            }

            int availableRating = GetHostRating(hostConfiguration);

            // The first column has no text because the rating shows as the image at index
            // availableRating. Space is formatted with the current culture: 204800 becomes
            // "204,800 MB" under en-US. The session in Tag is read later by OnPageDeactivated and
            // IsSessionItem.
            lvAvailalbleHosts.Items.Add(new ListViewItem(new ListViewItem.ListViewSubItem[] {
                new ListViewItem.ListViewSubItem(null, string.Empty),
                new ListViewItem.ListViewSubItem(null, hostConfiguration.Name),
                new ListViewItem.ListViewSubItem(null, hostConfiguration.OSCaption), 
                new ListViewItem.ListViewSubItem(null, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:n0} MB", hostConfiguration.AvailableSpaceMB))
            }, availableRating) { Tag = session });

            hostHeader.AdjustColumnWidths();
        }

        /// <summary>
        /// Gets the Hyper-V host rating.
        /// </summary>
        /// <param name="hostConfiguration">The host configuration model.</param>
        /// <returns>Hyper-V host rating.</returns>
        private static int GetHostRating(ManagementModel.HostConfiguration hostConfiguration)
        {
            // A null configuration rates 0; any non-null one rates from 1 to 5.
            if (hostConfiguration == null) { return 0; }

            // The rating starts at 1. It is multiplied by the number of whole 102400 MB blocks
            // free and by half the core count, then capped at 5. Example: 204800 MB and 8 cores
            // gives 1 × 2 × 4 = 8, capped to 5. 50000 MB with 2 cores gives 1.
            int rating = 1;

            // The cast truncates, so less than 102400 MB yields 0; that case is skipped so it does
            // not zero the rating.
            int space = (int)(hostConfiguration.AvailableSpaceMB / 102400f);
            if (space > 0)
                rating *= space;

            // Integer division: 3 cores multiply by 1, 8 cores by 4; two or fewer cores leave the
            // rating unchanged.
            if (hostConfiguration.TotalPhysicalCores > 2)
                rating *= hostConfiguration.TotalPhysicalCores / 2;

            // The cap keeps the rating a valid index into the six rating images.
            if (rating > 5)
                rating = 5;

            return rating;
        }

        /// <summary>
        /// Determs whether specified item is associated with specified host configuration.
        /// </summary>
        /// <param name="engine">The conversion engine.</param>
        /// <param name="item">The list view item associated with host configuration session.</param>
        /// <param name="hostConfiguration">The Hyper-V host configuration.</param>
        /// <returns>true if item is associated with host configuration; otherwise false.</returns>
        private static bool IsSessionItem(ConversionEngine engine, ListViewItem item, ManagedEntity hostConfiguration)
        {
            if (item == null || hostConfiguration == null) { return false; }

            var session = item.Tag as ProviderSession;
            if (session == null) { return false; }

            // The item's host entity is fetched again through the engine for every comparison, and
            // matched by Id rather than by reference.
            var config = engine.GetHostConfiguration(session);
            if (config == null) { return false; }

            return config.Id == hostConfiguration.Id;
        }

        private bool GetCredentials(string host, ref string user, ref string password)
        {
            // The credentials dialog is owned by the wizard. On OK, the user and password are
            // written back through ref for the next CreateSession. Any other result returns false
            // and leaves them unchanged.
            using (GetCredentialsDlg dlg = new GetCredentialsDlg { Host = host, StartPosition = FormStartPosition.CenterParent })
            {
                if (dlg.ShowDialog(Wizard) != System.Windows.Forms.DialogResult.OK)
                    return false;

                user = dlg.User;
                password = dlg.Password;
                return true;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Occurs when Assess button is clicked.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Additional event data.</param>
        private void OnAssess(object sender, EventArgs e)
        {
            if (cbxHostAddress.Text.Length == 0)
                return;

            var context = Wizard == null ? null : Wizard.Context;
            if (context == null || context.Engine == null)
                return;

            // The current cursor is saved so every exit path can restore it.
            var cursor = Wizard.Cursor;

            string user = null;
            string password = null;

            bool tryAgain = false;
            ProviderSession session = null;

            // "." and "localhost" (any case) become this machine's name for the session; AddHost
            // below still receives the text as typed.
            string hostAddress = cbxHostAddress.Text;
            if (hostAddress == "." || string.Equals(hostAddress, "localhost", StringComparison.OrdinalIgnoreCase))
                hostAddress = Environment.MachineName;

            // The first attempt uses null user and password. An UnauthorizedAccessException asks
            // for credentials and retries, repeating until a session is created or the dialog is
            // cancelled. Any other exception shows the connection error and stops. The finally
            // block restores the cursor after every attempt.
            while (true)
            {
                try
                {
                    Wizard.Cursor = Cursors.WaitCursor;
                    if (session == null || tryAgain)
                    {
                        session = context.Engine.CreateSession(Platform.Hyperv, hostAddress, user, password);
                    }
                    break;
                }
                catch (UnauthorizedAccessException)
                {
                    if (!GetCredentials(hostAddress, ref user, ref password))
                        return;

                    tryAgain = true;
                    continue;
                }
                catch
                {
                    ShowMessage(AssemblyResources.CanNotConnectHyperVHostError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    Wizard.Cursor = cursor;
                }
            }

            if (session != null)
            {
                cursor = Wizard.Cursor;
                Wizard.Cursor = Cursors.WaitCursor;

                // Stays null unless ShowBackgroundMessage returns a control, so the finally block
                // hides only a message that was actually shown.
                Control backgroundMessage = null;
                try
                {
                    backgroundMessage = Wizard.ShowBackgroundMessage(AssemblyResources.BackgroundStatusCheckingHostConfiguration);

                    // AddHost gets the typed text, not the resolved machine name, so "." or
                    // "localhost" enter the address history as typed.
                    AddHost(cbxHostAddress.Text, session);
                }
                finally
                {
                    Wizard.Cursor = cursor;
                    if (backgroundMessage != null)
                    {
                        Wizard.HideBackgroundMessage(backgroundMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the host address is changed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Additional event data.</param>
        private void OnHostAddressChanged(object sender, EventArgs e)
        {
            butAssess.Enabled = cbxHostAddress.Text.Length > 0;
        }

        /// <summary>
        /// Occurs when the selected host has been changed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">Additional event data.</param>
        private void OnSelectedHostChanged(object sender, EventArgs e)
        {
            if (Wizard == null || lvAvailalbleHosts == null) return;

            // Continue is enabled only while a list item is selected.
            Wizard.SetCanContinue(lvAvailalbleHosts.SelectedIndices.Count > 0, false);
        }

        #endregion
    }
}
