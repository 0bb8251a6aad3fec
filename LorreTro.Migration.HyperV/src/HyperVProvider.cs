using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Principal;
using LorreTro.Migration.Diagnostic.Logging;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;

using LorreTro.Migration.HyperV.WmiTools;

namespace LorreTro.Migration.HyperV
{
	/// <summary>
	/// Implements interface to access Hyper-V via IPlatformProvider.
	/// </summary>
	public sealed class HyperVProvider : IPlatformProvider, IDisposable
	{
		private string address;
		private string userName;
		private string password;

		HyperVManager hyperVManager;
		ManagedEntity hostConfiguration;

		/// <summary>
		/// Initializes a new instance of the <see cref="HyperVProvider"/> class.
		/// </summary>
		public HyperVProvider()
		{ }

		#region IPlatformProvider Members

		/// <summary>
		/// Authenticates the specified account under the specified account.
		/// </summary>
		/// <param name="address">The server address to connect to.</param>
		/// <param name="userName">The login.</param>
		/// <param name="password">The password.</param>
		public void Authenticate(string address, string userName, string password)
		{
			// A manager from an earlier call is released, and the host configuration read through
			// it dropped.
			Dispose();
			hostConfiguration = null;

			// Impersonate reads the saved credentials, so they must stay in step with the manager
			// built from them.
			hyperVManager = new HyperVManager(address, userName, password);

			// Save authentication values
			this.address = address;
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Retrieves the configuration of virtualization platform host.
		/// </summary>
		/// <returns>The object that models the platform host (it represents hypervisor instance).</returns>
		public ManagedEntity GetHostConfiguration()
		{
			ValidateState();
			// Built once per authenticated session and reused; a later Authenticate drops it.
			if (hostConfiguration == null)
			{
				hostConfiguration = new ManagedEntity("hypervhost", hyperVManager.HostId.ToString(),
								hyperVManager.HyperVHost);

				hostConfiguration.Properties["HostConfiguration"] = new HostConfiguration()
				{
					Id = hyperVManager.HostId.ToString(),
					Name = hyperVManager.HyperVHost,
					AvailableSpaceMB = hyperVManager.AvailableSpaceMB,
					OSCaption = hyperVManager.OSCaption,
					TotalPhysicalCores = (int)hyperVManager.GetTotalPhysicalCores(),
					DefaultVMLocation = hyperVManager.GetDefaultVMLocation(),
					DefaultVHDLocation = hyperVManager.GetDefaultVHDLocation(),
					VirtualNetworks = hyperVManager.GetVirtualNetworks()
				};
			}

			return hostConfiguration;
		}

		/// <summary>
		/// Returns default management scope.
		/// </summary>
		/// <returns>Management scope object.</returns>
		public ManagementScope GetManagementScope()
		{
			ValidateState();
			return hyperVManager.Scope;
		}

		/// <summary>
		/// Enumerates management containers.
		/// </summary>
		/// <returns>The collections of virtual machine names</returns>
		public ReadOnlyCollection<ManagedEntity> EnumManagementContainers()
		{
			ValidateState();
			return new ReadOnlyCollection<ManagedEntity>(hyperVManager.GetVMs());
		}

		
		/// <summary>
		/// Finds virtual machine based on its name. Since Hyper-V supports nested 
		/// containers, you probably tend to pass also some management path.
		/// This implementation of the interface ignores the management path.
		/// </summary>
		/// <param name="name">The virtual machine name.</param>
		/// <param name="managementPath">The management path.</param>
		/// <returns>Virtual machine id.</returns>
		public string FindGuest(string managementPath, string name)
		{
			ValidateState();

			if (string.IsNullOrEmpty(name))
				ExceptionPolicy.RaiseException(new ArgumentException("Invalid name", "name"));

			if (!string.IsNullOrEmpty(managementPath))
				Tracer.TraceWarning("HyperVProvider.FindGuest: managementPath will be ignored in this implementation.");

			Tracer.TraceVerbose("HyperVProvider.FindGuest: searching for virtual machine with name '{0}'", name);
			ManagementObject vm = hyperVManager.FindVM(name);
			// Returns the WMI "Name" property, which GetGuestConfiguration takes as the id, not
			// the display name; null when nothing matches.
			return vm == null ? null : (vm["Name"] as string);
		}

		
		/// <summary>
		/// Gets the guest configuration.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public GuestConfiguration GetGuestConfiguration(string id)
		{
			ValidateState();

			if (string.IsNullOrEmpty(id))
				ExceptionPolicy.RaiseException(new ArgumentException("Invalid guest id", "id"));

			Tracer.TraceVerbose("HyperVProvider.GetGuestConfiguration: obtaining configuration for virtual machine with id='{0}'", id);
			return hyperVManager.GetGuestConfiguration(id);
		}

		/// <summary>
		/// Fixes the guest configuration for the purpose of deployment under this provider.
		/// </summary>
		/// <param name="config">The configuration.</param>
		/// <returns><lang cref="bool"/>true if operation succeded</returns>
		public bool FixupGuestConfiguration(GuestConfiguration config)
		{
			if (config == null)
			{
				ExceptionPolicy.RaiseException(new ArgumentNullException("config"));
			}

			// No ValidateState here, so fixup works without a session; only the CPU clamp needs
			// the manager.
			GuestConfig gc = new GuestConfig(this, config);
			return gc.Fixup();
		}

		/// <summary>
		/// Depoys guest with given configuration.
		/// </summary>
		/// <param name="config">The guest configuration.</param>
		/// <returns></returns>
		public bool DeployGuest(GuestConfiguration config)
		{
			ValidateState();
			string guestId;
			bool created = hyperVManager.CreateVM(config, out guestId);
			if (created)
				config.Id = guestId;
			return created;
		}

		/// <summary>
		/// Sets the guest state to power on or shut down etc.
		/// </summary>
		/// <param name="guestId">The guest's id.</param>
		/// <param name="state">The state.</param>
		/// <returns></returns>
		public bool SetGuestState(string guestId, GuestState state)
		{
			ValidateState();
			string resultingGuestId;
			return hyperVManager.ChangeGuestState(guestId, state, out resultingGuestId);
		}

		/// <summary>
		/// Gets the default settings of guest/host.
		/// This is for instance useful to preconfig the virtual machine settings
		/// for specified target platform (such as default location for virtul machine, etc)
		/// </summary>
		/// <returns>Platform default settings.</returns>
		public PlatformDefaults GetDefaultSettings()
		{
			ValidateState();
			return new PlatformDefaults()
			{
				VirtualDiskFormat = DiskFormat.VHD,
				DefaultGuestLocation = hyperVManager.GetDefaultVMLocation(),
				DefaultGuestDiskLocation = hyperVManager.GetDefaultVHDLocation()
			};
		}

		/// <summary>
		/// Impersonates the Windows user using specified credentials.
		/// </summary>
		/// <returns>
		/// The impersonation context.
		/// </returns>
		public ImpersonationContext Impersonate()
		{
			// Returns null without credentials, so callers must treat a null context as running
			// under the current identity; RevertImpersonation accepts null for this.
			if (String.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
			{
				// There are no credentials to impersonate.
				Tracer.TraceVerbose("HyperVProvider.Impersonate: there are no credentials to impersonate.");
				return null;
			}

			ImpersonationContext context = new ImpersonationContext();

			string user = null;
			string domain = null;

			// Break the incomming user name into name/domain parts if that was done beforehand
			int i = userName.LastIndexOf('\\');
			// i > 0 means a separator at position 0 does not split the name. LastIndexOf splits at
			// the last one, e.g. "DOMAIN\\svc" gives domain "DOMAIN", user "svc".
			if (i > 0)
			{
				// domain\user
				domain = userName.Substring(0, i);
				user = userName.Substring(i + 1);
			}
			else
			{
				// user@domain
				i = userName.LastIndexOf('@');
				if (i > 0)
				{
					user = userName.Substring(0, i);
					domain = userName.Substring(i + 1);
				}
				else
				{
					// User name is not broken down into name/domain. Assume 
					// that this is the machine name.
					user = userName;
					// With no separator the host address is the domain, so the account is looked
					// up on the Hyper-V host itself.
					domain = this.address;
				}
			}
            IntPtr logonToken = IntPtr.Zero;
			IntPtr duplicateToken = IntPtr.Zero;

			// Impersonation starts only when both the logon and the token duplicate succeed;
			// otherwise the returned context has no Wic.
			if (NativeMethods.LogonUser(user, domain, password, 9, 0, ref logonToken) != 0)
			{
				if (NativeMethods.DuplicateToken(logonToken, 2, ref duplicateToken) != 0)
				{
					using (WindowsIdentity windowsIdentity = new WindowsIdentity(duplicateToken))
						context.Wic = windowsIdentity.Impersonate();
				}
			}

            // Both handles are stored even on partial failure so RevertImpersonation can close
            // whatever was opened.
            context.AuthenticationToken = logonToken;
            context.DuplicateToken = duplicateToken;

			return context;
		}

		/// <summary>
		/// Reverts the impersonation.
		/// </summary>
		/// <param name="context">The context.</param>
		public void RevertImpersonation(ImpersonationContext context)
		{
			if (context == null)
				return;

			// Undo runs before the handles are closed because the impersonated identity was built
			// from the duplicate token.
			if (context.Wic != null)
			{
				context.Wic.Undo();
				context.Wic = null;
			}

			if (context.AuthenticationToken != IntPtr.Zero)
			{
				NativeMethods.CloseHandle(context.AuthenticationToken);
				context.AuthenticationToken = IntPtr.Zero;
			}

			if (context.DuplicateToken != IntPtr.Zero)
			{
				NativeMethods.CloseHandle(context.DuplicateToken);
				context.DuplicateToken = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Not offered: a Hyper-V guest's disks are read where they are, or from an exported
		/// snapshot (see <see cref="ExportSnapshot"/>).
		/// </summary>
		public bool GetGuestHardDisks(GuestConfiguration config, string localPath, BackgroundWorker worker)
		{
			ExceptionPolicy.RaiseException(new NotSupportedException("Hyper-V guests' disks are read from their paths or from an exported snapshot."));
			return false;
		}

		/// <summary>
		/// A Hyper-V guest's configuration holds nothing to clean up.
		/// </summary>
		public bool CleanupGuestConfiguration(GuestConfiguration config)
		{
			if (config == null)
				ExceptionPolicy.RaiseException(new ArgumentNullException("config"));
			return true;
		}

		/// <summary>
		/// Hyper-V offers no platform property.
		/// </summary>
		public object GetPropertyValue(PlatformProperties property, params object[] parameters)
		{
			ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("property", property, "Hyper-V offers no such property."));
			return null;
		}

		/// <summary>
		/// Disposes the instance of platform provider.
		/// </summary>
		public void Dispose()
		{
			// Clearing the field makes a second Dispose a no-op and makes later calls fail in
			// ValidateState.
			if (hyperVManager != null)
			{
				hyperVManager.Dispose();
				hyperVManager = null;
			}
		}
		#endregion
		
		#region Snapshot Export
		/// <summary>
		/// Export to the path specified the given virtual machine.
		/// The VM name specified is instance name.
		/// </summary>
		/// <param name="vmName">instance name that can be taken 
		/// from <see cref="GetGuestConfiguration"/> 's configuration. 
		/// Management path is not used.
		/// </param>
		/// <param name="exportPath">The export path. Accessible via UNC </param>
		/// <param name="worker"></param>
		/// <returns>
		/// Returns the name of the virtual machine created via export
		/// </returns>
		public string ExportSnapshot(string vmName, string exportPath, BackgroundWorker worker)
		{
			// This scope names no server and passes no options, so it targets the local machine
			// under the current, possibly impersonated, identity rather than the authenticated
			// manager.
			ManagementScope scope = new ManagementScope("root\\virtualization\\v2", null);
			using (ManagementObject targetMachine = Utility.GetTargetComputer(vmName, scope))
			{
				if (targetMachine == null)
				{
					throw new ArgumentException(string.Format("The virtual machine \"{0}\" could not be found.", vmName));
				}

				WmiProvider.CreateSnapshot(targetMachine, worker);
				// Assumes the snapshot just created is the latest one; it is the one exported and
				// then destroyed.
				ManagementObject snapshot = WmiProvider.GetLastVirtualSystemSnapshot(targetMachine);
				WmiProvider.ExportSystemDefinitionSnapshots(targetMachine, snapshot, exportPath, worker);

				// Now that the snapshot is exported we can delete the snapshot
				WmiProvider.DestroySnapshot(snapshot, worker);

				// E.g. exportPath "\\\\srv\\exp" and ElementName "Web01" give
				// "\\\\srv\\exp\\Web01".
				return System.IO.Path.Combine(exportPath, (string)targetMachine["ElementName"]);
			}
		}
        #endregion

		#region Private Methods
		private void ValidateState()
		{
			if (hyperVManager == null)
				ExceptionPolicy.RaiseException(new InvalidOperationException("Provider does not have authenticated session."));
		}
		#endregion

		#region Private class HyperVProvider.GuestConfig
		/// <summary>
		/// Manages the fixup of Guest configuration for the purpose of actual 
		/// deployment under this virtualization platform.
		/// It is to be applied on configuration which must provided by the user 
		/// farther from provider default configuration.
		/// </summary>
		private class GuestConfig
		{
			private readonly HyperVProvider provider;
			private readonly GuestConfiguration config;

			/// <summary>
			/// Prevents a default instance of the <see cref="HyperVProvider.GuestConfig"/> class from being created.
			/// </summary>
			private GuestConfig()
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="GuestConfig"/> class.
			/// </summary>
			/// <param name="provider">The provider.</param>
			/// <param name="config">The configuration.</param>
			public GuestConfig(HyperVProvider provider, GuestConfiguration config)
				: this()
			{
				if (provider == null)
				{
					ExceptionPolicy.RaiseException(new ArgumentNullException("provider"));
				}

				if (config == null)
				{
					ExceptionPolicy.RaiseException(new ArgumentNullException("config"));
				}

				this.provider = provider;
				this.config = config;
			}

			/// <summary>
			/// Fixes the configuration up.
			/// </summary>
			/// <returns></returns>
			public bool Fixup()
			{
				////
				//// Hyper-V 1.0 does not support SCSI hard disks. So we have to move it to emulated IDE
				//// if present and fix the IDE controller settings in other places
				////
				if (config.IDEControllers == null || config.IDEControllers.Length != 2 || !ControllersHaveHardDisk(config.IDEControllers))
				{
					Tracer.TraceInformation("GuestConfig.Fixup: adjusting IDE devices configuration.");
					config.IDEControllers = GetIDEControllers();
				}

				if (config.SCSIControllers == null || config.SCSIControllers.Length == 0)
				{
					Tracer.TraceInformation("GuestConfig.Fixup: adjusting SCSI devices configuration.");
					config.SCSIControllers = GetSCSIControllers();
				}

				// Fix bootable hard disk - note that we can have SCSI as well as IDE controllers here eventually
				// NB: Hyper-V Server fails to start VM if there are conditions why it should not boot - 
				// except bootable disk presence and disk with valid boot recors BTW.
				if (!ControllersHaveHardDisk(this.config.IDEControllers))
				{
					if (!ControllersHaveHardDisk(this.config.SCSIControllers))
					{
						Tracer.TraceInformation("GuestConfig.Fixup: it seems that there is no bootable hard disk in virtual machine configuration.");
						// It seems that this VM shall not be able to boot... no hard disks on controllers
					}
					else
					{
						Tracer.TraceInformation("GuestConfig.Fixup: adjusting bootable hard disk to use IDE interface.");
						// This fails for any VM with any bootable hard disk which is on SCSI
						// If we do not do this, then VM will not start with "no boot device found" - 
						// however it works in "Lagacy" only mode by unknown reason.
						if (!this.FixBootableDisk())
						{
							Tracer.TraceError("GuestConfig.Fixup: failed to configure the bootable IDE disk.");
							return false;
						}
					}
				}

				////
				//// Set the status according to our policies - this ideally shall be taken from original hardware information
				//// itself or from user.
				////

				// Set state for all IDE disks
				foreach (Controller c in this.config.IDEControllers)
				{
					if (c != null && c.Disks != null)
					{
						foreach (DiskDrive dd in c.Disks)
						{
							if (dd != null)
                                dd.Status = DeviceStatus.NotConfigured;
						}
					}
				}

				// Set state for all SCSI disks
				foreach (Controller c in this.config.SCSIControllers)
				{
					if (c != null)
					{
						if (c.Disks != null)
						{
							foreach (DiskDrive d in c.Disks)
							{
								if (d != null)
                                    d.Status = DeviceStatus.NotConfigured;
							}
						}

						c.Status = DeviceStatus.NotConfigured;
					}
				}
                
				////
				//// Device IDs on Hyper-V
				////
				if (this.config.Bios == null)
				{
					Tracer.TraceInformation("GuestConfig.Fixup: fixing BIOS information.");
					this.config.Bios = new BIOS();
				}

				foreach (NetworkAdapter na in this.config.NetworkAdapters)
				{
					if (na != null)
					{
						if (!string.IsNullOrEmpty(na.Address))
						{
							// E.g. "00:15:5D:01:02:03" becomes "00155D010203". Any non-empty
							// address is marked static, with or without colons.
							na.Address = na.Address.Replace(":", "");
							na.IsStaticMacAddress = true;
						}

						// Every adapter is attached to the same switch, config.UseNetwork.
						na.VirtualSwitchName = this.config.UseNetwork;
						na.Status = DeviceStatus.NotConfigured;
					}
				}

				if (provider.hyperVManager != null)
				{
					// Caps processors at the host's physical cores, e.g. 8 requested on a 4-core
					// host gives 4. Skipped when the provider has no session.
					this.config.CPU.LogicalProcessors = Math.Min(this.config.CPU.LogicalProcessors, 
						provider.hyperVManager.GetTotalPhysicalCores());
				}
				// Limit and Weight are overwritten for every guest regardless of incoming values.
				this.config.CPU.Limit = 100000;
				this.config.CPU.Weight = 100;

				return true;
			}

			/// <summary>
			/// Produces two IDE controllers with addresses "0" and "1", and a DVD drive at address
			/// "0" on the second controller. The first stays empty for the boot disk.
			/// </summary>
			private Controller[] GetIDEControllers()
			{                
				// We recreate IDE with two controllers on Hyper-V
				Controller[] ideControllers = new Controller[2]
				{
                    new GuestIDEController() { Address = "0", Status = DeviceStatus.Unknown },
                    new GuestIDEController() { Address = "1", Status = DeviceStatus.Unknown },
				};

                DiskDrive dvdDrive = new GuestDVDDrive()
                {
                    Address = "0",
                    Status = DeviceStatus.NotConfigured
                };

                ideControllers[1].AddDisk(dvdDrive);

                for (int i = 0; i < 2; i++)
                {
                    (ideControllers[i] as GuestIDEController).SetNameForInstance(i);
                }

				return ideControllers;
			}

			/// <summary>
			/// One SCSI controller with no disks.
			/// </summary>
			private static Controller[] GetSCSIControllers()
			{
				return new Controller[1] 
				{ 
					// Leave scsi controller always as not configured - we should not actually have more
					// than one SCSI controller in Hyper-V.
					new GuestSCSIController() { Status = DeviceStatus.NotConfigured }					
				};
			}

			/// <summary>
			/// True when any of the controllers holds a hard disk.
			/// </summary>
			private static bool ControllersHaveHardDisk(Controller[] controllers)
			{
				return controllers != null &&
					controllers.Any(c => c.Disks != null && c.Disks.FirstOrDefault(d => d is GuestHardDiskDrive) != null);
			}

			// It will move the bootable disk to the IDE controller is the device is currently on the SCSI.
			private bool FixBootableDisk()
			{
				if (this.config.SCSIControllers == null || this.config.IDEControllers == null ||
					this.config.IDEControllers.Length == 0)
				{
					return false;
				}

                // Generation 1 moves the first SCSI hard disk found onto IDE controller 0.
                // Returning straight after the move means only one disk moves per call, and the
                // loop never continues over the changed Disks.
                if (this.config.Generation == 1)
                {
                    foreach (Controller c in this.config.SCSIControllers)
                    {
                        if (c.Disks != null && c.Disks.Count > 0)
                        {
                            foreach (DiskDrive d in c.Disks)
                            {
                                if (d is GuestHardDiskDrive)
                                {
                                    c.RemoveDisk(d);

                                    // We should be able to add it anywhere, but we add it to the primary IDE controller
                                    this.config.IDEControllers[0].AddDisk(d);
                                    return true;
                                }
                            }
                        }
                    }
                    // no bootable disk was found at all.. that means that it was already placed on IDE
                    return false;
                }
                else
                {
                    // Gen2: No DVDs on IDE
                    int nUsedIDEControllers = 0;
                    foreach (Controller c in this.config.IDEControllers)
                    {
                        if (c.Disks != null && c.Disks.Count > 0)
                            ++nUsedIDEControllers;
                    }

                    if (nUsedIDEControllers > 0)
                    {
                        int nSCSIControllerId = this.config.SCSIControllers.Length;
                        Controller[] newSCSIControllers = new Controller[nSCSIControllerId + nUsedIDEControllers];

                        for (int i = 0; i < nSCSIControllerId; ++i)
                            newSCSIControllers[i] = this.config.SCSIControllers[i];

                        foreach (Controller c in this.config.IDEControllers)
                        {
                            if (c.Disks != null && c.Disks.Count > 0)
                            {
                                newSCSIControllers[nSCSIControllerId] = new GuestSCSIController()
                                {
                                    Status = DeviceStatus.NotConfigured
                                };

                                // A copy of the list is walked, since RemoveDisk keeps disks marked Existing.
                                foreach (DiskDrive d in c.Disks.ToList())
                                {
                                    c.RemoveDisk(d);
                                    newSCSIControllers[nSCSIControllerId].AddDisk(d);
                                }

                                ++nSCSIControllerId;
                            }
                        }

                        this.config.SCSIControllers = newSCSIControllers;
                    }
                }

				// Generation 2 reports success even when no IDE controller held disks.
				return true;
			}
		}
		#endregion
	}

	/// <summary>
	/// Provides the use of specialized tracer format in messages.
	/// </summary>
	internal static class Tracer
	{
        /// <summary>
        /// Every message from this assembly is logged under this category.
        /// </summary>
        const string loggingCategory = "HyperV"; 

		/// <summary>
		/// Traces at Verbose level.
		/// </summary>
		/// <param name="format">The argument format.</param>
		/// <param name="args">The arguments.</param>
		public static void TraceVerbose(string format, params object[] args)
		{
			// The text always goes through string.Format, even with no args, so literal braces in
			// a message must be doubled.
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), System.Diagnostics.TraceEventType.Verbose);
		}

		/// <summary>
		/// Traces at Information level.
		/// </summary>
		/// <param name="format">The argument format.</param>
		/// <param name="args">The arguments.</param>
		public static void TraceInformation(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), System.Diagnostics.TraceEventType.Information);
		}

		/// <summary>
		/// Traces at Warning level.
		/// </summary>
		/// <param name="format">The argument format.</param>
		/// <param name="args">The arguments.</param>
		public static void TraceWarning(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), System.Diagnostics.TraceEventType.Warning);
		}

		/// <summary>
		/// Traces at Error level.
		/// </summary>
		/// <param name="format">The argument format.</param>
		/// <param name="args">The arguments.</param>
		public static void TraceError(string format, params object[] args)
		{
			TraceMessage(string.Format(CultureInfo.InvariantCulture, format, args), System.Diagnostics.TraceEventType.Error);
		}

		/// <summary>
		/// Traces the message.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="severity">The severity.</param>
		private static void TraceMessage(string message, System.Diagnostics.TraceEventType severity)
		{
            Logger.Write(message, loggingCategory, severity);
		}
	}
}
