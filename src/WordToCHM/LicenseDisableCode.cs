/*
 * Three license disable codes valued -1, 0 and 1, with 0 named 许可错误.
 */
namespace WordToCHM
{
    public enum LicenseDisableCode
    {
        无效许可 = -1,

        许可错误= 0,

        许可超时 = 1
    }
}
