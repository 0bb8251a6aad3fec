namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Power state of a guest, numbered as the Hyper-V enabled states.
    /// </summary>
    public enum GuestState
    {
        RUN = 2,
        SHUTDOWN = 3
    }
}
