namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// A hard disk drive; its Connection is the virtual disk file, or the device for a physical
    /// disk.
    /// </summary>
    public sealed class GuestHardDiskDrive : DiskDrive
    {
        public GuestHardDiskDrive()
        {
            this.Name = "Hard Drive";
        }

        public override string ResourceSubtype
        {
            get { return "Microsoft Synthetic Disk Drive"; }
        }

        public override string ExtentResourceSubtype
        {
            get { return "Microsoft Virtual Hard Disk"; }
        }

        public override ResourceType ResourceType
        {
            get { return ResourceType.DiskDrive; }
        }
    }
}
