using LorreTro.Migration.EasyConvertor.Dialogs;
using System.ComponentModel;

namespace LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple
{
	/// <summary>
	/// Used to track background job. 
	/// </summary>
	internal sealed class ESXToHyperVSimpleContext : IBackgroundJobTracker
	{
		#region Properties

		/// <summary>
		/// Gets or sets conversion context.
		/// </summary>
		public MigrationContext MigrationContext { get; set; }

		/// <summary>
		/// Gets or sets flag to indicate if background job could be cancelled.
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
			// The flag lets the conversion code see the cancel after the engine returns, and the
			// worker call marks the BackgroundWorker itself as cancelled.
			if (null != BackgroundJob)
			{
				BackgroundJob.WasCancelRequested = true;
			}
		    if (null != Worker)
		    {
                Worker.CancelAsync();
		    }
		}

		#endregion
	}
}
