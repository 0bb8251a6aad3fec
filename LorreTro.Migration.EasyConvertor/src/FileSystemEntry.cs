/*
 * Holds one item shown by the file browsers: a fixed drive or logical disk root, a folder, or a
 * file. Browsers fill it from the file system or from WMI and set Parent to the entry that was
 * listed. Name, FullName and Path fall back on one another, so a browser can set only the fields
 * it needs. Type and the two string methods build display text from the flags and extension.
 */
using System;

namespace LorreTro.Migration.EasyConvertor
{
    class FileSystemEntry
    {
        private string path;
        private string fullName;
        private bool isRoot;

        public FileSystemEntry()
        { }

        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Falls back to Name when no full name was set.
        /// </summary>
        public string FullName
        {
            get
            {
                return fullName ?? Name;
            }
            set
            {
                fullName = value;
            }
        }

        /// <summary>
        /// Falls back to FullName, then Name. Local entries never set Path, so it equals the file
        /// system path; remote entries set it to a WMI object path, which
        /// RemoteFileBrowser.GetChildren binds to.
        /// </summary>
        public string Path
        {
            get
            {
                return path ?? FullName;
            }
            set
            {
                path = value;
            }
        }

        public string Extension
        {
            get;
            set;
        }

        public long Size
        {
            get;
            set;
        }

        public DateTime MTime
        {
            get;
            set;
        }

        public Boolean IsDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// Setting true also forces IsDirectory to true, so a root is never shown as a file.
        /// Setting false leaves IsDirectory unchanged.
        /// </summary>
        public bool IsRoot
        {
            get
            {
                return this.isRoot;
            }
            set
            {
                this.isRoot = value;
                if (this.IsRoot == true)
                {
                    IsDirectory = true;
                }
            }
        }

        /// <summary>
        /// The checks run in order, so a root wins over a folder and a folder wins over a VHD. For
        /// a file, Extension "txt" gives "TXT File" and a null Extension gives just "File".
        /// </summary>
        public string Type
        {
            get
            {
                if (this.IsRoot)
                {
                    return "Local Disk";
                }
                else if (IsDirectory)
                {
                    return "Folder";
                }
                else if (this.IsVHD)
                {
                    return "Virtual Hard Disk";
                }
                else
                {
                    string ext = string.Empty;
                    if (this.Extension != null)
                    {
                        ext = this.Extension.ToUpper() + " ";
                    }

                    return ext + "File";
                }
            }
        }

        public FileSystemEntry Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Extension is stored without a dot, so it is compared with "VHD" and not ".vhd".
        /// </summary>
        public bool IsVHD
        {
            get
            {
                return IsDirectory == false &&
                    string.Equals(this.Extension, "VHD",
                        StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool IsVFD
        {
            get
            {
                return IsDirectory == false &&
                    string.Equals(this.Extension, "VFD",
                        StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool IsSystem
        {
            get;
            set;
        }

        public bool IsHidden
        {
            get;
            set;
        }

        /// <summary>
        /// Folders and roots show no size; files go to Utils.FormatSize in KB units.
        /// </summary>
        public string GetSizeAsString()
        {
            if (this.IsDirectory)
            {
                return string.Empty;
            }

            return Utils.FormatSize((ulong)Size, UOM.KB);
        }

        public string GetMTimeAsString()
        {
            if (this.IsRoot)
            {
                return string.Empty;
            }

            return Utils.FormatDateTime(MTime);
        }
    }
}
