using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WordToCHM.Tests
{
    /// <summary>
    /// The program reads and writes its data beside its exe (Application.StartupPath), which under
    /// the test host is the host's folder: the data shipped with WordToCHM.exe is copied there for
    /// the tests and removed afterwards, with the files the program wrote. Every test class joins
    /// this collection, so they share it and run one after another (Config is static).
    /// </summary>
    public class ProgramFolder : IDisposable
    {
        public static readonly string Source = AppDomain.CurrentDomain.BaseDirectory;
        private readonly List<string> added = new List<string>();

        public ProgramFolder()
        {
            // as Program.Main does
            System.Text.Encoding.RegisterProvider(new Program.CodePages());
            foreach (string name in new[] { "Config.xml", "help.chm", "Language", "Templates", "music" })
                Add(Path.Combine(Source, name), Path.Combine(Application.StartupPath, name));
            foreach (string name in new[] { "Settings.xml", "Copyright.xml", "copyright.xml", "Template.xml", "template.xml", "update" })
                added.Add(Path.Combine(Application.StartupPath, name));
        }

        private void Add(string source, string target)
        {
            if (File.Exists(target) || Directory.Exists(target)) return;
            added.Add(target);
            if (File.Exists(source)) File.Copy(source, target);
            else Copy(source, target);
        }

        public static void Copy(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source)) File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(source)) Copy(dir, Path.Combine(target, Path.GetFileName(dir)));
        }

        public void Dispose()
        {
            foreach (string path in added)
            {
                if (File.Exists(path)) File.Delete(path);
                else if (Directory.Exists(path)) Directory.Delete(path, true);
            }
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<ProgramFolder>
    {
    }
}
