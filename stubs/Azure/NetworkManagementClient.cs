// Stand-in for Microsoft.Azure.Management.Network (the non-Fluent Azure network management SDK):
// the client, operations and models VirtualMachineHelper uses, kept in the stand-in cloud (AzureCloud).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AzureStandIn;
using Microsoft.Azure.Management.Network.Models;
using Microsoft.Rest;

namespace Microsoft.Azure.Management.Network
{
	public class NetworkManagementClient
	{
		public NetworkManagementClient(ServiceClientCredentials credentials)
		{
			if (credentials == null)
				throw new ArgumentNullException("credentials");

			Func<string> subscription = () => SubscriptionId;
			PublicIPAddresses = new ResourceOperations<PublicIPAddress>(credentials, subscription, "Microsoft.Network/publicIPAddresses");
			VirtualNetworks = new ResourceOperations<VirtualNetwork>(credentials, subscription, "Microsoft.Network/virtualNetworks", NameSubnets);
			NetworkInterfaces = new ResourceOperations<NetworkInterface>(credentials, subscription, "Microsoft.Network/networkInterfaces", CheckSubnets);
			Subnets = new SubnetsOperations(VirtualNetworks);
		}

		public string SubscriptionId { get; set; }

		public ResourceOperations<PublicIPAddress> PublicIPAddresses { get; private set; }

		public ResourceOperations<VirtualNetwork> VirtualNetworks { get; private set; }

		public ResourceOperations<NetworkInterface> NetworkInterfaces { get; private set; }

		public SubnetsOperations Subnets { get; private set; }

		static void NameSubnets(string subscriptionId, string resourceGroup, VirtualNetwork vnet)
		{
			foreach (var subnet in vnet.Subnets ?? new List<Subnet>())
				subnet.Id = vnet.Id + "/subnets/" + subnet.Name;
		}

		/// <summary>
		/// Azure refuses a NIC whose IP configuration names a subnet that does not exist.
		/// </summary>
		static void CheckSubnets(string subscriptionId, string resourceGroup, NetworkInterface nic)
		{
			foreach (var configuration in nic.IpConfigurations ?? new List<NetworkInterfaceIPConfiguration>())
			{
				var id = configuration.Subnet == null ? null : configuration.Subnet.Id;
				var vnetId = id == null ? null : id.Substring(0, Math.Max(0, id.IndexOf("/subnets/", StringComparison.OrdinalIgnoreCase)));
				// Subnet ids are compared case-sensitively here, while Azure treats resource ids
				// without regard to case, so a reference differing only in case is refused.
				if (string.IsNullOrEmpty(vnetId) || !(AzureCloud.Read<VirtualNetwork>(vnetId).Subnets ?? new List<Subnet>()).Any(s => s.Id == id))
					throw AzureCloud.Error("InvalidResourceReference", "Subnet '{0}' referenced by '{1}' was not found.", id, nic.Id);
				configuration.Id = nic.Id + "/ipConfigurations/" + configuration.Name;
			}
		}
	}

	/// <summary>
	/// Offers only GetAsync, without the SDK's expand argument, so a call that passes expand does
	/// not compile against this class.
	/// </summary>
	public sealed class SubnetsOperations
	{
		readonly ResourceOperations<VirtualNetwork> virtualNetworks;

		internal SubnetsOperations(ResourceOperations<VirtualNetwork> virtualNetworks)
		{
			this.virtualNetworks = virtualNetworks;
		}

		/// <summary>
		/// Returns the subnet as created with its virtual network.
		/// </summary>
		public async Task<Subnet> GetAsync(string resourceGroupName, string virtualNetworkName, string subnetName, CancellationToken cancellationToken = default(CancellationToken))
		{
			var vnet = await virtualNetworks.GetAsync(resourceGroupName, virtualNetworkName, cancellationToken);
			var subnet = (vnet.Subnets ?? new List<Subnet>()).FirstOrDefault(s => s.Name == subnetName);
			if (subnet == null)
				throw AzureCloud.Error("NotFound", "Resource '{0}/subnets/{1}' not found.", vnet.Id, subnetName);
			return subnet;
		}
	}
}

namespace Microsoft.Azure.Management.Network.Models
{
	public class SubResource
	{
		public string Id { get; set; }
	}

	public class PublicIPAddress : TrackedResource
	{
		public string PublicIPAllocationMethod { get; set; }
	}

	public class AddressSpace
	{
		public IList<string> AddressPrefixes { get; set; }
	}

	public class VirtualNetwork : TrackedResource
	{
		public AddressSpace AddressSpace { get; set; }

		public IList<Subnet> Subnets { get; set; }
	}

	public class Subnet : SubResource
	{
		public string Name { get; set; }

		public string AddressPrefix { get; set; }
	}

	public class NetworkInterface : TrackedResource
	{
		public IList<NetworkInterfaceIPConfiguration> IpConfigurations { get; set; }
	}

	public class NetworkInterfaceIPConfiguration : SubResource
	{
		public string Name { get; set; }

		public Subnet Subnet { get; set; }
	}
}
