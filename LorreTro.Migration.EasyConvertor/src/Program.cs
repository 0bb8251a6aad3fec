using System;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.Wizard;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple;

namespace LorreTro.Migration.EasyConvertor
{
    internal static class Program
    {
        /// <summary>
        /// Checks the licence, then runs the conversion wizard that the optional first argument
        /// names (a WizardType; the one for a single machine by default).
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Both calls must come before the first window is created, including the licence
            // message box below.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string status;
            if (!LicenseInstaller.Check(out status))
            {
                MessageBox.Show("No valid licence: " + status, AssemblyResources.MultipleResource.ConvertVirtualMachine,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Enum.Parse throws on a name that is not in WizardType and is case-sensitive. A
            // numeric string parses even if no member has that value.
            WizardType type = args.Length > 0 ? (WizardType)Enum.Parse(typeof(WizardType), args[0]) : WizardType.MigrateFromESXToHyperVSimple;
            // The context is disposed only after the wizard's form closes and Run returns.
            using (MigrationContext context = new MigrationContext())
            {
                WizardDefinition definition = WizardFactory.GetWizardDefinition(type, context);
                // Every type except MigrateFromESXToHyperVMultiple gets the simple wizard form,
                // though the definition still follows the type.
                Application.Run(type == WizardType.MigrateFromESXToHyperVMultiple ? new ESXToHyperVMultipleWizard(definition) : new ESXToHyperVSimpleWizard(definition));
            }
        }
    }
}
