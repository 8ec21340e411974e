using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace WordToCHM.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: opens them, finds their controls by name and
    /// answers the message boxes they raise.
    /// </summary>
    public static class Gui
    {
        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// The main window, opened and bound (its Load event has run).
        /// </summary>
        public static Default OpenMain(string file = null)
        {
            Default form = new Default(file);
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static void Close(Form form)
        {
            form.Close();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs action; every message box it opens meanwhile is answered with result. Returns the
        /// texts of the boxes answered.
        /// </summary>
        public static System.Collections.Generic.List<string> Answer(DialogResult result, Action action)
        {
            var texts = new System.Collections.Generic.List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        texts.Add(text == null ? f.Text : (string)text.GetValue(f));
                        foreach (Button b in (Button[])f.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f))
                            if (b != null && b.Text == result.ToString()) b.PerformClick();
                        break;
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Pumps messages until done() holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int seconds = 120)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
