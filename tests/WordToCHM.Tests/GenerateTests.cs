/*
 * Runs HTML2CHM.Start on made documents, with the static Config set as the main window would set
 * it, and checks the CHM, its kept project folder, the outline list source and the web folder; two
 * tests go through the main window instead. Config is process-wide, so every run begins with
 * Defaults and then changes only the options under test, and the Program collection keeps these
 * classes from running in parallel under xUnit. Generate turns the Completed event into a return
 * value, and Project and Tree read the <name>_project folder that SaveProjectFiles keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace WordToCHM.Tests
{
    /// <summary>
    /// HTML2CHM.Start with Config filled as the main window fills it.
    /// </summary>
    [Collection("Program")]
    public class GenerateTests
    {
        /// <summary>
        /// The main window's default options, the project files kept beside the CHM.
        /// </summary>
        internal static void Defaults(string doc)
        {
            Config.Language = Language.en;
            Rs.Initialize();
            Config.GenerateType = GenerateType.CHM;
            Config.CHMOptions.Title = Path.GetFileNameWithoutExtension(doc);
            // Language 0 is the Auto row at the top of HTML2CHM.GetLangs, so the LCID follows the
            // document's charset, as the gb2312, Thai and Baltic runs check.
            Config.CHMOptions.Language = 0;
            Config.CHMOptions.FullTextSearch = true;
            Config.CHMOptions.Bookmarks = false;
            // Project and Tree read from the <name>_project folder, so project files are always
            // kept here.
            Config.CHMOptions.SaveProjectFiles = true;
            Config.CHMOptions.OutlineList = OutlineList.None;
            // Both targets sit beside the document: guide.docx gives guide.chm and the web folder
            // guide.web.
            Config.CHMOptions.Target = Path.ChangeExtension(doc, ".chm");
            Config.WebOptions.Title = Config.CHMOptions.Title;
            Config.WebOptions.DefaultPage = "default.html";
            Config.WebOptions.DefaultEncoding = "utf-8";
            Config.WebOptions.Target = Path.ChangeExtension(doc, ".web");
            Config.WordOptions.MsoEncoding = 0;
            Config.WordOptions.Hide_no_content_outline = false;
            Config.WordOptions.Clear_Table_of_Contents = true;
            Config.WordOptions.Cross_Reference_to_Hyperlink = true;
            Config.WordOptions.High_quality_images = true;
            Config.WordOptions.Original_image_size = false;
            Config.WordOptions.AttachmentPath = "";
            Config.Template = "default";
            Config.ShowNumber = true;
            Config.endShowFile = false;
            Config.ShowCover = true;
            Config.ShowHearder = false;
            Config.ShowFooter = false;
            Config.CoverName = "Cover";
            Config.LayerCount = 0;
            Config.ShowNavigationButtons = true;
            Config.ShowRelatedTopics = false;
            Config.RelatedTopicsName = "Related Topics";
            Config.Copyright = "";
            Config.UI = false;
        }

        internal static string Generate(string doc, List<string> messages = null)
        {
            // Start is expected to raise Completed before it returns; target stays null if it
            // never does and is empty when the document cannot be opened.
            string target = null;
            HTML2CHM h2c = new HTML2CHM();
            if (messages != null) h2c.Loading += (s, e) => messages.Add(e.Msg);
            h2c.Completed += (s, e) => target = e.Target;
            h2c.Start(doc);
            return target;
        }

        internal static string Project(string chm, string file)
        {
            string name = Path.GetFileNameWithoutExtension(chm);
            return File.ReadAllText(Path.Combine(Path.GetDirectoryName(chm), name + "_project", file));
        }

        /// <summary>
        /// The contents tree of a kept .hhc: each entry's depth and name, in order.
        /// </summary>
        internal static List<string> Tree(string chm)
        {
            // depth starts at -1 so the outermost <UL> brings it to 0; each Name param becomes
            // "depth name", e.g. <UL> Cover <UL> Getting Started gives "0 Cover" then "1 Getting
            // Started", with entities decoded.
            List<string> tree = new List<string>();
            int depth = -1;
            foreach (Match m in Regex.Matches(Project(chm, Path.GetFileNameWithoutExtension(chm) + ".hhc"), "<UL>|</UL>|<param name=\"Name\" value=\"([^\"]*)\">"))
            {
                if (m.Value == "<UL>") depth++;
                else if (m.Value == "</UL>") depth--;
                else tree.Add(depth + " " + System.Net.WebUtility.HtmlDecode(m.Groups[1].Value));
            }
            return tree;
        }

        [Fact]
        public void DocxBecomesACompiledHelpFileBesideIt()
        {
            string doc = Documents.Guide(Documents.NewFolder());
            Defaults(doc);
            string chm = Generate(doc);
            Assert.Equal(Path.ChangeExtension(doc, ".chm"), chm);
            // A compiled help file begins with the ITSF signature, read here from its first four
            // bytes.
            byte[] head = new byte[4];
            using (FileStream fs = File.OpenRead(chm)) fs.Read(head, 0, 4);
            Assert.Equal("ITSF", Encoding.ASCII.GetString(head));
            Assert.Equal(new[] { "0 Cover", "0 Introduction", "1 Getting Started", "2 Details", "0 Reference" }, Tree(chm));
            // The cover is 1.html, so 2.html is the first heading, Introduction.
            string page = Project(chm, "2.html");
            Assert.Contains("Intro text", page);
            Assert.Contains("<title>Introduction</title>", page);
            Match img = Regex.Match(page, "src=\"(doc.files/[^\"]+)\"");
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(chm), "guide_project", img.Groups[1].Value)));
            Assert.Contains("Full-text search=Yes", Project(chm, "guide.hhp"));
        }

        [Fact]
        public void EachPreferenceChangesThePagesOrTheTree()
        {
            string doc = Documents.WebPage(Documents.NewFolder());
            Defaults(doc);
            // Numbers, cover and navigation are off, empty headings are hidden and LayerCount is
            // 1, so Setup (level 2) and Empty Chapter (no content) drop out, leaving Overview and
            // Usage.
            Config.ShowNumber = false;
            Config.ShowCover = false;
            Config.ShowNavigationButtons = false;
            Config.WordOptions.Hide_no_content_outline = true;
            Config.LayerCount = 1;
            string chm = Generate(doc);
            Assert.Equal(new[] { "0 Overview", "0 Usage" }, Tree(chm));
            string page = Project(chm, "2.html");
            // Tags are stripped so the list number is looked for only in the page's text.
            Assert.DoesNotContain("1.", Regex.Replace(page, "<[^>]*>", ""));
            Assert.DoesNotContain("class=\"navigation\"", page);
            Assert.DoesNotContain("Guide header text", page);
            Assert.DoesNotContain("Guide footer text", page);

            // Defaults turns back on everything switched off above, so the cover takes CoverName,
            // numbers return and the empty chapter stays.
            Defaults(doc);
            Config.CoverName = "Front Page";
            Config.ShowHearder = true;
            Config.ShowFooter = true;
            Config.ShowRelatedTopics = true;
            Config.RelatedTopicsName = "See Also";
            Config.Copyright = "Copyright Test Ltd";
            chm = Generate(doc);
            Assert.Equal(new[] { "0 Front Page", "0 1. Overview", "1 1.1 Setup", "0 2. Empty Chapter", "0 3. Usage" }, Tree(chm));
            page = Project(chm, "2.html");
            Assert.Contains("1.", page);
            Assert.Contains("class=\"navigation\"", page);
            Assert.Contains("Guide header text", page);
            Assert.Contains("Guide footer text", page);
            Assert.Matches("See Also.*<a href=\"3.html\">1.1 Setup</a>", page);
            Assert.Contains("Copyright Test Ltd", page);
        }

        [Fact]
        public void CallListAndLanguageFollowTheChosenOptions()
        {
            string folder = Documents.NewFolder();
            string doc = Path.Combine(folder, "web.htm");
            // The page is rewritten in gb2312 with its charset meta to match and a Chinese
            // Overview title, which then shows up in the constant's name.
            File.WriteAllText(doc, File.ReadAllText(Documents.WebPage(folder)).Replace("charset=utf-8", "charset=gb2312").Replace("Overview", "概述"), Encoding.GetEncoding("gb2312"));
            Defaults(doc);
            Config.CHMOptions.OutlineList = OutlineList.CSharp_cs;
            string chm = Generate(doc);
            // With Language on Auto the gb2312 charset yields LCID 0x804; the outline list is
            // written beside the CHM with one constant per topic page.
            Assert.Contains("Language=0x804", Project(chm, "web.hhp"));
            Assert.Contains("public const string Topic2_1_概述 = \"2.html\";", File.ReadAllText(Path.ChangeExtension(chm, ".cs")));

            Defaults(doc);
            // An explicit LCID takes over from the charset.
            Config.CHMOptions.Language = 0x409;
            Config.CHMOptions.OutlineList = OutlineList.Delphi_pas;
            chm = Generate(doc);
            Assert.Contains("Language=0x409", Project(chm, "web.hhp"));
            Assert.Contains("Topic5_3_Usage = '5.html';", File.ReadAllText(Path.ChangeExtension(chm, ".pas")));
        }

        [Fact]
        public void AutoLanguageOfThaiAndBalticCodePages()
        {
            string folder = Documents.NewFolder();
            string doc = Path.Combine(folder, "web.htm");
            // Each pass rebuilds web.htm through WebPage and re-encodes it in the code page under
            // test, paired with the LCID that Auto must pick for it.
            foreach (string[] c in new[] { new[] { "windows-874", "Language=0x41e" }, new[] { "iso-8859-13", "Language=0x425" } })
            {
                File.WriteAllText(doc, File.ReadAllText(Documents.WebPage(folder)).Replace("charset=utf-8", "charset=" + c[0]), Encoding.GetEncoding(c[0]));
                Defaults(doc);
                Assert.Contains(c[1], Project(Generate(doc), "web.hhp"));
            }
        }

        [Fact]
        public void SecondRunWithKeptProjectFilesGivesTheSameCHM()
        {
            string doc = Documents.Guide(Documents.NewFolder());
            Defaults(doc);
            Generate(doc);
            string chm = Generate(doc);
            Assert.Equal("ITSF", File.ReadAllText(chm).Substring(0, 4));
            Assert.Equal(new[] { "0 Cover", "0 Introduction", "1 Getting Started", "2 Details", "0 Reference" }, Tree(chm));
            // The part of the .hhp after [FILES] must not list guide.chm, so the first run's CHM
            // is not compiled into the second.
            Assert.DoesNotContain("guide.chm", Project(chm, "guide.hhp").Split(new[] { "[FILES]" }, StringSplitOptions.None)[1]);
        }

        [Fact]
        public void WebFolderHasTheDefaultPageWithItsPanesAndPagesInTheChosenEncoding()
        {
            string doc = Documents.WebPage(Documents.NewFolder());
            Defaults(doc);
            Config.GenerateType = GenerateType.Web;
            Config.WebOptions.DefaultPage = "index.html";
            Config.WebOptions.DefaultEncoding = "gb2312";
            string web = Generate(doc);
            Assert.Equal(Path.ChangeExtension(doc, ".web"), web);
            string index = File.ReadAllText(Path.Combine(web, "index.html"), Encoding.GetEncoding("gb2312"));
            foreach (string pane in new[] { "Contents", "Index", "Search", "Bookmarks" })
                Assert.Contains(">" + pane + "</span>", index);
            // With 1.html as the cover, Setup is 3.html and Usage 5.html, which gives the contents
            // link and the "3. Usage" entry checked here.
            Assert.Contains("<a href=\"3.html\" target=\"topic\">1.1 Setup</a>", index);
            Assert.Contains("[\"3. Usage\",\"5.html\",", index);
            string page = File.ReadAllText(Path.Combine(web, "2.html"), Encoding.GetEncoding("gb2312"));
            Assert.Contains("charset=gb2312", page);
            Assert.Contains("Overview text.", page);
            Assert.True(File.Exists(Path.Combine(web, "style.css")));
        }

        [Fact]
        public void DocumentWordCannotOpenEndsWithTheWordErrorAndCompleted()
        {
            // Opening a path that does not exist throws FileNotFoundException; the run still
            // completes, with an empty target and the Word error among the Loading messages.
            Defaults("/nonexistent/none.docx");
            List<string> messages = new List<string>();
            Assert.Equal("", Generate("/nonexistent/none.docx", messages));
            Assert.Contains(Rs.Msg.WordInternalError, messages);
        }

        [Fact]
        public void MainWindowAsksBeforeOverwritingAndShowsWordErrors()
        {
            string folder = Documents.NewFolder();
            string doc = Path.Combine(folder, "missing.docx");
            File.WriteAllText(Path.Combine(folder, "missing.chm"), "old");
            Default form = Gui.OpenMain(doc);
            try
            {
                Button generate = Gui.Find<Button>(form, "btnGenerate");
                // Cancel on the overwrite question stops the run, so missing.chm keeps its old
                // content.
                List<string> asked = Gui.Answer(DialogResult.Cancel, () => generate.PerformClick());
                Assert.Equal(new[] { Rs.Msg.TargetFileExistsOverwrite }, asked);
                Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "missing.chm")));

                // With OK the overwrite question comes first and the Word error second, and the
                // old missing.chm is gone afterwards.
                List<string> shown = Gui.Answer(DialogResult.OK, () =>
                {
                    generate.PerformClick();
                    // The run goes on another thread, so the test waits, up to 60, for the button
                    // to come back on.
                    Gui.WaitFor(() => generate.Enabled, 60);
                });
                Assert.Equal(Rs.Msg.TargetFileExistsOverwrite, shown[0]);
                Assert.False(File.Exists(Path.Combine(folder, "missing.chm")));
                Assert.StartsWith(Rs.Msg.WordInternalError, shown[1]);
                Assert.True(generate.Enabled);
            }
            finally { Gui.Close(form); }
        }

        [Fact]
        public void MainWindowGeneratesThePathTypedIntoTheBox()
        {
            string folder = Documents.NewFolder();
            File.WriteAllText(Path.Combine(folder, "opened.chm"), "old");
            // The window opens with opened.docx, but the run must use the path typed into
            // tbxFileName afterwards; opened.chm staying "old" shows that.
            Default form = Gui.OpenMain(Path.Combine(folder, "opened.docx"));
            try
            {
                Button generate = Gui.Find<Button>(form, "btnGenerate");
                // the run ends on its own thread; the window turns its button back on on the window's
                System.Threading.Thread enabledOn = null;
                generate.EnabledChanged += delegate { if (generate.Enabled) enabledOn = System.Threading.Thread.CurrentThread; };
                Gui.Find<TextBox>(form, "tbxFileName").Text = Documents.WebPage(folder);
                // No box is expected, since web.chm does not exist yet and there is nothing to
                // overwrite.
                Assert.Empty(Gui.Answer(DialogResult.OK, () =>
                {
                    generate.PerformClick();
                    Gui.WaitFor(() => generate.Enabled, 60);
                }));
                Assert.Equal("ITSF", File.ReadAllText(Path.Combine(folder, "web.chm")).Substring(0, 4));
                Assert.Equal("old", File.ReadAllText(Path.Combine(folder, "opened.chm")));
                Assert.Same(System.Threading.Thread.CurrentThread, enabledOn);
                Gui.Find<TextBox>(form, "tbxFileName").Text = "";
                Assert.Equal(new[] { Rs.Msg.SelectWordDocument }, Gui.Answer(DialogResult.OK, () => generate.PerformClick()));
            }
            finally { Gui.Close(form); }
        }

        [Fact]
        public void LanguageAndEncodingListsStartWithAuto()
        {
            Assert.Equal(new object[] { 0, Rs.Auto }, new[] { HTML2CHM.GetLangs().Rows[0]["LCID"], HTML2CHM.GetLangs().Rows[0]["DisplayName"] });
            // Rows.Find needs a primary key on the table, so these calls also show the tables are
            // keyed to find 0x804 and 936.
            Assert.NotNull(HTML2CHM.GetLangs().Rows.Find(0x804));
            Assert.Equal(new object[] { 0, Rs.Auto }, new[] { HTML2CHM.GetEncodings().Rows[0]["CodePage"], HTML2CHM.GetEncodings().Rows[0]["DisplayName"] });
            Assert.NotNull(HTML2CHM.GetEncodings().Rows.Find(936));
        }
    }
}
