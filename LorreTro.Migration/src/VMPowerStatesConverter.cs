/*
 * Maps the VMware API power states to a local three-value enum and back.
 */
using System;
using Vim25Api;

namespace LorreTro.Migration
{
	/// <summary>
	/// The numeric values are set explicitly, so the stored or compared integers stay 0, 1 and 2.
	/// </summary>
	public enum VMPowerStates
	{
		PoweredOff = 0,
		PoweredOn = 1,
		Suspended = 2,
	}

	public static class VMPowerStatesConverter
	{
		/// <summary>
		/// Both directions map the three states one to one; any other value throws
		/// NotSupportedException carrying the value's name.
		/// </summary>
		public static VMPowerStates ConvertTo(VirtualMachinePowerState source)
		{
			switch (source)
			{
				case VirtualMachinePowerState.poweredOff:
					return VMPowerStates.PoweredOff;
				case VirtualMachinePowerState.poweredOn:
					return VMPowerStates.PoweredOn;
				case VirtualMachinePowerState.suspended:
					return VMPowerStates.Suspended;
				default:
					throw new NotSupportedException(source.ToString());
			}
		}

		public static VirtualMachinePowerState ConvertFrom(VMPowerStates source)
		{
			switch (source)
			{
				case VMPowerStates.PoweredOff:
					return VirtualMachinePowerState.poweredOff;
				case VMPowerStates.PoweredOn:
					return VirtualMachinePowerState.poweredOn;
				case VMPowerStates.Suspended:
					return VirtualMachinePowerState.suspended;
				default:
					throw new NotSupportedException(source.ToString());
			}
		}
	}
}
