namespace LorreTro.Migration.EasyConvertor.Dialogs
{
    /// <summary>
    /// One job run by a background dialog; the job polls WasCancelRequested to stop early.
    /// </summary>
    internal sealed class BackgroundJob
    {
        public bool WasCancelRequested { get; set; }
    }
}
