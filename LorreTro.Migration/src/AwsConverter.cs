/*
 * Uploads each VHD or VHDX disk of a guest to S3, then imports the uploaded keys as an image and
 * starts an instance from it. Upload walks IDE then SCSI controllers, converts VHDX disks to VHD
 * in a temp folder first, and builds one S3 key per disk. Import hands those keys to the provider,
 * and Run launches the resulting image id. Progress and cancellation all go through the optional
 * BackgroundWorker via ReportProgress and IsCancelled, which do nothing when it is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using LorreTro.Migration.Aws;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using LorreTro.Migration.ManagementModel;
using LorreTro.Migration.Storage;

namespace LorreTro.Migration
{
    public static class AwsConverter
    {
        /// <summary>
        /// Returns the S3 keys uploaded, in IDE then SCSI order; an empty list means an upload
        /// reported failure.
        /// </summary>
        public static List<string> Upload(AmazonProvider provider, GuestConfiguration config, string tempFolder, BackgroundWorker worker)
        {
            var message = string.Format("Uploading {0}...", config.Name);
            // Progress restarts at 0 with the guest-level message before any disk is touched; the
            // per-disk callbacks below report on the same worker.
            ReportProgress(0, message, worker);
            Tracer.TraceInformation(message);

            // Keys are appended in the order disks are visited, so Import later receives them as
            // IDE disks first, then SCSI.
            var s3Keys = new List<string>();

            // Turns false at the first failed upload, and no later disk is uploaded; a guest with
            // no VHD disks returns empty.
            bool isSuccess = true;
            try
            {
                for (int controller = 0; controller < config.IDEControllers.Length; controller++)
                {
                    for (int drive = 0; drive < config.IDEControllers[controller].Disks.Count; drive++)
                    {
                        var vhdPath = config.IDEControllers[controller].Disks[drive].Connection;
                        // The extension test ignores case; a VHDX disk is converted into
                        // tempFolder and vhdPath then names the VHD copy, so the VHD check below
                        // also accepts it.
                        if (string.Equals(Path.GetExtension(vhdPath), ".vhdx", StringComparison.OrdinalIgnoreCase))
                            vhdPath = ConvertVhdxToVhd(vhdPath, tempFolder, worker);

                        // Disks with any other extension get no key and are not uploaded.
                        if (string.Equals(Path.GetExtension(vhdPath), ".vhd", StringComparison.OrdinalIgnoreCase))
                        {
                            var key = config.Name;
                            // Controller and drive are shown 1-based: for guest "web", IDE
                            // controller 0 drive 1 gives "web_IDE_1_2".
                            key = string.Format("{0}_IDE_{1}_{2}", key, (controller + 1), (drive + 1));
                            s3Keys.Add(key);
                            message = String.Format("Uploading {0} IDE controller {1} volume {2}...", config.Name, (controller + 1), (drive + 1));
                            Tracer.TraceVerbose(message);

                            // The callbacks let the provider report percent and poll cancellation;
                            // the trailing 10 is the number of tries.
                            isSuccess = isSuccess && provider.Upload(
                                config.S3Bucket
                                , key
                                , vhdPath
                                , (int percents) => ReportProgress(percents, message, worker)
                                , () => IsCancelled(worker)
                                , 10);
                        }
                    }
                }

                for (int controller = 0; controller < config.SCSIControllers.Length; controller++)
                {
                    for (int drive = 0; drive < config.SCSIControllers[controller].Disks.Count; drive++)
                    {
                        var vhdPath = config.SCSIControllers[controller].Disks[drive].Connection;

                        if (string.Equals(Path.GetExtension(vhdPath), ".vhdx", StringComparison.OrdinalIgnoreCase))
                            vhdPath = ConvertVhdxToVhd(vhdPath, tempFolder, worker);

                        if (string.Equals(Path.GetExtension(vhdPath), ".vhd", StringComparison.OrdinalIgnoreCase))
                        {
                            var key = config.Name;
                            // Same naming as for IDE, e.g. "web_SCSI_2_1" for SCSI controller 1
                            // drive 0.
                            key = string.Format("{0}_SCSI_{1}_{2}", key, (controller + 1), (drive + 1));
                            s3Keys.Add(key);
                            message = String.Format("Uploading {0} SCSI controller {1} volume {2}...", config.Name, (controller + 1), (drive + 1));
                            Tracer.TraceVerbose(message);

                            // Because of the short-circuit, provider.Upload is not called once
                            // isSuccess is false, yet the key is still added; the list is
                            // discarded at the end anyway.
                            isSuccess = isSuccess && provider.Upload(
                                config.S3Bucket
                                , key
                                , vhdPath
                                , (int percents) => ReportProgress(percents, message, worker)
                                , () => IsCancelled(worker)
                                , 10);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Also receives the exception thrown by ConvertVhdxToVhd when a VHDX conversion
                // fails.
                ExceptionPolicy.RaiseException(ex);
            }

            if (!isSuccess)
                return new List<string>();

            return s3Keys;
        }

        /// <summary>
        /// Imports the uploaded keys as "vhd" disks into one image and returns the provider's
        /// result as the image id; callers treat an empty string as failure.
        /// </summary>
        public static string Import(AmazonProvider provider, GuestConfiguration config, List<string> s3Keys, BackgroundWorker worker)
        {
            var message = string.Format("Importing {0}...", config.Name);
            ReportProgress(0, message, worker);
            Tracer.TraceInformation(message);

            // res is only replaced when provider.Import returns; otherwise the empty string is
            // what the caller gets.
            var res = string.Empty;
            try
            {
                res = provider.Import("vhd", config.S3Bucket, s3Keys
                    , (int percents) => ReportProgress(percents, message, worker)
                    , () => IsCancelled(worker));
            }
            catch (Exception ex)
            {
                ExceptionPolicy.RaiseException(ex);
            }

            return res;
        }

        public static string Run(AmazonProvider provider, string imageId, GuestConfiguration config)
        {
            Tracer.TraceInformation(string.Format("Running {0} image", imageId));

            // A guest with no AWS network adapter list is launched with a count of 0.
            var networkAdaptersCount = config.AwsNetworkAdapters == null ? 0 : config.AwsNetworkAdapters.Length;
            var res = string.Empty;
            try
            {
               res = provider.RunInstance(imageId, config.EC2InstanceType, config.EC2Subnet, networkAdaptersCount);
            }
            catch (Exception ex)
            {
                ExceptionPolicy.RaiseException(ex);
            }

            return res;
        }

        /// <summary>
        /// Reports nothing without a worker, as IsCancelled treats null as never cancelled.
        /// </summary>
        private static void ReportProgress(int percent, string message, BackgroundWorker worker)
        {
            if (worker != null)
                worker.ReportProgress(percent, message);
        }

        /// <summary>
        /// A null worker means the run can never be cancelled.
        /// </summary>
        private static bool IsCancelled(BackgroundWorker worker)
        {
            if (worker == null)
                return false;

            return worker.CancellationPending;
        }

        /// <summary>
        /// Converts on the local machine and writes into folder under the source's base name:
        /// "D:\vm\disk1.vhdx" with folder "C:\tmp" becomes "C:\tmp\disk1.vhd".
        /// </summary>
        private static string ConvertVhdxToVhd(string vhdxPath, string folder, BackgroundWorker worker)
        {
            var dm = new DiskManager("localhost");

            var vhdFileName = Path.GetFileNameWithoutExtension(vhdxPath) + ".vhd";
            var vhdPath = Path.Combine(folder, vhdFileName);

            Tracer.TraceInformation("Converting image {0} from VHDX to VHD format.", vhdxPath);
            if (dm.Convert(DiskFormat.VHDx, DiskFormat.VHD, vhdxPath, vhdPath, worker))
                return vhdPath;
            
            // Throws instead of returning a path, so Upload's catch handles the failure rather
            // than uploading a missing file.
            throw new Exception(string.Format("Faild to convert VHDX disk {0} to VHD format", vhdxPath));
        }
    }
}
