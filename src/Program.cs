using System;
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
            Application.Run(new Default(args.Length > 0 ? args[0] : null));
        }
    }
}
