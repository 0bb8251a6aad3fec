/*
 * Declares the virtdisk.dll and kernel32 calls that attach a disk image to this machine.
 * OpenVirtualDisk yields a VirtualDiskSafeHandle, and AttachVirtualDisk,
 * GetVirtualDiskPhysicalPath and DetachVirtualDisk each need that handle. DeleteVolumeMountPoint
 * takes a path and no handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace LorreTro.Migration.Storage
{
    /// <summary>
    /// The Windows virtual disk API (virtdisk.dll) that attaches disk images to this machine.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Goes into VIRTUAL_STORAGE_TYPE.VendorId next to DeviceId, and the pair tells
        /// OpenVirtualDisk what kind of image the path names.
        /// </summary>
        public static readonly Guid VIRTUAL_STORAGE_TYPE_VENDOR_MICROSOFT = new Guid("EC984AEC-A0F9-47e9-901F-71415A66345B");

        public enum OPEN_VIRTUAL_DISK_VERSION
        {
            OPEN_VIRTUAL_DISK_VERSION_1 = 1
        }

        [Flags]
        public enum VIRTUAL_DISK_ACCESS_MASK
        {
            /// <summary>
            /// Version 1 opens must state their rights in this mask, and ALL covers attaching,
            /// detaching and the path query.
            /// </summary>
            VIRTUAL_DISK_ACCESS_ALL = 0x003f0000
        }

        [Flags]
        public enum OPEN_VIRTUAL_DISK_FLAG
        {
            OPEN_VIRTUAL_DISK_FLAG_NONE = 0
        }

        public enum ATTACH_VIRTUAL_DISK_VERSION
        {
            ATTACH_VIRTUAL_DISK_VERSION_1 = 1
        }

        [Flags]
        public enum ATTACH_VIRTUAL_DISK_FLAG
        {
            /// <summary>
            /// Attaches without giving the disk's volumes drive letters.
            /// </summary>
            ATTACH_VIRTUAL_DISK_FLAG_NO_DRIVE_LETTER = 2
        }

        [Flags]
        public enum DETACH_VIRTUAL_DISK_FLAG
        {
            DETACH_VIRTUAL_DISK_FLAG_NONE = 0
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct VIRTUAL_STORAGE_TYPE
        {
            public int DeviceId;
            public Guid VendorId;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct OPEN_VIRTUAL_DISK_PARAMETERS_Version1
        {
            /// <summary>
            /// With version 1, the number of image levels opened read/write; 1 opens only the image
            /// the path names.
            /// </summary>
            public int RWDepth;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct OPEN_VIRTUAL_DISK_PARAMETERS
        {
            /// <summary>
            /// Version must name the member that was filled in, so it pairs with Version1 here.
            /// </summary>
            public OPEN_VIRTUAL_DISK_VERSION Version;
            public OPEN_VIRTUAL_DISK_PARAMETERS_Version1 Version1;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct ATTACH_VIRTUAL_DISK_PARAMETERS
        {
            public ATTACH_VIRTUAL_DISK_VERSION Version;
            /// <summary>
            /// Must stay zero, as a new struct leaves it.
            /// </summary>
            public int Reserved;
        }

        /// <summary>
        /// Handle to an opened virtual disk, closed with CloseHandle.
        /// </summary>
        public sealed class VirtualDiskSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            /// <summary>
            /// true makes the handle own the native handle, so ReleaseHandle closes it on Dispose
            /// or finalization.
            /// </summary>
            public VirtualDiskSafeHandle()
                : base(true)
            {
            }

            protected override bool ReleaseHandle()
            {
                return CloseHandle(this.handle);
            }
        }

        /// <summary>
        /// Returns a Win32 error code, zero on success, so no SetLastError is needed.
        /// </summary>
        [DllImport("virtdisk.dll", CharSet = CharSet.Unicode)]
        public static extern int OpenVirtualDisk(ref VIRTUAL_STORAGE_TYPE virtualStorageType, string path,
            VIRTUAL_DISK_ACCESS_MASK virtualDiskAccessMask, OPEN_VIRTUAL_DISK_FLAG flags,
            ref OPEN_VIRTUAL_DISK_PARAMETERS parameters, out VirtualDiskSafeHandle handle);

        [DllImport("virtdisk.dll", CharSet = CharSet.Unicode)]
        public static extern int AttachVirtualDisk(VirtualDiskSafeHandle virtualDiskHandle, IntPtr securityDescriptor,
            ATTACH_VIRTUAL_DISK_FLAG flags, int providerSpecificFlags, ref ATTACH_VIRTUAL_DISK_PARAMETERS parameters,
            IntPtr overlapped);

        /// <summary>
        /// The size is in bytes, not characters: a StringBuilder of 260 characters is passed as
        /// 520.
        /// </summary>
        [DllImport("virtdisk.dll", CharSet = CharSet.Unicode)]
        public static extern int GetVirtualDiskPhysicalPath(VirtualDiskSafeHandle virtualDiskHandle, ref int diskPathSizeInBytes,
            StringBuilder diskPath);

        [DllImport("virtdisk.dll", CharSet = CharSet.Unicode)]
        public static extern int DetachVirtualDisk(VirtualDiskSafeHandle virtualDiskHandle, DETACH_VIRTUAL_DISK_FLAG flags,
            int providerSpecificFlags);

        /// <summary>
        /// SetLastError lets a caller read the cause of a false result through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteVolumeMountPoint(string volumeMountPoint);

        /// <summary>
        /// Used only by VirtualDiskSafeHandle.ReleaseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
