/*
 * Exercises three features of the program against local resources: the background-music dialog's
 * saved choices and playback during generation, the update dialog's comparison of local files with
 * a folder served by an UpdateServer on a free loopback port, and the main window's ad panel.
 * FreePort supplies the ports. CheckForUpdates opens the update dialog and waits for its list to
 * settle before the tests read it. Every test shares the static Config and baseConfig through the
 * "Program" collection, so the music test restores its settings in a finally block and the servers
 * are stopped before the forms are closed.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WordToCHM.Tests
{
    /// <summary>
    /// Background music (on the media player stand-in), Check for updates and the ad panel (on the
    /// update server stand-in, served on this machine).
    /// </summary>
    [Collection("Program")]
    public class MusicUpdateTests
    {
        /// <summary>
        /// Binds a listener to port 0 so the system picks an unused loopback port, reads the number
        /// it was given, then releases it so UpdateServer can bind the same port.
        /// </summary>
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void MusicChoicesAreKeptAndTheSongPlaysWhileGenerating()
        {
            // The song is written with zero bytes; the assertions below look only at the path
            // handed to the player and the state it reports.
            string song = Path.Combine(Documents.NewFolder(), "song.mp3");
            File.WriteAllBytes(song, new byte[0]);
            // The document to convert is created in the song's new folder, and the generated .chm
            // is expected beside it, as the last assertion checks.
            string doc = Documents.WebPage(Path.GetDirectoryName(song));
            Default main = Gui.OpenMain(doc);
            try
            {
                // Owner is set to the main window before Show, and the dialog is opened a second
                // time so the new instance shows what pressing OK kept.
                UI.BackgroundMusic music = new UI.BackgroundMusic { Owner = main };
                music.Show();
                Gui.Find<CheckBox>(music, "cbxEnable").Checked = true;
                Gui.Find<TextBox>(music, "tbxSongPath").Text = song;
                Gui.Find<Button>(music, "btnOK").PerformClick();
                music = new UI.BackgroundMusic { Owner = main };
                music.Show();
                Application.DoEvents();
                Assert.True(Gui.Find<CheckBox>(music, "cbxEnable").Checked);
                Assert.Equal(song, Gui.Find<TextBox>(music, "tbxSongPath").Text);
                Gui.Close(music);
                // baseConfig is initialized before the checks, so the asserted lock state and path
                // are the values it loads.
                baseConfig.Initialize();
                Assert.True(baseConfig.MusicLockState);
                Assert.Equal(song, baseConfig.MusicPath);

                Button generate = Gui.Find<Button>(main, "btnGenerate");
                generate.PerformClick();
                // The Generate button is re-enabled when generation ends; WaitFor pumps messages
                // for up to 120 seconds and returns false, failing the assert, if that never
                // happens.
                Assert.True(Gui.WaitFor(() => generate.Enabled));
                Assert.Equal(song, main.myPlayer.URL);
                Assert.Equal(WMPLib.WMPPlayState.wmppsPlaying, main.myPlayer.playState);
                Assert.True(File.Exists(Path.ChangeExtension(doc, ".chm")));
            }
            finally
            {
                // The music settings are switched off and saved whatever the outcome, since the
                // other tests in the collection share the same settings.
                baseConfig.MusicLockState = false;
                baseConfig.MusicPath = "";
                baseConfig.Save();
                Gui.Close(main);
            }
        }

        /// <summary>
        /// Points the update dialog at serviceUrl in English, shows it and waits up to 30 seconds
        /// until the first line is no longer the connecting text or the last line starts with the
        /// error prefix. The list is returned even if the wait timed out, and the form comes back
        /// through out so the caller can close it.
        /// </summary>
        private static ListBox CheckForUpdates(string serviceUrl, out UI.Update form)
        {
            Config.Language = Language.en;
            Config.USAServiceUrl = serviceUrl;
            // the dialog checks on its own thread, and changes its list on the window's
            Control.CheckForIllegalCrossThreadCalls = true;
            // Cross-thread checking stays on only while the dialog starts and is switched back off
            // in finally, even if creating or showing the dialog throws.
            try
            {
                form = new UI.Update();
                form.Show();
                ListBox list = Gui.Find<ListBox>(form, "lbxFileList");
                Gui.WaitFor(() => list.Items.Count > 0 && ((string)list.Items[0] != Rs.Update.ConnectingServer || ((string)list.Items[list.Items.Count - 1]).StartsWith(Rs.Update.Error)), 30);
                return list;
            }
            finally { Control.CheckForIllegalCrossThreadCalls = false; }
        }

        [Fact]
        public void CheckForUpdatesListsTheChangedAndNewFilesAndDownloadsThem()
        {
            // The served folder mirrors the program folder: zh-CN.xml is copied unchanged, en.xml
            // gets different content, and readme.txt and empty.txt are extra, so exactly three
            // entries are expected.
            string folder = Documents.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "Language"));
            File.Copy(Path.Combine(Application.StartupPath, "Language", "zh-CN.xml"), Path.Combine(folder, "Language", "zh-CN.xml"));
            File.WriteAllText(Path.Combine(folder, "Language", "en.xml"), "<changed />");
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "new file");
            File.WriteAllText(Path.Combine(folder, "empty.txt"), "");
            int port = FreePort();
            UpdateServer server = new UpdateServer(folder, port);
            server.Start();
            UI.Update form = null;
            try
            {
                ListBox list = CheckForUpdates("http://127.0.0.1:" + port, out form);
                Assert.Equal(Rs.Update.FilesToUpdate, list.Items[0]);
                // Row 0 is the heading; rows 1 to 3 are sorted before they are compared, so the
                // order in which the dialog lists them does not matter.
                Assert.Equal(new[] { "empty.txt", "Language\\en.xml", "readme.txt" }, new[] { (string)list.Items[1], (string)list.Items[2], (string)list.Items[3] }.OrderBy(s => s));
                Assert.True(Gui.Find<Button>(form, "btnStartUpdate").Enabled);
                // the download step of Start update, without the restart that follows it
                MethodInfo down = typeof(UI.Update).GetMethod("DownFile", BindingFlags.Instance | BindingFlags.NonPublic);
                string target = Path.Combine(Documents.NewFolder(), "en.xml");
                // DownFile is private and reached by reflection. The target lies outside the
                // program folder, so the program's own en.xml is left untouched.
                down.Invoke(form, new object[] { "http://127.0.0.1:" + port + "/update1.1/files/Language/en.xml", target, 3 });
                Assert.Equal("<changed />", File.ReadAllText(target));
                // a file of no bytes comes with no length to read up to
                down.Invoke(form, new object[] { "http://127.0.0.1:" + port + "/update1.1/files/empty.txt", target, 3 });
                // The same target is reused, so the empty result shows that the zero-byte download
                // replaced the earlier content instead of leaving it.
                Assert.Equal("", File.ReadAllText(target));
                Gui.Close(form);

                // With the changed and extra files removed, the server folder matches the local
                // one, so the second check must list only AlreadyLatest and leave Start update
                // disabled.
                File.Delete(Path.Combine(folder, "Language", "en.xml"));
                File.Delete(Path.Combine(folder, "readme.txt"));
                File.Delete(Path.Combine(folder, "empty.txt"));
                list = CheckForUpdates("http://127.0.0.1:" + port, out form);
                Assert.Equal(new object[] { Rs.Update.AlreadyLatest }, new System.Collections.ArrayList(list.Items).ToArray());
                Assert.False(Gui.Find<Button>(form, "btnStartUpdate").Enabled);
            }
            finally
            {
                // form is still null here if CheckForUpdates threw before creating the dialog,
                // hence the check.
                server.Stop();
                if (form != null) Gui.Close(form);
            }
            // no server
            ListBox stopped = CheckForUpdates("http://127.0.0.1:" + FreePort(), out form);
            // A freshly chosen port has nothing listening on it, so the dialog's last line must
            // start with the error prefix.
            Assert.StartsWith(Rs.Update.Error, (string)stopped.Items[stopped.Items.Count - 1]);
            Gui.Close(form);
        }

        [Fact]
        public void UnregisteredMainWindowShowsTheServersAdPage()
        {
            int port = FreePort();
            UpdateServer server = new UpdateServer(Documents.NewFolder(), port);
            server.Start();
            // The service URL is set before the window opens, so its ad request goes to this
            // server.
            Config.USAServiceUrl = "http://127.0.0.1:" + port;
            Default main = Gui.OpenMain();
            try
            {
                // the panel is shown once the ad page answers; Mono's WebBrowser has no engine to draw it
                Assert.True(Gui.WaitFor(() => Gui.Find<WebBrowser>(main, "webBrowser1").Visible, 30));
                // The ad URL carries the language, the program version and the machine code as
                // query values, and Default.WebState must return true for it.
                Assert.True(Default.WebState("http://127.0.0.1:" + port + "/ad.aspx?lang=en&version=" + About.Version + "&maccode=" + Config.MacCode, 5));
            }
            finally
            {
                server.Stop();
                Gui.Close(main);
            }
            // Config.USAServiceUrl still points at the stopped server, so the panel must stay
            // hidden; this WaitFor gives up after 3 seconds, and that false result is what the
            // test expects.
            main = Gui.OpenMain();
            try
            {
                Assert.False(Gui.WaitFor(() => Gui.Find<WebBrowser>(main, "webBrowser1").Visible, 3));
            }
            finally { Gui.Close(main); }
        }
    }
}
