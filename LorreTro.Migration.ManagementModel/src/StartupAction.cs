namespace LorreTro.Migration.ManagementModel
{
    /// <summary>
    /// What the host does with the guest when it starts; values follow the wizard's choices.
    /// </summary>
    public enum StartupAction
    {
        None = 0,
        RestartIfPreviouslyRunning = 1,
        AlwaysStart = 2
    }
}
