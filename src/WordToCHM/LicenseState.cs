/*
 * Three license states valued -1, 0 and 1, reusing LicenseDisableCode's values and its 0 name.
 */
namespace WordToCHM
{
    public enum LicenseState
    {
        许可状态未知 = -1,

        许可错误= 0,

        许可已超时 = 1
    }
}
