using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreTro.Migration.EasyConvertor
{
    /// <summary>
    /// Lists the volumes, folders and files of one host for SelectFileDlg.
    /// </summary>
    internal abstract class FileBrowser
    {
        /// <summary>
        /// An empty list, returned when there is nothing to list.
        /// </summary>
        protected static readonly ReadOnlyCollection<FileSystemEntry> EmptyFileSystemCollection = new List<FileSystemEntry>().AsReadOnly();

        protected FileBrowser(FileBrowserOptions options)
        {
            Options = options;
        }

        /// <summary>
        /// Gets what is listed when a caller passes no options of its own.
        /// </summary>
        public FileBrowserOptions Options { get; private set; }

        /// <summary>
        /// Gets the host browsed; null for this machine.
        /// </summary>
        public string HostURI { get; protected set; }

        public abstract ReadOnlyCollection<FileSystemEntry> GetRoots();

        public abstract ReadOnlyCollection<FileSystemEntry> GetChildren(FileSystemEntry entry, FileBrowserOptions options, string filter);

        public abstract FileSystemEntry FindDescendant(string path);
    }
}
