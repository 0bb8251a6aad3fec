using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Amazon.S3;
using LorreTro.Migration.Aws;
using LorreTro.Migration.ManagementModel;
using LorreTro.Stubs.Aws;
using Xunit;

namespace LorreTro.Migration.Tests
{
    /// <summary>
    /// AwsConverter with an AmazonProvider session on the AWS stand-in, which AWS_ENDPOINT_URL points at.
    /// </summary>
    public sealed class AwsTests : IDisposable
    {
        const string Region = "eu-west-1", Key = "AKIDSTANDIN", Secret = "standin-secret";
        readonly string folder = Path.Combine(Path.GetTempPath(), "aws-" + Guid.NewGuid().ToString("N"));
        readonly AwsStandIn aws;
        readonly ProviderSession session;
        readonly AmazonProvider provider;
        /// <summary>
        /// WorkerSupportsCancellation must be true or CancelAsync throws InvalidOperationException;
        /// the worker is never run, it only carries the cancel flag and progress reports.
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };

        public AwsTests()
        {
            aws = new AwsStandIn(Path.Combine(folder, "aws"), Key, Secret);
            aws.Start();
            aws.CreateBucket("disks");
            // Set before the session is created; Dispose clears it so later tests don't inherit
            // it.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", aws.Url);
            session = ConversionEngine.GetInstance().CreateSession(Platform.Amazon, Region, Key, Secret);
            provider = (AmazonProvider)session.Provider;
            provider.PollInterval = TimeSpan.FromMilliseconds(20);
        }

        public void Dispose()
        {
            session.Dispose();
            aws.Dispose();
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void UploadStoresEachVhdDiskUnderItsKey()
        {
            // Only the two .vhd disks are expected back; other.vmdk, second on the SCSI
            // controller, would have been web_SCSI_1_2, which the last assertion checks is absent.
            var config = Guest(Disk("boot.vhd", 3000), Disk("data.vhd", 100), Disk("other.vmdk", 100));

            var keys = AwsConverter.Upload(provider, config, folder, worker);

            Assert.Equal(new[] { "web_IDE_1_1", "web_SCSI_1_1" }, keys);
            Assert.True(File.ReadAllBytes(Path.Combine(folder, "boot.vhd")).SequenceEqual(File.ReadAllBytes(aws.GetObjectPath("disks", "web_IDE_1_1"))));
            Assert.Equal(100, new FileInfo(aws.GetObjectPath("disks", "web_SCSI_1_1")).Length);
            Assert.Null(aws.GetObjectPath("disks", "web_SCSI_1_2"));
        }

        [Fact]
        public void UploadWhoseFirstDiskFailsReturnsNoKeys()
        {
            // The first path names a file that was never written; no key is expected at all, not
            // even for data.vhd, which does exist.
            var config = Guest(Path.Combine(folder, "missing.vhd"), Disk("data.vhd", 100));

            Assert.Empty(AwsConverter.Upload(provider, config, folder, worker));
        }

        [Fact]
        public void ImportReturnsTheImageMadeOfTheUploadedDisks()
        {
            var config = Guest(Disk("boot.vhd", 3000), Disk("data.vhd", 100));
            var keys = AwsConverter.Upload(provider, config, folder, worker);

            var imageId = AwsConverter.Import(provider, config, keys, worker);

            // The image lists its disks as bucket/key, in upload order.
            Assert.Equal(new[] { "disks/web_IDE_1_1", "disks/web_SCSI_1_1" }, aws.Images[imageId].Disks);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(2, 2)]
        public void RunStartsAnInstanceOfTheImage(int adapters, int interfaces)
        {
            var config = Guest(Disk("boot.vhd", 3000));
            config.EC2InstanceType = "t2.micro";
            config.EC2Subnet = "subnet-1";
            config.AwsNetworkAdapters = Enumerable.Range(0, adapters).Select(i => new NetworkAdapter()).ToArray();
            var imageId = AwsConverter.Import(provider, config, AwsConverter.Upload(provider, config, folder, worker), worker);

            var instance = aws.Instances[AwsConverter.Run(provider, imageId, config)];

            Assert.Equal(new object[] { imageId, "t2.micro", "subnet-1", interfaces },
                new object[] { instance.ImageId, instance.InstanceType, instance.SubnetId, instance.NetworkInterfaces });
        }

        [Fact]
        public void AuthenticateRefusesOtherKeys()
        {
            Assert.Throws<AmazonS3Exception>(() => ConversionEngine.GetInstance().CreateSession(Platform.Amazon, Region, Key, "other-secret"));
        }

        [Fact]
        public void UploadCancelledMidwayStoresNothing()
        {
            // Cancels at the first progress report above 0%, so the 40 MiB disk (40 << 20 bytes)
            // must leave no stored object behind.
            worker.ProgressChanged += (sender, e) => { if (e.ProgressPercentage > 0) worker.CancelAsync(); };

            Assert.Empty(AwsConverter.Upload(provider, Guest(Disk("boot.vhd", 40 << 20)), folder, worker));
            Assert.Null(aws.GetObjectPath("disks", "web_IDE_1_1"));
        }

        [Fact]
        public void CancelledImportCancelsTheTask()
        {
            var config = Guest(Disk("boot.vhd", 3000));
            var keys = AwsConverter.Upload(provider, config, folder, worker);
            // Cancelled after the upload and before Import, so only the import is cut short: an
            // empty id, the single task marked "deleted" and no image.
            worker.CancelAsync();

            Assert.Equal("", AwsConverter.Import(provider, config, keys, worker));
            Assert.Equal("deleted", aws.ImportTasks.Values.Single().Status);
            Assert.Empty(aws.Images);
        }

        [Fact]
        public void ImportOfAnEmptyDiskThrows()
        {
            // A zero-byte disk still uploads; only the import is expected to throw.
            var config = Guest(Disk("boot.vhd", 0));
            var keys = AwsConverter.Upload(provider, config, folder, worker);

            Assert.Throws<InvalidOperationException>(() => AwsConverter.Import(provider, config, keys, worker));
        }

        /// <summary>
        /// A guest "web" in bucket "disks" with the first disk on IDE 0, the rest on SCSI 0.
        /// </summary>
        static GuestConfiguration Guest(params string[] disks)
        {
            var ide = new GuestIDEController();
            var scsi = new GuestSCSIController();
            // Disk 0 goes to the IDE controller and every later disk to the SCSI controller, in
            // array order.
            for (int i = 0; i < disks.Length; i++)
                (i == 0 ? (Controller)ide : scsi).AddDisk(new GuestHardDiskDrive { Connection = disks[i] });
            return new GuestConfiguration("web") { Name = "web", S3Bucket = "disks", IDEControllers = new Controller[] { ide }, SCSIControllers = new Controller[] { scsi } };
        }

        string Disk(string name, int size)
        {
            var path = Path.Combine(folder, name);
            var data = new byte[size];
            // Seeding Random with the size makes the bytes repeatable, so two disks of equal size,
            // such as data.vhd and other.vmdk at 100 bytes, get identical contents; size 0 writes
            // an empty file.
            new Random(size).NextBytes(data);
            File.WriteAllBytes(path, data);
            return path;
        }
    }
}
