using System.Drawing;
using System.Windows.Forms;

namespace LorreTro.Migration.EasyConvertor.Dialogs
{
    /// <summary>
    /// Asks for the user name and password to use for a host.
    /// </summary>
    internal sealed class GetCredentialsDlg : Form
    {
        private Label lHost;
        private TextBox txtUser;
        private TextBox txtPassword;

        public GetCredentialsDlg()
        {
            lHost = new Label { Location = new Point(12, 12), Size = new Size(316, 20) };
            txtUser = new TextBox { Name = "txtUser", Location = new Point(110, 40), Size = new Size(218, 22) };
            // Masks the typed password with the system password character.
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(110, 70), Size = new Size(218, 22), UseSystemPasswordChar = true };
            Button btnOK = new Button { Text = "OK", Location = new Point(154, 106), Size = new Size(84, 28), DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(244, 106), Size = new Size(84, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lHost,
                new Label { Text = "User Name:", Location = new Point(12, 43), AutoSize = true }, txtUser,
                new Label { Text = "Password:", Location = new Point(12, 73), AutoSize = true }, txtPassword,
                btnOK, btnCancel });
            // Enter clicks OK and Esc clicks Cancel. Each button's DialogResult then closes the
            // dialog with that result.
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            Text = "Credentials";
            ClientSize = new Size(340, 146);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Gets or sets the host the credentials are for.
        /// </summary>
        public string Host
        {
            // Reads the host from Tag, not Text, because Text holds the decorated label. Gives
            // null while Host was never set.
            get { return lHost.Tag as string; }
            set
            {
                lHost.Tag = value;
                // A null host shows as "Credentials for :".
                lHost.Text = "Credentials for " + value + ":";
            }
        }

        public string User
        {
            // Returned as typed, untrimmed. It is empty when nothing was entered.
            get { return txtUser.Text; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }
    }
}
