/*
 * Moves one Hyper-V guest to AWS in a fixed chain, where each step feeds the next: the temp folder
 * feeds the snapshot export and the upload, the upload's S3 keys feed the import, and the import's
 * image id feeds Run. Each checked failure returns false with a message in errors. Nothing here
 * catches exceptions, so any thrown by the providers or by AwsConverter reach the caller. The
 * caller's GuestConfiguration is changed in place and keeps its rewritten disk paths after the
 * call.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using LorreTro.Migration.Aws;
using LorreTro.Migration.HyperV;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;

namespace LorreTro.Migration
{
    /// <summary>
    /// Moves a Hyper-V guest to AWS: optionally exports a snapshot, uploads its disks, then starts
    /// and runs an import task.
    /// </summary>
    internal sealed class HyperVToAwsConverter
    {
        private readonly ProviderSession _sourceProviderSession;
        private readonly ProviderSession _targetProviderSession;
        /// <summary>
        /// The snapshot step rewrites this configuration's disk Connection values, and the caller
        /// sees those changes.
        /// </summary>
        private GuestConfiguration _config;
        private string _tempPath;
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Arguments are stored without checks; a null config first fails in Convert, when its Name
        /// is read.
        /// </summary>
        public HyperVToAwsConverter(ProviderSession sourceProviderSession, ProviderSession targetProviderSession,
            GuestConfiguration config, string tempPath, BackgroundWorker worker)
        {
            _sourceProviderSession = sourceProviderSession;
            _targetProviderSession = targetProviderSession;
            _config = config;
            _tempPath = tempPath;
            _worker = worker;
        }

        public bool Convert(out string errors)
        {
            errors = string.Empty;
            // The folder is built from _tempPath and the guest name, and a null or empty result is
            // the only failure this step checks for.
            var temporaryPath = Utils.CreateTemporaryPath(_tempPath, _config.Name);
            if (string.IsNullOrEmpty(temporaryPath))
            {
                errors = "Failed to create temporary directory.";
                Tracer.TraceError(errors);
                return false;
            }

            // The as cast gives null for any other provider type, so a wrong source is reported
            // through errors rather than thrown.
            var hypervProvider = _sourceProviderSession.Provider as HyperVProvider;
            if (hypervProvider == null)
            {
                errors = "Invalid source provider";
                return false;
            }

            // With a snapshot, disk entries are repointed to the exported copies, matched by file
            // name only; disks with no matching exported file keep their original path.
            if (_config.MakeSnapshot)
            {
                // The export goes under a Snapshot subfolder of the temp folder, and its disks are
                // expected in a Virtual Hard Disks folder inside the returned path. A null or
                // empty path, or a missing disks folder, ends the run.
                var snapshotPath = hypervProvider.ExportSnapshot(_config.Id, Path.Combine(temporaryPath, "Snapshot"), _worker);
                var srcDisksPath = string.IsNullOrEmpty(snapshotPath) ? null : Path.Combine(snapshotPath, "Virtual Hard Disks");
                if (string.IsNullOrEmpty(snapshotPath) || !Directory.Exists( srcDisksPath))
                {
                    errors = string.Format("Error while creating or exporting snapshot for {0}", _config.Name);
                    return false;
                }
                var files = Directory.GetFiles(srcDisksPath);
                foreach (var controller in _config.IDEControllers)
                {
                    foreach (var disk in controller.Disks)
                    {
                        var conn = Path.GetFileName(disk.Connection);
                        // Contains compares names ordinally and case-sensitively, so "Disk.vhdx"
                        // does not match an exported "disk.vhdx".
                        if (files.Select(p => Path.GetFileName(p)).Contains(conn))
                        {
                            disk.Connection = Path.Combine(srcDisksPath, conn);
                        }
                    }
                }                
                foreach (var controller in _config.SCSIControllers)
                {
                    foreach (var disk in controller.Disks)
                    {
                        var conn = Path.GetFileName(disk.Connection);
                        if (files.Select(p => Path.GetFileName(p)).Contains(conn))
                        {
                            disk.Connection = Path.Combine(srcDisksPath, conn);
                        }
                    }
                }
            }

            // The target type is checked only after any snapshot export, so a wrong target fails
            // after the export has already run.
            var amazonProvider = _targetProviderSession.Provider as AmazonProvider;
            if (amazonProvider == null)
            {
                errors = "Invalid target provider";
                return false;
            }

            // Upload receives the configuration with the Connection values set above, so with a
            // snapshot it gets the exported paths.
            var s3Keys = AwsConverter.Upload(amazonProvider, _config, temporaryPath, _worker);
            // An empty upload result, or an empty image id below, ends the run.
            if (!s3Keys.Any())
            {
                errors = "Failed to upload virtual hard disks.";
                return false;
            }

            var imageId = AwsConverter.Import(amazonProvider, _config, s3Keys, _worker);
            if (string.IsNullOrEmpty(imageId))
            {
                errors = "Failed to import virtual hard disks.";
                return false;
            }

            // Run's outcome is not checked, so reaching this line means success.
            AwsConverter.Run(amazonProvider, imageId, _config);
            return true;
        }
    }
}
