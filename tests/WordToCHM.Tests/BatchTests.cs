/*
 * Drives the batch generate and batch merge forms over a main window set to CHM or HTML output,
 * with project files kept and the first Levels entry chosen. Each test makes its own folder of
 * three .docx guides, calls Generate on a form directly and then checks several results: the
 * contents trees read from the kept project files, the web index, the form's status label and
 * which files exist. The forms are owned by the main window and pick up its changed options on the
 * next Generate. Forms and window are closed in finally, so a failed assertion leaves no window
 * open.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace WordToCHM.Tests
{
    /// <summary>
    /// The Tools menu's Batch generate and Batch merge forms, opened over the main window.
    /// </summary>
    [Collection("Program")]
    public class BatchTests
    {
        /// <summary>
        /// Writes alpha.docx, beta.docx and gamma.docx; each guide's headings start with the
        /// upper-case first letter and a space, e.g. "G Introduction" for gamma, so a merged tree
        /// shows which document an entry came from.
        /// </summary>
        private static string ThreeDocuments()
        {
            string folder = Documents.NewFolder();
            foreach (string name in new[] { "alpha", "beta", "gamma" })
                Documents.Guide(folder, name, name.Substring(0, 1).ToUpper() + " ");
            return folder;
        }

        /// <summary>
        /// Project files are kept because the assertions read the .hhc and pages from the
        /// &lt;name&gt;_project folder beside each CHM; web picks the HTML radio button instead of
        /// CHM.
        /// </summary>
        private static Default Main(bool web)
        {
            Default main = Gui.OpenMain();
            Gui.Find<RadioButton>(main, web ? "rbnGenerate_HTML" : "rbnGenerate_CHM").Checked = true;
            Gui.Find<CheckBox>(main, "cbxSaveProjectFiles").Checked = true;
            main.cbxLevels.SelectedIndex = 0;
            return main;
        }

        [Fact]
        public void BatchGenerateMakesACHMAndAWebFolderForEachDocument()
        {
            string folder = ThreeDocuments();
            Default main = Main(false);
            UI.BatchGenerate form = new UI.BatchGenerate { Owner = main };
            try
            {
                form.Show();
                form.Folder = folder;
                form.Generate();
                foreach (string name in new[] { "alpha", "beta", "gamma" })
                {
                    string chm = Path.Combine(folder, name + ".chm");
                    string p = name.Substring(0, 1).ToUpper() + " ";
                    // Levels index 0 keeps all three heading depths: Heading 2 sits at depth 1 and
                    // Heading 3 at depth 2 under the Heading 1 before them, after the cover.
                    Assert.Equal(new[] { "0 Cover", "0 " + p + "Introduction", "1 " + p + "Getting Started", "2 " + p + "Details", "0 " + p + "Reference" }, GenerateTests.Tree(chm));
                }
                Assert.Equal(Rs.BatchGenerate.Completed, Gui.Find<Label>(form, "labStatus").Text);

                // the main window's Levels, without a restart
                Gui.Find<RadioButton>(main, "rbnGenerate_HTML").Checked = true;
                main.cbxLevels.SelectedIndex = 1;
                form.Generate();
                foreach (string name in new[] { "alpha", "beta", "gamma" })
                {
                    string index = File.ReadAllText(Path.Combine(folder, name + ".web", "default.html"));
                    // With Levels at index 1 the deeper headings drop out, so each index holds
                    // three topic links instead of the five entries of the full tree.
                    Assert.Equal(3, Regex.Matches(index, "target=\"topic\">").Count);
                    Assert.Contains(name.Substring(0, 1).ToUpper() + " Reference</a>", index);
                }
            }
            finally
            {
                Gui.Close(form);
                Gui.Close(main);
            }
        }

        [Fact]
        public void BatchFormsSayWhenThereIsNoFolderOrNoDocument()
        {
            Default main = Main(false);
            UI.BatchGenerate generate = new UI.BatchGenerate { Owner = main };
            UI.BatchMerge merge = new UI.BatchMerge { Owner = main };
            try
            {
                // Neither form is shown; with no folder set, Generate stops at the SelectFolder
                // message.
                generate.Generate();
                Assert.Equal(Rs.Msg.SelectFolder, Gui.Find<Label>(generate, "labStatus").Text);
                // An existing but empty folder passes the folder check and stops at
                // SelectWordDocument, for both forms, with nothing written into it.
                generate.Folder = Documents.NewFolder();
                generate.Generate();
                Assert.Equal(Rs.Msg.SelectWordDocument, Gui.Find<Label>(generate, "labStatus").Text);
                merge.Folder = generate.Folder;
                merge.Generate();
                Assert.Equal(Rs.Msg.SelectWordDocument, Gui.Find<Label>(merge, "labStatus").Text);
                Assert.Empty(Directory.GetFiles(generate.Folder));
            }
            finally
            {
                Gui.Close(generate);
                Gui.Close(merge);
                Gui.Close(main);
            }
        }

        [Fact]
        public void BatchMergeJoinsTheDocumentsInTheListedOrderUnderTitleAndCover()
        {
            string folder = ThreeDocuments();
            string cover = Path.Combine(folder, "front.html");
            File.WriteAllText(cover, "<html><body><h1>Handbook front page</h1></body></html>");
            Default main = Main(false);
            UI.BatchMerge form = new UI.BatchMerge { Owner = main };
            try
            {
                form.Show();
                form.Folder = folder;
                ListBox files = Gui.Find<ListBox>(form, "lbxFiles");
                // Setting Folder fills the list with the .docx files in name order.
                Assert.Equal(new object[] { "alpha.docx", "beta.docx", "gamma.docx" }, new System.Collections.ArrayList(files.Items).ToArray());
                // Selecting gamma and moving it up twice makes the merge order gamma, alpha, beta.
                files.SelectedIndex = 2;
                Gui.Find<Button>(form, "btnUp").PerformClick();
                Gui.Find<Button>(form, "btnUp").PerformClick();
                Gui.Find<TextBox>(form, "tbxTitle").Text = "Handbook";
                Gui.Find<TextBox>(form, "tbxCover").Text = cover;
                form.Generate();
                string chm = Path.Combine(folder, "Handbook.chm");
                // Each document becomes a depth-0 entry named after its file, with its headings
                // one level deeper than in a single-document CHM; the cover from tbxCover comes
                // first.
                Assert.Equal(new[] { "0 Cover",
                    "0 gamma", "1 G Introduction", "2 G Getting Started", "3 G Details", "1 G Reference",
                    "0 alpha", "1 A Introduction", "2 A Getting Started", "3 A Details", "1 A Reference",
                    "0 beta", "1 B Introduction", "2 B Getting Started", "3 B Details", "1 B Reference" }, GenerateTests.Tree(chm));
                Assert.Contains("Title=Handbook", GenerateTests.Project(chm, "Handbook.hhp"));
                Assert.Contains("Default topic=cover.html", GenerateTests.Project(chm, "Handbook.hhp"));
                Assert.Contains("Handbook front page", GenerateTests.Project(chm, "cover.html"));
                // Page names start with the document's place in the merge list, so 1_ is gamma
                // here: its link to the Details heading points at 1_4.html and its picture sits in
                // 1_doc.files.
                Assert.Contains("href=\"1_4.html#details\"", GenerateTests.Project(chm, "1_2.html"));
                Assert.Contains("src=\"1_doc.files/gamma_html_", GenerateTests.Project(chm, "1_2.html"));

                main.cbxLevels.SelectedIndex = 1;
                Gui.Find<TextBox>(form, "tbxCover").Text = "";
                form.Generate();
                Assert.Equal(new[] { "0 gamma", "1 G Introduction", "1 G Reference", "0 alpha", "1 A Introduction", "1 A Reference", "0 beta", "1 B Introduction", "1 B Reference" }, GenerateTests.Tree(chm));

                // a cover that does not exist: the error stays in the status, no output
                Gui.Find<TextBox>(form, "tbxCover").Text = Path.Combine(folder, "none.html");
                // Gui.Answer returns the texts of the message boxes it answered; a cover that does
                // not exist is reported as the Word error.
                Assert.StartsWith(Rs.Msg.WordInternalError, Gui.Answer(DialogResult.OK, () => form.Generate())[0]);
                Assert.Equal(Rs.Msg.WordInternalError, Gui.Find<Label>(form, "labStatus").Text);
                // Handbook.chm from the previous run is gone as well, so the failed merge leaves
                // no CHM behind.
                Assert.False(File.Exists(chm));
            }
            finally
            {
                Gui.Close(form);
                Gui.Close(main);
            }
        }
    }
}
