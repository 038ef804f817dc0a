using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Windows Forms state is per thread, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Com.Sellato.Tests
{
    /// <summary>
    /// Reaches the designer fields and handlers of a form, and closes the dialogs and windows a
    /// call opens, so that a test runs the program's own paths without a person.
    /// </summary>
    static class Ui
    {
        const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object o, string field)
        {
            return (T) o.GetType().GetField(field, ANY).GetValue(o);
        }

        /// <summary>
        /// Runs xdotool on the test display, then lets the windows handle what it did.
        /// </summary>
        public static void Xdotool(string args)
        {
            System.Diagnostics.Process.Start("xdotool", args).WaitForExit();
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        public static object Call(object o, string method, params object[] args)
        {
            Type type = o as Type ?? o.GetType();
            return type.GetMethod(method, ANY).Invoke(o is Type ? null : o, args);
        }

        /// <summary>
        /// Runs the action while a timer closes every form that it opens; gives, in order, what
        /// each closed form showed: a message box's caption and text, else describe(form).
        /// </summary>
        public static List<string> Closing(Action action, Func<Form, string> describe)
        {
            return Closing(action, describe, false);
        }

        /// <summary>
        /// As Closing, but a form with an accept button, such as a file dialog, is accepted.
        /// </summary>
        public static List<string> Closing(Action action, Func<Form, string> describe, bool accept)
        {
            List<string> seen = new List<string>();
            ArrayList before = new ArrayList(Application.OpenForms);
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (before.Contains(form)) continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", ANY);
                    seen.Add(text != null ? form.Text + ": " + text.GetValue(form) : describe(form));
                    if (accept && form.AcceptButton != null) form.AcceptButton.PerformClick(); else form.Close();
                }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); }
            return seen;
        }
    }
}
