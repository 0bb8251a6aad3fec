namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// State of the guest's heartbeat service.
    /// </summary>
    public enum HeartbeatStatus
    {
    }
}
