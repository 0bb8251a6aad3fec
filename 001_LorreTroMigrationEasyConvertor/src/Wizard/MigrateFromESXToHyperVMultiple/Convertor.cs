using System;
using System.Windows.Forms;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.ManagementModel;
using ESXToHyperVSimpleContext = LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple.ESXToHyperVSimpleContext;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
    /// <summary>
    /// Converts the virtual machines chosen in the multiple wizard, one after another.
    /// </summary>
    internal static class Convertor
    {
        /// <summary>
        /// Converts each machine in its own background dialog, collects one outcome message per
        /// machine in MessageAfterMigration and shows them together at the end. A cancel stops
        /// the remaining conversions. result is true only when every machine was converted; the
        /// method always returns true, so the wizard closes.
        /// </summary>
        public static bool ConvertFromWizard(LorreTro.Migration.EasyConvertor.Wizard.Wizard wizardObtained, out object result)
        {
            ESXToHyperVMultipleWizard wizard = wizardObtained as ESXToHyperVMultipleWizard;
            MigrationContext context = (null == wizard) ? null : wizard.Context;
            if ((null == context) || (null == context.TargetVmsConfiguration))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid Wizard definition."));
            }

            bool allConverted = true;
            context.MessageAfterMigration.Clear();
            for (int i = 0; i < context.TargetVmsConfiguration.Count; i++)
            {
                string name = context.TargetVmsConfiguration[i].Name;
                DialogResult dialogResult;
                string errors = null;
                try
                {
                    BackgroundHyperVMultipleActionDlg backgroundActionDlg = new BackgroundHyperVMultipleActionDlg();
                    ESXToHyperVSimpleContext actionContext = new ESXToHyperVSimpleContext() { MigrationContext = context, CanCancel = true };
                    backgroundActionDlg.SetAction(PerformConvertion, actionContext, i, MultipleResource.BackgroundStatusConverting);
                    backgroundActionDlg.Location = wizard.GetBackgroundMessageLocation(backgroundActionDlg);
                    backgroundActionDlg.StartPosition = FormStartPosition.Manual;
                    dialogResult = backgroundActionDlg.ShowDialog(wizard);
                    errors = backgroundActionDlg.Errors;
                }
                catch (Exception ex)
                {
                    ExceptionPolicy.HandleException(ex);
                    dialogResult = DialogResult.No;
                    errors = ex.Message;
                }

                if (DialogResult.OK == dialogResult)
                {
                    context.MessageAfterMigration.Add(string.Format(MultipleResource.ConversionSuccessFormat, name));
                    continue;
                }

                allConverted = false;
                if (DialogResult.Cancel == dialogResult)
                {
                    context.MessageAfterMigration.Add(MultipleResource.ConvertWizardProgressCanceled);
                    break;
                }

                context.MessageAfterMigration.Add(string.Format(MultipleResource.ErrorConversionFailedFormat, name, errors));
            }

            wizard.ShowMessage(string.Join(Environment.NewLine, context.MessageAfterMigration), MessageBoxButtons.OK,
                allConverted ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            result = allConverted;
            return true;
        }

        /// <summary>
        /// Converts machine i on the dialog's worker: shuts the source down, converts it to the
        /// chosen host and starts the new machine when asked. Failures raise; a cancel returns
        /// false.
        /// </summary>
        private static bool PerformConvertion(object context, int i)
        {
            IBackgroundJobTracker workerTracker = context as IBackgroundJobTracker;
            ESXToHyperVSimpleContext convertionJobContext = context as ESXToHyperVSimpleContext;
            if ((null == convertionJobContext) || (null == convertionJobContext.MigrationContext))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid context", "context"));
            }

            MigrationContext migrationContext = convertionJobContext.MigrationContext;
            GuestConfiguration configuration = migrationContext.TargetVmsConfiguration[i];
            workerTracker.Worker.ReportProgress(10, MultipleResource.ConvertWizardProgress10);
            workerTracker.Worker.ReportProgress(20, string.Format(MultipleResource.ConvertWizardProgress20, configuration.Name));
            if ((GuestState.SHUTDOWN != configuration.State) &&
                !migrationContext.Engine.SetGuestState(migrationContext.VMWareSession, configuration.Id, GuestState.SHUTDOWN))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException(string.Format(
                    "Failed to shutdown of VM '{0}'", configuration.Name)));
            }

            workerTracker.Worker.ReportProgress(30, string.Format(MultipleResource.ConvertWizardProgress30, configuration.Name));
            // As in the single conversion, no separate destination is passed when the disks go
            // under the VM location.
            string vhdPath = migrationContext.TargetVHDPaths[i];
            string destinationPath = null;
            if (string.IsNullOrEmpty(vhdPath) || string.IsNullOrEmpty(configuration.Location) ||
                !vhdPath.StartsWith(configuration.Location, StringComparison.OrdinalIgnoreCase))
            {
                destinationPath = vhdPath;
            }

            string errorMessage;
            bool converted = migrationContext.Engine.Convert(configuration, destinationPath,
                migrationContext.VMWareSession, migrationContext.HyperVSession,
                migrationContext.TempPath, workerTracker.Worker, out errorMessage);
            workerTracker.Worker.ReportProgress(90, MultipleResource.ConvertWizardProgress90);

            if ((null != convertionJobContext.BackgroundJob) && convertionJobContext.BackgroundJob.WasCancelRequested)
            {
                return false;
            }

            if (!converted)
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException(
                    string.IsNullOrEmpty(errorMessage) ? "Conversion failed." : errorMessage));
            }

            // The new machine is found on the host by name, since configuration.Id is the source
            // machine's id. A failure to start it does not fail its conversion.
            if (migrationContext.StartVmsAfterMigration[i])
            {
                try
                {
                    migrationContext.Engine.SetGuestState(migrationContext.HyperVSession,
                        migrationContext.Engine.FindGuest(migrationContext.HyperVSession, null, configuration.Name), GuestState.RUN);
                }
                catch (Exception ex)
                {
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
