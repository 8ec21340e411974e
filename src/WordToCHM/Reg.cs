/*
 * Runs a registration dialog that shows this machine's code, takes a license key and stores it. On
 * load it reads the machine code from a Chl built with an empty key and shows the saved key. On
 * register it normalizes the key, saves it to baseConfig, builds a new Chl from it and copies
 * Chl.IsSN into Config.IsReg. It then saves Settings, refreshes the owning Default form and starts
 * VerifySoft.Verify on its own thread. The constructor picks localized text and a service address
 * by language, and the purchase link uses that address.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;


namespace WordToCHM.UI
{
    public class Reg : Form
    {
        #region Designer
        private System.Windows.Forms.GroupBox gbxRegInfo;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.TextBox tbxMacCode;
        private System.Windows.Forms.Label labLicenseKey;
        private System.Windows.Forms.Label labMacCode;
        private System.Windows.Forms.TextBox tbxSN;
        private System.Windows.Forms.LinkLabel linkBuy;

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
            this.gbxRegInfo = new System.Windows.Forms.GroupBox();
            this.tbxSN = new System.Windows.Forms.TextBox();
            this.linkBuy = new System.Windows.Forms.LinkLabel();
            this.btnReg = new System.Windows.Forms.Button();
            this.tbxMacCode = new System.Windows.Forms.TextBox();
            this.labLicenseKey = new System.Windows.Forms.Label();
            this.labMacCode = new System.Windows.Forms.Label();
            this.gbxRegInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxRegInfo
            // 
            this.gbxRegInfo.BackColor = System.Drawing.Color.Transparent;
            this.gbxRegInfo.Controls.Add(this.tbxSN);
            this.gbxRegInfo.Controls.Add(this.linkBuy);
            this.gbxRegInfo.Controls.Add(this.btnReg);
            this.gbxRegInfo.Controls.Add(this.tbxMacCode);
            this.gbxRegInfo.Controls.Add(this.labLicenseKey);
            this.gbxRegInfo.Controls.Add(this.labMacCode);
            this.gbxRegInfo.Location = new System.Drawing.Point(11, 3);
            this.gbxRegInfo.Name = "gbxRegInfo";
            this.gbxRegInfo.Size = new System.Drawing.Size(335, 192);
            this.gbxRegInfo.TabIndex = 6;
            this.gbxRegInfo.TabStop = false;
            this.gbxRegInfo.Text = "Registration Information";
            // 
            // tbxSN
            // 
            this.tbxSN.Location = new System.Drawing.Point(92, 55);
            this.tbxSN.Name = "tbxSN";
            this.tbxSN.Size = new System.Drawing.Size(181, 21);
            this.tbxSN.TabIndex = 2;
            // 
            // linkBuy
            // 
            this.linkBuy.AutoSize = true;
            this.linkBuy.Location = new System.Drawing.Point(12, 160);
            this.linkBuy.Name = "linkBuy";
            this.linkBuy.Size = new System.Drawing.Size(53, 12);
            this.linkBuy.TabIndex = 5;
            this.linkBuy.TabStop = true;
            this.linkBuy.Text = "Purchase";
            this.linkBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBuy_LinkClicked);
            // 
            // btnReg
            // 
            this.btnReg.AutoSize = true;
            this.btnReg.Location = new System.Drawing.Point(156, 94);
            this.btnReg.Name = "btnReg";
            this.btnReg.Size = new System.Drawing.Size(96, 23);
            this.btnReg.TabIndex = 4;
            this.btnReg.Text = "Registration";
            this.btnReg.UseVisualStyleBackColor = true;
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // tbxMacCode
            // 
            this.tbxMacCode.Location = new System.Drawing.Point(92, 28);
            this.tbxMacCode.Name = "tbxMacCode";
            this.tbxMacCode.ReadOnly = true;
            this.tbxMacCode.Size = new System.Drawing.Size(181, 21);
            this.tbxMacCode.TabIndex = 0;
            // 
            // labLicenseKey
            // 
            this.labLicenseKey.Location = new System.Drawing.Point(18, 58);
            this.labLicenseKey.Name = "labLicenseKey";
            this.labLicenseKey.Size = new System.Drawing.Size(77, 12);
            this.labLicenseKey.TabIndex = 3;
            this.labLicenseKey.Text = "License Key:";
            this.labLicenseKey.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labMacCode
            // 
            this.labMacCode.Location = new System.Drawing.Point(12, 31);
            this.labMacCode.Name = "labMacCode";
            this.labMacCode.Size = new System.Drawing.Size(83, 12);
            this.labMacCode.TabIndex = 1;
            this.labMacCode.Text = "Machine Code:";
            this.labMacCode.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // Reg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = WordToCHM.Properties.Resources.bg;
            this.ClientSize = new System.Drawing.Size(359, 211);
            this.Controls.Add(this.gbxRegInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Reg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Registration Information";
            this.Load += new System.EventHandler(this.Reg_Load);
            this.gbxRegInfo.ResumeLayout(false);
            this.gbxRegInfo.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #region Initialize
        public Reg()
        {
            InitializeComponent();
            // The designer's English text is replaced with localized strings from Rs.Reg, so edits
            // to the designer text have no effect at run time.
            this.Text = Rs.Reg.RegistrationInfo;
            gbxRegInfo.Text = Rs.Reg.RegistrationInfo;
            labMacCode.Text = Rs.Reg.MachineCode;
            labLicenseKey.Text = Rs.Reg.LicenseCode;
            linkBuy.Text = Rs.Reg.HowToBuy;
            btnReg.Text = Rs.Reg.Register;
            // In English the machine code row is hidden, but Reg_Load still fills the box.
            if (Config.Language == Language.en)
            {
                labMacCode.Visible = false;
                tbxMacCode.Visible = false;
            }
            // zh_CN and zh_CHT share one address, and any other language falls back to
            // Config.ServiceUrl.
            switch (Config.Language)
            {
                case Language.en:
                    serviceUrl = Config.USAServiceUrl;
                    break;
                case Language.zh_CN:
                case Language.zh_CHT:
                    serviceUrl = Config.CNServcieUrl;
                    break;
                default:
                    serviceUrl = Config.ServiceUrl;
                    break;
            }
        }
        #endregion
        #region Properties
        private System.ComponentModel.IContainer components = null;
        private Chl chl = null;
        private string serviceUrl = "";
        #endregion
        #region Methods
        private void btnReg_Click(object sender, EventArgs e)
        {
            // The key is trimmed and upper-cased before it is saved, so " ab-12 " is stored and
            // shown as "AB-12".
            string sn = tbxSN.Text.Trim().ToUpper();
            baseConfig.SN = sn;
            baseConfig.Save();
            chl = new Chl(sn);
            tbxMacCode.Text = chl.MacCode.ToString();
            tbxSN.Text = sn.Trim();
            // The cast of Owner to Default that follows needs the dialog to be shown with a
            // Default form as its Owner.
            Config.IsReg = chl.IsSN;
            Settings.Save();
            ((Default)Owner).Bind();
            try
            {
                Thread thread = new Thread(VerifySoft.Verify);
                thread.Start();
            }
            catch { }
        }
        private void Reg_Load(object sender, EventArgs e)
        {
            // An empty key is enough to read the machine code.
            chl = new Chl("");
            tbxMacCode.Text = chl.MacCode.ToString();
            tbxSN.Text = baseConfig.SN;
        }

        private void linkBuy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The slots are address, language, version, machine code, then "&oem=N" only when OEM
            // > 0 and "&free=true" only when Free. With OEM 0 and Free false, {4} and {5} are
            // empty.
            string url = "{0}/buy.aspx?lang={1}&version={2}&maccode={3}{4}{5}";
            System.Diagnostics.Process.Start(string.Format(url, new object[] { serviceUrl, Function.LanguageString(Config.Language),
            About.Version,Config.MacCode, Config.OEM > 0 ? "&oem=" + Config.OEM : "", Config.Free ? "&free=true" : "" }));
        }
        #endregion
    }
}
