using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.EasyConvertor.Wizard;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple;
using Xunit;

namespace LorreTro.Migration.Tests
{
    public class UiTests
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FirstPageAllowsNextOnlyWithAnAddress(bool multiple)
        {
            RunOnUiThread(() =>
            {
                using (MigrationContext context = new MigrationContext())
                {
                    WizardDefinition definition = WizardFactory.GetWizardDefinition(
                        multiple ? WizardType.MigrateFromESXToHyperVMultiple : WizardType.MigrateFromESXToHyperVSimple, context);
                    using (Form wizard = multiple ? (Form)new ESXToHyperVMultipleWizard(definition) : new ESXToHyperVSimpleWizard(definition))
                    {
                        wizard.Show();
                        Application.DoEvents();
                        TextBox address = (TextBox)definition.Steps[0].Controls.Find("txtAddress", true)[0];

                        Assert.Equal("Select Source", Find(wizard, "lHeader").Text);
                        Assert.False(Find(wizard, "btnNext").Enabled);
                        Assert.False(Find(wizard, "btnBack").Enabled);
                        address.Text = "esx01";
                        Assert.True(Find(wizard, "btnNext").Enabled);
                        address.Text = "";
                        Assert.False(Find(wizard, "btnNext").Enabled);
                        Assert.False(Find(wizard, "btnFinish").Enabled);
                    }
                }
            });
        }

        [Fact]
        public void WizardCallsPagesAndCompletionInOrder()
        {
            RunOnUiThread(() =>
            {
                List<string> calls = new List<string>();
                TestPage first = new TestPage(calls, "first") { Refusals = 1 };
                TestPage last = new TestPage(calls, "last");
                WizardDefinition definition = new WizardDefinition
                {
                    Steps = new WizardPage[] { first, last },
                    InitializeCallback = w => calls.Add("init"),
                    CompletionCallback = (Wizard w, out object result) => { calls.Add("complete"); result = null; return true; }
                };
                using (Wizard wizard = new Wizard(definition))
                {
                    wizard.Show();
                    Click(wizard, "btnNext");   // refused: stays on the first page
                    Click(wizard, "btnNext");
                    Click(wizard, "btnBack");
                    Click(wizard, "btnNext");
                    last.Wizard.SetCanFinish(true);
                    Click(wizard, "btnFinish");

                    Assert.Equal(new[] { "init", "first+", "first-True", "first-True", "last+", "last-False", "first+",
                                         "first-True", "last+", "last-True", "complete" }, calls);
                    Assert.Equal(DialogResult.OK, wizard.DialogResult);
                }
            });
        }

        [Theory]
        [InlineData("done", DialogResult.OK)]
        [InlineData("refused", DialogResult.No)]
        [InlineData("throws", DialogResult.No)]
        [InlineData("cancelled", DialogResult.Cancel)]
        public void BackgroundDialogClosesWithTheActionsOutcome(string outcome, DialogResult expected)
        {
            RunOnUiThread(() =>
            {
                ESXToHyperVSimpleContext context = new ESXToHyperVSimpleContext();
                using (BackgroundHyperVActionDlg dialog = new BackgroundHyperVActionDlg())
                {
                    dialog.SetAction(c =>
                    {
                        context.Worker.ReportProgress(50, "half");
                        if (outcome == "throws")
                            throw new InvalidOperationException("disk copy failed");
                        if (outcome == "cancelled")
                            context.CancelAsynch();
                        return outcome == "done";
                    }, context, "working");

                    Assert.Equal(expected, dialog.ShowDialog());
                    Assert.Equal(outcome == "throws" ? "disk copy failed" : null, dialog.Errors);
                }
            });
        }

        /// <summary>
        /// Records its activations ("name+") and deactivations ("name-isCancelable") and refuses
        /// to be left Refusals times.
        /// </summary>
        private sealed class TestPage : WizardPage
        {
            private readonly List<string> calls;

            public TestPage(List<string> calls, string name)
            {
                this.calls = calls;
                Name = name;
            }

            public int Refusals { get; set; }

            protected override void OnPageActivated()
            {
                calls.Add(Name + "+");
                Wizard.SetCanContinue(true, false);
            }

            protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
            {
                calls.Add(Name + "-" + isCancelable);
                e.Cancel = Refusals-- > 0;
            }
        }

        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true)[0];
        }

        private static void Click(Control parent, string name)
        {
            ((Button)Find(parent, name)).PerformClick();
        }

        private static readonly BlockingCollection<Action> uiWork = new BlockingCollection<Action>();
        private static Thread uiThread;

        /// <summary>
        /// Runs body on the one STA thread all UI tests share (Mono's Windows Forms does not take
        /// to a new UI thread per test). Without a display (a plain dotnet test) a private Xvfb is
        /// started first and stopped when the tests end.
        /// </summary>
        private static void RunOnUiThread(Action body)
        {
            lock (uiWork)
            {
                if (uiThread == null)
                {
                    if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) && Type.GetType("Mono.Runtime") != null)
                    {
                        int number = 99;
                        while (File.Exists("/tmp/.X" + number + "-lock"))
                            number++;
                        Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + number + " -nolisten tcp") { UseShellExecute = false });
                        AppDomain.CurrentDomain.DomainUnload += (s, e) => xvfb.Kill();
                        AppDomain.CurrentDomain.ProcessExit += (s, e) => xvfb.Kill();
                        for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + number); i++)
                            Thread.Sleep(50);
                        Environment.SetEnvironmentVariable("DISPLAY", ":" + number);
                    }

                    uiThread = new Thread(() =>
                    {
                        foreach (Action work in uiWork.GetConsumingEnumerable())
                            work();
                    }) { IsBackground = true };
                    uiThread.SetApartmentState(ApartmentState.STA);
                    uiThread.Start();
                }
            }

            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                uiWork.Add(() =>
                {
                    try { body(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
