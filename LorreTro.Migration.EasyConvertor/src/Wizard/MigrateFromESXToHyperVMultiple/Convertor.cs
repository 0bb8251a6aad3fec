/*
 * Runs the conversions chosen in the multiple ESX to Hyper-V wizard one machine at a time.
 * ConvertFromWizard walks the target configurations by index and shows, for each one, a modal
 * BackgroundHyperVMultipleActionDlg whose worker calls PerformConvertion with that index.
 * PerformConvertion copies entry i of the per-machine lists into the single-machine fields of the
 * shared MigrationContext and then calls the single-machine conversion, so two conversions must
 * never overlap. Each dialog result becomes one line in MessageAfterMigration.
 */
using System;
using System.Windows.Forms;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Dialogs;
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
                // A wizard of another type, or one without target configurations, stops here
                // before any dialog opens.
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid Wizard definition."));
            }

            bool allConverted = true;
            // Cleared so lines from an earlier run on the same context do not reach this run's
            // summary.
            context.MessageAfterMigration.Clear();
            for (int i = 0; i < context.TargetVmsConfiguration.Count; i++)
            {
                string name = context.TargetVmsConfiguration[i].Name;
                DialogResult dialogResult;
                string errors = null;
                try
                {
                    BackgroundHyperVMultipleActionDlg backgroundActionDlg = new BackgroundHyperVMultipleActionDlg();
                    // Each machine gets a new job context around the one shared MigrationContext;
                    // CanCancel lets the dialog offer Cancel when it treats the context as a job
                    // tracker.
                    ESXToHyperVSimpleContext actionContext = new ESXToHyperVSimpleContext() { MigrationContext = context, CanCancel = true };
                    backgroundActionDlg.SetAction(PerformConvertion, actionContext, i, MultipleResource.BackgroundStatusConverting);
                    backgroundActionDlg.Location = wizard.GetBackgroundMessageLocation(backgroundActionDlg);
                    // Manual keeps ShowDialog from moving the dialog off the location the wizard
                    // chose.
                    backgroundActionDlg.StartPosition = FormStartPosition.Manual;
                    // Blocks until the worker finishes, which is what keeps the conversions in
                    // sequence.
                    dialogResult = backgroundActionDlg.ShowDialog(wizard);
                    errors = backgroundActionDlg.Errors;
                }
                catch (Exception ex)
                {
                    // A failure to create or show the dialog counts against this machine only, and
                    // the loop goes on with the next one.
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

                // Any result other than OK or Cancel lands here; Errors is null when the action
                // returned false without throwing, so the message then carries no error text.
                context.MessageAfterMigration.Add(string.Format(MultipleResource.ErrorConversionFailedFormat, name, errors));
            }

            wizard.ShowMessage(string.Join(Environment.NewLine, context.MessageAfterMigration), MessageBoxButtons.OK,
                allConverted ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            // For three machines where only the second fails, the summary has a success, a failure
            // and a success line, the icon is Error and result is false.
            result = allConverted;
            return true;
        }

        /// <summary>
        /// Converts machine i on the dialog's worker as the single conversion does, with machine i
        /// as the context's current one.
        /// </summary>
        private static bool PerformConvertion(object context, int i)
        {
            ESXToHyperVSimpleContext convertionJobContext = context as ESXToHyperVSimpleContext;
            if ((null == convertionJobContext) || (null == convertionJobContext.MigrationContext))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid context", "context"));
            }

            MigrationContext migrationContext = convertionJobContext.MigrationContext;
            // TargetVHDPaths and StartVmsAfterMigration need an entry at index i; these fields are
            // written on the worker thread and the next machine's values replace them.
            migrationContext.TargetVmConfiguration = migrationContext.TargetVmsConfiguration[i];
            migrationContext.TargetVHDPath = migrationContext.TargetVHDPaths[i];
            migrationContext.StartVmAfterMigration = migrationContext.StartVmsAfterMigration[i];
            return MigrateFromESXToHyperVSimple.Convertor.PerformConvertion(context);
        }
    }
}
