namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// What a target host offers a new guest: room, processors, default paths and networks.
    /// </summary>
    public sealed class HostConfiguration
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string OSCaption { get; set; }

        public ulong AvailableSpaceMB { get; set; }

        public int TotalPhysicalCores { get; set; }

        public string DefaultVMLocation { get; set; }

        public string DefaultVHDLocation { get; set; }

        public VirtualNetwork[] VirtualNetworks { get; set; }
    }
}
