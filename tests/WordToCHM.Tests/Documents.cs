/*
 * Builds the input documents for the tests, each in a fresh temporary folder. Guide and Numbered
 * write an HTML page or a flat ODF text and have LibreOffice turn it into a .docx beside it, then
 * delete the source. WebPage instead writes an .htm and its .files folder by hand in the layout of
 * a Word web page. Because its extension is .htm, the Word document class reads it in its own
 * charset and copies it through rather than converting it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace WordToCHM.Tests
{
    /// <summary>
    /// Documents made for the tests: .docx files written by LibreOffice from HTML, and a web page
    /// in the form Word saves them (doc.htm with its .files folder and header file).
    /// </summary>
    public static class Documents
    {
        /// <summary>
        /// The folder name is w2c-test- plus the first eight hex digits of a new GUID, so each test
        /// works on its own files.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "w2c-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A cover paragraph, Heading 1 / 2 / 3, a picture and an internal link to the Heading 3.
        /// </summary>
        public static string Guide(string folder, string name = "guide", string prefix = "")
        {
            // The details anchor on the Heading 3 is the target of the Introduction's link, which
            // the merge test expects to point at the Details page; prefix goes before every
            // heading's text.
            return Docx(folder, name,
                "<p>Cover of the " + name + ".</p>" +
                "<h1>" + prefix + "Introduction</h1><p>Intro text, see <a href=\"#details\">the details</a>.</p>" +
                "<p><img src=\"data:image/png;base64," + Picture() + "\" width=\"40\" height=\"20\"></p>" +
                "<h2>" + prefix + "Getting Started</h2><p>Start text.</p>" +
                "<h3><a name=\"details\"></a>" + prefix + "Details</h3><p>Details text.</p>" +
                "<h1>" + prefix + "Reference</h1><p>Reference text.</p>");
        }

        /// <summary>
        /// The page is written as folder/name.html with a UTF-8 meta tag and the name as title, so
        /// the result is folder/name.docx.
        /// </summary>
        public static string Docx(string folder, string name, string body)
        {
            return Docx(Path.Combine(folder, name + ".html"), "<html><head><meta charset=\"utf-8\"><title>" + name + "</title></head><body>" + body + "</body></html>");
        }

        /// <summary>
        /// Heading 1 and Heading 2 numbered by their styles (1. Introduction, 1.1 Purpose,
        /// 1.2 2024 Plans, 2. Usage), a Heading 2 left out of the numbering (3 Steps), a page header
        /// and footer.
        /// </summary>
        public static string Numbered(string folder)
        {
            // Outline level {0} numbers in arabic digits, shows {0} levels and appends {1}: level
            // 1 reads "1." and level 2 reads "1.1" with no suffix.
            string level = "<text:outline-level-style text:level=\"{0}\" style:num-format=\"1\" style:num-suffix=\"{1}\" text:display-levels=\"{0}\"/>";
            // Each heading of level {0}, with extra attributes {1} and text {2}, is followed by a
            // body paragraph "{2} text", so no heading is left without content.
            string h = "<text:h text:style-name=\"Heading_20_{0}\" text:outline-level=\"{0}\"{1}>{2}</text:h><text:p>{2} text</text:p>";
            // "2024 Plans" begins with digits of its own that must stay beside its list number,
            // and text:is-list-header keeps "3 Steps" out of the numbering while its text still
            // starts with a digit.
            return Docx(Path.Combine(folder, "numbered.fodt"),
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\" xmlns:style=\"urn:oasis:names:tc:opendocument:xmlns:style:1.0\" " +
                "xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\" office:version=\"1.2\" office:mimetype=\"application/vnd.oasis.opendocument.text\"><office:styles>" +
                "<style:style style:name=\"Heading_20_1\" style:display-name=\"Heading 1\" style:family=\"paragraph\" style:default-outline-level=\"1\"/>" +
                "<style:style style:name=\"Heading_20_2\" style:display-name=\"Heading 2\" style:family=\"paragraph\" style:default-outline-level=\"2\"/>" +
                "<text:outline-style style:name=\"Outline\">" + string.Format(level, 1, ".") + string.Format(level, 2, "") + "</text:outline-style></office:styles>" +
                "<office:master-styles><style:master-page style:name=\"Standard\"><style:header><text:p>Guide header text</text:p></style:header>" +
                "<style:footer><text:p>Guide footer text</text:p></style:footer></style:master-page></office:master-styles><office:body><office:text><text:p>Cover page</text:p>" +
                string.Format(h, 1, "", "Introduction") + string.Format(h, 2, "", "Purpose") + string.Format(h, 2, "", "2024 Plans") +
                string.Format(h, 2, " text:is-list-header=\"true\"", "3 Steps") + string.Format(h, 1, "", "Usage") + "</office:text></office:body></office:document>");
        }

        /// <summary>
        /// The document LibreOffice makes of source (HTML or a flat ODF text) with content.
        /// </summary>
        private static string Docx(string source, string content)
        {
            string folder = Path.GetDirectoryName(source);
            File.WriteAllText(source, content);
            // soffice gets its own profile folder through -env:UserInstallation, and both
            // redirected streams are read to their ends before waiting for the process to exit.
            ProcessStartInfo psi = new ProcessStartInfo("soffice", string.Format(
                "--headless -env:UserInstallation=file:///tmp/w2c-test-profile --convert-to docx:\"MS Word 2007 XML\" --outdir \"{0}\" \"{1}\"", folder, source));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
            }
            // Removing the source leaves the .docx as the only file made here, which the batch
            // merge test counts on when it expects exactly three .docx names in its list.
            File.Delete(source);
            return Path.ChangeExtension(source, ".docx");
        }

        private static string Picture()
        {
            // An 8 by 4 picture filled red and encoded as base64 PNG, for the data URI in Guide,
            // which displays it at 40 by 20.
            using (Bitmap b = new Bitmap(8, 4))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Red);
                b.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// A Word web page: numbered headings (a class with mso-outline-level among them), a heading
        /// with no content, and a header and footer in web.files/header.htm.
        /// </summary>
        public static string WebPage(string folder)
        {
            // The header file holds the divs h1 and f1 that the page's @page WordSection1 rule
            // points to.
            Directory.CreateDirectory(Path.Combine(folder, "web.files"));
            File.WriteAllText(Path.Combine(folder, "web.files", "header.htm"),
                "<html><head><meta http-equiv=Content-Type content=\"text/html; charset=utf-8\"></head><body lang=EN-US>\r\n" +
                "<div style='mso-element:header' id=h1>\r\n<p class=MsoHeader>Guide header text</p>\r\n</div>\r\n" +
                "<div style='mso-element:footer' id=f1>\r\n<p class=MsoFooter>Guide footer text</p>\r\n</div>\r\n</body></html>", Encoding.UTF8);
            string page = Path.Combine(folder, "web.htm");
            // Pages come out in document order with the cover first, so Overview, Setup, Empty
            // Chapter and Usage become 2.html to 5.html; Empty Chapter is followed directly by the
            // next h1.
            File.WriteAllText(page,
                "<html xmlns:o=\"urn:schemas-microsoft-com:office:office\">\r\n<head>\r\n" +
                "<meta http-equiv=Content-Type content=\"text/html; charset=utf-8\">\r\n<meta name=Generator content=\"Microsoft Word 15\">\r\n" +
                "<title>Web Guide</title>\r\n<!--[if gte mso 9]><xml><o:DocumentProperties></o:DocumentProperties></xml><![endif]-->\r\n" +
                "<style>\r\n<!--\r\np.MsoNormal {margin:0cm;}\r\nh1 {mso-outline-level:1;}\r\np.MyTitle {mso-outline-level:2;}\r\n" +
                "@page WordSection1 {size:595.3pt 841.9pt; mso-header:url(\"web.files/header.htm\") h1; mso-footer:url(\"web.files/header.htm\") f1;}\r\n" +
                "div.WordSection1 {page:WordSection1;}\r\n-->\r\n</style>\r\n</head>\r\n" +
                "<body lang=EN-US style='tab-interval:21.0pt'>\r\n<div class=WordSection1>\r\n" +
                "<p class=MsoNormal>Cover of the web guide<o:p></o:p></p>\r\n" +
                "<h1><![if !supportLists]><span>1.<span>&nbsp;</span></span><![endif]>Overview</h1>\r\n" +
                "<p class=MsoNormal>Overview text.</p>\r\n" +
                "<p class=MyTitle><![if !supportLists]><span>1.1<span>&nbsp;</span></span><![endif]>Setup</p>\r\n" +
                "<p class=MsoNormal>Setup text.</p>\r\n" +
                "<h1><![if !supportLists]><span>2.<span>&nbsp;</span></span><![endif]>Empty Chapter</h1>\r\n" +
                "<h1><![if !supportLists]><span>3.<span>&nbsp;</span></span><![endif]>Usage</h1>\r\n" +
                "<p class=MsoNormal>Usage text.</p>\r\n</div>\r\n</body>\r\n</html>\r\n", Encoding.UTF8);
            return page;
        }
    }
}
