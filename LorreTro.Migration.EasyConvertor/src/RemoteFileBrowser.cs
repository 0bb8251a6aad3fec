/*
 * Lists disks, folders and files on a local or remote host through WMI in the root\cimv2
 * namespace, as FileSystemEntry items. The constructor builds a single ManagementScope that
 * GetRoots and GetChildren both query. Each entry's Path holds the WMI object path of its folder,
 * which GetChildren binds to before following WMI associations to the subfolders and files.
 * Attributes such as size, flags and the CIM time stamp are read from the returned objects. Errors
 * go through ExceptionPolicy, which decides whether to rethrow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management;

using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.EasyConvertor
{
    /// <summary>
    /// Pairs a host name with the WMI ConnectionOptions, such as credentials, used to reach it.
    /// </summary>
    internal struct TargetConnection
    {
        public TargetConnection(string target, ConnectionOptions options)
            : this()
        {
            this.Target = target;
            this.ConnectionOptions = options;
        }

        public string Target
        {
            get;
            private set;
        }

        public ConnectionOptions ConnectionOptions
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// This class encapsulates how to enumerate remote volumes.
    /// </summary>
    internal sealed class RemoteFileBrowser : FileBrowser
    {
        private readonly ManagementScope scope;

        /// <summary>
        /// The scope for host "server1" is "\\server1\root\cimv2". For the local machine the
        /// ConnectionOptions are left out, since WMI does not accept user credentials on a local
        /// connection.
        /// </summary>
        public RemoteFileBrowser(FileBrowserOptions options, TargetConnection connection)
            : base(options)
        {
            if (string.IsNullOrEmpty(connection.Target))
            {
                ExceptionPolicy.RaiseException(new ArgumentException("Invalid host uri", "connection"));
            }

            this.HostURI = connection.Target;

            string scopeHost = @"\\" + this.HostURI + @"\root\cimv2";
            if (RemoteFileBrowser.IsLocalHyperVServer(this.HostURI))
            {
                this.scope = new ManagementScope(scopeHost);
            }
            else
            {
                this.scope = new ManagementScope(scopeHost, connection.ConnectionOptions);
            }
        }

        public static bool IsLocalHyperVServer(string hostUrl)
        {
            if (string.IsNullOrEmpty(hostUrl))
            {
                return true;
            }

            return hostUrl == "." ||
                string.Equals(Environment.MachineName,
                    hostUrl, StringComparison.OrdinalIgnoreCase) ||
                string.Equals("127.0.0.1", hostUrl, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A handled exception that the policy does not rethrow gives an empty list.
        /// </summary>
        public override ReadOnlyCollection<FileSystemEntry> GetRoots()
        {
            try
            {
                return this.GetLocalLogicalDisks();
            }
            catch (Exception e)
            {
                if (ExceptionPolicy.HandleException(e))
                {
                    throw;
                }
            }

            return EmptyFileSystemCollection;
        }

        public override FileSystemEntry FindDescendant(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// rootEntry.Path must be a WMI object path set by this class, not a plain file path. An
        /// empty Path gives an empty list rather than an error. An options value of 0 falls back to
        /// the browser's options, and folders are listed before files. If an exception is handled
        /// without rethrowing, the items gathered so far are still returned.
        /// </summary>
        public override ReadOnlyCollection<FileSystemEntry> GetChildren(FileSystemEntry rootEntry, FileBrowserOptions options, string filters)
        {
            if (string.IsNullOrEmpty(this.HostURI))
            {
                ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid remote host uri"));
            }

            if (rootEntry == null)
            {
                ExceptionPolicy.RaiseException(new ArgumentNullException("rootEntry"));
            }

            if (string.IsNullOrEmpty(rootEntry.Path))
            {
                return EmptyFileSystemCollection;
            }

            List<FileSystemEntry> children = new List<FileSystemEntry>();

            if (options == 0)
            {
                options = this.Options;
            }

            if (options == 0)
            {
                return children.AsReadOnly();
            }

            try
            {
                // Binds to the folder's WMI object in this browser's scope, so the related objects
                // are read from the same host.
                using (ManagementObject root = new ManagementObject(this.scope, new ManagementPath(rootEntry.Path), null))
                {
                    if ((options & FileBrowserOptions.Directories) == FileBrowserOptions.Directories)
                    {
                        GetContained(rootEntry, children, root, true, filters);
                    }

                    if ((options & FileBrowserOptions.Files) == FileBrowserOptions.Files)
                    {
                        GetContained(rootEntry, children, root, false, filters);
                    }
                }
            }
            catch (Exception e)
            {
                if (ExceptionPolicy.HandleException(e))
                {
                    throw;
                }
            }

            return children.AsReadOnly();
        }

        /// <summary>
        /// Asks WMI for logical disks whose DriveType is 3 or 4, local disks and network drives.
        /// For each disk only the first related Win32_Directory is used, as the root folder, and
        /// its WMI path becomes the entry's Path. A disk with no related directory gets no entry.
        /// FullName is the disk name, such as "C:".
        /// </summary>
        private ReadOnlyCollection<FileSystemEntry> GetLocalLogicalDisks()
        {
            List<FileSystemEntry> children = new List<FileSystemEntry>();

            ObjectQuery query = new ObjectQuery("Select * From Win32_LogicalDisk where DriveType='3' OR DriveType='4'");
            using (ManagementObjectSearcher localDiskSearcher = new ManagementObjectSearcher(this.scope, query))
            using (ManagementObjectCollection disks = localDiskSearcher.Get())
            {
                foreach (ManagementObject diskObj in disks)
                {
                    using (ManagementObjectCollection directories = diskObj.GetRelated("Win32_Directory"))
                    {
                        foreach (ManagementObject root in directories)
                        {
                            try
                            {
                                // The WMI Size value is boxed as UInt64 and must be unboxed to
                                // that type before the conversion to long. A missing size makes
                                // the cast throw, which goes to the policy below.
                                FileSystemEntry entry = new FileSystemEntry() { Name = GetDiskName(diskObj), FullName = diskObj["name"] as string, Path = root.Path.Path, IsRoot = true, Size = (long)(UInt64)diskObj["Size"] };
                                children.Add(entry);
                            }
                            catch (Exception e)
                            {
                                if (ExceptionPolicy.HandleException(e))
                                {
                                    throw;
                                }
                            }

                            // Only the first related directory is needed, so it is disposed and
                            // the loop ends.
                            root.Dispose();
                            break;
                        }
                    }

                    diskObj.Dispose();
                }
            }

            return children.AsReadOnly();
        }

        /// <summary>
        /// Disk "C:" with volume name "Data" gives "C: (Data)". Without a volume name the disk name
        /// is used alone, and any exception gives an empty string.
        /// </summary>
        private string GetDiskName(ManagementObject diskObj)
        {
            if (diskObj == null)
            {
                return string.Empty;
            }

            try
            {
                string diskName = diskObj["name"] as string;
                string diskLabel = diskObj["VolumeName"] as string;
                if (!string.IsNullOrEmpty(diskLabel))
                {
                    diskName += " (" + diskLabel + ")";
                }

                return diskName;
            }
            catch
            {

            }

            return string.Empty;
        }

        /// <summary>
        /// Follows WMI associations from the folder object to its subfolders or its files and adds
        /// one entry for each to children. For subfolders, thisRole GroupComponent and relatedRole
        /// PartComponent keep only the folders contained in root and leave out its parent. Files
        /// come from the related CIM_DataFile objects. An error on one object goes to the policy
        /// and, unless rethrown, only that object is skipped.
        /// </summary>
        private static bool GetContained(FileSystemEntry rootEntry,
            List<FileSystemEntry> children, ManagementObject root, bool isDirectory, string filters)
        {
            if (children == null || root == null)
            {
                return false;
            }

            string[] fileFilter = string.IsNullOrEmpty(filters) ? new string[] { } : filters.Split(new char[] { ';' });

            ManagementObjectCollection collection = null;
            if (isDirectory)
            {
                collection = root.GetRelated(null, "Win32_Subdirectory", null, null, "PartComponent", "GroupComponent", false, null);
            }
            else
            {
                collection = root.GetRelated("CIM_DataFile");
            }

            using (collection)
            {
                foreach (ManagementObject childObj in collection)
                {
                    try
                    {
                        // A filtered-out object must be disposed here, because the continue skips
                        // the Dispose at the end of the loop.
                        if (!isDirectory && !IsInFilter(childObj, fileFilter))
                        {
                            childObj.Dispose();
                            continue;
                        }

                        // Name is the full path, FileName is the name without its extension, and
                        // Extension has no dot.
                        string name = childObj["Name"] as string;
                        string fileName = childObj["FileName"] as string;
                        string extension = isDirectory ? "" : childObj["Extension"] as string;

                        // FileName "report" with extension "txt" shows as "report.txt"; a file
                        // with no extension keeps its plain FileName.
                        string displayExtensionPart = string.IsNullOrEmpty(extension) ? string.Empty : "." + extension;
                        string displayName = fileName;
                        if (!isDirectory)
                        {
                            displayName += displayExtensionPart;
                        }

                        FileSystemEntry entry = new FileSystemEntry()
                            {
                                IsDirectory = isDirectory,
                                Name = isDirectory ? fileName : displayName,
                                FullName = name,
                                Path = childObj.Path.Path,
                                Parent = rootEntry,
                                MTime = DateTimeFromCIMDateTime(childObj["LastModified"]),
                                Size = !isDirectory ? (long)(UInt64)childObj["FileSize"] : 0L,
                                IsHidden = (bool)childObj["Hidden"],
                                IsSystem = (bool)childObj["System"]
                            };

                        if (!isDirectory)
                        {
                            entry.Extension = extension;
                        }

                        children.Add(entry);
                    }
                    catch (Exception e)
                    {
                        if (ExceptionPolicy.HandleException(e))
                        {
                            throw;
                        }
                    }

                    childObj.Dispose();
                }
            }

            return true;
        }

        /// <summary>
        /// Uses the same rules as the local filter: no filters passes everything, ".*" matches any
        /// file, and empty pieces are skipped. The CIM Extension has no dot, so one is added before
        /// comparing, and "txt" matches the filter ".txt" in any case.
        /// </summary>
        private static bool IsInFilter(ManagementObject fileObject, string[] filters)
        {
            if (fileObject == null)
            {
                return false;
            }

            if (filters == null || filters.Length == 0)
            {
                return true;
            }

            foreach (string filter in filters)
            {
                if (!string.IsNullOrEmpty(filter))
                {
                    if (
                        string.Equals(filter, ".*", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(filter, "." + fileObject["Extension"], StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The CIM date string starts with yyyyMMddHHmmss. Characters 0-3 are the year, then two
        /// each for month, day, hour, minute and second. The offset in minutes from UTC, at
        /// characters 21-24, is taken off, so the result is in Utc.
        /// </summary>
        private static DateTime DateTimeFromCIMDateTime(object cimDateTime)
        {
            // Each field that fails to parse becomes 0.
            string str = Convert.ToString(cimDateTime);

            int year;
            if (!int.TryParse(str.Substring(0, 4), out year))
            {
                year = 0;
            }

            int month;
            if (!int.TryParse(str.Substring(4, 2), out month))
            {
                month = 0;
            }

            int day;
            if (!int.TryParse(str.Substring(6, 2), out day))
            {
                day = 0;
            }

            int hour;
            if (!int.TryParse(str.Substring(8, 2), out hour))
            {
                hour = 0;
            }

            int minute;
            if (!int.TryParse(str.Substring(10, 2), out minute))
            {
                minute = 0;
            }

            int second;
            if (!int.TryParse(str.Substring(12, 2), out second))
            {
                second = 0;
            }

            // The four characters include the sign, so "+060" parses as 60 and takes 60 minutes
            // off, while "-300" adds 300 minutes. A string shorter than 25 characters has no
            // offset and is read as Utc unchanged.
            int offset;
            if (str.Length < 25 || !int.TryParse(str.Substring(21, 4), out offset))
            {
                offset = 0;
            }

            return new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc).AddMinutes(-offset);
        }
    }
}
