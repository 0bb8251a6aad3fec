using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;
using Microsoft.Rest;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;

namespace LorreTro.Migration.Azure
{
	/// <summary>
	/// Azure as a conversion target: Import uploads the guest's VHD disks as page blobs to a
	/// storage container and creates a virtual machine on them in a resource group. Azure is not a
	/// source, so the members that read guests raise NotSupportedException.
	/// </summary>
	public sealed class AzureProvider : IPlatformProvider
	{
		const string SubnetName = "default";
		// The guest configuration names no Azure size, so every machine gets this one.
		const string VmSize = "Standard_D2_v3";
		const int ChunkSize = 4 * 1024 * 1024;
		const long BytesPerGB = 1024L * 1024 * 1024;

		CloudBlobContainer container;
		TokenCredentials credential;
		string accountName;
		string subscriptionId;
		string resourceGroup;
		string location;

		/// <summary>
		/// Keeps the subscription and the storage container the disks go to; nothing is reached
		/// before Import, so a wrong key or token fails the import.
		/// </summary>
		/// <param name="address">The blob container URI, e.g. https://account.blob.core.windows.net/vhds,
		/// or path-style http://host:port/account/vhds; the storage account is taken from it.</param>
		/// <param name="userName">"subscriptionId/resourceGroup/location": where the machine is created.</param>
		/// <param name="password">"storageAccountKey;accessToken": the storage account's base64 key and
		/// a bearer token for Azure Resource Manager.</param>
		public void Authenticate(string address, string userName, string password)
		{
			var names = (userName ?? "").Split('/');
			var secrets = (password ?? "").Split(';');
			if (names.Length != 3 || names.Any(string.IsNullOrEmpty))
				ExceptionPolicy.RaiseException(new ArgumentException("Expected subscriptionId/resourceGroup/location", "userName"));
			if (secrets.Length != 2 || secrets.Any(string.IsNullOrEmpty))
				ExceptionPolicy.RaiseException(new ArgumentException("Expected storageAccountKey;accessToken", "password"));

			var uri = new Uri(address);
			var path = uri.AbsolutePath.Trim('/').Split('/');
			accountName = path.Length == 2 ? path[0] : uri.Host.Split('.')[0];
			subscriptionId = names[0];
			resourceGroup = names[1];
			location = names[2];
			container = new CloudBlobContainer(uri, new StorageCredentials(accountName, secrets[0]));
			credential = new TokenCredentials(secrets[1]);
		}

		/// <summary>
		/// Uploads the hard disks (IDE then SCSI; the first is the OS disk) and creates the machine,
		/// named after the guest, with a public IP, a virtual network, a network interface and an
		/// availability set.
		/// Only VHD files are taken; false when the worker cancels the upload.
		/// </summary>
		public bool Import(GuestConfiguration config, BackgroundWorker worker)
		{
			var disks = (config.IDEControllers ?? new Controller[0]).Concat(config.SCSIControllers ?? new Controller[0])
				.SelectMany(c => c.Disks).OfType<GuestHardDiskDrive>()
				.Where(d => !d.IsPhysicalDisk && !string.IsNullOrEmpty(d.Connection)).ToList();
			if (disks.Count == 0)
				ExceptionPolicy.RaiseException(new InvalidOperationException(string.Format("{0} has no virtual hard disk to import.", config.Name)));
			foreach (var disk in disks.Where(d => !string.Equals(Path.GetExtension(d.Connection), ".vhd", StringComparison.OrdinalIgnoreCase)))
				ExceptionPolicy.RaiseException(new NotSupportedException(string.Format("Azure takes VHD disks only; convert {0} to a fixed VHD first.", disk.Connection)));

			container.CreateIfNotExists();
			var blobs = new List<VirtualDiskBlob>();
			for (int i = 0; i < disks.Count; i++)
			{
				var blob = new VirtualDiskBlob { DiskName = string.Format("{0}-disk{1}", config.Name, i) };
				blob.BlobName = blob.DiskName + ".vhd";
				var message = string.Format("Uploading {0} disk {1} of {2}...", config.Name, i + 1, disks.Count);
				Tracer.TraceInformation(message);
				long length;
				if (!Upload(disks[i].Connection, blob.BlobName, message, worker, out length))
				{
					Tracer.TraceWarning("Upload of {0} cancelled.", config.Name);
					return false;
				}
				// Rounded up, so only an empty disk counts as 0 GB.
				blob.SizeInGB = (int)((length + BytesPerGB - 1) / BytesPerGB);
				blobs.Add(blob);
			}

			// ESX's Windows guest ids all begin with "win"; a guest without one (Hyper-V) stays Windows.
			var os = config.GuestOperatingSystem;
			var platform = string.IsNullOrEmpty(os) || os.StartsWith("win", StringComparison.OrdinalIgnoreCase) ? "windows" : "linux";
			try
			{
				var storageProfile = VirtualMachineHelper.CreateStorageProfile(blobs, container.Uri.AbsoluteUri, platform);
				VirtualMachineHelper.CreatePublicIPAddress(credential, resourceGroup, subscriptionId, location, config.Name + "-ip");
				VirtualMachineHelper.CreateVirtualNetwork(credential, resourceGroup, subscriptionId, location, config.Name + "-vnet", SubnetName);
				VirtualMachineHelper.CreateNetworkInterface(credential, resourceGroup, subscriptionId, location, SubnetName, config.Name + "-vnet", config.Name + "-nic");
				VirtualMachineHelper.CreateAvailabilitySet(credential, resourceGroup, subscriptionId, location, config.Name + "-avset");
				VirtualMachineHelper.CreateVirtualMachine(credential, resourceGroup, subscriptionId, location, accountName, config.Name,
					VmSize, new List<string> { config.Name + "-nic" }, storageProfile);
			}
			catch (AggregateException e)
			{
				// The helper's synchronous calls wrap the service's error.
				ExceptionPolicy.RaiseException(e.InnerException);
			}
			Tracer.TraceInformation("{0} created in {1}.", config.Name, resourceGroup);
			return true;
		}

		/// <summary>
		/// Writes the file to a new page blob 4 MB at a time, skipping chunks that are all zero
		/// (a new page blob reads as zeros); false when the worker cancels.
		/// </summary>
		bool Upload(string path, string blobName, string message, BackgroundWorker worker, out long length)
		{
			var blob = container.GetPageBlobReference(blobName);
			using (var file = File.OpenRead(path))
			{
				length = file.Length;
				blob.Create(length);
				var buffer = new byte[ChunkSize];
				for (long offset = 0; offset < length; )
				{
					if (worker != null && worker.CancellationPending)
						return false;
					int count = file.Read(buffer, 0, (int)Math.Min(ChunkSize, length - offset));
					if (Array.FindIndex(buffer, 0, count, b => b != 0) >= 0)
						blob.WritePages(new MemoryStream(buffer, 0, count), offset);
					offset += count;
					if (worker != null)
						worker.ReportProgress((int)(offset * 100 / length), message);
				}
			}
			return true;
		}

		public PlatformDefaults GetDefaultSettings()
		{
			return new PlatformDefaults { VirtualDiskFormat = DiskFormat.VHD, DefaultGuestDiskLocation = container.Uri.AbsoluteUri };
		}

		/// <summary>
		/// Nothing to impersonate: Azure is reached with the credentials given to Authenticate.
		/// </summary>
		public ImpersonationContext Impersonate()
		{
			return null;
		}

		public void RevertImpersonation(ImpersonationContext context)
		{
		}

		public ManagementScope GetManagementScope() { return TargetOnly<ManagementScope>(); }
		public ReadOnlyCollection<ManagedEntity> EnumManagementContainers() { return TargetOnly<ReadOnlyCollection<ManagedEntity>>(); }
		public string FindGuest(string path, string name) { return TargetOnly<string>(); }
		public GuestConfiguration GetGuestConfiguration(string id) { return TargetOnly<GuestConfiguration>(); }
		public ManagedEntity GetHostConfiguration() { return TargetOnly<ManagedEntity>(); }
		public object GetPropertyValue(PlatformProperties property, params object[] parameters) { return TargetOnly<object>(); }
		public bool SetGuestState(string id, GuestState state) { return TargetOnly<bool>(); }
		public bool GetGuestHardDisks(GuestConfiguration config, string localPath, BackgroundWorker worker) { return TargetOnly<bool>(); }
		public bool CleanupGuestConfiguration(GuestConfiguration config) { return TargetOnly<bool>(); }
		public bool FixupGuestConfiguration(GuestConfiguration config) { return TargetOnly<bool>(); }
		public bool DeployGuest(GuestConfiguration config) { return TargetOnly<bool>(); }

		public void Dispose()
		{
		}

		static T TargetOnly<T>()
		{
			ExceptionPolicy.RaiseException(new NotSupportedException("Azure is a conversion target only; use Import."));
			return default(T);
		}
	}
}
