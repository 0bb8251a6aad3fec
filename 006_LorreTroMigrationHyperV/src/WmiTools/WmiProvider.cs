// SHELL: to be written
using System;
using System.ComponentModel;
using System.Management;

namespace LorreTro.Migration.HyperV.WmiTools
{
	internal static class WmiProvider
	{
		public static void CreateSnapshot(ManagementObject vm, BackgroundWorker worker) { throw new NotImplementedException(); }
		public static ManagementObject GetLastVirtualSystemSnapshot(ManagementObject vm) { throw new NotImplementedException(); }
		public static void ExportSystemDefinitionSnapshots(ManagementObject vm, ManagementObject snapshot, string exportPath, BackgroundWorker worker) { throw new NotImplementedException(); }
		public static void DestroySnapshot(ManagementObject snapshot, BackgroundWorker worker) { throw new NotImplementedException(); }
	}
}
