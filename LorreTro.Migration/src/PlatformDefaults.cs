namespace LorreTro.Migration
{
	/// <summary>
	/// A host's defaults: the disk format it keeps guests in and where it puts them.
	/// </summary>
	public sealed class PlatformDefaults
	{
		public DiskFormat VirtualDiskFormat { get; set; }

		public string DefaultGuestLocation { get; set; }

		public string DefaultGuestDiskLocation { get; set; }
	}
}
