using LorreTro.Migration.EasyConvertor.Dialogs;
using System.ComponentModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
    /// <summary>
    /// Used to track background job. 
    /// </summary>
    internal sealed class ESXConnectionContext : IBackgroundJobTracker
    {
        #region Properties

        /// <summary>
        /// Gets and Sets migration context.
        /// </summary>
        public MigrationContext MigrationContext { get; set; }

        /// <summary>
        /// Gets and Sets ESX Hyper Vision host.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Gets and Sets ESX Hyper Vision user.
        /// </summary>
        public string User { get; set; }

        /// <summary>
        /// Gets and Sets ESX Hyper Vision password.
        /// </summary>
        public string Password { get; set; }

		/// <summary>
		/// Gets and Sets flag to indicate if background job could be cancelled.
		/// </summary>
		public bool CanCancel { get; set; }

		/// <summary>
		/// Gets or sets background worker that executes background job.
		/// </summary>
		public BackgroundWorker Worker { get; set; }

		/// <summary>
		/// Gets or sets background job that is being executed.
		/// </summary>
		public BackgroundJob BackgroundJob { get; set; }


        #endregion

        #region IBackgroundJobTracker Members

        /// <summary>
        /// Cancel background job.
        /// </summary>
        public void CancelAsynch()
        {
            // Only sets the cancel flag; the job itself has to check WasCancelRequested.
            if (null != BackgroundJob)
            {
                BackgroundJob.WasCancelRequested = true;
            }
        }

        #endregion
    }

}
