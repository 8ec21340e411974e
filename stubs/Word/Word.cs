// STAND-IN for Microsoft Word's automation API (Microsoft.Office.Interop.Word and
// Microsoft.Office.Core). Word is a host program these machines lack, so this assembly holds only
// the members that WelbeVan's Command.2.cs and Word2HTML.cs call. Opening a document and saving it
// as a web page is handed to LibreOffice (soffice --headless --convert-to html); the result is
// given the shape of Word's web pages that Word2HTML reads: the body inside
// <div class=WordSection1>, pictures in the doc.files folder beside doc.htm, the chosen encoding.
// A document that already is a Word web page (.htm/.html with its .files folder) is saved through.
using System;
using System.Diagnostics;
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
                html = Convert(filesDir);
            }
            html = charsetRule.Replace(html, "charset=" + saveEncoding.WebName, 1);
            File.WriteAllText(target, html, saveEncoding);
        }

        /// <summary>
        /// Runs LibreOffice on the document and shapes its HTML as Word's web pages are.
        /// </summary>
        private string Convert(string filesDir)
        {
            string work = Path.Combine(Path.GetTempPath(), "wordstub-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("soffice",
                    string.Format("--headless -env:UserInstallation=file://{0}/profile --convert-to html --outdir \"{0}\" \"{1}\"", work, path));
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    p.StandardOutput.ReadToEnd();
                    p.StandardError.ReadToEnd();
                    p.WaitForExit();
                }
                string result = Path.Combine(work, Path.GetFileNameWithoutExtension(path) + ".html");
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
                html = Regex.Replace(html, @"(<body[^>]*>)", "$1\r\n<div class=WordSection1>\r\n", RegexOptions.IgnoreCase);
                return html.Replace("</body>", "</div>\r\n</body>");
            }
            finally
            {
                Directory.Delete(work, true);
            }
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
        }
    }
}
