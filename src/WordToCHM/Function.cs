using System.IO;
using System.Windows.Forms;

namespace WordToCHM
{
    /// <summary>
    /// 公共函数
    /// </summary>
    internal class Function
    {
        /// <summary>
        /// 界面语言的文件名，也是 baseConfig.Language 中保存的值
        /// </summary>
        public static string LanguageString(Language language)
        {
            switch (language)
            {
                case Language.zh_CN:
                    return "zh-CN";
                case Language.zh_CHT:
                    return "zh-CHT";
                default:
                    return "en";
            }
        }

        /// <summary>
        /// 删除目录；失败时提示关闭文件后重试，并把 ok 设为 false
        /// </summary>
        public static void DeleteDirectory(string path, ref bool ok)
        {
            try
            {
                // A missing directory counts as success.
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                ok = true;
            }
            catch
            {
                ok = false;
                // The message box appears only in interface mode; otherwise failure is reported
                // through ok alone.
                if (Config.UI)
                    MessageBox.Show(Rs.Msg.FileInUseCloseRetry);
            }
        }

        /// <summary>
        /// 删除文件；失败时提示关闭文件后重试，并把 ok 设为 false
        /// </summary>
        public static void DeleteFile(string path, out bool ok)
        {
            try
            {
                // File.Delete does not throw for a missing file, so that case also sets ok to
                // true.
                File.Delete(path);
                ok = true;
            }
            catch
            {
                ok = false;
                if (Config.UI)
                    MessageBox.Show(Rs.Msg.FileInUseCloseRetry);
            }
        }
    }
}
