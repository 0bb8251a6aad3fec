using System.ComponentModel;
using System.Windows.Forms;

namespace LorreTro.Migration.EasyConvertor.Wizard
{
    /// <summary>
    /// One step of a wizard. The hosting Wizard sets Wizard, shows Header above the page and calls
    /// OnPageActivated on every entry and OnPageDeactivated before every exit.
    /// </summary>
    internal class WizardPage : UserControl
    {
        /// <summary>
        /// Gets the wizard hosting the page; null until the page is added to a wizard.
        /// </summary>
        public Wizard Wizard { get; internal set; }

        /// <summary>
        /// Gets or sets the text shown in the wizard header while the page is active.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Shows a message box owned by the wizard (or by the page when it has no wizard).
        /// </summary>
        public void ShowMessage(string message)
        {
            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows a message box owned by the wizard (or by the page when it has no wizard).
        /// </summary>
        public DialogResult ShowMessage(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (Wizard != null)
            {
                return Wizard.ShowMessage(message, buttons, icon);
            }

            return MessageBox.Show(this, message, Header, buttons, icon);
        }

        /// <summary>
        /// Called each time the page becomes the active page.
        /// </summary>
        protected virtual void OnPageActivated()
        {
        }

        /// <summary>
        /// Called before the page is left; setting e.Cancel keeps the wizard on the page.
        /// isCancelable is false when the move goes ahead anyway (Back).
        /// </summary>
        protected virtual void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
        {
        }

        internal void Activate()
        {
            OnPageActivated();
        }

        /// <summary>
        /// Returns false when the page asks to stay.
        /// </summary>
        internal bool Deactivate(bool isCancelable)
        {
            CancelEventArgs e = new CancelEventArgs();
            OnPageDeactivated(isCancelable, e);
            return !(isCancelable && e.Cancel);
        }
    }
}
