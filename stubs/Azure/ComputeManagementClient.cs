// Stand-in for Microsoft.Azure.Management.Compute (the non-Fluent Azure compute management SDK):
// the client, operations and models VirtualMachineHelper uses, kept in the stand-in cloud (AzureCloud).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AzureStandIn;
using Microsoft.Azure.Management.Compute.Models;
using Microsoft.Rest;

namespace Microsoft.Azure.Management.Compute
{
	public class ComputeManagementClient
	{
		public ComputeManagementClient(ServiceClientCredentials credentials)
		{
			if (credentials == null)
				throw new ArgumentNullException("credentials");

			Func<string> subscription = () => SubscriptionId;
			AvailabilitySets = new ResourceOperations<AvailabilitySet>(credentials, subscription, "Microsoft.Compute/availabilitySets");
			VirtualMachines = new ResourceOperations<VirtualMachine>(credentials, subscription, "Microsoft.Compute/virtualMachines", CheckReferences);
		}

		public string SubscriptionId { get; set; }

		public ResourceOperations<AvailabilitySet> AvailabilitySets { get; private set; }

		public ResourceOperations<VirtualMachine> VirtualMachines { get; private set; }

		/// <summary>
		/// Azure refuses a machine without an OS disk, or whose network interfaces or disk blobs
		/// do not exist.
		/// </summary>
		static void CheckReferences(string subscriptionId, string resourceGroup, VirtualMachine vm)
		{
			var storage = vm.StorageProfile ?? new StorageProfile();
			if (storage.OsDisk == null)
				throw AzureCloud.Error("InvalidParameter", "Required parameter 'osDisk' is missing (null).");

			foreach (var nic in (vm.NetworkProfile == null ? null : vm.NetworkProfile.NetworkInterfaces) ?? new List<NetworkInterfaceReference>())
				AzureCloud.Read<object>(nic.Id);

			var vhds = new[] { storage.OsDisk.Vhd }.Concat((storage.DataDisks ?? new List<DataDisk>()).Select(d => d.Vhd));
			foreach (var vhd in vhds)
			{
				Uri uri;
				if (vhd == null || !Uri.TryCreate(vhd.Uri, UriKind.Absolute, out uri) || !File.Exists(AzureCloud.BlobFile(uri)))
					throw AzureCloud.Error("InvalidParameter", "The blob '{0}' of a disk of '{1}' does not exist.", vhd == null ? null : vhd.Uri, vm.Name);
			}
		}
	}
}

namespace Microsoft.Azure.Management.Compute.Models
{
	public enum OperatingSystemTypes
	{
		Windows,
		Linux
	}

	public static class DiskCreateOptionTypes
	{
		public const string Attach = "Attach";
	}

	public class SubResource
	{
		public string Id { get; set; }
	}

	public class AvailabilitySet : TrackedResource
	{
	}

	public class VirtualMachine : TrackedResource
	{
		public HardwareProfile HardwareProfile { get; set; }

		public NetworkProfile NetworkProfile { get; set; }

		public StorageProfile StorageProfile { get; set; }
	}

	public class HardwareProfile
	{
		public string VmSize { get; set; }
	}

	public class NetworkProfile
	{
		public IList<NetworkInterfaceReference> NetworkInterfaces { get; set; }
	}

	public class NetworkInterfaceReference : SubResource
	{
		public NetworkInterfaceReference()
		{
		}

		public NetworkInterfaceReference(string id)
		{
			Id = id;
		}
	}

	public class StorageProfile
	{
		public OSDisk OsDisk { get; set; }

		public IList<DataDisk> DataDisks { get; set; }
	}

	public class OSDisk
	{
		public OperatingSystemTypes? OsType { get; set; }

		public string Name { get; set; }

		public VirtualHardDisk Vhd { get; set; }

		public string CreateOption { get; set; }
	}

	public class DataDisk
	{
		public int Lun { get; set; }

		public string Name { get; set; }

		public VirtualHardDisk Vhd { get; set; }

		public string CreateOption { get; set; }
	}

	public class VirtualHardDisk
	{
		public string Uri { get; set; }
	}
}
