/*
 * Tests the Azure provider's Import and VirtualMachineHelper.CreateStorageProfile against one
 * Azurite blob service that the whole class shares. Each test instance gets its own container
 * name, subscription and temp folder, so tests never see each other's blobs or machines. The
 * constructor registers the subscription with AzureCloud, and Dispose deletes both the folder and
 * that subscription's directory under AzureCloud.Root. Open builds a session on the container,
 * Guest writes disk files into the folder and puts them on controllers, and Machine reads back the
 * machine that Import created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AzureStandIn;
using LorreTro.Migration.Azure;
using LorreTro.Migration.ManagementModel;
using Microsoft.Azure.Management.Compute.Models;
using Microsoft.Rest.Azure;
using Xunit;

namespace LorreTro.Migration.Tests
{
	/// <summary>
	/// One Azurite for the class; each test gets its own container and subscription.
	/// </summary>
	public sealed class AzureTests : IClassFixture<Azurite>, IDisposable
	{
		readonly Azurite storage;
		/// <summary>
		/// "N" formats the Guid as 32 hex digits with no hyphens, so the name is 36 lowercase
		/// letters and digits, which is a valid blob container name.
		/// </summary>
		readonly string container = "vhds" + Guid.NewGuid().ToString("N");
		readonly string subscription = Guid.NewGuid().ToString();
		readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

		public AzureTests(Azurite storage)
		{
			this.storage = storage;
			// Open sends "token" by default, so it matches this registration, and
			// AWrongAccessTokenFailsTheImport can show that any other token is refused.
			AzureCloud.AddSubscription(subscription, "token", "group");
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
			// Directory.Delete throws if this path is missing, so Dispose relies on the
			// subscription's directory having been created during the test.
			Directory.Delete(Path.Combine(AzureCloud.Root, "subscriptions", subscription), true);
		}

		AzureProvider Open(string token = "token")
		{
			// The address is the container URI, the location is "subscription/group/region", and
			// the credential joins the account key and the access token with a semicolon; for
			// example, Open("stale") sends "<key>;stale".
			var session = ConversionEngine.GetInstance().CreateSession(Platform.Azure,
				storage.Endpoint + "/" + container, subscription + "/group/westeurope", Azurite.Key + ";" + token);
			return (AzureProvider)session.Provider;
		}

		GuestConfiguration Guest(string os, params string[] disks)
		{
			var ide = new GuestIDEController();
			var scsi = new GuestSCSIController();
			// Every disk is 8192 zero bytes except byte 100, which holds i + 1, so the contents
			// differ. Guest(os, "system.vhd", "data.vhd") gives system.vhd the value 1 on IDE and
			// data.vhd the value 2 on SCSI.
			for (int i = 0; i < disks.Length; i++)
			{
				var path = Path.Combine(folder, disks[i]);
				var data = new byte[8192];
				data[100] = (byte)(i + 1);
				File.WriteAllBytes(path, data);
				(i == 0 ? (Controller)ide : scsi).AddDisk(new GuestHardDiskDrive { Connection = path });
			}
			// The name "web" sets both the machine id that Machine reads and the blob names
			// web-disk0.vhd and web-disk1.vhd.
			return new GuestConfiguration("id") { Name = "web", GuestOperatingSystem = os,
				IDEControllers = new Controller[] { ide }, SCSIControllers = new Controller[] { scsi } };
		}

		static BackgroundWorker Worker()
		{
			return new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
		}

		VirtualMachine Machine()
		{
			// If Import created no machine, this read throws CloudException;
			// ImportStopsWhenTheWorkerCancels relies on that.
			return AzureCloud.Read<VirtualMachine>(AzureCloud.ResourceId(subscription, "group", "Microsoft.Compute/virtualMachines", "web"));
		}

		[Theory]
		[InlineData("ubuntu-64", OperatingSystemTypes.Linux)]
		[InlineData("windows9srv-64", OperatingSystemTypes.Windows)]
		public void ImportUploadsTheDisksAndCreatesAMachineOfTheGuestsOsOnThem(string guestOS, OperatingSystemTypes osType)
		{
			var config = Guest(guestOS, "system.vhd", "data.vhd");

			Assert.True(Open().Import(config, Worker()));

			var vm = Machine();
			var containerUri = storage.Endpoint + "/" + container;
			// Blob names come from the guest name and the disk's position: the IDE disk (index 0)
			// becomes the OS disk, and the SCSI disk (index 1) becomes the only data disk.
			Assert.Equal(containerUri + "/web-disk0.vhd", vm.StorageProfile.OsDisk.Vhd.Uri);
			Assert.Equal(osType, vm.StorageProfile.OsDisk.OsType);
			Assert.Equal(containerUri + "/web-disk1.vhd", vm.StorageProfile.DataDisks.Single().Vhd.Uri);
			// Compares bytes, so the distinct byte 100 proves that each blob holds the file it was
			// taken from.
			Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "system.vhd")), storage.Read(vm.StorageProfile.OsDisk.Vhd.Uri));
			Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "data.vhd")), storage.Read(vm.StorageProfile.DataDisks[0].Vhd.Uri));
		}

		[Fact]
		public void ImportRefusesADiskThatIsNotAVhdBeforeUploading()
		{
			var provider = Open();

			// The ".vhdx" extension on the second disk is refused. The container not existing
			// afterwards shows that the check runs before anything is uploaded, including the
			// valid first disk.
			Assert.Throws<NotSupportedException>(() => provider.Import(Guest("Linux", "system.vhd", "data.vhdx"), Worker()));
			Assert.False(storage.Container(container).Exists());
		}

		[Fact]
		public void ImportStopsWhenTheWorkerCancels()
		{
			var worker = Worker();
			// Cancellation is requested before Import starts, so Import must return false without
			// creating a machine.
			worker.CancelAsync();

			Assert.False(Open().Import(Guest("Linux", "system.vhd"), worker));
			Assert.Throws<CloudException>(() => Machine());
		}

		[Fact]
		public void AWrongAccessTokenFailsTheImport()
		{
			var e = Assert.Throws<CloudException>(() => Open("stale").Import(Guest("Linux", "system.vhd"), Worker()));
			Assert.Equal("InvalidAuthenticationToken", e.Body.Code);
		}

		[Fact]
		public void StorageProfileTakesTheFirstBlobAsTheOsDisk()
		{
			var blobs = new List<VirtualDiskBlob>
			{
				new VirtualDiskBlob { SizeInGB = 1, DiskName = "os", BlobName = "os.vhd" },
				new VirtualDiskBlob { SizeInGB = 1, DiskName = "a", BlobName = "a.vhd" },
				new VirtualDiskBlob { SizeInGB = 1, DiskName = "b", BlobName = "b.vhd" }
			};

			// The first blob becomes the OS disk; the rest become data disks with LUNs counted
			// from 0 in list order, and their URIs are the container plus "/" plus the blob name.
			var profile = VirtualMachineHelper.CreateStorageProfile(blobs, "vhds", "linux");

			Assert.Equal("vhds/os.vhd", profile.OsDisk.Vhd.Uri);
			Assert.Equal(new[] { 0, 1 }, profile.DataDisks.Select(d => d.Lun));
			Assert.Equal(new[] { "vhds/a.vhd", "vhds/b.vhd" }, profile.DataDisks.Select(d => d.Vhd.Uri));
		}

		[Fact]
		public void StorageProfileRefusesAnOsDiskOfZeroSize()
		{
			var blobs = new List<VirtualDiskBlob> { new VirtualDiskBlob { SizeInGB = 0, DiskName = "os", BlobName = "os.vhd" } };

			// xUnit's Assert.Throws<Exception> requires the exact type, so a subclass such as
			// ArgumentException would fail this test.
			Assert.Throws<Exception>(() => VirtualMachineHelper.CreateStorageProfile(blobs, "vhds", "linux"));
		}
	}
}
