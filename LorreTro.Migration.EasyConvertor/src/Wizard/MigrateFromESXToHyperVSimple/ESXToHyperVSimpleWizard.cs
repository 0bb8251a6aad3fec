using System;
using System.Windows.Forms;
using System.Drawing;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
	/// <summary>
	/// Represents ESX -> HyperV Conversion Wizard
	/// </summary>
	internal class ESXToHyperVSimpleWizard : Wizard
	{
		#region Constructors

		/// <summary>
		/// Creates ESX -> HyperV Conversion Wizard
		/// </summary>
		/// <param name="definition">Wizard initial definition.</param>
		public ESXToHyperVSimpleWizard(WizardDefinition definition) : base(definition)
		{
			// The wizard cannot work without a MigrationContext in its definition, so construction
			// is refused otherwise.
			if (null == Context)
			{
				ExceptionPolicy.RaiseException(new ArgumentException("Invalid definition", "definition"));
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets Conversion context for wizard.
		/// </summary>
		public MigrationContext Context
		{
			get { return null == Definition ? null : (Definition.Context as MigrationContext); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets location of background progress dlg at center of wizard page.
		/// </summary>
		public Point GetBackgroundMessageLocation(BackgroundHyperVActionDlg background)
		{
			// The centre is computed in wizard client coordinates from the page panel and then
			// converted to screen coordinates for the dialog.
			return this.PointToScreen(new Point((pWizardPage.Left + (pWizardPage.Width - background.Width) / 2),
                (pWizardPage.Top + (pWizardPage.Height - background.Height) / 2)));
		}

		/// <summary>
		/// Shows background message.
		/// </summary>
		/// <param name="message">Message to show</param>
		/// <returns>Control that represents message window.</returns>
		public Control ShowBackgroundMessage(string message)
		{
			BackgroundHyperVActionDlg backgroundActionDlg = new BackgroundHyperVActionDlg();
			// A null action means the dialog only shows the message and runs no background job.
			backgroundActionDlg.SetAction(null, null, message);
			backgroundActionDlg.ShowAtLocation(this, GetBackgroundMessageLocation(backgroundActionDlg));
			Cursor currentCursor = this.Cursor;
			// DoEvents lets the message dialog paint before the caller's blocking work, and the
			// cursor is then restored in case message processing changed it.
			Application.DoEvents();
			this.Cursor = currentCursor;
			return backgroundActionDlg;
		}

		/// <summary>
		/// Hides background message.
		/// </summary>
		public void HideBackgroundMessage(Control backgroundControl)
		{
			// Only controls returned by ShowBackgroundMessage are closed; any other control is
			// ignored.
			BackgroundHyperVActionDlg dlgToClose = backgroundControl as BackgroundHyperVActionDlg;
			if (null != dlgToClose)
			{
				dlgToClose.Close();
			}
		}

		#endregion
    }
}
