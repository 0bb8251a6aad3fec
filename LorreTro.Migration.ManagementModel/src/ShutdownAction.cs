namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// What the host does with the guest when it shuts down; values follow the wizard's choices.
    /// </summary>
    public enum ShutdownAction
    {
        TurnOff = 0,
        SaveState = 1,
        ShutDown = 2
    }
}
