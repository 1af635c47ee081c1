/*
 * Builds a form in code, with no designer, holding one ReaderInfo and two buttons whose Click
 * handlers call its ShowInfo and SetTime; Application.Run shows it and returns once it closes.
 */
using System;
using System.Windows.Forms;
using ControlsLib;

namespace ReaderInfoExample
{
    /// <summary>
    /// Hosts a ReaderInfo: tick its box, type the reader's address, then Show info or Set time.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs the single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "ReaderInfo example";
            form.ClientSize = new System.Drawing.Size(360, 80);
            ReaderInfo info = new ReaderInfo();
            info.Location = new System.Drawing.Point(4, 8);
            Button show = new Button();
            show.Text = "Show info";
            show.SetBounds(4, 52, 100, 23);
            show.Click += delegate { info.ShowInfo(); };
            Button setTime = new Button();
            setTime.Text = "Set time";
            setTime.SetBounds(110, 52, 100, 23);
            setTime.Click += delegate { info.SetTime(); };
            // The buttons sit side by side at y 52, below the ReaderInfo placed at y 8.
            form.Controls.AddRange(new Control[] { info, show, setTime });
            Application.Run(form);
        }
    }
}
