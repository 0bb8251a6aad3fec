// Stand-in for DiscUtils' VMDK support (DiscUtils.Vmdk, not served): opens, read-only, a VMDK made of a
// text descriptor and FLAT, VMFS or ZERO extents, as ESX keeps its disks. Register this assembly with
// DiscUtils.Setup.SetupHelper.RegisterAssembly to let VirtualDisk.OpenDisk open ".vmdk" files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DiscUtils.Internal;
using DiscUtils.Streams;

namespace DiscUtils.Vmdk
{
	/// <summary>
	/// A flat VMDK disk.
	/// </summary>
	public sealed class Disk : VirtualDisk
	{
		const int BytesPerSector = 512;

		readonly SparseStream content;
		readonly Geometry geometry;

		/// <summary>
		/// Opens the descriptor at path and its extents, both through locator.
		/// </summary>
		internal Disk(FileLocator locator, string path)
		{
			string[] lines;
			using (var reader = new StreamReader(locator.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
				lines = reader.ReadToEnd().Split('\n');

			var extents = new List<SparseStream>();
			var ddb = new Dictionary<string, int>();
			try
			{
				foreach (string line in lines)
				{
					// e.g. RW 8388608 VMFS "web01-flat.vmdk" or RW 2048 FLAT "disk-flat.vmdk" 128
					Match extent = Regex.Match(line, "^\\s*(?:RW|RDONLY|NOACCESS)\\s+(\\d+)\\s+(\\w+)(?:\\s+\"([^\"]+)\"(?:\\s+(\\d+))?)?");
					if (extent.Success)
					{
						long length = long.Parse(extent.Groups[1].Value, CultureInfo.InvariantCulture) * BytesPerSector;
						switch (extent.Groups[2].Value)
						{
							case "FLAT":
							case "VMFS":
								long offset = extent.Groups[4].Success ? long.Parse(extent.Groups[4].Value, CultureInfo.InvariantCulture) * BytesPerSector : 0;
								Stream file = locator.Open(extent.Groups[3].Value, FileMode.Open, FileAccess.Read, FileShare.Read);
								extents.Add(new SubStream(file, Ownership.Dispose, offset, length));
								break;
							case "ZERO":
								extents.Add(new ZeroStream(length));
								break;
							default:
								throw new NotSupportedException(string.Format("VMDK extent type '{0}' is not supported.", extent.Groups[2].Value));
						}
						continue;
					}

					Match setting = Regex.Match(line, "^\\s*ddb\\.geometry\\.(cylinders|heads|sectors)\\s*=\\s*\"(\\d+)\"");
					if (setting.Success)
						ddb[setting.Groups[1].Value] = int.Parse(setting.Groups[2].Value, CultureInfo.InvariantCulture);
				}

				if (extents.Count == 0)
					throw new IOException(string.Format("'{0}' is not a VMDK descriptor.", path));
			}
			catch
			{
				extents.ForEach(e => e.Dispose());
				throw;
			}

			content = new ConcatStream(Ownership.Dispose, extents);
			geometry = ddb.Count == 3 ? new Geometry(ddb["cylinders"], ddb["heads"], ddb["sectors"]) : DiscUtils.Geometry.FromCapacity(content.Length);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override Geometry? Geometry
		{
			get { return geometry; }
		}

		public override VirtualDiskClass DiskClass
		{
			get { return VirtualDiskClass.HardDisk; }
		}

		public override long Capacity
		{
			get { return content.Length; }
		}

		public override SparseStream Content
		{
			get { return content; }
		}

		/// <summary>
		/// No layers are listed, where DiscUtils' VMDK disk lists the image files it is made of.
		/// </summary>
		public override IEnumerable<VirtualDiskLayer> Layers
		{
			get { return Enumerable.Empty<VirtualDiskLayer>(); }
		}

		public override VirtualDiskTypeInfo DiskTypeInfo
		{
			get { return DiskFactory.TypeInfo; }
		}

		/// <summary>
		/// Differencing disks, which DiscUtils' VMDK support can create, are refused here.
		/// </summary>
		public override VirtualDisk CreateDifferencingDisk(DiscFileSystem fileSystem, string path)
		{
			throw new NotSupportedException();
		}

		public override VirtualDisk CreateDifferencingDisk(string path, bool useAsync)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				content.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Lets DiscUtils open ".vmdk" files as <see cref="Disk"/>.
	/// </summary>
	[VirtualDiskFactory("VMDK", ".vmdk")]
	internal sealed class DiskFactory : VirtualDiskFactory
	{
		internal static readonly VirtualDiskTypeInfo TypeInfo = new VirtualDiskTypeInfo() { Name = "VMDK", Variant = "fixed", CanBeHardDisk = true };

		/// <summary>
		/// Only "fixed" is offered, while DiscUtils' VMDK factory also has dynamic and VMFS
		/// variants.
		/// </summary>
		public override string[] Variants
		{
			get { return new[] { "fixed" }; }
		}

		public override VirtualDiskTypeInfo GetDiskTypeInformation(string variant)
		{
			return TypeInfo;
		}

		/// <summary>
		/// The access argument is ignored: even ReadWrite gives a read-only disk, where DiscUtils'
		/// VMDK support opens it writable.
		/// </summary>
		public override VirtualDisk OpenDisk(FileLocator locator, string path, FileAccess access)
		{
			return new Disk(locator, path);
		}

		public override VirtualDisk OpenDisk(string path, FileAccess access, bool useAsync)
		{
			return VirtualDisk.OpenDisk(path, access, useAsync);
		}

		public override DiskImageBuilder GetImageBuilder(string variant)
		{
			throw new NotSupportedException();
		}

		public override VirtualDisk CreateDisk(FileLocator locator, string type, string variant, VirtualDiskParameters diskParameters)
		{
			throw new NotSupportedException();
		}

		public override VirtualDiskLayer OpenDiskLayer(FileLocator locator, string path, FileAccess access)
		{
			throw new NotSupportedException();
		}
	}
}
