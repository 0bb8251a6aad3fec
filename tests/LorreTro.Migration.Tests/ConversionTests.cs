/*
 * Runs end-to-end conversions and checks the result on the target. The constructor creates a
 * Hyper-V root folder holding switches.txt, points HYPERV_STANDIN_ROOT at it, and opens an ESX
 * session and a Hyper-V session. Dispose closes both sessions, clears that variable and
 * AWS_ENDPOINT_URL (which OnAws sets), and deletes the folders. Because these variables are
 * process-wide, the class joins the ESX collection, which runs its tests one at a time. Each test
 * adds an ESX guest, and the AWS and Azure tests convert either that guest directly or the copy
 * that OnHyperV first places on Hyper-V. Success is judged by comparing the uploaded or deployed
 * disk bytes, read with DiscUtils, against EsxTestVm.Disk.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using AzureStandIn;
using DiscUtils;
using LorreTro.Migration.Aws;
using LorreTro.Migration.HyperV.WmiTools;
using LorreTro.Migration.ManagementModel;
using LorreTro.Stubs.Aws;
using Microsoft.Azure.Management.Compute.Models;
using Microsoft.Azure.Management.Network.Models;
using Xunit;

namespace LorreTro.Migration.Tests
{
	/// <summary>
	/// Whole conversions through ConversionEngine, from the ESX and Hyper-V stand-ins to the Hyper-V,
	/// AWS and Azure stand-ins.
	/// </summary>
	[Collection(EsxDatastore.Collection)]
	public sealed class ConversionTests : IDisposable
	{
		readonly ConversionEngine engine = ConversionEngine.GetInstance();
		readonly string hyperVRoot = Path.Combine(Path.GetTempPath(), "conversion-hyperv-" + Guid.NewGuid().ToString("N"));
		readonly string temp = Path.Combine(Path.GetTempPath(), "conversion-temp-" + Guid.NewGuid().ToString("N"));
		readonly ProviderSession esx;
		readonly ProviderSession hyperV;

		public ConversionTests()
		{
			Directory.CreateDirectory(hyperVRoot);
			Directory.CreateDirectory(temp);
			// Writes one switch name, "External LAN", to switches.txt in the Hyper-V root before
			// the Hyper-V session is opened.
			File.WriteAllLines(Path.Combine(hyperVRoot, "switches.txt"), new[] { "External LAN" });
			Environment.SetEnvironmentVariable("HYPERV_STANDIN_ROOT", hyperVRoot);
			esx = EsxDatastore.OpenSession();
			// The Hyper-V session is addressed by this machine's name and given null credentials.
			hyperV = engine.CreateSession(Platform.Hyperv, Environment.MachineName, null, null);
		}

		public void Dispose()
		{
			esx.Dispose();
			hyperV.Dispose();
			// Clears the variables so that later test classes in the same process do not inherit
			// them.
			Environment.SetEnvironmentVariable("HYPERV_STANDIN_ROOT", null);
			Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", null);
			Directory.Delete(hyperVRoot, true);
			Directory.Delete(temp, true);
		}

		[Fact]
		public void ConvertFromEsxToHyperVMovesAGuest()
		{
			using (var vm = EsxDatastore.AddVm("web02"))
			{
				var config = engine.GetGuestConfiguration(esx, EsxDatastore.FindVm(esx, vm.Name).Id);
				config.UseNetwork = "LAN";

				string errors;
				// The temp path is passed with backslashes. The errors text becomes the assertion
				// message, so a failure shows the engine's reason.
				Assert.True(engine.ConvertFromEsxToHyperV(config, null, esx, hyperV, temp.Replace('/', '\\'), Worker(), false, false, out errors), errors);

				AssertDeployed(vm, config);
			}
		}

		[Fact]
		public void ConvertFromEsxToHyperVThatFailsKeepsTheGivenDiskFolder()
		{
			using (var vm = EsxDatastore.AddVm("web03"))
			{
				var config = engine.GetGuestConfiguration(esx, EsxDatastore.FindVm(esx, vm.Name).Id);
				// Deleting the flat extent leaves the descriptor pointing at nothing, so fetching
				// the disk has to fail.
				File.Delete(Path.Combine(vm.Folder, vm.Name + "-flat.vmdk"));
				string disks = Path.Combine(hyperVRoot, "disks");
				Directory.CreateDirectory(disks);
				// Puts an unrelated file in the given disk folder; it must still be there after
				// the failed conversion.
				File.WriteAllText(Path.Combine(disks, "other.vhd"), "kept");

				string errors;
				Assert.False(engine.ConvertFromEsxToHyperV(config, disks.Replace('/', '\\'), esx, hyperV, temp.Replace('/', '\\'), Worker(), false, false, out errors));
				// The whole error text must match exactly, not just contain this message.
				Assert.Equal("Failed to obtain and convert virtual hard disks.", errors);
				Assert.True(File.Exists(Path.Combine(disks, "other.vhd")));
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ConvertFromEsxOrHyperVToAwsRunsTheGuestAsAnInstance(bool fromHyperV)
		{
			// Each case uses its own guest name, and that name is also part of the S3 key checked
			// below.
			using (var vm = EsxDatastore.AddVm(fromHyperV ? "aws02" : "aws01"))
			using (var aws = new AwsStandIn(Path.Combine(temp, "aws"), "AKID", "secret"))
			using (var amazon = OnAws(aws))
			{
				var config = fromHyperV ? OnHyperV(vm) : engine.GetGuestConfiguration(esx, EsxDatastore.FindVm(esx, vm.Name).Id);
				config.MakeSnapshot = true;
				config.S3Bucket = "disks";
				config.EC2InstanceType = "t2.micro";
				config.EC2Subnet = "subnet-1";

				string errors;
				Assert.True(fromHyperV
					? engine.ConvertFromHyperVToAws(config, hyperV, amazon, temp, Worker(), out errors)
					: engine.ConvertFromEsxToAws(config, esx, amazon, temp, Worker(), out errors), errors);

				// Single also asserts that the conversion launched exactly one instance.
				var instance = aws.Instances.Values.Single();
				Assert.Equal(new object[] { "t2.micro", "subnet-1" }, new object[] { instance.InstanceType, instance.SubnetId });
				// The stand-in's guest has its disk on SCSI 0:0; on Hyper-V it boots from IDE 0:0.
				string key = vm.Name + (fromHyperV ? "_IDE_1_1" : "_SCSI_1_1");
				Assert.Equal(new[] { "disks/" + key }, aws.Images[instance.ImageId].Disks);
				// Compares the uploaded object, read as a VHD, with the guest's original flat
				// disk.
				Assert.True(vm.Disk.SequenceEqual(ReadVhd(aws.GetObjectPath("disks", key))));
			}
		}

		[Fact]
		public void ConvertFromEsxToAwsFailsWhenTheBucketIsMissing()
		{
			using (var vm = EsxDatastore.AddVm("aws03"))
			using (var aws = new AwsStandIn(Path.Combine(temp, "aws"), "AKID", "secret"))
			using (var amazon = OnAws(aws))
			{
				var config = engine.GetGuestConfiguration(esx, EsxDatastore.FindVm(esx, vm.Name).Id);
				// OnAws created only the "disks" bucket, so "missing" does not exist.
				config.S3Bucket = "missing";

				string errors;
				Assert.False(engine.ConvertFromEsxToAws(config, esx, amazon, temp, Worker(), out errors));
				// No import task was started, so the conversion failed before reaching the import
				// step.
				Assert.Empty(aws.ImportTasks);
			}
		}

		[Fact]
		public void ConvertFromHyperVToAwsTwiceStartsEachRunInAnEmptyFolder()
		{
			using (var vm = EsxDatastore.AddVm("aws04"))
			using (var aws = new AwsStandIn(Path.Combine(temp, "aws"), "AKID", "secret"))
			using (var amazon = OnAws(aws))
			{
				var config = OnHyperV(vm);
				config.MakeSnapshot = true;
				config.S3Bucket = "disks";

				// Converts the same configuration twice. Each run must succeed on its own, so
				// nothing left by the first run may break the second.
				for (int run = 1; run <= 2; run++)
				{
					string errors;
					Assert.True(engine.ConvertFromHyperVToAws(config, hyperV, amazon, temp, Worker(), out errors), "run " + run + ": " + errors);
				}
				Assert.Equal(2, aws.Instances.Count);
				// After both runs, the guest on Hyper-V must have no snapshot left, even though
				// MakeSnapshot was set.
				Assert.Null(WmiProvider.GetLastVirtualSystemSnapshot(Utility.GetTargetComputer(config.Id, hyperV.Provider.GetManagementScope())));
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ConvertFromEsxOrHyperVToAzureCreatesTheMachine(bool fromHyperV)
		{
			string subscription = Guid.NewGuid().ToString();
			// Builds resource ids in this test's own subscription and in resource group "group".
			Func<string, string, string> id = (type, name) => AzureCloud.ResourceId(subscription, "group", type, name);
			using (var vm = EsxDatastore.AddVm(fromHyperV ? "azure02" : "azure01"))
			using (var storage = new Azurite())
			{
				// Registers "token", which matches the ";token" suffix of the credential on the
				// next line.
				AzureCloud.AddSubscription(subscription, "token", "group");
				var azure = engine.CreateSession(Platform.Azure, storage.Endpoint + "/vhds", subscription + "/group/westeurope", Azurite.Key + ";token");
				var config = fromHyperV ? OnHyperV(vm) : engine.GetGuestConfiguration(esx, EsxDatastore.FindVm(esx, vm.Name).Id);

				string errors;
				Assert.True(fromHyperV
					? engine.ConvertFromHyperVToAzure(config, hyperV, azure, temp, Worker(), out errors)
					: engine.ConvertFromEsxToAzure(config, esx, azure, temp, Worker(), out errors), errors);

				// Reading with type object only checks that the resource exists; a missing
				// resource makes the read throw, as Machine does in AzureTests.
				AzureCloud.Read<object>(id("Microsoft.Network/publicIPAddresses", vm.Name + "-ip"));
				AzureCloud.Read<object>(id("Microsoft.Compute/availabilitySets", vm.Name + "-avset"));
				var nic = AzureCloud.Read<NetworkInterface>(id("Microsoft.Network/networkInterfaces", vm.Name + "-nic"));
				// The NIC must be attached to the "default" subnet of the virtual network named
				// "<guest>-vnet".
				Assert.Equal(id("Microsoft.Network/virtualNetworks", vm.Name + "-vnet") + "/subnets/default", nic.IpConfigurations.Single().Subnet.Id);
				var machine = AzureCloud.Read<VirtualMachine>(id("Microsoft.Compute/virtualMachines", vm.Name));
				Assert.Equal(nic.Id, machine.NetworkProfile.NetworkInterfaces.Single().Id);
				// Windows follows from the guest OS "windows9srv-64" that EsxDatastore gives every
				// guest.
				Assert.Equal(OperatingSystemTypes.Windows, machine.StorageProfile.OsDisk.OsType);
				Assert.Equal(storage.Endpoint + "/vhds/" + vm.Name + "-disk0.vhd", machine.StorageProfile.OsDisk.Vhd.Uri);
				var blob = Path.Combine(temp, "blob.vhd");
				// Saves the downloaded blob to a file so that ReadVhd can open it with DiscUtils.
				File.WriteAllBytes(blob, storage.Read(machine.StorageProfile.OsDisk.Vhd.Uri));
				Assert.True(vm.Disk.SequenceEqual(ReadVhd(blob)));
				azure.Dispose();
			}
		}

		[Fact]
		public void ConvertFromHyperVToAzureReportsAWrongStorageKey()
		{
			using (var storage = new Azurite())
			{
				// The storage key is not Azurite.Key, and the subscription "subscription" is never
				// registered.
				var azure = engine.CreateSession(Platform.Azure, storage.Endpoint + "/vhds", "subscription/group/westeurope", System.Convert.ToBase64String(new byte[64]) + ";token");
				var ide = new GuestIDEController();
				ide.AddDisk(new GuestHardDiskDrive { Connection = Path.Combine(temp, "web.vhd") });
				var config = new GuestConfiguration("id") { Name = "web", IDEControllers = new Controller[] { ide }, SCSIControllers = new Controller[0] };

				string errors;
				Assert.False(engine.ConvertFromHyperVToAzure(config, hyperV, azure, temp, Worker(), out errors));
				// StartsWith is used because the engine's message may continue past this prefix.
				Assert.StartsWith("The remote server returned an error: (403) Server failed to authenticate the request.", errors);
			}
		}

		/// <summary>
		/// Starts the AWS stand-in with a bucket "disks", points AWS_ENDPOINT_URL at it and opens a session.
		/// </summary>
		ProviderSession OnAws(AwsStandIn aws)
		{
			aws.Start();
			aws.CreateBucket("disks");
			// The AWS session created on the next line is expected to use this endpoint; Dispose
			// clears it afterwards.
			Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", aws.Url);
			var amazon = engine.CreateSession(Platform.Amazon, "eu-west-1", "AKID", "secret");
			((AmazonProvider)amazon.Provider).PollInterval = TimeSpan.FromMilliseconds(20);
			return amazon;
		}

		/// <summary>
		/// Brings the ESX guest to Hyper-V first and returns its configuration there.
		/// </summary>
		GuestConfiguration OnHyperV(EsxTestVm vm)
		{
			var config = engine.GetGuestConfiguration(esx, EsxDatastore.FindVm(esx, vm.Name).Id);
			string errors;
			Assert.True(engine.ConvertFromEsxToHyperV(config, null, esx, hyperV, temp.Replace('/', '\\'), Worker(), false, false, out errors), errors);
			// Reads the configuration back from Hyper-V under the same Id, so the AWS and Azure
			// conversions start from the Hyper-V guest.
			return engine.GetGuestConfiguration(hyperV, config.Id);
		}

		static byte[] ReadVhd(string path)
		{
			using (var vhd = new DiscUtils.Vhd.Disk(path, FileAccess.Read))
			{
				// The buffer covers the disk's full virtual capacity, not just the size of the VHD
				// file.
				var content = new byte[vhd.Capacity];
				vhd.Content.Read(content, 0, content.Length);
				return content;
			}
		}

		/// <summary>
		/// The guest now on Hyper-V has the source's settings and a VHD holding the source disk's bytes.
		/// </summary>
		void AssertDeployed(EsxTestVm vm, GuestConfiguration converted)
		{
			var guest = engine.GetGuestConfiguration(hyperV, converted.Id);
			// Memory is boxed as long here, so MemoryMB is cast to long to make the object arrays
			// compare equal.
			Assert.Equal(new object[] { vm.Name, (long)EsxDatastore.MemoryMB, GuestState.SHUTDOWN },
				new object[] { guest.Name, guest.Memory, guest.State });
			// OfType drops the CD drive, and Single requires exactly one hard disk across all the
			// controllers.
			var disk = guest.IDEControllers.Concat(guest.SCSIControllers).SelectMany(c => c.Disks).OfType<GuestHardDiskDrive>().Single();
			Assert.EndsWith(".vhd", disk.Connection);
			using (var vhd = VirtualDisk.OpenDisk(Path.GetFullPath(disk.Connection), FileAccess.Read))
			{
				var content = new byte[vm.Disk.Length];
				vhd.Content.Read(content, 0, content.Length);
				Assert.True(vm.Disk.SequenceEqual(content));
			}
			// A successful conversion must leave the temp folder empty.
			Assert.Empty(Directory.GetFileSystemEntries(temp));
		}

		static BackgroundWorker Worker()
		{
			return new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
		}
	}
}
