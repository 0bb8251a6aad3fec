namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// How a virtual network reaches beyond the host.
    /// </summary>
    public enum VPortConnectionType
    {
        Unknown,
        Private,
        Internal,
        External
    }
}
