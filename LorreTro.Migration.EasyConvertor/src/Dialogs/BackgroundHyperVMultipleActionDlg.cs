namespace LorreTro.Migration.EasyConvertor.Dialogs
{
    /// <summary>
    /// Background dialog for an action on one machine of the multiple-migration lists.
    /// </summary>
    internal sealed class BackgroundHyperVMultipleActionDlg : BackgroundHyperVActionDlg
    {
        /// <summary>
        /// Sets the action; index is passed to it as the machine's index.
        /// </summary>
        public void SetAction(HyperVMultipleActionDelegate action, object context, int index, string message)
        {
            SetAction(actionContext => action(actionContext, index), context, message);
        }
    }
}
