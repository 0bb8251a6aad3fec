/*
 * A wizard page where the user types a Hyper-V host address, connects to it with Assess, and picks
 * one host from a rated list. OnAssess creates a provider session, asking for credentials and
 * retrying when access is denied. AddHost then reads the host configuration, skips hosts already
 * listed, and adds a row tagged with its session. Selecting a row enables Continue, and
 * OnPageDeactivated copies the selected row's session into the migration context. Activating the
 * page clears that context session and the address text but keeps rows already listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Controls;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{   
    internal sealed class SelectHost : WizardPage
    {
        private Label lHostAddress;
        private ComboBox cbxHostAddress;
        private Button butAssess;
        private ListView lvAvailalbleHosts;
        private Label lAvailableHosts;
        private Label lPrompt;
        private ImageList imageList;
        private IContainer components;
        private ListViewHeader hostHeader;

        public SelectHost()
        {
            this.InitializeComponent();

            // Images are added in rating order so a rating value from GetHostRating can be used
            // directly as the image index of a list row; changing this order mislabels every row.
            this.imageList.Images.Add(MultipleResource.RatingZeroImage);
            this.imageList.Images.Add(MultipleResource.RatingOneImage);
            this.imageList.Images.Add(MultipleResource.RatingTwoImage);
            this.imageList.Images.Add(MultipleResource.RatingThreeImage);
            this.imageList.Images.Add(MultipleResource.RatingFourImage);
            this.imageList.Images.Add(MultipleResource.RatingFiveImage);

            this.Header = MultipleResource.ConvertWizardSelectHostHeader;
            this.lPrompt.Text = MultipleResource.ConvertWizardSelectHostPrompt;
            this.lHostAddress.Text = MultipleResource.ConvertWizardSelectHostAddress;
            this.butAssess.Text = MultipleResource.ConvertWizardSelectHostAssess;
            this.lAvailableHosts.Text = MultipleResource.ConvertWizardSelectHostAvailalbleHosts;

            this.butAssess.Click += this.OnAssess;
            this.cbxHostAddress.TextChanged += this.OnHostAddressChanged;
            this.lvAvailalbleHosts.SelectedIndexChanged += this.OnSelectedHostChanged;

            // Four columns in the same order as the subitems AddHost builds: rating, name, OS and
            // available space.
            this.hostHeader = new ListViewHeader(this.lvAvailalbleHosts, new int[] { 4, 4, 5, 3 },
                new string[] { MultipleResource.RatingHeader, MultipleResource.NameHeader, MultipleResource.OSHeader, MultipleResource.AvailabalbeSpaceHeader });
            this.hostHeader.InitializeListViewHeader();
        }

        public ESXToHyperVSimpleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVSimpleWizard; }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // InitializeComponent sets the page size before the header object exists, so this
            // handler can run while hostHeader is still null.
            if (this.hostHeader != null)
            {
                this.hostHeader.AdjustColumnWidths();
            }
        }

        protected override void OnPageActivated()
        {           
            MigrationContext context = this.Wizard == null ? null : this.Wizard.Context;
            if (context == null)
            {
                return;
            }

            // Drops any session chosen on an earlier visit, so the context only gets a host again
            // through a selection made when leaving this page.
            context.HyperVSession = null;
            if (this.cbxHostAddress != null)
            {
                this.cbxHostAddress.Text = String.Empty;
            }            
            // Recomputes the Continue state from whatever row is still selected in the kept list.
            this.OnSelectedHostChanged(this.lvAvailalbleHosts, EventArgs.Empty);
        }

        protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
        {
            MigrationContext context = this.Wizard == null ? null : this.Wizard.Context;
            ProviderSession session;
            if (context == null || this.lvAvailalbleHosts == null ||
                this.lvAvailalbleHosts.SelectedItems.Count == 0 || (session = this.lvAvailalbleHosts.SelectedItems[0].Tag as ProviderSession) == null)
            {
                // With no valid selection, leaving is blocked only when the move is cancelable;
                // otherwise the page is left with the context session still null.
                e.Cancel = isCancelable;
                return;
            }

            context.HyperVSession = session;
        }

        #region Private area...

        private void AddHost(string hostAddress, ProviderSession session)
        {
            ManagedEntity host;           
            MigrationContext context = this.Wizard == null ? null : this.Wizard.Context;
            // Any missing piece, including a session whose host configuration cannot be read,
            // silently adds nothing.
            if (context == null || context.Engine == null || String.IsNullOrEmpty(hostAddress) || session == null || (host = context.Engine.GetHostConfiguration(session)) == null)
            {
                return;
            }

            HostConfiguration hostConfiguration = Utils.GetManagedEntityProperty(host, "HostConfiguration") as HostConfiguration;
            if (hostConfiguration == null)
            {
                return;
            }

            // Duplicates are detected by entity Id, not by address, so assessing "localhost" after
            // the machine name adds no second row; each existing row costs one more engine query.
            IEnumerable<ListViewItem> items = from ListViewItem item in this.lvAvailalbleHosts.Items 
                                              where SelectHost.IsSessionItem(context.Engine, item, host)
                                              select item;
            if (items.Any())
            {
                return;
            }

            // The address is remembered as typed, not as the machine name substituted in OnAssess.
            if (!this.cbxHostAddress.Items.Contains(hostAddress))
            {
                this.cbxHostAddress.Items.Add(hostAddress);
            }

            // The rating becomes the row's image index into the rating images.
            int rating = SelectHost.GetHostRating(hostConfiguration);
            this.lvAvailalbleHosts.Items.Add(
                new ListViewItem(new ListViewItem.ListViewSubItem[] {
                    new ListViewItem.ListViewSubItem(null, String.Empty),
                    new ListViewItem.ListViewSubItem(null, hostConfiguration.Name),
                    new ListViewItem.ListViewSubItem(null, hostConfiguration.OSCaption),
                    new ListViewItem.ListViewSubItem(null, string.Format(CultureInfo.CurrentCulture, "{0:n0} MB", hostConfiguration.AvailableSpaceMB))}, rating) 
                    { Tag = session });

            this.hostHeader.AdjustColumnWidths();
        }

        private static int GetHostRating(HostConfiguration hostConfiguration)
        {
            if (hostConfiguration == null)
            {
                return 0;
            }

            // Example: 250,000 MB gives 250000/102400 = 2.44, truncated to 2; with 8 cores the
            // rating is 2 × 4 = 8, clamped to 5. With 50,000 MB and 2 cores neither factor
            // applies, so the rating is 1. Only a null configuration yields 0.
            int rating = 1;

            // multiply by the number of full 100 GB of available space.
            int space = (int)(hostConfiguration.AvailableSpaceMB / 102400f);
            if (space > 0)
            {
                rating *= space;
            }

            // multiply by the number of processor pairs available.
            if (hostConfiguration.TotalPhysicalCores > 2)
            {
                // Integer division: 3 cores count as one pair, 5 as two.
                rating *= hostConfiguration.TotalPhysicalCores / 2;
            }

            // sanity check
            if (rating > 5)
            {
                rating = 5;
            }

            return rating;
        }

        private static bool IsSessionItem(ConversionEngine engine, ListViewItem item, ManagedEntity hostConfiguration)
        {
            if (item == null || hostConfiguration == null)
            {
                return false;
            }

            ProviderSession session = item.Tag as ProviderSession;
            ManagedEntity entity;
            if (session == null || (entity = engine.GetHostConfiguration(session)) == null)
            {
                return false;
            }

            // Two sessions are the same host when their host configurations share an Id.
            return entity.Id == hostConfiguration.Id;            
        }

        /// <summary>
        /// Returns false when the dialog is not confirmed, leaving user and password unchanged.
        /// </summary>
        private bool GetCredentials(string host, ref string user, ref string password)
        {
            using (GetCredentialsDlg dlg = new GetCredentialsDlg() { Host = host, StartPosition = FormStartPosition.CenterParent })
            {
                if (dlg.ShowDialog(this.Wizard) != DialogResult.OK)
                {
                    return false;
                }

                user = dlg.User;
                password = dlg.Password;
                return true;
            }
        }

        private void OnAssess(object sender, EventArgs e)
        {
            if (this.cbxHostAddress.Text.Length == 0)
            {
                return;
            }

            MigrationContext context = this.Wizard == null ? null : this.Wizard.Context;                            
            if (context == null || context.Engine == null)
            {
                return;
            }

            Cursor cursor = this.Wizard.Cursor;
            string user = null, password = null;
            bool credentialsChecked = false;
            ProviderSession session = null;
            string hostAddress = this.cbxHostAddress.Text;
            // "." and "localhost" are replaced by the local machine name for connecting only;
            // AddHost still receives the original text.
            if (hostAddress == "." ||
                String.Equals(hostAddress, "localhost", StringComparison.OrdinalIgnoreCase))
            {
                hostAddress = Environment.MachineName;
            }

            // The first attempt uses null credentials. Each access denial shows the credentials
            // dialog and retries with what was entered, until a session is created, the dialog is
            // dismissed, or another error ends the attempt.
            while (true)
            {
                try
                {
                    this.Wizard.Cursor = Cursors.WaitCursor;
                    if (session == null || credentialsChecked)
                    {                        
                        session = context.Engine.CreateSession(Platform.Hyperv, hostAddress, user, password);
                    }
                    break;
                }
                catch (UnauthorizedAccessException)
                {
                    if (!this.GetCredentials(hostAddress, ref user, ref password))
                    {
                        return;
                    }
                    credentialsChecked = true;
                }                
                catch
                {
                    // Any error other than access denial shows one message and abandons the
                    // assessment.
                    this.ShowMessage(MultipleResource.CanNotConnectHyperVHostError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    // Runs on every pass, so the wait cursor is cleared before the credentials
                    // dialog appears and on each return path.
                    this.Wizard.Cursor = cursor;
                }
            }

            if (session != null)
            {
                cursor = this.Wizard.Cursor;
                this.Wizard.Cursor = Cursors.WaitCursor;
                Control backgroundMessage = null;
                try
                {                    
                    // The status message stays up while AddHost queries the engine; the finally
                    // block hides it and restores the cursor even if AddHost throws.
                    backgroundMessage = this.Wizard.ShowBackgroundMessage(MultipleResource.BackgroundStatusCheckingHostConfiguration);
                    this.AddHost(this.cbxHostAddress.Text, session);
                }
                finally
                {
                    this.Wizard.Cursor = cursor;

                    if (backgroundMessage != null)
                    {
                        this.Wizard.HideBackgroundMessage(backgroundMessage);
                    }                    
                }
            }
        }

        private void OnHostAddressChanged(object sender, EventArgs e)
        {
            // Assess is only usable with non-empty text; OnAssess repeats the check because it can
            // also be reached with the button state out of date.
            this.butAssess.Enabled = this.cbxHostAddress.Text.Length > 0;
        }

        private void OnSelectedHostChanged(object sender, EventArgs e)
        {
            if (this.Wizard == null || this.lvAvailalbleHosts == null)
            {
                return;
            }

            // Continue depends only on there being a selected row; its session is checked again in
            // OnPageDeactivated.
            this.Wizard.SetCanContinue(this.lvAvailalbleHosts.SelectedIndices.Count > 0, false);
        }

        /// <summary>
        /// Builds and positions the page's controls; the image list belongs to the components
        /// container and is the list's small image source, filled with rating images by the
        /// constructor afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.lPrompt = new Label();
            this.lHostAddress = new Label();
            this.cbxHostAddress = new ComboBox();
            this.butAssess = new Button();
            this.lvAvailalbleHosts = new ListView();
            this.lAvailableHosts = new Label();
            this.imageList = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // lPrompt
            // 
            this.lPrompt.AutoSize = true;
            this.lPrompt.Font = new Font("Microsoft Sans Serif", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lPrompt.ForeColor = SystemColors.HotTrack;
            this.lPrompt.Location = new Point(20, 20);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new Size(380, 24);
            this.lPrompt.TabIndex = 0;
            this.lPrompt.Text = "Select a Hyper-V host for the virtual machine";
            // 
            // lHostAddress
            // 
            this.lHostAddress.AutoSize = true;
            this.lHostAddress.Location = new Point(20, 57);
            this.lHostAddress.Name = "lHostAddress";
            this.lHostAddress.Size = new Size(268, 17);
            this.lHostAddress.TabIndex = 1;
            this.lHostAddress.Text = "Target Hyper-V host name or IP address:";
            // 
            // cbxHostAddress
            // 
            this.cbxHostAddress.FormattingEnabled = true;
            this.cbxHostAddress.Location = new Point(23, 78);
            this.cbxHostAddress.Name = "cbxHostAddress";
            this.cbxHostAddress.Size = new Size(402, 24);
            this.cbxHostAddress.TabIndex = 2;
            // 
            // butAssess
            // 
            this.butAssess.FlatStyle = FlatStyle.System;
            this.butAssess.Location = new Point(447, 74);
            this.butAssess.Name = "butAssess";
            this.butAssess.Size = new Size(83, 32);
            this.butAssess.TabIndex = 3;
            this.butAssess.Text = "Assess";
            this.butAssess.UseVisualStyleBackColor = true;
            // 
            // lvAvailalbleHosts
            // 
            this.lvAvailalbleHosts.FullRowSelect = true;
            this.lvAvailalbleHosts.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvAvailalbleHosts.HideSelection = false;
            this.lvAvailalbleHosts.Location = new Point(23, 166);
            this.lvAvailalbleHosts.Name = "lvAvailalbleHosts";
            this.lvAvailalbleHosts.Size = new Size(507, 192);
            this.lvAvailalbleHosts.TabIndex = 5;
            this.lvAvailalbleHosts.UseCompatibleStateImageBehavior = false;
            this.lvAvailalbleHosts.View = View.Details;
            this.lvAvailalbleHosts.SmallImageList = this.imageList;
            // 
            // lAvailableHosts
            // 
            this.lAvailableHosts.Location = new Point(23, 121);
            this.lAvailableHosts.Name = "lAvailableHosts";
            this.lAvailableHosts.Size = new Size(507, 42);
            this.lAvailableHosts.TabIndex = 4;
            this.lAvailableHosts.Text = "Availalble hosts rating (based on avaialble resources and the virtual machine requirements):";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = ColorDepth.Depth24Bit;
            this.imageList.ImageSize = new Size(80, 16);
            this.imageList.TransparentColor = Color.Magenta;
            // 
            // SelectHost
            // 
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lvAvailalbleHosts);
            this.Controls.Add(this.lAvailableHosts);
            this.Controls.Add(this.butAssess);
            this.Controls.Add(this.cbxHostAddress);
            this.Controls.Add(this.lHostAddress);
            this.Controls.Add(this.lPrompt);
            this.Margin = new Padding(0);
            this.Name = "SelectHost";
            this.Size = new Size(578, 423);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
