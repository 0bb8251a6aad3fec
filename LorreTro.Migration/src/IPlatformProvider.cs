using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Management;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration
{
	/// <summary>
	/// What the engine asks of every virtualization platform: a source hands out guests and their
	/// disks, a target takes the converted guest in.
	/// </summary>
	public interface IPlatformProvider : IDisposable
	{
		/// <summary>
		/// Throws when the host can't be reached or refuses the credentials.
		/// </summary>
		void Authenticate(string address, string userName, string password);

		ManagementScope GetManagementScope();

		ReadOnlyCollection<ManagedEntity> EnumManagementContainers();

		string FindGuest(string path, string name);

		GuestConfiguration GetGuestConfiguration(string id);

		ManagedEntity GetHostConfiguration();

		object GetPropertyValue(PlatformProperties property, params object[] parameters);

		bool SetGuestState(string id, GuestState state);

		PlatformDefaults GetDefaultSettings();

		/// <summary>
		/// Returns null when there is nothing to impersonate; RevertImpersonation accepts null.
		/// </summary>
		ImpersonationContext Impersonate();

		void RevertImpersonation(ImpersonationContext context);

		/// <summary>
		/// Copies the guest's disks into the existing folder localPath and points each disk's
		/// Connection at its local copy; false on failure.
		/// </summary>
		bool GetGuestHardDisks(GuestConfiguration config, string localPath, BackgroundWorker worker);

		bool CleanupGuestConfiguration(GuestConfiguration config);

		bool FixupGuestConfiguration(GuestConfiguration config);

		bool DeployGuest(GuestConfiguration config);
	}
}
