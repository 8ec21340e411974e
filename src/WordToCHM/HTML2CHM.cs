using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WelbeVan;

namespace WordToCHM
{
    /// <summary>
    /// 把 Word 文档转换为 CHM 或 Web：WelbeVan.Command 把文档拆成页面和大纲，本类按 Config 的选项把它们放进模板，
    /// 生成 CHM 项目并编译，或生成 Web 目录。
    /// </summary>
    public class HTML2CHM
    {
        #region 事件
        public class LoadingEventArgs : EventArgs
        {
            private string _msg;
            public LoadingEventArgs(string msg)
            {
                _msg = msg;
            }
            public string Msg
            {
                get { return _msg; }
            }
        }

        public class WordEncodingEventArgs : EventArgs
        {
            private string _msg;
            public WordEncodingEventArgs(string msg)
            {
                _msg = msg;
            }
            public string Msg
            {
                get { return _msg; }
            }
        }

        /// <summary>
        /// Target 是生成的 CHM 文件或 Web 目录；出错时为空
        /// </summary>
        public class CompletedEventArgs : EventArgs
        {
            private string _target;
            public CompletedEventArgs(string target)
            {
                _target = target;
            }
            public string Target
            {
                get { return _target; }
            }
        }

        public delegate void LoadingEventHandler(object sender, LoadingEventArgs e);
        public delegate void WordEncodingEventHandler(object sender, WordEncodingEventArgs e);
        public delegate void CompletedEventHandler(object sender, CompletedEventArgs e);

        public event LoadingEventHandler Loading;
        public event WordEncodingEventHandler WordEncoding;
        public event CompletedEventHandler Completed;

        private void OnLoading(string msg)
        {
            if (Loading != null) Loading(this, new LoadingEventArgs(msg));
        }
        #endregion

        #region 语言与编码列表
        /// <summary>
        /// CHM 的语言列表：LCID, DisplayName, Orders；LCID 0 为“自动”
        /// </summary>
        public static DataTable GetLangs()
        {
            DataTable dt = new DataTable("Langs");
            dt.Columns.Add("LCID", typeof(int));
            dt.Columns.Add("DisplayName", typeof(string));
            dt.Columns.Add("Orders", typeof(int));
            // The primary key lets Rows.Contains skip cultures that share an LCID, so each LCID
            // appears once.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
            // Orders is 0 only for this automatic row and 1 for every other row.
            dt.Rows.Add(0, Rs.Auto, 0);
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                if (!dt.Rows.Contains(ci.LCID))
                    dt.Rows.Add(ci.LCID, ci.DisplayName, 1);
            }
            return dt;
        }

        /// <summary>
        /// 文件编码列表：CodePage, DisplayName, Orders；CodePage 0 为“自动”
        /// </summary>
        public static DataTable GetEncodings()
        {
            DataTable dt = new DataTable("Encodings");
            dt.Columns.Add("CodePage", typeof(int));
            dt.Columns.Add("DisplayName", typeof(string));
            dt.Columns.Add("Orders", typeof(int));
            // Same key rule as in GetLangs: encodings that share a code page keep only the first.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
            dt.Rows.Add(0, Rs.Auto, 0);
            foreach (EncodingInfo ei in Encoding.GetEncodings())
            {
                if (!dt.Rows.Contains(ei.CodePage))
                    dt.Rows.Add(ei.CodePage, ei.DisplayName, 1);
            }
            return dt;
        }
        #endregion

        #region 主题
        /// <summary>
        /// 目录中的一个主题
        /// </summary>
        private class Topic
        {
            public string Title = "";
            /// <summary>
            /// 页面文件；为空时目录项没有页面
            /// </summary>
            public string File = "";
            public string Html = "";
            public string Header = "";
            public string Footer = "";
            public List<Topic> Children = new List<Topic>();
        }

        /// <summary>
        /// 一个文档转换的结果
        /// </summary>
        private class Document
        {
            public string Title = "";
            public string Encoding = "utf-8";
            public string Head = "";
            public string Style = "";
            public string BodyTag = "<body>";
            public List<Topic> Topics = new List<Topic>();
        }

        private string workPath = "";
        private string error = null;
        private DataSet result = null;
        #endregion

        #region 开始
        /// <summary>
        /// 按 Config 把一个 Word 文档生成 CHM（Config.CHMOptions.Target）或 Web（Config.WebOptions.Target）
        /// </summary>
        public void Start(string fileName)
        {
            Merge(new string[] { fileName }, null);
        }

        /// <summary>
        /// 把几个 Word 文档按顺序合并为一个 CHM 或 Web：每个文档是顶层的一项，其大纲在它下面；cover 是封面 HTML 文件，
        /// 为空时没有封面。只有一个文档且没有封面时就是这个文档本身的 CHM 或 Web。
        /// </summary>
        public void Merge(string[] fileNames, string cover)
        {
            string target = "";
            try
            {
                OnLoading(Rs.Msg.PleaseWait);
                // A new GUID folder per run, so runs never share files. The finally block deletes
                // it.
                workPath = Path.Combine(Path.GetTempPath(), "WordToCHM-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(workPath);
                List<Topic> topics = new List<Topic>();
                Document first = null;
                for (int i = 0; i < fileNames.Length; i++)
                {
                    // With several documents, each one's files get a "1_", "2_" prefix because all
                    // pages share one output folder. A single document keeps its own file names.
                    Document doc = Convert(fileNames[i], fileNames.Length > 1 ? (i + 1) + "_" : "");
                    if (doc == null)
                        return;
                    if (first == null) first = doc;
                    if (fileNames.Length == 1)
                    {
                        topics.AddRange(doc.Topics);
                        continue;
                    }
                    // 文档的封面页是它的顶层项的页面
                    Topic entry = new Topic();
                    // With prefix "2_", a first top-level topic whose file is "2_1.html" becomes
                    // the document's own entry and is taken out of its children. Otherwise the
                    // entry has no page and only groups the outline.
                    if (doc.Topics.Count > 0 && doc.Topics[0].File == (i + 1) + "_1.html")
                    {
                        entry = doc.Topics[0];
                        doc.Topics.RemoveAt(0);
                    }
                    // The entry is always titled with the file name, which also replaces the title
                    // of a taken topic.
                    entry.Title = Path.GetFileNameWithoutExtension(fileNames[i]);
                    entry.Children.AddRange(doc.Topics);
                    topics.Add(entry);
                }
                if (!String.IsNullOrEmpty(cover))
                {
                    Topic c = new Topic();
                    c.Title = Config.CoverName;
                    c.File = "cover.html";
                    // Read with the system default encoding. A file without a body element is used
                    // whole.
                    string coverHtml = File.ReadAllText(cover, Encoding.Default);
                    string body = Tools.GetElementContents(ref coverHtml, "body", null);
                    c.Html = body == "" ? coverHtml : body;
                    topics.Insert(0, c);
                }
                if (topics.Count == 0)
                {
                    OnLoading(Rs.Msg.OutlineNotFound);
                    return;
                }
                if (Config.GenerateType == GenerateType.Web)
                {
                    OnLoading(Rs.Msg.GeneratingWeb);
                    target = BuildWeb(first, topics);
                }
                else
                {
                    OnLoading(Rs.Msg.GeneratingChm);
                    target = BuildCHM(first, topics);
                }
                if (Config.endShowFile && target != "")
                {
                    // Failing to open the result does not count as a failed run.
                    try { Process.Start(Config.GenerateType == GenerateType.Web ? Path.Combine(target, Config.WebOptions.DefaultPage) : target); }
                    catch { }
                }
            }
            catch (Exception e)
            {
                // Any exception empties target, so Completed reports no result.
                target = "";
                ShowError(e.Message);
            }
            finally
            {
                // Cleanup errors are ignored so they cannot hide the result or stop Completed.
                try { if (workPath != "" && Directory.Exists(workPath)) Directory.Delete(workPath, true); }
                catch { }
                if (Completed != null) Completed(this, new CompletedEventArgs(target));
            }
        }

        private void ShowError(string msg)
        {
            OnLoading(Rs.Msg.WordInternalError);
            // The message box appears only in interface mode; otherwise only the Loading message
            // is raised.
            if (Config.UI)
                MessageBox.Show(Rs.Msg.WordInternalError + "\r\n" + msg);
        }
        #endregion

        #region 转换文档
        /// <summary>
        /// 用 WelbeVan.Command 转换文档，页面以 prefix 开头的文件名放进工作目录；出错时返回 null
        /// </summary>
        private Document Convert(string fileName, string prefix)
        {
            Command com = new Command();
            // Both fields are shared by all documents of a merge, so they are cleared before each
            // Start.
            error = null;
            result = null;
            com.Loading += new Command.LoadingEventHandler(com_Loading);
            com.Error += new Command.ErrorEventHandler(com_Error);
            com.WordEncoding += new Command.WordEncodingEventHandler(com_WordEncoding);
            com.Pageing += new Command.PageingEventHandler(com_Pageing);
            com.Completed += new Command.CompletedEventHandler(com_Completed);
            string tempPath = Path.Combine(Path.GetTempPath(), "WordToCHM") + "\\";
            com.Start(fileName, tempPath, Config.LayerCount, Config.WordOptions.High_quality_images, Config.WordOptions.MsoEncoding,
                true, baseConfig.SN, Config.GenerateType == GenerateType.CHM, Config.IsReg);
            // These fields are read right after Start returns, so this relies on Start raising
            // Error or Completed before it returns. A run that raised neither counts as having no
            // outline.
            if (error != null || result == null)
            {
                ShowError(error ?? Rs.Msg.OutlineNotFound);
                return null;
            }
            string temp = WelbeVan.Config.TempPath;
            DataTable config = result.Tables["config"];
            DataTable outline = result.Tables["outline"];
            DataTable section = result.Tables["section"];
            DataTable header = result.Tables["header"];
            Document doc = new Document();
            // Encoding must be present, because the cast throws on a null value; the other columns
            // fall back to defaults.
            doc.Encoding = (string)config.Rows[0]["Encoding"];
            doc.Title = config.Rows[0]["Title"] as string ?? "";
            doc.Head = config.Rows[0]["Head"] as string ?? "";
            doc.Style = config.Rows[0]["Style"] as string ?? "";
            doc.BodyTag = config.Rows[0]["BodyTag"] as string ?? "<body>";

            // 图片
            if (Directory.Exists(temp + "doc.files"))
                CopyDirectory(temp + "doc.files", workPath + prefix + "doc.files");

            Dictionary<int, Topic> byId = new Dictionary<int, Topic>();
            // Sorted by OutlineID so a parent with a smaller ID is already in byId when its
            // children arrive.
            foreach (DataRow r in outline.Select("", "OutlineID asc"))
            {
                int id = (int)r["OutlineID"];
                // Outline ID 1 is the cover. With ShowCover off it is skipped, and its children
                // fall through to the top level.
                bool cover = id == 1;
                if (cover && !Config.ShowCover)
                    continue;
                Topic t = new Topic();
                t.Title = cover ? Config.CoverName : (string)r[Config.ShowNumber ? "NOAndText" : "Text"];
                // A topic gets a page only when its file exists and it is not hidden as empty.
                // Otherwise it stays in the tree only as a heading for its children.
                if (!(Config.WordOptions.Hide_no_content_outline && !(bool)r["ExistContent"]) && File.Exists(temp + (string)r["FileName"]))
                {
                    t.File = prefix + (string)r["FileName"];
                    t.Html = PageHtml(File.ReadAllText(temp + (string)r["FileName"], Encoding.UTF8), prefix);
                }
                // Header and footer come from the topic's section. Both stay empty when the
                // section or header table is missing.
                DataRow sec = section != null && !r.IsNull("SectionID") ? section.Rows.Find(r["SectionID"]) : null;
                if (sec != null && header != null && header.Columns.Contains("name"))
                {
                    t.Header = HeaderHtml(header, sec["Header"], prefix);
                    t.Footer = HeaderHtml(header, sec["Footer"], prefix);
                }
                Topic parent;
                // A parent not seen yet, including a skipped cover, puts the topic at the top
                // level.
                if (byId.TryGetValue((int)r["ParentID"], out parent))
                    parent.Children.Add(t);
                else
                    doc.Topics.Add(t);
                byId[id] = t;
            }
            RemoveEmpty(doc.Topics);
            return doc;
        }

        /// <summary>
        /// 去掉没有页面也没有子项的目录项
        /// </summary>
        private static void RemoveEmpty(List<Topic> topics)
        {
            // Children are cleaned first, so a parent left with no page and no children is removed
            // in the same pass.
            foreach (Topic t in topics) RemoveEmpty(t.Children);
            topics.RemoveAll(t => t.File == "" && t.Children.Count == 0);
        }

        /// <summary>
        /// 页面内容：编号按 ShowNumber 保留或去掉，页面链接和图片加上文档的前缀
        /// </summary>
        private static string PageHtml(string html, string prefix)
        {
            if (!Config.ShowNumber)
                html = Regex.Replace(html, Regex.Escape(Word2HTML.mySplit.NumberStart) + "[\\s\\S]*?" + Regex.Escape(Word2HTML.mySplit.NumberEnd), "");
            if (prefix != "")
            {
                // Only links to numbered pages get the prefix: href="12.html" becomes
                // href="1_12.html". External links and cover.html stay as they are.
                html = Regex.Replace(html, @"(?i)(href\s*=\s*[""']?)(\d+\.html)", "${1}" + prefix + "${2}");
                // Image paths such as "doc.files/a.png" become "1_doc.files/a.png", matching the
                // folder copied in Convert.
                html = Regex.Replace(html, @"(?i)([""'=])doc\.files/", "${1}" + prefix + "doc.files/");
            }
            return html;
        }

        private static string HeaderHtml(DataTable header, object name, string prefix)
        {
            if (name == null || name == DBNull.Value) return "";
            DataRow row = header.Rows.Find(name.ToString());
            return row == null ? "" : PageHtml((string)row["value"], prefix);
        }

        private void com_Loading(object sender, Command.LoadingEventArgs e)
        {
            switch (e.MsgID)
            {
                case (int)MsgID.Loading:
                    OnLoading(Rs.Msg.PleaseWait);
                    break;
                case (int)MsgID.Outline:
                    OnLoading(Rs.Msg.AnalyzingOutline);
                    break;
                case 103:
                    OnLoading(Rs.Msg.SplittingChapters + " " + e.Args);
                    break;
                case (int)MsgID.PageCompleted:
                    OnLoading(Rs.Msg.OptimizingPages + " " + ((DataItem)e.Args).FileName);
                    break;
            }
        }

        private void com_Error(object sender, Command.ErrorEventArgs e)
        {
            // Cancel stops Command. The message is reported by Convert after Start returns.
            e.Cancel = true;
            error = e.Msg;
        }

        private void com_WordEncoding(object sender, Command.WordEncodingEventArgs e)
        {
            if (WordEncoding != null) WordEncoding(this, new WordEncodingEventArgs(e.Encoding.WebName));
        }

        private void com_Pageing(object sender, Command.PageingEventArgs e)
        {
            e.CrossHyperlink = Config.WordOptions.Cross_Reference_to_Hyperlink;
            e.ClearTableContents = Config.WordOptions.Clear_Table_of_Contents;
            e.High_quality_images = Config.WordOptions.High_quality_images;
            e.Original_image_size = Config.WordOptions.Original_image_size;
        }

        private void com_Completed(object sender, Command.CompletedEventArgs e)
        {
            result = new DataSet();
            // Copies keep the tables usable after Command is done, and Convert finds them by table
            // name.
            result.Tables.Add(e.Config.Copy());
            result.Tables.Add(e.Outline.Copy());
            if (e.Section != null) result.Tables.Add(e.Section.Copy());
            // Only a table named "header" is taken, since Convert looks it up by that name.
            if (e.Header != null && e.Header.TableName == "header") result.Tables.Add(e.Header.Copy());
        }
        #endregion

        #region 页面
        /// <summary>
        /// 按模板写出全部页面及模板的其他文件，返回主题的先后顺序
        /// </summary>
        private List<Topic> WritePages(Document doc, List<Topic> topics, string path, Encoding encoding)
        {
            string templatePath = Path.Combine(Application.StartupPath, "Templates", Config.Template);
            // A template without page.htm falls back to the default template.
            if (!File.Exists(Path.Combine(templatePath, "page.htm")))
                templatePath = Path.Combine(Application.StartupPath, "Templates", "default");
            string template = File.ReadAllText(Path.Combine(templatePath, "page.htm"), Encoding.UTF8);
            foreach (string file in Directory.GetFiles(templatePath))
            {
                string name = Path.GetFileName(file).ToLower();
                // The two page templates are used directly; every other template file is copied to
                // the output.
                if (name != "page.htm" && name != "web.htm")
                    File.Copy(file, Path.Combine(path, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(templatePath))
                CopyDirectory(dir, Path.Combine(path, Path.GetFileName(dir)));
            // Matches "doc.files" and prefixed folders such as "1_doc.files", one per merged
            // document.
            foreach (string dir in Directory.GetDirectories(workPath, "*doc.files"))
                CopyDirectory(dir, Path.Combine(path, Path.GetFileName(dir)));
            if (!String.IsNullOrEmpty(Config.WordOptions.AttachmentPath) && Directory.Exists(Config.WordOptions.AttachmentPath))
                CopyDirectory(Config.WordOptions.AttachmentPath, Path.Combine(path, Path.GetFileName(Config.WordOptions.AttachmentPath.TrimEnd('\\', '/'))));

            List<Topic> order = new List<Topic>();
            // Pre-order: a topic comes before its children, and this is the page order used by the
            // navigation buttons.
            Flatten(topics, order);
            List<Topic> pages = order.FindAll(t => t.File != "");
            for (int i = 0; i < pages.Count; i++)
            {
                Topic t = pages[i];
                // Charset names the encoding the page is actually written in, so the meta tag
                // matches the bytes.
                string head = doc.Head.Replace("{$Title}", HtmlEncode(t.Title)).Replace("{$Charset}", encoding.WebName)
                    .Replace("{$Generator}", Rs.SoftwareName + " " + About.Version).Replace("{$Style}", doc.Style);
                string navigation = "";
                if (Config.ShowNavigationButtons)
                {
                    // First, previous and next. At either end the arrow is plain text instead of a
                    // link.
                    navigation = String.Format("<div class=\"navigation\">{0} | {1} | {2}</div>",
                        Link(pages[0], "&lt;&lt;"), i > 0 ? Link(pages[i - 1], "&lt;") : "&lt;", i < pages.Count - 1 ? Link(pages[i + 1], "&gt;") : "&gt;");
                }
                string related = "";
                if (Config.ShowRelatedTopics && t.Children.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (Topic c in t.Children)
                        if (c.File != "") sb.AppendFormat("<li>{0}</li>", Link(c, HtmlEncode(c.Title)));
                    related = String.Format("<div class=\"related\"><h4>{0}</h4><ul>{1}</ul></div>", HtmlEncode(Config.RelatedTopicsName), sb);
                }
                // Content is replaced last, so placeholder text inside a page body is not
                // substituted.
                string page = template.Replace("{$Head}", head).Replace("{$BodyTag}", doc.BodyTag)
                    .Replace("{$Header}", Config.ShowHearder ? t.Header : "").Replace("{$Footer}", Config.ShowFooter ? t.Footer : "")
                    .Replace("{$Navigation}", navigation).Replace("{$RelatedTopics}", related)
                    .Replace("{$Copyright}", String.IsNullOrEmpty(Config.Copyright) ? "" : "<div class=\"copyright\">" + Config.Copyright + "</div>")
                    .Replace("{$Content}", t.Html);
                File.WriteAllText(Path.Combine(path, t.File), page, encoding);
            }
            return order;
        }

        private static void Flatten(List<Topic> topics, List<Topic> order)
        {
            foreach (Topic t in topics)
            {
                order.Add(t);
                Flatten(t.Children, order);
            }
        }

        private static string Link(Topic t, string text)
        {
            // The file name is inserted unencoded, and text must already be HTML.
            return String.Format("<a href=\"{0}\">{1}</a>", t.File, text);
        }

        private static string HtmlEncode(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text);
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(source))
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
        }

        /// <summary>
        /// 带反斜杠的路径转换为本系统的路径，交给外部程序
        /// </summary>
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
        #endregion

        #region CHM
        private string BuildCHM(Document doc, List<Topic> topics)
        {
            string target = Path.GetFullPath(LocalPath(Config.CHMOptions.Target));
            string name = Path.GetFileNameWithoutExtension(target);
            // Kept project files go next to the CHM as "<name>_project". Otherwise they live in
            // workPath and are deleted with it.
            string project = Config.CHMOptions.SaveProjectFiles
                ? Path.Combine(Path.GetDirectoryName(target), name + "_project")
                : Path.Combine(workPath, "project");
            // 上次保留的项目文件不进入本次项目
            if (Directory.Exists(project)) Directory.Delete(project, true);
            Directory.CreateDirectory(project);
            Encoding pageEncoding = Encoding.GetEncoding(doc.Encoding);
            List<Topic> order = WritePages(doc, topics, project, pageEncoding);
            List<Topic> pages = order.FindAll(t => t.File != "");

            int lcid = Config.CHMOptions.Language;
            if (lcid == 0)
            {
                // LCID 0 means automatic: look up the page code page, then its ANSI code page, and
                // otherwise use a fixed default.
                Encoding2CLID.GetEncoding2CLID().TryGetValue(pageEncoding.CodePage, out lcid);
                if (lcid == 0)
                    Encoding2CLID.GetEncoding2CLID().TryGetValue(Encoding2CLID.GetANSICodePage(pageEncoding.CodePage), out lcid);
                if (lcid == 0)
                    lcid = 0x409;
            }
            CultureInfo culture = new CultureInfo(lcid);
            // The hhc, hhk and hhp files are written in the ANSI code page of the chosen culture,
            // not in the page encoding.
            Encoding projectEncoding = Encoding.GetEncoding(culture.TextInfo.ANSICodePage);
            string title = String.IsNullOrEmpty(Config.CHMOptions.Title) ? doc.Title : Config.CHMOptions.Title;

            // 目录
            StringBuilder hhc = new StringBuilder();
            hhc.AppendLine("<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">");
            hhc.AppendLine("<HTML><HEAD></HEAD><BODY>");
            hhc.AppendLine("<OBJECT type=\"text/site properties\"><param name=\"ImageType\" value=\"Folder\"></OBJECT>");
            AppendSitemap(hhc, topics);
            hhc.AppendLine("</BODY></HTML>");
            File.WriteAllText(Path.Combine(project, name + ".hhc"), hhc.ToString(), projectEncoding);

            // 索引
            StringBuilder hhk = new StringBuilder();
            hhk.AppendLine("<!DOCTYPE HTML PUBLIC \"-//IETF//DTD HTML//EN\">");
            hhk.AppendLine("<HTML><HEAD></HEAD><BODY><UL>");
            // The index lists only topics with pages, flat and sorted by title, ignoring case in
            // the current culture.
            List<Topic> index = new List<Topic>(pages);
            index.Sort((a, b) => String.Compare(a.Title, b.Title, StringComparison.CurrentCultureIgnoreCase));
            foreach (Topic t in index)
                hhk.AppendLine(SitemapObject(t));
            hhk.AppendLine("</UL></BODY></HTML>");
            File.WriteAllText(Path.Combine(project, name + ".hhk"), hhk.ToString(), projectEncoding);

            // 项目
            int properties = 0x20 | 0x100 | 0x2000 | 0x40000;
            // Full-text search and bookmarks each add one flag to the window flags written in
            // [WINDOWS] below.
            if (Config.CHMOptions.FullTextSearch) properties |= 0x400;
            if (Config.CHMOptions.Bookmarks) properties |= 0x1000;
            // With no pages the default topic is empty.
            string defaultTopic = pages.Count > 0 ? pages[0].File : "";
            StringBuilder hhp = new StringBuilder();
            hhp.AppendLine("[OPTIONS]");
            hhp.AppendLine("Compatibility=1.1 or later");
            hhp.AppendLine("Compiled file=" + name + ".chm");
            hhp.AppendLine("Contents file=" + name + ".hhc");
            hhp.AppendLine("Index file=" + name + ".hhk");
            hhp.AppendLine("Default Window=main");
            hhp.AppendLine("Default topic=" + defaultTopic);
            hhp.AppendLine("Display compile progress=No");
            hhp.AppendLine("Full-text search=" + (Config.CHMOptions.FullTextSearch ? "Yes" : "No"));
            hhp.AppendLine(String.Format("Language=0x{0:x} {1}", lcid, culture.EnglishName));
            hhp.AppendLine("Title=" + title);
            hhp.AppendLine();
            hhp.AppendLine("[WINDOWS]");
            hhp.AppendLine(String.Format("main=\"{0}\",\"{1}.hhc\",\"{1}.hhk\",\"{2}\",\"{2}\",,,,,0x{3:x},,0x3006,,,,,,,,0", title, name, defaultTopic, properties));
            hhp.AppendLine();
            hhp.AppendLine("[FILES]");
            // Every project file is listed with a backslash relative path, e.g.
            // "1_doc.files\image001.png". The .hhp is written after this loop, so it is not
            // listed, and .hhc and .hhk are already named in [OPTIONS].
            foreach (string file in Directory.GetFiles(project, "*", SearchOption.AllDirectories))
            {
                string relative = file.Substring(project.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '\\');
                if (!relative.EndsWith(".hhc") && !relative.EndsWith(".hhk"))
                    hhp.AppendLine(relative);
            }
            string hhpFile = Path.Combine(project, name + ".hhp");
            File.WriteAllText(hhpFile, hhp.ToString(), projectEncoding);

            // 编译
            string compiled = Path.Combine(project, name + ".chm");
            // The compiler comes from the HHC app setting; otherwise "hhc.exe" is resolved by the
            // system.
            ProcessStartInfo psi = new ProcessStartInfo(ConfigurationManager.AppSettings["HHC"] ?? "hhc.exe", "\"" + hhpFile + "\"");
            psi.WorkingDirectory = project;
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            string output;
            using (Process p = Process.Start(psi))
            {
                output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                p.WaitForExit();
            }
            // Success is judged only by a non-empty compiled file. The compiler output becomes the
            // error text that Merge shows.
            if (!File.Exists(compiled) || new FileInfo(compiled).Length == 0)
                throw new IOException(output);
            if (File.Exists(target)) File.Delete(target);
            // Copy keeps the .chm in the kept project folder; otherwise it is moved out before
            // workPath is deleted.
            if (Config.CHMOptions.SaveProjectFiles)
                File.Copy(compiled, target);
            else
                File.Move(compiled, target);

            if (Config.CHMOptions.OutlineList != OutlineList.None)
                WriteOutlineList(target, pages);
            return target;
        }

        private static void AppendSitemap(StringBuilder sb, List<Topic> topics)
        {
            sb.AppendLine("<UL>");
            foreach (Topic t in topics)
            {
                sb.AppendLine(SitemapObject(t));
                if (t.Children.Count > 0)
                    AppendSitemap(sb, t.Children);
            }
            sb.AppendLine("</UL>");
        }

        private static string SitemapObject(Topic t)
        {
            // A topic without a page gets no Local parameter, so it is only a folder entry.
            string local = t.File == "" ? "" : String.Format("<param name=\"Local\" value=\"{0}\">", t.File);
            return String.Format("<LI><OBJECT type=\"text/sitemap\"><param name=\"Name\" value=\"{0}\">{1}</OBJECT>", HtmlEncode(t.Title), local);
        }

        /// <summary>
        /// 调用清单：每个主题一项（名称与页面文件），用所选的编程语言写在 CHM 旁边
        /// </summary>
        private static void WriteOutlineList(string target, List<Topic> pages)
        {
            // For example, "My Help.chm" gives "My_Help".
            string name = Identifier(Path.GetFileNameWithoutExtension(target));
            StringBuilder sb = new StringBuilder();
            string ext;
            switch (Config.CHMOptions.OutlineList)
            {
                case OutlineList.CSharp_cs:
                    ext = ".cs";
                    sb.AppendLine("public static class " + name + "Topics").AppendLine("{");
                    foreach (Topic t in pages) sb.AppendFormat("    public const string {0} = \"{1}\";\r\n", TopicName(t), t.File);
                    sb.AppendLine("}");
                    break;
                case OutlineList.C2_hpp:
                    ext = ".hpp";
                    sb.AppendLine("#pragma once").AppendLine("namespace " + name + "Topics").AppendLine("{");
                    foreach (Topic t in pages) sb.AppendFormat("    const char* const {0} = \"{1}\";\r\n", TopicName(t), t.File);
                    sb.AppendLine("}");
                    break;
                case OutlineList.VB_NET_vb:
                    ext = ".vb";
                    sb.AppendLine("Public Module " + name + "Topics");
                    foreach (Topic t in pages) sb.AppendFormat("    Public Const {0} As String = \"{1}\"\r\n", TopicName(t), t.File);
                    sb.AppendLine("End Module");
                    break;
                case OutlineList.C_h:
                    ext = ".h";
                    foreach (Topic t in pages) sb.AppendFormat("#define {0} \"{1}\"\r\n", TopicName(t), t.File);
                    break;
                case OutlineList.Delphi_pas:
                    ext = ".pas";
                    sb.AppendLine("unit " + name + "Topics;").AppendLine().AppendLine("interface").AppendLine().AppendLine("const");
                    foreach (Topic t in pages) sb.AppendFormat("  {0} = '{1}';\r\n", TopicName(t), t.File);
                    sb.AppendLine().AppendLine("implementation").AppendLine().AppendLine("end.");
                    break;
                // Any other choice writes XML, the only format that keeps the title, escaped for
                // XML.
                default:
                    ext = ".xml";
                    sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>").AppendLine("<topics>");
                    foreach (Topic t in pages)
                        sb.AppendFormat("  <topic name=\"{0}\" title=\"{1}\" file=\"{2}\" />\r\n", TopicName(t), System.Security.SecurityElement.Escape(t.Title), t.File);
                    sb.AppendLine("</topics>");
                    break;
            }
            // Replaces the extension, so "help.chm" gives "help.cs" next to it. The file is
            // written as UTF-8 without a byte order mark.
            File.WriteAllText(Path.ChangeExtension(target, ext), sb.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// 主题的标识符：Topic + 页面编号 + 标题中的字母数字，如 Topic2_Introduction
        /// </summary>
        private static string TopicName(Topic t)
        {
            // With a prefix, "1_12.html" titled "Setup" gives "Topic1_12_Setup".
            return "Topic" + Identifier(Path.GetFileNameWithoutExtension(t.File)) + "_" + Identifier(t.Title);
        }

        private static string Identifier(string text)
        {
            // Runs of other characters become one "_" and outer ones are dropped, so "Getting
            // Started!" gives "Getting_Started".
            return Regex.Replace(text, @"[^\p{L}\p{Nd}_]+", "_").Trim('_');
        }
        #endregion

        #region Web
        private string BuildWeb(Document doc, List<Topic> topics)
        {
            string target = Path.GetFullPath(LocalPath(Config.WebOptions.Target));
            // An existing folder is reused, and files of the same name are overwritten.
            Directory.CreateDirectory(target);
            Encoding encoding = Encoding.GetEncoding(String.IsNullOrEmpty(Config.WebOptions.DefaultEncoding) ? "utf-8" : Config.WebOptions.DefaultEncoding);
            List<Topic> order = WritePages(doc, topics, target, encoding);
            List<Topic> pages = order.FindAll(t => t.File != "");

            StringBuilder contents = new StringBuilder();
            AppendTree(contents, topics);
            StringBuilder list = new StringBuilder();
            foreach (Topic t in pages)
            {
                // One [title, file, text] row per page for the search list, where text is the page
                // as plain text.
                list.AppendFormat("[\"{0}\",\"{1}\",\"{2}\"],\r\n", Js(t.Title), t.File, Js(Tools.GetText(t.Html)));
            }
            // This is checked separately from page.htm, so a template without web.htm can still
            // use its own page.htm.
            string templatePath = Path.Combine(Application.StartupPath, "Templates", Config.Template, "web.htm");
            if (!File.Exists(templatePath))
                templatePath = Path.Combine(Application.StartupPath, "Templates", "default", "web.htm");
            string title = String.IsNullOrEmpty(Config.WebOptions.Title) ? doc.Title : Config.WebOptions.Title;
            string page = File.ReadAllText(templatePath, Encoding.UTF8)
                .Replace("{$Title}", HtmlEncode(title)).Replace("{$Charset}", encoding.WebName)
                .Replace("{$DefaultTopic}", pages.Count > 0 ? pages[0].File : "")
                .Replace("{$Contents}", contents.ToString()).Replace("{$Topics}", list.ToString())
                .Replace("{$Web.Contents}", Rs.Web.Contents).Replace("{$Web.Index}", Rs.Web.Index)
                .Replace("{$Web.Search}", Rs.Web.Search).Replace("{$Web.Bookmarks}", Rs.Web.Bookmarks)
                .Replace("{$Web.SearchKeyword}", Rs.Web.SearchKeyword).Replace("{$Web.ListTopics}", Rs.Web.ListTopics)
                .Replace("{$Web.Topic}", Rs.Web.Topic).Replace("{$Web.CurrentTopic}", Rs.Web.CurrentTopic)
                .Replace("{$Web.SelectTopicToShow}", Rs.Web.SelectTopicToShow).Replace("{$Web.Delete}", Rs.Web.Delete)
                .Replace("{$Web.Add}", Rs.Web.Add).Replace("{$Web.Display}", Rs.Web.Display);
            File.WriteAllText(Path.Combine(target, Config.WebOptions.DefaultPage), page, encoding);
            return target;
        }

        private static void AppendTree(StringBuilder sb, List<Topic> topics)
        {
            sb.Append("<ul>");
            foreach (Topic t in topics)
            {
                sb.Append("<li>");
                // Topics without a page show as plain text. Linked ones open in the frame named
                // "topic".
                sb.Append(t.File == "" ? HtmlEncode(t.Title) : String.Format("<a href=\"{0}\" target=\"topic\">{1}</a>", t.File, HtmlEncode(t.Title)));
                if (t.Children.Count > 0) AppendTree(sb, t.Children);
                sb.Append("</li>");
            }
            sb.Append("</ul>");
        }

        private static string Js(string text)
        {
            // Backslashes are escaped first so the escapes added later are not doubled. "</"
            // becomes "<\/" so the text cannot end the script element; for example a"b</p> gives
            // a\"b<\/p>.
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", " ").Replace("\n", " ").Replace("</", "<\\/");
        }
        #endregion
    }
}
