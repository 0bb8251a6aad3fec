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
        /// Checks the licence, then runs the conversion wizard: the one for several machines
        /// with the argument /multiple, otherwise the one for a single machine.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string status;
            if (!LicenseInstaller.Check(out status))
            {
                MessageBox.Show("No valid licence: " + status, AssemblyResources.Resource.ConvertVirtualMachine,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            bool multiple = Array.Exists(args, arg => string.Equals(arg, "/multiple", StringComparison.OrdinalIgnoreCase));
            using (MigrationContext context = new MigrationContext())
            {
                WizardDefinition definition = WizardFactory.GetWizardDefinition(
                    multiple ? WizardType.MigrateFromESXToHyperVMultiple : WizardType.MigrateFromESXToHyperVSimple, context);
                Application.Run(multiple ? (Form)new ESXToHyperVMultipleWizard(definition) : new ESXToHyperVSimpleWizard(definition));
            }
        }
    }
}
