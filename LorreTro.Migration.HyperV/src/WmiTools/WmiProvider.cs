using System;
using System.ComponentModel;
using System.Linq;
using System.Management;

namespace LorreTro.Migration.HyperV.WmiTools
{
	/// <summary>
	/// Snapshots of a Hyper-V virtual machine: take one, find the latest, export it, delete it.
	/// </summary>
	internal static class WmiProvider
	{
		/// <summary>
		/// Takes a full snapshot of the virtual machine.
		/// </summary>
		public static void CreateSnapshot(ManagementObject vm, BackgroundWorker worker)
		{
			Report(worker, "Creating snapshot of '{0}'", vm["ElementName"]);
			ManagementObject service = Utility.GetService(vm.Scope, "Msvm_VirtualSystemSnapshotService");
			// SnapshotType 2: a full snapshot.
			Utility.Invoke(service, "CreateSnapshot", "AffectedSystem", vm.Path.Path, "SnapshotType", (ushort)2);
		}

		/// <summary>
		/// The virtual machine's newest snapshot (its Msvm_VirtualSystemSettingData); null when it
		/// has none.
		/// </summary>
		public static ManagementObject GetLastVirtualSystemSnapshot(ManagementObject vm)
		{
			// DMTF times of one host sort as text.
			return Utility.Related(vm, "Msvm_VirtualSystemSettingData", "Msvm_SnapshotOfVirtualSystem")
				.OrderBy(s => (string)s["CreationTime"], StringComparer.Ordinal).LastOrDefault();
		}

		/// <summary>
		/// Exports the virtual machine as the snapshot holds it, disks included, to
		/// exportPath\ElementName.
		/// </summary>
		public static void ExportSystemDefinitionSnapshots(ManagementObject vm, ManagementObject snapshot, string exportPath, BackgroundWorker worker)
		{
			Report(worker, "Exporting snapshot of '{0}' to '{1}'", vm["ElementName"], exportPath);
			ManagementObject exportSettings = Utility.NewInstance(vm.Scope, "Msvm_VirtualSystemExportSettingData");
			// CopySnapshotConfiguration 2: export only the snapshot SnapshotVirtualSystem names.
			exportSettings["CopySnapshotConfiguration"] = (byte)2;
			exportSettings["SnapshotVirtualSystem"] = snapshot.Path.Path;
			exportSettings["CopyVmStorage"] = true;
			exportSettings["CopyVmRuntimeInformation"] = false;
			exportSettings["CreateVmExportSubdirectory"] = true;
			ManagementObject service = Utility.GetService(vm.Scope, "Msvm_VirtualSystemManagementService");
			Utility.Invoke(service, "ExportSystemDefinition", "ComputerSystem", vm.Path.Path, "ExportDirectory", exportPath,
				"ExportSettingData", exportSettings.GetText(TextFormat.CimDtd20));
		}

		/// <summary>
		/// Deletes the snapshot; the virtual machine keeps its current state.
		/// </summary>
		public static void DestroySnapshot(ManagementObject snapshot, BackgroundWorker worker)
		{
			Report(worker, "Deleting snapshot '{0}'", snapshot["ElementName"]);
			ManagementObject service = Utility.GetService(snapshot.Scope, "Msvm_VirtualSystemSnapshotService");
			Utility.Invoke(service, "DestroySnapshot", "AffectedSnapshot", snapshot.Path.Path);
		}

		/// <summary>
		/// Traces the step and shows it on the worker when that reports progress.
		/// </summary>
		private static void Report(BackgroundWorker worker, string format, params object[] args)
		{
			Tracer.TraceInformation(format, args);
			if (worker != null && worker.WorkerReportsProgress)
				worker.ReportProgress(0, string.Format(format, args));
		}
	}
}
