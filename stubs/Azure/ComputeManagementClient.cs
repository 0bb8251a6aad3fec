// Stand-in for Microsoft.Azure.Management.Compute (the non-Fluent Azure compute management SDK):
// the client, operations and models VirtualMachineHelper uses, kept in the stand-in cloud (AzureCloud).
using System;
using System.Collections.Generic;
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

			// SubscriptionId is read at each call, so it may be set after construction; an unset
			// one fails in AzureCloud.Authorize with a CloudException, where the SDK client throws
			// a ValidationException before any request.
			Func<string> subscription = () => SubscriptionId;
			AvailabilitySets = new ResourceOperations<AvailabilitySet>(credentials, subscription, "Microsoft.Compute/availabilitySets");
			VirtualMachines = new ResourceOperations<VirtualMachine>(credentials, subscription, "Microsoft.Compute/virtualMachines", CheckReferences);
		}

		public string SubscriptionId { get; set; }

		public ResourceOperations<AvailabilitySet> AvailabilitySets { get; private set; }

		public ResourceOperations<VirtualMachine> VirtualMachines { get; private set; }

		/// <summary>
		/// Azure refuses a machine without an OS disk, or whose network interfaces do not exist.
		/// The disk blobs are in Azure storage (Azurite here), which this stand-in does not reach.
		/// </summary>
		static void CheckReferences(string subscriptionId, string resourceGroup, VirtualMachine vm)
		{
			if (vm.StorageProfile == null || vm.StorageProfile.OsDisk == null)
				throw AzureCloud.Error("InvalidParameter", "Required parameter 'osDisk' is missing (null).");

			foreach (var nic in (vm.NetworkProfile == null ? null : vm.NetworkProfile.NetworkInterfaces) ?? new List<NetworkInterfaceReference>())
				AzureCloud.Read<object>(nic.Id);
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

	/// <summary>
	/// Id, Name and Type are settable here and are filled in by CreateOrUpdateAsync; in the SDK
	/// they are read-only.
	/// </summary>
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
