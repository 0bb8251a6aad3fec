/*
 * Lists the local machine's drives and folder contents as FileSystemEntry items through System.IO.
 * GetRoots returns ready fixed drives; GetChildren then lists what a given entry's Path contains.
 * Within it, GetContained adds folders and then files to one shared list, using IsInFilter for
 * files and ExtractExtension for their extension. Errors in GetChildren go through
 * ExceptionPolicy, and errors on single entries are skipped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.EasyConvertor
{
    /// <summary>
    /// This class encapsulates how to enumerate Windows local volumes.
    /// </summary>
    internal sealed class LocalFileBrowser : FileBrowser
    {
        public LocalFileBrowser(FileBrowserOptions options)
            : base(options)
        {

        }

        /// <summary>
        /// An options value of 0 means "use the browser's own options"; if those are 0 too, nothing
        /// is listed. Folders are added before files, so folders come first in the result. If an
        /// exception is handled and not rethrown, the whole result is dropped and an empty
        /// collection is returned.
        /// </summary>
        public override ReadOnlyCollection<FileSystemEntry> GetChildren(FileSystemEntry root, FileBrowserOptions options, string filter)
        {
            if (root == null)
            {
                ExceptionPolicy.RaiseException(new ArgumentNullException("root"));
            }

            try
            {
                if (string.IsNullOrEmpty(root.Path))
                {
                    ExceptionPolicy.RaiseException(new InvalidOperationException("Invalid root path"));
                }

                if (options == 0)
                {
                    options = this.Options;
                }

                if (options == 0)
                {
                    return EmptyFileSystemCollection;
                }

                List<FileSystemEntry> children = new List<FileSystemEntry>();

                if ((options & FileBrowserOptions.Directories) == FileBrowserOptions.Directories)
                {
                    GetContained(children, root, true, filter);
                }

                if ((options & FileBrowserOptions.Files) == FileBrowserOptions.Files)
                {
                    GetContained(children, root, false, filter);
                }

                return children.AsReadOnly();
            }
            catch (Exception e)
            {
                // Rethrows only when the policy asks for it; otherwise falls through to the empty
                // result.
                if (ExceptionPolicy.HandleException(e))
                {
                    throw;
                }
            }

            return EmptyFileSystemCollection;
        }

        public override ReadOnlyCollection<FileSystemEntry> GetRoots()
        {
            return GetNonRemovableDrives();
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
        /// Drives that are not ready, and drives whose name comes back empty, are left out.
        /// </summary>
        private ReadOnlyCollection<FileSystemEntry> GetNonRemovableDrives()
        {
            List<FileSystemEntry> children = new List<FileSystemEntry>();

            // We only get fixed disk
            foreach (DriveInfo info in DriveInfo.GetDrives())
            {
                if (info.IsReady && info.DriveType == DriveType.Fixed)
                {
                    FileSystemEntry entry;
                    if ((entry = FileSystemEntryFromDriveInfo(info)) != null)
                    {
                        children.Add(entry);
                    }
                }
            }

            return children.AsReadOnly();
        }

        private FileSystemEntry FileSystemEntryFromDriveInfo(DriveInfo di)
        {
            string driveName;
            if (di == null || (driveName = GetDriveName(di)) == null || driveName.Length == 0)
            {
                return null;
            }

            // Path is not set, so it falls back to FullName, the root folder such as "C:\", which
            // GetChildren later opens.
            return new FileSystemEntry() { Name = driveName, FullName = di.RootDirectory.FullName, IsRoot = true, Size = di.TotalSize };
        }

        /// <summary>
        /// "C:\" becomes "C:", and with the volume label "Data" it becomes "C: (Data)". Any
        /// exception yields an empty string, and the caller then skips the drive.
        /// </summary>
        private static string GetDriveName(DriveInfo info)
        {
            try
            {
                string driveName = info.Name.TrimEnd('\\');
                if (info.IsReady && !string.IsNullOrEmpty(info.VolumeLabel))
                {
                    driveName += " (" + info.VolumeLabel + ")";
                }

                return driveName;
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Adds either the folders or the files directly under root to children. The filter text is
        /// split on ';', so ".txt;.log" gives two extensions. Only files are filtered; folders are
        /// always listed. An exception on one item skips just that item, so one unreadable entry
        /// does not stop the listing.
        /// </summary>
        private static bool GetContained(List<FileSystemEntry> children, FileSystemEntry root, bool selectDirectories, string filter)
        {
            if (root == null)
            {
                return false;
            }

            DirectoryInfo rootInfo = null;

            rootInfo = new DirectoryInfo(root.Path);

            if (children == null || rootInfo == null)
            {
                return false;
            }

            string[] filters = string.IsNullOrEmpty(filter) ? new string[] { } : filter.Split(new char[] { ';' });
            FileSystemInfo[] fileEntries = selectDirectories ? (FileSystemInfo[])rootInfo.GetDirectories("*.*", SearchOption.TopDirectoryOnly)
                : rootInfo.GetFiles("*.*");

            foreach (FileSystemInfo fileInfo in fileEntries)
            {
                try
                {
                    DirectoryInfo info = fileInfo as DirectoryInfo;
                    // remove inaccessible folders
                    if (info != null && info.GetAccessControl() == null)
                    {
                        continue;
                    }

                    if (!selectDirectories && !IsInFilter(fileInfo as FileInfo, filters))
                    {
                        continue;
                    }

                    FileSystemEntry entry = new FileSystemEntry()
                    {
                        Name = fileInfo.Name,
                        IsDirectory = selectDirectories,
                        FullName = fileInfo.FullName,
                        Parent = root,
                        MTime = fileInfo.LastWriteTime,
                        Size = fileInfo is FileInfo ? ((FileInfo)fileInfo).Length : 0L,
                        IsHidden = (fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden,
                        IsSystem = (fileInfo.Attributes & FileAttributes.System) == FileAttributes.System
                    };

                    // FileInfo.Extension keeps its dot, ".txt", and ExtractExtension trims it to
                    // "txt", the form Type and IsVHD expect.
                    if (!selectDirectories && fileInfo is FileInfo)
                    {
                        entry.Extension = ExtractExtension(((FileInfo)fileInfo).Extension);
                    }

                    children.Add(entry);
                }
                catch
                {
                }
            }

            return true;
        }


        /// <summary>
        /// No filters means every file passes. ".*" matches any file, and any other filter must
        /// equal the file's extension with its dot, ignoring case, so ".TXT" matches "a.txt". Empty
        /// pieces are ignored, so a filter of only ";" matches nothing.
        /// </summary>
        private static bool IsInFilter(FileInfo fileInfo, string[] filters)
        {
            if (fileInfo == null)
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
                        string.Equals(filter, fileInfo.Extension, StringComparison.OrdinalIgnoreCase)
                        )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the text after the last dot, ".txt" giving "txt". An input with no dot, or an
        /// empty one, is returned unchanged.
        /// </summary>
        private static string ExtractExtension(string extension)
        {
            int lastIndex;
            if (string.IsNullOrEmpty(extension) || (lastIndex = extension.LastIndexOf('.')) < 0)
            {
                return extension;
            }

            return extension.Substring(lastIndex + 1);
        }
    }
}
