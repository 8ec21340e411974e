/*
 * Three license types valued -1, 0 and 1, so default(LicenseType) is Code, not Default.
 */
namespace WordToCHM
{
    public enum LicenseType
    {
        Default = -1,

        Code = 0,

        File = 1
    }
}
