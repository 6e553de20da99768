using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("WmsApp.Tests")]

namespace Wms.Controls
{
    /// <summary>
    /// A closed box showing its title text that drops down check items under an "all" box.
    /// ItemClick has CheckedListBox.ItemCheck semantics (raised before CheckedItems changes);
    /// AllClick is raised once after the "all" box checked or unchecked every item, which raises no ItemClick.
    /// </summary>
    public class CheckedComboBox : UserControl
    {
        internal readonly CheckBox allBox = new CheckBox { Text = "全部", Dock = DockStyle.Top };
        private readonly CheckedListBox list = new CheckedListBox { CheckOnClick = true, Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly TextBox title = new TextBox { ReadOnly = true, BackColor = SystemColors.Window, Dock = DockStyle.Fill };
        private readonly Panel panel = new Panel();
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty };
        private bool checkingAll;

        public event EventHandler AllClick;
        public event ItemCheckEventHandler ItemClick;

        public CheckedComboBox()
        {
            var arrow = new Button { Dock = DockStyle.Right, Width = 20 };
            arrow.Paint += (s, e) => ControlPaint.DrawComboButton(e.Graphics, arrow.ClientRectangle, ButtonState.Normal);
            arrow.Click += (s, e) => ShowDropDown();
            title.Click += (s, e) => ShowDropDown();
            Controls.Add(title);
            Controls.Add(arrow);
            Height = title.PreferredHeight;

            panel.Controls.Add(list);
            panel.Controls.Add(allBox);
            dropDown.Items.Add(new ToolStripControlHost(panel) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, ControlAlign = ContentAlignment.TopLeft });
            list.ItemCheck += (s, e) => { if (!checkingAll) ItemClick?.Invoke(this, e); };
            allBox.CheckedChanged += (s, e) =>
            {
                checkingAll = true;
                try
                {
                    for (int i = 0; i < list.Items.Count; i++) list.SetItemChecked(i, allBox.Checked);
                }
                finally { checkingAll = false; }
                AllClick?.Invoke(this, EventArgs.Empty);
            };
        }

        public CheckedListBox.ObjectCollection Items { get { return list.Items; } }

        public CheckedListBox.CheckedItemCollection CheckedItems { get { return list.CheckedItems; } }

        /// <summary>Checks or unchecks an item as a click on it does (ItemClick is raised).</summary>
        public void SetItemChecked(int index, bool value)
        {
            list.SetItemChecked(index, value);
        }

        /// <summary>Shows the text in the closed box.</summary>
        public void SetTitleText(string text)
        {
            title.Text = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) dropDown.Dispose();
            base.Dispose(disposing);
        }

        private void ShowDropDown()
        {
            panel.Font = Font;
            // Mono sizes neither the panel nor its host, and centres the panel by a stale size (hence TopLeft).
            panel.Size = new Size(Width, 160);
            dropDown.Items[0].Size = panel.Size;
            dropDown.Show(this, new Point(0, Height));
        }
    }
}
