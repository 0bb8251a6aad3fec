/*
 * Converts virtual disk images to Hyper-V VHD or VHDX files, and attaches a virtual disk to the
 * local host so that its boot partition's volume can be found. DiskManager.Convert validates its
 * arguments and maps the target DiskFormat to a type string and a variant string.
 * StorageConvertImpl then has Hyper-V create an empty disk of the source's capacity through WMI on
 * the configured server, and copies the source contents into it chunk by chunk with DiscUtils.
 * MountedDisk opens and attaches a disk through the native virtual disk API and records its
 * physical path. Its nested Partitions class uses that path to query the local CIMV2 namespace.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Text;
using System.Collections.Generic;
using System.IO;
using DiscUtils;
using DiscUtils.Streams;
using LorreTro.Migration.Diagnostic;
using LorreTro.Migration.Diagnostic.ExceptionHandling;
using Microsoft.Samples.HyperV.Common;
using Microsoft.Samples.HyperV.Storage;
using NativeMethods = LorreTro.Migration.Storage.NativeMethods;
using Utils = LorreTro.Migration.Utils;

namespace LorreTro.Migration.Storage
{
    /// <summary>
    /// A helper class to work with virtual disks
    /// </summary>
    public class DiskManager
    {
        /// <summary>
        /// Convert passes these strings to StorageConvertImpl, which compares them
        /// case-insensitively to choose the Hyper-V format and type.
        /// </summary>
        private const string vhdFormat = "VHD";
        private const string vhdxFormat = "VHDX";
        private const string fixedVariant = "fixed";
        private const string dynamicVariant = "dynamic";

        /// <summary>
        /// "." is the local machine in the WMI scope path built by StorageConvertImpl, so
        /// "\\.\root\virtualization\v2" is used unless a server name is passed in.
        /// </summary>
        private string serverName = ".";

        private string _userName = "administrator";

        private string _password = "PASSWORD_PLACEHOLDER";

        /// <summary>
        /// Set by the constructor that takes an account; null connects as the caller.
        /// </summary>
        private ConnectionOptions connectionOptions;

        /// <summary>
        /// Lets DiscUtils open VHD and VMDK files.
        /// </summary>
        static DiskManager()
        {
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Vhd.Disk).Assembly);
            DiscUtils.Setup.SetupHelper.RegisterAssembly(typeof(DiscUtils.Vmdk.Disk).Assembly);
        }

        /// <summary>
        /// Only reachable through the public constructors. With the one-argument constructor,
        /// connectionOptions stays null.
        /// </summary>
        private DiskManager()
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="serverName"></param>
        public DiskManager(string serverName)
            : this()
        {
            this.serverName = serverName;
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public DiskManager(string serverName, string userName, string password)
            : this(serverName)
        {
            _userName = userName;
            _password = password;
            // This runs after the two assignments above because CreateConnectionOptions reads
            // _userName and _password. Swapping the order would build options with the field
            // defaults instead.
            connectionOptions = CreateConnectionOptions();
        }

        /// <summary>
        /// Builds fresh options on each call from the current account fields, with privileges
        /// enabled, packet-privacy authentication and impersonation. StorageConvertImpl only uses
        /// the copy stored by the three-argument constructor.
        /// </summary>
        public ConnectionOptions CreateConnectionOptions()
        {
            ConnectionOptions options = new ConnectionOptions();
            options.EnablePrivileges = true;
            options.Authentication = AuthenticationLevel.PacketPrivacy;
            options.Impersonation = ImpersonationLevel.Impersonate;

            // WMI requires that this string is 'all-lowercase'
            options.Locale = "MS_409";

            // A null or empty user name leaves Username and Password unset on the options.
            if (!string.IsNullOrEmpty(_userName))
            {
                options.Username = _userName;
                options.Password = _password;
            }

            return options;
        }

        /// <summary>
        /// Converts the input virtual disk to the output virtual disk.Disks must share the same geometry.
        /// </summary>
        /// <param name="fromFormat">The 'input' disk format</param>
        /// <param name="toFormat">The 'output' disk format</param>
        /// <param name="inFileUrl">The 'input' virtual disk file URL</param>
        /// <param name="outFileUrl">The 'output' virtual disk file URL</param>
        public bool Convert(DiskFormat fromFormat, DiskFormat toFormat, string inFileUrl, string outFileUrl, BackgroundWorker worker)
        {
            // Only toFormat decides the output type. For example, VhdxStaticMicrosoft maps to
            // "VHDX" and "dynamic", which StorageConvertImpl turns into VirtualHardDiskFormat.Vhdx
            // with VirtualHardDiskType.Dynamic.
            if (string.IsNullOrEmpty(inFileUrl))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid input file URL", "inFileUrl"));
            }
            if (string.IsNullOrEmpty(outFileUrl))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid output file URL", "outFileUrl"));
            }

            // We need to get 'strings' format representation of the disk,
            // format and variant to call the 'StorageConvertImpl' method. This is because
            // we abstract-away 'DiscUtils' types opened for input and output 
            // streams with our versions.

            string diskType = GetDiskOutputType(toFormat);
            string diskVariant = GetDiskVariant(toFormat);

            // The worker may be null. Progress calls further down use the null-conditional
            // operator.
            return StorageConvertImpl(inFileUrl, outFileUrl, diskType, diskVariant, worker);
        }


        /// <summary>
        /// Attaches virtual disk to the host
        /// </summary>
        /// <param name="path">UNC path to the virtual disk</param>
        /// <returns>Instance of a <seealso cref="MountedDisk"/> class which used to query
        /// A disk's properties.
        /// </returns>
        public MountedDisk AttachVirtualDisk(string path)
        {
            // Constructing MountedDisk opens and attaches the disk at once. The caller owns the
            // result and must dispose it, directly or through DetachVirtualDisk, to detach it
            // again.
            if (string.IsNullOrEmpty(path))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid disk path", "path"));
            }

            return new MountedDisk(path);
        }

        /// <summary>
        /// Detaches a virtual disk from the host
        /// </summary>
        /// <param name="disk"></param>
        public void DetachVirtualDisk(MountedDisk disk)
        {
            if (disk == null)
            {
                ExceptionPolicy.RaiseException(new ArgumentNullException("disk"));
            }
            // Disposal detaches the disk and closes its handle. A second call does nothing because
            // MountedDisk tracks isDisposed.
            disk.Dispose();
        }

        /// <summary>
        /// Gets a disk's format string from the <see cref="DiskFormat"/> enum.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private string GetDiskOutputType(DiskFormat format)
        {
            // Each plain format and its StaticMicrosoft counterpart share one container string.
            // Any other enum value reaches RaiseException.
            if (format == DiskFormat.Vhd || format == DiskFormat.VhdStaticMicrosoft)
            {
                return vhdFormat;
            }
            if (format == DiskFormat.Vhdx || format == DiskFormat.VhdxStaticMicrosoft)
            {
                return vhdxFormat;
            }

            // If RaiseException returns instead of throwing, the empty string goes back to
            // Convert, and StorageConvertImpl then rejects it as an invalid output disk type.
            ExceptionPolicy.RaiseException(new NotImplementedException(
                string.Format("Export to '{0}' format is not supported", format)));
            return string.Empty;
        }

        /// <summary>
        /// Gets a disk's variant string from the <see cref="DiskFormat"/> enum.
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        private string GetDiskVariant(DiskFormat format)
        {
            // The plain Vhd and Vhdx values give "fixed", and the StaticMicrosoft values give
            // "dynamic".
            if (format == DiskFormat.Vhd || format == DiskFormat.Vhdx)
            {
                return fixedVariant;
            }
            if (format == DiskFormat.VhdStaticMicrosoft || format == DiskFormat.VhdxStaticMicrosoft)
            {
                return dynamicVariant;
            }

            ExceptionPolicy.RaiseException(new NotImplementedException(
                string.Format("Export to '{0}' format is not supported", format)));
            return string.Empty;
        }

        /// <summary>
        /// Implementation method for the 'Convert' public static API. See comments of the Convert method.
        /// </summary>
        /// <param name="inFileUrl">The Input (source) Virtual Disk URL</param>
        /// <param name="outFileUrl">The Output (destination) Virtual Disk URL</param>
        /// <param name="outputDiskType">The disk type for the output disk, this is a string value available
        /// to the public DiscUtils library API.
        /// </param>
        /// <param name="outputDiskVariant">The disk variant string for the output disk, this is a string value available
        /// to the public DiscUtils library API.</param>
        private bool ConvertImpl(string inFileUrl, string outFileUrl, string outputDiskType, string outputDiskVariant)
        {
            // Creates the output disk directly with DiscUtils, using the source's capacity and
            // geometry, and pumps the content across with SparseStream.Pump. Unlike
            // StorageConvertImpl, it does not go through Hyper-V or report progress.
            if (string.IsNullOrEmpty(outFileUrl))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid output file URL."));
            }
            if (string.IsNullOrEmpty(outputDiskType))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid output disk type."));
            }
            if (string.IsNullOrEmpty(outputDiskVariant))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid output disk variant."));
            }

            // Open the input disk
            using (VirtualDisk sourceDisk =
                   VirtualDisk.OpenDisk(
                       inFileUrl, FileAccess.Read, string.Empty, string.Empty))
            {
                // Begin converting the source. Open the output disk for write.
                using (VirtualDisk outputDisk = VirtualDisk.CreateDisk(
                        outputDiskType,
                        outputDiskVariant,
                        outFileUrl,
                        sourceDisk.Capacity,
                        sourceDisk.Geometry,
                        string.Empty, string.Empty, null))
                {
                    // A smaller output would truncate the copy, so the method stops with false
                    // before anything is pumped. The created output file is not removed here.
                    if (outputDisk.Capacity < sourceDisk.Capacity)
                    {
                        Tracer.TraceError(
                            "DiskManager.ConvertImpl: The output disk is smaller than the input disk, conversion aborted.");
                        return false;
                    }

                    // Copy (convert) disk's contents.
                    SparseStream.Pump(sourceDisk.Content, outputDisk.Content);
                    return true;
                }
            }
        }

        /// <summary>
        /// Checks count bytes starting at offset. A count of zero returns true.
        /// </summary>
        private static bool IsAllZeros(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                if (buffer[offset + i] != 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Repeats Read until length bytes are in the buffer or the stream returns 0, and returns
        /// the total. For example, with length 4096 and a first read of 1000, the next call asks
        /// for 3096 bytes at offset + 1000.
        /// </summary>
        public static int ReadFully(Stream stream, byte[] buffer, int offset, int length)
        {
            int total = 0;
            int numRead = stream.Read(buffer, offset, length);
            while (numRead > 0)
            {
                total += numRead;
                if (total == length)
                {
                    break;
                }

                numRead = stream.Read(buffer, offset + total, length - total);
            }

            return total;
        }

        /// <summary>
        /// Copies the whole input onto the output in chunks of SparseChunkSize bytes and skips
        /// chunks that are all zero, so those ranges of the output are never written. Progress goes
        /// to the worker as a negated percentage.
        /// </summary>
        private void CopySparseStream(Stream InputStream, Stream OutputStream, int SparseChunkSize, BackgroundWorker worker)
        {
            byte[] buffer = new byte[SparseChunkSize];
            long numWritten = 0;

            // The copy always starts at the beginning of the input, whatever position the stream
            // was at before.
            InputStream.Position = 0;
            while (numWritten < InputStream.Length)
            {

                // The cast cannot overflow because the value never exceeds buffer.Length. The last
                // chunk may be shorter, for example 1000 bytes when 1000 remain.
                int toRead = (int)Math.Min(buffer.Length, InputStream.Length - numWritten);
                int numRead = ReadFully(InputStream, buffer, 0, toRead);
                // ReadFully returns fewer bytes only when the stream ends early. That would leave
                // part of the buffer stale, so it is treated as an I/O error.
                if (toRead != numRead)
                {
                    throw new IOException("Short read");
                }

                if (!IsAllZeros(buffer, 0, numRead))
                {
                    // Position is set on every write because skipped zero chunks leave the output
                    // position behind numWritten.
                    OutputStream.Position = numWritten;
                    OutputStream.Write(buffer, 0, numRead);
                }
                numWritten += numRead;

                if ((numWritten & (16 * 1024 * 1024)) == 0)
                {
                    // The value is the negated percentage done. For example, 8 MiB written of 32
                    // MiB reports -25.
                    worker?.ReportProgress((int)(-100 * numWritten / InputStream.Length));
                }
            }

            // Ensure the destination stream is the right length, even if the source ends with
            // a run of 0's.
            if (OutputStream.Length < InputStream.Length)
            {
                // Writing the input's final byte at the final offset extends the output to the
                // input's length. If that byte is zero, writing it changes nothing else.
                InputStream.Position = InputStream.Length - 1;
                int val = InputStream.ReadByte();
                if (val >= 0)
                {
                    OutputStream.Position = InputStream.Length - 1;
                    OutputStream.WriteByte((byte)val);
                }
            }
            // -100 marks completion in the same negated scale as the reports inside the loop.
            worker?.ReportProgress(-100);
        }

        /// <summary>
        /// Opens the source read-only with DiscUtils and asks Hyper-V's image management service on
        /// serverName to create an empty disk at outFileUrl of the source's capacity. It then opens
        /// that file locally for read-write and copies the content into it. The output path must
        /// therefore be reachable from both the server and this process.
        /// </summary>
        private bool StorageConvertImpl(string inFileUrl, string outFileUrl, string outputDiskType,
            string outputDiskVariant, BackgroundWorker worker)
        {
            if (string.IsNullOrEmpty(outFileUrl))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid output file URL."));
            }
            if (string.IsNullOrEmpty(outputDiskType))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid output disk type."));
            }
            if (string.IsNullOrEmpty(outputDiskVariant))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid output disk variant."));
            }

            // Open the input disk
            using (VirtualDisk sourceDisk =
                   VirtualDisk.OpenDisk(
                       Path.GetFullPath(inFileUrl), FileAccess.Read, string.Empty, string.Empty))
            {
                // Begin converting the source. Open the output disk for write.
                var vhdPath = outFileUrl;
                // A null parent path and a zero differencing flag below create a standalone disk,
                // not a child of another disk.
                string parentPath = null;
                VirtualHardDiskType vhdType;
                VirtualHardDiskFormat vhdFormat;
                // The text after the last backslash is used in the progress message. For example,
                // "D:\vms\a.vhd" gives "a.vhd". With no backslash, LastIndexOf gives -1 and the
                // whole string is kept.
                string sourceVolumeName = inFileUrl.Substring(inFileUrl.LastIndexOf('\\') + 1);

                // Any type other than "VHDX" gives VHD, and any variant other than "dynamic" gives
                // Fixed.
                if (string.Equals(outputDiskType, vhdxFormat, StringComparison.OrdinalIgnoreCase))
                {
                    vhdFormat = VirtualHardDiskFormat.Vhdx;

                    if (string.Equals(outputDiskVariant, dynamicVariant, StringComparison.OrdinalIgnoreCase))
                    {
                        vhdType = VirtualHardDiskType.Dynamic;
                    }
                    else
                    {
                        vhdType = VirtualHardDiskType.Fixed;
                    }
                }
                else
                {
                    vhdFormat = VirtualHardDiskFormat.Vhd;

                    if (string.Equals(outputDiskVariant, dynamicVariant, StringComparison.OrdinalIgnoreCase))
                    {
                        vhdType = VirtualHardDiskType.Dynamic;
                    }
                    else
                    {
                        vhdType = VirtualHardDiskType.Fixed;
                    }
                }
                // The new disk's size comes from the source capacity in bytes, so the capacity
                // check after creation normally passes.
                long vhdSize = sourceDisk.Capacity;
                int bIsDifferencingDrv = 0;
                int bDynamicDrvExpandable = 0;
                int bSupportsPersistentReservations = 0;
                // Hyper-V disk creation is served from the v2 virtualization namespace on the
                // target server, under the account the manager was built with.
                ManagementScope scope = new ManagementScope("\\\\" + serverName + "\\root\\virtualization\\v2", connectionOptions);
                // Create a virtual hard disk object.
                VirtualHardDiskSettingData newVhd = new VirtualHardDiskSettingData(
                    vhdType,
                    vhdFormat,
                    vhdPath,
                    parentPath,

                    vhdSize,
                    bIsDifferencingDrv,
                    bDynamicDrvExpandable,
                    bSupportsPersistentReservations);

                var status = "Creating virtual disk...";
                worker?.ReportProgress(0, status);
                Tracer.TraceInformation(status);

                // The service object and the parameter object are disposed when the block ends.
                // The embedded setting-data instance is built against the service's own WMI path.
                using (ManagementObject imageService = PublicStorageUtilities.GetImageManagementService(scope))
                using (ManagementBaseObject inParams = imageService.GetMethodParameters("CreateVirtualHardDisk"))
                {
                    // Add the input parameters !
                    inParams["VirtualDiskSettingData"] = newVhd.GetVirtualHardDiskSettingDataEmbeddedInstance(serverName,
                        imageService.Path.Path);

                    // Invoke the method and validate the result
                    using (ManagementBaseObject outParams = imageService.InvokeMethod("CreateVirtualHardDisk", inParams, null))
                    {
                        // ValidateOutput checks the method's return status against the same scope.
                        // It runs before the file is opened below, so the disk has been created by
                        // the time it is opened.
                        WmiUtilities.ValidateOutput(outParams, scope);
                    }
                }


                // Path.GetFullPath resolves the path against the current process, not the server
                // that created the file.
                using (VirtualDisk outputDisk = VirtualDisk.OpenDisk(
                        Path.GetFullPath(outFileUrl), FileAccess.ReadWrite, string.Empty, string.Empty))
                {
                    if (outputDisk.Capacity < sourceDisk.Capacity)
                    {
                        Tracer.TraceError(
                            "DiskManager.ConvertImpl: The output disk is smaller than the input disk, conversion aborted.");
                        return false;
                    }

                    // Copy (convert) disk's contents.
                    worker?.ReportProgress(0, string.Format("Converting virtual disk...\n{0}", sourceVolumeName));
                    // The copy uses 4 KiB chunks, so an all-zero range is skipped only when it
                    // covers a whole aligned 4 KiB chunk.
                    CopySparseStream(sourceDisk.Content, outputDisk.Content, 1024*4, worker);
                    
                    outputDisk.Dispose();
                    return true;
                }
            }
        }
    }

    /// <summary>
    /// Owns one native virtual disk handle from open through detach. The disk stays attached until
    /// Dispose or the finalizer runs.
    /// </summary>
    public sealed class MountedDisk : IDisposable
    {
        /// <summary>
        /// Dispose reads these flags to decide which cleanup steps are still due. diskPath is set
        /// only after a successful attach.
        /// </summary>
        private bool isDisposed = false;
        private NativeMethods.VirtualDiskSafeHandle handle;
        private bool isAttached = false;
        private string mountPoint = null;
        private string diskPath = null;

        private MountedDisk()
        {
        }

        internal MountedDisk(string path)
            : this()
        {
            // Version 1 parameters with an RWDepth of 1, together with full access, are used to
            // open the disk before it is attached.
            NativeMethods.OPEN_VIRTUAL_DISK_PARAMETERS openParams = new NativeMethods.OPEN_VIRTUAL_DISK_PARAMETERS()
            {
                Version = NativeMethods.OPEN_VIRTUAL_DISK_VERSION.OPEN_VIRTUAL_DISK_VERSION_1,
                Version1 = new NativeMethods.OPEN_VIRTUAL_DISK_PARAMETERS_Version1() { RWDepth = 1 }
            };
            NativeMethods.VIRTUAL_STORAGE_TYPE storageType = new NativeMethods.VIRTUAL_STORAGE_TYPE()
            {                
                DeviceId = 2,
                VendorId = NativeMethods.VIRTUAL_STORAGE_TYPE_VENDOR_MICROSOFT
            };

            int ret = NativeMethods.OpenVirtualDisk(
                ref storageType,
                path,
                NativeMethods.VIRTUAL_DISK_ACCESS_MASK.VIRTUAL_DISK_ACCESS_ALL,
                NativeMethods.OPEN_VIRTUAL_DISK_FLAG.OPEN_VIRTUAL_DISK_FLAG_NONE,
                ref openParams,
                out this.handle);

            // A non-zero result is a Win32 error code. It is wrapped so that its system message is
            // available.
            if (ret != 0)
            {
                ExceptionPolicy.RaiseException(new Win32Exception(ret));
            }

            NativeMethods.ATTACH_VIRTUAL_DISK_PARAMETERS v1params = new NativeMethods.ATTACH_VIRTUAL_DISK_PARAMETERS()
            {
                Version = NativeMethods.ATTACH_VIRTUAL_DISK_VERSION.ATTACH_VIRTUAL_DISK_VERSION_1
            };

            // The disk is attached without a drive letter being assigned, so its volumes have no
            // letter from this step.
            ret = NativeMethods.AttachVirtualDisk(
                handle,
                IntPtr.Zero,
                NativeMethods.ATTACH_VIRTUAL_DISK_FLAG.ATTACH_VIRTUAL_DISK_FLAG_NO_DRIVE_LETTER,
                0,
                ref v1params,
                IntPtr.Zero);

            // On a failed attach the handle is released and nulled first, so Dispose later skips
            // it.
            if (ret != 0)
            {
                handle.Dispose();
                handle = null;
                ExceptionPolicy.RaiseException(new Win32Exception(ret));
            }

            this.isAttached = true;

            // maxPath is passed by reference and may be updated by the call. The builder receives
            // the disk's physical path.
            int maxPath = 512;
            StringBuilder pathToDisk = new StringBuilder(maxPath / 2);

            ret = NativeMethods.GetVirtualDiskPhysicalPath(handle, ref maxPath, pathToDisk);

            // Cleanup runs in reverse order here, detaching before closing the handle, so a failed
            // path query leaves nothing attached.
            if (ret != 0)
            {
                NativeMethods.DetachVirtualDisk(this.handle, NativeMethods.DETACH_VIRTUAL_DISK_FLAG.DETACH_VIRTUAL_DISK_FLAG_NONE, 0);
                isAttached = false;
                handle.Dispose();
                handle = null;
                ExceptionPolicy.RaiseException(new Win32Exception(ret));
            }

            // Partitions uses this path as the Win32_DiskDrive DeviceID.
            this.diskPath = pathToDisk.ToString();
        }

        /// <summary>
        /// Returns an empty string instead of null.
        /// </summary>
        public string MountPoint
        {
            get { return this.mountPoint ?? string.Empty; }
        }

        /// <summary>
        /// Requires a successful attach, then asks Partitions for the boot partition's logical disk
        /// name. It returns true whatever name, including an empty one, comes back.
        /// </summary>
        public bool MountSystemVolume()
        {
            if (!isAttached || string.IsNullOrEmpty(this.diskPath))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Disk has not been attached."));
            }

            Partitions partitions = new Partitions(this);

            partitions.GetSystemVolumeId();

            return true;
        }

        ~MountedDisk()
        {
            // A false argument means the finalizer is running. Dispose(bool) performs the same
            // native cleanup in both cases.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Works through the state in order: it removes any mount point, detaches while still
        /// attached, and then closes the handle. If a step throws, the exception is swallowed and
        /// isDisposed stays false, so a later call retries the remaining steps.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            try
            {
                if (this.handle != null && !this.handle.IsInvalid)
                {
                    if (this.isAttached)
                    {
                        if (!string.IsNullOrEmpty(this.mountPoint))
                        {
                            NativeMethods.DeleteVolumeMountPoint(mountPoint);
                            this.mountPoint = null;
                        }
                        NativeMethods.DetachVirtualDisk(this.handle, NativeMethods.DETACH_VIRTUAL_DISK_FLAG.DETACH_VIRTUAL_DISK_FLAG_NONE, 0);
                        isAttached = false;
                    }

                    this.handle.Dispose();
                    this.handle = null;
                }
                this.isDisposed = true;
            }
            catch
            {
            }
        }


        class Partitions
        {
            private readonly ManagementScope scope = null;
            private readonly MountedDisk owner = null;
            private readonly List<string> partitionsPath = null;

            private Partitions()
            {
                this.partitionsPath = new List<string>();
                // The query always targets the local machine, where the disk was attached, and not
                // the DiskManager's server.
                this.scope = new ManagementScope(@"\\.\root\CIMV2");
            }

            public Partitions(MountedDisk owner)
                : this()
            {
                this.owner = owner;
            }

            /// <summary>
            /// Lists the partitions of the attached disk, keeps the index of the bootable one, and
            /// returns the Name of the first logical disk tied to that partition. It returns an
            /// empty string if no partition is bootable or no logical disk is found.
            /// </summary>
            public string GetSystemVolumeId()
            {
                try
                {
                    // Backslashes are doubled because WQL string literals use the backslash as an
                    // escape character.
                    var query = new RelatedObjectQuery(
                        string.Format("Win32_DiskDrive.DeviceID='{0}'",
                        this.owner.diskPath.Replace(@"\", @"\\")),
                        "Win32_DiskPartition");
                    int idx = -1;
                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(this.scope, query))
                    {
                        int n = 0;
                        foreach (ManagementObject mo in searcher.Get())
                        {
                            using (mo)
                            {
                                if (Utils.GetPropertyValue<bool>(mo, "Bootable"))
                                {
                                    // If several partitions report Bootable, the last one listed
                                    // wins.
                                    idx = n;
                                }
                                this.partitionsPath.Add(mo.Path.ToString());
                                n++;
                            }
                        }
                    }

                    // idx stays -1 when no partition is bootable, and that case takes this path.
                    if (idx < 0 || idx >= this.partitionsPath.Count ||
                        string.IsNullOrEmpty(this.partitionsPath[idx]))
                    {
                        Tracer.TraceError("MountedDisk.Partitions.GetBootableVolumeId: failed to find bootable partition");
                        return string.Empty;
                    }

                    query = new RelatedObjectQuery(
                        this.partitionsPath[idx],
                        "Win32_LogicalDisk");

                    using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(this.scope, query))
                    {
                        // The first related logical disk's Name is returned, for example "C:". An
                        // empty result set falls through to the empty string at the end.
                        foreach (ManagementBaseObject logicalDisk in searcher.Get())
                        {
                            using (logicalDisk)
                            {
                                // DriveLetter is C:
                                return logicalDisk["Name"] as string;
                            }
                        }
                    }
                }

                catch (Exception ex)
                {
                    // The exception is rethrown only when the policy asks for it. Otherwise the
                    // method returns an empty string.
                    if (ExceptionPolicy.HandleException(ex))
                    {
                        throw;
                    }
                }
                return string.Empty;
            }
        }

    }
}
