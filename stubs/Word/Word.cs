// STAND-IN for Microsoft Word's automation API (Microsoft.Office.Interop.Word and
// Microsoft.Office.Core). Word is a host program these machines lack, so this assembly holds only
// the members that WelbeVan's Command.Start.cs and Word2HTML.cs call. Opening a document and saving it
// as a web page is handed to LibreOffice (soffice --headless --convert-to html); the result is
// given the shape of Word's web pages that Word2HTML reads: the body inside
// <div class=WordSection1>, pictures in the doc.files folder beside doc.htm, the chosen encoding,
// the list numbers of headings inside <![if !supportLists]>...<![endif]> (LibreOffice's XHTML
// export tells which numbers those are), and the page header and footer in doc.files/header.htm,
// named by the @page rule of WordSection1.
// A document that already is a Word web page (.htm/.html with its .files folder) is saved through.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoEncoding
    {
        msoEncodingWestern = 1252
    }

    public enum MsoTargetBrowser
    {
        msoTargetBrowserIE6 = 4
    }

    public enum MsoScreenSize
    {
        msoScreenSize800x600 = 1
    }
}

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatHTML = 8
    }

    public enum WdLineEndingType
    {
        wdCRLF = 0
    }

    public interface _Application
    {
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class ApplicationClass : _Application
    {
        private DefaultWebOptions defaultWebOptions = new DefaultWebOptions();

        public ApplicationClass()
        {
            Documents = new Documents();
        }

        public _Application Application
        {
            get { return this; }
        }

        public Documents Documents { get; private set; }

        public DefaultWebOptions DefaultWebOptions()
        {
            return defaultWebOptions;
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }

    public class DefaultWebOptions
    {
        public MsoTargetBrowser TargetBrowser { get; set; }
        public bool AllowPNG { get; set; }
        public bool OptimizeForBrowser { get; set; }
        public bool RelyOnVML { get; set; }
        public bool RelyOnCSS { get; set; }
        public bool SaveNewWebPagesAsWebArchives { get; set; }
        public bool OrganizeInFolder { get; set; }
        public bool UseLongFileNames { get; set; }
        public bool UpdateLinksOnSave { get; set; }
        public MsoScreenSize ScreenSize { get; set; }
        public int PixelsPerInch { get; set; }
        public bool AlwaysSaveInDefaultEncoding { get; set; }
    }

    public class WebOptions : DefaultWebOptions
    {
        public MsoEncoding Encoding { get; set; } = (MsoEncoding)(-1);
    }

    public class Documents
    {
        public _Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            string path = ((string)FileName).Replace('\\', '/');
            if (!File.Exists(path))
                throw new FileNotFoundException("The document could not be found: " + path);
            return new Document(path);
        }
    }

    public interface _Document
    {
        object BuiltInDocumentProperties { get; }
        MsoEncoding TextEncoding { get; }
        WebOptions WebOptions { get; }
        void Activate();
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    /// <summary>
    /// An open document. A Word web page is read in its own charset; any other document is turned
    /// into HTML by LibreOffice when it is saved.
    /// </summary>
    public class Document : _Document
    {
        private static readonly Regex charsetRule = new Regex(@"charset\s*=\s*[""']?(?<cs>[\w\-]+)", RegexOptions.IgnoreCase);
        private readonly string path;
        private readonly bool webPage;
        private readonly Encoding encoding = new UTF8Encoding(false);

        public Document(string path)
        {
            this.path = path;
            string ext = Path.GetExtension(path).ToLower();
            webPage = ext == ".htm" || ext == ".html";
            if (webPage)
            {
                Match m = charsetRule.Match(File.ReadAllText(path, Encoding.ASCII));
                if (m.Success)
                    encoding = Encoding.GetEncoding(m.Groups["cs"].Value);
            }
            WebOptions = new WebOptions();
        }

        public object BuiltInDocumentProperties { get; } = new System.Collections.Generic.Dictionary<string, object>();

        public MsoEncoding TextEncoding
        {
            get { return (MsoEncoding)encoding.CodePage; }
        }

        public WebOptions WebOptions { get; private set; }

        public void Activate()
        {
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            string target = ((string)FileName).Replace('\\', '/');
            string targetDir = Path.GetDirectoryName(target);
            string filesDir = Path.Combine(targetDir, Path.GetFileNameWithoutExtension(target) + ".files");
            Encoding saveEncoding = System.Text.Encoding.GetEncoding((int)Encoding);
            Directory.CreateDirectory(filesDir);
            string html;
            if (webPage)
            {
                html = File.ReadAllText(path, encoding);
                string name = Path.GetFileNameWithoutExtension(path);
                foreach (string folder in new[] { name + ".files", name + "_files" })
                {
                    string source = Path.Combine(Path.GetDirectoryName(path), folder);
                    if (!Directory.Exists(source))
                        continue;
                    foreach (string file in Directory.GetFiles(source))
                        File.Copy(file, Path.Combine(filesDir, Path.GetFileName(file)), true);
                    html = html.Replace(folder + "/", Path.GetFileName(filesDir) + "/");
                }
            }
            else
            {
                html = Convert(filesDir, saveEncoding);
            }
            html = charsetRule.Replace(html, "charset=" + saveEncoding.WebName, 1);
            File.WriteAllText(target, html, saveEncoding);
        }

        /// <summary>
        /// Runs LibreOffice on the document and shapes its HTML as Word's web pages are.
        /// </summary>
        private string Convert(string filesDir, Encoding encoding)
        {
            string work = Path.Combine(Path.GetTempPath(), "wordstub-" + Guid.NewGuid().ToString("N"));
            string numbers = Path.Combine(work, "numbers");
            Directory.CreateDirectory(numbers);
            try
            {
                string result = Export(work, work, "html", ".html");
                if (!File.Exists(result))
                    throw new IOException("Word could not open the document: " + path);
                string html = File.ReadAllText(result, System.Text.Encoding.UTF8);
                string folder = Path.GetFileName(filesDir);
                foreach (string file in Directory.GetFiles(work))
                {
                    if (file == result)
                        continue;
                    string name = Path.GetFileName(file);
                    File.Copy(file, Path.Combine(filesDir, name), true);
                    html = html.Replace("src=\"" + name + "\"", "src=\"" + folder + "/" + name + "\"");
                }
                html = Regex.Replace(html, @"<meta http-equiv=""content-type"" content=""text/html; charset=[^""]*""\s*/?>",
                    "<meta http-equiv=Content-Type content=\"text/html; charset=utf-8\">", RegexOptions.IgnoreCase);
                html = Regex.Replace(html, @"<meta name=""generator"" content=""([^""]*)""\s*/?>",
                    "<meta name=Generator content=\"$1\">", RegexOptions.IgnoreCase);
                string xhtml = Export(work, numbers, "xhtml:XHTML Writer File:UTF8", ".xhtml");
                if (File.Exists(xhtml))
                    html = MarkListNumbers(html, File.ReadAllText(xhtml, System.Text.Encoding.UTF8));
                html = MoveHeaderAndFooter(html, filesDir, encoding);
                html = Regex.Replace(html, @"(<body[^>]*>)", "$1\r\n<div class=WordSection1>\r\n", RegexOptions.IgnoreCase);
                return html.Replace("</body>", "</div>\r\n</body>");
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        /// <summary>
        /// Runs LibreOffice's export to format into folder and returns the file it is to write.
        /// </summary>
        private string Export(string work, string folder, string format, string extension)
        {
            ProcessStartInfo psi = new ProcessStartInfo("soffice",
                string.Format("--headless -env:UserInstallation=file://{0}/profile --convert-to \"{1}\" --outdir \"{2}\" \"{3}\"", work, format, folder, path));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
            }
            return Path.Combine(folder, Path.GetFileNameWithoutExtension(path) + extension);
        }

        /// <summary>
        /// The HTML export writes a heading's list number as the heading's first text; the XHTML
        /// export keeps it apart, in a span at the heading's start. Each heading whose text is such
        /// a number and then the XHTML heading's text gets the number inside Word's marker; a
        /// heading whose own text begins with digits keeps them.
        /// </summary>
        private static string MarkListNumbers(string html, string xhtml)
        {
            List<string[]> numbered = new List<string[]>();
            foreach (Match m in Regex.Matches(xhtml, @"<h[1-6][^>]*>(?:<a [^>]*>)?<span[^>]*>([^<]+)</span>([\s\S]*?)</h[1-6]>"))
                numbered.Add(new[] { m.Groups[1].Value.Trim(), m.Groups[2].Value });
            int next = 0;
            return Regex.Replace(html, @"(<h[1-6][^>]*>)([\s\S]*?</h[1-6]>)", h =>
            {
                for (int i = next; i < numbered.Count; i++)
                {
                    if (Text(h.Groups[2].Value) != Text(numbered[i][0] + numbered[i][1]))
                        continue;
                    next = i + 1;
                    return h.Groups[1].Value + new Regex("^((?:\\s|<[^>]+>)*)" + Regex.Escape(numbered[i][0]) + "\\s*").Replace(h.Groups[2].Value,
                        "$1<![if !supportLists]>" + numbered[i][0] + "&nbsp;<![endif]>", 1);
                }
                return h.Value;
            }, RegexOptions.IgnoreCase);
        }

        private static string Text(string html)
        {
            return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", "")), @"\s+", "");
        }

        /// <summary>
        /// LibreOffice writes the page header and footer into the body as <div title="header"> and
        /// <div title="footer">; Word writes them to doc.files/header.htm as the divs h1 and f1 that
        /// the @page rule of WordSection1 names.
        /// </summary>
        private static string MoveHeaderAndFooter(string html, string filesDir, Encoding encoding)
        {
            StringBuilder divs = new StringBuilder();
            StringBuilder rule = new StringBuilder();
            foreach (string part in new[] { "header", "footer" })
            {
                Match m = Regex.Match(html, "<div title=\"" + part + "\">((?><div[^>]*>(?<n>)|</div>(?<-n>)|(?!<div[^>]*>|</div>).)*(?(n)(?!)))</div>", RegexOptions.Singleline);
                if (!m.Success)
                    continue;
                html = html.Remove(m.Index, m.Length);
                string id = part.Substring(0, 1) + "1";
                divs.AppendFormat("<div style='mso-element:{0}' id={1}>\r\n{2}\r\n</div>\r\n", part, id, m.Groups[1].Value);
                rule.AppendFormat(" mso-{0}:url(\"{1}/header.htm\") {2};", part, Path.GetFileName(filesDir), id);
            }
            if (divs.Length == 0)
                return html;
            File.WriteAllText(Path.Combine(filesDir, "header.htm"), "<html><head><meta http-equiv=Content-Type content=\"text/html; charset="
                + encoding.WebName + "\"></head><body>\r\n" + divs + "</body></html>\r\n", encoding);
            return new Regex("</style>", RegexOptions.IgnoreCase).Replace(html, "@page WordSection1 {" + rule + " }\r\n</style>", 1);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }
}
