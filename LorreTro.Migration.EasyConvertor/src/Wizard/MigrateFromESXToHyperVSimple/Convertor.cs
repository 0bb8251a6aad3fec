/*
 * Runs the ESX-to-Hyper-V conversion for the simple wizard. ConvertFromWizard checks the wizard's
 * MigrationContext, wraps it in an ESXToHyperVSimpleContext and hands PerformConvertion to a
 * BackgroundHyperVActionDlg, which runs it and closes with a dialog result. PerformConvertion
 * shuts the source VM down through the VMware session, calls the engine conversion with the
 * sessions, temp path and worker, and can then start the new VM through the Hyper-V session.
 * Progress goes to the worker at 10, 20, 30, 90 and 100 percent, and the dialog result is turned
 * into a message box for the user.
 */
using System;
using System.Text;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using System.Windows.Forms;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
	/// <summary>
    /// Helper class for converter.
    /// </summary>
    internal static class Convertor
    {
		/// <summary>
        /// Starts Convertion.
        /// </summary>
        public static bool ConvertFromWizard(LorreTro.Migration.EasyConvertor.Wizard.Wizard wizardObtained, out object result)
        {
            // The return value is true on every path that reaches the end; the conversion outcome
            // is carried in result: true on OK, false on No, Cancel or an exception, and still
            // null for any other dialog result.
            result = null;
			ESXToHyperVSimpleWizard wizard = wizardObtained as ESXToHyperVSimpleWizard;
			// A null wizard or a null Definition both collapse to a null context, so the single
			// check below covers every case.
			MigrationContext context = ((null == wizard) || (null == wizard.Definition)) ? null : (wizard.Definition.Context as MigrationContext);
			if ((null == context) || (null == context.TargetVmConfiguration))
			{
				ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid Wizard definition."));
			}

			try
            {
				BackgroundHyperVActionDlg backgroundActionDlg = new BackgroundHyperVActionDlg();
				// PerformConvertion later receives this same object and casts it two ways: to
				// IBackgroundJobTracker for its Worker, and to ESXToHyperVSimpleContext for the
				// migration data.
				ESXToHyperVSimpleContext actionContext = new ESXToHyperVSimpleContext() {MigrationContext = context, CanCancel = true};
				backgroundActionDlg.SetAction(PerformConvertion, actionContext, MultipleResource.BackgroundStatusConverting);
				backgroundActionDlg.Location = wizard.GetBackgroundMessageLocation(backgroundActionDlg);
                // The start position must be Manual for the Location computed above to take
                // effect; that Location centres the dialog over the wizard page.
                backgroundActionDlg.StartPosition = FormStartPosition.Manual;
                DialogResult dialogResult = backgroundActionDlg.ShowDialog(wizard);
                if (DialogResult.OK == dialogResult)
                {
                    string successMessage = string.Format(MultipleResource.ConversionSuccessFormat, context.TargetVmConfiguration.Name);
                    wizard.ShowMessage(successMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    result = true;
                }
                else if (DialogResult.No == dialogResult)
                {
                    // No means the background action failed, and the dialog's collected Errors are
                    // shown after the VM name.
                    string errorMessage = string.Format(MultipleResource.ErrorConversionFailedFormat, context.TargetVmConfiguration.Name, backgroundActionDlg.Errors);
                    wizard.ShowMessage(errorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = false;
                }
                else if (DialogResult.Cancel == dialogResult)
                {
                    string warningMessage = MultipleResource.ConvertWizardProgressCanceled;
                    wizard.ShowMessage(warningMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    result = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from building or showing the dialog go to the exception policy, and
                // the outcome is reported as false.
                ExceptionPolicy.HandleException(ex);
                result = false;
				}

            return true;
        }

		/// <summary>
        /// Performs Convertion
        /// </summary>
        internal static bool PerformConvertion(object context)
        {
			IBackgroundJobTracker workerTracker = context as IBackgroundJobTracker;
			workerTracker.Worker.ReportProgress(10, MultipleResource.ConvertWizardProgress10);
			ESXToHyperVSimpleContext convertionJobContext = context as ESXToHyperVSimpleContext;
			if ((null == convertionJobContext) || (null == convertionJobContext.MigrationContext) ||
				(null == convertionJobContext.MigrationContext.TargetVmConfiguration))
			{
				ExceptionPolicy.RaiseException(new ArgumentException("Invalid context", "context"));
			}
			
            workerTracker.Worker.ReportProgress(20, string.Format(MultipleResource.ConvertWizardProgress20,
                                    convertionJobContext.MigrationContext.TargetVmConfiguration.Name));
            bool retWithoutErrors = false;

            // Unless the source VM already reports SHUTDOWN, it is shut down through the VMware
            // session; a false result from SetGuestState is raised as an InvalidOperationException
            // naming the VM.
            if (GuestState.SHUTDOWN != convertionJobContext.MigrationContext.TargetVmConfiguration.State)
            {
				if (! ((GuestState.SHUTDOWN == convertionJobContext.MigrationContext.TargetVmConfiguration.State) ||
					convertionJobContext.MigrationContext.Engine.SetGuestState(convertionJobContext.MigrationContext.VMWareSession,
					convertionJobContext.MigrationContext.TargetVmConfiguration.Id, GuestState.SHUTDOWN)))
				{
					ExceptionPolicy.RaiseException(new InvalidOperationException(string.Format(
						"Failed to shutdown of VM '{0}'", convertionJobContext.MigrationContext.TargetVmConfiguration.Name)));
				}
            }

            workerTracker.Worker.ReportProgress(30, string.Format(MultipleResource.ConvertWizardProgress30,
                convertionJobContext.MigrationContext.TargetVmConfiguration.Name));
			string destinationPath = null;
			// destinationPath stays null when the target VHD path lies inside the VM's Location,
			// compared case-insensitively as a prefix. For example, Location D:\VMs\Web with
			// TargetVHDPath d:\vms\web\disk.vhd gives null, while E:\Disks\disk.vhd is passed on.
			// An empty value on either side also passes TargetVHDPath as it is.
			if (string.IsNullOrEmpty(convertionJobContext.MigrationContext.TargetVHDPath) ||
				string.IsNullOrEmpty(convertionJobContext.MigrationContext.TargetVmConfiguration.Location) || 
				!convertionJobContext.MigrationContext.TargetVHDPath.StartsWith(convertionJobContext.MigrationContext.TargetVmConfiguration.Location, StringComparison.OrdinalIgnoreCase))
			{
				destinationPath = convertionJobContext.MigrationContext.TargetVHDPath;
			}

			string errorMessage;
			retWithoutErrors = convertionJobContext.MigrationContext.Engine.ConvertFromEsxToHyperV(
				convertionJobContext.MigrationContext.TargetVmConfiguration, destinationPath,
				convertionJobContext.MigrationContext.VMWareSession, convertionJobContext.MigrationContext.HyperVSession,
				convertionJobContext.MigrationContext.TempPath, workerTracker.Worker, false, false, out errorMessage);

			workerTracker.Worker.ReportProgress(90, MultipleResource.ConvertWizardProgress90);

			// Cancellation is checked before the error check, so a cancelled run returns false
			// without raising, even when the engine reported failure.
			if ((null != convertionJobContext.BackgroundJob) && convertionJobContext.BackgroundJob.WasCancelRequested)
			{
				return false;
			}
			
			if (!retWithoutErrors)
            {
				ExceptionPolicy.RaiseException(new InvalidOperationException(
					string.IsNullOrEmpty(errorMessage) ? "Conversion failed." : errorMessage));
			}

			if (convertionJobContext.MigrationContext.StartVmAfterMigration)
			{
				try
				{
					convertionJobContext.MigrationContext.Engine.SetGuestState(
						convertionJobContext.MigrationContext.HyperVSession,
						convertionJobContext.MigrationContext.TargetVmConfiguration.Id, GuestState.RUN);
				}
				catch (Exception ex)
				{
					// A failure to start the converted VM is rethrown only when the exception
					// policy returns true; otherwise progress still reaches 100 and the job
					// returns true.
					if (ExceptionPolicy.HandleException(ex))
					{
						throw;
					}
				}
				
			}

			workerTracker.Worker.ReportProgress(100, MultipleResource.ConvertWizardProgress100);
			return true;
		}
	}
}
