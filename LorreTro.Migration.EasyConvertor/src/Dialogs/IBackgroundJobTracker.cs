using System.ComponentModel;
using System.Windows.Forms;

namespace LorreTro.Migration.EasyConvertor.Dialogs
{
    // An interface for the form (hosting background job) to support workes that can be cancelled
    // and determing what the job is about
    internal interface IBackgroundJobTracker 
    {
        /// <summary>
        /// Tells the hosting form whether the running job can be cancelled.
        /// </summary>
        bool CanCancel { get; set; }

        //BackgroundWork
        BackgroundWorker Worker { get; set; }
        BackgroundJob BackgroundJob { get; set; }
        void CancelAsynch();
    }
}
