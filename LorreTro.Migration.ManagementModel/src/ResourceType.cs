namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Kinds of resources, numbered as CIM_ResourceAllocationSettingData.ResourceType.
    /// </summary>
    public enum ResourceType
    {
        IDEController = 5,
        ParallelSCSIHBA = 6,
        EthernetAdapter = 10,
        DVDDrive = 16,
        DiskDrive = 17
    }
}
