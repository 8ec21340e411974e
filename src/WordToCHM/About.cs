using System;
using System.Reflection;
using System.Windows.Forms;

namespace WordToCHM
{
    public class About : Form
    {
        #region Designer
        private System.Windows.Forms.GroupBox gbxCopyright;
        private System.Windows.Forms.Label labProduct;
        private System.Windows.Forms.Label labVersion;
        private System.Windows.Forms.Label labDeveloper;
        private System.Windows.Forms.Label labWebsite;
        private System.Windows.Forms.Label labEmail;
        private System.Windows.Forms.Label labMSN;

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
            this.gbxCopyright = new System.Windows.Forms.GroupBox();
            this.labProduct = new System.Windows.Forms.Label();
            this.labVersion = new System.Windows.Forms.Label();
            this.labDeveloper = new System.Windows.Forms.Label();
            this.labWebsite = new System.Windows.Forms.Label();
            this.labEmail = new System.Windows.Forms.Label();
            this.labMSN = new System.Windows.Forms.Label();
            this.gbxCopyright.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxCopyright
            // 
            this.gbxCopyright.BackColor = System.Drawing.Color.Transparent;
            this.gbxCopyright.Controls.Add(this.labProduct);
            this.gbxCopyright.Controls.Add(this.labVersion);
            this.gbxCopyright.Controls.Add(this.labDeveloper);
            this.gbxCopyright.Controls.Add(this.labWebsite);
            this.gbxCopyright.Controls.Add(this.labEmail);
            this.gbxCopyright.Controls.Add(this.labMSN);
            this.gbxCopyright.Location = new System.Drawing.Point(11, 3);
            this.gbxCopyright.Name = "gbxCopyright";
            this.gbxCopyright.Size = new System.Drawing.Size(335, 192);
            this.gbxCopyright.TabIndex = 0;
            this.gbxCopyright.TabStop = false;
            this.gbxCopyright.Text = "Copyright";
            // 
            // labProduct
            // 
            this.labProduct.Location = new System.Drawing.Point(18, 28);
            this.labProduct.Name = "labProduct";
            this.labProduct.Size = new System.Drawing.Size(300, 20);
            this.labProduct.TabIndex = 0;
            // 
            // labVersion
            // 
            this.labVersion.Location = new System.Drawing.Point(18, 54);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(300, 20);
            this.labVersion.TabIndex = 1;
            // 
            // labDeveloper
            // 
            this.labDeveloper.Location = new System.Drawing.Point(18, 80);
            this.labDeveloper.Name = "labDeveloper";
            this.labDeveloper.Size = new System.Drawing.Size(300, 20);
            this.labDeveloper.TabIndex = 2;
            // 
            // labWebsite
            // 
            this.labWebsite.Location = new System.Drawing.Point(18, 106);
            this.labWebsite.Name = "labWebsite";
            this.labWebsite.Size = new System.Drawing.Size(300, 20);
            this.labWebsite.TabIndex = 3;
            // 
            // labEmail
            // 
            this.labEmail.Location = new System.Drawing.Point(18, 132);
            this.labEmail.Name = "labEmail";
            this.labEmail.Size = new System.Drawing.Size(300, 20);
            this.labEmail.TabIndex = 4;
            // 
            // labMSN
            // 
            this.labMSN.Location = new System.Drawing.Point(18, 158);
            this.labMSN.Name = "labMSN";
            this.labMSN.Size = new System.Drawing.Size(300, 20);
            this.labMSN.TabIndex = 5;
            // 
            // About
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = WordToCHM.Properties.Resources.bg;
            this.ClientSize = new System.Drawing.Size(359, 211);
            this.Controls.Add(this.gbxCopyright);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.gbxCopyright.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
        #region Initialize
        public About()
        {
            InitializeComponent();
            this.Text = Rs.About.AboutUs;
            gbxCopyright.Text = Rs.About.CopyrightInfo;
            labProduct.Text = Rs.About.Product + Rs.SoftwareName;
            labVersion.Text = Rs.About.Version + Version;
            labDeveloper.Text = Rs.About.Developer;
            labWebsite.Text = Rs.About.Website;
            labEmail.Text = Rs.About.Email;
            labMSN.Text = Rs.About.MSN;
        }
        #endregion
        #region Properties
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 程序版本号
        /// </summary>
        public static string Version
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
        #endregion
    }
}
