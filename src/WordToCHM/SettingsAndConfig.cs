/*
 * Persists application options in two XML files beside the executable. Settings keeps a Name/Value
 * table keyed by Name: CreateSettings writes Settings.xml with defaults when it is absent, and
 * Initialize loads it into the shared static table. The typed properties read and write rows
 * through GetValue and SetValue, and Save writes the table back. baseConfig instead reads
 * Config.xml as a single row whose columns are the settings. Both classes keep their data in
 * static fields, so every caller shares one copy, and both need Initialize before their values
 * mean anything.
 */
namespace WordToCHM
{
    using System;
    using System.Data;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Static store for options kept as text rows. Booleans are written as 1 or 0 and numbers as
    /// their integer value; every getter parses the text back and falls back to a fixed default
    /// when the row is missing or empty.
    /// </summary>
    internal class Settings
    {
        /// <summary>
        /// Null until Initialize runs; while it is null every getter returns its default and every
        /// setter does nothing, but Save throws.
        /// </summary>
        public static DataTable settings = null;

        public static GenerateType GenerateType
        {
            get
            {
                string generateType = GetValue("GenerateType");
                if (!string.IsNullOrEmpty(generateType))
                {
                    // The stored integer is cast straight to the enum with no range check, so any
                    // number is accepted; text that is not an integer makes int.Parse throw
                    // FormatException.
                    return (GenerateType) int.Parse(generateType);
                }
                // Used only when the row is missing or empty; CreateSettings seeds this row with
                // 1.
                return GenerateType.CHM;
            }
            set
            {
                SetValue("GenerateType", (int) value);
            }
        }

        public static bool ShowNumber
        {
            get
            {
                string showNumber = GetValue("ShowNumber");
                if (!string.IsNullOrEmpty(showNumber))
                {
                    // Any positive integer counts as true, so "2" reads as true and "0" or a
                    // negative number reads as false.
                    return (int.Parse(showNumber) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ShowNumber", value ? 1 : 0);
            }
        }

        public static bool ShowCover
        {
            get
            {
                string showCover = GetValue("ShowCover");
                if (!string.IsNullOrEmpty(showCover))
                {
                    return (int.Parse(showCover) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ShowCover", value ? 1 : 0);
            }
        }

        public static string CoverName
        {
            get
            {
                // Returned exactly as stored, or null when the table is not loaded or the row is
                // absent, so callers must handle null.
                return GetValue("CoverName");
            }
            set
            {
                SetValue("CoverName", value);
            }
        }

        /// <summary>
        /// The key is spelled ShowHearder both here and in the seeded row, so renaming only one of
        /// them would make this setting always read false.
        /// </summary>
        public static bool ShowHearder
        {
            get
            {
                string value = GetValue("ShowHearder");
                if (!string.IsNullOrEmpty(value))
                {
                    return (int.Parse(value) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ShowHearder", value ? 1 : 0);
            }
        }

        public static bool ShowFooter
        {
            get
            {
                string showFooter = GetValue("ShowFooter");
                if (!string.IsNullOrEmpty(showFooter))
                {
                    return (int.Parse(showFooter) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ShowFooter", value ? 1 : 0);
            }
        }

        public static int LayerCount
        {
            get
            {
                string layerCount = GetValue("LayerCount");
                if (!string.IsNullOrEmpty(layerCount))
                {
                    return int.Parse(layerCount);
                }
                return 0;
            }
            set
            {
                SetValue("LayerCount", value);
            }
        }

        public static bool ShowNavigationButtons
        {
            get
            {
                string value = GetValue("ShowNavigationButtons");
                if (!string.IsNullOrEmpty(value))
                {
                    return (int.Parse(value) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ShowNavigationButtons", value ? 1 : 0);
            }
        }

        public static bool ShowRelatedTopics
        {
            get
            {
                string value = GetValue("ShowRelatedTopics");
                if (!string.IsNullOrEmpty(value))
                {
                    return (int.Parse(value) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ShowRelatedTopics", value ? 1 : 0);
            }
        }

        public static string RelatedTopicsName
        {
            get
            {
                return GetValue("RelatedTopicsName");
            }
            set
            {
                SetValue("RelatedTopicsName", value);
            }
        }

        public static int CopyrightIndex
        {
            get
            {
                string value = GetValue("CopyrightIndex");
                if (!string.IsNullOrEmpty(value))
                {
                    return int.Parse(value);
                }
                // -1 is both the fallback here and the value CreateSettings seeds.
                return -1;
            }
            set
            {
                SetValue("CopyrightIndex", value);
            }
        }

        public static string TemplateDirName
        {
            get
            {
                return GetValue("TemplateDirName");
            }
            set
            {
                SetValue("TemplateDirName", value);
            }
        }

        public static int CHMLanguage
        {
            get
            {
                string value = GetValue("CHMLanguage");
                if (!string.IsNullOrEmpty(value))
                {
                    return int.Parse(value);
                }
                // 0x804 applies only when the row is missing or empty; a file written by
                // CreateSettings holds 0, so a fresh install reads 0.
                return 0x804;
            }
            set
            {
                SetValue("CHMLanguage", value);
            }
        }

        public static bool FullTextSearch
        {
            get
            {
                string fullTextSearch = GetValue("FullTextSearch");
                if (!string.IsNullOrEmpty(fullTextSearch))
                {
                    return (int.Parse(fullTextSearch) > 0);
                }
                return false;
            }
            set
            {
                SetValue("FullTextSearch", value ? 1 : 0);
            }
        }

        public static bool Bookmarks
        {
            get
            {
                string bookmarks = GetValue("Bookmarks");
                if (!string.IsNullOrEmpty(bookmarks))
                {
                    return (int.Parse(bookmarks) > 0);
                }
                return false;
            }
            set
            {
                SetValue("Bookmarks", value ? 1 : 0);
            }
        }

        public static bool SaveCHMProjectFiles
        {
            get
            {
                string value = GetValue("SaveCHMProjectFiles");
                if (!string.IsNullOrEmpty(value))
                {
                    return (int.Parse(value) > 0);
                }
                return false;
            }
            set
            {
                SetValue("SaveCHMProjectFiles", value ? 1 : 0);
            }
        }

        public static int CallLists
        {
            get
            {
                string callLists = GetValue("CallLists");
                if (!string.IsNullOrEmpty(callLists))
                {
                    return int.Parse(callLists);
                }
                return 0;
            }
            set
            {
                SetValue("CallLists", value);
            }
        }

        public static string WebDefaultPage
        {
            get
            {
                return GetValue("WebDefaultPage");
            }
            set
            {
                SetValue("WebDefaultPage", value);
            }
        }

        public static string WebDefaultEncoding
        {
            get
            {
                return GetValue("WebDefaultEncoding");
            }
            set
            {
                SetValue("WebDefaultEncoding", value);
            }
        }

        public static int WordEncoding
        {
            get
            {
                string value = GetValue("WordEncoding");
                if (!string.IsNullOrEmpty(value))
                {
                    return int.Parse(value);
                }
                return 0;
            }
            set
            {
                SetValue("WordEncoding", value);
            }
        }

        public static bool ClearTableContents
        {
            get
            {
                string clearTableContents = GetValue("ClearTableContents");
                if (!string.IsNullOrEmpty(clearTableContents))
                {
                    return (int.Parse(clearTableContents) > 0);
                }
                return false;
            }
            set
            {
                SetValue("ClearTableContents", value ? 1 : 0);
            }
        }

        public static bool HighQualityImages
        {
            get
            {
                string highQualityImages = GetValue("HighQualityImages");
                if (!string.IsNullOrEmpty(highQualityImages))
                {
                    return (int.Parse(highQualityImages) > 0);
                }
                return false;
            }
            set
            {
                SetValue("HighQualityImages", value ? 1 : 0);
            }
        }

        public static bool OriginalImageSize
        {
            get
            {
                string originalImageSize = GetValue("OriginalImageSize");
                if (!string.IsNullOrEmpty(originalImageSize))
                {
                    return (int.Parse(originalImageSize) > 0);
                }
                return false;
            }
            set
            {
                SetValue("OriginalImageSize", value ? 1 : 0);
            }
        }

        public static bool CrossToHyperlink
        {
            get
            {
                string crossToHyperlink = GetValue("CrossToHyperlink");
                if (!string.IsNullOrEmpty(crossToHyperlink))
                {
                    return (int.Parse(crossToHyperlink) > 0);
                }
                return false;
            }
            set
            {
                SetValue("CrossToHyperlink", value ? 1 : 0);
            }
        }

        public static bool HideNoContentOutline
        {
            get
            {
                string hideNoContentOutline = GetValue("HideNoContentOutline");
                if (!string.IsNullOrEmpty(hideNoContentOutline))
                {
                    return (int.Parse(hideNoContentOutline) > 0);
                }
                return false;
            }
            set
            {
                SetValue("HideNoContentOutline", value ? 1 : 0);
            }
        }

        /// <summary>
        /// Looks the name up through Rows.Find, which relies on the primary key on Name that
        /// GetSettingsSchema declares and the saved schema carries. Returns null for an unloaded
        /// table or an unknown name.
        /// </summary>
        private static string GetValue(string name)
        {
            if (settings != null)
            {
                DataRow row = settings.Rows.Find(name);
                if (row != null)
                {
                    // The lowercase "value" still reaches the Value column because DataTable
                    // column lookup falls back to a case-insensitive match.
                    return row["value"].ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Loads Settings.xml from the startup folder and replaces the shared table with its first
        /// table. ReadXml throws if the file does not exist, so CreateSettings must run before
        /// this.
        /// </summary>
        public static void Initialize()
        {
            DataSet set = new DataSet();
            set.DataSetName = "ds";
            set.ReadXml(Application.StartupPath + @"\Settings.xml");
            settings = set.Tables[0];
        }

        /// <summary>
        /// Changes only rows that already exist and ignores an unknown name rather than adding it.
        /// A new setting therefore needs a row in CreateSettings, and a Settings.xml created before
        /// that row existed keeps dropping writes to it. Changes stay in memory until Save.
        /// </summary>
        private static void SetValue(string name, object value)
        {
            if (settings != null)
            {
                DataRow row = settings.Rows.Find(name);
                if (row != null)
                {
                    row["value"] = value;
                }
            }
        }

        /// <summary>
        /// Writes the whole DataSet with its schema, which keeps the primary key that Rows.Find
        /// needs after the next Initialize; Initialize must have set the table first.
        /// </summary>
        public static void Save()
        {
            settings.DataSet.WriteXml(Application.StartupPath + @"\Settings.xml", XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// Removes only the file. The table already loaded stays in memory, and the next
        /// CreateSettings call writes fresh defaults.
        /// </summary>
        public static void Delete()
        {
            File.Delete(Application.StartupPath + @"\Settings.xml");
        }

        /// <summary>
        /// Does nothing when Settings.xml already exists, so defaults added here reach only new
        /// files; existing files are never merged or upgraded.
        /// </summary>
        public static void CreateSettings()
        {
            if (!File.Exists(Application.StartupPath + @"\Settings.xml"))
            {
                DataRow row;
                DataSet ds = new DataSet();
                ds.DataSetName = "ds";
                // This local table shadows the static field, so creating the file does not load
                // it, and Initialize still has to be called afterwards.
                DataTable settings = GetSettingsSchema();
                row = settings.NewRow();
                // Index 0 is the Name column and index 1 the Value column, in the order
                // GetSettingsSchema adds them; every value is stored as text.
                row[0] = "GenerateType";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ShowNumber";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ShowCover";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "CoverName";
                // CoverName and RelatedTopicsName take their initial text from Rs.Default rather
                // than from a literal.
                row[1] = Rs.Default.CoverNameContent;
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ShowHearder";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ShowFooter";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "LayerCount";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ShowNavigationButtons";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ShowRelatedTopics";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "RelatedTopicsName";
                row[1] = Rs.Default.RelatedTopicsNameContent;
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "CopyrightIndex";
                row[1] = "-1";
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "TemplateDirName";
                row[1] = "default";
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "CHMLanguage";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "FullTextSearch";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "Bookmarks";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "SaveCHMProjectFiles";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "CallLists";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "WebDefaultPage";
                row[1] = "default.html";
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "WebDefaultEncoding";
                row[1] = "utf-8";
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "WordEncoding";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "ClearTableContents";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "HighQualityImages";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "OriginalImageSize";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "CrossToHyperlink";
                row[1] = 1.ToString();
                settings.Rows.Add(row);
                row = settings.NewRow();
                row[0] = "HideNoContentOutline";
                row[1] = 0.ToString();
                settings.Rows.Add(row);
                ds.Tables.Add(settings);
                // WriteSchema embeds the column types and the primary key so that Initialize can
                // use Rows.Find on the loaded table.
                ds.WriteXml(Application.StartupPath + @"\Settings.xml", XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Builds the empty Settings table with two string columns and Name as primary key, which
        /// keeps setting names unique; adding a second row with the same name throws
        /// ConstraintException.
        /// </summary>
        private static DataTable GetSettingsSchema()
        {
            DataTable table = new DataTable();
            table.TableName = "Settings";
            table.Columns.Add("Name", Type.GetType("System.String"));
            table.Columns.Add("Value", Type.GetType("System.String"));
            table.PrimaryKey = new DataColumn[] { table.Columns[0] };
            return table;
        }
    }

    /// <summary>
    /// Config.xml holds one row whose columns are the settings, so each value is found by column
    /// name on row 0 rather than through a key row.
    /// </summary>
    internal class baseConfig
    {
        public static System.Data.DataTable config = null;

        public static string Language
        {
            get
            {
                object str = GetValue("Language");
                // A missing column or a DBNull cell fails the string test and gives an empty
                // string.
                if (str is string)
                {
                    return (string) str;
                }
                return "";
            }
            set
            {
                SetValue("Language", value);
            }
        }

        public static bool LanguageButtom
        {
            get
            {
                object num = GetValue("LanguageButtom");
                // True only when the stored value is a boxed int equal to 1; any value of another
                // type, such as the text "1", gives false. Cells are ints only when the file
                // carries a schema that types the column.
                if (num is int)
                {
                    return ((int) num == 1);
                }
                return false;
            }
            set
            {
                SetValue("LanguageButtom", value);
            }
        }

        public static bool MusicLockState
        {
            get
            {
                object num = GetValue("MusicLockState");
                if (num is int)
                {
                    return ((int) num == 1);
                }
                return false;
            }
            set
            {
                SetValue("MusicLockState", value);
            }
        }

        public static string MusicPath
        {
            get
            {
                object str = GetValue("MusicPath");
                if (str is string)
                {
                    return (string) str;
                }
                return "";
            }
            set
            {
                SetValue("MusicPath", value);
            }
        }

        public static int OEM
        {
            get
            {
                object num = GetValue("OEM");
                // Gives 0 unless the cell holds a boxed int.
                if (num is int)
                {
                    return (int) num;
                }
                return 0;
            }
            set
            {
                SetValue("OEM", value);
            }
        }

        public static string SN
        {
            get
            {
                object str = GetValue("SN");
                if (str is string)
                {
                    return (string) str;
                }
                return "";
            }
            set
            {
                SetValue("SN", value);
            }
        }

        /// <summary>
        /// Always reads row 0, so Config.xml must contain at least one row, because indexing an
        /// empty Rows collection throws. A column that does not exist gives null, which every typed
        /// getter turns into its default.
        /// </summary>
        private static object GetValue(string columnName)
        {
            if (config != null)
            {
                DataRow row = config.Rows[0];
                if (row == null)
                {
                    return null;
                }
                if (config.Columns.Contains(columnName))
                {
                    return row[columnName];
                }
            }
            return null;
        }

        /// <summary>
        /// Without an inline schema in Config.xml, ReadXml infers every column as text, which makes
        /// the int-typed getters return their defaults.
        /// </summary>
        public static void Initialize()
        {
            DataSet set = new DataSet();
            set.ReadXml(Application.StartupPath + @"\Config.xml");
            config = set.Tables[0];
        }

        /// <summary>
        /// Writes into row 0 only when the column already exists and ignores unknown names; like
        /// GetValue, it needs at least one row. Changes stay in memory until Save.
        /// </summary>
        private static void SetValue(string columnName, object value)
        {
            if (config != null)
            {
                DataRow row = config.Rows[0];
                if (config.Columns.Contains(columnName))
                {
                    row[columnName] = value;
                }
            }
        }

        public static void Save()
        {
            // Writes the data back with an inline schema, so column types survive the next
            // Initialize; throws if Initialize has not run.
            config.DataSet.WriteXml(Application.StartupPath + @"\Config.xml", XmlWriteMode.WriteSchema);
        }
    }
}
