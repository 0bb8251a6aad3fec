// Stand-in for Microsoft's Hyper-V WMI sample library (Microsoft.Samples.HyperV.Storage, not
// served): the virtual hard disk settings that DiskManager hands to CreateVirtualHardDisk.
using System.Management;

namespace Microsoft.Samples.HyperV.Storage
{
	/// <summary>
	/// Msvm_VirtualHardDiskSettingData.Format.
	/// </summary>
	public enum VirtualHardDiskFormat { Vhd = 2, Vhdx = 3 }

	/// <summary>
	/// Msvm_VirtualHardDiskSettingData.Type.
	/// </summary>
	public enum VirtualHardDiskType { Fixed = 2, Dynamic = 3 }

	/// <summary>
	/// The settings of a virtual hard disk to create; 0 for a size means the host's default.
	/// </summary>
	public class VirtualHardDiskSettingData
	{
		private readonly VirtualHardDiskType type;
		private readonly VirtualHardDiskFormat format;
		private readonly string path;
		private readonly string parentPath;
		private readonly long maxInternalSize;
		private readonly int blockSize;
		private readonly int logicalSectorSize;
		private readonly int physicalSectorSize;

		public VirtualHardDiskSettingData(VirtualHardDiskType type, VirtualHardDiskFormat format, string path, string parentPath,
			long maxInternalSize, int blockSize, int logicalSectorSize, int physicalSectorSize)
		{
			this.type = type;
			this.format = format;
			this.path = path;
			this.parentPath = parentPath;
			this.maxInternalSize = maxInternalSize;
			this.blockSize = blockSize;
			this.logicalSectorSize = logicalSectorSize;
			this.physicalSectorSize = physicalSectorSize;
		}

		/// <summary>
		/// The settings as an embedded Msvm_VirtualHardDiskSettingData instance of the namespace
		/// that namespacePath names (a namespace or an object path in it) on server.
		/// </summary>
		public string GetVirtualHardDiskSettingDataEmbeddedInstance(string server, string namespacePath)
		{
			ManagementScope scope = new ManagementScope(@"\\" + server + @"\" + new ManagementPath(namespacePath).NamespacePath);
			using (ManagementClass settingsClass = new ManagementClass(scope, new ManagementPath("Msvm_VirtualHardDiskSettingData"), null))
			using (ManagementObject settings = settingsClass.CreateInstance())
			{
				settings["Type"] = (ushort)this.type;
				settings["Format"] = (ushort)this.format;
				settings["Path"] = this.path;
				settings["ParentPath"] = this.parentPath;
				settings["MaxInternalSize"] = (ulong)this.maxInternalSize;
				settings["BlockSize"] = (uint)this.blockSize;
				settings["LogicalSectorSize"] = (uint)this.logicalSectorSize;
				settings["PhysicalSectorSize"] = (uint)this.physicalSectorSize;
				return settings.GetText(TextFormat.CimDtd20);
			}
		}
	}
}
