using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LorreTro.Stubs.Esx;
using Xunit;

namespace LorreTro.Migration.Tests
{
    /// <summary>
    /// Lays out virtual machines in the datastore of the ESX stand-in, a fresh folder of this test run
    /// that a stand-in started here serves, with ESX_SDK_URL pointing at it. Test classes using it join <see cref="Collection"/>, which
    /// runs its tests one at a time and apart from all others, since they share environment variables.
    /// </summary>
    [CollectionDefinition(Collection, DisableParallelization = true)]
    public sealed class EsxDatastore
    {
        public const string Collection = "ESX stand-in";
        public const string Name = "datastore1";
        public const string GuestOS = "windows9srv-64";
        public const int MemoryMB = 1024;
        public const int Cpus = 2;
        public const string MacAddress = "00:0c:29:5a:3c:01";
        public const string Network = "VM Network";
        public const string User = "root";
        public const string Password = "secret";

        public static readonly string Folder = CreateFolder();

        /// <summary>
        /// The address of the stand-in host.
        /// </summary>
        public static readonly string Host = EsxStandIn.Host;

        static string CreateFolder()
        {
            string folder = Path.Combine(Path.Combine(Path.GetTempPath(), "esx-tests-" + Guid.NewGuid().ToString("N")), Name);
            Directory.CreateDirectory(folder);
            var host = new EsxStandIn(folder, User, Password);
            Environment.SetEnvironmentVariable("ESX_SDK_URL", host.Start(0));
            // The tests run in the test host's own domain (xunit.runner.json): the server ends with the process.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Path.GetDirectoryName(folder), true);
            return folder;
        }

        /// <summary>
        /// Opens a session with the stand-in host through the engine.
        /// </summary>
        public static ProviderSession OpenSession()
        {
            return ConversionEngine.GetInstance().CreateSession(Platform.VMware, Host, User, Password);
        }

        /// <summary>
        /// The guest named <paramref name="name"/> among the host's children.
        /// </summary>
        public static ManagedEntity FindVm(ProviderSession session, string name)
        {
            return ConversionEngine.GetInstance().EnumManagementContainers(session)[0].Children.Single(vm => vm.Name == name);
        }

        /// <summary>
        /// Adds a guest with MemoryMB, Cpus, a CD image on IDE 1:0, one NIC (MacAddress on Network) and a
        /// flat disk of <paramref name="diskMB"/> MB on SCSI 0:0 whose first half of sectors and last
        /// sector start with "&lt;name&gt; sector &lt;n&gt;", the rest being zeros. With
        /// <paramref name="snapshots"/> the guest has one snapshot and runs on a delta disk
        /// &lt;name&gt;-000001.vmdk; with <paramref name="rdm"/> it has a raw device mapping on SCSI 0:1.
        /// </summary>
        public static EsxTestVm AddVm(string name, int diskMB = 4, bool running = false, bool snapshots = false, bool rdm = false, bool efi = false)
        {
            string folder = Path.Combine(Folder, name);
            Directory.CreateDirectory(folder);
            long sectors = diskMB * 2048L;

            var disk = new byte[sectors * 512];
            for (long sector = 0; sector < sectors; sector++)
            {
                if (sector < sectors / 2 || sector == sectors - 1)
                    Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0} sector {1}", name, sector)).CopyTo(disk, sector * 512);
            }
            File.WriteAllBytes(Path.Combine(folder, name + "-flat.vmdk"), disk);
            WriteDescriptor(folder, name, sectors, "vmfs", null, "VMFS \"" + name + "-flat.vmdk\"");

            string current = name + ".vmdk";
            string vmsd = string.Empty;
            if (snapshots)
            {
                current = name + "-000001.vmdk";
                WriteDescriptor(folder, name + "-000001", sectors, "vmfsSparse", name + ".vmdk", "VMFSSPARSE \"" + name + "-000001-delta.vmdk\"");
                File.WriteAllBytes(Path.Combine(folder, name + "-000001-delta.vmdk"), new byte[0]);
                vmsd = Settings(".encoding", "UTF-8", "snapshot.lastUID", "1", "snapshot.current", "1",
                    "snapshot0.uid", "1", "snapshot0.filename", name + "-Snapshot1.vmsn", "snapshot0.displayName", "Before update",
                    "snapshot0.numDisks", "1", "snapshot0.disk0.fileName", name + ".vmdk", "snapshot0.disk0.node", "scsi0:0",
                    "snapshot.numSnapshots", "1");
            }
            File.WriteAllText(Path.Combine(folder, name + ".vmsd"), vmsd);

            string vmx = Settings(".encoding", "UTF-8", "config.version", "8", "virtualHW.version", "13",
                "displayName", name, "guestOS", GuestOS, "memSize", MemoryMB.ToString(CultureInfo.InvariantCulture),
                "numvcpus", Cpus.ToString(CultureInfo.InvariantCulture), "firmware", efi ? "efi" : "bios",
                "scsi0.present", "TRUE", "scsi0.virtualDev", "lsisas1068",
                "scsi0:0.present", "TRUE", "scsi0:0.fileName", current,
                "ide1:0.present", "TRUE", "ide1:0.deviceType", "cdrom-image", "ide1:0.fileName", "/vmfs/volumes/" + Name + "/iso/setup.iso",
                "ethernet0.present", "TRUE", "ethernet0.virtualDev", "vmxnet3", "ethernet0.networkName", Network,
                "ethernet0.addressType", "generated", "ethernet0.generatedAddress", MacAddress);
            if (rdm)
            {
                WriteDescriptor(folder, name + "_1", 2097152, "vmfsPassthroughRawDeviceMap", null, "VMFSRDM \"" + name + "_1-rdmp.vmdk\"");
                File.WriteAllBytes(Path.Combine(folder, name + "_1-rdmp.vmdk"), new byte[0]);
                vmx += Settings("scsi0:1.present", "TRUE", "scsi0:1.fileName", name + "_1.vmdk", "scsi0:1.mode", "independent-persistent");
            }
            File.WriteAllText(Path.Combine(folder, name + ".vmx"), vmx);

            if (running)
                Directory.CreateDirectory(Path.Combine(folder, name + ".vmx.lck"));

            return new EsxTestVm(name, folder, disk);
        }

        static void WriteDescriptor(string folder, string name, long sectors, string createType, string parent, string extent)
        {
            File.WriteAllText(Path.Combine(folder, name + ".vmdk"), string.Format(CultureInfo.InvariantCulture,
                "# Disk DescriptorFile\nversion=1\nencoding=\"UTF-8\"\nCID=fffffffe\nparentCID={0}\ncreateType=\"{1}\"\n{2}\n" +
                "# Extent description\nRW {3} {4}\n\n# The Disk Data Base\n#DDB\n\nddb.adapterType = \"lsilogic\"\n" +
                "ddb.geometry.cylinders = \"{5}\"\nddb.geometry.heads = \"64\"\nddb.geometry.sectors = \"32\"\nddb.virtualHWVersion = \"13\"\n",
                parent == null ? "ffffffff" : "fffffffe", createType, parent == null ? string.Empty : "parentFileNameHint=\"" + parent + "\"",
                sectors, extent, sectors / 2048));
        }

        static string Settings(params string[] pairs)
        {
            var text = new StringBuilder();
            for (int i = 0; i < pairs.Length; i += 2)
                text.AppendFormat("{0} = \"{1}\"\n", pairs[i], pairs[i + 1]);
            return text.ToString();
        }
    }

    /// <summary>
    /// A guest laid out by <see cref="EsxDatastore.AddVm"/>; disposing it removes its folder.
    /// </summary>
    public sealed class EsxTestVm : IDisposable
    {
        public EsxTestVm(string name, string folder, byte[] disk)
        {
            Name = name;
            Folder = folder;
            Disk = disk;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The guest's folder in the datastore.
        /// </summary>
        public string Folder { get; private set; }

        /// <summary>
        /// The content of its flat disk.
        /// </summary>
        public byte[] Disk { get; private set; }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
