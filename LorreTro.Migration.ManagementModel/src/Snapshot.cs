namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// A node of a guest's snapshot tree.
    /// </summary>
    public sealed class Snapshot
    {
    }
}
