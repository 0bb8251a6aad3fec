using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using LorreTro.Migration.Diagnostic.ExceptionHandling;

namespace LorreTro.Migration.EasyConvertor.Dialogs
{
    /// <summary>
    /// Small dialog that shows a status message while an action runs on a background worker.
    /// Shown modally it closes with OK when the action returns true, No (with Errors) when it
    /// returns false or throws, and Cancel when the job was cancelled. Without an action it only
    /// shows the message until closed.
    /// </summary>
    internal class BackgroundHyperVActionDlg : Form
    {
        private Label lMessage;
        private ProgressBar progressBar;
        private Button btnCancel;
        private BackgroundWorker worker;
        private HyperVActionDelegate action;
        private object actionContext;

        public BackgroundHyperVActionDlg()
        {
            lMessage = new Label { Location = new Point(12, 12), Size = new Size(356, 40) };
            progressBar = new ProgressBar { Location = new Point(12, 58), Size = new Size(260, 20) };
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(284, 54), Size = new Size(84, 28), Visible = false };
            btnCancel.Click += OnCancel;
            Controls.Add(lMessage);
            Controls.Add(progressBar);
            Controls.Add(btnCancel);

            ClientSize = new Size(380, 92);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Gets the error text of a failed action.
        /// </summary>
        public string Errors { get; private set; }

        /// <summary>
        /// Sets the action to run (null: message only), the object handed to it and the message.
        /// </summary>
        public void SetAction(HyperVActionDelegate action, object context, string message)
        {
            this.action = action;
            actionContext = context;
            lMessage.Text = message;
            Text = message;
            progressBar.Style = action == null ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
        }

        /// <summary>
        /// Shows the dialog without blocking, at a screen location, in front of owner.
        /// </summary>
        public void ShowAtLocation(IWin32Window owner, Point location)
        {
            StartPosition = FormStartPosition.Manual;
            Location = location;
            Show(owner);
        }

        /// <summary>
        /// Starts the action once the dialog is shown. A job tracker context gets the worker and
        /// a new BackgroundJob first, and decides whether Cancel is offered.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (action == null)
            {
                return;
            }

            worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            IBackgroundJobTracker tracker = actionContext as IBackgroundJobTracker;
            if (tracker != null)
            {
                tracker.Worker = worker;
                tracker.BackgroundJob = new BackgroundJob();
                btnCancel.Visible = tracker.CanCancel;
            }

            worker.DoWork += (sender, args) => args.Result = action(actionContext);
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += OnCompleted;
            worker.RunWorkerAsync();
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, e.ProgressPercentage));
            string message = e.UserState as string;
            if (!string.IsNullOrEmpty(message))
            {
                lMessage.Text = message;
            }
        }

        private void OnCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IBackgroundJobTracker tracker = actionContext as IBackgroundJobTracker;
            if (e.Error != null)
            {
                if (ExceptionPolicy.HandleException(e.Error))
                {
                    ExceptionDispatchInfo.Capture(e.Error).Throw();
                }
                Errors = e.Error.Message;
                DialogResult = DialogResult.No;
            }
            else if (e.Cancelled || (tracker != null && tracker.BackgroundJob != null && tracker.BackgroundJob.WasCancelRequested))
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = true.Equals(e.Result) ? DialogResult.OK : DialogResult.No;
            }

            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            btnCancel.Enabled = false;
            IBackgroundJobTracker tracker = actionContext as IBackgroundJobTracker;
            if (tracker != null)
            {
                tracker.CancelAsynch();
            }
            else
            {
                worker.CancelAsync();
            }
        }
    }
}
