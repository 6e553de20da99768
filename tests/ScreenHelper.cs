using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WmsApp.Tests
{
    /// <summary>
    /// Drives a screen as the program joins it (against the stand-ins test.sh starts): opens it for a
    /// customer, ticks orders, clicks buttons, and records the message boxes shown meanwhile.
    /// </summary>
    public static class ScreenHelper
    {
        public static T Open<T>(string customerCode) where T : Form, new()
        {
            UserInfo.UserName = "tester";
            UserInfo.RealName = "测试员";
            UserInfo.CustomerCode = customerCode;
            UserInfo.CustomerName = "客户" + customerCode;
            T form = null;
            Assert.Empty(Messages(() => { form = new T(); form.Show(); }));
            return form;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static List<string> OrderNos(Form form)
        {
            return Find<DataGridView>(form, "dgv").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["orderNo"].Value).ToList();
        }

        public static void Tick(Form form, params string[] orderNos)
        {
            foreach (DataGridViewRow row in Find<DataGridView>(form, "dgv").Rows)
            {
                row.Cells[0].Value = orderNos.Contains((string)row.Cells["orderNo"].Value);
            }
        }

        /// <summary>Clicks the button (found by name, in the pager too) and returns the texts of the message boxes it showed.</summary>
        public static List<string> Click(Form form, string buttonName)
        {
            return Messages(() => Find<Button>(form, buttonName).PerformClick());
        }

        /// <summary>
        /// Runs the action (a click that prints to the PDF queue) and returns the text of each print job it sent,
        /// in order, read from the job's PostScript that CUPS keeps in its spool (PreserveJobFiles), and the
        /// message boxes shown meanwhile.
        /// </summary>
        public static List<string> Printed(Action action, out List<string> messages)
        {
            var before = new HashSet<string>(Directory.GetFiles("/var/spool/cups", "d*-001"));
            messages = Messages(action);
            return Directory.GetFiles("/var/spool/cups", "d*-001").Where(f => !before.Contains(f)).OrderBy(f => f).Select(Text).ToList();
        }

        private static string Text(string job)
        {
            var gs = Process.Start(new ProcessStartInfo("gs", "-q -dNOPAUSE -dBATCH -sDEVICE=txtwrite -sOutputFile=- " + job) { UseShellExecute = false, RedirectStandardOutput = true });
            string text = gs.StandardOutput.ReadToEnd();
            gs.WaitForExit();
            return string.Join("\n", text.Split('\n').Select(l => System.Text.RegularExpressions.Regex.Replace(l.Trim(), " {2,}", " ")).Where(l => l != ""));
        }

        /// <summary>Runs the action, closing each message box it shows and keeping its text.</summary>
        public static List<string> Messages(Action action)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }
    }
}
