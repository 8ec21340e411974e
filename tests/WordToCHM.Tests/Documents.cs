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
            return Docx(folder, name,
                "<p>Cover of the " + name + ".</p>" +
                "<h1>" + prefix + "Introduction</h1><p>Intro text, see <a href=\"#details\">the details</a>.</p>" +
                "<p><img src=\"data:image/png;base64," + Picture() + "\" width=\"40\" height=\"20\"></p>" +
                "<h2>" + prefix + "Getting Started</h2><p>Start text.</p>" +
                "<h3><a name=\"details\"></a>" + prefix + "Details</h3><p>Details text.</p>" +
                "<h1>" + prefix + "Reference</h1><p>Reference text.</p>");
        }

        public static string Docx(string folder, string name, string body)
        {
            string html = Path.Combine(folder, name + ".html");
            File.WriteAllText(html, "<html><head><meta charset=\"utf-8\"><title>" + name + "</title></head><body>" + body + "</body></html>");
            ProcessStartInfo psi = new ProcessStartInfo("soffice", string.Format(
                "--headless -env:UserInstallation=file:///tmp/w2c-test-profile --convert-to docx:\"MS Word 2007 XML\" --outdir \"{0}\" \"{1}\"", folder, html));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
            }
            File.Delete(html);
            return Path.Combine(folder, name + ".docx");
        }

        private static string Picture()
        {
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
            Directory.CreateDirectory(Path.Combine(folder, "web.files"));
            File.WriteAllText(Path.Combine(folder, "web.files", "header.htm"),
                "<html><head><meta http-equiv=Content-Type content=\"text/html; charset=utf-8\"></head><body lang=EN-US>\r\n" +
                "<div style='mso-element:header' id=h1>\r\n<p class=MsoHeader>Guide header text</p>\r\n</div>\r\n" +
                "<div style='mso-element:footer' id=f1>\r\n<p class=MsoFooter>Guide footer text</p>\r\n</div>\r\n</body></html>", Encoding.UTF8);
            string page = Path.Combine(folder, "web.htm");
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
