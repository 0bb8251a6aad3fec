using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;
using Vim25Api;

namespace LorreTro.Migration.VMware
{
	/// <summary>
	/// Implements IPlatformProvider for a VMware ESX host, as a conversion source: it lists the
	/// host's guests, reads and powers them and copies their disks out.
	/// </summary>
	public sealed class VMwareProvider : IPlatformProvider
	{
		/// <summary>
		/// The setting that holds the format of the host's service URL, {0} being the address.
		/// </summary>
		const string ServiceUrlSetting = "ESX_SDK_URL";

		VimService service;

		#region IPlatformProvider Members

		/// <summary>
		/// Logs in to the ESX host; throws when the host can't be reached or refuses the login.
		/// </summary>
		/// <param name="address">The host address; the service URL is made of it by the format in the
		/// ESX_SDK_URL setting, by default "https://{0}/sdk".</param>
		/// <param name="userName">The login.</param>
		/// <param name="password">The password.</param>
		public void Authenticate(string address, string userName, string password)
		{
			string url = Environment.GetEnvironmentVariable(ServiceUrlSetting);
			var session = new VimService(string.Format(string.IsNullOrEmpty(url) ? "https://{0}/sdk" : url, address));
			session.Login(userName, password);
			service = session;
		}

		/// <summary>
		/// ESX has no WMI, so there is no management scope.
		/// </summary>
		public ManagementScope GetManagementScope()
		{
			return null;
		}

		/// <summary>
		/// Returns the inventory's top objects (a standalone host is the one container), each
		/// holding what sits in it; guests are the children of their host.
		/// </summary>
		public ReadOnlyCollection<ManagedEntity> EnumManagementContainers()
		{
			ValidateState();

			ManagedObjectInfo[] inventory = service.RetrieveInventory();
			Dictionary<string, ManagedEntity> entities = inventory.ToDictionary(item => item.Id, item => new ManagedEntity(item.Type, item.Id, item.Name));
			var top = new List<ManagedEntity>();
			foreach (ManagedObjectInfo item in inventory)
			{
				ManagedEntity entity = entities[item.Id], parent;
				var vm = item as VirtualMachineSummary;
				if (vm != null)
				{
					if (!string.IsNullOrEmpty(vm.GuestId))
						entity.Properties["OperatingSystem"] = vm.GuestId;
					entity.Properties["State"] = VMPowerStatesConverter.ConvertTo(vm.PowerState);
					entity.Properties["hasSnapshots"] = vm.HasSnapshots;
				}

				if (item.Parent != null && entities.TryGetValue(item.Parent, out parent))
				{
					entity.Parent = parent;
					parent.Children.Add(entity);
				}
				else
					top.Add(entity);
			}

			return new ReadOnlyCollection<ManagedEntity>(top);
		}

		/// <summary>
		/// Finds a guest by name; a non-empty path must begin its id, e.g. "[datastore1] web01/".
		/// </summary>
		/// <returns>The guest id, or null when no guest matches.</returns>
		public string FindGuest(string path, string name)
		{
			ValidateState();

			if (string.IsNullOrEmpty(name))
				ExceptionPolicy.RaiseException(new ArgumentException("Invalid name", "name"));

			VirtualMachineSummary vm = service.RetrieveInventory().OfType<VirtualMachineSummary>().FirstOrDefault(v => v.Name == name &&
				(string.IsNullOrEmpty(path) || v.Id.StartsWith(path, StringComparison.OrdinalIgnoreCase)));
			return vm == null ? null : vm.Id;
		}

		/// <summary>
		/// Reads a guest's configuration. IDE devices go on two IDE controllers, as on Hyper-V; every
		/// other bus (SCSI, SATA, NVMe) becomes a SCSI controller.
		/// </summary>
		/// <param name="id">The guest id.</param>
		public GuestConfiguration GetGuestConfiguration(string id)
		{
			ValidateState();

			if (string.IsNullOrEmpty(id))
				ExceptionPolicy.RaiseException(new ArgumentException("Invalid guest id", "id"));

			Tracer.TraceVerbose("VMwareProvider.GetGuestConfiguration: obtaining configuration for virtual machine with id='{0}'", id);
			VirtualMachineConfig vm = service.GetVirtualMachineConfig(id);

			var ideControllers = new List<Controller>();
			for (int i = 0; i < 2; i++)
			{
				var ide = new GuestIDEController() { Address = i.ToString() };
				ide.SetNameForInstance(i);
				ideControllers.Add(ide);
			}

			var scsiControllers = new Dictionary<string, Controller>();
			foreach (VirtualDeviceInfo device in vm.Devices)
			{
				Controller controller;
				if (device.ControllerType == "ide")
					controller = ideControllers[device.BusNumber];
				else if (!scsiControllers.TryGetValue(device.ControllerType + device.BusNumber, out controller))
				{
					controller = new GuestSCSIController() { Address = scsiControllers.Count.ToString() };
					scsiControllers.Add(device.ControllerType + device.BusNumber, controller);
				}

				DiskDrive drive;
				if (device.IsCdrom)
					drive = new GuestDVDDrive();
				else
					drive = new GuestHardDiskDrive() { CapacityInKB = (ulong)device.CapacityInKB, IsPhysicalDisk = device.IsRawDeviceMapping };
				drive.Address = device.UnitNumber.ToString();
				drive.Connection = device.FileName;
				controller.AddDisk(drive);
			}

			var config = new GuestConfiguration(vm.Id);
			config.Name = vm.Name;
			config.State = vm.PowerState == VirtualMachinePowerState.poweredOn ? GuestState.RUN : GuestState.SHUTDOWN;
			config.GuestOperatingSystem = vm.GuestId;
			config.Memory = vm.MemoryMB;
			config.CPU = new CPU(vm.NumCpu, vm.HostCpuCores);
			config.Generation = vm.Firmware == "efi" ? 2 : 1;
			// With the host's automatic startup off, as it is by default, a guest neither starts
			// with the host nor is shut down gracefully.
			config.StartupDelay = 0;
			config.AutomaticStartupAction = StartupAction.None;
			config.AutomaticShutdownAction = ShutdownAction.TurnOff;
			config.IDEControllers = ideControllers.ToArray();
			config.SCSIControllers = scsiControllers.Values.ToArray();
			config.NetworkAdapters = vm.Nics.Select(nic => new NetworkAdapter()
			{
				Name = nic.Label,
				Address = nic.MacAddress,
				IsStaticMacAddress = nic.IsStaticMacAddress,
				VirtualSwitchName = nic.NetworkName
			}).ToArray();
			return config;
		}

		/// <summary>
		/// Returns the host entity with its guests.
		/// </summary>
		public ManagedEntity GetHostConfiguration()
		{
			return EnumManagementContainers()[0];
		}

		/// <summary>
		/// Not supported: there are no platform properties to read from an ESX source.
		/// </summary>
		public object GetPropertyValue(PlatformProperties property, params object[] parameters)
		{
			ExceptionPolicy.RaiseException(new NotSupportedException("VMware provider has no platform properties."));
			return null;
		}

		/// <summary>
		/// Powers the guest off (SHUTDOWN) or on (RUN); a guest already in that state is left as it
		/// is.
		/// </summary>
		/// <returns>false when the host refuses.</returns>
		public bool SetGuestState(string id, GuestState state)
		{
			ValidateState();

			try
			{
				VMPowerStates current = VMPowerStatesConverter.ConvertTo(service.GetVirtualMachineConfig(id).PowerState);
				if (state == GuestState.SHUTDOWN && current != VMPowerStates.PoweredOff)
					service.PowerOffVM_Task(id);
				else if (state == GuestState.RUN && current != VMPowerStates.PoweredOn)
					service.PowerOnVM_Task(id);
				return true;
			}
			catch (Exception error)
			{
				if (ExceptionPolicy.HandleException(error))
					throw;

				Tracer.TraceError("VMwareProvider.SetGuestState: failed to set state {0} of '{1}': {2}", state, id, error.Message);
				return false;
			}
		}

		/// <summary>
		/// ESX keeps guests in flat VMDK disks.
		/// </summary>
		public PlatformDefaults GetDefaultSettings()
		{
			return new PlatformDefaults() { VirtualDiskFormat = DiskFormat.VMDKFlat };
		}

		/// <summary>
		/// There is nothing to impersonate for ESX.
		/// </summary>
		public ImpersonationContext Impersonate()
		{
			return null;
		}

		public void RevertImpersonation(ImpersonationContext context)
		{
		}

		/// <summary>
		/// Copies the files of every hard disk but raw device mappings into localPath; each disk's
		/// Connection becomes its local descriptor and its Value the list of files copied.
		/// </summary>
		/// <returns>false when a copy fails or the worker is cancelled.</returns>
		public bool GetGuestHardDisks(GuestConfiguration config, string localPath, BackgroundWorker worker)
		{
			ValidateState();

			if (config == null)
				ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

			try
			{
				Dictionary<string, string[]> diskFiles = service.GetVirtualMachineConfig(config.Id).Devices
					.Where(d => !d.IsCdrom).ToDictionary(d => d.FileName, d => d.Files);

				foreach (Controller controller in config.IDEControllers.Concat(config.SCSIControllers))
				{
					foreach (DiskDrive disk in controller.Disks)
					{
						if (!(disk is GuestHardDiskDrive) || disk.IsPhysicalDisk || string.IsNullOrEmpty(disk.Connection))
							continue;

						var localFiles = new List<string>();
						foreach (string file in diskFiles[disk.Connection])
						{
							if (worker != null && worker.CancellationPending)
							{
								Tracer.TraceError("Canceled!!!");
								return false;
							}

							string fileName = file.Substring(file.LastIndexOf('/') + 1);
							string localFile = Path.Combine(localPath, fileName);
							Tracer.TraceVerbose("VMwareProvider.GetGuestHardDisks: downloading '{0}' to '{1}'.", file, localFile);
							service.DownloadFile(file, localFile, (copied, size) =>
							{
								if (worker != null)
									worker.ReportProgress((int)(copied * 100 / size), string.Format("Downloading {0}", fileName));
							});
							localFiles.Add(localFile);
						}

						disk.Connection = localPath + "\\" + Path.GetFileName(localFiles[0]);
						disk.Value = localFiles;
					}
				}
				return true;
			}
			catch (Exception error)
			{
				if (ExceptionPolicy.HandleException(error))
					throw;

				Tracer.TraceError("VMwareProvider.GetGuestHardDisks: failed to obtain disks of '{0}': {1}", config.Id, error.Message);
				return false;
			}
		}

		/// <summary>
		/// Drops from the configuration what stays behind on the ESX host: raw device mappings, and
		/// the CD images on its datastores.
		/// </summary>
		public bool CleanupGuestConfiguration(GuestConfiguration config)
		{
			if (config == null)
				ExceptionPolicy.RaiseException(new ArgumentNullException("config"));

			foreach (Controller controller in config.IDEControllers.Concat(config.SCSIControllers))
			{
				foreach (DiskDrive drive in controller.Disks.ToList())
				{
					if (drive.IsPhysicalDisk)
						controller.RemoveDisk(drive);
					else if (drive is GuestDVDDrive)
						drive.Connection = null;
				}
			}
			return true;
		}

		/// <summary>
		/// Not supported: ESX is a conversion source only.
		/// </summary>
		public bool FixupGuestConfiguration(GuestConfiguration config)
		{
			ExceptionPolicy.RaiseException(new NotSupportedException("VMware provider can't be a conversion target."));
			return false;
		}

		/// <summary>
		/// Not supported: ESX is a conversion source only.
		/// </summary>
		public bool DeployGuest(GuestConfiguration config)
		{
			ExceptionPolicy.RaiseException(new NotSupportedException("VMware provider can't be a conversion target."));
			return false;
		}

		/// <summary>
		/// Logs out; later calls fail in ValidateState.
		/// </summary>
		public void Dispose()
		{
			if (service != null)
			{
				service.Logout();
				service = null;
			}
		}
		#endregion

		#region Private Methods
		private void ValidateState()
		{
			if (service == null)
				ExceptionPolicy.RaiseException(new InvalidOperationException("Provider does not have authenticated session."));
		}
		#endregion
	}
}
