/*
 * Turns a Word document into a set of per-chapter HTML pages plus an outline table.
 * MSWord.ChangeDoc has Word save the document as HTML in a chosen encoding. Outline.CreateOutline
 * then runs Content.GetOriginalOutline, which reflows that HTML, cuts it at heading lines into
 * numbered files in Config.TempPath and fills the static Content.Section, BodyTag and StyleClass.
 * GetOutline links those rows into a parent tree and gives each row its depth. SaveHTML.Save must
 * run after that: it rewrites each page through Command events, reads the header and footer divs,
 * and writes the section, header, config and outline tables as XML, so the static fields and temp
 * files carry state between the steps.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;


using System.Data;
using System.Management;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

using System.Drawing;
using System.Drawing.Imaging;
using System.Web;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;


namespace WelbeVan
{
    /// <summary>
    /// Holds no state of its own; the shared state lives in static fields of Content, SaveHTML and
    /// Config, so two conversions running at once in one process would overwrite each other's
    /// results.
    /// </summary>
    public class Word2HTML
    {

        #region Word2Html
        /// <summary>
        /// 词语处理标记字符
        /// </summary>
        public class mySplit
        {
            /// <summary>
            /// HTML comment markers that this code adds to page text. Browsers ignore them, but
            /// later steps split or match on them, so their exact text must stay the same
            /// everywhere.
            /// </summary>
            public static string TitleStart = "<!----titlestart---->";
            public static string TitleEnd = "<!----titleend---->";

            /// <summary>
            /// The Number markers replace the body of Word's supportLists conditional block, which
            /// lets GetTitle separate the list number from the heading text by splitting on
            /// NumberEnd.
            /// </summary>
            public static string NumberStart = "<!----numberstart---->";
            public static string NumberEnd = "<!----numberend---->";

            /// <summary>
            /// The wrapped forms put each title marker on its own line. OptimizationPage matches
            /// the text between TitleStart_Wrap and TitleEnd_Wrap, including these CRLFs, so a page
            /// must keep them exactly as written.
            /// </summary>
            public static string TitleStart_Wrap = "\r\n" + TitleStart + "\r\n";
            public static string TitleEnd_Wrap = "\r\n" + TitleEnd + "\r\n";
        }


        #region 其他处理


        /// <summary>
        /// 获取标题
        /// </summary>
        /// <param name="outlineContent"></param>
        /// <returns></returns>
        private static string[] GetTitle(string outlineContent)
        {
            string title = "";
            string num = "";
            string titleAndNum = "";
            string content = outlineContent;

            // A split into two or more parts means the heading held a Word list number: part 0 is
            // the number block and part 1 is the heading text. Any text after a second NumberEnd
            // is dropped.
            string[] splitArr = Regex.Split(content, mySplit.NumberEnd);
            if (splitArr.Length > 1)
            {
                title = Tools.GetText(splitArr[1]).Trim();
                // The title goes through Tools.StringLen with 100 before any question marks are
                // stripped, so the limit applies to the text that still contains them.
                title = Tools.StringLen(title, 100);
                // Strips a run of leading question marks only, for example "??Scope" becomes
                // "Scope", while "Sco?pe" is left as it is.
                title = Regex.Replace(title, @"^\?+", "");

                num = Tools.GetText(splitArr[0]).Trim();
                // Example: if Tools.GetText yields "1.2" for the number block and "Scope" for the
                // rest, the result is title "Scope", number "1.2" and combined "1.2 Scope".
                titleAndNum = num + " " + title;
            }
            else
            {
                title = Tools.GetText(splitArr[0]).Trim();
                title = Tools.StringLen(title, 100);
                title = Regex.Replace(title, @"^\?+", "");

                // With no number marker the number stays empty and the combined text is just the
                // title.
                titleAndNum = title;
            }
            // The slot order matters to the caller: GetOriginalOutline copies index 0 to Text, 1
            // to NO and 2 to NOAndText.
            string[] strArr = new string[3];
            strArr[0] = title;
            strArr[1] = num;
            strArr[2] = titleAndNum;

            return strArr;
        }

        #endregion
        /// <summary>
        /// 内容处理
        /// </summary>
        public class Content
        {
            /// <summary>
            /// Section is assigned only when the body end is reached, and Save later reads it, so
            /// it stays null if the input has no closing body line. StyleClass is null until the
            /// head end has been parsed, and heading detection is skipped while it is null.
            /// </summary>
            public static DataTable Section = null;
            public static string BodyTag = null;
            public static StyleClass StyleClass = null;


            /// <summary>
            /// 获取样式
            /// </summary>
            /// <param name="html"></param>
            /// <returns></returns>
            public static StyleClass outlineStyle(string html)
            {

                // Tools.GetElementContents receives html by ref, so only the returned style text
                // is used here; the two Replace calls that follow remove the "<!--" and "-->"
                // wrappers so that the CSS rules inside can be matched.
                string style = Tools.GetElementContents(ref html, "style", null);
                style = style.Replace("\x3C!--", "");
                style = style.Replace("--\x3E", "");

                StyleClass stc = new StyleClass();

                string tagCode = style;
                // Removing line breaks and tabs and collapsing spaces puts every rule on one line
                // in the form "selector{body}", which keeps the rule regex simple.
                tagCode = tagCode.Replace("\n", "");
                tagCode = tagCode.Replace("\r", "");
                tagCode = tagCode.Replace("\t", "");
                tagCode = Regex.Replace(tagCode, @" +", " ");


                // key takes a selector list made of letters, digits, commas, dots, hyphens,
                // spaces, underscores and '@'; value takes everything up to the next '}'. Example:
                // "h1, p.MsoHeading1{mso-outline-level:1;}" gives key "h1, p.MsoHeading1".
                MatchCollection matchs = Regex.Matches(tagCode,
                    @"(?<key>[a-zA-Z0-9\,\.\- _@]+)\{(?<value>[^\}]+)\}",
                    RegexOptions.Singleline);
                foreach (Match m in matchs)
                {
                    string key = m.Groups["key"].Value;
                    string value = m.Groups["value"].Value;
                    // Only a single digit followed by a semicolon is accepted, so levels 0 to 9
                    // are read, and a declaration written without its trailing ';' is not seen.
                    Match match = Regex.Match(value, @"mso-outline-level:(?<value>[\d]);",
                        RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        int outlineLevel = Int32.Parse(match.Groups["value"].Value);

                        // Each selector in a comma list is trimmed and lower-cased before it is
                        // stored, so lookups have to use lower case. When a selector appears in
                        // several rules, the first level seen is kept, and the Contains check
                        // stops Add from throwing on the duplicate.
                        string[] keyArr = key.Split(',');

                        foreach (string obj in keyArr)
                        {
                            string keyStr = obj;
                            keyStr = keyStr.Trim().ToLower();
                            if (!stc.Items.Contains(keyStr))
                            {
                                stc.Items.Add(keyStr, outlineLevel);
                            }
                        }
                    }
                }


                return stc;
            }
            /// <summary>
            /// 获取节页脚页眉样式
            /// </summary>
            /// <param name="html"></param>
            private static void setSectionStyle(string html)
            {
                // Uses the same style extraction and flattening as outlineStyle, but here it reads
                // the @page rules for sections and not the outline levels.
                string style = Tools.GetElementContents(ref html, "style", null);
                style = style.Replace("\x3C!--", "");
                style = style.Replace("--\x3E", "");

                string tagCode = style;
                tagCode = tagCode.Replace("\n", "");
                tagCode = tagCode.Replace("\r", "");
                tagCode = tagCode.Replace("\t", "");
                tagCode = Regex.Replace(tagCode, @" +", " ");
                // Matches rules such as "@page WordSection2 {...}" with any letter case and takes
                // "2" as SectionID, which becomes the key into Section.
                MatchCollection matchs = Regex.Matches(tagCode,
                    @"(?i)@page +(WordSection|Section)(?<SectionID>\d+) *\{(?<value>[^\}]+)\}",
                    RegexOptions.Singleline);
                foreach (Match m in matchs)
                {
                    string id = m.Groups["SectionID"].Value;
                    string value = m.Groups["value"].Value;

                    // The name group takes the identifier after the url, for example "h2" in
                    // mso-header:url("doc.files/header.htm") h2. GetHeaderFooter keys header and
                    // footer divs by ids of this same letters-then-digits shape.
                    Match match = Regex.Match(value, @"mso-header:\s*url\(""(.*?)""\)\s+(?<name>[a-z]+\d+)",
                        RegexOptions.Singleline);
                    if (match.Success)
                    {

                        // Rows.Find uses the SectionID primary key from GetSectionSchema and
                        // converts the matched digit string to a key value. An @page rule for a
                        // section that had no div row is skipped.
                        DataRow row = Section.Rows.Find(id);
                        if (row != null)
                            row["Header"] = match.Groups["name"];
                    }
                    // Even-page headers and footers are matched with their own patterns and stored
                    // in separate columns, so a section can name up to four header or footer
                    // blocks.
                    match = Regex.Match(value, @"mso-even-header:\s*url\(""(.*?)""\)\s+(?<name>[a-z]+\d+)",
                        RegexOptions.Singleline);
                    if (match.Success)
                    {
                        DataRow row = Section.Rows.Find(id);
                        if (row != null)
                            row["EvenHeader"] = match.Groups["name"];
                    }

                    match = Regex.Match(value, @"mso-footer:\s*url\(""(.*?)""\)\s+(?<name>[a-z]+\d+)",
                        RegexOptions.Singleline);
                    if (match.Success)
                    {
                        DataRow row = Section.Rows.Find(id);
                        if (row != null)
                            row["Footer"] = match.Groups["name"];
                    }
                    match = Regex.Match(value, @"mso-even-footer:\s*url\(""(.*?)""\)\s+(?<name>[a-z]+\d+)",
                            RegexOptions.Singleline);
                    if (match.Success)
                    {
                        DataRow row = Section.Rows.Find(id);
                        if (row != null)
                            row["EvenFooter"] = match.Groups["name"];
                    }
                }

            }
            /// <summary>
            /// 获取原始大纲
            /// </summary>
            /// <param name="bodyPath"></param>
            /// <returns></returns>
            public static DataTable GetOriginalOutline(string bodyPath, Command com)
            {
                GC.Collect();
                File.Delete(Config.TempPath + "_doc.htm");
                // Passing true lets the reader replace Config.FileEncoding with the encoding named
                // by a byte order mark; when there is none, the configured encoding is kept.
                StreamReader sr = new StreamReader(bodyPath, Config.FileEncoding, true);

                // Whatever encoding the reader detected from a byte order mark replaces
                // Config.FileEncoding, which later reads of head.txt and the header file rely on.
                // The reader detects it on its first read, so Peek comes first.
                sr.Peek();
                Config.FileEncoding = sr.CurrentEncoding;

                // First pass: each non-empty line is trimmed and joined to the next with a space,
                // so Word's own line breaks vanish. Only the CRLFs that Arrange adds around block
                // tags split the lines in the second pass. The rewritten file is always UTF-8.
                StreamWriter sw = new StreamWriter(Config.TempPath + "_doc.htm", false, Encoding.UTF8);

                string tempStr = "";

                int i = 0;

                StringBuilder html = new StringBuilder();
                while ((tempStr = sr.ReadLine()) != null)
                {
                    tempStr = tempStr.Trim();

                    if (!String.IsNullOrEmpty(tempStr))
                    {
                        // The buffer is flushed every 10000 non-empty lines so the StringBuilder
                        // does not hold the whole document. The counter restarts at 1 because the
                        // current line is already in the new buffer.
                        if (i < 10000)
                        {
                            html.Append(Arrange(tempStr) + " ");
                            i++;
                        }
                        else
                        {
                            sw.Write(html.ToString());
                            html = new StringBuilder();
                            html.Append(Arrange(tempStr) + " ");
                            i = 1;
                        }
                    }
                }
                sr.Close();

                // Writes the last partial batch; skipping this would cut off the end of the
                // document.
                sw.Write(html.ToString());
                sw.Close();

                i = 0;
                html = null;

                // After the move, the only file left is doc.htm in the temp folder, and the second
                // pass reopens bodyPath, so the caller has to pass that same path.
                File.Delete(bodyPath);
                File.Move(Config.TempPath + "_doc.htm", Config.TempPath + "doc.htm");
                GC.Collect();

                // Second pass state: heads buffers lines for the file that sw has open, first
                // head.txt and then each page file, and every buffer is written out before sw
                // moves to the next file.
                StringBuilder heads = new StringBuilder();
                DataTable dtSection = GetSectionSchema();
                sr = new StreamReader(bodyPath, Encoding.UTF8, true);
                // inHead stays true from the head start until the body end and decides whether a
                // line goes into the current file. endHead is true only between the head start and
                // head end, and during that time lines are also collected into styleStr.
                bool inHead = false;
                StringBuilder styleStr = new StringBuilder();
                bool endHead = false;

                List<int> errRows = new List<int>();
                // Holds the last line that went through normal handling. When a heading starts a
                // new page and this line was a div opener, the line is moved into the new page.
                string lastLine = "";
                DataTable dt = Word2HTML.Outline.GetOutlineSchema();

                // pageid counts outline rows and page files, and 1 is reserved for the cover.
                // sectionId is the Word section that the rows that follow belong to.
                int pageid = 1;
                int sectionId = 1;
                while ((tempStr = sr.ReadLine()) != null)
                {
                    tempStr = tempStr.Trim();
                    if (String.IsNullOrEmpty(tempStr)) continue;

                    if (tempStr.StartsWith("<head"))
                    {
                        sw = new StreamWriter(Config.TempPath + "head.txt", false, Encoding.UTF8);
                        inHead = true;
                        endHead = true;
                        continue;
                    }
                    else if (tempStr.StartsWith("</head>"))
                    {
                        sw.WriteLine(heads.ToString());
                        sw.Close();
                        sw.Dispose();
                        heads = new StringBuilder();
                        StyleClass = outlineStyle(styleStr.ToString());
                        endHead = false;
                        continue;
                    }
                    else if (tempStr.StartsWith("<body "))
                    {
                        // The body start tag is kept for the config table and is not written to
                        // any page file.
                        BodyTag = tempStr;
                        continue;
                    }
                    else if (tempStr.StartsWith("<div "))
                    {
                        // Example: <div class=WordSection3> gives SectionID 3. A div line that
                        // does not match this falls through and is handled like ordinary content.
                        Match sectionDiv = Regex.Match(tempStr,
                            @"<div .*?class=\s*(Section|WordSection)(?<SectionID>\d+)[^>]*>",
                            RegexOptions.IgnoreCase);
                        if (sectionDiv.Success)
                        {

                            int _sectionID = Int32.Parse(sectionDiv.Groups["SectionID"].Value);

                            // Only section 1 opens a page file: 1.html together with the Cover
                            // row. Later section divs only update sectionId and add a section row;
                            // the div line itself goes into no page.
                            if (_sectionID == 1)
                            {
                                sw = new StreamWriter(Config.TempPath + String.Format("1.html", _sectionID), false, Encoding.UTF8);

                                DataRow r = dt.NewRow();
                                r["OutlineID"] = pageid;
                                r["Text"] = "Cover";
                                r["NO"] = "";
                                r["NOAndText"] = "Cover";
                                r["StyleID"] = 1;
                                r["LayerIndex"] = 0;
                                r["ParentID"] = 0;
                                r["FileName"] = String.Format("{0}.html", pageid);
                                r["TocNames"] = "";
                                r["ExistContent"] = true;
                                r["Content"] = tempStr;
                                r["SectionID"] = sectionId;
                                r["Sub"] = 0;
                                dt.Rows.Add(r);
                            }
                            else
                            {
                                if (!errRows.Contains(pageid)) errRows.Add(pageid);
                            }

                            // A section number that appears twice throws a ConstraintException
                            // because of the SectionID primary key.
                            DataRow dr = dtSection.NewRow();
                            dr["SectionID"] = _sectionID;
                            dr["DivTag"] = Tools.FilterHTML(sectionDiv.Value);
                            dtSection.Rows.Add(dr);
                            sectionId = _sectionID;
                            continue;
                        }

                    }
                    else if (tempStr.StartsWith("</body>"))
                    {
                        // Closes the last page, publishes the section table and reads the @page
                        // header and footer names. setSectionStyle needs every section row to
                        // exist first, so it can only run here.
                        sw.WriteLine(heads.ToString());
                        sw.Close();
                        sw.Dispose();
                        heads = new StringBuilder();
                        inHead = false;

                        Section = dtSection;
                        setSectionStyle(styleStr.ToString());

                        if (!errRows.Contains(pageid)) errRows.Add(pageid);
                        continue;
                    }

                    // A line starts a new page only when Tools.AnalysisHX returns a value
                    // beginning with "h", Tools.IsExistContent accepts it, and, if
                    // Config.LayerCount is above 0, its level is within the limit. Example: with
                    // LayerCount 2, an "h3" line stays inside the current page.
                    if (StyleClass != null)
                    {

                        string strH = Tools.AnalysisHX(tempStr, StyleClass);

                        if (!String.IsNullOrEmpty(strH) && strH.StartsWith("h"))
                        {
                            if (Tools.IsExistContent(tempStr))
                            {
                                if (Config.LayerCount == 0 || (Config.LayerCount > 0 && Int32.Parse(strH.Replace("h", "")) <= Config.LayerCount))
                                {

                                    // Progress report with the code 103 and the "section,page"
                                    // pair as its data, sent before the new page is opened.
                                    com.OnLoading(new Command.LoadingEventArgs(
                                        String.Format("Analysis of sections: {0} chapter, section {1}", sectionId, pageid),
                                        103, sectionId + "," + pageid));

                                    // The previous page's buffered lines are written and its file
                                    // closed before pageid moves on. Nothing is written to a page
                                    // file until its next heading or the body end.
                                    sw.WriteLine(heads.ToString());
                                    sw.Close();
                                    sw.Dispose();

                                    pageid++;

                                    //去掉Word自动生成的编码
                                    tempStr = Regex.Replace(tempStr,
                                        @"<\!\[if !supportLists\]>(?<Number>[\s\S]*?)<\!\[endif\]>",
                                        mySplit.NumberStart + "$1" + mySplit.NumberEnd);
                                    string[] titleArr = GetTitle(tempStr);


                                    DataRow r = dt.NewRow();
                                    r["OutlineID"] = pageid;
                                    r["Text"] = titleArr[0];
                                    r["NO"] = titleArr[1];
                                    r["NOAndText"] = titleArr[2];
                                    // Only the character after "h" is parsed, so "h2" gives
                                    // StyleID 2, and GetOutline depends on this value being a
                                    // single digit.
                                    r["StyleID"] = Int32.Parse(strH.Substring(1, 1));
                                    // LayerIndex and ParentID are placeholders here; GetOutline
                                    // fills both once all rows exist.
                                    r["LayerIndex"] = 0;
                                    r["ParentID"] = 0;
                                    r["FileName"] = String.Format("{0}.html", pageid);
                                    r["TocNames"] = "";
                                    r["ExistContent"] = true;
                                    r["Content"] = tempStr;
                                    r["SectionID"] = sectionId;
                                    r["Sub"] = 0;
                                    dt.Rows.Add(r);

                                    heads = new StringBuilder();
                                    sw = new StreamWriter(Config.TempPath + String.Format("{0}.html", pageid), false, Encoding.UTF8);

                                    // When the line just before the heading was a div opener, it
                                    // has already been written at the end of the previous page. It
                                    // is copied into the new page, and deleteLastRow removes the
                                    // last non-empty line from the previous file so the opener
                                    // appears only once.
                                    if (!String.IsNullOrEmpty(lastLine))
                                    {
                                        string Mtag = Tools.GetTag(lastLine);
                                        if (!String.IsNullOrEmpty(Mtag) && Mtag == "div")
                                        {
                                            heads.AppendLine(lastLine);
                                            deleteLastRow(pageid - 1);
                                        }
                                    }
                                    // Every page file begins with its heading wrapped in the title
                                    // markers that OptimizationPage looks for later.
                                    heads.AppendLine(mySplit.TitleStart_Wrap + tempStr + mySplit.TitleEnd_Wrap);

                                    continue;
                                }
                            }

                        }


                    }

                    // After the body end inHead is false, so any lines that follow are read but
                    // written to no file.
                    if (inHead)
                    {

                        heads.AppendLine(tempStr);
                    }
                    if (endHead)
                    {
                        styleStr.AppendLine(tempStr);
                    }
                    lastLine = tempStr;
                }

                sr.Close();

                return dt;
            }
            /// <summary>
            /// 整理HTML代码
            /// </summary>
            /// <param name="html"></param>
            /// <returns></returns>
            private static string Arrange(string html)
            {
                // Each block-level tag is pushed onto its own line by adding blank lines around
                // it. "<h" also matches "<head" and "<html", which adds extra blank lines, but the
                // second pass skips empty lines.
                html = html.Replace("<head>", "\r\n\r\n<head>\r\n\r\n");
                html = html.Replace("</head>", "\r\n\r\n</head>");

                html = html.Replace("<body ", "\r\n\r\n<body ");
                html = html.Replace("</body>", "</body>\r\n\r\n");

                html = html.Replace("<table ", "\r\n\r\n<table ");
                html = html.Replace("</table>", "</table>\r\n\r\n");

                html = html.Replace("<h", "\r\n\r\n<h");
                html = html.Replace("</h>", "</h>\r\n\r\n");

                html = html.Replace("<p ", "\r\n\r\n<p ");
                html = html.Replace("</p>", "</p>\r\n\r\n");

                html = html.Replace("<div ", "\r\n\r\n<div ");
                html = html.Replace("</div>", "</div>\r\n\r\n");

                return html;
            }



            /// <summary>
            /// 删除最后的行
            /// </summary>
            /// <param name="pageid"></param>
            private static void deleteLastRow(int pageid)
            {
                // Counts the lines first, then scans backwards with foundRow to find the last line
                // with text, and copies every other line into _N.html, which then replaces N.html.
                if (File.Exists(Config.TempPath + String.Format("{0}.html", pageid)))
                {
                    StreamReader sr = new StreamReader(Config.TempPath + String.Format("{0}.html", pageid), Encoding.UTF8, true);
                    string tempStr = "";
                    int i = 0;
                    int deleteIndex = 0;
                    while ((tempStr = sr.ReadLine()) != null)
                    {
                        i += 1;
                    }
                    sr.Close();

                    // foundRow reopens the file for every index, so the search costs one pass over
                    // the file per line checked.
                    for (int j = i - 1; j >= 0; j--)
                    {
                        string cStr = foundRow(pageid, j);
                        if (!String.IsNullOrEmpty(cStr))
                        {
                            deleteIndex = j;
                            break;
                        }
                    }

                    int row = 0;
                    StreamWriter sw = new StreamWriter(Config.TempPath + String.Format("_{0}.html", pageid), false, Encoding.UTF8);
                    sr = new StreamReader(Config.TempPath + String.Format("{0}.html", pageid));
                    while ((tempStr = sr.ReadLine()) != null)
                    {
                        // A line is copied only when deleteIndex is not 0 and the row is not the
                        // one being deleted.
                        if (deleteIndex != 0 && deleteIndex != row)
                        {
                            sw.Write(tempStr + "\r\n");
                        }
                        row++;
                    }

                    sr.Close();
                    sw.Close();

                    File.Delete(Config.TempPath + String.Format("{0}.html", pageid));
                    File.Move(Config.TempPath + String.Format("_{0}.html", pageid), Config.TempPath + String.Format("{0}.html", pageid));
                }
            }

            /// <summary>
            /// Works like deleteLastRow, but the line it removes is the last one whose trimmed text
            /// is exactly "&lt;/div&gt;".
            /// </summary>
            private static void deleteLastDiv(int pageid)
            {
                if (File.Exists(Config.TempPath + String.Format("{0}.html", pageid)))
                {
                    StreamReader sr = new StreamReader(Config.TempPath + String.Format("{0}.html", pageid), Encoding.UTF8, true);
                    string tempStr = "";
                    int i = 0;
                    int deleteIndex = 0;
                    while ((tempStr = sr.ReadLine()) != null)
                    {
                        i += 1;
                    }
                    sr.Close();

                    for (int j = i - 1; j >= 0; j--)
                    {
                        string cStr = foundRow(pageid, j);
                        if (!String.IsNullOrEmpty(cStr) && cStr.Trim() == "</div>")
                        {
                            deleteIndex = j;
                            break;
                        }
                    }

                    int row = 0;
                    StreamWriter sw = new StreamWriter(Config.TempPath + String.Format("_{0}.html", pageid), false, Encoding.UTF8);
                    sr = new StreamReader(Config.TempPath + String.Format("{0}.html", pageid));
                    while ((tempStr = sr.ReadLine()) != null)
                    {
                        if (deleteIndex != 0 && deleteIndex != row)
                        {
                            sw.Write(tempStr + "\r\n");
                        }
                        row++;
                    }
                    sr.Close();
                    sw.Close();

                    File.Delete(Config.TempPath + String.Format("{0}.html", pageid));
                    File.Move(Config.TempPath + String.Format("_{0}.html", pageid), Config.TempPath + String.Format("{0}.html", pageid));
                }
            }
            /// <summary>
            /// Reads past index lines and returns the next one, or null when index is past the end.
            /// No encoding is given, so StreamReader uses its UTF-8 default with byte order mark
            /// detection.
            /// </summary>
            private static string foundRow(int pageid, int index)
            {
                string str = "";
                StreamReader sr = new StreamReader(Config.TempPath + String.Format("{0}.html", pageid));
                int j = 0;
                while (j < index)
                {
                    sr.ReadLine();
                    j += 1;
                }
                if (j == index)
                    str = sr.ReadLine();

                sr.Close();
                return str;
            }

            /// <summary>
            /// 获取临时章节表
            /// </summary>
            /// <returns></returns>
            private static DataTable GetSectionSchema()
            {
                // Keyed on SectionID so that setSectionStyle can find rows with Rows.Find. Header,
                // Footer, EvenHeader and EvenFooter stay null when no matching @page rule is
                // found.
                DataTable dt = new DataTable();
                dt.Columns.Add("SectionID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("DivTag", System.Type.GetType("System.String"));
                dt.Columns.Add("Header", System.Type.GetType("System.String"));
                dt.Columns.Add("Footer", System.Type.GetType("System.String"));
                dt.Columns.Add("EvenHeader", System.Type.GetType("System.String"));
                dt.Columns.Add("EvenFooter", System.Type.GetType("System.String"));
                dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
                return dt;
            }
        }

        /// <summary>
        /// 大纲处理
        /// </summary>
        public class Outline
        {
            public static DataTable CreateOutline(string bodyPath, Command com)
            {
                // Content has to run first because it creates the page files and rows, and
                // GetOutline only links rows that already exist.
                DataTable dtContent = Content.GetOriginalOutline(bodyPath, com);
                DataTable dt = GetOutline(dtContent);
                return dt;
            }

            /// <summary>
            /// 转换原始大纲
            /// </summary>
            /// <param name="dtBody"></param>
            /// <returns></returns>
            private static DataTable GetOutline(DataTable dtBody)
            {
                // The tree is built in place on the table GetOriginalOutline returned, and a new
                // table is made only when the layer filter applies.
                DataTable dtArrange = dtBody;

                // Slot k holds the most recent row of level k+1 that is still open. The nine slots
                // cover StyleID 1 to 9.
                DataRow[] tempRowArr = new DataRow[9];
                foreach (DataRow r in dtArrange.Rows)
                {
                    // The cover row with OutlineID 1 keeps ParentID 0 and is never stored in a
                    // slot, so headings cannot become its children.
                    if ((int)r["OutlineID"] == 1)
                    {
                        continue;
                    }
                    int styleID = (Int32)r["StyleID"];
                    int curStyleID = styleID - 1;

                    // A heading closes every deeper open branch. Without this, a later deeper
                    // heading would attach to a row from an earlier chapter.
                    for (int i = curStyleID + 1; i < tempRowArr.Length; i++)
                    {
                        tempRowArr[i] = null;
                    }
                    
                    // Example with rows 2 (h1), 3 (h2), 4 (h3), 5 (h2): row 3 finds row 2 in slot
                    // 0 and gets ParentID 2; row 4 gets ParentID 3; row 5 finds slot 1 full and
                    // takes row 3's ParentID 2.
                    if (tempRowArr[curStyleID] == null)
                    {
                        if (curStyleID == 0)
                        {
                            r["ParentID"] = 0;
                            tempRowArr[curStyleID] = r;
                        }
                        else
                        {
                            // A skipped level attaches to the nearest shallower open row: h1 (2)
                            // then h3 (3) gives row 3 ParentID 2. Sub is set to 1 on any row that
                            // gains a child. With no open ancestor the row becomes a root.
                            for (int i = curStyleID - 1; i >= 0; i--)
                            {
                                if (i == 0)
                                {
                                    DataRow curRow = tempRowArr[i];
                                    if (curRow != null)
                                    {
                                        r["ParentID"] = (int)curRow["OutlineID"];
                                        curRow["Sub"] = 1;
                                        tempRowArr[curStyleID] = r;
                                    }
                                    else
                                    {
                                        r["ParentID"] = 0;
                                        tempRowArr[curStyleID] = r;
                                    }
                                    break;
                                }
                                else
                                {
                                    DataRow curRow = tempRowArr[i];
                                    if (curRow != null)
                                    {
                                        r["ParentID"] = (int)curRow["OutlineID"];
                                        curRow["Sub"] = 1;
                                        tempRowArr[curStyleID] = r;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A slot that is already full means a sibling, so the row takes the
                        // previous sibling's ParentID and replaces it as the open row for that
                        // level.
                        r["ParentID"] = (int)tempRowArr[curStyleID]["ParentID"];
                        tempRowArr[curStyleID] = r;
                    }
                }

                // Depths are worked out only after every ParentID is known, because accLayerIndex
                // walks down the tree from the roots.
                accLayerIndex(dtArrange, 0, 0);

                if (Config.LayerCount > 0)
                {
                    DataTable dtNew = GetOutlineSchema();
                    // Keeps rows with LayerIndex below the limit, in OutlineID order. Example:
                    // LayerCount 2 keeps depths 0 and 1 and drops grandchildren.
                    DataRow[] drs = dtArrange.Select("LayerIndex < " + Config.LayerCount, "OutlineID asc");
                    foreach (DataRow dr in drs)
                    {
                        DataRow newRow = dtNew.NewRow();
                        foreach (DataColumn c in dtArrange.Columns)
                            newRow[c.ColumnName] = dr[c.ColumnName];
                        dtNew.Rows.Add(newRow);
                    }
                    dtArrange = dtNew;
                }
                return dtArrange;
            }
            /// <summary>
            /// 累计层级数
            /// </summary>
            /// <param name="dt"></param>
            /// <param name="OutlineID"></param>
            /// <param name="LayerIndex"></param>
            private static void accLayerIndex(DataTable dt, int OutlineID, int LayerIndex)
            {
                // Roots get depth 0 and the children of a row at depth d get d+1. Example: root 2
                // is 0, its child 3 is 1, and row 3's child 4 is 2.
                if (OutlineID == 0) LayerIndex = 0;
                else LayerIndex++;
                DataRow[] rs = dt.Select("ParentID=" + OutlineID, "OutlineID ASC");
                foreach (DataRow r in rs)
                {
                    // Both branches set the same LayerIndex; the second Select only decides
                    // whether to recurse, so leaf rows cost one extra query each.
                    DataRow[] rs1 = dt.Select("ParentID=" + r["OutlineID"], "OutlineID ASC");
                    if (rs1.Length > 0)
                    {
                        r["LayerIndex"] = LayerIndex;
                        accLayerIndex(dt, (int)r["OutlineID"], LayerIndex);
                    }
                    else
                        r["LayerIndex"] = LayerIndex;
                }
            }
            /// <summary>
            /// 大纲表架构
            /// </summary>
            /// <returns></returns>
            public static DataTable GetOutlineSchema()
            {
                //创建临时大纲表
                DataTable dt = new DataTable();
                dt.Columns.Add("OutlineID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Text", System.Type.GetType("System.String"));
                dt.Columns.Add("NO", System.Type.GetType("System.String"));
                dt.Columns.Add("NOAndText", System.Type.GetType("System.String"));
                dt.Columns.Add("StyleID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("LayerIndex", System.Type.GetType("System.Int32"));
                dt.Columns.Add("ParentID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("FileName", System.Type.GetType("System.String"));
                dt.Columns.Add("TocNames", System.Type.GetType("System.String"));
                dt.Columns.Add("ExistContent", System.Type.GetType("System.Boolean"));
                dt.Columns.Add("Content", System.Type.GetType("System.String"));
                dt.Columns.Add("SectionID", System.Type.GetType("System.Int32"));
                dt.Columns.Add("Sub", System.Type.GetType("System.Int32"));

                // OutlineID is the primary key, so adding two rows with the same id throws, and
                // rows can be found by id.
                dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
                return dt;
            }
        }



        /// <summary>
        /// 页眉页脚
        /// </summary>
        public class HeaderAndFooter
        {
            /// <summary>
            /// 获取页眉页脚文本表
            /// </summary>
            /// <param name="path"></param>
            /// <returns></returns>
            public static DataTable GetHeaderFooter(string path, Command comm)
            {
                // Config.FileEncoding may already have been replaced by GetOriginalOutline with
                // the encoding found from a byte order mark.
                StreamReader sr = new StreamReader(path, Config.FileEncoding);

                string code = sr.ReadToEnd();

                sr.Close();

                // Page number fields are removed from the whole file before it is split into divs,
                // so no header or footer block keeps its field code.
                ClearPageNumbers2007(ref code);

                code = ClearPageNumbers2003(code);

                DataTable dt = GetHFSchema();

                string start = @"(?i)<div[^>]+id=(?<name>[a-z]+\d+) *>";
                string end = @"</div>";

                // Balanced-group match: each nested <div> pushes n, each </div> pops it, and the
                // final condition fails unless n is empty. So <div id=f1><div>x</div></div> is
                // taken whole and does not stop at the first </div>.
                MatchCollection ms = Regex.Matches(code, start + @"(?><div[^>]*>(?<n>)|</div>(?<-n>)|(?!<div[^>]*>|</div>).)*(?(n)(?!))" + end, RegexOptions.Singleline);
                foreach (Match m in ms)
                {
                    string id = m.Groups["name"].Value;

                    // Only the first div with a given id is kept; a later duplicate would break
                    // the name primary key.
                    if (!dt.Rows.Contains(id))
                    {
                        DataRow dr = dt.NewRow();
                        dr["name"] = id;

                        string html = m.Value;

                        // Handlers can change the html or cancel. When cancelled, their html is
                        // used as it is, with no image or tag filtering; otherwise the filtering
                        // runs on their output.
                        Command.FilterHtmlEventArgs a = new Command.FilterHtmlEventArgs(html, FilterHtmlType.Header);
                        comm.OnFilterHtml(a);
                        if (!a.Cancel)
                            html = FilterHTML(a.Html);
                        else
                            html = a.Html;

                        dr["value"] = html;
                        dt.Rows.Add(dr);
                    }
                }
                return dt;

            }

            /// <summary>
            /// 过滤HTML
            /// </summary>
            /// <param name="code"></param>
            /// <returns></returns>
            private static string FilterHTML(string code)
            {
                // Images go first so that VML shapes become img tags before Tools.FilterHTML
                // processes the markup.
                code = dealImages(code);
                code = Tools.FilterMarginLeft(code);
                code = Tools.FilterHTML(code);
                return code;
            }


            /// <summary>
            /// 处理图片（把Emf转换为Image）
            /// </summary>
            /// <param name="code"></param>
            /// <returns></returns>
            private static string dealImages(string code)
            {
                //<!--[if gte vml 1]><v:shape id="_x0000_i1025" type="#_x0000_t75" style='width:81pt;height:81pt' o:ole="">
                //<v:imagedata src="DOC.files/DOC_image001.wmz" o:title=""/></v:shape><![endif]>
                string p = @"(?i)<!-*\[if [^\]]+\]>(.*?)<v:shape[^>]+style='(?<style>[^']+)'[^>]*>[^<]*<v:imagedata *(\s|\r\n| ) *src *= *""(?<value>[^""]+)""(.*?)</v:shape>(.*?)<!\[endif\]-*>";
                // Each match covers the whole conditional block, from the if comment through the
                // v:shape to the endif, and dealImage replaces it with a single img tag.
                return Regex.Replace(code, p,
                    new MatchEvaluator(dealImage), RegexOptions.Singleline);
            }
            /// <summary>
            /// 处理图片（把Emf，WMZ，WMF，转换为Image）
            /// </summary>
            /// <param name="m"></param>
            /// <returns></returns>
            private static string dealImage(Match m)
            {
                string str = "";
                if (m.Success)
                {
                    //<v:imagedata src="DOC.files/DOC_image001.wmz" o:title=""/>
                    string src = m.Groups["value"].Value;
                    // fileName has no extension, so converted images are saved next to the source
                    // as fileName.png.
                    string fileName = Path.GetFileNameWithoutExtension(src);
                    string ext = Path.GetExtension(src).ToLower();
                    
                    try
                    {
                        if ("|.emz|.wmz|.emf|".Contains(ext))
                        {
                            if (ext == ".emf")
                            {
                                // EMF files are loaded with GDI+ and saved again as PNG, and then
                                // the source file is deleted.
                                using (Bitmap bitmap = new Bitmap(Config.TempPath + @"\doc.files\" + src))
                                {
                                    bitmap.Save(Config.TempPath + @"\doc.files\" + fileName + ".png", ImageFormat.Png);
                                    bitmap.Dispose();
                                    File.Delete(Config.TempPath + @"\doc.files\" + src);
                                }
                            }
                            else
                            {
                                // After Tools.toPNG, a file named fileName with no extension must
                                // exist in doc.files; it is loaded, saved as PNG, and then it and
                                // the source are both deleted.
                                Tools.toPNG(Config.TempPath + @"\doc.files\" + src);//提取WMZ，WMF，EMZ中的图片  在转换Emf为PNG
                                
                                using (Bitmap bitmap = new Bitmap(Config.TempPath + @"\doc.files\" + fileName ))
                                {
                                    bitmap.Save(Config.TempPath + @"\doc.files\" + fileName + ".png", ImageFormat.Png);
                                    bitmap.Dispose();
                                    
                                    File.Delete(Config.TempPath + @"\doc.files\" + src);
                                    File.Delete(Config.TempPath + @"\doc.files\" + fileName);
                                }
                            
                            }
                            // src is changed to the PNG name only if every step succeeded. Any
                            // exception skips this, so the img keeps pointing to the original
                            // file.
                            src = fileName + ".png";
                        }
                    }
                    catch { } //图片转换出现错误

                    //处理字符串（src ，style）                    
                    str = string.Format("<img src='{0}' style='{1}'>",
                        "doc.files/" + src, OptimizationAbsolute(m.Groups["style"].Value));
                }
                return str;
            }


            /// <summary>
            /// 绝对定位居中
            /// </summary>
            /// <param name="style"></param>
            /// <returns></returns>
            private static string OptimizationAbsolute(string style)
            {
                if (style == null) return null;

                string align = "";
                //处理style，Dictionary可以去除重复
                Dictionary<string, string> ht = new Dictionary<string, string>();
                // Declarations are split on ';' and then ':'. A value that itself contains a colon
                // gives more than two parts and is dropped, and for a repeated property the first
                // value wins.
                string[] paramArr = style.Split(';');
                foreach (string p in paramArr)
                {
                    string[] item = p.Split(':');
                    if (item.Length == 2)
                    {
                        string key = item[0].Trim().ToLower();
                        string value = item[1].Trim();
                        if (!ht.ContainsKey(key))
                            ht.Add(key, value);
                    }
                }

                // For a horizontally positioned shape, the absolute-position offsets and stacking
                // properties are removed. An align attribute then takes over the placement.
                if (ht.ContainsKey("mso-position-horizontal"))
                {
                    string value = ht["mso-position-horizontal"];
                    // The leading "' " closes the style quote that dealImage opened. Example:
                    // "position:absolute;left:10pt;mso-position-horizontal:center" ends as
                    // style='mso-position-horizontal:center;' align='center'.
                    align = "' align='" + value;
                    if (ht.ContainsKey("position") && ht["position"].ToLower() == "absolute")
                    {
                        ht.Remove("position");
                        if (ht.ContainsKey("margin-left"))
                            ht.Remove("margin-left");
                        if (ht.ContainsKey("left"))
                            ht.Remove("left");
                        if (ht.ContainsKey("text-align"))
                            ht.Remove("text-align");
                        if (ht.ContainsKey("z-index"))
                            ht.Remove("z-index");
                        if (ht.ContainsKey("margin-top"))
                            ht.Remove("margin-top");

                    }
                }
                string style2 = "";
                // Dictionary enumeration order is not specified, so the declarations may come out
                // in a different order from the input.
                foreach (String key in ht.Keys)
                {
                    style2 += key + ":" + ht[key] + ";";
                }
                style2 += align;
                return style2;

            }

            /// <summary>
            /// 清理页码域 Word2007
            /// </summary>
            /// <param name="content"></param>
            /// <returns></returns>
            private static string ClearPageNumbers2007(ref string content)
            {
                // Tools.GetHighElement changes content through ref; the returned string is not
                // used by GetHeaderFooter.
                return Tools.GetHighElement(ref content, "w:Sdt", "", false, "DocPartType=\"Page Numbers +");
            }

            /// <summary>
            /// 清理页码域 Word2003
            /// </summary>
            /// <param name="html"></param>
            /// <returns></returns>
            public static string ClearPageNumbers2003(string html)
            {
                //<!--[if supportFields]><span style='mso-element:field-begin'></span>PAGE   \* MERGEFORMAT<span style='mso-element:field-end'></span><![endif]-->
                return Regex.Replace(html, @"(?i)<!-*\[if supportFields\]>(?<body>.*?)<!\[endif\]-*>",
                    new MatchEvaluator(ClearPageNumber), RegexOptions.Singleline);
            }

            private static string ClearPageNumber(Match m)
            {
                string str = m.Value;
                //<!--[if supportFields]><span style='mso-element:field-begin'></span>PAGE   \* MERGEFORMAT<span style='mso-element:field-end'></span><![endif]-->

                string body = m.Groups["body"].Value;
                // A block with a field-begin span is tested first and becomes an opening
                // conditional comment. A block with only a field-end span becomes the matching
                // close, so the field result between them falls inside a comment. Any other block
                // is returned unchanged.
                string codeBegin = @"(?i)<span(.*?)mso-element:\s*field-begin(.*?)(.*)";
                if (Regex.IsMatch(body, codeBegin, RegexOptions.Singleline))
                {
                    str = "<!--[if valretecClear]>";
                }
                else
                {
                    string codeEnd = @"<span[^>]+mso-element:\s*field-end[^>]+>";
                    Match mEnd = Regex.Match(body, codeEnd, RegexOptions.Singleline);
                    if (mEnd.Success)
                    {
                        str = @"<![endif]-->";
                    }
                }
                return str;
            }


            /// <summary>
            /// 获取临时页眉页脚表架构
            /// </summary>
            /// <returns></returns>
            public static DataTable GetHFSchema()
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("name", System.Type.GetType("System.String"));
                dt.Columns.Add("value", System.Type.GetType("System.String"));
                // name is the primary key, which is why GetHeaderFooter checks Contains before
                // adding a row.
                dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
                return dt;
            }
        }

        /// <summary>
        /// 保存HTML
        /// </summary>
        public class SaveHTML
        {

            /// <summary>
            /// Save assigns this before it rewrites any page, because dealLink runs as a
            /// MatchEvaluator and gets no parameters of its own, so it searches TocNames through
            /// this reference.
            /// </summary>
            public static DataTable _dtOutline;//is Public is for other Call

            /// <summary>
            /// 保存文件
            /// </summary>
            /// <param name="dtOutline"></param>
            /// <param name="com"></param>
            public static void Save(DataTable dtOutline, Command com)
            {
                _dtOutline = dtOutline;
                GC.Collect();
                // This must run before ClearTempTxt below, because it reads head.txt, which that
                // call deletes.
                HtmlTemplate ht = GetHtmlTemplate(dtOutline, com);  //获取单页面Html
                OptimizationPage(ht.Title, dtOutline, com);//优化各页面Html
                //切换章节
                DataTable dtSection = Word2HTML.Content.Section;
                // Content.Section is set only when GetOriginalOutline reaches the body end, so
                // this step depends on that run having finished.
                dtSection.TableName = "section";

                DataTable dtHF = new DataTable("header");
                string hfPath = Config.TempPath + "doc.files/header.htm";
                // Without a header file the header table stays empty.
                if (File.Exists(hfPath))
                {
                    dtHF = HeaderAndFooter.GetHeaderFooter(hfPath, com);//获取页眉页脚文本表->
                    dtHF.TableName = "header";
                }

                DataTable dtConfig = new DataTable("config");
                dtConfig.Columns.Add("Encoding", typeof(string));
                dtConfig.Columns.Add("Title", typeof(string));
                dtConfig.Columns.Add("Head", typeof(string));
                dtConfig.Columns.Add("Style", typeof(string));
                dtConfig.Columns.Add("BodyTag", typeof(string));
                DataRow r = dtConfig.NewRow();
                // WebName is the lower-case encoding name, such as "utf-8", and it reflects any
                // change made from a byte order mark.
                r[0] = Config.FileEncoding.WebName;
                r[1] = ht.Title;
                r[2] = ht.Head;
                r[3] = ht.Style;
                r[4] = Content.BodyTag;
                dtConfig.Rows.Add(r);

                dtOutline.TableName = "outline";

                //Clear
                File.Delete(Config.TempPath + "doc.htm");
                // Deletes head.txt and any other .txt files at the top level of the temp folder.
                ClearTempTxt(Config.TempPath);
                // Renaming must come before ClearImages. Otherwise ClearImages would delete the
                // .jp_, .pn_ and .gi_ files, because they are not on its list of extensions to
                // keep.
                FixedImages(Config.TempPath + @"\doc.files");//修正doc图片
                ClearImages(Config.TempPath + @"\doc.files");//清理doc图片垃圾图

                // The handler receives all four tables. If it cancels, no XML is written, but the
                // page files and image cleanup above have already been done.
                Command.CompletedEventArgs cea = new Command.CompletedEventArgs(dtConfig, dtSection, dtHF, dtOutline);
                com.OnCompleted(cea);

                if (!cea.Cancel)
                {
                    // WriteSchema stores the column types with the data, so the tables can be read
                    // back with their original types.
                    dtSection.WriteXml(Config.TempPath + "Section.xml", XmlWriteMode.WriteSchema);
                    dtHF.WriteXml(Config.TempPath + "Header.xml", XmlWriteMode.WriteSchema);
                    dtConfig.WriteXml(Config.TempPath + "Config.xml", XmlWriteMode.WriteSchema);
                    dtOutline.WriteXml(Config.TempPath + "Outline.xml", XmlWriteMode.WriteSchema);
                }
            }

            private static HtmlTemplate GetHtmlTemplate(DataTable dtOutline, Command com)
            {

                StreamReader sr = new StreamReader(Config.TempPath + "head.txt", Config.FileEncoding);
                string code = sr.ReadToEnd();
                sr.Close();

                // Same filtering contract as for headers: when cancelled, the handler's html is
                // used without Tools.FilterHTML.
                Command.FilterHtmlEventArgs a = new Command.FilterHtmlEventArgs(code, FilterHtmlType.Head);
                com.OnFilterHtml(a);
                if (!a.Cancel)
                    code = Tools.FilterHTML(a.Html);
                else
                    code = a.Html;

                HtmlTemplate htmlT = new HtmlTemplate();
                //获取标题
                string title = Tools.GetElement(ref code, "title", "{$Title}", true);

                //替换Content-Type和Generator为{$Code}和{$Generator}
                code = Regex.Replace(code, "<meta +http-equiv *= *Content-Type +content=\"text/html; charset *= *(?<text>[^>]+)\">", "<meta http-equiv=\"Content-Type\" content=\"text/html; charset={$Charset}\">");
                // These two Replace calls match only the unquoted forms http-equiv=Content-Type
                // and name=Generator; quoted attributes are left unchanged.
                code = Regex.Replace(code, "<meta +name *= *Generator +content *= *\"(?<text>[^>]+)\">", "<meta name=\"Generator\" content=\"{$Generator}\">");

                //获取样式
                string style = Tools.GetElementContents(ref code, "style", "{$Style}");

                //格式化HTML
                code = Regex.Replace(code, @"> *<", ">\r\n<");

                htmlT.Title = title;
                htmlT.Head = code;
                htmlT.Style = style;

                code = null;
                return htmlT;
            }

            /// <summary>
            /// 限制类
            /// </summary>
            class HtmlTemplate
            {
                /// <summary>
                /// All three fields start empty, so a head that has no title or style still
                /// produces empty strings rather than nulls.
                /// </summary>
                public string Title = "";
                public string Head = "";
                public string Style = "";
            }

            /// <summary>
            /// 优化页面
            /// </summary>
            /// <param name="dtOutline"></param>
            private static void OptimizationPage(string Title, DataTable dtOutline, Command com)
            {
                //是某一文档
                if (dtOutline.Rows.Count == 1)
                {
                    // When the outline has only one row, the cover, that row takes the document
                    // title and the page always counts as having content.
                    DataRow r1 = dtOutline.Rows[0];
                    r1["Text"] = Title;
                    r1["NOAndText"] = Title;
                    r1["ExistContent"] = true;

                }

                // First pass: anchor names are collected from every page before any link is
                // rewritten, so dealLink can resolve links to pages that come later. If the Anchor
                // handler cancels, that row's TocNames stays empty.
                foreach (DataRow r in dtOutline.Rows)
                {
                    StreamReader sr = new StreamReader(Config.TempPath + String.Format("{0}.html", r["OutlineID"]), Encoding.UTF8, true);
                    string code = sr.ReadToEnd();
                    sr.Close();

                    Command.AnchorEventArgs a = new Command.AnchorEventArgs(code, r);
                    com.OnAnchor(a);
                    if (!a.Cancel)
                        r["TocNames"] = GetAname(code);
                }

                // pageCount is taken before any row removal and is reported to both the begin and
                // end events.
                int pageCount = dtOutline.Rows.Count;

                com.OnPageBegin(new Command.PageBeginEventArgs(pageCount));

                DataRow removeRow = null;


                for (int i = 0; i < dtOutline.Rows.Count; i++)
                {
                    DataRow r = dtOutline.Rows[i];

                    StreamReader sr = new StreamReader(Config.TempPath + String.Format("{0}.html", r["OutlineID"]), Encoding.UTF8, true);
                    string code = sr.ReadToEnd();
                    sr.Close();

                    Command.PageingEventArgs a = new Command.PageingEventArgs(pageCount, code, r);
                    com.OnPageing(a);
                    // The handler's PageHtml replaces the page even when it cancels. A cancelled
                    // page is not saved again, and its Content and temp file are left as they are.
                    code = a.PageHtml;

                    if (!a.Cancel)
                    {
                        // Links are rewritten only after CrossReference, so dealLinks sees the
                        // anchors CrossReference produced. They resolve against the TocNames
                        // filled in the first pass.
                        if (a.CrossHyperlink)
                        {
                            code = Tools.CrossReference(code);
                            code = dealLinks(code);
                        }
                        if (a.ClearTableContents)
                        {
                            //清除目录
                            string rule = "<p *class *= *MsoToc[\\d]+.*>.*</p>";
                            // The line-by-line rebuild runs only when at least one MsoToc
                            // paragraph is found.
                            if (Regex.IsMatch(code, rule))//有目录
                            {

                                string[] lines = Regex.Split(code, "\\r\\n");

                                code = "";
                                List<string> li = new List<string>();

                                bool hasContents = false;

                                foreach (string line in lines)
                                {
                                    if (String.IsNullOrEmpty(line)) continue;
                                    // At the first table-of-contents line, the code looks back for
                                    // the last line with text, which is taken to be the contents
                                    // heading, and blanks it. If that line is a heading on a page
                                    // other than the cover, the whole page is marked for removal.
                                    if (!hasContents && Tools.IsToc(line))
                                    {
                                        int k = li.Count - 1;
                                        for (; k >= 0; k--)
                                        {
                                            string str = Tools.GetText(li[k]).Trim();
                                            if (!String.IsNullOrEmpty(str))
                                                break;
                                        }
                                        if (k >= 0)
                                        {
                                            if ((int)r["OutlineID"] > 1)//不删除封面
                                            {

                                                string strHx = Tools.AnalysisHX(li[k], Content.StyleClass);
                                                if (!String.IsNullOrEmpty(strHx))
                                                {
                                                    removeRow = r;
                                                }
                                            }
                                            li[k] = "";
                                        }

                                        hasContents = true;
                                    }
                                    li.Add(line);
                                }

                                StringBuilder sb = new StringBuilder();
                                foreach (string str in li) sb.AppendLine(str);
                                code = sb.ToString();
                                li = null;
                                sb = null;

                                // After the rebuild, every MsoToc and MsoTocHeading paragraph is
                                // removed. Without RegexOptions.Singleline the '.' does not cross
                                // line breaks, so each paragraph has to be on one line.
                                rule = "<p *class *= *MsoToc[\\d]+.*>.*</p>";
                                code = Regex.Replace(code, rule, "");

                                //清理无用章节标签
                                rule = "<p *class *= *MsoTocHeading.*>.*</p>";
                                code = Regex.Replace(code, rule, "");

                            }

                            // Word content controls whose DocPartType is "Table of Contents" are
                            // removed through ref, and the return value is not used.
                            Tools.GetHighElement(ref code, "w:Sdt", "", false, "DocPartType=\"Table of Contents\"");

                        }
                        if (a.FilterHTML)
                        {
                            Command.FilterHtmlEventArgs b = new Command.FilterHtmlEventArgs(code, FilterHtmlType.Body);
                            com.OnFilterHtml(b);
                            if (!b.Cancel)
                                code = Tools.FilterHTML(b.Html, a.High_quality_images, a.Original_image_size);
                            else
                                code = b.Html;
                        }

                        if (a.AnalysisEmptyContents)
                        {
                            // Everything after the first TitleEnd marker is joined and the markers
                            // are dropped, so a page that holds only its heading is checked with
                            // no body text. A page with no marker, such as the cover, is checked
                            // whole.
                            string[] lines = Regex.Split(code, mySplit.TitleEnd);
                            string tempStr = "";

                            if (lines.Length >= 2)
                            {
                                for (int j = 1; j < lines.Length; j++) tempStr += lines[j];
                            }
                            else
                                tempStr = code;

                            r["ExistContent"] = Tools.IsExistContent(tempStr);
                        }

                        // When neither Config.IsReg nor Config.CHM is set, pages with index 6, 8,
                        // 10 and so on keep only the text between the wrapped title markers and
                        // get a notice added. Pages 0 to 5 and odd indexes are not changed.
                        if (!Config.IsReg)
                            if (!Config.CHM)
                                if (i > 4 && i % 2 == 0)
                                {
                                    string str = "Trial Restrictions: This chapter has been screened, complete show, buy the official version.Official Website:http://www.vendor.example";
                                    // The notice is in the language that goes with the output
                                    // encoding: gb2312 and big5 each have their own text, and any
                                    // other encoding uses the English one.
                                    if (Config.FileEncoding == Encoding.GetEncoding("gb2312"))
                                        str = "试用版限制：本章内容已被屏蔽，完整显示请购买正式版。官方网：http://www.vendor.example";
                                    else if (Config.FileEncoding == Encoding.GetEncoding("big5"))
                                        str = "試用版限制：本章內容已被屏蔽，完整顯示請購買正式版。官方網：http://www.vendor.example";

                                    str = String.Format("<span style=\"color:blue !important;font:10pt 'Times New Roman' !important\">{0}</span><br />", str);
                                    //插入位置
                                    Match m = Regex.Match(code, mySplit.TitleStart_Wrap + "(?<titleContent>[\\s\\S]*)" + mySplit.TitleEnd_Wrap, RegexOptions.Singleline);
                                    if (m.Success)
                                        code = m.Groups["titleContent"].Value + str;
                                }


                        #region 保存
                        // Content is cleared so the outline XML does not duplicate the page; from
                        // here on the page text exists only in the file.
                        r["Content"] = "";
                        File.Delete(Config.TempPath + String.Format("{0}.html", (int)r["OutlineID"]));

                        // FileName was built from the OutlineID, so the file deleted above is the
                        // one written again here, now in its final form.
                        StreamWriter sw = new StreamWriter(Config.TempPath + (string)r["FileName"], false, Encoding.UTF8);
                        sw.Write(code);
                        sw.Close();
                        #endregion
                    }
                }
                // Removal waits until after the loop because removing a row during the indexed
                // loop would shift the rows that follow. Only the last marked row is removed.
                if (removeRow != null) dtOutline.Rows.Remove(removeRow);
                com.OnPageEnd(new Command.PageEndEventArgs(pageCount));

            }

            /// <summary>
            /// 获取Aname
            /// </summary>
            /// <param name="code"></param>
            private static string GetAname(string code)
            {
                string str = "";
                // The attribute value may or may not be quoted. Each name is wrapped in braces,
                // for example "{Sec1}{Sec12}", so that dealLink's Contains("{Sec1}") matches whole
                // names and not "Sec12".
                MatchCollection ms = Regex.Matches(code, "<a *(\\s|\\r\\n| ) *name *= *\"?(?<value>[^\">]+)\"? *>", RegexOptions.IgnoreCase);
                foreach (Match m in ms)
                    if (m.Success)
                        str += "{" + m.Groups["value"].Value.Trim() + "}";
                return str;
            }

            /// <summary>
            /// 处理链接
            /// </summary>
            /// <param name="code"></param>
            /// <returns></returns>
            private static string dealLinks(string code)
            {
                return Regex.Replace(code, "<a *(\\s|\\r\\n| ) *href *= *\"?\\#(?<value>[^\">]+)\"? *>",
                    new MatchEvaluator(dealLink), RegexOptions.IgnoreCase);
            }

            /// <summary>
            /// 处理链接
            /// </summary>
            /// <param name="m"></param>
            /// <returns></returns>
            private static string dealLink(Match m)
            {
                string str = "";
                if (m.Success)
                {
                    string lnk = "{" + m.Groups["value"].Value.Trim() + "}";
                    // Every row is checked and the last row whose TocNames holds the anchor wins.
                    // Example: href="#Sec2" with row 5 holding "{Sec2}" becomes <a
                    // href="5.html#Sec2">.
                    foreach (DataRow r in _dtOutline.Rows)
                    {
                        if (r["TocNames"].ToString().Contains(lnk))
                        {
                            str = String.Format("<a href=\"{0}\">", r["FileName"] + "#" + m.Groups["value"].Value.Trim());
                        }
                    }
                    // A link with no matching anchor loses its href and gets a title that names
                    // the missing target, so it no longer works as a link.
                    if (str == "")
                        str = String.Format("<a title=\"Not Found Page:{0}\">", "#" + m.Groups["value"].Value.Trim());
                }
                return str;
            }

            /// <summary>
            /// 清理页码
            /// </summary>
            /// <param name="code"></param>
            private static string ClearPageNumber(string code)
            {
                if (String.IsNullOrEmpty(code)) return null;
                string startCode = @"<span *(\s|\r\n| ) *class *= *MsoPageNumber *(\s|\r\n| ) *>";
                startCode = @"<span(\s|\r\n| )+class *= *MsoPageNumber *>";
                string endCode = @"</span>";
                // The same balanced-group method as GetHeaderFooter: the MsoPageNumber span is
                // removed with all the spans nested inside it. An empty or null input returns
                // null.
                code = Regex.Replace(code,
                   startCode + @"(?><span[^>]*>(?<n>)|</span>(?<-n>)|(?!<span[^>]*>|</span>).)*(?(n)(?!))" + endCode,
                   "", RegexOptions.Singleline);
                return code;

            }

            /// <summary>
            /// 清空目录所有的文件和文件夹
            /// </summary>
            /// <param name="path"></param>
            public static void EmptyDirectory(string path)
            {
                // Any exception ends the loop without an error, so some entries may be deleted and
                // others left.
                try
                {
                    DirectoryInfo dir = new DirectoryInfo(path);
                    FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
                    foreach (FileSystemInfo fi in fileinfo)
                    {
                        if (fi is DirectoryInfo)            //判断是否文件夹
                        {
                            Directory.Delete(fi.FullName, true);
                        }
                        else
                        {
                            File.Delete(fi.FullName);      //删除指定文件
                        }
                    }
                }
                catch { }
            }

            /// <summary>
            /// 清理Temp目录下面的txt
            /// </summary>
            /// <param name="path"></param>
            private static void ClearTempTxt(string path)
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                // GetFiles with a pattern searches only the top directory, so .txt files in
                // subfolders are kept.
                FileInfo[] files = dir.GetFiles("*.txt");
                foreach (FileInfo file in files)
                {
                    File.Delete(file.FullName);
                }
            }
            /// <summary>
            /// 修正htm中的图片
            /// </summary>
            /// <param name="path"></param>
            public static void FixedImages(string path)
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                FileInfo[] files = dir.GetFiles();
                foreach (FileInfo file in files)
                {
                    // The list string only filters; the switch decides. An extension that matches
                    // only part of the list, such as ".jp", falls through every case and the file
                    // is left alone.
                    if ("|.jp_|.pn_|.gi_|".Contains(file.Extension.ToLower()))
                    {
                        // Removes the trailing underscore and adds the real last letter:
                        // "image001.jp_" becomes "image001.jpg", and ".gi_" becomes ".gif".
                        string baseName = file.FullName.Substring(0, file.FullName.Length - 1);
                        switch (file.Extension.ToLower())
                        {
                            case ".jp_":
                                File.Move(file.FullName, baseName + "g");
                                break;
                            case ".pn_":
                                File.Move(file.FullName, baseName + "g");
                                break;
                            case ".gi_":
                                File.Move(file.FullName, baseName + "f");
                                break;
                        }
                    }
                }
            }

            /// <summary>
            /// 清理doc目录下面的垃圾图片
            /// </summary>
            /// <param name="path"></param>
            public static void ClearImages(string path)
            {
                DirectoryInfo dir = new DirectoryInfo(path);
                FileInfo[] files = dir.GetFiles();
                foreach (FileInfo file in files)
                {
                    // Every file whose extension is not on the list is deleted, including
                    // header.htm, which is why Save reads the header table before calling this.
                    if (!"|.jpg|.png|.gif|.bmp|.emz|.wmz|.emf|".Contains(file.Extension.ToLower()))
                        File.Delete(file.FullName);
                }
            }

            /// <summary>
            /// 创建文件
            /// </summary>
            /// <param name="code"></param>
            /// <param name="path"></param>
            /// <param name="encoding"></param>
            private static void CreateFile(string code, string path, Encoding encoding)
            {
                // WriteLine adds a line terminator after the code; this overload writes in the
                // given encoding, while the overload below uses Config.FileEncoding.
                StreamWriter sw = new StreamWriter(path, false, encoding);
                sw.WriteLine(code);
                sw.Close();
                sw.Dispose();
            }
            /// <summary>
            /// 创建文件
            /// </summary>
            /// <param name="code"></param>
            /// <param name="path"></param>
            private static void CreateFile(string code, string path)
            {
                StreamWriter sw = new StreamWriter(path, false, Config.FileEncoding);
                sw.WriteLine(code);
                sw.Close();
                sw.Dispose();
            }

        }
        #endregion


        /// <summary>
        /// MSWord
        /// </summary>
        public class MSWord
        {
            /// <summary>
            /// 
            /// </summary>
            /// <param name="openPath"></param>
            /// <param name="savePath"></param>
            /// <param name="saveFormat"></param>
            /// <param name="saveEncoding"></param>
            public static MsoEncoding ChangeDoc(ApplicationClass app, string openPath, string savePath, WdSaveFormat saveFormat, MsoEncoding saveEncoding)
            {
                object FileName = openPath;
                object ConfirmConversions = false;
                object Visible = true;
                object Missing = System.Reflection.Missing.Value; //缺少值

                object ReadOnly = false;

                MsoEncoding msoEncoding = MsoEncoding.msoEncodingWestern;

                MsoEncoding encodingDef = MsoEncoding.msoEncodingWestern;

                // The document is opened for writing with Visible true, and every other argument
                // is Missing, which leaves Word's defaults in place.
                Microsoft.Office.Interop.Word._Document doc = app.Documents.Open(ref FileName, ref ConfirmConversions, ref ReadOnly, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Visible, ref Missing, ref Missing, ref Missing, ref Missing);
                // The document is closed even when the encoding lookup or SaveAs fails, so it
                // does not stay open in Word.
                try
                {
                    //打开后必须激活doc,才可以设置Encoding
                    doc.Activate();
                    // The Hyperlink Base property is set to an empty string through late-bound COM
                    // calls. Any failure, such as a missing property, is ignored so that the save
                    // still happens.
                    try
                    {
                        object o1 = doc.BuiltInDocumentProperties;
                        Type t1 = o1.GetType();
                        string[] pNames = new string[] { "Hyperlink Base" };
                        for (int i = 0; i < pNames.Length; i++)
                        {
                            object o2 = t1.InvokeMember("Item",
                                System.Reflection.BindingFlags.GetProperty,
                                null, o1, new Object[] { pNames[i] });
                            Type t2 = o2.GetType();
                            t2.InvokeMember("Value",
                                System.Reflection.BindingFlags.SetProperty,
                                null, o2, new object[] { "" });
                        }
                    }
                    catch
                    {
                    }

                    Encoding enSaveEncoding = null;
                    Encoding enTextEncoding = null;
                    Encoding enWebEncoding = null;

                    // -1 means no encoding; any other value is used as a code page, which
                    // MsoEncoding values are.
                    if ((int)saveEncoding != -1)
                        enSaveEncoding = Encoding.GetEncoding((int)saveEncoding);

                    if ((int)doc.TextEncoding != -1)
                        enTextEncoding = Encoding.GetEncoding((int)doc.TextEncoding);

                    if ((int)doc.WebOptions.Encoding != -1)
                        enWebEncoding = Encoding.GetEncoding((int)doc.WebOptions.Encoding);

                    // An explicit saveEncoding is used first; otherwise a non-zero
                    // Config.MsoEncoding; otherwise the document's text and web encodings are
                    // compared, and the Western default is used when neither is known.
                    if (enSaveEncoding == null)
                    {
                        if (Config.MsoEncoding == 0)
                        {
                            if (enTextEncoding == null && enWebEncoding == null)
                                msoEncoding = encodingDef;
                            else
                            {
                                // When only one of the two encodings is known, that one is used.
                                if (enTextEncoding == null)
                                    msoEncoding = doc.WebOptions.Encoding;//web页面的编码

                                if (enWebEncoding == null)
                                    msoEncoding = doc.TextEncoding;//文档的编码

                                if (!(enTextEncoding == null || enWebEncoding == null))
                                {
                                    // Equal encodings give the text encoding. When both are
                                    // single-byte, the web encoding wins only if it is the Western
                                    // default; for example, text 1250 with web 1252 gives 1252.
                                    if (enTextEncoding == enWebEncoding)
                                        msoEncoding = doc.TextEncoding;
                                    else if (enTextEncoding.IsSingleByte && enWebEncoding.IsSingleByte)
                                    {
                                        if (enWebEncoding == Encoding.GetEncoding((int)encodingDef))
                                            msoEncoding = doc.WebOptions.Encoding;//web页面的编码
                                        else
                                            msoEncoding = doc.TextEncoding;
                                    }
                                    else
                                    {
                                        // With a mix of single-byte and multi-byte, the multi-byte
                                        // one wins: text GB2312 with web Western gives GB2312, and
                                        // text Western with web UTF-8 gives UTF-8. When both are
                                        // multi-byte, the text encoding is used.
                                        if (enTextEncoding.IsSingleByte)
                                            msoEncoding = doc.WebOptions.Encoding;
                                        else
                                            msoEncoding = doc.TextEncoding;
                                        if (!enTextEncoding.IsSingleByte && !enWebEncoding.IsSingleByte)
                                            msoEncoding = doc.TextEncoding;
                                    }
                                }
                            }
                        }
                        else
                            msoEncoding = (MsoEncoding)(Config.MsoEncoding);
                    }
                    else
                        msoEncoding = saveEncoding;

                    // The chosen encoding is set on the document's web options and is also passed
                    // to SaveAs as FileEncoding.
                    doc.WebOptions.Encoding = msoEncoding;

                    // The document takes the application's default web options, such as PNG use,
                    // VML, CSS and folder layout, so the export follows those settings.
                    DefaultWebOptions dwo = app.DefaultWebOptions();
                    if (dwo != null)
                    {

                        doc.WebOptions.TargetBrowser = dwo.TargetBrowser;
                        doc.WebOptions.AllowPNG = dwo.AllowPNG;

                        doc.WebOptions.OptimizeForBrowser = dwo.OptimizeForBrowser;
                        doc.WebOptions.RelyOnVML = dwo.RelyOnVML;
                        doc.WebOptions.RelyOnCSS = dwo.RelyOnCSS;
                        doc.WebOptions.OrganizeInFolder = dwo.OrganizeInFolder;
                        doc.WebOptions.UseLongFileNames = dwo.UseLongFileNames;
                        doc.WebOptions.ScreenSize = dwo.ScreenSize;
                        doc.WebOptions.PixelsPerInch = dwo.PixelsPerInch;

                    }


                    DocumentSaveAs(doc, savePath, saveFormat, msoEncoding);
                }
                finally
                {
                    doc.Close(ref Missing, ref Missing, ref Missing);
                }

                // The caller receives the encoding that was actually used; it can differ from
                // saveEncoding when that was -1.
                return msoEncoding;
            }


            /// <summary>  
            /// 转化文档。  
            /// </summary>  
            private static void DocumentSaveAs(Microsoft.Office.Interop.Word._Document doc, string SavePath, WdSaveFormat SaveFormat, MsoEncoding SaveEncoding)
            {
                object FileName = SavePath; //另存为的文档名(包含文件路径)  
                object FileFormat = SaveFormat;
                object LockComments = false;
                object AddToRecentFiles = true;
                object ReadOnlyRecommended = false;
                object EmbedTrueTypeFonts = false;
                object SaveNativePictureFormat = false;
                object SaveFormsData = false;
                object SaveAsAOCELetter = false;
                object FileEncoding = SaveEncoding;
                object InsertLineBreaks = false;
                object AllowSubstitutions = false;
                object LineEnding = WdLineEndingType.wdCRLF;
                object AddBiDiMarks = false;

                object Missing = System.Reflection.Missing.Value;
                // SaveAs takes its arguments by position: Missing fills the Password and
                // WritePassword slots. The file is written with CRLF line endings and is added to
                // Word's recent files.
                doc.SaveAs(ref FileName, ref FileFormat, ref LockComments, ref Missing,
                    ref AddToRecentFiles, ref Missing, ref ReadOnlyRecommended, ref EmbedTrueTypeFonts,
                    ref SaveNativePictureFormat, ref SaveFormsData, ref SaveAsAOCELetter, ref FileEncoding,
                    ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding, ref AddBiDiMarks);

            }
        }



        /// <summary>
        /// A thin wrapper over a string-to-int dictionary that maps selectors to outline levels.
        /// Keys are case-sensitive, and outlineStyle stores them in lower case.
        /// </summary>
        public class StyleItemCollection
        {
            private Dictionary<string, int> items = new Dictionary<string, int>();

            public int this[string name]
            {
                // Looking up a name that is not present throws KeyNotFoundException, so call
                // Contains first.
                get { return items[name]; }

            }

            public void Add(string key, int value)
            {
                // Adding a key that already exists throws, which is why outlineStyle checks
                // Contains before it adds.
                items.Add(key, value);
            }

            public bool Contains(string name)
            {
                return items.ContainsKey(name);
            }

            public int Count
            {
                get { return items.Count; }
            }

        }
        /// <summary>
        /// Holds the outline-level map built by outlineStyle. Items is created in the constructor
        /// and stays the same object for the life of the instance.
        /// </summary>
        public class StyleClass
        {
            private StyleItemCollection items = null;

            public StyleClass()
            {
                items = new StyleItemCollection();
            }
            public StyleItemCollection Items
            {
                get { return items; }
            }

        }
    }
}
