/*
 * Checks a serial number against the local network adapter. The constructor strips dashes from the
 * serial and caches the adapter's MAC address, name and physical flag. IsSN then accepts the
 * serial either through a hash lookup in License.GetLicense() or, on a physical adapter, by
 * matching a hash chain derived from MacCode. SNLicense only reflects the lookup path after IsSN
 * has been read.
 */
using System;
using System.Web.Security;

public partial class Chl
{
	private AdapterInfo adinfo;

	private string _Name;

	private string _SN = "";

	private string _MacAddress = null;

	private string _Error = null;

	private bool _Physical = false;

	private AdapterInfo.Adapter ad;

	private bool snLicense = false;

    public Chl(string sn)
    {
        if (!string.IsNullOrEmpty(sn))
        {
            _SN = sn.Replace("-", "");
        }
        try
        {
            adinfo = new AdapterInfo();
            ad = adinfo.LocalAdapter;
            _MacAddress = ad.MacAddress;
            _Name = ad.Name;
            _Physical = ad.Physical;
        }
        catch (Exception e)
        {
            // On failure the adapter fields keep their defaults (null MAC, not physical), so
            // MacCode returns 0 and IsSN can pass only through the license lookup.
            _Error = _Error + "error:" + e.Message;
        }
    }

    public string GetError
    {
        get { return _Error; }
    }

    public string MacAddress
    {
        get { return _MacAddress; }
    }

    public int MacCode
    {
        get
        {
            if (string.IsNullOrEmpty(_MacAddress))
                return 0;
            return GetHashCode(_MacAddress);
        }
    }

    public bool IsSN
    {
        get
        {
            if (License.GetLicense().Contains(Md5(_SN.ToLower())))
            {
                snLicense = true;
                return true;
            }
            if (_Physical)
            {
                // The expected value is GetSN of MacCode minus 5, uppercased, and both sides pass
                // through GetSN again, so hashes are compared. Example: MacCode 1000 gives 995,
                // and the hashing starts from "995".
                string b = GetSN(GetNum(MacCode).ToString()).ToUpper();
                if (GetSN(_SN) == GetSN(b))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
    }

    public bool SNLicense
    {
        get
        {
            return snLicense;
        }
    }

    public string SN
    {
        get { return _SN; }
    }

    public string Name
    {
        get { return _Name; }
    }

    public bool Physical
    {
        get { return _Physical; }
    }

	private string GetSN(string Str)
	{
		if (Str != null && Str != "")
		{
			Str = FormsAuthentication.HashPasswordForStoringInConfigFile(Str.Trim(), "MD5");
			Str = FormsAuthentication.HashPasswordForStoringInConfigFile(Str, "MD5");
			Str = Md5(Str);
		}
		return Str;
	}

	private string Md5(string Str)
	{
		if (Str != null && Str != "")
		{
			Str = FormsAuthentication.HashPasswordForStoringInConfigFile(Str.Trim(), "MD5");
			// Keeps hex characters 8 through 23 of the 32-character MD5 digest, lowercased; null
			// or empty input comes back unchanged.
			Str = Str.Substring(8, 16).ToLower();
		}
		return Str;
	}

	private int GetNum(int n)
	{
		return n - 5;
	}

}
