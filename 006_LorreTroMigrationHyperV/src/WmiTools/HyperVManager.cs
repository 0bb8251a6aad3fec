// SHELL: to be written
using System;
using System.Collections.Generic;
using System.Management;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.HyperV.WmiTools
{
	internal sealed class HyperVManager : IDisposable
	{
		public HyperVManager(string address, string userName, string password) { throw new NotImplementedException(); }
		public Guid HostId { get { throw new NotImplementedException(); } }
		public string HyperVHost { get { throw new NotImplementedException(); } }
		public ulong AvailableSpaceMB { get { throw new NotImplementedException(); } }
		public string OSCaption { get { throw new NotImplementedException(); } }
		public ManagementScope Scope { get { throw new NotImplementedException(); } }
		public uint GetTotalPhysicalCores() { throw new NotImplementedException(); }
		public string GetDefaultVMLocation() { throw new NotImplementedException(); }
		public string GetDefaultVHDLocation() { throw new NotImplementedException(); }
		public VirtualNetwork[] GetVirtualNetworks() { throw new NotImplementedException(); }
		public IList<ManagedEntity> GetVMs() { throw new NotImplementedException(); }
		public ManagementObject FindVM(string name) { throw new NotImplementedException(); }
		public GuestConfiguration GetGuestConfiguration(string id) { throw new NotImplementedException(); }
		public bool CreateVM(GuestConfiguration config, out string id) { throw new NotImplementedException(); }
		public bool ChangeGuestState(string id, GuestState state, out string newId) { throw new NotImplementedException(); }
		public void Dispose() { }
	}
}
