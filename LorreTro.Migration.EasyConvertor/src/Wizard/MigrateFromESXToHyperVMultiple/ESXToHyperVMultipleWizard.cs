using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple
{
	/// <summary>
	/// Represents ESX -> HyperV Conversion Wizard for several virtual machines; it behaves as the
	/// single machine's wizard, whose background messages it shows.
	/// </summary>
	internal sealed class ESXToHyperVMultipleWizard : ESXToHyperVSimpleWizard
	{
		/// <summary>
		/// Creates ESX -> HyperV Conversion Wizard for several virtual machines
		/// </summary>
		/// <param name="definition">Wizard initial definition.</param>
		public ESXToHyperVMultipleWizard(WizardDefinition definition) : base(definition)
		{
		}
	}
}
