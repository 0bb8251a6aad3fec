namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Operational status of a guest as its platform reports it.
    /// </summary>
    public enum GuestStatus
    {
    }
}
