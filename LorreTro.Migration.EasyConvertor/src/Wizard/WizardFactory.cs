/*
 * Builds the wizard definition for the ESX-to-Hyper-V migration flows, choosing the single-machine
 * or multiple-machine page set by the requested wizard type. Each definition combines seven pages,
 * the shared title, icon and header image resources, a completion callback from the matching
 * flow's converter, and the caller's context object.
 */
using System;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple;

namespace LorreTro.Migration.EasyConvertor.Wizard
{
    /// <summary>
    /// The switch in GetWizardDefinition handles only these two members, so any other value, such
    /// as an integer cast to WizardType, reaches its default branch.
    /// </summary>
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
            // Starting at null lets the default branch leave the result unassigned.
            WizardDefinition result = null;

            switch (wizard)
            {
                // Every call creates new page instances, so two definitions never share page
                // objects or the state those pages hold.
                case WizardType.MigrateFromESXToHyperVSimple:
                    // Single-machine flow: source, machine, configuration, host, host resources,
                    // temp path, then summary.
                    result = new WizardDefinition
                    {
                        Title = AssemblyResources.MultipleResource.ConvertVirtualMachine,
                        WizardIcon = AssemblyResources.MultipleResource.ConvertWizardIcon1,
                        HeaderImage = AssemblyResources.MultipleResource.ConvertWizardHeaderImage,
                        Steps = new WizardPage[]
                                    {
                                        new MigrateFromESXToHyperVSimple.SelectSource(),
                                        new MigrateFromESXToHyperVSimple.SelectVirtualMachine(),
                                        new MigrateFromESXToHyperVSimple.VirtualMachineConfiguration(),
                                        new MigrateFromESXToHyperVSimple.SelectHost(),
                                        new MigrateFromESXToHyperVSimple.HostResources(),
                                        new MigrateFromESXToHyperVSimple.SelectTempPath(),
                                        new MigrateFromESXToHyperVSimple.Summary()
                                    },
                        CompletionCallback = Convertor.ConvertFromWizard,
                        Context = context
                    };
                    break;

                // The page types are qualified by flow namespace because both flows use the same
                // class names, and an unqualified name here could bind to the imported simple-flow
                // pages.
                case WizardType.MigrateFromESXToHyperVMultiple:
                    // Same page order as the single flow, using the multiple-machine pages and
                    // converter.
                    result = new WizardDefinition
                    {
                        Title = AssemblyResources.MultipleResource.ConvertVirtualMachine,
                        WizardIcon = AssemblyResources.MultipleResource.ConvertWizardIcon1,
                        HeaderImage = AssemblyResources.MultipleResource.ConvertWizardHeaderImage,
                        Steps = new WizardPage[]
                                    {
                                        new MigrateFromESXToHyperVMultiple.SelectSource(),
                                        new MigrateFromESXToHyperVMultiple.SelectVirtualMachine(),
                                        new MigrateFromESXToHyperVMultiple.VirtualMachineConfiguration(),
                                        new MigrateFromESXToHyperVMultiple.SelectHost(),
                                        new MigrateFromESXToHyperVMultiple.HostResources(),
                                        new MigrateFromESXToHyperVMultiple.SelectTempPath(),
                                        new MigrateFromESXToHyperVMultiple.Summary()
                                    },
                        CompletionCallback = MigrateFromESXToHyperVMultiple.Convertor.ConvertFromWizard,
                        Context = context
                    };
                    break;

                default:
                    // Unknown values go to the exception policy; if it does not throw, null is
                    // returned.
                    ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("wizard"));
                    break;
            }

            // Callers get either a fully populated definition or null, because the object
            // initializer finishes setting every property before the result is assigned.
            return result;
        }
    }
}
