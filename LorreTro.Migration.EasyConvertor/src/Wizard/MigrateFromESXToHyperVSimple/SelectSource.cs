/*
 * Collects a VMware host or vCenter address and credentials on a wizard page, and tries to connect
 * when the user leaves the page. While the page is shown, the address box controls the wizard's
 * Next button. On leaving, the typed values go into a connection context that a background dialog
 * passes to StartSession. A dialog result other than OK, or an exception, shows an error and,
 * where the wizard allows it, keeps the user on the page. The wizard cursor is restored on every
 * path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{    
    /// <summary>
    /// First wizard page: takes the VMware host or vCenter address and credentials. The connection
    /// is only made when the user leaves the page.
    /// </summary>
    internal sealed class SelectSource : WizardPage
    {
        private Label lPrompt;
        private Label lAddress;
        private TextBox txtAddress;
        private TextBox txtUserName;
        private Label lUserName;
        private TextBox txtPassword;
        private Label lPassword;
        private CheckBox cbxUseWindowsCredentials;
        private Label lDescription;

        public SelectSource()
        {
            this.InitializeComponent();

            this.Header = MultipleResource.ConvertWizardSelectSourceHeader;
            this.lDescription.Text = MultipleResource.ConvertWizardSelectSourceDescription;
            this.lPrompt.Text = MultipleResource.ConvertWizardSelectSourcePrompt;
            this.lAddress.Text = MultipleResource.ConvertWizardSelectSourceAddress;
            this.lUserName.Text = MultipleResource.ConvertWizardSelectSourceUserName;
            this.lPassword.Text = MultipleResource.ConvertWizardSelectSourcePassword;
            this.cbxUseWindowsCredentials.Text = MultipleResource.ConvertWizardSelectSourceUseWindowsSessionCredentials;

            // The handler keeps Next in step with the address as the user types. It returns early
            // while the page has no owning wizard.
            this.txtAddress.TextChanged += this.OnAddressChanged;
        }

        public ESXToHyperVSimpleWizard Wizard
        {
            get { return base.Wizard as ESXToHyperVSimpleWizard; }
        }        

        protected override void OnPageActivated()
        {
            base.OnPageActivated();
            // Re-applies the Next rule for the address already in the box, because TextChanged
            // does not fire on activation.
            this.OnAddressChanged(this.txtAddress, EventArgs.Empty);
        }

        protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
        {
            // Without a migration context there is nothing to connect with, so leaving is refused
            // whenever the wizard lets the move be cancelled.
            MigrationContext context = this.Wizard == null ? null : this.Wizard.Context;                        
            if (context == null)
            {                
                e.Cancel = isCancelable;
                return;
            }

            // The previous cursor is saved here so the finally block can restore it even when
            // creating or showing the dialog throws.
            Cursor cursor = this.Wizard.Cursor;
            this.Wizard.Cursor = Cursors.WaitCursor;
            bool ok = false;
            try
            {                
                using (BackgroundHyperVActionDlg hyperVDlg = new BackgroundHyperVActionDlg())
                {
                    // The user name and password text are passed exactly as typed. The disabled
                    // Windows-credentials check box is never read.
                    ESXConnectionContext connectionContext= new ESXConnectionContext() { MigrationContext = context, Host = txtAddress.Text, User = txtUserName.Text, Password = txtPassword.Text };
                    // The connection runs through the background dialog. A result other than OK counts
                    // as failure.
                    hyperVDlg.SetAction(SelectSource.StartSession, connectionContext, MultipleResource.BackgroundStatusConnectingVMWareHost);
                    // The location comes from the wizard. It only takes effect because
                    // StartPosition is set to Manual before ShowDialog.
                    hyperVDlg.Location = this.Wizard.GetBackgroundMessageLocation(hyperVDlg);
                    hyperVDlg.StartPosition = FormStartPosition.Manual;

                    if (hyperVDlg.ShowDialog(this.Wizard) != DialogResult.OK)                
                    {
                        ok = false;
                    }
                    else
                    {                    
                        ok = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown while building or showing the dialog goes to the exception
                // policy and counts as a failed connection, so the same error message follows.
                ExceptionPolicy.HandleException(ex);
                ok = false;
            }
            finally
            {
                this.Wizard.Cursor = cursor;
            }

            // Every failure ends here. The message is always shown, but e.Cancel only becomes true
            // when isCancelable is true, so a move that cannot be cancelled still goes ahead after
            // the message.
            if (!ok)
            {
                this.ShowMessage(MultipleResource.ConvertWizardSelectSourceError);
                e.Cancel = isCancelable;
            }
        }       

        #region Private area...
        /// <summary>
        /// Returns true only on success. On failure it raises through ExceptionPolicy instead of
        /// returning false, so the background dialog sees an exception.
        /// </summary>
        private static bool StartSession(object context)
        {
            ESXConnectionContext esxContext = context as ESXConnectionContext;

            bool ok;
            // A context of another type, or one with no migration context, counts as a failed
            // connection instead of causing a null dereference.
            if (esxContext == null || esxContext.MigrationContext == null)
                ok = false;
            else
                ok = esxContext.MigrationContext.StartVMWareSession(esxContext.Host, esxContext.User, esxContext.Password);

            if (!ok)
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Failed to connect to host"));
            }            

            return true;
        }

        private void OnAddressChanged(object sender, EventArgs e)
        {
            // With no owning wizard there is no Next button to update.
            if (this.Wizard == null)
            {
                return;
            }

            // Next is enabled only when an address is entered. User name and password may be
            // empty.
            this.Wizard.SetCanContinue(this.txtAddress.TextLength > 0, false);
        }       

        /// <summary>
        /// The constructor replaces the text set here with resource strings for every label and the
        /// check box. The password box masks input with the system password character, and the
        /// Windows-credentials check box is created disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.lDescription = new Label();
            this.lPrompt = new Label();
            this.lAddress = new Label();
            this.txtAddress = new TextBox();
            this.txtUserName = new TextBox();
            this.lUserName = new Label();
            this.txtPassword = new TextBox();
            this.lPassword = new Label();
            this.cbxUseWindowsCredentials = new CheckBox();
            this.SuspendLayout();
            // 
            // lDescription
            // 
            this.lDescription.Font = new Font("Microsoft Sans Serif", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lDescription.ForeColor = SystemColors.HotTrack;
            this.lDescription.Location = new Point(20, 20);
            this.lDescription.Name = "lDescription";
            this.lDescription.Size = new Size(503, 101);
            this.lDescription.TabIndex = 0;
            this.lDescription.Text = "This wizard will automatically convert virtual machine hosted on VMware infrastructure to virtual machine that is compatible with Microsoft virtualization and deploy it to Hyper-V host.";
            // 
            // lPrompt
            // 
            this.lPrompt.Location = new Point(20, 134);
            this.lPrompt.Name = "lPrompt";
            this.lPrompt.Size = new Size(503, 72);
            this.lPrompt.TabIndex = 1;
            this.lPrompt.Text = "To select virtual machine directly from VMware host, enter IP address or host name. To browse multiple hosts and select virtual machine, enter the IP address or name of vCenter Server.";
            // 
            // lAddress
            // 
            this.lAddress.AutoSize = true;
            this.lAddress.Location = new Point(63, 221);
            this.lAddress.Name = "lAddress";
            this.lAddress.Size = new Size(120, 17);
            this.lAddress.TabIndex = 2;
            this.lAddress.Text = "IP address/Name:";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new Point(204, 218);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(281, 22);
            this.txtAddress.TabIndex = 3;
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new Point(204, 246);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new Size(281, 22);
            this.txtUserName.TabIndex = 5;
            // 
            // lUserName
            // 
            this.lUserName.AutoSize = true;
            this.lUserName.Location = new Point(63, 249);
            this.lUserName.Name = "lUserName";
            this.lUserName.Size = new Size(83, 17);
            this.lUserName.TabIndex = 4;
            this.lUserName.Text = "User Name:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(204, 274);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(281, 22);
            this.txtPassword.TabIndex = 7;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Location = new Point(63, 277);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new Size(73, 17);
            this.lPassword.TabIndex = 6;
            this.lPassword.Text = "Password:";
            // 
            // cbxUseWindowsCredentials
            // 
            this.cbxUseWindowsCredentials.AutoSize = true;
            this.cbxUseWindowsCredentials.Enabled = false;
            this.cbxUseWindowsCredentials.Location = new Point(204, 312);
            this.cbxUseWindowsCredentials.Name = "cbxUseWindowsCredentials";
            this.cbxUseWindowsCredentials.Size = new Size(240, 21);
            this.cbxUseWindowsCredentials.TabIndex = 8;
            this.cbxUseWindowsCredentials.Text = "Use Windows session credentials";
            this.cbxUseWindowsCredentials.UseVisualStyleBackColor = true;
            // 
            // SelectSource
            // 
            this.AutoScaleDimensions = new SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.cbxUseWindowsCredentials);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lUserName);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.lAddress);
            this.Controls.Add(this.lPrompt);
            this.Controls.Add(this.lDescription);
            this.Margin = new Padding(0);
            this.Name = "SelectSource";
            this.Size = new Size(578, 423);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
