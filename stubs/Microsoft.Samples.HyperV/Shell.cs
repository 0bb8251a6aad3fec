// SHELL: to be written
using System;
using System.Management;
namespace Microsoft.Samples.HyperV.Storage
{
    public enum VirtualHardDiskFormat { Vhd = 2, Vhdx = 3 }
    public enum VirtualHardDiskType { Fixed = 2, Dynamic = 3 }
    public class VirtualHardDiskSettingData
    {
        public VirtualHardDiskSettingData(VirtualHardDiskType type, VirtualHardDiskFormat format, string path, string parentPath, long maxInternalSize, int blockSize, int logicalSectorSize, int physicalSectorSize) { throw new NotImplementedException(); }
        public string GetVirtualHardDiskSettingDataEmbeddedInstance(string server, string namespacePath) { throw new NotImplementedException(); }
    }
}
namespace Microsoft.Samples.HyperV.Common
{
    public static class PublicStorageUtilities { public static ManagementObject GetImageManagementService(ManagementScope scope) { throw new NotImplementedException(); } }
    public static class WmiUtilities { public static bool ValidateOutput(ManagementBaseObject outputParameters, ManagementScope scope) { throw new NotImplementedException(); } }
}
