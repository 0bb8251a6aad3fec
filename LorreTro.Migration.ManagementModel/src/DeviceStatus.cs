using System;

namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Where a device stands against the configuration it was read from.
    /// </summary>
    [Flags]
    public enum DeviceStatus
    {
        Unknown = 0,
        Added = 1,
        Deleted = 2,
        Modified = 4,
        Existing = 8,
        NotConfigured = 16
    }
}
