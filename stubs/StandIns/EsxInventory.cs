// Stand-in for an ESX host: what its vSphere web service (EsxStandIn.cs) reports and does, read from
// a datastore folder on this machine whose folder name is the datastore name. It is laid out as on
// ESX: one folder per virtual machine holding <vm>.vmx, the disk descriptors with their extents and
// <vm>.vmsd when the machine has snapshots. A machine runs while its <vm>.vmx.lck folder exists and
// is suspended while <vm>.vmss exists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Vim25Api;

namespace LorreTro.Stubs.Esx
{
	public sealed partial class EsxStandIn
	{
		/// <summary>
		/// The host followed by its virtual machines.
		/// </summary>
		ManagedObjectInfo[] RetrieveInventory()
		{
			var host = new ManagedObjectInfo { Type = "HostSystem", Id = HostId, Name = Environment.MachineName };
			if (!Directory.Exists(root))
				return new[] { host };

			return new[] { host }.Concat(Directory.GetDirectories(root).SelectMany(folder => Directory.GetFiles(folder))
				.Where(file => file.EndsWith(".vmx", StringComparison.OrdinalIgnoreCase))
				.Select(file => Describe(file, ReadSettings(File.ReadAllLines(file)), new VirtualMachineSummary())))
				.ToArray();
		}

		VirtualMachineConfig GetVirtualMachineConfig(string vmId)
		{
			string vmx = FindVmx(vmId);
			Dictionary<string, string> settings = ReadSettings(File.ReadAllLines(vmx));
			VirtualMachineConfig vm = Describe(vmx, settings, new VirtualMachineConfig());
			vm.MemoryMB = ParseInt(Get(settings, "memSize"));
			vm.NumCpu = Math.Max(1, ParseInt(Get(settings, "numvcpus")));
			vm.Firmware = Get(settings, "firmware") ?? "bios";
			vm.HostCpuCores = Environment.ProcessorCount;

			string folder = vmId.Substring(0, vmId.LastIndexOf('/') + 1);
			var devices = new List<VirtualDeviceInfo>();
			var nics = new SortedDictionary<int, VirtualNicInfo>();
			foreach (KeyValuePair<string, string> setting in settings)
			{
				if (!string.Equals(setting.Value, "TRUE", StringComparison.OrdinalIgnoreCase))
					continue;

				Match device = Regex.Match(setting.Key, @"^(ide|scsi|sata|nvme)(\d+):(\d+)\.present$", RegexOptions.IgnoreCase);
				if (device.Success)
				{
					string prefix = setting.Key.Substring(0, setting.Key.Length - ".present".Length);
					string deviceType = Get(settings, prefix + ".deviceType") ?? string.Empty;
					string fileName = Get(settings, prefix + ".fileName");
					bool isCdrom = deviceType.IndexOf("cdrom", StringComparison.OrdinalIgnoreCase) >= 0;
					if (!isCdrom && (fileName == null || !fileName.EndsWith(".vmdk", StringComparison.OrdinalIgnoreCase)))
						continue;

					var info = new VirtualDeviceInfo
					{
						ControllerType = device.Groups[1].Value.ToLowerInvariant(),
						BusNumber = ParseInt(device.Groups[2].Value),
						UnitNumber = ParseInt(device.Groups[3].Value),
						IsCdrom = isCdrom
					};
					// A CD drive holds an image only when it is backed by a file; otherwise it is a
					// device of the host.
					if (!isCdrom || string.Equals(deviceType, "cdrom-image", StringComparison.OrdinalIgnoreCase))
						info.FileName = ToDatastorePath(folder, fileName);
					if (!isCdrom)
						DescribeDisk(info);
					devices.Add(info);
					continue;
				}

				Match nic = Regex.Match(setting.Key, @"^ethernet(\d+)\.present$", RegexOptions.IgnoreCase);
				if (nic.Success)
				{
					string prefix = setting.Key.Substring(0, setting.Key.Length - ".present".Length);
					bool isStatic = string.Equals(Get(settings, prefix + ".addressType"), "static", StringComparison.OrdinalIgnoreCase);
					int index = ParseInt(nic.Groups[1].Value);
					nics.Add(index, new VirtualNicInfo
					{
						Label = "Network adapter " + (index + 1).ToString(CultureInfo.InvariantCulture),
						MacAddress = Get(settings, prefix + (isStatic ? ".address" : ".generatedAddress")),
						IsStaticMacAddress = isStatic,
						NetworkName = Get(settings, prefix + ".networkName")
					});
				}
			}

			vm.Devices = devices.OrderBy(d => d.ControllerType).ThenBy(d => d.BusNumber).ThenBy(d => d.UnitNumber).ToArray();
			vm.Nics = nics.Values.ToArray();
			return vm;
		}

		void PowerOffVM(string vmId)
		{
			string vmx = FindVmx(vmId);
			switch (GetPowerState(vmx))
			{
				case VirtualMachinePowerState.poweredOn:
					Directory.Delete(vmx + ".lck", true);
					break;
				case VirtualMachinePowerState.suspended:
					// Powering off a suspended machine discards its saved state.
					File.Delete(Path.ChangeExtension(vmx, ".vmss"));
					break;
				default:
					throw new InvalidOperationException("The attempted operation cannot be performed in the current state (Powered off).");
			}
		}

		void PowerOnVM(string vmId)
		{
			string vmx = FindVmx(vmId);
			if (GetPowerState(vmx) == VirtualMachinePowerState.poweredOn)
				throw new InvalidOperationException("The attempted operation cannot be performed in the current state (Powered on).");

			// A suspended machine resumes from its saved state, which is then gone.
			File.Delete(Path.ChangeExtension(vmx, ".vmss"));
			Directory.CreateDirectory(vmx + ".lck");
		}

		string FindVmx(string vmId)
		{
			string vmx = ToLocalPath(vmId);
			if (!File.Exists(vmx))
				throw new ArgumentException(string.Format("The object '{0}' has already been deleted or has not been completely created.", vmId), "vmId");
			return vmx;
		}

		T Describe<T>(string vmx, Dictionary<string, string> settings, T vm) where T : VirtualMachineSummary
		{
			string folder = Path.GetFileName(Path.GetDirectoryName(vmx));
			vm.Type = "VirtualMachine";
			vm.Id = string.Format("[{0}] {1}/{2}", datastoreName, folder, Path.GetFileName(vmx));
			vm.Parent = HostId;
			vm.Name = Get(settings, "displayName") ?? Path.GetFileNameWithoutExtension(vmx);
			vm.GuestId = Get(settings, "guestOS");
			vm.PowerState = GetPowerState(vmx);
			string vmsd = Path.ChangeExtension(vmx, ".vmsd");
			vm.HasSnapshots = File.Exists(vmsd) && ParseInt(Get(ReadSettings(File.ReadAllLines(vmsd)), "snapshot.numSnapshots")) > 0;
			return vm;
		}

		static VirtualMachinePowerState GetPowerState(string vmx)
		{
			if (Directory.Exists(vmx + ".lck"))
				return VirtualMachinePowerState.poweredOn;
			if (File.Exists(Path.ChangeExtension(vmx, ".vmss")))
				return VirtualMachinePowerState.suspended;
			return VirtualMachinePowerState.poweredOff;
		}

		/// <summary>
		/// Reads a disk's descriptor, then those of its parents: the capacity and raw mapping come
		/// from the disk's own descriptor, the files from the whole chain.
		/// </summary>
		void DescribeDisk(VirtualDeviceInfo disk)
		{
			var files = new List<string>();
			for (string descriptor = disk.FileName; descriptor != null; )
			{
				bool isOwn = files.Count == 0;
				files.Add(descriptor);
				string folder = descriptor.Substring(0, descriptor.LastIndexOf('/') + 1);
				string[] lines = File.ReadAllLines(ToLocalPath(descriptor));
				foreach (string line in lines)
				{
					Match extent = Regex.Match(line, "^\\s*(?:RW|RDONLY|NOACCESS)\\s+(\\d+)\\s+\\w+(?:\\s+\"([^\"]+)\")?");
					if (!extent.Success)
						continue;
					if (isOwn)
						disk.CapacityInKB += long.Parse(extent.Groups[1].Value, CultureInfo.InvariantCulture) / 2;
					if (extent.Groups[2].Success)
						files.Add(folder + extent.Groups[2].Value);
				}

				Dictionary<string, string> settings = ReadSettings(lines);
				if (isOwn)
					disk.IsRawDeviceMapping = (Get(settings, "createType") ?? string.Empty).IndexOf("RawDeviceMap", StringComparison.OrdinalIgnoreCase) >= 0;
				string parent = Get(settings, "parentFileNameHint");
				descriptor = parent == null ? null : folder + parent;
			}
			disk.Files = files.ToArray();
		}

		/// <summary>
		/// Turns a file name of a .vmx file, relative to the machine's folder ("web01.vmdk") or
		/// absolute ("/vmfs/volumes/datastore1/iso/setup.iso"), into a datastore path.
		/// </summary>
		static string ToDatastorePath(string vmFolder, string fileName)
		{
			const string volumes = "/vmfs/volumes/";
			if (!fileName.StartsWith(volumes, StringComparison.Ordinal))
				return vmFolder + fileName;

			string path = fileName.Substring(volumes.Length);
			int separator = path.IndexOf('/');
			return string.Format("[{0}] {1}", path.Substring(0, separator), path.Substring(separator + 1));
		}

		/// <summary>
		/// Maps "[datastore1] web01/web01.vmdk" to the file in the datastore folder.
		/// </summary>
		string ToLocalPath(string datastorePath)
		{
			Match path = Regex.Match(datastorePath ?? string.Empty, @"^\[([^\]]+)\] (.+)$");
			if (!path.Success || path.Groups[1].Value != datastoreName)
				throw new FileNotFoundException(string.Format("File {0} was not found", datastorePath), datastorePath);
			return Path.Combine(root, path.Groups[2].Value.Replace('/', Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// Reads the key = "value" lines of a .vmx, .vmsd or disk descriptor file; keys ignore case.
		/// </summary>
		static Dictionary<string, string> ReadSettings(string[] lines)
		{
			var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in lines)
			{
				Match setting = Regex.Match(line, "^\\s*([^#=\\s]+)\\s*=\\s*\"(.*)\"\\s*$");
				if (setting.Success)
					settings[setting.Groups[1].Value] = setting.Groups[2].Value;
			}
			return settings;
		}

		static string Get(Dictionary<string, string> settings, string key)
		{
			string value;
			return settings.TryGetValue(key, out value) ? value : null;
		}

		static int ParseInt(string value)
		{
			int result;
			return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
		}
	}
}
