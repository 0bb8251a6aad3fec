// Stand-in for a Hyper-V host's WMI namespace root\virtualization\v2, kept plain: the host's state
// lives in a folder on this machine (HYPERV_STANDIN_ROOT, default <temp>/HyperVStandIn): one CIM-XML
// file per VM under Config (its computer system, settings and resources, snapshots included) and
// the virtual switches in switches.txt ("External|Internal|Private <name>" a line; made from this
// machine's network interfaces when missing). When HYPERV_STANDIN_USER is set, connections must
// carry that user and HYPERV_STANDIN_PASSWORD. Paths are this machine's, written Windows-style
// without a drive letter (\tmp\x), which MONO_IOMAP=all resolves. Methods run synchronously
// (ReturnValue 0) or fail with the Hyper-V error numbers.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using DiscUtils.Streams;
using DiscUtils.Vhd;

namespace System.Management
{
	internal sealed class HyperVHost : WmiNamespace
	{
		const string realized = "Microsoft:Hyper-V:System:Realized";
		const string snapshotType = "Microsoft:Hyper-V:Snapshot:Realized";
		const string vhdType = "Microsoft:Hyper-V:Virtual Hard Disk";
		const uint completed = 0, failed = 32768, accessDenied = 32769, notSupported = 32770, invalidParameter = 32773, invalidState = 32775;

		readonly string root;

		HyperVHost(string root)
			: base(@"root\virtualization\v2")
		{
			this.root = root;
		}

		public static HyperVHost Open(ConnectionOptions options)
		{
			string user = Environment.GetEnvironmentVariable("HYPERV_STANDIN_USER");
			if (!string.IsNullOrEmpty(user) && (options == null || options.Username != user ||
				(options.Password ?? string.Empty) != (Environment.GetEnvironmentVariable("HYPERV_STANDIN_PASSWORD") ?? string.Empty)))
				throw new UnauthorizedAccessException("Access is denied. (Exception from HRESULT: 0x80070005 (E_ACCESSDENIED))");
			string root = Environment.GetEnvironmentVariable("HYPERV_STANDIN_ROOT");
			root = Path.GetFullPath(string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "HyperVStandIn") : Local(root));
			Directory.CreateDirectory(Path.Combine(root, "Config"));
			return new HyperVHost(root);
		}

		public override string KeyOf(string className)
		{
			return Same(className, "Msvm_ComputerSystem") || Same(className, "Msvm_VirtualEthernetSwitch") ||
				className.EndsWith("Service", StringComparison.OrdinalIgnoreCase) ? "Name" : "InstanceID";
		}

		public override IEnumerable<ManagementBaseObject> Instances(string className)
		{
			return this.All().Where(o => Same(o.ClassName, className));
		}

		/// <summary>
		/// A VM or switch defines its settings (a VM's snapshots too); settings hold the resources
		/// whose InstanceID extends theirs.
		/// </summary>
		public override IEnumerable<Link> Links(ManagementBaseObject source)
		{
			string name = Text(source, "Name"), id = Text(source, "InstanceID");
			foreach (ManagementBaseObject data in this.All())
			{
				if (name.Length > 0 && Same(Text(data, "VirtualSystemIdentifier"), name))
					yield return new Link(Same(Text(data, "VirtualSystemType"), snapshotType) ? "Msvm_SnapshotOfVirtualSystem" : "Msvm_SettingsDefineState", data, null, null);
				else if (id.Length > 0 && Text(data, "InstanceID").StartsWith(id + @"\", StringComparison.OrdinalIgnoreCase))
					yield return new Link("Msvm_VirtualSystemSettingDataComponent", data, null, null);
			}
		}

		public override ManagementBaseObject Invoke(ManagementObject target, string method, ManagementBaseObject args)
		{
			try
			{
				switch (target.ClassName + "." + method)
				{
					case "Msvm_VirtualSystemManagementService.DefineSystem":
						return this.DefineSystem(args);
					case "Msvm_VirtualSystemManagementService.AddResourceSettings":
						return this.AddResourceSettings(args);
					case "Msvm_VirtualSystemManagementService.ModifyResourceSettings":
						return this.ModifyResourceSettings(args);
					case "Msvm_VirtualSystemManagementService.ExportSystemDefinition":
						return this.ExportSystemDefinition(args);
					case "Msvm_ComputerSystem.RequestStateChange":
						return this.RequestStateChange(target, args);
					case "Msvm_VirtualSystemSnapshotService.CreateSnapshot":
						return this.CreateSnapshot(args);
					case "Msvm_VirtualSystemSnapshotService.DestroySnapshot":
						return this.DestroySnapshot(args);
					case "Msvm_ImageManagementService.CreateVirtualHardDisk":
						return CreateVirtualHardDisk(args);
				}
			}
			catch (IOException)
			{
				return Result(failed);
			}
			catch (UnauthorizedAccessException)
			{
				return Result(accessDenied);
			}
			return base.Invoke(target, method, args);
		}

		/// <summary>
		/// A new VM, off, from its settings, with default memory and processor (and two IDE
		/// controllers for generation 1); its folder is made.
		/// </summary>
		ManagementBaseObject DefineSystem(ManagementBaseObject args)
		{
			ManagementBaseObject settings = CimXml.Read((string)args["SystemSettings"]);
			string id = NewId(), dataRoot = Text(settings, "ConfigurationDataRoot");
			if (dataRoot.Length == 0)
				dataRoot = Windows(Path.Combine(this.root, "Virtual Machines"));
			if (!Path.IsPathRooted(Local(dataRoot)))
				return Result(invalidParameter);
			Directory.CreateDirectory(Local(dataRoot));
			if (Text(settings, "VirtualSystemSubType").Length == 0)
				settings.Values["VirtualSystemSubType"] = "Microsoft:Hyper-V:SubType:1";
			settings.Values["InstanceID"] = "Microsoft:" + id;
			settings.Values["VirtualSystemIdentifier"] = id;
			settings.Values["VirtualSystemType"] = realized;
			settings.Values["ConfigurationDataRoot"] = dataRoot;
			settings.Values["CreationTime"] = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now);
			List<ManagementBaseObject> vm = new List<ManagementBaseObject>
			{
				Make("Msvm_ComputerSystem", "Name", id, "ElementName", Text(settings, "ElementName"), "Caption", "Virtual Machine", "EnabledState", (ushort)3),
				settings,
				Make("Msvm_MemorySettingData", "InstanceID", Component(settings), "ResourceType", (ushort)4,
					"ResourceSubType", "Microsoft:Hyper-V:Memory", "VirtualQuantity", 1024UL, "AllocationUnits", "byte * 2^20"),
				Make("Msvm_ProcessorSettingData", "InstanceID", Component(settings), "ResourceType", (ushort)3,
					"ResourceSubType", "Microsoft:Hyper-V:Processor", "VirtualQuantity", 1UL, "Reservation", 0UL, "Limit", 100000UL, "Weight", 100u)
			};
			for (int i = 0; Text(settings, "VirtualSystemSubType").EndsWith("1", StringComparison.Ordinal) && i < 2; i++)
			{
				vm.Add(Make("Msvm_ResourceAllocationSettingData", "InstanceID", Component(settings), "ResourceType", (ushort)5,
					"ResourceSubType", "Microsoft:Hyper-V:Emulated IDE Controller", "Address", i.ToString(CultureInfo.InvariantCulture),
					"ElementName", "IDE Controller " + i));
			}
			Save(Path.Combine(this.root, "Config", id + ".xml"), vm);
			return Result(completed, "ResultingSystem", this.PathOf(vm[0]));
		}

		/// <summary>
		/// Adds resources to a VM's settings; a parent must exist and a disk's file too.
		/// </summary>
		ManagementBaseObject AddResourceSettings(ManagementBaseObject args)
		{
			string file, settingsId = new ManagementPath((string)args["AffectedConfiguration"]).KeyValue;
			List<ManagementBaseObject> vm = this.Owner(settingsId, out file);
			if (vm == null)
				return Result(invalidParameter);
			List<string> added = new List<string>();
			foreach (string text in (string[])args["ResourceSettings"])
			{
				ManagementBaseObject resource = CimXml.Read(text);
				string parent = Text(resource, "Parent");
				string[] media = Value(resource, "HostResource") as string[];
				if ((parent.Length > 0 && Find(vm, new ManagementPath(parent).KeyValue) == null) ||
					(Same(Text(resource, "ResourceSubType"), vhdType) && (media == null || media.Length == 0 || !File.Exists(Local(media[0])))))
					return Result(invalidParameter);
				resource.Values["InstanceID"] = Component(Find(vm, settingsId));
				vm.Add(resource);
				added.Add(this.PathOf(resource));
			}
			Save(file, vm);
			return Result(completed, "ResultingResourceSettings", added.ToArray());
		}

		ManagementBaseObject ModifyResourceSettings(ManagementBaseObject args)
		{
			string file = null;
			List<ManagementBaseObject> vm = null;
			List<string> modified = new List<string>();
			foreach (string text in (string[])args["ResourceSettings"])
			{
				ManagementBaseObject resource = CimXml.Read(text);
				string id = Text(resource, "InstanceID");
				vm = vm ?? this.Owner(id, out file);
				ManagementBaseObject existing = vm == null ? null : Find(vm, id);
				if (existing == null)
					return Result(invalidParameter);
				foreach (KeyValuePair<string, object> value in resource.Values)
					existing.Values[value.Key] = value.Value;
				modified.Add(this.PathOf(existing));
			}
			Save(file, vm);
			return Result(completed, "ResultingResourceSettings", modified.ToArray());
		}

		/// <summary>
		/// Turns a VM on (2) or off (3); asking for the state it is in fails.
		/// </summary>
		ManagementBaseObject RequestStateChange(ManagementObject target, ManagementBaseObject args)
		{
			string file, id = Text(target, "Name");
			List<ManagementBaseObject> vm = this.Owner(id, out file);
			ushort state = Convert.ToUInt16(args["RequestedState"], CultureInfo.InvariantCulture);
			if (vm == null)
				return Result(notSupported);
			// Hyper-V also accepts other states, such as 11 for a reset; this stub refuses every
			// state but 2 and 3 with invalid parameter (32773).
			if (state != 2 && state != 3)
				return Result(invalidParameter);
			ManagementBaseObject system = Find(vm, id);
			if (Convert.ToUInt16(system.Values["EnabledState"], CultureInfo.InvariantCulture) == state)
				return Result(invalidState);
			system.Values["EnabledState"] = state;
			Save(file, vm);
			return Result(completed);
		}

		/// <summary>
		/// Copies the VM's settings and resources as a snapshot; disks are not forked.
		/// </summary>
		ManagementBaseObject CreateSnapshot(ManagementBaseObject args)
		{
			string file, id = new ManagementPath((string)args["AffectedSystem"]).KeyValue;
			List<ManagementBaseObject> vm = this.Owner(id, out file);
			if (vm == null)
				return Result(invalidParameter);
			string current = "Microsoft:" + id, snapshot = "Microsoft:" + NewId();
			List<ManagementBaseObject> copies = vm.Where(o => IsPartOf(o, current)).Select(o =>
			{
				ManagementBaseObject copy = Make(o.ClassName);
				foreach (KeyValuePair<string, object> value in o.Values)
					copy.Values[value.Key] = Same(value.Key, "InstanceID") || Same(value.Key, "Parent") ? Text(o, value.Key).Replace(current, snapshot) : value.Value;
				return copy;
			}).ToList();
			ManagementBaseObject settings = Find(copies, snapshot);
			settings.Values["VirtualSystemType"] = snapshotType;
			settings.Values["ElementName"] = Text(Find(vm, id), "ElementName") + " - (" + DateTime.Now.ToString(CultureInfo.InvariantCulture) + ")";
			settings.Values["CreationTime"] = ManagementDateTimeConverter.ToDmtfDateTime(DateTime.Now);
			vm.AddRange(copies);
			Save(file, vm);
			return Result(completed, "ResultingSnapshot", this.PathOf(settings));
		}

		ManagementBaseObject DestroySnapshot(ManagementBaseObject args)
		{
			string file, id = new ManagementPath((string)args["AffectedSnapshot"]).KeyValue;
			List<ManagementBaseObject> vm = this.Owner(id, out file);
			if (vm == null || !Same(Text(Find(vm, id), "VirtualSystemType"), snapshotType))
				return Result(invalidParameter);
			// Hyper-V merges a destroyed snapshot's differencing disk back into its parent. Here
			// no disk is touched: only the snapshot's settings and resources, matched by their
			// InstanceID prefix, are removed from the VM's file.
			vm.RemoveAll(o => IsPartOf(o, id));
			Save(file, vm);
			return Result(completed);
		}

		/// <summary>
		/// Writes the VM with its current settings or one snapshot's (CopySnapshotConfiguration 2)
		/// to ExportDirectory[\ElementName]\Virtual Machines, and its disks to Virtual Hard Disks.
		/// </summary>
		ManagementBaseObject ExportSystemDefinition(ManagementBaseObject args)
		{
			string file, id = new ManagementPath((string)args["ComputerSystem"]).KeyValue;
			List<ManagementBaseObject> vm = this.Owner(id, out file);
			if (vm == null)
				return Result(invalidParameter);
			ManagementBaseObject options = CimXml.Read((string)args["ExportSettingData"]);
			bool oneSnapshot = Convert.ToInt32(Value(options, "CopySnapshotConfiguration"), CultureInfo.InvariantCulture) == 2;
			// In Hyper-V, CopySnapshotConfiguration 0 exports all of the VM's snapshots. Here
			// every value but 2 exports only the current settings, as 1 does there.
			string settingsId = oneSnapshot ? new ManagementPath(Text(options, "SnapshotVirtualSystem")).KeyValue : "Microsoft:" + id;
			if (Find(vm, settingsId) == null)
				return Result(invalidParameter);
			List<ManagementBaseObject> exported = vm.Where(o => Same(Text(o, "Name"), id) || IsPartOf(o, settingsId)).ToList();
			string folder = Local((string)args["ExportDirectory"]);
			if (Convert.ToBoolean(Value(options, "CreateVmExportSubdirectory"), CultureInfo.InvariantCulture))
				folder = Path.Combine(folder, Text(Find(vm, id), "ElementName"));
			Directory.CreateDirectory(Path.Combine(folder, "Virtual Machines"));
			new XElement("VM", exported.Select(CimXml.Write)).Save(Path.Combine(folder, "Virtual Machines", id + ".xml"));
			if (oneSnapshot || Convert.ToBoolean(Value(options, "CopyVmStorage"), CultureInfo.InvariantCulture))
			{
				string disks = Directory.CreateDirectory(Path.Combine(folder, "Virtual Hard Disks")).FullName;
				foreach (ManagementBaseObject media in exported.Where(o => Same(Text(o, "ResourceSubType"), vhdType)))
				{
					string source = Local(((string[])media.Values["HostResource"])[0]);
					File.Copy(source, Path.Combine(disks, Path.GetFileName(source)));
				}
			}
			return Result(completed);
		}

		/// <summary>
		/// Makes a fixed or dynamic VHD file; VHDX and differencing disks are not supported here.
		/// </summary>
		static ManagementBaseObject CreateVirtualHardDisk(ManagementBaseObject args)
		{
			ManagementBaseObject disk = CimXml.Read((string)args["VirtualDiskSettingData"]);
			int type = Convert.ToInt32(Value(disk, "Type"), CultureInfo.InvariantCulture);
			long size = Convert.ToInt64(Value(disk, "MaxInternalSize"), CultureInfo.InvariantCulture);
			string path = Local(Text(disk, "Path"));
			if (Convert.ToInt32(Value(disk, "Format"), CultureInfo.InvariantCulture) != 2 || (type != 2 && type != 3))
				return Result(notSupported);
			if (size <= 0 || !Path.IsPathRooted(path))
				return Result(invalidParameter);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (FileStream stream = new FileStream(path, FileMode.CreateNew))
			using (type == 2 ? Disk.InitializeFixed(stream, Ownership.None, size) : Disk.InitializeDynamic(stream, Ownership.None, size))
			{
			}
			return Result(completed);
		}

		IEnumerable<ManagementBaseObject> All()
		{
			string host = Environment.MachineName;
			List<ManagementBaseObject> all = new List<ManagementBaseObject>
			{
				Make("Msvm_ComputerSystem", "Name", host, "ElementName", host, "Caption", "Hosting Computer System", "EnabledState", (ushort)2),
				Make("Msvm_VirtualSystemManagementService", "Name", "vmms", "SystemName", host),
				Make("Msvm_VirtualSystemSnapshotService", "Name", "vssnapshotservice", "SystemName", host),
				Make("Msvm_ImageManagementService", "Name", "vhdsvc", "SystemName", host),
				Make("Msvm_VirtualSystemManagementServiceSettingData", "InstanceID", "Microsoft:" + host,
					"DefaultExternalDataRoot", Windows(Path.Combine(this.root, "Virtual Machines")),
					"DefaultVirtualHardDiskPath", Windows(Path.Combine(this.root, "Virtual Hard Disks")))
			};
			all.AddRange(this.Switches());
			foreach (string file in Directory.GetFiles(Path.Combine(this.root, "Config"), "*.xml"))
				all.AddRange(Load(file));
			return all;
		}

		/// <summary>
		/// Each switch with its settings and, unless private, the port that binds it to an
		/// external network adapter or to the host.
		/// </summary>
		IEnumerable<ManagementBaseObject> Switches()
		{
			string file = Path.Combine(this.root, "switches.txt");
			if (!File.Exists(file))
			{
				File.WriteAllLines(file, NetworkInterface.GetAllNetworkInterfaces()
					.Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback).Select(n => "External " + n.Name));
			}
			foreach (string line in File.ReadAllLines(file).Where(l => l.Trim().Length > 0))
			{
				string[] parts = line.Trim().Split(new char[] { ' ', '\t' }, 2);
				string name = parts[parts.Length - 1].Trim();
				string id;
				// Hyper-V gives each switch a random GUID as its Name. Here the GUID is derived
				// from the switch's name, so a switch keeps the same Name each time All rebuilds
				// the list from switches.txt.
				using (MD5 md5 = MD5.Create())
					id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name))).ToString().ToUpperInvariant();
				yield return Make("Msvm_VirtualEthernetSwitch", "Name", id, "ElementName", name);
				yield return Make("Msvm_VirtualEthernetSwitchSettingData", "InstanceID", "Microsoft:" + id, "VirtualSystemIdentifier", id, "ElementName", name);
				string port = Same(parts[0], "External") ? ManagementPath.ForInstance(this.Name, "Msvm_ExternalEthernetPort", "DeviceID", name) :
					Same(parts[0], "Internal") ? ManagementPath.ForInstance(this.Name, "Msvm_ComputerSystem", "Name", Environment.MachineName) : null;
				if (port != null)
					yield return Make("Msvm_EthernetPortAllocationSettingData", "InstanceID", "Microsoft:" + id + @"\" + parts[0], "HostResource", new string[] { port });
			}
		}

		/// <summary>
		/// The objects of the VM that holds the object with this key, and their file.
		/// </summary>
		List<ManagementBaseObject> Owner(string key, out string file)
		{
			foreach (string vmFile in Directory.GetFiles(Path.Combine(this.root, "Config"), "*.xml"))
			{
				List<ManagementBaseObject> vm = Load(vmFile);
				if (Find(vm, key) != null)
				{
					file = vmFile;
					return vm;
				}
			}
			file = null;
			return null;
		}

		ManagementBaseObject Find(List<ManagementBaseObject> objects, string key)
		{
			return objects.FirstOrDefault(o => Same(Text(o, this.KeyOf(o.ClassName)), key));
		}

		string PathOf(ManagementBaseObject data)
		{
			string keyName = this.KeyOf(data.ClassName);
			return ManagementPath.ForInstance(this.Name, data.ClassName, keyName, data.Values[keyName]);
		}

		static bool IsPartOf(ManagementBaseObject data, string settingsId)
		{
			string id = Text(data, "InstanceID");
			return Same(id, settingsId) || id.StartsWith(settingsId + @"\", StringComparison.OrdinalIgnoreCase);
		}

		static string Component(ManagementBaseObject settings)
		{
			return Text(settings, "InstanceID") + @"\" + NewId();
		}

		static string NewId()
		{
			return Guid.NewGuid().ToString().ToUpperInvariant();
		}

		/// <summary>
		/// A VM's objects; resources get the common resource properties they lack, as nulls.
		/// </summary>
		static List<ManagementBaseObject> Load(string file)
		{
			List<ManagementBaseObject> vm = XElement.Load(file).Elements("INSTANCE").Select(CimXml.Read).ToList();
			foreach (ManagementBaseObject resource in vm.Where(o => o.Values.ContainsKey("ResourceType")))
			{
				foreach (string name in new string[] { "ElementName", "Address", "AddressOnParent", "Parent", "HostResource" })
				{
					if (!resource.Values.ContainsKey(name))
						resource.Values[name] = null;
				}
			}
			return vm;
		}

		static void Save(string file, List<ManagementBaseObject> vm)
		{
			new XElement("VM", vm.Select(CimXml.Write)).Save(file);
		}

		static ManagementBaseObject Result(uint returnValue, params object[] outputs)
		{
			ManagementBaseObject result = Make("__PARAMETERS", outputs);
			result.Values["ReturnValue"] = returnValue;
			return result;
		}

		static string Local(string path)
		{
			return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
		}

		static string Windows(string path)
		{
			return path.Replace(Path.DirectorySeparatorChar, '\\');
		}
	}
}
