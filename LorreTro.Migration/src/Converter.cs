/*
 * Moves a guest from one virtualization platform to another. It converts the guest's virtual hard
 * disks into the target platform's format and then deploys the guest on the target host. Convert
 * runs the whole sequence in order: it reads both platforms' defaults, impersonates on the target,
 * settles the guest location and a target disk directory, and has the source provider retrieve the
 * disks into a local staging folder. It then converts each controller's disks, followed by
 * cleanup, fixup and deployment of the configuration. The disk conversion rewrites each converted
 * drive's Connection inside the shared GuestConfiguration before that same object goes to the
 * cleanup, fixup and deploy calls. Progress goes to an optional BackgroundWorker at stages from 40
 * to 90 percent.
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
    internal sealed class Converter
    {
        /// <summary>
        /// Does no work of its own; the public constructors chain through it.
        /// </summary>
        private Converter()
        {
        }

        public Converter(GuestConfiguration config, string virtualDiskLocation, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider)
            : this()
        {
            this.config = config;
            this.virtualDiskLocation = virtualDiskLocation;
            this.sessionSourceProvider = sessionSourceProvider;
            this.sessionTargetProvider = sessionTargetProvider;

            // The overloads that take tempPath chain here first and then replace this default.
            this.tempLocalPath = System.IO.Path.GetTempPath();
        }

        public Converter(GuestConfiguration config, string virtualDiskLocation, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider,string tempPath)
            :this(config, virtualDiskLocation, sessionSourceProvider, sessionTargetProvider)
        {
            // Runs after the chained constructor, so the caller's path wins over the system temp
            // path.
            this.tempLocalPath = tempPath;
        }

        public Converter(GuestConfiguration config, string virtualDiskLocation, ProviderSession sessionSourceProvider, ProviderSession sessionTargetProvider,string tempPath,BackgroundWorker worker)
            : this(config, virtualDiskLocation, sessionSourceProvider, sessionTargetProvider,tempPath)
        {
            // A null worker means no progress reports and no cancellation checks anywhere in the
            // conversion.
            this.worker = worker;
        }

        #region interface implementation

        /// <summary>
        /// Returns true only when retrieval, conversion, cleanup, fixup and deployment all succeed.
        /// On the path where an exception is swallowed, errors keeps whatever message was set
        /// before the exception, which may be empty.
        /// </summary>
        public bool Convert(out string errors)
        {
            errors = string.Empty;

            if (worker != null)
            {
                worker.ReportProgress(40, "Connect Source and Target");

                // This first cancellation check comes before any directory is created or any disk
                // is touched.
                if (worker.CancellationPending)
                    ExceptionPolicy.RaiseException(new InvalidOperationException("Canceled"));
            }

            // The target defaults supply the fallback guest location and the output disk format.
            // The source defaults supply the input format.
            PlatformDefaults targetDefaults = this.sessionTargetProvider.Provider.GetDefaultSettings();
            
            if (targetDefaults == null)
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Failed to obtain target host defaults"));
            }

            PlatformDefaults sourceDefaults = this.sessionSourceProvider.Provider.GetDefaultSettings();

            if (sourceDefaults == null)
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Failed to obtain source host defaults"));
            }

            ImpersonationContext ctx = null;

            try
            {
                // Impersonation covers all directory and disk work on the target and is reverted
                // in the outer finally.
                ctx = sessionTargetProvider.Provider.Impersonate();

                // Example: an empty Location, the default "D:\VMs" and the name "web" give
                // "D:\VMs\web" after the separator and the name are appended.
                if (string.IsNullOrEmpty(this.config.Location))
                {
                    this.config.Location = targetDefaults.DefaultGuestLocation;
                }

                if (!this.config.Location.EndsWith(@"\"))
                {
                    this.config.Location += @"\";
                }

                this.config.Location += this.config.Name;

                string diskTargetLocation = virtualDiskLocation;

                string tempRemoteRoot = string.Empty;

                // With no disk location given, the disks go into the guest's own folder, and this
                // run creates a fresh directory for them. Example: if "\\srv01\D$\VMs\web" and
                // "..._1" exist but "..._2" does not, i ends at 2 and "..._2" is created.
                if (string.IsNullOrEmpty(diskTargetLocation))
                {
                    diskTargetLocation = this.config.Location;

                    string fullDiskPath = GetRemoteSharePath(diskTargetLocation);
                    
                    tempRemoteRoot = fullDiskPath;
                    
                    string tempFullDiskPath = tempRemoteRoot;
                    int i = 0;

                    DirectoryInfo info = new DirectoryInfo(tempFullDiskPath);
                    while (info.Exists)
                    {
                        ++i;
                        tempFullDiskPath = fullDiskPath + "_" + i.ToString();
                        info = new DirectoryInfo(tempFullDiskPath);
                    }
                    info.Create();

                    tempRemoteRoot = tempFullDiskPath;

                    // Keeps the target-side path and the guest Location in step with the suffixed
                    // directory actually created, for example "D:\VMs\web_2".
                    if (i > 0)
                    {
                        diskTargetLocation = diskTargetLocation + "_" + i.ToString();
                        this.config.Location = diskTargetLocation;
                    }
                }
                else
                {
                    // A caller-supplied location is only mapped to its share path. No directory is
                    // created, so it is also never deleted on failure.
                    tempRemoteRoot = GetRemoteSharePath(diskTargetLocation);
                }

                if (worker != null)
                {
                    worker.ReportProgress(50, "Prepare Temporary Path");
                }

                // The staging folder is named after the guest. It is wiped and recreated so that
                // files from an earlier run cannot mix with this one.
                string tempLocal = this.tempLocalPath + @"\" + config.Name;
                var dirInfo = new DirectoryInfo(tempLocal);
                if (dirInfo.Exists)
                {
                    dirInfo.Delete(true);
                }
                dirInfo.Create();

                if (worker != null)
                {
                    worker.ReportProgress(60, "Start to Convert Disks");
                }

                bool retrieveAndConvert = true;
                try
                {
                    // Conversion runs only if retrieval succeeded. tempRemoteRoot is where the
                    // converted files are written, and diskTargetLocation is the path written back
                    // into each drive's Connection.
                    if (!this.sessionSourceProvider.Provider.GetGuestHardDisks(config, tempLocal,worker)
                        || !this.ConvertDisks(sourceDefaults.VirtualDiskFormat, targetDefaults.VirtualDiskFormat, tempRemoteRoot, diskTargetLocation,worker))
                    {
                        errors = "Failed to convert virtual hard disks.";
                        Tracer.TraceError("Converter.Convert: failed to obtain and convert virtual hard disks.");
                        //recover target directory, when this run created it
                        if (string.IsNullOrEmpty(virtualDiskLocation))
                            Directory.Delete(tempRemoteRoot, true);
                        // The rest of the pipeline is skipped once this flag is false.
                        retrieveAndConvert = false;
                    }
                }
                catch (Exception ex)
                {
                    // Uses the inner exception's message when it has one, so the wrapped cause is
                    // reported rather than the wrapper.
                    errors = string.Format("Failed to convert virtual hard disks: {0}",ex.InnerException != null && !string.IsNullOrEmpty(ex.InnerException.Message)?ex.InnerException.Message : ex.Message);
                    retrieveAndConvert = false;
                }
                finally
                {
                    //delete converted disk from local host
                    dirInfo.Delete(true);

                    // A cancellation seen here overrides the outcome, even after a successful
                    // conversion, and stops before the guest is deployed.
                    if (worker != null)
                    {
                        worker.ReportProgress(90, "Clean up Temporary Path");
                        if (worker.CancellationPending)
                        {
                            errors = string.Format("Canceled!!!");
                            retrieveAndConvert = false;
                        }
                    }
                }
                
                if (!retrieveAndConvert) return false;

                // Cleanup, fixup and deployment must run in this order on the same config. Each
                // step sees the disk connections that were rewritten during conversion.
                if (!this.sessionSourceProvider.Provider.CleanupGuestConfiguration(config))
                {
                    errors = "Failed to prepare guest for conversion.";
                    Tracer.TraceError("Converter.Convert: failed to cleanup guest configuration.");
                    return false;
                }

                if (!this.sessionTargetProvider.Provider.FixupGuestConfiguration(config))
                {
                    errors = "Failed to convert guest configuration.";
                    Tracer.TraceError("Converter.Convert: failed to fixup guest configuration.");
                    return false;
                }

                if (!this.sessionTargetProvider.Provider.DeployGuest(config))
                {
                    errors = "Failed to provision a new virtual machine";
                    Tracer.TraceError("Converter.Convert: failed to provision a new virtual machine.");
                    return false;
                }

            }
            catch (Exception ex)
            {
                // ExceptionPolicy decides whether the exception is rethrown. Otherwise the failure
                // is reported only through the false return.
                if (ExceptionPolicy.HandleException(ex))
                {
                    throw;
                }

                return false;
            }
            finally
            {

                // ctx stays null if Impersonate did not return, so nothing is reverted in that
                // case.
                if (ctx != null)
                {
                    sessionTargetProvider.Provider.RevertImpersonation(ctx);
                }
            }

            return true;
        }
        #endregion

        #region helper methods
        /// <summary>
        /// Helper method to determine the host.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        private bool IsLocalHost(string address)
        {
            // "." and the machine name, compared without regard to case, count as this host. Any
            // other address, including "localhost" or an IP, is treated as remote.
            return address == "." || string.Equals(System.Environment.MachineName, address, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Local targets use the path as is. For remote ones, "D:\VMs\web" on host "srv01" becomes
        /// "\\srv01\D:\VMs\web" and then "\\srv01\D$\VMs\web" when the first colon is replaced by
        /// the drive's administrative share marker.
        /// </summary>
        private string GetRemoteSharePath(string pathDisks)
        {
            bool isLocalHost = this.IsLocalHost(this.sessionTargetProvider.HostAddress);
            
            if (isLocalHost)
            {
                return pathDisks;
            }

            string remoteDriverPath = @"\\" + this.sessionTargetProvider.HostAddress + @"\" + pathDisks;
            int pos = remoteDriverPath.IndexOf(':');
            if(pos > 0)
                remoteDriverPath = remoteDriverPath.Substring(0, pos) + @"$" + remoteDriverPath.Substring(pos + 1);

            return remoteDriverPath;
        }
        
        #endregion

        #region privates
        /// <summary>
        /// Accepts only flat or sparse VMDK sources and VHD or VMDK targets. IDE disks are
        /// converted before SCSI disks, and the first failure stops everything.
        /// </summary>
        private bool ConvertDisks(DiskFormat fromFormat, DiskFormat toFormat, string targetPath,string localHostPath, System.ComponentModel.BackgroundWorker worker)
        {
            if (this.config == null)
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid guest configuration."));
            }

            if (fromFormat != DiskFormat.VMDKFlat && fromFormat != DiskFormat.VMDKSparse)
            {
                ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("fromFormat"));
            }

            if (toFormat != DiskFormat.VHD && toFormat != DiskFormat.VMDK)
            {
                ExceptionPolicy.RaiseException(new ArgumentOutOfRangeException("toFormat"));
            }

            if (string.IsNullOrEmpty(targetPath))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid path", "targetPath"));
            }

            if (worker != null)
            {
                // Cancellation is honoured here only before any disk has been converted.
                worker.ReportProgress(70, "Conversion...");
                if (worker.CancellationPending)
                {
                    Tracer.TraceError("Canceled!!!");
                    return false;
                }
            }
            DiskManager manager = new DiskManager();

            if (!ConvertControllerDisks(manager, this.config.IDEControllers, fromFormat, toFormat, targetPath, localHostPath)
                || !ConvertControllerDisks(manager, this.config.SCSIControllers, fromFormat, toFormat, targetPath, localHostPath))
            {
                Tracer.TraceError("ConversionEngine.ConvertDisks: failed to convert disks.");
                return false;
            }

            if (worker != null)
            {
                // From this point, cancellation no longer undoes the work: the conversion is
                // reported as successful, and Convert's finally block decides the final outcome.
                worker.ReportProgress(80, "Conversion done.");
                if (worker.CancellationPending)
                {
                    Tracer.TraceError("Ignore canceled action!!!");
                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Empty or null controller arrays and disk lists count as success. Drives that are not
        /// GuestHardDiskDrive, are physical, or have no connection are left untouched.
        /// </summary>
        private static bool ConvertControllerDisks(DiskManager diskManager, Controller[] controllers, DiskFormat fromFormat, DiskFormat toFormat, string targetPath,string localHostPath)
        {
            if (controllers == null || controllers.Length == 0)
            {
                return true;
            }

            foreach (var controller in controllers)
            {
                if (controller.Disks == null || controller.Disks.Count == 0)
                {
                    continue;
                }

                foreach (var drive in controller.Disks)
                {
                    if (!(drive is GuestHardDiskDrive))
                    {
                        continue;
                    }

                    if (drive.IsPhysicalDisk)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(drive.Connection))
                    {
                        continue;
                    }

                    // The output name is the source file name with the target format's extension,
                    // .vhd or .vmdk.
                    string relativeOutputPath = GetRelativeOutputPath(drive.Connection,toFormat);

                    // Example: targetPath "\\srv01\D$\VMs\web" and the input
                    // "C:\tmp\web\disk1.vmdk" converted to VHD give
                    // "\\srv01\D$\VMs\web\disk1.vhd".
                    var targetFile = targetPath + @"\" + relativeOutputPath;

                    Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: converting '{0}' from {1} to {2}.", drive.Connection, fromFormat, toFormat);

                    if (!diskManager.Convert(fromFormat, toFormat, drive.Connection, targetFile))
                    {
                        Tracer.TraceError("ConversionEngine.ConvertControllerDisks: failed to convert '{0}'.", drive.Connection);
                        // Drives converted before this failure have already had their sources
                        // deleted and their connections rewritten.
                        return false;
                    }

                    // Source files are deleted only after a successful conversion. When Value
                    // holds a list of file names, every listed file is deleted instead of the
                    // Connection file.
                    try
                    {
                        var fileList = drive.Value as List<string>;

                        // Delete virtual disks.
                        if (fileList != null)
                        {
                            foreach (var fileName in fileList)
                            {
                                Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: deleting '{0}'.", fileName);
                                File.Delete(fileName);    
                            }

                            // Clearing Value stops the file list from being treated as belonging
                            // to the converted disk.
                            drive.Value = null;
                        }
                        else
                        {
                            Tracer.TraceVerbose("ConversionEngine.ConvertControllerDisks: deleting '{0}'.", drive.Connection);
                            File.Delete(drive.Connection);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The result of HandleException is ignored, so a failed delete never stops
                        // the loop or the rewrite below.
                        ExceptionPolicy.HandleException(ex);
                    }

                    // The connection now points at the converted file as the target host sees it,
                    // for example "D:\VMs\web\disk1.vhd".
                    drive.Connection = localHostPath + @"\" + relativeOutputPath;
                    
                }
            }
            return true;
        }

        /// <summary>
        /// Takes the last path segment of the input and replaces its last extension with the target
        /// format's. For example, "C:\tmp\web\disk1.vmdk" becomes "disk1.vhd".
        /// </summary>
        private static string GetRelativeOutputPath(string fileUrl, DiskFormat toFormat)
        {
            // Matches the formats ConvertDisks already checked, so this is reached only for VMDK
            // or VHD.
            if (toFormat != DiskFormat.VMDK && toFormat != DiskFormat.VHD)
            {
                ExceptionPolicy.RaiseException(new NotImplementedException(string.Format("Conversion to format '{0}' is not supported.", toFormat)));
            }

            int i = fileUrl.LastIndexOf('.');
            // Rejects names with no dot or with a dot only at the first character.
            if (i <= 0)
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid input file URL", "fileUrl"));
            }

            string innerResult = fileUrl.Substring(0, i) + (toFormat == DiskFormat.VMDK ? ".vmdk" : ".vhd");

            i = innerResult.LastIndexOf('\\');
            // A bare file name such as "disk1.vmdk" has no backslash and is rejected here, so
            // inputs must include a directory.
            if (i <= 0)
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid input file URL", "fileUrl"));
            }
            return innerResult.Substring(i + 1);
        }

        #endregion

        #region instance data

        /// <summary>
        /// Only the reference is readonly. Convert changes Location, and the disk conversion
        /// changes drive connections and values on this object.
        /// </summary>
        private readonly GuestConfiguration config;
        private readonly ProviderSession sessionSourceProvider;
        private readonly ProviderSession sessionTargetProvider;
        /// <summary>
        /// When empty, disks go into the guest folder and a new directory is created for them.
        /// </summary>
        private string virtualDiskLocation;
        private string tempLocalPath;
        private BackgroundWorker worker;

        #endregion
    }
}
