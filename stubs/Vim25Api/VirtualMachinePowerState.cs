// Stand-in for VMware's vSphere API client library (Vim25Api): the power state of a virtual machine.
namespace Vim25Api
{
	public enum VirtualMachinePowerState { poweredOff, poweredOn, suspended }
}
