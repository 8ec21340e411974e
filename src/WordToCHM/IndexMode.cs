namespace WordToCHM
{
    /// <summary>
    /// 索引模式
    /// </summary>
    public enum IndexMode
    {
        /// <summary>
        /// 自动
        /// </summary>
        Auto,
        /// <summary>
        /// 显示
        /// </summary>
        Show,
        /// <summary>
        /// 隐藏
        /// </summary>
        Hide
    };
}
