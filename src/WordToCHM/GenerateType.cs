/*
 * Three generation types numbered from 1, so default(GenerateType), which is 0, matches no member.
 */
namespace WordToCHM
{
    /// <summary>
    /// 生成CHM的文件类型
    /// </summary>
    public enum GenerateType
    {
        CHM = 1,
        Web = 2,
        Part = 3
    };
}
