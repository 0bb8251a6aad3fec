using System.Drawing;
using System.Windows.Forms;

namespace LorreTro.Migration.EasyConvertor.Wizard
{
    /// <summary>
    /// Form that hosts the pages of a WizardDefinition one at a time, under a header with the page
    /// title, above Back, Next, Finish and Cancel buttons.
    /// </summary>
    internal class Wizard : Form
    {
        /// <summary>
        /// Panel the active page fills.
        /// </summary>
        protected Panel pWizardPage;

        private Panel pHeader;
        private Label lHeader;
        private PictureBox pbIcon;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;
        private Button btnCancel;
        private int current = -1;

        /// <summary>
        /// Creates the wizard and adds every step of the definition as a hidden page.
        /// </summary>
        public Wizard(WizardDefinition definition)
        {
            Definition = definition;
            InitializeComponent();

            if (definition == null)
            {
                return;
            }

            Text = definition.Title;
            if (definition.WizardIcon != null)
            {
                Icon = definition.WizardIcon;
                pbIcon.Image = definition.WizardIcon.ToBitmap();
            }
            pHeader.BackgroundImage = definition.HeaderImage;

            if (definition.Steps != null)
            {
                foreach (WizardPage page in definition.Steps)
                {
                    page.Wizard = this;
                    page.Visible = false;
                    page.Dock = DockStyle.Fill;
                    pWizardPage.Controls.Add(page);
                }
            }
        }

        /// <summary>
        /// Gets the definition the wizard was built from.
        /// </summary>
        public WizardDefinition Definition { get; private set; }

        /// <summary>
        /// Enables Next (never on the last page) and Finish.
        /// </summary>
        public void SetCanContinue(bool canContinue, bool canFinish)
        {
            btnNext.Enabled = canContinue && current < Definition.Steps.Length - 1;
            btnFinish.Enabled = canFinish;
        }

        /// <summary>
        /// Enables or disables Finish.
        /// </summary>
        public void SetCanFinish(bool canFinish)
        {
            btnFinish.Enabled = canFinish;
        }

        /// <summary>
        /// Shows a warning message box owned by the wizard.
        /// </summary>
        public void ShowMessage(string message)
        {
            ShowMessage(message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows a message box owned by the wizard, titled with the wizard title.
        /// </summary>
        public DialogResult ShowMessage(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(this, message, Text, buttons, icon);
        }

        /// <summary>
        /// Runs the initialize callback, then enters the first page.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            if (Definition == null || Definition.Steps == null || Definition.Steps.Length == 0)
            {
                return;
            }

            if (Definition.InitializeCallback != null)
            {
                Definition.InitializeCallback(this);
            }

            ShowPage(0);
        }

        /// <summary>
        /// Hides the current page and enters the page at index; the page enables Next and Finish
        /// itself when it is ready.
        /// </summary>
        private void ShowPage(int index)
        {
            if (current >= 0)
            {
                Definition.Steps[current].Visible = false;
            }

            current = index;
            WizardPage page = Definition.Steps[index];
            lHeader.Text = page.Header;
            btnBack.Enabled = index > 0;
            btnNext.Enabled = false;
            btnFinish.Enabled = false;
            page.Visible = true;
            page.Activate();
        }

        private void OnBack(object sender, System.EventArgs e)
        {
            Definition.Steps[current].Deactivate(false);
            ShowPage(current - 1);
        }

        private void OnNext(object sender, System.EventArgs e)
        {
            if (Definition.Steps[current].Deactivate(true))
            {
                ShowPage(current + 1);
            }
        }

        /// <summary>
        /// Lets the last page save its state, then closes with OK once the completion callback
        /// reports success; the wizard stays open when either refuses.
        /// </summary>
        private void OnFinish(object sender, System.EventArgs e)
        {
            if (!Definition.Steps[current].Deactivate(true))
            {
                return;
            }

            object result;
            if (Definition.CompletionCallback != null && !Definition.CompletionCallback(this, out result))
            {
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private Button AddButton(string name, string text, int left, System.EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, Location = new Point(left, 507), Size = new Size(90, 32), Enabled = false };
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            pHeader = new Panel { Location = new Point(0, 0), Size = new Size(578, 70), BackColor = Color.White, BackgroundImageLayout = ImageLayout.Stretch };
            lHeader = new Label { Name = "lHeader", Location = new Point(16, 20), Size = new Size(490, 30), BackColor = Color.Transparent,
                                  Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0))) };
            pbIcon = new PictureBox { Location = new Point(518, 11), Size = new Size(48, 48), BackColor = Color.Transparent, SizeMode = PictureBoxSizeMode.CenterImage };
            pHeader.Controls.Add(lHeader);
            pHeader.Controls.Add(pbIcon);
            pWizardPage = new Panel { Name = "pWizardPage", Location = new Point(0, 72), Size = new Size(578, 423) };
            Controls.Add(pHeader);
            Controls.Add(new Label { Location = new Point(0, 70), Size = new Size(578, 2), BorderStyle = BorderStyle.Fixed3D });
            Controls.Add(pWizardPage);
            Controls.Add(new Label { Location = new Point(0, 495), Size = new Size(578, 2), BorderStyle = BorderStyle.Fixed3D });
            btnBack = AddButton("btnBack", "< &Back", 184, OnBack);
            btnNext = AddButton("btnNext", "&Next >", 280, OnNext);
            btnFinish = AddButton("btnFinish", "&Finish", 376, OnFinish);
            btnCancel = AddButton("btnCancel", "Cancel", 472, OnCancel);
            btnCancel.Enabled = true;
            CancelButton = btnCancel;

            AutoScaleDimensions = new SizeF(120F, 120F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(578, 551);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ResumeLayout(false);
        }
    }
}
