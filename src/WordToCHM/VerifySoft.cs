/*
 * Applies the remote verification result to the shared Config flags, acting only when the service
 * enabled itself and asked for verification; if the service is unreachable, Config stays
 * unchanged.
 */
namespace WordToCHM
{
	internal class VerifySoft
	{
        public static void Verify()
        {
            VerifyClass vc = new VerifyClass();
            if (vc.Enabled && vc.ExecVerify)
            {
                if (Config.IsReg)
                {
                    try
                    {
                        // Registered copies lose registration only when the state is 许可状态未知 or
                        // numeric 0.
                        if (vc.LicenseState == LicenseState.许可状态未知 || (int)vc.LicenseState == 0)
                        {
                            Config.IsReg = false;
                            Config.InvalidLicense = true;
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    Config.SNLicense = false;
                    Config.IsReg = false;
                    Config.InvalidLicense = true;
                }
            }
        }
    }
}
