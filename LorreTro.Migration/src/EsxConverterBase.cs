/*
 * Converts a guest's VMDK or zeroed-thick VHD disks into VHD or VHDX files for the derived ESX
 * converters, which set _config before calling ConvertDisks. ConvertDisks validates the formats,
 * reports progress at 70 and 80, and converts IDE disks and then SCSI disks through
 * ConvertControllerDisks. A sequence counter shared by both passes keeps output names unique.
 * After each disk converts, its source files are deleted and its Connection is rewritten to the
 * new file, so later steps read the converted disks from the guest configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;

namespace LorreTro.Migration
{
    internal abstract class EsxConverterBase
    {
        /// <summary>
        /// Set by each derived constructor; ConvertControllerDisks changes the disk connections
        /// inside it.
        /// </summary>
        protected GuestConfiguration _config;

        /// <summary>
        /// targetPath is where files are written and localHostPath is the prefix stored back into
        /// each disk's Connection; the two can be the same folder.
        /// </summary>
        protected bool ConvertDisks(
            DiskFormat fromFormat,
            DiskFormat toFormat,
            string targetPath,
            string localHostPath,
            BackgroundWorker worker)
        {
            string message = string.Empty;

            if (_config == null)
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid guest configuration."));
            // Only VMDK and zeroed-thick VHD sources are accepted, and the targets are the four
            // VHD/VHDX variants.
            if (fromFormat != DiskFormat.VMDK && fromFormat != DiskFormat.VHDzeroedThick)
                ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("fromFormat"));
            if (toFormat != DiskFormat.VHD && toFormat != DiskFormat.VHDDynamic && toFormat != DiskFormat.VHDx && toFormat != DiskFormat.VHDxDynamic)
                ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("toFormat"));
            if (string.IsNullOrEmpty(targetPath))
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid path", "targetPath"));

            if (worker != null)
            {
                message = "Conversion...";
                worker.ReportProgress(70, message);
                Tracer.TraceInformation(message);
                // Cancellation is honoured only here, before any disk is converted.
                if (worker.CancellationPending)
                {
                    Tracer.TraceError("Canceled!!!");
                    return false;
                }
            }

            // connect to localhost
            var dm = new DiskManager("localhost");

            // 1. Convert first disk from IDE Controller
            // 2. Convert other disks from IDE Controllers
            // 3. Convert first disk from SCSI Controller
            // 4. Convert other disks from SCSI Controllers
            int seq = 0;
            // seq is passed by ref so the SCSI pass keeps counting from where the IDE pass
            // stopped; a failure in either pass returns false, and disks already converted stay
            // converted.
            if (!ConvertControllerDisks(dm,
                _config.IDEControllers, fromFormat, toFormat, targetPath, localHostPath,
                worker, ref seq))
            {
                Tracer.TraceError("ConversionEngine.ConvertDisks: failed to convert disks.");
                return false;
            }
            if (!ConvertControllerDisks(dm,
                _config.SCSIControllers, fromFormat, toFormat, targetPath, localHostPath,
                worker, ref seq))
            {
                Tracer.TraceError("ConversionEngine.ConvertDisks: failed to convert disks.");
                return false;
            }

            if (worker != null)
            {
                message = "Conversion completed";
                worker.ReportProgress(80, message);
                Tracer.TraceInformation(message);
                // Once every disk is converted, a pending cancel is logged and ignored, and
                // success is still returned.
                if (worker.CancellationPending)
                {
                    Tracer.TraceError("Ignore canceled action!!!");
                    return true;
                }
            }

            return true;
        }

        private static bool ConvertControllerDisks(
            DiskManager diskManager,
            Controller[] controllers,
            DiskFormat fromFormat,
            DiskFormat toFormat,
            string targetPath,
            string localHostPath,
            BackgroundWorker worker,
            ref int seq)
        {
            // A null or empty controller array is not an error, so a guest with no IDE or no SCSI
            // controllers still converts.
            if (controllers == null || controllers.Length == 0)
                return true;

            foreach (var controller in controllers)
            {
                if (controller.Disks == null || controller.Disks.Count == 0)
                    continue;

                foreach (var driveAsObj in controller.Disks)
                {
                    var drive = driveAsObj as GuestHardDiskDrive;
                    // Physical disks, entries that are not GuestHardDiskDrive and drives with no
                    // Connection are skipped and do not advance seq.
                    if (drive == null || drive.IsPhysicalDisk || string.IsNullOrEmpty(drive.Connection))
                        continue;

                    // for the first disk just use known output file name
                    // otherwise, add incremental number to make it unique
                    string outputFileUrl = string.Format(seq == 0 ? "{0}" : "{1:D5}-{0}", GetRelativeOutputPath(drive.Connection, toFormat), seq);
                    // The first converted disk keeps its own name and later ones get a five-digit
                    // prefix, e.g. "...\disk.vmdk" to VHD gives "disk.vhd" at seq 0 and
                    // "00002-disk.vhd" at seq 2.
                    string outputPath = targetPath + "\\" + outputFileUrl;
                    ++seq;
                    Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: converting '{0}' from {1} to {2}.",
                        drive.Connection, fromFormat, toFormat);
                    // seq has already been incremented, and returning here leaves the remaining
                    // disks untouched.
                    if (!diskManager.Convert(fromFormat, toFormat, drive.Connection, outputPath, worker))
                    {
                        Tracer.TraceError("ConversionEngine.ConvertControllerDisks: failed to convert '{0}'.",
                            drive.Connection);
                        return false;
                    }

                    // Sources are deleted only after a successful conversion; a List<string> in
                    // drive.Value lists the temporary files behind the disk, and otherwise the
                    // Connection file itself is deleted.
                    try
                    {
                        // delete all temporary disks used as a source for conversion.
                        var diskList = drive.Value as List<string>;
                        if (diskList != null)
                        {
                            foreach (var diskPath in diskList)
                            {
                                Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: deleting '{0}'.", diskPath);
                                File.Delete(diskPath);
                            }

                            drive.Value = null;
                        }
                        else
                        {
                            Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: deleting '{0}'.", drive.Connection);
                            File.Delete(drive.Connection);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed delete is passed to the exception policy, and the loop then
                        // goes on to point the disk's Connection at localHostPath plus the new
                        // file name.
                        ExceptionPolicy.HandleException(e);
                    }

                    // use new path for output file
                    drive.Connection = localHostPath + "\\" + outputFileUrl;
                }
            }

            return true;
        }

        /// <summary>
        /// Swaps the extension for the target format and keeps only the file name, e.g.
        /// "\\host\vm\disk.vmdk" to VHDX gives "disk.vhdx".
        /// </summary>
        private static string GetRelativeOutputPath(string fileUrl, DiskFormat toFormat)
        {
            if (toFormat != DiskFormat.VHD && toFormat != DiskFormat.VHDDynamic && toFormat != DiskFormat.VHDx && toFormat != DiskFormat.VHDxDynamic)
                ExceptionPolicy.RaiseException(new NotImplementedException(string.Format("Conversion to format '{0}' is not supported.", toFormat)));

            int extStartIndex = fileUrl.LastIndexOf('.');
            // A dot at index 0 or no dot at all is rejected.
            if (extStartIndex <= 0)
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid input file URL", "fileUrl"));

            // we don't use EXT from guest configuration, use default images' file extension
            string extension = ".vhd";
            // VHDx and VHDxDynamic get ".vhdx", and the two VHD variants keep ".vhd".
            if (toFormat == DiskFormat.VHD || toFormat == DiskFormat.VHDDynamic)
                extension = ".vhd";
            if (toFormat == DiskFormat.VHDx || toFormat == DiskFormat.VHDxDynamic)
                extension = ".vhdx";

            string relativePath = fileUrl.Substring(0, extStartIndex) + extension;
            int pathStartIndex = relativePath.LastIndexOf('\\');
            // The path must contain a backslash after its first character, so a bare file name is
            // rejected.
            if (pathStartIndex <= 0)
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid input file URL", "fileUrl"));

            return relativePath.Substring(pathStartIndex + 1);
        }
    }
}
