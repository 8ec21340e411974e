namespace WordToCHM
{
    /// <summary>
    /// 应用程序界面语言
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// 英语-美国
        /// </summary>
        en = 1,
        /// <summary>
        /// Numbering starts at 1; zero is no defined interface language.
        /// </summary>
        zh_CN = 2,
        zh_CHT = 3
    }
}
