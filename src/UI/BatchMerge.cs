/*
 * Merges the Word documents of one folder, in an order the user sets, into a single CHM file or
 * Web directory in that folder. Setting Folder fills the list with bare file names, and Up and
 * Down reorder them. Generate, started on a new thread by the button, rebuilds full paths in list
 * order and calls BatchGenerate.Configure for the owner Default form's options and target. It then
 * hands the paths and the trimmed cover path to HTML2CHM.Merge, whose Loading and Completed events
 * write to the status label.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace WordToCHM.UI
{
    public class BatchMerge : Form
    {
        #region Designer
        private System.Windows.Forms.GroupBox gbxSource;
        private System.Windows.Forms.Label labSourceFolder;
        private System.Windows.Forms.TextBox tbxFolder;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.ListBox lbxFiles;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.GroupBox gbxControl;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.TextBox tbxTitle;
        private System.Windows.Forms.Label labCover;
        private System.Windows.Forms.TextBox tbxCover;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.GroupBox gbxStatus;
        private System.Windows.Forms.Label labStatus;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbxSource = new System.Windows.Forms.GroupBox();
            this.labSourceFolder = new System.Windows.Forms.Label();
            this.tbxFolder = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lbxFiles = new System.Windows.Forms.ListBox();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.gbxControl = new System.Windows.Forms.GroupBox();
            this.labTitle = new System.Windows.Forms.Label();
            this.tbxTitle = new System.Windows.Forms.TextBox();
            this.labCover = new System.Windows.Forms.Label();
            this.tbxCover = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.gbxStatus = new System.Windows.Forms.GroupBox();
            this.labStatus = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.gbxSource.SuspendLayout();
            this.gbxControl.SuspendLayout();
            this.gbxStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxSource
            // 
            this.gbxSource.BackColor = System.Drawing.Color.Transparent;
            this.gbxSource.Controls.Add(this.labSourceFolder);
            this.gbxSource.Controls.Add(this.tbxFolder);
            this.gbxSource.Controls.Add(this.btnBrowse);
            this.gbxSource.Controls.Add(this.lbxFiles);
            this.gbxSource.Controls.Add(this.btnUp);
            this.gbxSource.Controls.Add(this.btnDown);
            this.gbxSource.Location = new System.Drawing.Point(11, 3);
            this.gbxSource.Name = "gbxSource";
            this.gbxSource.Size = new System.Drawing.Size(460, 200);
            this.gbxSource.TabIndex = 0;
            this.gbxSource.TabStop = false;
            this.gbxSource.Text = "File Source";
            // 
            // labSourceFolder
            // 
            this.labSourceFolder.Location = new System.Drawing.Point(6, 26);
            this.labSourceFolder.Name = "labSourceFolder";
            this.labSourceFolder.Size = new System.Drawing.Size(90, 12);
            this.labSourceFolder.TabIndex = 0;
            this.labSourceFolder.Text = "Source Folder:";
            this.labSourceFolder.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbxFolder
            // 
            this.tbxFolder.Location = new System.Drawing.Point(100, 22);
            this.tbxFolder.Name = "tbxFolder";
            this.tbxFolder.ReadOnly = true;
            this.tbxFolder.Size = new System.Drawing.Size(310, 21);
            this.tbxFolder.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(416, 21);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(36, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lbxFiles
            // 
            this.lbxFiles.FormattingEnabled = true;
            this.lbxFiles.ItemHeight = 12;
            this.lbxFiles.Location = new System.Drawing.Point(8, 52);
            this.lbxFiles.Name = "lbxFiles";
            this.lbxFiles.Size = new System.Drawing.Size(362, 136);
            this.lbxFiles.TabIndex = 3;
            // 
            // btnUp
            // 
            this.btnUp.Location = new System.Drawing.Point(377, 52);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(75, 23);
            this.btnUp.TabIndex = 4;
            this.btnUp.Text = "Up";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Location = new System.Drawing.Point(377, 82);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(75, 23);
            this.btnDown.TabIndex = 5;
            this.btnDown.Text = "Down";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // gbxControl
            // 
            this.gbxControl.BackColor = System.Drawing.Color.Transparent;
            this.gbxControl.Controls.Add(this.labTitle);
            this.gbxControl.Controls.Add(this.tbxTitle);
            this.gbxControl.Controls.Add(this.labCover);
            this.gbxControl.Controls.Add(this.tbxCover);
            this.gbxControl.Controls.Add(this.btnSelect);
            this.gbxControl.Controls.Add(this.btnGenerate);
            this.gbxControl.Location = new System.Drawing.Point(11, 209);
            this.gbxControl.Name = "gbxControl";
            this.gbxControl.Size = new System.Drawing.Size(460, 110);
            this.gbxControl.TabIndex = 1;
            this.gbxControl.TabStop = false;
            this.gbxControl.Text = "Control Panel";
            // 
            // labTitle
            // 
            this.labTitle.Location = new System.Drawing.Point(6, 26);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(90, 12);
            this.labTitle.TabIndex = 0;
            this.labTitle.Text = "Title:";
            this.labTitle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbxTitle
            // 
            this.tbxTitle.Location = new System.Drawing.Point(100, 22);
            this.tbxTitle.Name = "tbxTitle";
            this.tbxTitle.Size = new System.Drawing.Size(310, 21);
            this.tbxTitle.TabIndex = 1;
            // 
            // labCover
            // 
            this.labCover.Location = new System.Drawing.Point(6, 54);
            this.labCover.Name = "labCover";
            this.labCover.Size = new System.Drawing.Size(90, 12);
            this.labCover.TabIndex = 2;
            this.labCover.Text = "Cover:";
            this.labCover.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbxCover
            // 
            this.tbxCover.Location = new System.Drawing.Point(100, 50);
            this.tbxCover.Name = "tbxCover";
            this.tbxCover.Size = new System.Drawing.Size(270, 21);
            this.tbxCover.TabIndex = 3;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(377, 49);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 4;
            this.btnSelect.Text = "Select";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(357, 79);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(95, 23);
            this.btnGenerate.TabIndex = 5;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // gbxStatus
            // 
            this.gbxStatus.BackColor = System.Drawing.Color.Transparent;
            this.gbxStatus.Controls.Add(this.labStatus);
            this.gbxStatus.Location = new System.Drawing.Point(11, 325);
            this.gbxStatus.Name = "gbxStatus";
            this.gbxStatus.Size = new System.Drawing.Size(460, 50);
            this.gbxStatus.TabIndex = 2;
            this.gbxStatus.TabStop = false;
            this.gbxStatus.Text = "Status";
            // 
            // labStatus
            // 
            this.labStatus.Location = new System.Drawing.Point(8, 22);
            this.labStatus.Name = "labStatus";
            this.labStatus.Size = new System.Drawing.Size(444, 16);
            this.labStatus.TabIndex = 0;
            // 
            // BatchMerge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = WordToCHM.Properties.Resources.bg;
            this.ClientSize = new System.Drawing.Size(484, 387);
            this.Controls.Add(this.gbxSource);
            this.Controls.Add(this.gbxControl);
            this.Controls.Add(this.gbxStatus);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchMerge";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Batch Merge";
            this.gbxSource.ResumeLayout(false);
            this.gbxSource.PerformLayout();
            this.gbxControl.ResumeLayout(false);
            this.gbxControl.PerformLayout();
            this.gbxStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region Initialize
        public BatchMerge()
        {
            InitializeComponent();
            this.Text = Rs.BatchMerge.FormTitle;
            gbxSource.Text = Rs.BatchMerge.FileSource;
            labSourceFolder.Text = Rs.BatchMerge.SourceFolder;
            btnUp.Text = Rs.BatchMerge.Up;
            btnDown.Text = Rs.BatchMerge.Down;
            gbxControl.Text = Rs.BatchMerge.ControlPanel;
            labTitle.Text = Rs.BatchMerge.Title;
            labCover.Text = Rs.BatchMerge.Cover;
            btnSelect.Text = Rs.BatchMerge.Select;
            btnGenerate.Text = Rs.BatchMerge.Generate;
            gbxStatus.Text = Rs.BatchMerge.Status;
            folderBrowserDialog1.Description = Rs.Msg.SelectFolder;
            openFileDialog1.Filter = Rs.Msg.AllHtmlDocuments;
        }
        #endregion
        #region Properties
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 源文件夹；设置时列出其中的 Word 文档
        /// </summary>
        public string Folder
        {
            get { return tbxFolder.Text; }
            set
            {
                tbxFolder.Text = value;
                lbxFiles.Items.Clear();
                // The list holds names only, and Generate joins each one back to Folder, so every
                // entry must stay a file directly in that folder.
                foreach (string file in BatchGenerate.WordDocuments(value))
                    lbxFiles.Items.Add(Path.GetFileName(file));
                // The trailing separator is cut so that "C:\docs\" yields "docs" rather than an
                // empty name; a title already entered is kept when the folder changes.
                if (tbxTitle.Text == "") tbxTitle.Text = Path.GetFileName(value.TrimEnd('\\', '/'));
            }
        }
        #endregion
        #region Methods
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                Folder = folderBrowserDialog1.SelectedPath;
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tbxCover.Text = openFileDialog1.FileName;
            }
        }

        /// <summary>
        /// 所选文档向上或向下移动 step 位
        /// </summary>
        internal void MoveSelected(int step)
        {
            int i = lbxFiles.SelectedIndex;
            // Out-of-range moves do nothing: with three items, index 0 cannot go up, index 2
            // cannot go down, and -1 means nothing is selected.
            if (i < 0 || i + step < 0 || i + step >= lbxFiles.Items.Count) return;
            object item = lbxFiles.Items[i];
            lbxFiles.Items.RemoveAt(i);
            lbxFiles.Items.Insert(i + step, item);
            // Reselecting the moved item lets repeated clicks keep moving the same document; for
            // index 1 moving down in three items, the item is removed, inserted at 2 and selected
            // there.
            lbxFiles.SelectedIndex = i + step;
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveSelected(-1);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveSelected(1);
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            btnGenerate.Enabled = false;
            Thread thread = new Thread(Generate);
            thread.Start();
        }

        /// <summary>
        /// 用主窗口的选项把列出的文档按顺序合并为一个 CHM 或 Web 目录，放在源文件夹中
        /// </summary>
        internal void Generate()
        {
            if (String.IsNullOrEmpty(Folder))
                labStatus.Text = Rs.Msg.SelectFolder;
            else if (lbxFiles.Items.Count == 0)
                labStatus.Text = Rs.Msg.SelectWordDocument;
            else
            {
                string[] files = new string[lbxFiles.Items.Count];
                for (int i = 0; i < files.Length; i++)
                    files[i] = Path.Combine(Folder, (string)lbxFiles.Items[i]);
                // A blank or all-space title falls back to the folder's own name.
                string title = tbxTitle.Text.Trim() == "" ? Path.GetFileName(Folder) : tbxTitle.Text.Trim();
                // If Configure cannot delete the old target, nothing is merged and the status
                // label is left unchanged.
                if (BatchGenerate.Configure((Default)Owner, Folder, title))
                {
                    HTML2CHM h2c = new HTML2CHM();
                    h2c.Loading += delegate(object sender, HTML2CHM.LoadingEventArgs e) { labStatus.Text = e.Msg; };
                    // An empty Target leaves the last Loading message on the label instead of the
                    // completed text.
                    h2c.Completed += delegate(object sender, HTML2CHM.CompletedEventArgs e) { if (e.Target != "") labStatus.Text = Rs.BatchGenerate.Completed; };
                    h2c.Merge(files, tbxCover.Text.Trim());
                }
            }
            // This runs after each of the branches above, so the button comes back after a missing
            // folder, an empty list or a failed delete as well as after a merge.
            btnGenerate.Enabled = true;
        }
        #endregion
    }
}
