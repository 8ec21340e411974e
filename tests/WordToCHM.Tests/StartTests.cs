using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WordToCHM.Tests
{
    /// <summary>
    /// The main window and its dialogs, driven through their controls.
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        /// <summary>
        /// Menu items are not part of the Controls tree, so the field that holds the item is read
        /// by reflection; DoEvents lets the click's effects run before the caller asserts.
        /// </summary>
        private static void Click(Default form, string menuItem)
        {
            Gui.Field<ToolStripMenuItem>(form, menuItem).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void MainWindowOpensInEnglishAndUnregisteredWithTheFileArgument()
        {
            // The relative argument must show as a full path resolved against the current
            // directory, and the title box takes the file name without its extension.
            Default form = Gui.OpenMain("some/guide.docx");
            try
            {
                Assert.Equal("Contoso Word to CHM(" + About.Version + ") [Unregistered]", form.Text);
                Assert.Equal("Generate", Gui.Find<Button>(form, "btnGenerate").Text);
                Assert.Equal(Path.GetFullPath("some/guide.docx"), Gui.Find<TextBox>(form, "tbxFileName").Text);
                Assert.Equal("guide", Gui.Find<TextBox>(form, "tbxDocTitle").Text);
            }
            finally { Gui.Close(form); }
        }

        [Fact]
        public void LanguageMenuRelabelsTheWindowAndIsKeptForTheNextStart()
        {
            Default form = Gui.OpenMain();
            try
            {
                // Each language item relabels the open window at once, with no restart needed.
                Click(form, "simplifiedChineseToolStripMenuItem");
                Assert.Equal("生成", Gui.Find<Button>(form, "btnGenerate").Text);
                Assert.Equal("首选项", Gui.Find<TabControl>(form, "tabControl1").TabPages[0].Text);
                Click(form, "traditionalChineseTToolStripMenuItem");
                Assert.Equal("產生", Gui.Find<Button>(form, "btnGenerate").Text);
                // After a close and reopen, the traditional Chinese labels are still in effect,
                // which shows the choice was saved.
                Gui.Close(form);
                form = Gui.OpenMain();
                Assert.StartsWith("Contoso Word轉CHM(", form.Text);
                Assert.Equal("產生", Gui.Find<Button>(form, "btnGenerate").Text);
            }
            finally
            {
                // English is restored in finally because other tests compare English texts; if the
                // test got that far, the form closed here is the reopened one.
                Click(form, "enToolStripMenuItem");
                Gui.Close(form);
            }
        }

        [Fact]
        public void OptionsAreKeptAfterClosingAndResetRestoresTheDefaults()
        {
            // The options are changed on one window and checked on a fresh one, so closing the
            // first window must have saved them.
            Default form = Gui.OpenMain();
            Gui.Find<RadioButton>(form, "rbnGenerate_HTML").Checked = true;
            Gui.Find<CheckBox>(form, "cbxShowNumber").Checked = false;
            Gui.Find<ComboBox>(form, "cbxLevels").SelectedIndex = 2;
            Gui.Find<CheckBox>(form, "cbxFullTextSearch").Checked = false;
            Gui.Find<TextBox>(form, "tbxDefaultPage").Text = "index.html";
            Gui.Find<CheckBox>(form, "cbxClearTableContents").Checked = false;
            Gui.Close(form);
            form = Gui.OpenMain();
            try
            {
                Assert.True(Gui.Find<RadioButton>(form, "rbnGenerate_HTML").Checked);
                Assert.False(Gui.Find<CheckBox>(form, "cbxShowNumber").Checked);
                Assert.Equal(2, Gui.Find<ComboBox>(form, "cbxLevels").SelectedIndex);
                Assert.False(Gui.Find<CheckBox>(form, "cbxFullTextSearch").Checked);
                Assert.Equal("index.html", Gui.Find<TextBox>(form, "tbxDefaultPage").Text);
                Assert.False(Gui.Find<CheckBox>(form, "cbxClearTableContents").Checked);
                // Reset is applied to the reopened window, so the values it overwrites are the
                // saved ones just checked.
                Click(form, "resetOptionsRToolStripMenuItem");
                Assert.True(Gui.Find<RadioButton>(form, "rbnGenerate_CHM").Checked);
                Assert.True(Gui.Find<CheckBox>(form, "cbxShowNumber").Checked);
                Assert.Equal(0, Gui.Find<ComboBox>(form, "cbxLevels").SelectedIndex);
                Assert.True(Gui.Find<CheckBox>(form, "cbxFullTextSearch").Checked);
                Assert.Equal("default.html", Gui.Find<TextBox>(form, "tbxDefaultPage").Text);
            }
            finally { Gui.Close(form); }
        }

        [Fact]
        public void CopyrightFootersAreAddedSavedAndDeleted()
        {
            Default form = Gui.OpenMain();
            try
            {
                Gui.Find<TabControl>(form, "tabControl1").SelectedTab = Gui.Find<TabPage>(form, "tpCopyright");
                ComboBox names = Gui.Find<ComboBox>(form, "cbxCopyright");
                TextBox text = Gui.Find<TextBox>(form, "tbxCopyright");
                // Typing a name and a text and pressing Add creates each footer; two are added so
                // that one can later be edited while the other is deleted.
                foreach (string name in new[] { "Footer A", "Footer B" })
                {
                    names.Text = name;
                    text.Text = "Text of " + name;
                    Gui.Find<Button>(form, "btnAdd").PerformClick();
                }
                // kept across a restart
                Gui.Close(form);
                form = Gui.OpenMain();
                Gui.Find<TabControl>(form, "tabControl1").SelectedTab = Gui.Find<TabPage>(form, "tpCopyright");
                names = Gui.Find<ComboBox>(form, "cbxCopyright");
                text = Gui.Find<TextBox>(form, "tbxCopyright");
                // Both footers come back after the restart, in the order they were added.
                Assert.Equal(new object[] { "Footer A", "Footer B" }, new System.Collections.ArrayList(names.Items).ToArray());
                names.SelectedIndex = 0;
                Assert.Equal("Text of Footer A", text.Text);
                text.Text = "Edited text";
                Gui.Find<Button>(form, "btnSave").PerformClick();
                names.SelectedIndex = 1;
                Gui.Find<Button>(form, "btnDelete").PerformClick();
                DataSet ds = new DataSet();
                ds.ReadXml(Path.Combine(Application.StartupPath, "Copyright.xml"));
                Assert.Equal(1, ds.Tables[0].Rows.Count);
                Assert.Equal("Footer A", ds.Tables[0].Rows[0]["FootName"]);
                Assert.Equal("Edited text", ds.Tables[0].Rows[0]["Text"]);
                names.SelectedIndex = 0;
                form.Configuration();
                Assert.Equal("Edited text", Config.Copyright);
                // The remaining footer is deleted as well, so no footers are left for the other
                // tests.
                Gui.Find<Button>(form, "btnDelete").PerformClick();
            }
            finally { Gui.Close(form); }
        }

        private static DataGridView TemplateGrid(Default form)
        {
            Gui.Find<TabControl>(form, "tabControl1").SelectedTab = Gui.Find<TabPage>(form, "tpTemplate");
            return Gui.Find<DataGridView>(form, "dgvTemplate");
        }

        /// <summary>
        /// Sets the current cell to the given column of the grid's last row, begins editing and
        /// types into the editing control; the value is committed only when the caller ends the
        /// edit.
        /// </summary>
        private static void Type(DataGridView grid, int column, string text)
        {
            grid.CurrentCell = grid[column, grid.Rows.Count - 1];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
        }

        [Fact]
        public void TemplateRowIsTypedIntoTheGridKeptAndRemoved()
        {
            Default form = Gui.OpenMain();
            try
            {
                DataGridView grid = TemplateGrid(form);
                Button newTemplate = Gui.Find<Button>(form, "btnNewTemp");
                // New template adds a row, the name and value columns are typed, and EndEdit
                // commits them, so the template list holds two rows.
                newTemplate.PerformClick();
                Type(grid, 0, "Blue");
                Type(grid, 1, "blue");
                grid.EndEdit();
                Assert.Equal(2, ((DataTable)Gui.Find<ComboBox>(form, "cbxTemplate").DataSource).Rows.Count);

                // a name that exists is refused, and the unnamed new row is dropped on leaving it
                newTemplate.PerformClick();
                Type(grid, 0, "DEFAULT");
                // Answer clicks OK on the message box raised while the edit is committed, and the
                // only text it returns must be the name-exists message.
                Assert.Equal(new[] { Rs.Msg.TemplateNameExists }, Gui.Answer(DialogResult.OK, () => grid.EndEdit()));
                // Moving to the first row leaves the unnamed row, which brings the grid back to
                // two rows.
                grid.CurrentCell = grid[0, 0];
                Assert.Equal(2, grid.Rows.Count);

                Gui.Close(form);
                form = Gui.OpenMain();
                grid = TemplateGrid(form);
                // After reopening, the second row still holds the typed value, so the template was
                // saved.
                Assert.Equal("blue", grid[1, 1].Value);
                grid.ClearSelection();
                // Only the new row is selected, so Remove deletes it and leaves the first; the
                // confirmation box is answered with OK.
                grid.Rows[1].Selected = true;
                var texts = Gui.Answer(DialogResult.OK, () => Gui.Find<Button>(form, "btnRemove").PerformClick());
                Assert.Contains(Rs.Msg.ConfirmDeleteTemplate, texts);
                DataTable saved = new DataTable();
                // Template.xml is read back to check that one row is left on disk and that the
                // combo box lists a single template.
                saved.ReadXml(Path.Combine(Application.StartupPath, "Template.xml"));
                Assert.Equal(1, saved.Rows.Count);
                Assert.Single(Gui.Find<ComboBox>(form, "cbxTemplate").Items);
            }
            finally { Gui.Close(form); }
        }

        [Fact]
        public void RegistrationShowsTheMachineCodeAndRefusesAnInventedKey()
        {
            Default form = Gui.OpenMain();
            UI.Reg reg = new UI.Reg();
            try
            {
                reg.Owner = form;
                reg.Show();
                Application.DoEvents();
                // The machine code shown must not be "0" and must match the one computed by a new
                // Chl built over an empty string.
                string code = Gui.Find<TextBox>(reg, "tbxMacCode").Text;
                Assert.NotEqual("0", code);
                Assert.Equal(new Chl("").MacCode.ToString(), code);
                // An invented key is refused: the program stays unregistered, the title keeps its
                // suffix and the machine code box is unchanged.
                Gui.Find<TextBox>(reg, "tbxSN").Text = "ABCD-1234-EF56-7890";
                Gui.Find<Button>(reg, "btnReg").PerformClick();
                Assert.False(Config.IsReg);
                Assert.EndsWith(" [Unregistered]", form.Text);
                Assert.Equal(code, Gui.Find<TextBox>(reg, "tbxMacCode").Text);
            }
            finally
            {
                // The serial number is cleared and saved whatever happened, so no key entered here
                // stays in the settings that other tests load.
                baseConfig.SN = "";
                baseConfig.Save();
                Gui.Close(reg);
                Gui.Close(form);
            }
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            Rs.Initialize();
            using (About about = new About())
            {
                // The expected label is built from the assembly version of the program's main
                // window type, prefixed with "Version: ".
                Assert.Equal("Version: " + typeof(Default).Assembly.GetName().Version, Gui.Find<Label>(about, "labVersion").Text);
            }
        }
    }
}
