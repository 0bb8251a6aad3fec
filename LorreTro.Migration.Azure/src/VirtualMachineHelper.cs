/*
 * Provisions Azure network and compute resources for a migrated machine and builds the VM's
 * storage profile from uploaded VHD blobs. Each async method creates its own management client
 * from the token credential, sets the subscription, and issues a create-or-update call, so a
 * resource that already exists under the same name is updated in place. Every async method has a
 * synchronous twin that blocks on the task. CreateNetworkInterfaceAsync reads the subnet back from
 * Azure, so the virtual network must be created first; CreateVirtualMachineAsync looks up its NICs
 * by name, so they must exist before it runs.
 */
using DiscUtils;
using Microsoft.Azure.Management.Compute;
using Microsoft.Azure.Management.Compute.Models;
using Microsoft.Azure.Management.Network;
using Microsoft.Azure.Management.Network.Models;
using Microsoft.Rest;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LorreTro.Migration.Azure
{
    class VirtualMachineHelper
    {
        /// <summary>
        /// Creates or updates a public IP in the group and returns the resource as Azure reports
        /// it.
        /// </summary>
        public static async Task<PublicIPAddress> CreatePublicIPAddressAsync(TokenCredentials credential, string groupName, string subscriptionId, string location, string ipName)
        {
            var networkManagementClient = new NetworkManagementClient(credential);
            networkManagementClient.SubscriptionId = subscriptionId;
            Console.WriteLine("Creating the public ip...");
            var publicip = await networkManagementClient.PublicIPAddresses.CreateOrUpdateAsync (groupName, ipName, new PublicIPAddress
            {
                Location = location,
                PublicIPAllocationMethod = "Dynamic",
            });
            return publicip;
        }

        public static PublicIPAddress CreatePublicIPAddress(TokenCredentials credential, string groupName, string subscriptionId, string location, string ipName)
        {
            var task = VirtualMachineHelper.CreatePublicIPAddressAsync(credential, groupName, subscriptionId, location, ipName);
            // Wait blocks the calling thread, and a failure in the async call surfaces here
            // wrapped in an AggregateException rather than as the original exception.
            task.Wait();
            return task.Result;
        }

        public static async Task<VirtualNetwork> CreateVirtualNetworkAsync(TokenCredentials credential, string groupName, string subscriptionId, string location, string vnetName, string subnetName)
        {
            var networkManagementClient = new NetworkManagementClient(credential);
            networkManagementClient.SubscriptionId = subscriptionId;
            var vnetParameters = new VirtualNetwork
            {
                Location = location,
                AddressSpace = new AddressSpace
                {
                    AddressPrefixes = new List<string> { "10.0.0.0/16" }
                },
                Subnets = new List<Subnet> {
                    new Subnet
                    {
                        Name = subnetName,
                        AddressPrefix = "10.0.0.0/24"
                    }
                }
            };
            Console.WriteLine("Creating the virtual network...");
            var vnet = await networkManagementClient.VirtualNetworks.CreateOrUpdateAsync(groupName, vnetName, vnetParameters);
            return vnet;
        }

        public static VirtualNetwork CreateVirtualNetwork(TokenCredentials credential, string groupName, string subscriptionId, string location, string vnetName, string subnetName)
        {
            var task = VirtualMachineHelper.CreateVirtualNetworkAsync(credential, groupName, subscriptionId, location, vnetName, subnetName);
            task.Wait();
            return task.Result;
        }

        public static async Task<NetworkInterface> CreateNetworkInterfaceAsync(TokenCredentials credential, string groupName, string subscriptionId, string location, string subnetName, string vnetName, string nicName)
        {
            var networkManagementClient = new NetworkManagementClient(credential)
            {
                SubscriptionId = subscriptionId
            };
             // The subnet is fetched by network and subnet name rather than built locally, because
             // the NIC's IP configuration must reference the existing subnet; this fails if
             // CreateVirtualNetwork has not run for the same names.
             var subnet = await networkManagementClient.Subnets.GetAsync(groupName, vnetName, subnetName);
            Console.WriteLine("Creating the network interface...");

            var nic = await networkManagementClient.NetworkInterfaces.CreateOrUpdateAsync(groupName, nicName, new NetworkInterface
            {
                Location = location,
                IpConfigurations = new List<NetworkInterfaceIPConfiguration> {
                    new NetworkInterfaceIPConfiguration
                    {
                        // The single IP configuration reuses the NIC's name; no public IP is
                        // attached to it here.
                        Name = nicName,
                        Subnet = subnet
                    }
                }
            });

            return nic;
        }

        public static NetworkInterface CreateNetworkInterface(TokenCredentials credential, string groupName, string subscriptionId, string location, string subnetName, string vnetName, string nicName)
        {
            var task = VirtualMachineHelper.CreateNetworkInterfaceAsync(credential, groupName, subscriptionId, location, subnetName, vnetName, nicName);
            task.Wait();
            return task.Result;
        }


        /// <summary>
        /// Creates or updates an availability set with only a location, leaving all other settings
        /// at Azure's defaults.
        /// </summary>
        public static async Task<AvailabilitySet> CreateAvailabilitySetAsync(TokenCredentials credential, string groupName, string subscriptionId, string location, string avsetName)
        {
            var computeManagementClient = new ComputeManagementClient(credential);

            computeManagementClient.SubscriptionId = subscriptionId;
            Console.WriteLine("Creating the availability set...");
            var avset = await computeManagementClient.AvailabilitySets.CreateOrUpdateAsync(groupName, avsetName, new AvailabilitySet
            {
                Location = location
            });

            return avset;
        }

        public static AvailabilitySet CreateAvailabilitySet(TokenCredentials credential, string groupName, string subscriptionId, string location, string avsetName)
        {
            var task = VirtualMachineHelper.CreateAvailabilitySetAsync(credential, groupName, subscriptionId, location, avsetName);
            task.Wait();
            return task.Result;
        }

        /// <summary>
        /// Resolves each NIC name to its Azure resource, builds the VM model from their IDs and the
        /// given storage profile, then creates or updates the VM under vmName.
        /// </summary>
        public static async Task<VirtualMachine> CreateVirtualMachineAsync(TokenCredentials credential, 
            string groupName, string subscriptionId, 
            string location, string storageName, string vmName, 
            string vmSize, List<string> nicNames,
            StorageProfile storageProfile)
        {
            var networkManagementClient = new NetworkManagementClient(credential)
            {
                SubscriptionId = subscriptionId
            };
            var computeManagementClient = new ComputeManagementClient(credential)
            {
                SubscriptionId = subscriptionId
            };
            var nics = new List<NetworkInterface>();
            // NICs are fetched one at a time in list order; a missing name makes GetAsync fail and
            // aborts the whole call before any VM request is sent. An empty list yields a VM model
            // with no network interfaces.
            foreach (var nicItem in nicNames)
            {
                var nic = await networkManagementClient.NetworkInterfaces.GetAsync(groupName, nicItem);
                nics.Add(nic);
            }


            Console.WriteLine("Creating the virtual machine...");
            VirtualMachine vm = CreateVirtualMachineModel(location, vmSize, storageName, nics.Select(p => p.Id).ToList(), storageProfile);
            var result = await computeManagementClient.VirtualMachines.CreateOrUpdateAsync(groupName, vmName, vm);

            return result;
        }



        public static VirtualMachine CreateVirtualMachine(TokenCredentials credential,
            string groupName, string subscriptionId,
            string location, string storageName, string vmName,
            string vmSize, List<string> nicNames,
            StorageProfile storageProfile)
        {
            var task = VirtualMachineHelper.CreateVirtualMachineAsync(credential, groupName, subscriptionId, 
                location, storageName, vmName,
                vmSize, nicNames,
                storageProfile);
            task.Wait();
            return task.Result;        
        }

        /// <summary>
        /// Assembles the VM request object only; nothing is sent to Azure here. The order of nicIds
        /// is kept in the NetworkInterfaces list.
        /// </summary>
        public static VirtualMachine CreateVirtualMachineModel(string location, 
            string vmSize, string storageName, List<string> nicIds,
            StorageProfile storageProfile)
        {
            var vm = new VirtualMachine
            {
                Location = location,
                HardwareProfile = new HardwareProfile
                {
                    VmSize = vmSize
                },
                NetworkProfile = new NetworkProfile
                {
                   NetworkInterfaces = nicIds.Select(p=>new NetworkInterfaceReference(p)).ToList()                  
                },
                StorageProfile = storageProfile
            };


            return vm;
        }

        /// <summary>
        /// Any platform other than "linux", matched case-insensitively, including null, is treated
        /// as Windows.
        /// </summary>
        private static OSDisk CreateOSDisk(string name, string uri, string platform)
        {
            OperatingSystemTypes type = string.Equals(platform, "linux", StringComparison.InvariantCultureIgnoreCase) ? OperatingSystemTypes.Linux : OperatingSystemTypes.Windows;
            var osDisk = new OSDisk
            {
                Name = name,
                CreateOption = DiskCreateOptionTypes.Attach,
                Vhd = new VirtualHardDisk
                {
                    Uri = uri
                },
                OsType = type
            };
            return osDisk;
        }

        /// <summary>
        /// The data disk also attaches an existing VHD; the caller supplies the LUN, which must be
        /// unique within the VM.
        /// </summary>
        private static DataDisk CreateDataDisk(int lun, string name, string uri)
        {
            var dataDisk = new DataDisk
            {
                Lun = lun,
                Name = name,
                Vhd = new VirtualHardDisk
                {
                    Uri = uri
                },
                CreateOption = DiskCreateOptionTypes.Attach
            };

            return dataDisk;
        }

        /// <summary>
        /// Treats the first blob as the OS disk and every remaining blob as a data disk, in list
        /// order. An empty list makes First throw InvalidOperationException.
        /// </summary>
        public static StorageProfile CreateStorageProfile(List<VirtualDiskBlob> blobs, string containerUri, string targetPlatform)
        {
            var result = new StorageProfile();

            var osBlob = blobs.First();

            // Only the OS blob's size is checked; data blobs are attached whatever their reported
            // size.
            if (osBlob.SizeInGB <= 0)
                throw new Exception("OS disk size must be more than 0 GB");

            var osDisk = CreateOSDisk(osBlob.DiskName, String.Format("{0}/{1}", containerUri, osBlob.BlobName), targetPlatform);
            result.OsDisk = osDisk;

            // LUNs start at 0 and rise by one per data blob, so blobs at positions 1, 2 and 3 get
            // LUNs 0, 1 and 2.
            int lun = 0;
            var dataBlobs = blobs.Skip(1);
            foreach (var blob in dataBlobs)
            {
                
                // DataDisks is created lazily, so a profile built from a single blob leaves it
                // null rather than an empty list.
                if (result.DataDisks == null)
                {

                    result.DataDisks = new List<DataDisk>();
                }
                var dataDisk = CreateDataDisk(lun++, blob.DiskName, string.Format("{0}/{1}", containerUri, blob.BlobName));
                result.DataDisks.Add(dataDisk);

            }

            return result;
        }


        /// <summary>
        /// Converts a byte count to whole GiB by integer division, which truncates: 3221225472
        /// bytes give 3, 1.5 GiB gives 1, and anything under 1 GiB gives 0.
        /// </summary>
        private static int GetGbFromBytes(long bytes)
        {
            // 1024 * 1024 * 1024 is 1073741824, which still fits in an int.
            int gbSize = 1024 * 1024 * 1024;
            int sizeInGb = (int)(bytes / gbSize);
            return sizeInGb;
        }
    }
}
