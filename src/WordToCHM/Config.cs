using System.Configuration;

namespace WordToCHM
{
    /// <summary>
    /// 程序运行参数：本次生成的选项与会话状态。Default 在生成前填写，HTML2CHM 在生成时读取。
    /// </summary>
    internal class Config
    {
        /// <summary>
        /// 生成类型
        /// </summary>
        public static GenerateType GenerateType = GenerateType.CHM;

        /// <summary>
        /// CHM 选项
        /// </summary>
        public class CHMOptions
        {
            /// <summary>
            /// Used as the CHM title when not empty; otherwise the document title is used.
            /// </summary>
            public static string Title = "";
            /// <summary>
            /// LCID，0 表示按文档编码自动选择
            /// </summary>
            public static int Language = 0;
            public static bool FullTextSearch = true;
            public static bool Bookmarks = false;
            public static bool SaveProjectFiles = false;
            public static OutlineList OutlineList = OutlineList.None;
            public static string Target = "";
        }

        /// <summary>
        /// Web 选项
        /// </summary>
        public class WebOptions
        {
            public static string Title = "";
            /// <summary>
            /// File name of the web entry page. It is written into the target folder and opened
            /// when generation ends.
            /// </summary>
            public static string DefaultPage = "default.html";
            /// <summary>
            /// Empty falls back to utf-8. Pages and the entry page are written in this encoding.
            /// </summary>
            public static string DefaultEncoding = "utf-8";
            public static string Target = "";
        }

        /// <summary>
        /// Word 选项
        /// </summary>
        public class WordOptions
        {
            /// <summary>
            /// 代码页，0 表示使用文档自身的编码
            /// </summary>
            public static int MsoEncoding = 0;
            public static bool Hide_no_content_outline = false;
            public static bool Clear_Table_of_Contents = true;
            public static bool Cross_Reference_to_Hyperlink = true;
            public static bool High_quality_images = true;
            public static bool Original_image_size = false;
            /// <summary>
            /// Copied as a folder under its own name into the output; ignored when empty or
            /// missing.
            /// </summary>
            public static string AttachmentPath = "";
        }

        public static string Template = "default";
        public static bool ShowNumber = true;
        /// <summary>
        /// 生成结束后打开结果
        /// </summary>
        public static bool endShowFile = true;
        public static bool ShowCover = true;
        public static bool ShowHearder = false;
        public static bool ShowFooter = false;
        /// <summary>
        /// Title of the cover topic of each document and of the merged cover.
        /// </summary>
        public static string CoverName = "Cover";
        /// <summary>
        /// 层次数，0 表示所有层次
        /// </summary>
        public static int LayerCount = 0;
        public static bool ShowNavigationButtons = true;
        public static bool ShowRelatedTopics = false;
        public static string RelatedTopicsName = "Related Topics";
        public static string Copyright = "";

        public static bool IsReg = false;
        public static int MacCode = 0;
        public static bool SNLicense = false;
        public static bool InvalidLicense = false;
        public static int OEM = 0;
        public static bool Free = false;
        /// <summary>
        /// 界面模式（主窗口已打开）
        /// </summary>
        public static bool UI = false;
        public static Language Language = Language.en;

        /// <summary>
        /// Read once when the type is initialized; a missing key gives null.
        /// </summary>
        public static string ServiceUrl = ConfigurationManager.AppSettings["ServiceUrl"];
        public static string USAServiceUrl = ConfigurationManager.AppSettings["USAServiceUrl"];
        public static string CNServcieUrl = ConfigurationManager.AppSettings["CNServcieUrl"];
    }
}
