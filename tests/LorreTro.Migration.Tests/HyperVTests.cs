/*
 * Exercises the Hyper-V provider, the conversion engine and DiskManager against a host kept in a
 * temporary folder, whose path reaches the provider through the HYPERV_STANDIN_ROOT environment
 * variable. HyperVHostFolder builds that folder once per test class with a switches.txt of three
 * networks. Each test constructor points the variable at the folder and opens a fresh
 * ProviderSession, and Dispose closes the session and clears the variables again. Guests are built
 * by NewGuest as a source provider would describe them, passed through Deploy (fixup, then deploy)
 * and read back through the engine. Disk files are dynamic VHDs made with DiscUtils; paths go to
 * the host in backslash form and are turned back to slashes wherever the test itself opens a file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using DiscUtils;
using DiscUtils.Streams;
using LorreTro.Migration.HyperV;
using LorreTro.Migration.HyperV.WmiTools;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;
using Xunit;

namespace LorreTro.Migration.Tests
{
    /// <summary>
    /// A fresh Hyper-V stand-in host (folder) per test class, with three switches.
    /// </summary>
    public sealed class HyperVHostFolder : IDisposable
    {
        public HyperVHostFolder()
        {
            // A GUID in the name keeps each fixture's folder apart, so test classes never see each
            // other's guests, disks or exports.
            Root = Path.Combine(Path.GetTempPath(), "hyperv-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            // Gives the host the three virtual switches that ReadsTheHostConfiguration lists and
            // that UseNetwork "LAN" connects to.
            File.WriteAllLines(Path.Combine(Root, "switches.txt"), new[] { "External LAN", "Internal Host only", "Private Lab" });
        }

        public string Root { get; private set; }

        public void Dispose()
        {
            // The recursive delete removes every guest, disk and export the class's tests left in
            // the folder.
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// Tests in the "HyperV" collection run one after another, which matters because they set and
    /// clear process-wide environment variables.
    /// </summary>
    [CollectionDefinition("HyperV")]
    public class HyperVCollection
    {
    }

    /// <summary>
    /// IClassFixture hands every test of the class the same host folder, while xUnit builds a new
    /// instance, and with it a new session, for each test.
    /// </summary>
    [Collection("HyperV")]
    public class HyperVTests : IClassFixture<HyperVHostFolder>, IDisposable
    {
        readonly HyperVHostFolder host;
        readonly ConversionEngine engine = ConversionEngine.GetInstance();
        readonly ProviderSession session;

        public HyperVTests(HyperVHostFolder host)
        {
            this.host = host;
            // Set before CreateSession so the session opened next works on this class's folder;
            // Dispose clears it again.
            Environment.SetEnvironmentVariable("HYPERV_STANDIN_ROOT", host.Root);
            // No account is given; HostWithCredentialsDeniesOtherAccounts shows that a host with
            // HYPERV_STANDIN_USER set refuses such a session, so this relies on that variable
            // being unset.
            session = engine.CreateSession(Platform.Hyperv, Environment.MachineName, null, null);
        }

        public void Dispose()
        {
            // Clears the user variable too, since the DiskManager theory sets it and leaves the
            // clearing to this method.
            session.Dispose();
            Environment.SetEnvironmentVariable("HYPERV_STANDIN_ROOT", null);
            Environment.SetEnvironmentVariable("HYPERV_STANDIN_USER", null);
        }

        [Fact]
        public void ReadsTheHostConfiguration()
        {
            // The host configuration comes back as a property bag; its "HostConfiguration" entry
            // holds the typed object.
            var config = (HostConfiguration)engine.GetHostConfiguration(session).Properties["HostConfiguration"];

            Assert.Equal(Environment.MachineName, config.Name);
            Assert.Equal(Environment.ProcessorCount, config.TotalPhysicalCores);
            Assert.True(config.AvailableSpaceMB > 0);
            // The default VM location is expected in a "Virtual Machines" folder under the host
            // folder, written with backslashes.
            Assert.Equal(host.Root.Replace('/', '\\') + @"\Virtual Machines", config.DefaultVMLocation);
            // Each switches.txt line becomes one network named after its first word is dropped:
            // "Internal Host only" reads back as "Host only" with connection type Internal, and
            // "Private Lab" as "Lab" with no binding info.
            Assert.Equal(new[] { "LAN External", "Host only Internal", "Lab private" },
                config.VirtualNetworks.Select(n => n.Name + " " + (n.GetBindingInfo() == null ? "private" : n.GetBindingInfo().ConnectionType.ToString())));
        }

        [Fact]
        public void DeploysAGuestAndReadsItBack()
        {
            string disk = NewDisk("web.vhd");
            GuestConfiguration config = Deploy(NewGuest("Web 01", 1, disk));

            // Looking the guest up by name must give the id held in the deployed configuration.
            Assert.Equal(config.Id, engine.FindGuest(session, null, "Web 01"));
            GuestConfiguration read = engine.GetGuestConfiguration(session, config.Id);
            // A freshly deployed guest is expected shut down with the source's settings kept;
            // logical processors are expected as Math.Min(2, ProcessorCount), so 2 on a host with
            // two or more processors and 1 on a single-processor host.
            Assert.Equal(new object[] { "Web 01", GuestState.SHUTDOWN, 2048L, Math.Min(2L, Environment.ProcessorCount), 1, StartupAction.AlwaysStart, 30L, ShutdownAction.ShutDown },
                new object[] { read.Name, read.State, read.Memory, read.CPU.LogicalProcessors, read.Generation, read.AutomaticStartupAction, read.StartupDelay, read.AutomaticShutdownAction });
            // The hard disk stays on IDE controller 0 and still points at the backslash path, and
            // the DVD drive is the only device on controller 1.
            Assert.Equal(disk, read.IDEControllers[0].Disks.OfType<GuestHardDiskDrive>().Single().Connection);
            Assert.IsType<GuestDVDDrive>(read.IDEControllers[1].Disks.Single());
            NetworkAdapter adapter = read.NetworkAdapters.Single();
            // The colon-separated source MAC reads back without separators, marked static, on the
            // switch named in UseNetwork.
            Assert.Equal(new object[] { "00155D010203", true, "LAN" }, new object[] { adapter.Address, adapter.IsStaticMacAddress, adapter.VirtualSwitchName });
            // Location is in backslash form; turning it back to slashes lets Directory.Exists
            // check it on the machine running the tests.
            Assert.True(Directory.Exists(read.Location.Replace('\\', '/')));
        }

        [Fact]
        public void StartsAndStopsAGuest()
        {
            string id = Deploy(NewGuest("Db", 1, NewDisk("db.vhd"))).Id;

            // A deployed guest starts shut down, so the first transition is to RUN; each call's
            // result and the state read back afterwards are both checked.
            Assert.True(engine.SetGuestState(session, id, GuestState.RUN));
            Assert.Equal(GuestState.RUN, engine.GetGuestConfiguration(session, id).State);
            Assert.True(engine.SetGuestState(session, id, GuestState.SHUTDOWN));
            Assert.Equal(GuestState.SHUTDOWN, engine.GetGuestConfiguration(session, id).State);
        }

        [Fact]
        public void RefusesToStopAStoppedGuest()
        {
            string id = Deploy(NewGuest("Idle", 1, NewDisk("idle.vhd"))).Id;

            // Asking for the state the guest is already in returns false instead of succeeding.
            Assert.False(engine.SetGuestState(session, id, GuestState.SHUTDOWN));
        }

        [Fact]
        public void ExportsASnapshotWithTheGuestsDisks()
        {
            string disk = NewDisk("mail.vhd");
            string id = Deploy(NewGuest("Mail", 1, disk)).Id;
            string export = Path.Combine(host.Root, "export");

            // ExportSnapshot is only reachable on HyperVProvider, hence the cast.
            string exported = ((HyperVProvider)session.Provider).ExportSnapshot(id, export, null);

            // The export lands in a folder named after the guest inside the given path.
            Assert.Equal(Path.Combine(export, "Mail"), exported);
            // The exported VHD under "Virtual Hard Disks" must match the source disk byte for
            // byte.
            Assert.Equal(File.ReadAllBytes(disk.Replace('\\', '/')), File.ReadAllBytes(Path.Combine(exported, "Virtual Hard Disks", "mail.vhd")));
            // No snapshot may be left on the guest once the export has finished.
            Assert.Null(WmiProvider.GetLastVirtualSystemSnapshot(Utility.GetTargetComputer(id, session.Provider.GetManagementScope())));
        }

        [Fact]
        public void Generation2PutsTheIdeDisksOnScsi()
        {
            string disk = NewDisk("gen2.vhd");
            string id = Deploy(NewGuest("Gen2", 2, disk)).Id;

            GuestConfiguration read = engine.GetGuestConfiguration(session, id);
            // Generation 2 has no IDE controllers, so the disk NewGuest put on IDE 0 must reappear
            // on a SCSI controller.
            Assert.Empty(read.IDEControllers);
            Assert.Equal(disk, read.SCSIControllers.SelectMany(c => c.Disks).OfType<GuestHardDiskDrive>().Single().Connection);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void FixupKeepsAnExistingDiskOnTheSecondIdeController(int generation)
        {
            string disk = NewDisk("ide1-" + generation + ".vhd");
            GuestConfiguration config = NewGuest("Ide1Gen" + generation, generation, disk);
            // Moves the hard disk from IDE 0 to IDE 1 at address 1, beside the DVD drive at
            // address 0, and marks it Existing.
            DiskDrive drive = config.IDEControllers[0].Disks[0];
            config.IDEControllers[0].RemoveDisk(drive);
            drive.Address = "1";
            drive.Status = DeviceStatus.Existing;
            config.IDEControllers[1].AddDisk(drive);

            GuestConfiguration read = engine.GetGuestConfiguration(session, Deploy(config).Id);
            // Generation 1 may keep the disk on IDE while generation 2 moves it to SCSI, so both
            // controller lists are searched and exactly one hard disk with the path must be found.
            Assert.Equal(disk, read.IDEControllers.Concat(read.SCSIControllers).SelectMany(c => c.Disks).OfType<GuestHardDiskDrive>().Single().Connection);
        }

        [Fact]
        public void DeployFailsWhenADiskFileIsMissing()
        {
            // The path names a file that is never created.
            GuestConfiguration config = NewGuest("Broken", 1, host.Root.Replace('/', '\\') + @"\missing.vhd");

            // Fixup still succeeds; only deployment reports the failure, by returning false rather
            // than throwing.
            Assert.True(session.Provider.FixupGuestConfiguration(config));
            Assert.False(session.Provider.DeployGuest(config));
        }

        [Theory]
        [InlineData(null, null, false)]
        [InlineData("admin", "wrong", false)]
        [InlineData("admin", "secret", true)]
        public void HostWithCredentialsDeniesOtherAccounts(string user, string password, bool admitted)
        {
            // From here the host demands this account; the finally clears both variables whatever
            // the outcome, so later sessions open without credentials.
            Environment.SetEnvironmentVariable("HYPERV_STANDIN_USER", "admin");
            Environment.SetEnvironmentVariable("HYPERV_STANDIN_PASSWORD", "secret");
            try
            {
                // Kept in a Func so Assert.Throws can run it; a null user and a wrong password
                // must both be refused with UnauthorizedAccessException.
                Func<ProviderSession> connect = () => engine.CreateSession(Platform.Hyperv, Environment.MachineName, user, password);
                if (admitted)
                    connect().Dispose();
                else
                    Assert.Throws<UnauthorizedAccessException>(connect);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HYPERV_STANDIN_USER", null);
                Environment.SetEnvironmentVariable("HYPERV_STANDIN_PASSWORD", null);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DiskManagerConvertsAFlatVmdkToAVhdOnTheHost(bool hostRequiresAnAccount)
        {
            // 4 MiB of bytes from a fixed seed, so every run converts the same data.
            var content = new byte[4 * 1024 * 1024];
            new Random(7).NextBytes(content);
            string folder = Directory.CreateDirectory(Path.Combine(host.Root, "esx")).FullName;
            File.WriteAllBytes(Path.Combine(folder, "source-flat.vmdk"), content);
            // A VMDK descriptor whose single extent is 8192 sectors of 512 bytes, exactly the 4
            // MiB of the flat file beside it.
            File.WriteAllText(Path.Combine(folder, "source.vmdk"), "# Disk DescriptorFile\nversion=1\ncreateType=\"vmfs\"\nRW 8192 VMFS \"source-flat.vmdk\"\n");
            // The theory's parameter is part of the file name, so the two cases write separate
            // targets in the shared folder.
            string target = Path.Combine(host.Root, "converted", hostRequiresAnAccount + ".vhd");

            // When the host requires an account, the manager is built with that user and an empty
            // password; Dispose clears the variable afterwards.
            if (hostRequiresAnAccount)
                Environment.SetEnvironmentVariable("HYPERV_STANDIN_USER", "admin");
            var manager = hostRequiresAnAccount ? new DiskManager(Environment.MachineName, "admin", "") : new DiskManager(Environment.MachineName);

            // Convert is given the descriptor, not the flat file; the descriptor names the flat
            // extent.
            Assert.True(manager.Convert(DiskFormat.VMDKFlat, DiskFormat.Vhd, Path.Combine(folder, "source.vmdk"), target, null));

            using (var created = new DiscUtils.Vhd.Disk(target, FileAccess.Read))
            {
                // The converted disk must be a fixed VHD, unlike the dynamic ones NewDisk makes.
                Assert.Equal("fixed", created.DiskTypeInfo.Variant);
                // Only the source's length is compared, so any extra space the created disk holds
                // is ignored.
                Assert.Equal(content, Read(created.Content).Take(content.Length));
            }
        }

        [Fact]
        public void DiskManagerFailsCleanlyForVhdx()
        {
            string target = Path.Combine(host.Root, "vhdx", "target.vhdx");

            // Asking for VHDX output must raise ManagementException; here the source is in slash
            // form and a progress-reporting worker is passed.
            Assert.Throws<ManagementException>(() => new DiskManager(Environment.MachineName).Convert(DiskFormat.VMDKFlat, DiskFormat.Vhdx, NewDisk("vhdx.vhd").Replace('\\', '/'), target, Worker()));
            // Failing cleanly means no partial target file is left behind.
            Assert.False(File.Exists(target));
        }

        /// <summary>
        /// A 4 MiB dynamic VHD with data at its start, named Windows-style as the host names it.
        /// </summary>
        string NewDisk(string name)
        {
            string path = Path.Combine(host.Root, "disks", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Ownership.None leaves the stream to its own using, which closes it only after the
            // disk has been disposed.
            using (var stream = File.Create(path))
            using (var disk = DiscUtils.Vhd.Disk.InitializeDynamic(stream, Ownership.None, 4 * 1024 * 1024))
                disk.Content.Write(new byte[] { 1, 2, 3, 4 }, 0, 4);
            // Returned with backslashes, the way the host reports paths, so it compares equal to
            // the Connection values read back.
            return path.Replace('/', '\\');
        }

        /// <summary>
        /// A guest as a source provider describes it: its disk on IDE 0, a DVD drive on IDE 1, one adapter.
        /// </summary>
        GuestConfiguration NewGuest(string name, int generation, string disk)
        {
            var ide = new GuestIDEController() { Address = "0" };
            ide.AddDisk(new GuestHardDiskDrive() { Connection = disk, Address = "0" });
            var cdrom = new GuestIDEController() { Address = "1" };
            cdrom.AddDisk(new GuestDVDDrive() { Address = "0" });
            return new GuestConfiguration("source-" + name)
            {
                Name = name,
                Memory = 2048,
                CPU = new CPU(2, 8),
                Generation = generation,
                AutomaticStartupAction = StartupAction.AlwaysStart,
                StartupDelay = 30,
                AutomaticShutdownAction = ShutdownAction.ShutDown,
                Location = host.Root.Replace('/', '\\') + @"\Virtual Machines\" + name,
                IDEControllers = new Controller[] { ide, cdrom },
                SCSIControllers = new Controller[0],
                NetworkAdapters = new NetworkAdapter[] { new NetworkAdapter() { Address = "00:15:5D:01:02:03" } },
                UseNetwork = "LAN"
            };
        }

        /// <summary>
        /// Fixup has to run before DeployGuest and both must return true; the same object is
        /// returned so callers can read its Id.
        /// </summary>
        GuestConfiguration Deploy(GuestConfiguration config)
        {
            Assert.True(session.Provider.FixupGuestConfiguration(config));
            Assert.True(session.Provider.DeployGuest(config));
            return config;
        }

        static BackgroundWorker Worker()
        {
            // Registers the DiscUtils VHD assembly so its disk types can be opened by path during
            // the conversion.
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Vhd.Disk).Assembly);
            return new BackgroundWorker() { WorkerReportsProgress = true };
        }

        static byte[] Read(Stream content)
        {
            var buffer = new byte[content.Length];
            // Rewinds first, because earlier writes or reads may have moved the position.
            content.Position = 0;
            content.Read(buffer, 0, buffer.Length);
            return buffer;
        }
    }
}
