/*
 * Reads Hyper-V host facts and virtual machine settings through WMI, and defines new virtual
 * machines there. The constructor connects two scopes with the same options: scope on the
 * virtualization namespace for the Msvm_ classes, and hostScope on cimv2 for the Win32_ classes.
 * Every later query goes through Utility against one of the two. Reading a machine walks from
 * Msvm_ComputerSystem to its current settings and their component resources, sorts each by
 * ResourceSubType and links drives, media and connections through their Parent paths. Creating one
 * runs the other way: DefineSystem, then ModifyResourceSettings for memory and processor, then one
 * AddResourceSettings call per controller, drive, disk file, adapter and connection, each using
 * the path the call before returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;

namespace LorreTro.Migration.HyperV.WmiTools
{
	/// <summary>
	/// A session to a Hyper-V host through WMI: its virtual machines, switches and defaults in
	/// root\virtualization\v2, and its disks, OS and processors in root\cimv2.
	/// </summary>
	internal sealed class HyperVManager : IDisposable
	{
		/// <summary>
		/// ResourceSubType strings matched when reading and written when creating, so a machine
		/// created here reads back under the same cases.
		/// </summary>
		const string memoryType = "Microsoft:Hyper-V:Memory";
		const string processorType = "Microsoft:Hyper-V:Processor";
		const string ideControllerType = "Microsoft:Hyper-V:Emulated IDE Controller";
		const string scsiControllerType = "Microsoft:Hyper-V:Synthetic SCSI Controller";
		const string hardDiskType = "Microsoft:Hyper-V:Synthetic Disk Drive";
		const string dvdDriveType = "Microsoft:Hyper-V:Synthetic DVD Drive";
		const string vhdType = "Microsoft:Hyper-V:Virtual Hard Disk";
		const string nicType = "Microsoft:Hyper-V:Synthetic Ethernet Port";
		const string nicConnectionType = "Microsoft:Hyper-V:Ethernet Connection";
		/// <summary>
		/// CreateVM appends "1" or "2" to this for VirtualSystemSubType; GetGuestConfiguration
		/// recovers the generation from the last character.
		/// </summary>
		const string subTypePrefix = "Microsoft:Hyper-V:SubType:";

		/// <summary>
		/// Virtualization namespace, used by every Msvm_ query, by GetVM and for all new instances.
		/// </summary>
		readonly ManagementScope scope;
		/// <summary>
		/// cimv2 namespace, used only for the disk, operating system and processor queries.
		/// </summary>
		readonly ManagementScope hostScope;

		/// <summary>
		/// Connects to the host, with the credentials when a user name is given. Throws when the
		/// host can't be reached, and UnauthorizedAccessException when access is denied.
		/// </summary>
		public HyperVManager(string address, string userName, string password)
		{
			// PacketPrivacy asks for signed and encrypted traffic; Impersonate lets the provider
			// act with the caller's identity.
			ConnectionOptions options = new ConnectionOptions();
			options.Authentication = AuthenticationLevel.PacketPrivacy;
			options.Impersonation = ImpersonationLevel.Impersonate;
			options.EnablePrivileges = true;
			// Without a user name the connection uses the identity of the running process, and the
			// password is not set.
			if (!string.IsNullOrEmpty(userName))
			{
				options.Username = userName;
				options.Password = password;
			}

			// Connect runs here, so an unreachable host fails in the constructor rather than on
			// the first query.
			scope = new ManagementScope(@"\\" + address + @"\root\virtualization\v2", options);
			scope.Connect();
			hostScope = new ManagementScope(@"\\" + address + @"\root\cimv2", options);
			hostScope.Connect();
		}

		/// <summary>
		/// The host's WMI Name.
		/// </summary>
		public string HostId
		{
			// Host runs a fresh query on every access; nothing is cached.
			get { return (string)Host["Name"]; }
		}

		public string HyperVHost
		{
			get { return (string)Host["ElementName"]; }
		}

		/// <summary>
		/// Free space of the host's fixed disks together.
		/// </summary>
		public ulong AvailableSpaceMB
		{
			get
			{
				// Adds FreeSpace bytes over every local fixed disk (DriveType 3) and divides once:
				// 3221225472 + 1610612736 bytes gives 4608 MB, and integer division drops any
				// remainder.
				ulong free = 0;
				foreach (ManagementObject disk in Utility.Query(hostScope, "SELECT * FROM Win32_LogicalDisk WHERE DriveType=3"))
					free += Utils.GetPropertyValue<ulong>(disk, "FreeSpace");
				return free / (1024 * 1024);
			}
		}

		public string OSCaption
		{
			// First throws when the query returns no instance.
			get { return (string)Utility.Query(hostScope, "SELECT * FROM Win32_OperatingSystem").First()["Caption"]; }
		}

		public ManagementScope Scope
		{
			get { return scope; }
		}

		public uint GetTotalPhysicalCores()
		{
			uint cores = 0;
			// Adds NumberOfCores over all sockets, so two 8-core sockets give 16; hyper-threaded
			// logical processors are not counted.
			foreach (ManagementObject processor in Utility.Query(hostScope, "SELECT * FROM Win32_Processor"))
				cores += Utils.GetPropertyValue<uint>(processor, "NumberOfCores");
			return cores;
		}

		public string GetDefaultVMLocation()
		{
			// Both default paths come from the service settings instance, queried again on each
			// call.
			return (string)ServiceSettings["DefaultExternalDataRoot"];
		}

		public string GetDefaultVHDLocation()
		{
			return (string)ServiceSettings["DefaultVirtualHardDiskPath"];
		}

		/// <summary>
		/// The host's virtual switches: External when a port binds one to a physical adapter,
		/// Internal when only to the host, no binding (private) otherwise.
		/// </summary>
		public VirtualNetwork[] GetVirtualNetworks()
		{
			List<VirtualNetwork> networks = new List<VirtualNetwork>();
			foreach (ManagementObject virtualSwitch in Utility.Query(scope, "SELECT * FROM Msvm_VirtualEthernetSwitch"))
			{
				// Null until a bound port is found. External overrides Internal whatever the port
				// order, while Internal is set only when nothing is set yet, so a switch with both
				// kinds of port reports External.
				VPortConnectionType? connectionType = null;
				foreach (ManagementObject settings in Utility.Related(virtualSwitch, "Msvm_VirtualEthernetSwitchSettingData", null))
				{
					foreach (ManagementObject port in Utility.Related(settings, "Msvm_EthernetPortAllocationSettingData", null))
					{
						string[] hostResource = port["HostResource"] as string[];
						// The class of the first HostResource path names what the port binds to; a
						// null or empty array gives null, which matches neither case.
						string boundTo = hostResource == null || hostResource.Length == 0 ? null : new ManagementPath(hostResource[0]).ClassName;
						if (boundTo == "Msvm_ExternalEthernetPort")
							connectionType = VPortConnectionType.External;
						else if (boundTo == "Msvm_ComputerSystem" && connectionType == null)
							connectionType = VPortConnectionType.Internal;
					}
				}
				// No binding info is passed when no port bound the switch, which marks it private.
				networks.Add(new VirtualNetwork((string)virtualSwitch["ElementName"],
					connectionType == null ? null : new VirtualNetwork.VirtualNetworkBindingInfo(connectionType.Value)));
			}
			return networks.ToArray();
		}

		/// <summary>
		/// The host's virtual machines: Id = WMI Name, Name = ElementName.
		/// </summary>
		public IList<ManagedEntity> GetVMs()
		{
			// The Caption filter drops the host, which is also an Msvm_ComputerSystem.
			return Utility.Query(scope, "SELECT * FROM Msvm_ComputerSystem WHERE Caption='Virtual Machine'")
				.Select(vm => new ManagedEntity("virtualmachine", (string)vm["Name"], (string)vm["ElementName"])).ToList();
		}

		/// <summary>
		/// The first virtual machine with this display name; null when there is none.
		/// </summary>
		public ManagementObject FindVM(string name)
		{
			// ElementName is not unique, so only the first match comes back.
			return Utility.Query(scope, "SELECT * FROM Msvm_ComputerSystem WHERE Caption='Virtual Machine' AND ElementName='" +
				Utility.Escape(name) + "'").FirstOrDefault();
		}

		/// <summary>
		/// Reads a virtual machine's settings: state, memory, processors, actions, generation,
		/// location, controllers with their drives (Connection = disk file) and network adapters.
		/// </summary>
		public GuestConfiguration GetGuestConfiguration(string id)
		{
			ManagementObject vm = GetVM(id);
			// Msvm_SettingsDefineState leads to the machine's current settings rather than its
			// snapshots; First throws when none exist.
			ManagementObject settings = Utility.Related(vm, "Msvm_VirtualSystemSettingData", "Msvm_SettingsDefineState").First();
			// All component resources, of any class; the list is reused for every Children lookup
			// below.
			List<ManagementObject> resources = Utility.Related(settings, null, "Msvm_VirtualSystemSettingDataComponent");

			GuestConfiguration config = new GuestConfiguration(id);
			config.Name = (string)settings["ElementName"];
			config.State = Utils.GetPropertyValue<GuestState>(vm, "EnabledState");
			// A subtype ending in "2" gives generation 2; any other subtype gives 1.
			config.Generation = ((string)settings["VirtualSystemSubType"]).EndsWith("2", StringComparison.Ordinal) ? 2 : 1;
			config.Location = (string)settings["ConfigurationDataRoot"];
			// Hyper-V numbers the actions from 2 in the wizard's order.
			config.AutomaticStartupAction = (StartupAction)(Utils.GetPropertyValue<int>(settings, "AutomaticStartupAction") - 2);
			// Shutdown uses the same offset of 2, so a Hyper-V value of 3 becomes action 1.
			config.AutomaticShutdownAction = (ShutdownAction)(Utils.GetPropertyValue<int>(settings, "AutomaticShutdownAction") - 2);
			// The delay is a DMTF interval; the cast to long drops fractions of a second.
			config.StartupDelay = (long)ManagementDateTimeConverter.ToTimeSpan((string)settings["AutomaticStartupActionDelay"]).TotalSeconds;

			List<Controller> ideControllers = new List<Controller>();
			List<Controller> scsiControllers = new List<Controller>();
			List<NetworkAdapter> adapters = new List<NetworkAdapter>();
			foreach (ManagementObject resource in resources)
			{
				// Resources with any other subtype are skipped.
				switch ((string)resource["ResourceSubType"])
				{
					case memoryType:
						config.Memory = Utils.GetPropertyValue<long>(resource, "VirtualQuantity");
						break;
					case processorType:
						// The host core count passed here costs a cimv2 query for each processor
						// resource read.
						config.CPU = new CPU(Utils.GetPropertyValue<long>(resource, "VirtualQuantity"), GetTotalPhysicalCores())
						{
							Limit = Utils.GetPropertyValue<long>(resource, "Limit"),
							Weight = Utils.GetPropertyValue<int>(resource, "Weight"),
							Reservation = Utils.GetPropertyValue<long>(resource, "Reservation")
						};
						break;
					case ideControllerType:
						ideControllers.Add(ReadController(new GuestIDEController(), resource, resources));
						break;
					case scsiControllerType:
						scsiControllers.Add(ReadController(new GuestSCSIController(), resource, resources));
						break;
					case nicType:
						// An adapter's connection is a child resource whose Parent is the port;
						// its HostResource holds the path of the switch.
						ManagementObject connection = Children(resource, resources).FirstOrDefault(r => (string)r["ResourceSubType"] == nicConnectionType);
						string[] switchPath = connection == null ? null : connection["HostResource"] as string[];
						// The switch name is read by opening that path, one extra WMI read per
						// connected adapter; with no connection the name stays null.
						adapters.Add(new NetworkAdapter()
						{
							Name = (string)resource["ElementName"],
							Address = resource["Address"] as string,
							IsStaticMacAddress = (bool)resource["StaticMacAddress"],
							VirtualSwitchName = switchPath == null || switchPath.Length == 0 ? null :
								(string)new ManagementObject(scope, new ManagementPath(switchPath[0]), null)["ElementName"]
						});
						break;
				}
			}
			// IDE controllers are sorted by Address because CreateVM pairs them in order with the
			// host's IDE controllers, also sorted by Address; SCSI controllers keep their query
			// order.
			config.IDEControllers = ideControllers.OrderBy(c => c.Address).ToArray();
			config.SCSIControllers = scsiControllers.ToArray();
			config.NetworkAdapters = adapters.ToArray();
			return config;
		}

		/// <summary>
		/// Defines a virtual machine from a configuration fixed up for Hyper-V: settings, memory,
		/// processors, controllers with the disks at their Connection paths and empty DVD drives
		/// (generation 2 puts IDE drives on SCSI controllers), and network adapters on the switch
		/// named by VirtualSwitchName. False when the host refuses.
		/// </summary>
		public bool CreateVM(GuestConfiguration config, out string id)
		{
			// Stays null if DefineSystem fails.
			id = null;
			try
			{
				ManagementObject service = Utility.GetService(scope, "Msvm_VirtualSystemManagementService");
				// Filled here and passed as embedded text from GetText in the CimDtd20 format, the
				// form the service methods take.
				ManagementObject settings = Utility.NewInstance(scope, "Msvm_VirtualSystemSettingData");
				settings["ElementName"] = config.Name;
				settings["VirtualSystemSubType"] = subTypePrefix + (config.Generation == 2 ? "2" : "1");
				settings["ConfigurationDataRoot"] = config.Location;
				// Snapshot data is kept in the same folder as the configuration.
				settings["SnapshotDataRoot"] = config.Location;
				// Adds back the offset of 2 that GetGuestConfiguration subtracts.
				settings["AutomaticStartupAction"] = (ushort)(config.AutomaticStartupAction + 2);
				settings["AutomaticStartupActionDelay"] = ManagementDateTimeConverter.ToDmtfTimeInterval(TimeSpan.FromSeconds(config.StartupDelay));
				settings["AutomaticShutdownAction"] = (ushort)(config.AutomaticShutdownAction + 2);
				ManagementBaseObject defined = Utility.Invoke(service, "DefineSystem", "SystemSettings", settings.GetText(TextFormat.CimDtd20));

				// ResultingSystem is the path of the new computer system; its Name becomes the id
				// the other methods take.
				ManagementObject vm = new ManagementObject(scope, new ManagementPath((string)defined["ResultingSystem"]), null);
				id = (string)vm["Name"];
				// The settings are read again so the memory and processor resources the new
				// machine already has can be changed in place rather than added.
				ManagementObject vmSettings = Utility.Related(vm, "Msvm_VirtualSystemSettingData", "Msvm_SettingsDefineState").First();
				List<ManagementObject> resources = Utility.Related(vmSettings, null, "Msvm_VirtualSystemSettingDataComponent");

				ManagementObject memory = resources.First(r => (string)r["ResourceSubType"] == memoryType);
				memory["VirtualQuantity"] = (ulong)config.Memory;
				ManagementObject processor = resources.First(r => (string)r["ResourceSubType"] == processorType);
				processor["VirtualQuantity"] = (ulong)config.CPU.LogicalProcessors;
				processor["Limit"] = (ulong)config.CPU.Limit;
				processor["Weight"] = (uint)config.CPU.Weight;
				processor["Reservation"] = (ulong)config.CPU.Reservation;
				// Memory and processor are changed together in a single call.
				Utility.Invoke(service, "ModifyResourceSettings", "ResourceSettings",
					new string[] { memory.GetText(TextFormat.CimDtd20), processor.GetText(TextFormat.CimDtd20) });

				// For generation 1, the host's own IDE controllers are handed out in Address order
				// to the configured IDE controllers; if there are more configured controllers than
				// host ones, Dequeue throws and CreateVM returns false.
				Queue<ManagementObject> ideControllers = new Queue<ManagementObject>(resources
					.Where(r => (string)r["ResourceSubType"] == ideControllerType).OrderBy(r => (string)r["Address"]));
				// A null controller list counts as empty; IDE controllers come before SCSI.
				foreach (Controller controller in (config.IDEControllers ?? new Controller[0]).Concat(config.SCSIControllers ?? new Controller[0]))
				{
					string controllerPath;
					if (controller is GuestIDEController && config.Generation != 2)
					{
						controllerPath = ideControllers.Dequeue().Path.Path;
					}
					else
					{
						// Generation 2 has no IDE, so an IDE controller with drives becomes a new
						// SCSI controller and an empty one is dropped.
						if (controller is GuestIDEController && controller.Disks.Count == 0)
							continue;
						ManagementObject scsi = Utility.NewInstance(scope, "Msvm_ResourceAllocationSettingData");
						scsi["ResourceType"] = (ushort)ResourceType.ParallelSCSIHBA;
						scsi["ResourceSubType"] = scsiControllerType;
						scsi["ElementName"] = controller.Name;
						controllerPath = AddResource(service, vmSettings, scsi);
					}

					// Drives are numbered from 0 in list order, and a hard disk that AddDrive
					// leaves out still uses its number, so disks [A, no file, B] land at addresses
					// 0 and 2.
					int address = 0;
					foreach (DiskDrive disk in controller.Disks)
						AddDrive(service, vmSettings, controllerPath, address++, disk);
				}

				foreach (NetworkAdapter adapter in config.NetworkAdapters ?? new NetworkAdapter[0])
				{
					// Null entries in the adapter list are skipped.
					if (adapter != null)
						AddNetworkAdapter(service, vmSettings, adapter);
				}
				return true;
			}
			catch (Exception x)
			{
				// A true result from HandleException rethrows; otherwise the failure is traced and
				// false returned, and id can already be set if the machine was defined before the
				// failing step.
				if (ExceptionPolicy.HandleException(x))
					throw;
				Tracer.TraceError("HyperVManager.CreateVM: failed to create virtual machine '{0}': {1}", config.Name, x.Message);
			}
			return false;
		}

		/// <summary>
		/// Turns the virtual machine on (RUN) or off (SHUTDOWN); false when the host refuses, e.g.
		/// when it is already in that state. The id stays the same.
		/// </summary>
		public bool ChangeGuestState(string id, GuestState state, out string newId)
		{
			// The id never changes, so newId is always the id passed in.
			newId = id;
			ManagementObject vm = GetVM(id);
			try
			{
				// The requested state is sent as its ushort value; Invoke throws on an error
				// result, which the catch below handles.
				Utility.Invoke(vm, "RequestStateChange", "RequestedState", (ushort)state);
				return true;
			}
			catch (Exception x)
			{
				if (ExceptionPolicy.HandleException(x))
					throw;
				Tracer.TraceError("HyperVManager.ChangeGuestState: failed to set '{0}' to {1}: {2}", id, state, x.Message);
			}
			return false;
		}

		/// <summary>
		/// WMI connections hold nothing to release.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// The host is the Msvm_ComputerSystem whose Caption marks the hosting system; First throws
		/// when it is missing.
		/// </summary>
		ManagementObject Host
		{
			get { return Utility.Query(scope, "SELECT * FROM Msvm_ComputerSystem WHERE Caption='Hosting Computer System'").First(); }
		}

		ManagementObject ServiceSettings
		{
			get { return Utility.Query(scope, "SELECT * FROM Msvm_VirtualSystemManagementServiceSettingData").First(); }
		}

		ManagementObject GetVM(string id)
		{
			// Matches on Name, the id, unlike FindVM, which matches on the display name.
			ManagementObject vm = Utility.GetTargetComputer(id, scope);
			if (vm == null)
				ExceptionPolicy.RaiseException(new ArgumentException(string.Format("The virtual machine '{0}' could not be found.", id), "id"));
			return vm;
		}

		/// <summary>
		/// The resources whose Parent is this one.
		/// </summary>
		static IEnumerable<ManagementObject> Children(ManagementObject parent, List<ManagementObject> resources)
		{
			// Parent holds a full object path and is compared with the parent's path ignoring
			// case; a resource without Parent gives null and never matches.
			return resources.Where(r => string.Equals(r["Parent"] as string, parent.Path.Path, StringComparison.OrdinalIgnoreCase));
		}

		static Controller ReadController(Controller controller, ManagementObject resource, List<ManagementObject> resources)
		{
			controller.Address = resource["Address"] as string;
			controller.InstanceId = (string)resource["InstanceID"];
			// A null ElementName keeps the name the new controller object already has.
			controller.Name = (string)resource["ElementName"] ?? controller.Name;
			// AddressOnParent is compared as text, so "10" sorts before "2".
			foreach (ManagementObject drive in Children(resource, resources).OrderBy(r => (string)r["AddressOnParent"]))
			{
				string driveType = (string)drive["ResourceSubType"];
				// Only hard disk and DVD drive children become disks; any other child is skipped.
				if (driveType != hardDiskType && driveType != dvdDriveType)
					continue;
				DiskDrive disk = driveType == hardDiskType ? (DiskDrive)new GuestHardDiskDrive() : new GuestDVDDrive();
				disk.Address = (string)drive["AddressOnParent"];
				disk.InstanceId = (string)drive["InstanceID"];
				// The drive's first child is its media, and the first HostResource entry is the
				// file; an empty DVD drive leaves Connection and ExtentInstanceId unset.
				ManagementObject media = Children(drive, resources).FirstOrDefault();
				string[] file = media == null ? null : media["HostResource"] as string[];
				if (file != null && file.Length > 0)
				{
					disk.Connection = file[0];
					disk.ExtentInstanceId = (string)media["InstanceID"];
				}
				controller.AddDisk(disk);
			}
			return controller;
		}

		/// <summary>
		/// Adds a drive at an address of the controller; a hard disk gets its Connection file,
		/// a DVD drive stays empty. Hard disks without a file and physical disks are left out.
		/// </summary>
		void AddDrive(ManagementObject service, ManagementObject vmSettings, string controllerPath, int address, DiskDrive disk)
		{
			bool hardDisk = disk is GuestHardDiskDrive;
			// A physical disk, or a hard disk with no file path, is traced and dropped rather than
			// failing the whole creation.
			if (hardDisk && (disk.IsPhysicalDisk || string.IsNullOrEmpty(disk.Connection)))
			{
				Tracer.TraceWarning("HyperVManager.CreateVM: hard disk '{0}' has no virtual disk file and is left out.", disk.Connection);
				return;
			}

			ManagementObject drive = Utility.NewInstance(scope, "Msvm_ResourceAllocationSettingData");
			drive["ResourceType"] = (ushort)disk.ResourceType;
			drive["ResourceSubType"] = hardDisk ? hardDiskType : dvdDriveType;
			drive["Parent"] = controllerPath;
			// The address is written with the invariant culture, as a plain integer string.
			drive["AddressOnParent"] = address.ToString(CultureInfo.InvariantCulture);
			string drivePath = AddResource(service, vmSettings, drive);
			// DVD drives get no media resource, so they are created empty.
			if (!hardDisk)
				return;

			ManagementObject media = Utility.NewInstance(scope, "Msvm_StorageAllocationSettingData");
			// ResourceType 31: a logical disk.
			media["ResourceType"] = (ushort)31;
			media["ResourceSubType"] = vhdType;
			media["Parent"] = drivePath;
			media["HostResource"] = new string[] { disk.Connection };
			AddResource(service, vmSettings, media);
		}

		/// <summary>
		/// Adds a synthetic adapter (static MAC when set so) and connects it to its switch; with no
		/// such switch on the host it stays unconnected.
		/// </summary>
		void AddNetworkAdapter(ManagementObject service, ManagementObject vmSettings, NetworkAdapter adapter)
		{
			ManagementObject port = Utility.NewInstance(scope, "Msvm_SyntheticEthernetPortSettingData");
			port["ResourceType"] = (ushort)ResourceType.EthernetAdapter;
			port["ResourceSubType"] = nicType;
			// An adapter without a name gets a default name.
			port["ElementName"] = adapter.Name ?? "Network Adapter";
			port["StaticMacAddress"] = adapter.IsStaticMacAddress;
			// A MAC address is sent only when the adapter is marked static.
			port["Address"] = adapter.IsStaticMacAddress ? adapter.Address : null;
			string portPath = AddResource(service, vmSettings, port);

			// The switch is looked up by name when the machine is created; an empty name skips the
			// query.
			ManagementObject virtualSwitch = string.IsNullOrEmpty(adapter.VirtualSwitchName) ? null :
				Utility.Query(scope, "SELECT * FROM Msvm_VirtualEthernetSwitch WHERE ElementName='" + Utility.Escape(adapter.VirtualSwitchName) + "'").FirstOrDefault();
			// The port stays on the machine without a connection, and creation carries on.
			if (virtualSwitch == null)
			{
				Tracer.TraceWarning("HyperVManager.CreateVM: no virtual switch '{0}'; the network adapter is not connected.", adapter.VirtualSwitchName);
				return;
			}

			ManagementObject connection = Utility.NewInstance(scope, "Msvm_EthernetPortAllocationSettingData");
			// ResourceType 33: an Ethernet connection.
			connection["ResourceType"] = (ushort)33;
			connection["ResourceSubType"] = nicConnectionType;
			connection["Parent"] = portPath;
			// HostResource gets the switch path, the same property GetVirtualNetworks reads to
			// classify switches.
			connection["HostResource"] = new string[] { virtualSwitch.Path.Path };
			AddResource(service, vmSettings, connection);
		}

		/// <summary>
		/// Adds a resource to the virtual machine's settings and returns its path.
		/// </summary>
		static string AddResource(ManagementObject service, ManagementObject vmSettings, ManagementObject resource)
		{
			ManagementBaseObject added = Utility.Invoke(service, "AddResourceSettings", "AffectedConfiguration", vmSettings.Path.Path,
				"ResourceSettings", new string[] { resource.GetText(TextFormat.CimDtd20) });
			// Each call adds one resource, so the first result is its path, which the caller uses
			// as Parent for the next level.
			return ((string[])added["ResultingResourceSettings"])[0];
		}
	}
}
