/*
 * Edits the background music settings kept in baseConfig. When the form loads, the check box and
 * path box take baseConfig.MusicLockState and MusicPath, and Browse only fills the path box. Only
 * OK writes both values back, saves and closes, so closing the form any other way leaves
 * baseConfig as it was.
 */
using System;
using System.Windows.Forms;

namespace WordToCHM.UI
{
    public class BackgroundMusic : Form
    {
        #region Designer
        private System.Windows.Forms.CheckBox cbxEnable;
        private System.Windows.Forms.Label labSongPath;
        private System.Windows.Forms.TextBox tbxSongPath;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnOK;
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
            this.cbxEnable = new System.Windows.Forms.CheckBox();
            this.labSongPath = new System.Windows.Forms.Label();
            this.tbxSongPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // cbxEnable
            // 
            this.cbxEnable.AutoSize = true;
            this.cbxEnable.BackColor = System.Drawing.Color.Transparent;
            this.cbxEnable.Location = new System.Drawing.Point(20, 18);
            this.cbxEnable.Name = "cbxEnable";
            this.cbxEnable.Size = new System.Drawing.Size(150, 16);
            this.cbxEnable.TabIndex = 0;
            this.cbxEnable.Text = "Enable background music";
            // 
            // labSongPath
            // 
            this.labSongPath.BackColor = System.Drawing.Color.Transparent;
            this.labSongPath.Location = new System.Drawing.Point(18, 52);
            this.labSongPath.Name = "labSongPath";
            this.labSongPath.Size = new System.Drawing.Size(80, 12);
            this.labSongPath.TabIndex = 1;
            this.labSongPath.Text = "Song path:";
            this.labSongPath.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tbxSongPath
            // 
            this.tbxSongPath.Location = new System.Drawing.Point(100, 48);
            this.tbxSongPath.Name = "tbxSongPath";
            this.tbxSongPath.Size = new System.Drawing.Size(220, 21);
            this.tbxSongPath.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(326, 47);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(326, 86);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // BackgroundMusic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = WordToCHM.Properties.Resources.bg;
            this.ClientSize = new System.Drawing.Size(418, 125);
            this.Controls.Add(this.cbxEnable);
            this.Controls.Add(this.labSongPath);
            this.Controls.Add(this.tbxSongPath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackgroundMusic";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Background Music";
            this.Load += new System.EventHandler(this.BackgroundMusic_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region Initialize
        public BackgroundMusic()
        {
            InitializeComponent();
            // Localized texts from Rs are set after InitializeComponent, which creates the
            // controls and gives them default English texts; set any earlier, the controls would
            // still be null.
            this.Text = Rs.BGMusic.FormTitle;
            cbxEnable.Text = Rs.BGMusic.EnableMusic;
            labSongPath.Text = Rs.BGMusic.SongPath;
            btnBrowse.Text = Rs.BGMusic.Browse;
            btnOK.Text = Rs.BGMusic.OK;
            openFileDialog1.Filter = Rs.Msg.MediaFiles;
        }
        private void BackgroundMusic_Load(object sender, EventArgs e)
        {
            cbxEnable.Checked = baseConfig.MusicLockState;
            tbxSongPath.Text = baseConfig.MusicPath;
        }
        #endregion
        #region Properties
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Methods
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                tbxSongPath.Text = openFileDialog1.FileName;
            }
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            baseConfig.MusicLockState = cbxEnable.Checked;
            // Surrounding spaces are dropped, so a path of only spaces is stored as an empty
            // string.
            baseConfig.MusicPath = tbxSongPath.Text.Trim();
            baseConfig.Save();
            this.Close();
        }
        #endregion
    }
}
