using System;
using System.Drawing;
using System.Windows.Forms;

namespace Wms.Controls
{
    /// <summary>
    /// Pager of a grid: first, previous, next and last page buttons and "第x页/共y页".
    /// The screen sets PageSize and, after each query, TotalCount (rows); PageChanged is raised
    /// after the user moves to another page, never before page 1 or past the last page.
    /// </summary>
    public class PageSplit : UserControl
    {
        private readonly Label lblPage = new Label { AutoSize = true, Margin = new Padding(6, 8, 6, 0) };
        private int pageNo = 1, pageSize = 20, totalCount;

        public event EventHandler PageChanged;

        public PageSplit()
        {
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            flow.Controls.Add(NewButton("btnFirst", "首页", () => 1));
            flow.Controls.Add(NewButton("btnPrev", "上一页", () => pageNo - 1));
            flow.Controls.Add(NewButton("btnNext", "下一页", () => pageNo + 1));
            flow.Controls.Add(NewButton("btnLast", "末页", () => PageCount));
            flow.Controls.Add(lblPage);
            Controls.Add(flow);
            Size = new Size(480, 32);
            ShowPage();
        }

        /// <summary>The page shown, 1-based.</summary>
        public int PageNo { get { return pageNo; } set { pageNo = value; ShowPage(); } }

        /// <summary>Rows a page.</summary>
        public int PageSize { get { return pageSize; } set { pageSize = value; ShowPage(); } }

        /// <summary>Rows the last query found in all pages.</summary>
        public int TotalCount { get { return totalCount; } set { totalCount = value; ShowPage(); } }

        private int PageCount
        {
            get { return Math.Max(1, (totalCount + pageSize - 1) / Math.Max(1, pageSize)); }
        }

        private Button NewButton(string name, string text, Func<int> target)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += (s, e) =>
            {
                int page = Math.Max(1, Math.Min(PageCount, target()));
                if (page == pageNo) return;
                PageNo = page;
                PageChanged?.Invoke(this, EventArgs.Empty);
            };
            return button;
        }

        private void ShowPage()
        {
            lblPage.Text = string.Format("第{0}页/共{1}页 ({2}条)", pageNo, PageCount, totalCount);
        }
    }
}
