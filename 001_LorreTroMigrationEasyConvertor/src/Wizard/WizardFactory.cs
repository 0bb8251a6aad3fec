using System;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple;

namespace LorreTro.Migration.EasyConvertor.Wizard
{
    internal enum WizardType
    {
        MigrateFromESXToHyperVSimple = 0,
        MigrateFromESXToHyperVMultiple = 1
    }

    internal static class WizardFactory
    {
        /// <summary>
        /// Builds a new definition on each call; the caller's context is attached unchanged.
        /// </summary>
        public static WizardDefinition GetWizardDefinition(WizardType wizard, object context)
        {
            WizardDefinition result = null;

            switch (wizard)
            {
                case WizardType.MigrateFromESXToHyperVSimple:
                    // Single-machine flow: source, machine, configuration, host, host resources,
                    // temp path, then summary.
                    result = new WizardDefinition
                    {
                        Title = AssemblyResources.Resource.ConvertVirtualMachine,
                        WizardIcon = AssemblyResources.Resource.ConvertWizardIcon,
                        HeaderImage = AssemblyResources.Resource.ConvertWizardHeaderImage,
                        Steps = new WizardPage[]
                                    {
                                        new Wizard.MigrateFromESXToHyperVSimple.SelectSource(),
                                        new Wizard.MigrateFromESXToHyperVSimple.SelectVirtualMachine(),
                                        new Wizard.MigrateFromESXToHyperVSimple.VirtualMachineConfiguration(),
                                        new Wizard.MigrateFromESXToHyperVSimple.SelectHost(),
                                        new Wizard.MigrateFromESXToHyperVSimple.HostResources(),
                                        new Wizard.MigrateFromESXToHyperVSimple.SelectTempPath(),
                                        new Wizard.MigrateFromESXToHyperVSimple.Summary()
                                    },
                        CompletionCallback = Convertor.ConvertFromWizard,
                        Context = context
                    };
                    break;

                case WizardType.MigrateFromESXToHyperVMultiple:
                    // Same page order as the single flow, using the multiple-machine pages and
                    // converter.
                    result = new WizardDefinition
                    {
                        Title = AssemblyResources.Resource.ConvertVirtualMachine,
                        WizardIcon = AssemblyResources.Resource.ConvertWizardIcon,
                        HeaderImage = AssemblyResources.Resource.ConvertWizardHeaderImage,
                        Steps = new WizardPage[]
                                    {
                                        new Wizard.MigrateFromESXToHyperVMultiple.SelectSource(),
                                        new Wizard.MigrateFromESXToHyperVMultiple.SelectVirtualMachine(),
                                        new Wizard.MigrateFromESXToHyperVMultiple.VirtualMachineConfiguration(),
                                        new Wizard.MigrateFromESXToHyperVMultiple.SelectHost(),
                                        new Wizard.MigrateFromESXToHyperVMultiple.HostResources(),
                                        new Wizard.MigrateFromESXToHyperVMultiple.SelectTempPath(),
                                        new Wizard.MigrateFromESXToHyperVMultiple.Summary()
                                    },
                        CompletionCallback = Wizard.MigrateFromESXToHyperVMultiple.Convertor.ConvertFromWizard,
                        Context = context
                    };
                    break;

                default:
                    // Unknown values go to the exception policy; if it does not throw, null is
                    // returned.
                    ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("wizard"));
                    break;
            }

            return result;
        }
    }
}
