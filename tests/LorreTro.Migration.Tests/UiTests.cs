/*
 * Drives the ESX-to-Hyper-V wizards and the wizard framework through their real forms: controls
 * are found by name and then clicked or set in code, so each test walks the pages in order as a
 * user would. Every form runs on one shared STA thread through RunOnUiThread, which feeds it work
 * from a queue and rethrows failures on the test thread. RunWizard fills in the source page and
 * hands the machine page to the test. It then goes through the host, network, resource, temporary
 * volume and finish pages, with callbacks for the resource and volume pages. OnHyperV afterwards
 * reads the result from the host folder that RunWizard left in HYPERV_STANDIN_ROOT. ESX machines
 * come from EsxDatastore, and their .vmx files are edited before a run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LorreTro.Migration.EasyConvertor.AssemblyResources;
using LorreTro.Migration.EasyConvertor.Dialogs;
using LorreTro.Migration.EasyConvertor.Wizard;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVMultiple;
using LorreTro.Migration.EasyConvertor.Wizard.MigrateFromESXToHyperVSimple;
using LorreTro.Migration.ManagementModel;
using Xunit;

namespace LorreTro.Migration.Tests
{
    /// <summary>
    /// Joins the ESX datastore's collection, so these tests run one at a time with other tests in
    /// that collection.
    /// </summary>
    [Collection(EsxDatastore.Collection)]
    public class UiTests
    {
        [Fact]
        public void SimpleWizardConvertsTheChosenMachine()
        {
            using (HyperVHostFolder host = new HyperVHostFolder())
            using (EsxTestVm vm = EsxDatastore.AddVm("wizard01", diskMB: 20, running: true))
            {
                // Raises the source's vCPU count from 2 to 8 before the wizard reads it.
                EditVmx(vm, "numvcpus = \"2\"", "numvcpus = \"8\"");
                string kept = null;
                RunWizard(host, false, (definition, wizard) =>
                {
                    ((ListView)Find(definition.Steps[1], "lvVMs")).Items.Cast<ListViewItem>().Single(item => item.Text == vm.Name).Selected = true;
                    Click(wizard, "btnNext");
                    // With 8 vCPUs in the source, the review page is expected to offer 4
                    // processors.
                    Assert.Equal(4, ((NumericUpDown)Find(definition.Steps[2], "nupProcessors")).Value);
                    ((NumericUpDown)Find(definition.Steps[2], "nupMemory")).Value = 2048;
                }, onTempDisks: (definition, v2v) =>
                {
                    // The space needed is that of the 20 MB disk, in GB.
                    Assert.Equal(string.Format(MultipleResource.ConvertWizardSelectTempDiskNeedFreeSpace, 0.02), Find(definition.Steps[5], "lNeededFreeSpace").Text);
                    // A V2V folder already there keeps its files when the question is not answered Yes.
                    Directory.CreateDirectory(v2v);
                    // The file is created inside an existing V2V folder; since the V2V question is
                    // closed unanswered, it must survive the run.
                    File.WriteAllText(kept = Path.Combine(v2v, "kept-" + Guid.NewGuid().ToString("N")), "kept");
                });

                GuestConfiguration converted = OnHyperV(vm.Name);
                // Memory set on the review page reached the guest, and the guest is running
                // because the simple wizard starts it after deploying.
                Assert.Equal(new object[] { 2048L, GuestState.RUN }, new object[] { converted.Memory, converted.State });
                // The source machine's .vmx.lck lock folder must be gone once the run is over.
                Assert.False(Directory.Exists(Path.Combine(vm.Folder, vm.Name + ".vmx.lck")));
                Assert.True(File.Exists(kept));
                // Removed here, as nothing else in the test deletes it.
                File.Delete(kept);
            }
        }

        [Fact]
        public void SimpleWizardConvertsAMachineWithoutDisks()
        {
            using (HyperVHostFolder host = new HyperVHostFolder())
            using (EsxTestVm vm = EsxDatastore.AddVm("wizard02"))
            {
                // Turns off the scsi0:0 disk, so the converted guest must end up with no SCSI
                // disks.
                EditVmx(vm, "scsi0:0.present = \"TRUE\"", "scsi0:0.present = \"FALSE\"");
                RunWizard(host, false, (definition, wizard) =>
                {
                    ((ListView)Find(definition.Steps[1], "lvVMs")).Items.Cast<ListViewItem>().Single(item => item.Text == vm.Name).Selected = true;
                    Click(wizard, "btnNext");
                });

                Assert.Empty(OnHyperV(vm.Name).SCSIControllers.SelectMany(c => c.Disks));
            }
        }

        [Fact]
        public void MultipleWizardConvertsEveryChosenMachineToItsDiskPath()
        {
            using (HyperVHostFolder host = new HyperVHostFolder())
            using (EsxTestVm first = EsxDatastore.AddVm("batch01"))
            using (EsxTestVm second = EsxDatastore.AddVm("batch02"))
            {
                // Only the second machine gets 8 vCPUs, so the 4-processor check below is made
                // after switching the review to it.
                EditVmx(second, "numvcpus = \"2\"", "numvcpus = \"8\"");
                // The folder chosen for the first machine's disks, checked by the final assertion.
                string disks = host.Root.Replace('/', '\\') + @"\Disks of batch01";
                RunWizard(host, true, (definition, wizard) =>
                {
                    // Checks exactly the two test machines and unchecks every other item in the
                    // list.
                    foreach (ListViewItem item in ((ListView)Find(definition.Steps[1], "lvVMs")).Items)
                        item.Checked = item.Text == first.Name || item.Text == second.Name;
                    Click(wizard, "btnNext");
                    ((ComboBox)Find(definition.Steps[2], "cbxSelectForReview")).SelectedIndex = 1;
                    Assert.Equal(4, ((NumericUpDown)Find(definition.Steps[2], "nupProcessors")).Value);
                }, (definition, v2v) =>
                {
                    // Each 4 MB disk needs about 0 GB.
                    Assert.Equal(string.Format(MultipleResource.ConvertWizardSelectTempDiskNeedFreeSpace, 0), Find(definition.Steps[5], "lNeededFreeSpace").Text);
                    // A file where the V2V folder goes is reported, not thrown; the volume is then
                    // chosen again once the file is gone.
                    if (Directory.Exists(v2v))
                        Directory.Delete(v2v, true);
                    // A file now occupies the V2V folder's path when the volume is selected.
                    File.WriteAllText(v2v, "");
                    ListViewItem volume = ((ListView)Find(definition.Steps[5], "lvAvailalbleTempDisks")).Items[0];
                    volume.Selected = true;
                    // With the file gone, deselecting lets RunWizard select the volume afresh.
                    File.Delete(v2v);
                    volume.Selected = false;
                }, definition =>
                {
                    // A disk path chosen for one machine must survive looking at the other, which
                    // goes to another folder.
                    ComboBox machines = (ComboBox)Find(definition.Steps[4], "cbxSelectForReview");
                    // Switching between entries after each path is set must leave the first
                    // machine's disk path in place, which the last assertion checks.
                    machines.SelectedIndex = 1;
                    Find(definition.Steps[4], "txtStoreVMPath").Text = host.Root.Replace('/', '\\') + @"\Other machines";
                    machines.SelectedIndex = 0;
                    Find(definition.Steps[4], "txtStoreVMDiskPath").Text = disks;
                    machines.SelectedIndex = 1;
                    machines.SelectedIndex = 0;
                });

                // The multiple wizard runs with Start after deploying unchecked, so the guests
                // stay shut down.
                Assert.Equal(GuestState.SHUTDOWN, OnHyperV(second.Name).State);
                // The first machine's disk must lie inside the folder chosen for it on the
                // resources page.
                Assert.StartsWith(disks + @"\", OnHyperV(first.Name).IDEControllers[0].Disks.Single().Connection);
            }
        }

        /// <summary>
        /// Runs a wizard against the ESX stand-in and the Hyper-V stand-in in host (which stays
        /// set for the test): this machine as source, selectVms on the machine page (it leaves
        /// the page), the defaults elsewhere, onResources on the host resources page, every
        /// network, onTempDisks (given the first volume's V2V folder) and that volume; message
        /// boxes from the temporary volume page on are closed unanswered.
        /// </summary>
        private static void RunWizard(HyperVHostFolder host, bool multiple, Action<WizardDefinition, Form> selectVms, Action<WizardDefinition, string> onTempDisks = null, Action<WizardDefinition> onResources = null)
        {
            // Left set after the wizard closes so that OnHyperV reads the same host.
            Environment.SetEnvironmentVariable("HYPERV_STANDIN_ROOT", host.Root);
            RunOnUiThread(() => ShowWizard(multiple, (definition, wizard) =>
            {
                // Source page: address, user and password of the ESX datastore, then Next.
                Find(definition.Steps[0], "txtAddress").Text = EsxDatastore.Host;
                Find(definition.Steps[0], "txtUserName").Text = EsxDatastore.User;
                Find(definition.Steps[0], "txtPassword").Text = EsxDatastore.Password;
                Click(wizard, "btnNext");
                selectVms(definition, wizard);
                Click(wizard, "btnNext");
                // The host page assesses localhost and picks the first host it lists.
                Find(definition.Steps[3], "cbxHostAddress").Text = "localhost";
                Click(definition.Steps[3], "butAssess");
                ((ListView)Find(definition.Steps[3], "lvAvailalbleHosts")).Items[0].Selected = true;
                Click(wizard, "btnNext");
                // Every network is checked before the resources page callback runs.
                foreach (ListViewItem network in ((ListView)Find(definition.Steps[4], "lvNetworks")).Items)
                    network.Checked = true;
                if (onResources != null)
                    onResources(definition);
                Click(wizard, "btnNext");
                // The timer ticks on the UI thread every 100 ms and closes any open
                // MessageBoxForm, so questions from the volume page on close unanswered instead of
                // blocking the run.
                using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    answer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                    answer.Start();
                    ListView volumes = (ListView)Find(definition.Steps[5], "lvAvailalbleTempDisks");
                    if (onTempDisks != null)
                        onTempDisks(definition, ((string)volumes.Items[0].Tag + @"\V2V").Replace('\\', '/'));
                    volumes.Items[0].Selected = true;
                    Click(wizard, "btnNext");
                    ((CheckBox)Find(definition.Steps[6], "cbxStartAfterDeploying")).Checked = !multiple;
                    Click(wizard, "btnFinish");
                }
                // Finish must close the wizard with OK.
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }));
        }

        /// <summary>
        /// Shows the wizard of the given kind on a new migration context, as the program starts it,
        /// and hands it with its definition to body.
        /// </summary>
        private static void ShowWizard(bool multiple, Action<WizardDefinition, Form> body)
        {
            using (MigrationContext context = new MigrationContext())
            {
                WizardDefinition definition = WizardFactory.GetWizardDefinition(
                    multiple ? WizardType.MigrateFromESXToHyperVMultiple : WizardType.MigrateFromESXToHyperVSimple, context);
                // Show, unlike ShowDialog, returns at once, so body can drive the form from this
                // thread; the usings then dispose the form and the context.
                using (Form wizard = multiple ? (Form)new ESXToHyperVMultipleWizard(definition) : new ESXToHyperVSimpleWizard(definition))
                {
                    wizard.Show();
                    body(definition, wizard);
                }
            }
        }

        /// <summary>
        /// The configuration of the guest named name on the Hyper-V stand-in (its root must be set).
        /// </summary>
        private static GuestConfiguration OnHyperV(string name)
        {
            ConversionEngine engine = ConversionEngine.GetInstance();
            // Opens a new session without an account, on the host folder named by
            // HYPERV_STANDIN_ROOT.
            using (ProviderSession session = engine.CreateSession(Platform.Hyperv, Environment.MachineName, null, null))
                return engine.GetGuestConfiguration(session, engine.FindGuest(session, null, name));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FirstPageAllowsNextOnlyWithAnAddress(bool multiple)
        {
            RunOnUiThread(() => ShowWizard(multiple, (definition, wizard) =>
            {
                // Lets the shown form's pending messages run before its buttons are checked.
                Application.DoEvents();
                TextBox address = (TextBox)definition.Steps[0].Controls.Find("txtAddress", true)[0];

                // Next follows whether the address is empty, while Back and Finish stay disabled
                // on the first page.
                Assert.Equal("Select Source", Find(wizard, "lHeader").Text);
                Assert.False(Find(wizard, "btnNext").Enabled);
                Assert.False(Find(wizard, "btnBack").Enabled);
                address.Text = "esx01";
                Assert.True(Find(wizard, "btnNext").Enabled);
                address.Text = "";
                Assert.False(Find(wizard, "btnNext").Enabled);
                Assert.False(Find(wizard, "btnFinish").Enabled);
            }));
        }

        [Fact]
        public void WizardCallsPagesAndCompletionInOrder()
        {
            RunOnUiThread(() =>
            {
                List<string> calls = new List<string>();
                // Refuses to be left once, so the first Next keeps the wizard on this page.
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
                    // Finish is only enabled once the last page is reached.
                    last.Wizard.SetCanFinish(true);
                    Click(wizard, "btnFinish");

                    // Traced: first refuses once (Refusals 1 to 0), then lets go (0 to -1); Back
                    // deactivates last with isCancelable false; Finish deactivates last with true,
                    // and only then does the completion callback run.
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
                        // Progress is reported from the worker before any outcome is decided.
                        context.Worker.ReportProgress(50, "half");
                        if (outcome == "throws")
                            throw new InvalidOperationException("disk copy failed");
                        if (outcome == "cancelled")
                            context.CancelAsynch();
                        return outcome == "done";
                    }, context, "working");

                    // done closes with OK, refused and throws with No, and cancelled with Cancel.
                    Assert.Equal(expected, dialog.ShowDialog());
                    // Errors holds the thrown exception's message and stays null for every other
                    // outcome.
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
                // Re-enables continuing each time the page is shown.
                Wizard.SetCanContinue(true, false);
            }

            protected override void OnPageDeactivated(bool isCancelable, CancelEventArgs e)
            {
                calls.Add(Name + "-" + isCancelable);
                // The post-decrement compares the old count: with Refusals 1 the first leave is
                // cancelled, then 0 and -1 let it go.
                e.Cancel = Refusals-- > 0;
            }
        }

        private static void EditVmx(EsxTestVm vm, string setting, string replacement)
        {
            string vmx = Path.Combine(vm.Folder, vm.Name + ".vmx");
            // A plain text replacement; if setting is absent, the file is rewritten unchanged.
            File.WriteAllText(vmx, File.ReadAllText(vmx).Replace(setting, replacement));
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all descendants and takes the first match; an absent name throws
            // IndexOutOfRangeException.
            return parent.Controls.Find(name, true)[0];
        }

        private static void Click(Control parent, string name)
        {
            ((Button)Find(parent, name)).PerformClick();
        }

        /// <summary>
        /// Work queued for the UI thread; its lock also guards creating that thread.
        /// </summary>
        private static readonly BlockingCollection<Action> uiWork = new BlockingCollection<Action>();
        /// <summary>
        /// Created by the first RunOnUiThread call and reused by every later one.
        /// </summary>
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
                    // Xvfb is only started on Mono when no DISPLAY is set.
                    if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) && Type.GetType("Mono.Runtime") != null)
                    {
                        // Starts at display 99 and skips each number whose X lock file exists,
                        // e.g. 100 if /tmp/.X99-lock is present.
                        int number = 99;
                        while (File.Exists("/tmp/.X" + number + "-lock"))
                            number++;
                        Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", ":" + number + " -nolisten tcp") { UseShellExecute = false });
                        // Killed when the process exits, since the UI thread never stops on its
                        // own.
                        AppDomain.CurrentDomain.ProcessExit += (s, e) => xvfb.Kill();
                        // Waits up to 100 × 50 ms = 5 s for the server's socket to appear before
                        // any form tries to connect.
                        for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + number); i++)
                            Thread.Sleep(50);
                        // Set for this process, so the forms created afterwards use the new
                        // display.
                        Environment.SetEnvironmentVariable("DISPLAY", ":" + number);
                    }

                    // A background thread, so it does not keep the process alive once the tests
                    // end; it blocks on the queue and runs each item in order, forever, because
                    // the queue is never completed.
                    uiThread = new Thread(() =>
                    {
                        foreach (Action work in uiWork.GetConsumingEnumerable())
                            work();
                    }) { IsBackground = true };
                    // Windows Forms needs a single-threaded apartment.
                    uiThread.SetApartmentState(ApartmentState.STA);
                    uiThread.Start();
                }
            }

            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                uiWork.Add(() =>
                {
                    // Exceptions are caught so the UI thread stays alive for later tests.
                    try { body(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                // The caller blocks until the body has run on the UI thread.
                done.Wait();
            }
            // Rethrows the UI thread's exception on the test thread with its original stack trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
