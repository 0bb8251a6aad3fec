// Stand-in for WMI's root\cimv2 on this machine, with real data: fixed disks (Win32_LogicalDisk),
// folders and files (Win32_Directory, CIM_DataFile), the OS and the processors. Paths are written
// Windows-style without a drive letter (\tmp\x), which MONO_IOMAP=all resolves.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
	internal sealed class LocalMachine : WmiNamespace
	{
		public LocalMachine()
			: base(@"root\cimv2")
		{
		}

		public override string KeyOf(string className)
		{
			return Same(className, "Win32_LogicalDisk") || Same(className, "Win32_Processor") ? "DeviceID" : "Name";
		}

		public override IEnumerable<ManagementBaseObject> Instances(string className)
		{
			if (Same(className, "Win32_LogicalDisk"))
			{
				// DriveType 3: a local fixed disk. The name is the mount point written Windows-style
				// without a drive letter: "" for the root, "\work" for /work, so that name + "\V2V"
				// is a folder.
				return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed && d.IsReady).Select(d => Make(className,
					"DeviceID", Mount(d), "Name", Mount(d), "DriveType", 3u, "Size", (ulong)d.TotalSize,
					"FreeSpace", (ulong)d.AvailableFreeSpace, "FileSystem", d.DriveFormat,
					"VolumeName", d.VolumeLabel == d.Name ? string.Empty : d.VolumeLabel)).ToList();
			}
			if (Same(className, "Win32_OperatingSystem"))
				return new[] { Make(className, "Name", Environment.OSVersion.VersionString, "Caption", Environment.OSVersion.VersionString) };
			if (Same(className, "Win32_Processor"))
			{
				return new[] { Make(className, "DeviceID", "CPU0", "NumberOfCores", (uint)Environment.ProcessorCount,
					"NumberOfLogicalProcessors", (uint)Environment.ProcessorCount) };
			}
			return Enumerable.Empty<ManagementBaseObject>();
		}

		/// <summary>
		/// A folder or file by its Name, the Windows-style path.
		/// </summary>
		public override ManagementBaseObject Find(string className, string key)
		{
			string path = key == null ? null : key.Replace('\\', Path.DirectorySeparatorChar);
			if (Same(className, "Win32_Directory"))
				return Directory.Exists(path) ? Entry(new DirectoryInfo(path)) : null;
			if (Same(className, "CIM_DataFile"))
				return File.Exists(path) ? Entry(new FileInfo(path)) : null;
			return base.Find(className, key);
		}

		/// <summary>
		/// A disk's root folder; a folder's subfolders (PartComponent), parent (GroupComponent)
		/// and files.
		/// </summary>
		public override IEnumerable<Link> Links(ManagementBaseObject source)
		{
			List<Link> links = new List<Link>();
			if (Same(source.ClassName, "Win32_LogicalDisk"))
			{
				links.Add(new Link("Win32_LogicalDiskRootDirectory", Entry(new DirectoryInfo((Text(source, "Name") + "\\").Replace('\\', Path.DirectorySeparatorChar))), "PartComponent", "GroupComponent"));
			}
			else if (Same(source.ClassName, "Win32_Directory"))
			{
				DirectoryInfo folder = new DirectoryInfo(Text(source, "Name").Replace('\\', Path.DirectorySeparatorChar));
				try
				{
					links.AddRange(folder.GetDirectories().Select(d => new Link("Win32_Subdirectory", Entry(d), "PartComponent", "GroupComponent")));
					links.AddRange(folder.GetFiles().Select(f => new Link("CIM_DirectoryContainsFile", Entry(f), "PartComponent", "GroupComponent")));
				}
				catch (UnauthorizedAccessException)
				{
				}
				if (folder.Parent != null)
					links.Add(new Link("Win32_Subdirectory", Entry(folder.Parent), "GroupComponent", "PartComponent"));
			}
			return links;
		}

		static string Mount(DriveInfo drive)
		{
			return drive.Name.TrimEnd('/').Replace('/', '\\');
		}

		static ManagementBaseObject Entry(FileSystemInfo entry)
		{
			bool isFile = entry is FileInfo;
			string name = isFile ? Path.GetFileNameWithoutExtension(entry.Name) : entry.Name.TrimEnd('/');
			return Make(isFile ? "CIM_DataFile" : "Win32_Directory", "Name", entry.FullName.Replace('/', '\\'),
				"FileName", name, "Extension", isFile ? entry.Extension.TrimStart('.') : string.Empty,
				"FileSize", isFile ? (ulong)((FileInfo)entry).Length : 0UL, "Hidden", entry.Name.StartsWith(".", StringComparison.Ordinal),
				"System", false, "LastModified", ManagementDateTimeConverter.ToDmtfDateTime(entry.LastWriteTime));
		}
	}
}
