/*
 * Queries a remote verification service and exposes its answers as read-only flags. The
 * constructor sends a first request; its reply, split on '|', must start with "1" to set Enabled.
 * Only then does a second request fetch an XML table whose first row fills the version, update and
 * license fields. Both requests carry the MAC code, formatted serial, version, free and
 * registration flags and language. Any exception is swallowed, so a failed or partial check leaves
 * the remaining fields at their initial values.
 */
namespace WordToCHM
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Net;
    using System.Text;

    public class VerifyClass
    {
        private bool enabled = false;
        private bool execVerify = false;
        private bool existNewVersion = false;
        private bool forceUpdate = false;
        /// <summary>
        /// These initial values are what callers see whenever the service is unreachable or
        /// disabled, or omits a column.
        /// </summary>
        private LicenseDisableCode licenseDisableCode = LicenseDisableCode.无效许可;
        private LicenseState licenseState = LicenseState.许可状态未知;
        private LicenseType licenseType = LicenseType.Default;
        private string newVersion = "";
        private bool tipsUpdate = false;

        public VerifyClass()
        {
            try
            {
                // The two URLs differ only in the action=true parameter: the first is the enable
                // check, the second the data query.
                string str = "http://www.converter-update.example/update1.1/Verify.aspx?action=true&mac={0}&sn={1}&version={2}&free={3}&isreg={4}&lang={5}";
                object[] args = new object[] { Config.MacCode, this.SNFormat(baseConfig.SN), About.Version, Config.Free ? 1 : 0, Config.IsReg ? 1 : 0, Function.LanguageString(Config.Language) };
                string url = string.Format(str, args);
                string str3 = "http://www.converter-update.example/update1.1/Verify.aspx?mac={0}&sn={1}&version={2}&free={3}&isreg={4}&lang={5}";
                object[] objArray2 = new object[] { Config.MacCode, this.SNFormat(baseConfig.SN), About.Version, Config.Free ? 1 : 0, Config.IsReg ? 1 : 0, Function.LanguageString(Config.Language) };
                string str2 = string.Format(str3, objArray2);
                List<string> global = this.GetGlobal(url);
                // When GetGlobal fails it splits an empty string, giving a single empty element,
                // so Enabled stays false and no second request is sent.
                if (((global != null) && (global.Count > 0)) && (global[0] == "1"))
                {
                    this.enabled = true;
                }
                if (this.enabled)
                {
                    DataTable xml = this.GetXml(str2);
                    // Every column is optional, and the fields are filled in order. An unboxing
                    // cast fails when a column is not typed as int; it throws into the catch and
                    // leaves all later fields at their defaults.
                    if (xml.Rows.Count > 0)
                    {
                        if (xml.Columns.Contains("NewVersion"))
                        {
                            this.newVersion = (string) xml.Rows[0]["NewVersion"];
                        }
                        if (xml.Columns.Contains("ExistNewVersion"))
                        {
                            this.existNewVersion = ((int) xml.Rows[0]["ExistNewVersion"]) != 0;
                        }
                        if (xml.Columns.Contains("LicenseType"))
                        {
                            this.licenseType = (LicenseType) ((int) xml.Rows[0]["LicenseType"]);
                        }
                        if (xml.Columns.Contains("LicenseState"))
                        {
                            this.licenseState = (LicenseState) ((int) xml.Rows[0]["LicenseState"]);
                        }
                        if (xml.Columns.Contains("LicenseDisableCode"))
                        {
                            this.licenseDisableCode = (LicenseDisableCode) ((int) xml.Rows[0]["LicenseDisableCode"]);
                        }
                        if (xml.Columns.Contains("TipsUpdate"))
                        {
                            this.tipsUpdate = ((int) xml.Rows[0]["TipsUpdate"]) != 0;
                        }
                        if (xml.Columns.Contains("ForceUpdate"))
                        {
                            this.forceUpdate = ((int) xml.Rows[0]["ForceUpdate"]) != 0;
                        }
                        if (xml.Columns.Contains("ExecVerify"))
                        {
                            this.execVerify = ((int) xml.Rows[0]["ExecVerify"]) != 0;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does not throw on network errors: a failed request leaves the text empty, and the result
        /// is the single element "". Example: the reply "1|abc" yields ["1", "abc"].
        /// </summary>
        private List<string> GetGlobal(string url)
        {
            List<string> list = new List<string>();
            string str = "";
            try
            {
                CookieContainer cookieContainer = new CookieContainer();
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                request.UserAgent = "Valretec Word-2-CHM " + About.Version;
                // 0x1388 milliseconds sets a five-second limit on the request.
                request.Timeout = 0x1388;
                request.CookieContainer = cookieContainer;
                HttpWebResponse response = (HttpWebResponse) request.GetResponse();
                StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                str = reader.ReadToEnd();
                reader.Close();
                response.Close();
            }
            catch
            {
            }
            foreach (string str2 in str.Split(new char[] { '|' }))
            {
                list.Add(str2);
            }
            return list;
        }

        /// <summary>
        /// Unlike GetGlobal, this lets network and parse errors propagate to the constructor's
        /// catch. The new DataTable starts with no columns, so the reply must carry an inline
        /// schema that defines the columns and their types for the int casts to succeed.
        /// </summary>
        private DataTable GetXml(string url)
        {
            CookieContainer cookieContainer = new CookieContainer();
            HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
            request.UserAgent = "Valretec Word-2-CHM " + About.Version;
            request.Timeout = 0x1388;
            request.CookieContainer = cookieContainer;
            HttpWebResponse response = (HttpWebResponse) request.GetResponse();
            StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            string s = reader.ReadToEnd();
            reader.Close();
            response.Close();
            Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(s));
            DataTable table = new DataTable();
            table.ReadXml(stream);
            return table;
        }

        /// <summary>
        /// Normalizes the stored serial for the query string. Null or empty gives null, and 16
        /// characters without dashes become four dash-joined groups of four. A 19-character value
        /// with a dash is only uppercased, and anything else gives "". Example: " abcd1234efgh5678
        /// " trims to 16 characters and becomes "ABCD-1234-EFGH-5678".
        /// </summary>
        private string SNFormat(string sn)
        {
            if (string.IsNullOrEmpty(sn))
            {
                return null;
            }
            sn = sn.Trim();
            if ((sn.Length == 0x10) && !sn.Contains("-"))
            {
                string str = sn.Substring(0, 4);
                string str2 = sn.Substring(4, 4);
                string str3 = sn.Substring(8, 4);
                string str4 = sn.Substring(12, 4);
                string str5 = "{0}-{1}-{2}-{3}";
                object[] args = new object[] { str, str2, str3, str4 };
                return string.Format(str5, args).ToUpper();
            }
            // 19 is 16 characters plus three dashes, but only the length and the presence of one
            // dash are checked.
            if ((sn.Length == 0x13) && sn.Contains("-"))
            {
                return sn.ToUpper();
            }
            return "";
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
        }

        public bool ExecVerify
        {
            get
            {
                return this.execVerify;
            }
        }

        public bool ExistNewVersion
        {
            get
            {
                return this.existNewVersion;
            }
        }

        public bool ForceUpdate
        {
            get
            {
                return this.forceUpdate;
            }
        }

        public LicenseDisableCode LicenseDisableCode
        {
            get
            {
                return this.licenseDisableCode;
            }
        }

        public LicenseState LicenseState
        {
            get
            {
                return this.licenseState;
            }
        }

        public LicenseType LicenseType
        {
            get
            {
                return this.licenseType;
            }
        }

        public string NewVersion
        {
            get
            {
                return this.newVersion;
            }
        }

        public bool TipsUpdate
        {
            get
            {
                return this.tipsUpdate;
            }
        }
    }
}
