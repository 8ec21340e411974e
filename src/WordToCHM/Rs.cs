/*
 * Supplies the program's display text. Initialize picks a language XML file from Config.Language
 * and loads its first table into the shared Lang table. Every property in Rs and its nested groups
 * then passes a fixed key through GetValue on each read. Keys in the nested groups carry a prefix
 * before a dot, such as "Reg." or "Update."; top-level and Msg keys have no prefix. Nothing is
 * cached, so each read reflects whatever Lang holds at that moment.
 */
using System;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word ;

namespace WordToCHM
{
    /// <summary>
    /// Has only static members, so callers never create an instance. The nested classes can call
    /// the private GetValue because nested types can reach their container's private members.
    /// </summary>
    class Rs
    {
        /// <summary>
        /// Shared by every property in Rs and its nested classes. It stays null until Initialize
        /// runs. Because it is public, any code can replace it, and the next property read uses the
        /// new table.
        /// </summary>
        public static System.Data.DataTable Lang = null;
        
        /// <summary>
        /// Resolves a key to display text and never returns null for a found or missing row. Order:
        /// no table gives the key itself; a matching row gives its Text column; a miss, or a row
        /// without text, on a dotted key gives the part after the dot; anything else gives the key.
        /// </summary>
        private static string GetValue(String key)
        {
            // Before Initialize, keys come back whole with their prefix. For example,
            // Reg.MachineCode yields "Reg.机器码" here, while after Initialize a miss yields "机器码".
            if (Lang == null) return key;
            // Rows.Find searches the table's primary key and throws if none is defined. A loaded
            // language file must therefore give its first table a primary key, as GetLangSchema
            // does for the empty table.
            System.Data.DataRow row = Lang.Rows.Find(key);
            // The IsNull check keeps a DBNull Text from reaching the string cast, so such a row
            // falls through to the fallback like a missing row. The table must have a column named
            // Text, because IsNull looks it up by that name.
            if (row != null && !row.IsNull("Text"))
                return (string)row["Text"];

            // Worked cases: "Update.出错" splits into two parts, so a miss returns "出错". "请稍候" gives
            // one part and is returned whole. A key with two dots gives three parts and is also
            // returned whole.
            String[] ss = key.Split('.');
            if (ss.Length == 2)
                return ss[1];

            return key;
        }
        
        /// <summary>
        /// Builds an empty table in the shape GetValue expects. Initialize uses it when no language
        /// file exists, so lookups always miss and only the fallback rules decide the text. Lang is
        /// therefore not left null in that case.
        /// </summary>
        private static System.Data.DataTable GetLangSchema()
        {
           System.Data.DataTable dt = new System.Data.DataTable("tab");
            dt.Columns.Add("Key",Type.GetType("System.String"));
            dt.Columns.Add("Text",Type.GetType("System.String"));
            // The primary key on Key is what Rows.Find searches. It also makes the table reject a
            // second row with the same key.
            dt.PrimaryKey = new System.Data.DataColumn[] { dt.Columns[0] };
            return dt; 
        }

        /// <summary>
        /// Must run before properties are read if translated text is wanted. It can run again after
        /// Config.Language changes, because every property goes back to Lang on each read.
        /// </summary>
        public static void Initialize()
        {
            // Starting with "en.xml" means any Language value the switch does not handle still
            // loads the English file.
            String file = "en.xml" ;
            switch ( Config.Language )
            {
                case Language.en :
                    file = "en.xml" ;
                    break;
                case Language.zh_CN :
                    file = "zh-CN.xml" ;
                    break;
                case Language.zh_CHT :
                    file = "zh-CHT.xml";
                    break;
            }
            // For zh_CN this gives the startup folder followed by \Language\zh-CN.xml. The file is
            // expected in a Language subfolder next to the executable.
            file = String.Format("{0}\\Language\\{1}",Application.StartupPath,file) ;
            if (System.IO.File.Exists(file))
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                // ReadXml builds tables from the file's content, and only the first one is used.
                // The file must produce at least one table, with a Key column as primary key and a
                // Text column.
                ds.ReadXml(file);
                Lang = ds.Tables[0] ;
            }
            else
                Lang = GetLangSchema(); 
        }

        /// <summary>
        /// The top-level properties use keys without a prefix. A miss returns the whole key, so
        /// SoftwareName shows "软件名称" when no translation is found.
        /// </summary>
        public static String SoftwareName
        {
            get { return GetValue("软件名称") ; }
        }

        public static String Unregistered
        {
            get { return GetValue("未注册"); }
        }

        public static String Registered
        {
            get { return GetValue("已注册"); }
        }

        public static String Auto
        {
            get { return GetValue("自动"); }
        }
        
        #region 首选项
        /// <summary>
        /// Every key in this group starts with "Defaut.", and the language file's Key column must
        /// use exactly that prefix to match. For example, Register looks up "Defaut.注册" and falls
        /// back to "注册".
        /// </summary>
        public class Default
        {
            public static String Register
            {
                get { return GetValue("Defaut.注册") ; }
            }
            
            public static String CheckUpdate
            {
                get {return GetValue("Defaut.查看更新");}
            }

            public static String Settings
            {
                get {return GetValue("Defaut.设置");}
            }

            public static String ResetAllOptions
            {
                get {return GetValue("Defaut.重置所有选项");}
            }

            public static String BackgroundMusic
            {
                get {return GetValue("Defaut.背景音乐");}
            }
            
            public static String Tools
            {
                get { return GetValue("Defaut.工具"); }
            }

            public static String BatchMergeMenu
            {
                get { return GetValue("Defaut.批量合并"); }
            }

            public static String BatchGenerateMenu
            {
                get {return GetValue("Defaut.批量生成");}
            }

            public static String LanguageText
            {
                get { return GetValue("Defaut.语言"); }
            }

            public static String English
            {
                get { return GetValue("Defaut.英语"); }
            }

            public static String SimplifiedChinese
            {
                get { return GetValue("Defaut.简体中文"); }
            }

            public static String TraditionalChinese
            {
                get { return GetValue("Defaut.繁体中文"); }
            }
            
            public static String Help
            {
                get { return GetValue("Defaut.帮助"); }
            }

            public static String OfficialWebsite
            {
                get { return GetValue("Defaut.官方网站"); }
            }
            
            public static String Buy
            {
                get { return GetValue("Defaut.购买"); }
            }

            public static String Manual
            {
                get { return GetValue("Defaut.操作说明书"); }
            }

            public static String AboutMenu
            {
                get { return GetValue("Defaut.关于"); }
            }
            
            /// <summary>
            /// On a miss this falls back to "Word文档". Only the dot splits the key, so the Latin
            /// letters stay in the result.
            /// </summary>
            public static String WordDocument
            {
                get { return GetValue("Defaut.Word文档"); }
            }
            
            public static String FileTitle
            {
                get { return GetValue("Defaut.文件标题"); }
            }
            
            public static String Browse
            {
                get { return GetValue("Defaut.浏览"); }
            }
            
            /// <summary>
            /// BatchMerge.Generate, BatchGenerate.Generate and Msg.Generate share this fallback
            /// text "生成". Each has its own key, though, so a language file can word them
            /// differently.
            /// </summary>
            public static String Generate
            {
                get { return GetValue("Defaut.生成"); }
            }
            
            public static String Status
            {
                get { return GetValue("Defaut.状态"); }
            }
            
            /// <summary>
            /// Falls back to "首选项", the same text as the region name around this class.
            /// </summary>
            public static String Preferences
            {
                get { return GetValue("Defaut.首选项"); }
            }
            
            public static String Copyright
            {
                get { return GetValue("Defaut.版权"); }
            }
            
            public static String Template
            {
                get { return GetValue("Defaut.模板"); }
            }
            
            /// <summary>
            /// ChmSettings, WebSettings and WordSettings differ only in the Latin part before "设置",
            /// which is kept on fallback.
            /// </summary>
            public static String ChmSettings
            {
                get { return GetValue("Defaut.CHM设置"); }
            }
            
            public static String WebSettings
            {
                get { return GetValue("Defaut.WEB设置"); }
            }
            
            public static String WordSettings
            {
                get { return GetValue("Defaut.Word设置"); }
            }
            
            public static String GenerateChm
            {
                get { return GetValue("Defaut.生成CHM"); }
            }
            
            public static String GenerateHtml
            {
                get { return GetValue("Defaut.生成HTML"); }
            }
            
            public static String ShowChapterNumbers
            {
                get { return GetValue("Defaut.显示章节编号"); }
            }
            
            public static String ShowCover
            {
                get { return GetValue("Defaut.显示封面"); }
            }
            
            public static String CoverName
            {
                get { return GetValue("Defaut.封面名称"); }
            }
            
            public static String CoverNameContent
            {
                get { return GetValue("Defaut.封面名称内容"); }
            }
            
            public static String GenerateFooter
            {
                get { return GetValue("Defaut.生成页脚"); }
            }
            
            public static String GenerateHeader
            {
                get { return GetValue("Defaut.生成页眉"); }
            }
            
            public static String LevelCount
            {
                get { return GetValue("Defaut.层次数"); }
            }
            
            public static String All
            {
                get { return GetValue("Defaut.所有"); }
            }
            
            public static String ShowNavigationButtons
            {
                get { return GetValue("Defaut.显示导航按钮"); }
            }
            
            public static String ShowRelatedTopics
            {
                get { return GetValue("Defaut.显示相关主题"); }
            }
            
            public static String RelatedTopicsName
            {
                get { return GetValue("Defaut.相关主题名称"); }
            }
            
            public static String RelatedTopicsNameContent
            {
                get { return GetValue("Defaut.相关主题名称内容"); }
            }
            
            /// <summary>
            /// Save, Delete, Add and TemplateName fall back to the same bare words that other
            /// groups use. Web.Delete and Web.Add, for example, have separate keys under the "Web."
            /// prefix.
            /// </summary>
            public static String Save
            {
                get { return GetValue("Defaut.保存"); }
            }
            
            public static String Delete
            {
                get { return GetValue("Defaut.删除"); }
            }
            
            public static String Add
            {
                get { return GetValue("Defaut.增加"); }
            }
            
            public static String TemplateName
            {
                get { return GetValue("Defaut.模板名称"); }
            }
            
            public static String TemplateFolder
            {
                get { return GetValue("Defaut.模板目录"); }
            }
            
            public static String UsingDefaultTemplate
            {
                get { return GetValue("Defaut.当前使用默认模板"); }
            }
            
            public static String New
            {
                get { return GetValue("Defaut.新建"); }
            }
            
            public static String Remove
            {
                get { return GetValue("Defaut.移除"); }
            }
            
            public static String OpenTemplateFolder
            {
                get { return GetValue("Defaut.打开模板目录"); }
            }
	    /// <summary>
	    /// NationalLanguage and the properties below follow the same "Defaut." key pattern despite
	    /// their different indentation.
	    /// </summary>
	    public static String NationalLanguage
            {
                get { return GetValue("Defaut.国家语言"); }
            }
	    public static String SupportFullTextSearch
            {
                get { return GetValue("Defaut.支持全文搜索"); }
            }
  	    public static String SupportBookmarks
            {
                get { return GetValue("Defaut.支持书签"); }
            }
	    public static String KeepProjectFiles
            {
                get { return GetValue("Defaut.保留项目文件"); }
            }	   
	    public static String GenerateCallList
            {
                get { return GetValue("Defaut.生成调用清单"); }
            }
    public static String DefaultHomePage
            {
                get { return GetValue("Defaut.默认首页"); }
            }
    public static String DefaultEncoding
            {
                get { return GetValue("Defaut.默认编码"); }
            }
    public static String FileEncoding
            {
                get { return GetValue("Defaut.文件编码"); }
            }
    public static String ClearTocIndex
    {
        get { return GetValue("Defaut.清除目录索引"); }
    }
    public static String CrossReferencesToLinks
    {
        get { return GetValue("Defaut.交叉引用转链接"); }
    }
    public static String HighQualityImages
    {
        get { return GetValue("Defaut.高质量图片"); }
    }
    public static String ShowOriginalImageSize
    {
        get { return GetValue("Defaut.显示图片原始尺寸"); }
    }
    public static String HideEmptyOutlines
    {
        get { return GetValue("Defaut.隐藏无内容的大纲"); }
    }
    /// <summary>
    /// AttachmentPath and SelectAttachment are read like every other property here: a fresh lookup
    /// on each access, with no stored copy.
    /// </summary>
    public static String AttachmentPath
    {
        get { return GetValue("Defaut.附件路径"); }
    }
    public static String SelectAttachment
    {
        get { return GetValue("Defaut.选择附件"); }
    }
        }
        #endregion

        #region 注册

        /// <summary>
        /// Keys start with "Reg.". Reg.Register and Default.Register both fall back to "注册", but
        /// they use different keys, so a file can translate the registration-form button apart from
        /// the menu entry.
        /// </summary>
        public class Reg
        {        
            public static String RegistrationInfo
            {
                get { return GetValue("Reg.注册信息") ; }
            }
            
            public static String MachineCode
            {
                get { return GetValue("Reg.机器码") ; }
            }
            
            public static String LicenseCode
            {
                get { return GetValue("Reg.授权码"); }
            }
            
            public static String HowToBuy
            {
                get { return GetValue("Reg.购买方式"); }
            }
            
            public static String Register
            {
                get { return GetValue("Reg.注册"); }
            }
        }
        #endregion

        #region 关于

        /// <summary>
        /// Keys start with "About.". MSN uses the key "About.MSN", so with no translation it shows
        /// "MSN".
        /// </summary>
        public class About
        {        
             public static String AboutUs
             {
                 get { return GetValue("About.关于我们"); }
             }
             
             public static String CopyrightInfo
             {
                 get { return GetValue("About.版权信息"); }
             }
             
             /// <summary>
             /// Returns only the label text. No version number is read here.
             /// </summary>
             public static String Version
             {
                 get { return GetValue("About.版本"); }
             }
             
             public static String Product
             {
                 get { return GetValue("About.产品"); }
             }
             
             public static String Website
             {
                 get { return GetValue("About.网址"); }
             }
             
             public static String Developer
             {
                 get { return GetValue("About.开发商"); }
             }
             
             public static String Email
             {
                 get { return GetValue("About.电子信箱"); }
             }
            
             public static String MSN
             {
                 get { return GetValue("About.MSN"); }
             }
        }

        #endregion
      
        #region 更新

        /// <summary>
        /// Keys start with "Update.". FormTitle here and in other groups are separate keys, so each
        /// window title is looked up on its own.
        /// </summary>
        public class Update
        {        
            public static String FormTitle
            {
                get { return GetValue("Update.更新升级"); }
            }
            
            public static String ConnectingServer
            {
                get { return GetValue("Update.正在连接服务器"); }
            }
            
            public static String FilesToUpdate
            {
                get { return GetValue("Update.需要更新的文件"); }
            }
            
            public static String AlreadyLatest
            {
                get { return GetValue("Update.您的版本已最新"); }
            }
            
            public static String UpdateSucceeded
            {
                get { return GetValue("Update.升级成功"); }
            }
            
            /// <summary>
            /// Update.Error falls back to "出错". This is a label for display; the property does not
            /// detect or report errors.
            /// </summary>
            public static String Error
            {
                get { return GetValue("Update.出错"); }
            }
            
            public static String TotalProgress
            {
                get { return GetValue("Update.总进度"); }
            }
            
            public static String Current
            {
                get { return GetValue("Update.当前"); }
            }
            
            public static String StartUpdate
            {
                get { return GetValue("Update.开始升级"); }
            }
            
            public static String DownloadFile
            {
                get { return GetValue("Update.下载文件"); }
            }
        }

        #endregion
        
        #region 背景音乐

        /// <summary>
        /// Keys start with "BGMusic.". Browse here and Default.Browse both fall back to "浏览", but a
        /// file can word them separately through their distinct keys.
        /// </summary>
        public class BGMusic
        {        
            public static String FormTitle
            {
                get { return GetValue("BGMusic.背景音乐设置"); }
            }
            
            public static String EnableMusic
            {
                get { return GetValue("BGMusic.启用背景音乐"); }
            }
            
            public static String SongPath
            {
                get { return GetValue("BGMusic.歌曲路径"); }
            }
            
            public static String Browse
            {
                get { return GetValue("BGMusic.浏览"); }
            }
            
            public static String OK
            {
                get { return GetValue("BGMusic.确定"); }
            }
        }

        #endregion
        
        #region 批量合并
        
        /// <summary>
        /// Keys start with "BatchMerge.". Several names, such as FileSource, SourceFolder, Status
        /// and ConvertingFile, repeat in BatchGenerate with that group's own prefix.
        /// </summary>
        public class BatchMerge
        {
            public static String FormTitle
            {
                get { return GetValue("BatchMerge.批量合并"); }
            }
            
            public static String FileSource
            {
                get { return GetValue("BatchMerge.文件来源"); }
            }
            
            public static String SourceFolder
            {
                get { return GetValue("BatchMerge.源文件夹"); }
            }
            
            /// <summary>
            /// Up and Down fall back to "向上" and "向下" when the file lacks them.
            /// </summary>
            public static String Up
            {
                get { return GetValue("BatchMerge.向上"); }
            }
            
            public static String Down
            {
                get { return GetValue("BatchMerge.向下"); }
            }
            
            public static String ControlPanel
            {
                get { return GetValue("BatchMerge.控制面板"); }
            }
            
            public static String Title
            {
                get { return GetValue("BatchMerge.标题"); }
            }
            
            public static String Cover
            {
                get { return GetValue("BatchMerge.封面"); }
            }
            
            public static String Select
            {
                get { return GetValue("BatchMerge.选择"); }
            }
            
            public static String Generate
            {
                get { return GetValue("BatchMerge.生成"); }
            }
            
            public static String Status
            {
                get { return GetValue("BatchMerge.状态"); }
            }
            
            public static String ConvertingFile
            {
                get { return GetValue("BatchMerge.正在转换文件"); }
            }
        }

        #endregion
        
        #region 批量生成

        /// <summary>
        /// Keys start with "BatchGenerate.". This group shares most of its names with BatchMerge
        /// and adds Completed.
        /// </summary>
        public class BatchGenerate
        {
            public static String FormTitle
            {
                get { return GetValue("BatchGenerate.批量生成"); }
            }
            public static String FileSource
            {
                get { return GetValue("BatchGenerate.文件来源"); }
            }
            public static String SourceFolder
            {
                get { return GetValue("BatchGenerate.源文件夹"); }
            }
            public static String Generate
            {
                get { return GetValue("BatchGenerate.生成"); }
            }
            public static String Status
            {
                get { return GetValue("BatchGenerate.状态"); }
            }
            public static String ConvertingFile
            {
                get { return GetValue("BatchGenerate.正在转换文件"); }
            }
            public static String Completed
            {
                get { return GetValue("BatchGenerate.已完成"); }
            }
            
       }

        #endregion
        #region Msg

        /// <summary>
        /// Keys here have no dot. On a miss the whole key becomes the text, so the language file's
        /// Key column must match these strings exactly for a translation to appear.
        /// </summary>
        public class Msg
        {
            public static string SelectWordDocument
            {
                get { return GetValue("请选择word文档"); }
            }
            public static string SelectFolder
            {
                get { return GetValue("请选择文件夹"); }
            }
            public static string TemplateNameExists
            {
                get { return GetValue("对不起模板名称已存在"); }
            }
            public static string TargetFileExistsOverwrite
            {
                get { return GetValue("目标文件已存在是否覆盖"); }
            }
            public static string FolderExistsOverwrite
            {
                get { return GetValue("文件夹已存在是否覆盖"); }
            }
            public static string FileInUseCloseRetry
            {
                get { return GetValue("文件正在使用关闭重试"); }
            }
            public static string AllWordDocuments
            {
                get { return GetValue("所有word文档"); }
            }
            public static string AllHtmlDocuments
            {
                get { return GetValue("所有html文档"); }
            }
            public static string RegisterSucceeded
            {
                get { return GetValue("注册成功"); }
            } 
            public static string PleaseWait
            {
                get { return GetValue("请稍候"); }
            }
            public static string AnalyzingOutline
            {
                get { return GetValue("分析大纲"); }
            }
            public static string GeneratingWeb
            {
                get { return GetValue("正在生成Web"); }
            }
            public static string GeneratingChm
            {
                get { return GetValue("正在生成CHM"); }
            }
            /// <summary>
            /// WordInternalError shows "Word内部异常" when untranslated. Like the other Msg keys, it
            /// has no prefix to strip.
            /// </summary>
            public static string WordInternalError
            {
                get { return GetValue("Word内部异常"); }
            }
            public static string MediaFiles
            {
                get { return GetValue("媒体文件"); }
            } 
            public static string OutlineNotFound
            {
                get { return GetValue("大纲不存在"); }
            }
          
            public static string SplittingChapters
            {
                get { return GetValue("分割章节"); }
            } 
            public static string OptimizingPages
            {
                get { return GetValue("优化页面"); }
            }
            public static string Optimize
            {
                get { return GetValue("优化"); }
            }
            public static string Generate
            {
                get { return GetValue("生成"); }
            }
            /// <summary>
            /// Elapsed returns only the label. Any time value shown next to it is supplied
            /// elsewhere.
            /// </summary>
            public static string Elapsed
            {
                get { return GetValue("耗时"); }
            }  
            public static string ConfirmDeleteTemplate
            {
                get { return GetValue("确定要删除模板"); }
            }
            
            public static string InvalidLicense
            {
                get { return GetValue("无效的授权"); }
            }

            /// <summary>
            /// The key mixes Latin letters with Chinese but has no dot, so on a miss "CHM编码提示" is
            /// returned whole. WebEncodingHint behaves the same way.
            /// </summary>
            public static string ChmEncodingHint
            {
                get { return GetValue("CHM编码提示"); }
            }
            
            public static string WebEncodingHint
            {
                get { return GetValue("WEB编码提示"); }
            }
        }
        #endregion
        
        #region  Web
        /// <summary>
        /// Keys start with "Web.". These look up labels the same way as every other group: the text
        /// after the dot is used when the file has no matching row.
        /// </summary>
        public class Web
        {
            public static String Contents
            {
                get { return GetValue("Web.目录"); }
            }

            public static String Index
            {
                get { return GetValue("Web.索引"); }
            }
            
            public static String Search
            {
                get { return GetValue("Web.搜索"); }
            }

            public static String Bookmarks
            {
                get { return GetValue("Web.书签"); }
            }
            
            /// <summary>
            /// Falls back to "查找的关键字" on a miss, which is longer than the other Web labels.
            /// </summary>
            public static String SearchKeyword
            {
                get { return GetValue("Web.查找的关键字"); }
            }
        
            public static String ListTopics
            {
                get { return GetValue("Web.列出主题"); }
            }
        
            public static String Topic
            {
                get { return GetValue("Web.主题"); }
            }
        
            public static String CurrentTopic
            {
                get { return GetValue("Web.当前主题"); }
            }
        
            public static String SelectTopicToShow
            {
                get { return GetValue("Web.选择显示主题"); }
            }
        
            public static String Delete
            {
                get { return GetValue("Web.删除"); }
            }
        
            public static String Add
            {
                get { return GetValue("Web.添加"); }
            }
        
            /// <summary>
            /// Display is the last Web label, and like the others it is looked up through Lang on
            /// every read.
            /// </summary>
            public static String Display
            {
                get { return GetValue("Web.显示"); }
            }
        }
        #endregion
    }
}
