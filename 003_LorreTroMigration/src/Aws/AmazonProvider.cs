// SHELL: to be written
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.Aws
{
	public sealed class AmazonProvider : IPlatformProvider
	{
		public void Authenticate(string address, string userName, string password) { throw new NotImplementedException(); }
		public ManagementScope GetManagementScope() { throw new NotImplementedException(); }
		public ReadOnlyCollection<ManagedEntity> EnumManagementContainers() { throw new NotImplementedException(); }
		public string FindGuest(string path, string name) { throw new NotImplementedException(); }
		public GuestConfiguration GetGuestConfiguration(string id) { throw new NotImplementedException(); }
		public ManagedEntity GetHostConfiguration() { throw new NotImplementedException(); }
		public object GetPropertyValue(PlatformProperties property, params object[] parameters) { throw new NotImplementedException(); }
		public bool SetGuestState(string id, GuestState state) { throw new NotImplementedException(); }
		public PlatformDefaults GetDefaultSettings() { throw new NotImplementedException(); }
		public ImpersonationContext Impersonate() { throw new NotImplementedException(); }
		public void RevertImpersonation(ImpersonationContext context) { throw new NotImplementedException(); }
		public bool GetGuestHardDisks(GuestConfiguration config, string localPath, BackgroundWorker worker) { throw new NotImplementedException(); }
		public bool CleanupGuestConfiguration(GuestConfiguration config) { throw new NotImplementedException(); }
		public bool FixupGuestConfiguration(GuestConfiguration config) { throw new NotImplementedException(); }
		public bool DeployGuest(GuestConfiguration config) { throw new NotImplementedException(); }
		public bool Upload(string bucket, string key, string filePath, Action<int> progress, Func<bool> isCancelled, int retries) { throw new NotImplementedException(); }
		public string Import(string format, string bucket, List<string> keys, Action<int> progress, Func<bool> isCancelled) { throw new NotImplementedException(); }
		public string RunInstance(string imageId, string instanceType, string subnetId, int networkAdapterCount) { throw new NotImplementedException(); }
		public void Dispose() { }
	}
}
