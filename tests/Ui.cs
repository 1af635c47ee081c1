using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>Drives WinForms as a user does: types into a control, and answers the dialogs and
    /// message boxes that an action opens from a WinForms timer that ticks inside their modal loop.</summary>
    static class Ui
    {
        static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

        public static void Type(Control control, string keys)
        {
            foreach (char c in keys)
                wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x0102 /* WM_CHAR */, (IntPtr)c, IntPtr.Zero) });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static Button Button(Form form, string text)
        {
            return All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>Runs the action; each modal form it opens is read (a message box's message, or a
        /// dialog's title) and handed to the next answer, or closed when none is left.</summary>
        public static List<string> Answer(Action action, params Action<Form>[] answers)
        {
            List<string> seen = new List<string>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            Form last = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form top = Application.OpenForms.Cast<Form>().ToList().LastOrDefault(f => f.Modal && f.Visible);
                if (top == null || top == last) return;
                last = top;
                FieldInfo message = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                seen.Add(message != null ? (string)message.GetValue(top) : top.Text);
                // Posted, not called: an answer that opens another modal form must not hold up the tick.
                Action<Form> answer = queue.Count > 0 ? queue.Dequeue() : f => f.Close();
                top.BeginInvoke(answer, top);
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        public static Action<Form> Click(string button)
        {
            return form => Button(form, button).PerformClick();
        }
    }
}
