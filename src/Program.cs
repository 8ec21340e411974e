/*
 * Starts the Windows Forms application: registers an encoding provider that passes code-page
 * lookups to CodePagesEncodingProvider, then runs the Default form with the first command-line
 * argument or null.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace WordToCHM
{
    internal static class Program
    {
        /// <summary>
        /// 程序入口：WordToCHM.exe [Word文档]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Registration happens before the form is built, so encodings requested while the form
            // runs can be resolved through this provider.
            Encoding.RegisterProvider(new CodePages());
            Application.Run(new Default(args.Length > 0 ? args[0] : null));
        }

        /// <summary>
        /// Windows 的代码页，Mono 缺少其中的一些（如 ISO-8859-13）；代码页 0 仍由运行时给出，这个提供者在 Mono 上取不到它
        /// </summary>
        internal class CodePages : EncodingProvider
        {
            public override Encoding GetEncoding(int codepage)
            {
                return codepage == 0 ? null : CodePagesEncodingProvider.Instance.GetEncoding(codepage);
            }

            public override Encoding GetEncoding(string name)
            {
                return CodePagesEncodingProvider.Instance.GetEncoding(name);
            }
        }
    }
}
