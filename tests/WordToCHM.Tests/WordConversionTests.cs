/*
 * Runs WelbeVan.Command.Start end to end on documents built by the Documents helper, then reads
 * back the Outline, Section and Header XML tables and the numbered HTML pages it leaves under
 * Config.TempPath, and also checks single Tools string rules directly. Run, Outline and Page all
 * share that one folder, so each conversion test calls Run before reading any output. Membership
 * in the "Program" xUnit collection keeps these tests from running in parallel with others in that
 * collection, so one run does not overwrite another's files mid-read.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using WelbeVan;
using Xunit;

namespace WordToCHM.Tests
{
    /// <summary>
    /// WelbeVan.Command.Start as HTML2CHM calls it, on documents made for the test, and the Tools
    /// rules that the outline rests on.
    /// </summary>
    [Collection("Program")]
    public class WordConversionTests
    {
        /// <summary>
        /// Subscribes to Error before starting: each raised ErrorId is added to errors only when a
        /// list was passed, while e.Cancel is set to true for every error either way. The output
        /// folder is the system temp path plus "WordToCHM" with a trailing backslash appended.
        /// </summary>
        private static Command Run(string file, int levels, List<int> errors = null)
        {
            Command com = new Command();
            com.Error += (s, e) => { if (errors != null) errors.Add(e.ErrorId); e.Cancel = true; };
            com.Start(file, Path.Combine(Path.GetTempPath(), "WordToCHM") + "\\", levels, true, 0, true, "", true, false);
            return com;
        }

        private static DataTable Outline()
        {
            DataTable dt = new DataTable();
            // Paths here are built by plain concatenation, so TempPath must already end with a
            // separator.
            dt.ReadXml(WelbeVan.Config.TempPath + "Outline.xml");
            return dt;
        }

        private static string Page(string name)
        {
            return File.ReadAllText(WelbeVan.Config.TempPath + name);
        }

        [Fact]
        public void DocxBecomesCoverAndOnePagePerHeadingWithPictureLinksAndOutline()
        {
            // A level limit of 0 is expected to put every heading depth in the outline, Details at
            // LayerIndex 2 included; compare the limit of 2 in the next test.
            Run(Documents.Guide(Documents.NewFolder()), 0);
            DataTable outline = Outline();
            // OutlineID, Text, ParentID, LayerIndex
            var expected = new[] { (1, "Cover", 0, 0), (2, "Introduction", 0, 0), (3, "Getting Started", 2, 1), (4, "Details", 3, 2), (5, "Reference", 0, 0) };
            Assert.Equal(expected.Length, outline.Rows.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                // Rows are looked up by OutlineID, not by position, so the order of rows in
                // Outline.xml does not matter.
                DataRow r = outline.Select("OutlineID = " + expected[i].Item1)[0];
                Assert.Equal(expected[i].Item2, r["Text"]);
                Assert.Equal(expected[i].Item3, r["ParentID"]);
                Assert.Equal(expected[i].Item4, r["LayerIndex"]);
                // Every outline row must have its own page named after its OutlineID, e.g. row 4
                // gives 4.html.
                Assert.True(File.Exists(WelbeVan.Config.TempPath + expected[i].Item1 + ".html"));
            }
            Assert.Contains("Cover of the guide", Page("1.html"));
            // The link in page 2 must target the page that now holds the Details heading, plus its
            // anchor.
            Assert.Contains("href=\"4.html#details\"", Page("2.html"));
            // Exactly one PNG is expected in doc.files, and page 2 must refer to it by the
            // relative doc.files path.
            string[] pictures = Directory.GetFiles(WelbeVan.Config.TempPath + "doc.files", "*.png");
            Assert.Single(pictures);
            Assert.Contains("doc.files/" + Path.GetFileName(pictures[0]), Page("2.html"));
        }

        [Fact]
        public void LevelLimitKeepsDeeperHeadingsInsideTheirPage()
        {
            // With a limit of 2, rows with LayerIndex 0 and 1 stay; Details (LayerIndex 2) gets no
            // row, so its text must land in its parent's page, 3.html.
            Run(Documents.Guide(Documents.NewFolder()), 2);
            DataTable outline = Outline();
            Assert.Equal(new[] { "Cover", "Introduction", "Getting Started", "Reference" }, Texts(outline));
            Assert.Contains("Details text.", Page("3.html"));
        }

        [Fact]
        public void WordWebPageGivesSectionAndHeaderTables()
        {
            Run(Documents.WebPage(Documents.NewFolder()), 0);
            DataTable section = new DataTable();
            section.ReadXml(WelbeVan.Config.TempPath + "Section.xml");
            DataTable header = new DataTable();
            header.ReadXml(WelbeVan.Config.TempPath + "Header.xml");
            // Section row 0 names header ids, and Rows.Find on Header.xml only works if that file
            // declares a primary key, since DataRowCollection.Find needs one.
            Assert.Equal("h1", section.Rows[0]["Header"]);
            Assert.Equal("f1", section.Rows[0]["Footer"]);
            Assert.Contains("Guide header text", (string)header.Rows.Find("h1")["value"]);
            Assert.Contains("Guide footer text", (string)header.Rows.Find("f1")["value"]);
            // the class with mso-outline-level 2 is a heading under "Overview"
            DataRow setup = Outline().Select("Text = 'Setup'")[0];
            // "Setup" comes from a class with mso-outline-level 2, so it is numbered 1.1 and hangs
            // under row 2.
            Assert.Equal("1.1", setup["NO"]);
            Assert.Equal(2, setup["ParentID"]);
        }

        [Fact]
        public void DocxHeadingNumbersOfItsListNumberingAreWordsListNumbers()
        {
            Run(Documents.Numbered(Documents.NewFolder()), 0);
            // Text, NO, NOAndText
            var expected = new[] { ("Introduction", "1.", "1. Introduction"), ("Purpose", "1.1", "1.1 Purpose"), ("2024 Plans", "1.2", "1.2 2024 Plans"), ("3 Steps", "", "3 Steps") };
            DataTable outline = Outline();
            for (int i = 0; i < expected.Length; i++)
            {
                // OutlineID 1 is the cover, so heading i sits at i + 2. A missing NO reads as
                // DBNull, which "as string" turns to null and then to "". A number typed in the
                // heading text, as in "3 Steps", gives no NO and stays in Text.
                DataRow r = outline.Select("OutlineID = " + (i + 2))[0];
                Assert.Equal(expected[i], ((string)r["Text"], r["NO"] as string ?? "", (string)r["NOAndText"]));
            }
            // The markers are escaped so their characters match literally; the number must sit
            // between them, before the heading text.
            Assert.Matches(Regex.Escape(Word2HTML.mySplit.NumberStart) + "1.1.*" + Regex.Escape(Word2HTML.mySplit.NumberEnd) + "Purpose", Page("3.html"));
        }

        [Fact]
        public void DocxPageHeaderAndFooterGoToTheHeaderTableNotThePages()
        {
            Run(Documents.Numbered(Documents.NewFolder()), 0);
            DataTable section = new DataTable();
            section.ReadXml(WelbeVan.Config.TempPath + "Section.xml");
            DataTable header = new DataTable();
            header.ReadXml(WelbeVan.Config.TempPath + "Header.xml");
            Assert.Equal(("h1", "f1"), ((string)section.Rows[0]["Header"], (string)section.Rows[0]["Footer"]));
            Assert.Contains("Guide header text", (string)header.Rows.Find("h1")["value"]);
            Assert.Contains("Guide footer text", (string)header.Rows.Find("f1")["value"]);
            // No page may contain header or footer text; it must appear only in Header.xml.
            foreach (string page in Directory.GetFiles(WelbeVan.Config.TempPath, "*.html"))
                Assert.DoesNotMatch("Guide (header|footer) text", File.ReadAllText(page));
        }

        [Fact]
        public void MissingDocumentRaisesError401AndTheProcessGoesOn()
        {
            List<int> errors = new List<int>();
            Run("/nonexistent/none.docx", 0, errors);
            // Exactly one error, 401, is expected for a file that does not exist.
            Assert.Equal(new[] { 401 }, errors);
        }

        private static string[] Texts(DataTable outline)
        {
            List<string> texts = new List<string>();
            // Sorting by OutlineID gives document order regardless of row order in the table.
            foreach (DataRow r in outline.Select("", "OutlineID asc")) texts.Add((string)r["Text"]);
            return texts.ToArray();
        }

        [Fact]
        public void AnalysisHXFindsHeadingTagsAndOutlineLevelClasses()
        {
            // outlineStyle reads the style block. MyTitle carries mso-outline-level:2, so a p with
            // that class maps to h2, a real h3 tag keeps its own level, and MsoNormal or a
            // non-heading tag gives "".
            Word2HTML.StyleClass styles = Word2HTML.Content.outlineStyle("<style><!-- p.MyTitle, li.MyTitle {mso-outline-level:2;} p.MsoNormal {margin:0} --></style>");
            Assert.Equal("h3", Tools.AnalysisHX("<h3 class=western>Title</h3>", styles));
            Assert.Equal("h2", Tools.AnalysisHX("<p class=MyTitle style='x'>Title</p>", styles));
            Assert.Equal("", Tools.AnalysisHX("<p class=MsoNormal>Text</p>", styles));
            Assert.Equal("", Tools.AnalysisHX("<head>", styles));
        }

        [Fact]
        public void IsExistContentCountsTextAndObjectsButNotEmptyMarkup()
        {
            // A non-breaking space, an empty o:p and a conditional VML comment count as no
            // content. An img or visible text does count.
            Assert.False(Tools.IsExistContent("<p class=MsoNormal>&nbsp;<o:p></o:p></p>\r\n<!--[if gte vml 1]>x<![endif]-->"));
            Assert.True(Tools.IsExistContent("<p><img src=\"doc.files/a.png\"></p>"));
            Assert.True(Tools.IsExistContent("<p>Some text</p>"));
        }

        [Fact]
        public void GetHighElementRemovesMatchingNestedElementsOnly()
        {
            string html = "a<w:Sdt DocPartType=\"Table of Contents\">x<w:Sdt id=2>y</w:Sdt>z</w:Sdt>b<w:Sdt DocPartType=\"Other\">keep</w:Sdt>";
            // Every w:Sdt whose opening tag holds the given attribute is removed, inner elements
            // included. The nested closing tag does not end the outer one, so "xyz" goes away,
            // while the Sdt with another DocPartType stays.
            Tools.GetHighElement(ref html, "w:Sdt", "", false, "DocPartType=\"Table of Contents\"");
            Assert.Equal("ab<w:Sdt DocPartType=\"Other\">keep</w:Sdt>", html);
        }

        [Fact]
        public void CrossReferenceFieldBecomesALinkToItsBookmark()
        {
            string field = "See <!--[if supportFields]><span style='mso-element:field-begin'></span> REF _Ref123 \\h <span style='mso-element:field-separator'></span><![endif]-->Chapter Two<!--[if supportFields]><span style='mso-element:field-end'></span><![endif]--> now.";
            // A REF field with the \h switch becomes a link to the bookmark it names, keeping the
            // field's displayed result as the link text.
            Assert.Equal("See <a href=\"#_Ref123\">Chapter Two</a> now.", Tools.CrossReference(field));
        }

        [Fact]
        public void FilterHTMLDropsOfficeMarkupAndPicksTheImageByQuality()
        {
            string pic = "<!--[if gte vml 1]><v:shape style='width:30pt;height:20pt'><v:imagedata src=\"doc.files/image001.png\" o:title=\"\"/></v:shape><![endif]--><![if !vml]><img width=40 height=27 src=\"doc.files/image002.jpg\" v:shapes=\"_x0000_i1025\"><![endif]>";
            // With the first flag true, the VML imagedata PNG is kept and the shape's style moves
            // onto the img. The second flag true drops that style. With the first flag false, the
            // fallback img is kept and its v:shapes attribute is dropped.
            Assert.Equal("<img src=\"doc.files/image001.png\" style='width:30pt;height:20pt'>", Tools.FilterHTML(pic, true, false));
            Assert.Equal("<img src=\"doc.files/image001.png\">", Tools.FilterHTML(pic, true, true));
            Assert.Equal("<img width=40 height=27 src=\"doc.files/image002.jpg\">", Tools.FilterHTML(pic, false, false));
            // The short overload strips o:p and the mso 9 xml block but leaves the titleend marker
            // comment in place.
            Assert.Equal("<p>a</p><!----titleend---->", Tools.FilterHTML("<p>a<o:p></o:p></p><!--[if gte mso 9]><xml></xml><![endif]--><!----titleend---->"));
        }
    }
}
