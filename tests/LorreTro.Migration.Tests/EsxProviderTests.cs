/*
 * Tests the ESX provider through ConversionEngine on guests that EsxDatastore lays out. The class
 * joins that collection because every test shares the datastore folder and ESX_SDK_URL. Each test
 * adds a guest with AddVm, opens a fresh session, and finds the guest's id with FindVm. It then
 * checks listing, reading the configuration, power changes, disk fetching, cleanup or login. The
 * disk tests download into a new temp folder that is deleted in finally, then inspect
 * disk.Connection and the downloaded file list kept in disk.Value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using DiscUtils;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;
using Xunit;

namespace LorreTro.Migration.Tests
{
    [Collection(EsxDatastore.Collection)]
    public class EsxProviderTests
    {
        readonly ConversionEngine engine = ConversionEngine.GetInstance();

        [Fact]
        public void EnumManagementContainersListsTheHostWithItsGuests()
        {
            // running: true creates the .vmx.lck folder, and the host reports that guest as
            // Running.
            using (var vm = EsxDatastore.AddVm("list01", running: true))
            using (var session = EsxDatastore.OpenSession())
            {
                var host = engine.EnumManagementContainers(session).Single();
                var guest = host.Children.Single(c => c.Name == vm.Name);

                Assert.Equal("hostsystem", host.Type.ToLower());
                Assert.Equal("virtualmachine", guest.Type.ToLower());
                Assert.Same(host, guest.Parent);
                Assert.Equal(EsxDatastore.GuestOS, guest.Properties["OperatingSystem"]);
                // The property is stored as an object, so both sides are converted to int before
                // comparing.
                Assert.Equal((int)ResourceState.Running, (int)guest.Properties["State"]);
                Assert.False((bool)guest.Properties["hasSnapshots"]);
            }
        }

        [Fact]
        public void GetGuestConfigurationReadsTheGuestsHardware()
        {
            using (var vm = EsxDatastore.AddVm("config01", efi: true))
            using (var session = EsxDatastore.OpenSession())
            {
                string id = EsxDatastore.FindVm(session, vm.Name).Id;
                var config = engine.GetGuestConfiguration(session, id);

                Assert.Equal(id, config.Id);
                Assert.Equal(vm.Name, config.Name);
                Assert.Equal(GuestState.SHUTDOWN, config.State);
                Assert.Equal(EsxDatastore.MemoryMB, config.Memory);
                Assert.Equal(EsxDatastore.Cpus, config.CPU.LogicalProcessors);
                // efi: true sets firmware "efi" in the .vmx file, which must be read as generation
                // 2.
                Assert.Equal(2, config.Generation);
                // The CD image sits on IDE 1:0, so the list holds two IDE controllers and the CD
                // is the only disk of the second.
                Assert.Equal(2, config.IDEControllers.Length);
                Assert.IsType<GuestDVDDrive>(config.IDEControllers[1].Disks.Single());
                var disk = Assert.IsType<GuestHardDiskDrive>(Assert.IsType<GuestSCSIController>(config.SCSIControllers.Single()).Disks.Single());
                // Before fetching, Connection is the datastore path, written as "[datastore1]
                // folder/descriptor".
                Assert.Equal("[" + EsxDatastore.Name + "] config01/config01.vmdk", disk.Connection);
                // The default disk is 4 MB, which is 4194304 bytes, so the capacity must be 4096
                // KB.
                Assert.Equal((ulong)vm.Disk.Length / 1024, disk.CapacityInKB);
                Assert.False(disk.IsPhysicalDisk);
                Assert.Equal(EsxDatastore.MacAddress, config.NetworkAdapters.Single().Address);
            }
        }

        [Theory]
        [InlineData(true, GuestState.SHUTDOWN)]
        [InlineData(false, GuestState.RUN)]
        public void SetGuestStatePowersTheGuestOffOrOn(bool running, GuestState state)
        {
            using (var vm = EsxDatastore.AddVm("power01", running: running))
            using (var session = EsxDatastore.OpenSession())
            {
                string id = EsxDatastore.FindVm(session, vm.Name).Id;

                Assert.True(engine.SetGuestState(session, id, state));

                Assert.Equal(state, engine.GetGuestConfiguration(session, id).State);
                // The lock folder tracks power: a running guest powered off loses it, giving
                // running == true == !Exists, and a stopped guest powered on gains it.
                Assert.Equal(running, !Directory.Exists(Path.Combine(vm.Folder, "power01.vmx.lck")));
            }
        }

        [Fact]
        public void GetGuestHardDisksFetchesDisksThatDiscUtilsOpens()
        {
            using (var vm = EsxDatastore.AddVm("disk01"))
            using (var session = EsxDatastore.OpenSession())
            {
                var config = engine.GetGuestConfiguration(session, EsxDatastore.FindVm(session, vm.Name).Id);
                var disk = config.SCSIControllers[0].Disks[0];
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                var worker = new BackgroundWorker() { WorkerReportsProgress = true };
                var progress = new List<int>();
                worker.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);
                try
                {
                    Assert.True(session.Provider.GetGuestHardDisks(config, folder, worker));

                    Assert.Equal(folder + "\\disk01.vmdk", disk.Connection);
                    Assert.Equal(new[] { "disk01.vmdk", "disk01-flat.vmdk" }, ((List<string>)disk.Value).Select(Path.GetFileName));
                    Assert.Contains(100, progress);
                    // Runs DiskManager's static constructor, so whatever it sets up is in place
                    // before VirtualDisk.OpenDisk.
                    RuntimeHelpers.RunClassConstructor(typeof(DiskManager).TypeHandle);
                    using (var opened = VirtualDisk.OpenDisk(disk.Connection, FileAccess.Read, "", ""))
                    {
                        var content = new byte[vm.Disk.Length];
                        Assert.Equal(vm.Disk.Length, opened.Capacity);
                        // ReadFully returns the number of bytes it read, which must equal the
                        // whole disk.
                        Assert.Equal(content.Length, DiskManager.ReadFully(opened.Content, content, 0, content.Length));
                        Assert.Equal(vm.Disk, content);
                    }
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void GetGuestHardDisksFetchesTheWholeSnapshotChain()
        {
            using (var vm = EsxDatastore.AddVm("chain01", snapshots: true))
            using (var session = EsxDatastore.OpenSession())
            {
                var config = engine.GetGuestConfiguration(session, EsxDatastore.FindVm(session, vm.Name).Id);
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                try
                {
                    // A null worker is accepted, meaning no progress is reported.
                    Assert.True(session.Provider.GetGuestHardDisks(config, folder, null));

                    var disk = config.SCSIControllers[0].Disks[0];
                    Assert.Equal(folder + "\\chain01-000001.vmdk", disk.Connection);
                    // The chain is listed from the current delta down to the base, with each
                    // descriptor followed by its extent.
                    Assert.Equal(new[] { "chain01-000001.vmdk", "chain01-000001-delta.vmdk", "chain01.vmdk", "chain01-flat.vmdk" },
                        ((List<string>)disk.Value).Select(Path.GetFileName));
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void RawDeviceMappingsAreNeitherFetchedNorKept()
        {
            using (var vm = EsxDatastore.AddVm("rdm01", rdm: true))
            using (var session = EsxDatastore.OpenSession())
            {
                var config = engine.GetGuestConfiguration(session, EsxDatastore.FindVm(session, vm.Name).Id);
                var controller = config.SCSIControllers.Single();
                var mapping = controller.Disks.Single(d => d.IsPhysicalDisk);
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
                try
                {
                    Assert.True(session.Provider.GetGuestHardDisks(config, folder, null));
                    // Only the base disk's descriptor and flat extent are fetched; neither of the
                    // mapping's files is copied. Sorting with Ordinal gives a fixed order to
                    // compare against.
                    Assert.Equal(new[] { "rdm01-flat.vmdk", "rdm01.vmdk" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
                    // The skipped mapping keeps its datastore path, because nothing was downloaded
                    // for it.
                    Assert.Equal("[" + EsxDatastore.Name + "] rdm01/rdm01_1.vmdk", mapping.Connection);

                    // Cleanup removes the mapping from its controller and clears the CD drive's
                    // Connection.
                    Assert.True(session.Provider.CleanupGuestConfiguration(config));
                    Assert.DoesNotContain(mapping, controller.Disks);
                    Assert.Null(config.IDEControllers[1].Disks.Single().Connection);
                }
                finally
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void HasSnapshotsTellsWhetherTheGuestHasSnapshots(bool snapshots)
        {
            using (var vm = EsxDatastore.AddVm("snapshots01", snapshots: snapshots))
            using (var session = EsxDatastore.OpenSession())
            {
                Assert.Equal(snapshots, EsxDatastore.FindVm(session, vm.Name).Properties["hasSnapshots"]);
            }
        }

        [Theory]
        [InlineData("esx-elsewhere", EsxDatastore.Password, typeof(WebException))]
        [InlineData(null, "wrong", typeof(InvalidCredentialException))]
        [InlineData(null, EsxDatastore.Password, null)]
        public void CreateSessionLogsInWithTheHostsCredentialsOnly(string address, string password, Type error)
        {
            address = address ?? EsxDatastore.Host;
            if (error != null)
                Assert.Throws(error, () => engine.CreateSession(Platform.VMware, address, EsxDatastore.User, password));
            else
                engine.CreateSession(Platform.VMware, address, EsxDatastore.User, password).Dispose();
        }
    }
}
