namespace WordToCHM
{
    /// <summary>
    /// 章节包含列表文件集合
    /// </summary>
    public enum OutlineList
    {
        /// <summary>
        /// 默认不包含任何文件
        /// </summary>
        None,
    
        /// <summary>
        /// 生成C#语言的章节
        /// </summary>
        CSharp_cs,
      
        /// <summary>
        /// 生成C++语言的章节
        /// </summary>
        C2_hpp,
       
        /// <summary>
        /// 生成VB.NET语言的章节
        /// </summary>
        VB_NET_vb,
      
        /// <summary>
        /// 生成C语言的章节
        /// </summary>
        C_h,
       
        /// <summary>
        /// 生成Delphi语言的章节
        /// </summary>
        Delphi_pas,
       
        /// <summary>
        /// 生成XML章节
        /// </summary>
        XML,
    }
}
