/*
 * Converts each Word document in a chosen folder into its own CHM file or Web directory beside it.
 * The Generate button disables itself and starts Generate on a new thread. For each document,
 * Configure fills the shared static Config from the owner Default form's options and removes any
 * old target, and then a new HTML2CHM starts. BatchMerge reuses WordDocuments and Configure.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace WordToCHM.UI
{
    public class BatchGenerate : Form
    {
        #region Designer
        private System.Windows.Forms.GroupBox gbxSource;
        private System.Windows.Forms.Label labSourceFolder;
        private System.Windows.Forms.TextBox tbxFolder;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.GroupBox gbxStatus;
        private System.Windows.Forms.Label labStatus;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;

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
            this.btnGenerate = new System.Windows.Forms.Button();
            this.gbxStatus = new System.Windows.Forms.GroupBox();
            this.labStatus = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.gbxSource.SuspendLayout();
            this.gbxStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxSource
            // 
            this.gbxSource.BackColor = System.Drawing.Color.Transparent;
            this.gbxSource.Controls.Add(this.labSourceFolder);
            this.gbxSource.Controls.Add(this.tbxFolder);
            this.gbxSource.Controls.Add(this.btnBrowse);
            this.gbxSource.Location = new System.Drawing.Point(11, 3);
            this.gbxSource.Name = "gbxSource";
            this.gbxSource.Size = new System.Drawing.Size(460, 60);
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
            // btnGenerate
            // 
            this.btnGenerate.Location = new System.Drawing.Point(376, 72);
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Size = new System.Drawing.Size(95, 23);
            this.btnGenerate.TabIndex = 1;
            this.btnGenerate.Text = "Generate";
            this.btnGenerate.UseVisualStyleBackColor = true;
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // gbxStatus
            // 
            this.gbxStatus.BackColor = System.Drawing.Color.Transparent;
            this.gbxStatus.Controls.Add(this.labStatus);
            this.gbxStatus.Location = new System.Drawing.Point(11, 102);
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
            // BatchGenerate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = WordToCHM.Properties.Resources.bg;
            this.ClientSize = new System.Drawing.Size(484, 164);
            this.Controls.Add(this.gbxSource);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.gbxStatus);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchGenerate";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Batch Generate";
            this.gbxSource.ResumeLayout(false);
            this.gbxSource.PerformLayout();
            this.gbxStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region Initialize
        public BatchGenerate()
        {
            InitializeComponent();
            this.Text = Rs.BatchGenerate.FormTitle;
            gbxSource.Text = Rs.BatchGenerate.FileSource;
            labSourceFolder.Text = Rs.BatchGenerate.SourceFolder;
            btnGenerate.Text = Rs.BatchGenerate.Generate;
            gbxStatus.Text = Rs.BatchGenerate.Status;
            folderBrowserDialog1.Description = Rs.Msg.SelectFolder;
        }
        #endregion
        #region Properties
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 源文件夹
        /// </summary>
        public string Folder
        {
            get { return tbxFolder.Text; }
            set { tbxFolder.Text = value; }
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

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            btnGenerate.Enabled = false;
            Thread thread = new Thread(Generate);
            thread.Start();
        }

        /// <summary>
        /// 源文件夹中的 Word 文档，按文件名排序
        /// </summary>
        internal static string[] WordDocuments(string folder)
        {
            if (String.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return new string[0];
            // Only files directly in the folder are listed, and the extension test ignores case:
            // "a.DOCX" is kept, but "a.docm" and "a.doc.bak" are not.
            string[] files = Array.FindAll(Directory.GetFiles(folder), f => f.EndsWith(".doc", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".docx", StringComparison.OrdinalIgnoreCase));
            // All paths share the folder prefix, so sorting the full paths ordinally without case
            // orders them by file name.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            return files;
        }

        /// <summary>
        /// 用主窗口的选项设置 Config：标题为 title，目标 CHM 或 Web 目录放在 folder 中，已有的目标先删除；
        /// 删除失败时返回 false。结果不逐个打开。
        /// </summary>
        internal static bool Configure(Default owner, string folder, string title)
        {
            owner.Configuration();
            Config.endShowFile = false;
            Config.LayerCount = owner.cbxLevels.SelectedIndex;
            Config.CHMOptions.Title = Config.WebOptions.Title = title;
            // Example: folder "C:\docs" and title "Guide" give "C:\docs\" plus
            // FilterCHMName("Guide") plus ".chm", and "C:\docs\Guide.web" for Web output; only the
            // CHM name is filtered.
            Config.CHMOptions.Target = Path.Combine(folder, Default.FilterCHMName(title) + ".chm");
            Config.WebOptions.Target = Path.Combine(folder, title + ".web");
            // ok starts true because it is passed by ref below, which needs an assigned value;
            // DeleteFile sets it through out instead.
            bool ok = true;
            if (Config.GenerateType == GenerateType.Web)
                Function.DeleteDirectory(Config.WebOptions.Target, ref ok);
            else
                Function.DeleteFile(Config.CHMOptions.Target, out ok);
            return ok;
        }

        /// <summary>
        /// 用主窗口的选项把源文件夹中的每个 Word 文档生成为旁边的 CHM 或 Web 目录
        /// </summary>
        internal void Generate()
        {
            string[] files = WordDocuments(Folder);
            if (String.IsNullOrEmpty(Folder))
                labStatus.Text = Rs.Msg.SelectFolder;
            else if (files.Length == 0)
                labStatus.Text = Rs.Msg.SelectWordDocument;
            // With no documents, made starts false, so the completed message is never shown and
            // the select-folder or select-document message set above stays.
            bool made = files.Length > 0;
            foreach (string file in files)
            {
                labStatus.Text = Rs.BatchGenerate.ConvertingFile + Path.GetFileName(file);
                HTML2CHM h2c = new HTML2CHM();
                // A fresh HTML2CHM per file keeps handlers from piling up; any run that completes
                // with an empty Target clears made for the rest of the pass.
                h2c.Completed += delegate(object sender, HTML2CHM.CompletedEventArgs e) { made &= e.Target != ""; };
                // Owner must be the Default form, or the cast throws. When deleting the old target
                // fails, the file is skipped, made is cleared and the loop goes on with the next
                // file.
                if (Configure((Default)Owner, Folder, Path.GetFileNameWithoutExtension(file)))
                    h2c.Start(file);
                else
                    made = false;
            }
            if (made)
                labStatus.Text = Rs.BatchGenerate.Completed;
            btnGenerate.Enabled = true;
        }
        #endregion
    }
}
