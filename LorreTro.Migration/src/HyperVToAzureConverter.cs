/*
 * Moves one Hyper-V guest to Azure: it creates a temp folder, optionally exports a snapshot and
 * repoints the guest's disk entries at the exported files, then passes the configuration to
 * AzureProvider.Import. Checked failures return false with a message. Any exception, from these
 * steps or from the providers, is caught and returned as text in errors, so callers only ever see
 * a bool. The caller's GuestConfiguration keeps any disk paths rewritten here.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using LorreTro.Migration.Azure;
using LorreTro.Migration.HyperV;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;

namespace LorreTro.Migration
{
    /// <summary>
    /// Moves a Hyper-V guest to Azure, optionally from an exported snapshot; every exception is
    /// turned into a false result with a message.
    /// </summary>
    internal sealed class HyperVToAzureConverter
    {
        private readonly ProviderSession _sourceProviderSession;
        private readonly ProviderSession _targetProviderSession;
        /// <summary>
        /// With a snapshot, Convert rewrites this shared configuration's disk Connection values in
        /// place.
        /// </summary>
        private GuestConfiguration _config;
        private string _tempPath;
        private readonly BackgroundWorker _worker;

        public HyperVToAzureConverter(ProviderSession sourceProviderSession, ProviderSession targetProviderSession,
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
            try
            {
                // A null or empty folder path is reported as a failure; an exception from creating
                // it is caught below.
                var temporaryPath = Utils.CreateTemporaryPath(_tempPath, _config.Name);
                if (string.IsNullOrEmpty(temporaryPath))
                {
                    errors = "Failed to create temporary directory.";
                    Tracer.TraceError(errors);
                    return false;
                }

                // Any source provider other than HyperVProvider gives null here and ends the run
                // with a message.
                var hypervProvider = _sourceProviderSession.Provider as HyperVProvider;
                if (hypervProvider == null)
                {
                    errors = "Invalid source provider";
                    return false;
                }

                if (_config.MakeSnapshot)
                {
                    // The snapshot is exported into a Snapshot subfolder of the temp folder, and
                    // its disks are looked for in a Virtual Hard Disks folder inside the returned
                    // path.
                    var snapshotPath = hypervProvider.ExportSnapshot(_config.Id, Path.Combine(temporaryPath, "Snapshot"), _worker);
                    var srcDisksPath = string.IsNullOrEmpty(snapshotPath) ? null : Path.Combine(snapshotPath, "Virtual Hard Disks");
                    if (string.IsNullOrEmpty(snapshotPath) || !Directory.Exists(srcDisksPath))
                    {
                        errors = string.Format("Error while creating or exporting snapshot for {0}", _config.Name);
                        return false;
                    }
                    // GetFiles lists only files directly in the disks folder; subfolders are not
                    // searched.
                    var files = Directory.GetFiles(srcDisksPath);
                    foreach (var controller in _config.IDEControllers)
                    {
                        foreach (var disk in controller.Disks)
                        {
                            var conn = Path.GetFileName(disk.Connection);
                            // Matching is by file name alone, so two disks with the same name in
                            // different folders map to the same exported file.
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

                // The target type is checked only after any snapshot export has run.
                var azureProvider = _targetProviderSession.Provider as AzureProvider;
                if (azureProvider == null)
                {
                    errors = "Invalid target provider";
                    return false;
                }

                // Import returns nothing that is checked here, so success means only that it threw
                // no exception.
                azureProvider.Import(_config, _worker);
            }
            catch (Exception e)
            {
                // The inner message, when present, is appended in parentheses, e.g. "Upload
                // failed(timeout)".
                errors = e.Message +
                    ((e.InnerException == null) ? String.Empty : String.Format("({0})", e.InnerException.Message));
                // Exceptions of every type end here with false, including a null config read when
                // the temp path is built.
                return false;
            }

            return true;
        }
    }
}
