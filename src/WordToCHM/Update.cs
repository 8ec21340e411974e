/*
 * Checks an update service for changed program files, downloads them into an "update" folder,
 * moves them over the installed copies and restarts. Loading starts testServer on a worker thread.
 * It hashes every local file into a table keyed by relative path, reads the server list as XML and
 * queues each server entry that is missing locally or has a different hash. The start button is
 * enabled only when the queue is non-empty, and it runs Start on another worker. Start downloads
 * each queued file with DownFile and replaces the installed copy. Every control change made from a
 * worker goes through RunOnUIThread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Security;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace WordToCHM.UI
{
    public class Update : Form
    {
        #region Designer
        public System.Windows.Forms.Button btnStartUpdate;
        private System.Windows.Forms.ListBox lbxFileList;
        private System.Windows.Forms.ProgressBar totalBar;
        private System.Windows.Forms.ProgressBar fileBar;
        private System.Windows.Forms.Label labFileSize;
        private System.Windows.Forms.Label labTotalBar;
        private System.Windows.Forms.Label labCBar;
        private System.Windows.Forms.Label labFileName;
        private System.Windows.Forms.LinkLabel linkDownload;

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
            this.btnStartUpdate = new System.Windows.Forms.Button();
            this.lbxFileList = new System.Windows.Forms.ListBox();
            this.totalBar = new System.Windows.Forms.ProgressBar();
            this.fileBar = new System.Windows.Forms.ProgressBar();
            this.labFileSize = new System.Windows.Forms.Label();
            this.labTotalBar = new System.Windows.Forms.Label();
            this.labCBar = new System.Windows.Forms.Label();
            this.labFileName = new System.Windows.Forms.Label();
            this.linkDownload = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // btnStartUpdate
            // 
            this.btnStartUpdate.Enabled = false;
            this.btnStartUpdate.Location = new System.Drawing.Point(377, 194);
            this.btnStartUpdate.Name = "btnStartUpdate";
            this.btnStartUpdate.Size = new System.Drawing.Size(107, 23);
            this.btnStartUpdate.TabIndex = 0;
            this.btnStartUpdate.Text = "start update";
            this.btnStartUpdate.UseVisualStyleBackColor = true;
            this.btnStartUpdate.Click += new System.EventHandler(this.btnStartUpdate_Click);
            // 
            // lbxFileList
            // 
            this.lbxFileList.FormattingEnabled = true;
            this.lbxFileList.ItemHeight = 12;
            this.lbxFileList.Location = new System.Drawing.Point(11, 12);
            this.lbxFileList.Name = "lbxFileList";
            this.lbxFileList.Size = new System.Drawing.Size(473, 88);
            this.lbxFileList.TabIndex = 3;
            // 
            // totalBar
            // 
            this.totalBar.Location = new System.Drawing.Point(68, 109);
            this.totalBar.Name = "totalBar";
            this.totalBar.Size = new System.Drawing.Size(416, 23);
            this.totalBar.TabIndex = 4;
            // 
            // fileBar
            // 
            this.fileBar.Location = new System.Drawing.Point(68, 143);
            this.fileBar.Name = "fileBar";
            this.fileBar.Size = new System.Drawing.Size(416, 23);
            this.fileBar.TabIndex = 5;
            // 
            // labFileSize
            // 
            this.labFileSize.BackColor = System.Drawing.Color.Transparent;
            this.labFileSize.Location = new System.Drawing.Point(390, 170);
            this.labFileSize.Name = "labFileSize";
            this.labFileSize.Size = new System.Drawing.Size(90, 12);
            this.labFileSize.TabIndex = 6;
            this.labFileSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labTotalBar
            // 
            this.labTotalBar.BackColor = System.Drawing.Color.Transparent;
            this.labTotalBar.Location = new System.Drawing.Point(13, 115);
            this.labTotalBar.Name = "labTotalBar";
            this.labTotalBar.Size = new System.Drawing.Size(53, 12);
            this.labTotalBar.TabIndex = 7;
            this.labTotalBar.Text = "总进度：";
            this.labTotalBar.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labCBar
            // 
            this.labCBar.BackColor = System.Drawing.Color.Transparent;
            this.labCBar.Location = new System.Drawing.Point(11, 148);
            this.labCBar.Name = "labCBar";
            this.labCBar.Size = new System.Drawing.Size(55, 12);
            this.labCBar.TabIndex = 8;
            this.labCBar.Text = "当前：";
            this.labCBar.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labFileName
            // 
            this.labFileName.AutoSize = true;
            this.labFileName.BackColor = System.Drawing.Color.Transparent;
            this.labFileName.Location = new System.Drawing.Point(70, 171);
            this.labFileName.Name = "labFileName";
            this.labFileName.Size = new System.Drawing.Size(0, 12);
            this.labFileName.TabIndex = 9;
            // 
            // linkDownload
            // 
            this.linkDownload.AutoSize = true;
            this.linkDownload.BackColor = System.Drawing.Color.Transparent;
            this.linkDownload.Location = new System.Drawing.Point(276, 199);
            this.linkDownload.Name = "linkDownload";
            this.linkDownload.Size = new System.Drawing.Size(53, 12);
            this.linkDownload.TabIndex = 10;
            this.linkDownload.TabStop = true;
            this.linkDownload.Text = "download";
            this.linkDownload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkDownload_LinkClicked);
            // 
            // Update
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = WordToCHM.Properties.Resources.bg;
            this.ClientSize = new System.Drawing.Size(498, 251);
            this.Controls.Add(this.linkDownload);
            this.Controls.Add(this.labFileName);
            this.Controls.Add(this.lbxFileList);
            this.Controls.Add(this.labFileSize);
            this.Controls.Add(this.labCBar);
            this.Controls.Add(this.fileBar);
            this.Controls.Add(this.labTotalBar);
            this.Controls.Add(this.totalBar);
            this.Controls.Add(this.btnStartUpdate);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Update";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "update";
            this.TransparencyKey = System.Drawing.Color.FromArgb(192, 200, 207);
            this.Load += new System.EventHandler(this.Update_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Update_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region Initialize
        public Update()
        {
            InitializeComponent();
        }
        private void Update_Load(object sender, EventArgs e)
        {
            this.Text = Rs.Update.FormTitle;
            labTotalBar.Text = Rs.Update.TotalProgress;
            labCBar.Text = Rs.Update.Current;
            btnStartUpdate.Text = Rs.Update.StartUpdate;
            // zh_CN and zh_CHT share the CN service address, and any other language uses
            // Config.ServiceUrl, as in the registration dialog.
            switch (Config.Language)
            {
                case Language.en:
                    linkDownload.Text = "hand download";
                    serviceUrl = Config.USAServiceUrl;
                    break;
                case Language.zh_CN:
                    linkDownload.Text = "手动下载";
                    serviceUrl = Config.CNServcieUrl;
                    break;
                case Language.zh_CHT:
                    linkDownload.Text = "手動下載";
                    serviceUrl = Config.CNServcieUrl;
                    break;
                default:
                    linkDownload.Text = "hand download";
                    serviceUrl = Config.ServiceUrl;
                    break;
            }

            // The list is fetched off the UI thread so the form stays responsive while GetXML
            // waits, for up to 20000 ms.
            Thread thread = new Thread(testServer);
            thread.Start();
        }
        #endregion
        #region Properties
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds raw server names, still carrying suffixes such as ".up". testServer fills it and
        /// Start reads it by index.
        /// </summary>
        private List<string> files = new List<string>();
        private string serviceUrl = "";
        /// <summary>
        /// Exit makes Start end the process after Application.Restart. CloseExit makes closing the
        /// form end the process.
        /// </summary>
        public bool Exit = false;
        public bool CloseExit = false;
        /// <summary>
        /// The initializer runs on the thread that constructs the form, and RunOnUIThread treats
        /// that thread as the UI thread.
        /// </summary>
        private readonly Thread uiThread = Thread.CurrentThread;
        #endregion
        #region Methods
        /// <summary>
        /// 启动更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStartUpdate_Click(object sender, EventArgs e)
        {
            // Disabling the button stops a second Start from running over the same list. Only
            // Start's error path enables it again.
            btnStartUpdate.Enabled = false;
            Thread thread = new Thread(Start);
            thread.Start();
        }
        /// <summary>
        /// 获取文件列表
        /// </summary>
        private void testServer()
        {
            // The status line goes in at index 0 so that the final UI step can take it out with
            // RemoveAt(0). The two steps must stay paired.
            RunOnUIThread(delegate { lbxFileList.Items.Insert(0, Rs.Update.ConnectingServer); });
            try
            {
                string appPath = Application.StartupPath + "\\";
                #region 生成文件列表表
                DataTable localfile = FileMd5();
                // Rows hold paths relative to the app folder, such as "lib\\a.dll", with the
                // base64 MD5 of each file.
                SetFileInfo(localfile, appPath, null);
                #endregion
                #region 加载文件列表表
                #region 获取服务器文件列表XML
                // GetXML returns null for a non-OK status. Encoding.GetBytes then throws, and the
                // catch below lists the message.
                string updatelist_xml = GetXML(string.Format("{0}/update1.1/list.aspx", serviceUrl), "utf-8");
                #endregion
                #region 将XML加载到内存流
                System.IO.Stream stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(updatelist_xml));
                DataTable dt = new DataTable();
                // ReadXml infers the columns. Column 0 is taken as the relative path and column 1
                // as a hash in the same base64 form as MD5GenerateHash.
                dt.ReadXml(stream);   //读取列表表xml流至内存表（dt）
                #endregion
                #region 匹配文件列表
                foreach (DataRow dr in dt.Rows)
                {
                    // The raw name must resolve under "update\\", where it is downloaded. The
                    // filtered name must resolve under the app folder, where it is moved. For
                    // example, "..\\x.dll" resolves above both folders and is skipped.
                    if (!IsUnderFolder(appPath + "update\\", (string)dr[0]) || !IsUnderFolder(appPath, Filter((string)dr[0])))
                    {
                        continue;
                    }
                    // Rows.Find works because Path is the primary key. The lookup uses the
                    // filtered name, because that is the name the installed file carries.
                    if (localfile.Rows.Find(Filter((string)dr[0])) == null)
                    {
                        // The list shows the filtered name, but the queue keeps the raw name
                        // because that is what the server serves.
                        RunOnUIThread(delegate { lbxFileList.Items.Add(Filter((string)dr[0])); });
                        this.files.Add((string)dr[0]);
                        continue;
                    }
                    // A hash mismatch queues the file. An equal hash falls through and the file is
                    // left alone.
                    if ((string)localfile.Rows.Find(Filter((string)dr[0]))[1] != (string)dr[1])
                    {
                        RunOnUIThread(delegate { lbxFileList.Items.Add(Filter((string)dr[0])); });
                        this.files.Add((string)dr[0]);
                        continue;
                    }

                }
                #endregion
                #endregion
                RunOnUIThread(delegate
                {
                    // Removes the connecting line. With queued files a header goes on top and the
                    // button is enabled; otherwise the already-latest message is appended.
                    lbxFileList.Items.RemoveAt(0);
                    if (files.Count > 0)
                    {
                        lbxFileList.Items.Insert(0, Rs.Update.FilesToUpdate);
                        btnStartUpdate.Enabled = true;
                    }
                    else { lbxFileList.Items.Add(Rs.Update.AlreadyLatest); }
                });

            }
            catch (Exception ex)
            {
                // On error the button stays disabled, so no update can start from this list.
                RunOnUIThread(delegate { lbxFileList.Items.Add(Rs.Update.Error + ex.Message); });
            }

        }
        /// <summary>
        /// 开始更新
        /// </summary>
        private void Start()
        {
            // Maximum equals the file count, and each moved file sets Value to i + 1. With three
            // files the bar reaches 3 after the last move.
            RunOnUIThread(delegate
            {
                totalBar.Minimum = 0;
                totalBar.Maximum = files.Count;
                totalBar.Step = 1;
            });
            string path = Application.StartupPath + "\\update\\";
            try
            {
                for (int i = 0; i < files.Count; i++)
                {
                    string url = files[i];
                    // For "lib\\a.dll.up" this creates "update\\lib" before the download writes
                    // into it.
                    string localpath = Path.GetDirectoryName(path + url);

                    if (!Directory.Exists(localpath))
                    {
                        Directory.CreateDirectory(localpath);
                    }
                    RunOnUIThread(delegate { labFileName.Text = Rs.Update.DownloadFile + Filter(url); });
                    // Backslashes become URL slashes, so "lib\\a.dll.up" is fetched as
                    // ".../update1.1/files/lib/a.dll.up". DownFile saves to Filter(savePath), so
                    // the file lands as "update\\lib\\a.dll". That is why the move below uses path
                    // plus the filtered name.
                    DownFile(string.Format("{0}/update1.1/files/", serviceUrl) + url.Replace("\\", "/"), path + url);
                    url = Filter(url);


                    string localfile = Application.StartupPath + "\\" + url;
                    Directory.CreateDirectory(Path.GetDirectoryName(localfile));
                    // Windows will not overwrite a running executable but does allow renaming it.
                    // The current exe is moved to "~WordToCHM.exe" first, and any leftover copy
                    // from an earlier update is deleted before that.
                    if (Path.GetFileName(localfile).ToLower() == "wordtochm.exe")
                    {
                        if (File.Exists(Application.StartupPath + "\\~wordtochm.exe")) { File.Delete(Application.StartupPath + "\\~wordtochm.exe"); }                    File.Move(Application.StartupPath + "\\WordToCHM.exe", Application.StartupPath + "\\~WordToCHM.exe");
                    }
                    // File.Move throws if the destination exists, so the old copy is deleted
                    // first.
                    if (File.Exists(localfile)) { File.Delete(localfile); }

                    File.Move(path + url, Application.StartupPath + "\\" + url);
                    // RunOnUIThread waits for the delegate to finish, so the captured i still
                    // holds this iteration's value when the bar is set.
                    RunOnUIThread(delegate { totalBar.Value = i + 1; });
                }
            }
            catch (Exception ex)
            {
                // 下载或替换失败时列出错误，可再次更新
                RunOnUIThread(delegate
                {
                    lbxFileList.Items.Add(Rs.Update.Error + ex.Message);
                    btnStartUpdate.Enabled = true;
                });
                return;
            }
            // CloseExit is cleared so that Update_FormClosed does not call Environment.Exit while
            // the forms close for the restart.
            MessageBox.Show(Rs.Update.UpdateSucceeded);
            this.CloseExit = false;
            Application.Restart();
            if (Exit) Environment.Exit(0);
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="Url">下载文件的URL</param>
        /// <param name="savePath">保存路径</param>
        /// <param name="tries">连接提前断开时还可尝试的次数</param>
        private void DownFile(string Url, string savePath, int tries = 3)
        {
            // The first request is used only to read ContentLength. If the length is unknown (-1)
            // or zero, the body is copied straight to disk. Otherwise a second connection through
            // WebClient reads exactly that many bytes.
            using (WebClient MyWebClient = new WebClient())
            {
                long totalBytes;
                WebRequest myrq = WebRequest.Create(Url);
                using (WebResponse wr = myrq.GetResponse())
                {
                    totalBytes = wr.ContentLength;
                    if (totalBytes <= 0)
                    {
                        // 没有长度（如分块传输）或空文件：写入收到的全部内容
                        using (FileStream fs = new FileStream(Filter(savePath), FileMode.Create, FileAccess.Write))
                            wr.GetResponseStream().CopyTo(fs);
                        wr.Close();
                        return;
                    }

                }
                RunOnUIThread(delegate
                {
                    fileBar.Minimum = 0;
                    fileBar.Maximum = (int)totalBytes;
                    fileBar.Step = 1;
                });
                int total = 0;
                Stream sr = MyWebClient.OpenRead(Url);
                StreamReader text = new StreamReader(sr);
                // The buffer holds the whole file. Each Read fills the part that is still empty,
                // and a Read returning 0 before the buffer is full marks the download as
                // incomplete.
                Byte[] mbyte = new Byte[totalBytes];
                int allmaxbyte = mbyte.Length;
                int startbyte = 0;
                bool successb = true;
                try
                {
                    while (allmaxbyte > 0)
                    {
                        int m = sr.Read(mbyte, startbyte, allmaxbyte);
                        if (m == 0)
                        {
                            successb = false;
                            break;
                        }
                        startbyte += m;
                        allmaxbyte -= m;
                        total += m;
                        RunOnUIThread(delegate
                        {
                            // The guard keeps Value within Maximum. The label shows whole
                            // kilobytes, so 5000 of 10240 bytes reads "4/10Kb".
                            if (!(total > totalBytes)) fileBar.Value = total;
                            labFileSize.Text = startbyte / 1024 + "/" + totalBytes / 1024 + "Kb";
                        });
                    }
                }
                finally
                {
                    sr.Close();
                }
                if (successb)
                {
                    // startbyte equals totalBytes on success, so exactly the announced length is
                    // written.
                    using (FileStream fs = new FileStream(Filter(savePath), FileMode.Create, FileAccess.Write))
                        fs.Write(mbyte, 0, startbyte);
                }
                else
                {
                    // With the default of 3 there are up to three attempts. The last attempt, with
                    // tries equal to 1, throws instead, and Start's catch reports the error.
                    if (tries <= 1) throw new IOException("The connection closed before the whole file arrived: " + Url);
                    DownFile(Url, savePath, tries - 1);
                }
            }
        }
        /// <summary>
        /// 在创建窗体的线程上更新控件；窗体关闭后不再更新。
        /// （Mono 在 Load 中 InvokeRequired 仍为 false，所以按线程判断，并用 BeginInvoke 等待完成）
        /// </summary>
        private void RunOnUIThread(MethodInvoker action)
        {
            // On the UI thread the action runs directly. Otherwise the caller blocks until the UI
            // thread has run it, so values the worker captures are still current.
            if (Thread.CurrentThread == uiThread) action();
            else if (IsHandleCreated) EndInvoke(BeginInvoke(action));
        }
        /// <summary>
        /// 过滤
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool IsUnderFolder(string baseDir, string relativePath)
        {
            // Both paths are made absolute, and a trailing separator is added so that "C:\\app"
            // does not match "C:\\app2\\x". The comparison ignores case. A rooted relativePath
            // replaces root in Path.Combine, so it passes only if it lies inside root anyway.
            string root = Path.GetFullPath(baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, relativePath));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        private string Filter(string fileName)
        {
            // Each suffix is stripped at most once, in this order and case-sensitively. For
            // example, "a.dll.up" becomes "a.dll" and "readme.sw.txt" becomes "readme".
            if (fileName.EndsWith(".up")) fileName = fileName.Substring(0, fileName.Length - 3);
            if (fileName.EndsWith(".sw.zip")) fileName = fileName.Substring(0, fileName.Length - 7);
            if (fileName.EndsWith(".sw.txt")) fileName = fileName.Substring(0, fileName.Length - 7);
            return fileName;
        }
        /// <summary>
        /// 获取哈西
        /// </summary>
        /// <param name="dirpath">初始目录</param>
        private void SetFileInfo(DataTable dt,string dirpath, string dirpath2)
        {
            // The first call passes null, so names start at the app folder. Each recursion appends
            // "name\\", giving keys like "lib\\sub\\a.dll".
            dirpath2 = String.IsNullOrEmpty(dirpath2) ? "" : (dirpath2 + "\\");
            DirectoryInfo d = new DirectoryInfo(dirpath + dirpath2);
            foreach (FileSystemInfo fsinfo in d.GetFileSystemInfos())
            {
                if (fsinfo is FileInfo)
                {
                    // The pipes delimit whole extensions, so ".cs" is skipped while ".css" is
                    // kept, because "|.css|" does not occur in the list.
                    if (!"|.cs|.csproj|.user|.sln|.suo|.disco|.wsdl|.map|.log|.pdb|".Contains(string.Format("|{0}|", fsinfo.Extension.ToLower())))
                    {
                        string subPath = dirpath2 + fsinfo.Name;
                        string fileCode = MD5GenerateHash(dirpath + subPath);
                        DataRow dr = dt.NewRow();
                        dr[0] = subPath;
                        dr[1] = fileCode;
                        dt.Rows.Add(dr);
                    }
                }
                else if (fsinfo is DirectoryInfo)
                {
                    // Folders are excluded by exact lower-case name. "update" is not in the list,
                    // so its files are hashed as rows under "update\\".
                    if (!"|obj|properties|resources|aspnet_client|app_class|app_data|silver|".Contains(string.Format("|{0}|", fsinfo.Name.ToLower())))
                    {
                        string subPath = dirpath2 + fsinfo.Name;
                        SetFileInfo(dt,dirpath, subPath);
                    }
                }

            }
        }
        /// <summary>  
        /// 计算字符串的MD5值  
        /// </summary>  
        public static string Md5(string Str)
        {

            if (Str != null && Str != "")
            {
                Str = Str.Trim();
                // The MD5 hex from this call is 32 characters. The middle 16 characters, from
                // index 8, are kept and lower-cased. Null or empty input is returned unchanged.
                Str = FormsAuthentication.HashPasswordForStoringInConfigFile(Str, "MD5");

                //小写  
                Str = Str.Substring(8, 16).ToLower();
            }
            return Str;
        }  
        public static string MD5GenerateHash(string FileName)
        {

            Stream stream = File.OpenRead(FileName);

            MD5 md5 = new MD5CryptoServiceProvider();

            byte[] retval = md5.ComputeHash(stream);

            stream.Close();

            // 16 hash bytes give 24 base64 characters. The server list's hash column must use the
            // same form for the comparison in testServer to match.
            return Convert.ToBase64String(retval);

        }
        /// <summary>
        /// 生成文件信息表
        /// </summary>
        /// <returns></returns>
        public DataTable FileMd5()
        {
            DataTable dt = new DataTable();
            dt.TableName = "filemd5";
            dt.Columns.Add("Path", System.Type.GetType("System.String"));
            dt.Columns.Add("Md5", System.Type.GetType("System.String"));
            // The Path key lets Rows.Find look up a file by relative path, and adding the same
            // path twice would throw.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
            return dt;
        }
        // 读取网预XML信息
        public string GetXML(string url, string encoding)
        {
            try
            {
                if (!String.IsNullOrEmpty(url))
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    CookieContainer cookie = new CookieContainer();
                    request.CookieContainer = cookie;
                    request.UserAgent = "QuameTia";
                    // Only a 200 response returns text, decoded with the given encoding. Any other
                    // status, or an empty url, returns null, and exceptions pass to the caller.
                    request.Timeout = 20000;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {

                        StreamReader loResponseStream = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding(encoding));
                        String lcHtml = loResponseStream.ReadToEnd();
                        loResponseStream.Close();
                        response.Close();
                        return lcHtml;

                    }
                    else
                    {
                        response.Close();
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 手动下载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // English opens a direct package download, and every other language opens the same
            // download page.
            switch (Config.Language)
            {
                case Language.en:
                    System.Diagnostics.Process.Start("http://usa.download.example/soft/SWCHM(en).zip");
                    break;
                case Language.zh_CN:
                    System.Diagnostics.Process.Start("http://china.download.example/download.aspx");
                    break;
                case Language.zh_CHT:
                    System.Diagnostics.Process.Start("http://china.download.example/download.aspx");
                    break;
                default:
                    System.Diagnostics.Process.Start("http://china.download.example/download.aspx");
                    break;
            }
        }
        /// <summary>
        /// 在强制更新时关闭程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Update_FormClosed(object sender, FormClosedEventArgs e)
        {
            // With CloseExit set, closing this form ends the whole process instead of returning to
            // the caller.
            if (CloseExit) Environment.Exit(0);
        }
        #endregion
    }

}
