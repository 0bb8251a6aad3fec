namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// Health of a guest as its platform reports it.
    /// </summary>
    public enum GuestHealthState
    {
    }
}
