using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorreTro.Migration.EasyConvertor
{
    /// <summary>
    /// Lets the user pick a folder (or file): on the TargetConnection's host through
    /// RemoteFileBrowser (WMI, which also serves a local host), else on this machine through
    /// LocalFileBrowser.
    /// </summary>
    internal sealed class SelectFileDlg : Form
    {
        private TreeView tvEntries;
        private Button btnOK;
        private FileBrowser browser;

        public SelectFileDlg()
        {
            tvEntries = new TreeView { Name = "tvEntries", Location = new Point(12, 12), Size = new Size(416, 300), HideSelection = false };
            tvEntries.BeforeExpand += OnBeforeExpand;
            tvEntries.AfterSelect += OnAfterSelect;
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(254, 322), Size = new Size(84, 28), Enabled = false };
            btnOK.Click += OnOK;
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(344, 322), Size = new Size(84, 28), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { tvEntries, btnOK, btnCancel });
            CancelButton = btnCancel;

            Text = "Select Folder";
            ClientSize = new Size(440, 362);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Gets or sets whether folders, files or both may be picked.
        /// </summary>
        public SelectFileOptions Options { get; set; }

        /// <summary>
        /// Gets or sets the host to browse and its credentials.
        /// </summary>
        public TargetConnection TargetConnection { get; set; }

        /// <summary>
        /// Gets the full path picked, set when the dialog closes with OK.
        /// </summary>
        public string SelectedEntry { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FileBrowserOptions options = (Options & SelectFileOptions.SelectFile) == SelectFileOptions.SelectFile ?
                FileBrowserOptions.Files | FileBrowserOptions.Directories : FileBrowserOptions.Directories;
            browser = string.IsNullOrEmpty(TargetConnection.Target) ?
                (FileBrowser)new LocalFileBrowser(options) : new RemoteFileBrowser(options, TargetConnection);
            AddEntries(tvEntries.Nodes, browser.GetRoots());
        }

        /// <summary>
        /// Adds a node per entry; a folder gets an empty child so it can be expanded, and its
        /// real children are read when it is.
        /// </summary>
        private static void AddEntries(TreeNodeCollection nodes, IEnumerable<FileSystemEntry> entries)
        {
            foreach (FileSystemEntry entry in entries)
            {
                TreeNode node = new TreeNode(entry.Name) { Tag = entry };
                if (entry.IsDirectory)
                {
                    node.Nodes.Add(new TreeNode());
                }
                nodes.Add(node);
            }
        }

        private void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                e.Node.Nodes.Clear();
                AddEntries(e.Node.Nodes, browser.GetChildren((FileSystemEntry)e.Node.Tag, 0, null));
            }
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            FileSystemEntry entry = e.Node.Tag as FileSystemEntry;
            SelectFileOptions needed = entry == null ? SelectFileOptions.None :
                (entry.IsDirectory ? SelectFileOptions.SelectDirectory : SelectFileOptions.SelectFile);
            btnOK.Enabled = needed != SelectFileOptions.None && (Options & needed) == needed;
        }

        private void OnOK(object sender, EventArgs e)
        {
            SelectedEntry = ((FileSystemEntry)tvEntries.SelectedNode.Tag).FullName;
            DialogResult = DialogResult.OK;
        }
    }
}
