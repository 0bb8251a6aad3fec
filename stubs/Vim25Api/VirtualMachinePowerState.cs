// SHELL: part of the ESX stand-in, to be written
namespace Vim25Api
{
	public enum VirtualMachinePowerState { poweredOff, poweredOn, suspended }
}
