using System.Windows.Forms;
using Wms.Controls;

namespace WmsApp
{
    partial class TorrofenSendPrintForm
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox cbPrinter, cbStore;
        private CheckedComboBox ccbWave;
        private TextBox tbStoredName;
        private DateTimePicker dtBegin, dtEnd;
        private Button btnQuery, btnPrint, btnBuDa, btnMerge, btnBuDaMerge, btnHuiZong, btnBelvifen, btnExport, btnPrintJianYi;
        private DataGridView dgv;
        private PageSplit pageSplit1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbPrinter = new ComboBox { Name = "cbPrinter", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            this.ccbWave = new CheckedComboBox { Name = "ccbWave", Width = 200 };
            this.cbStore = new ComboBox { Name = "cbStore", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            this.tbStoredName = new TextBox { Name = "tbStoredName", Width = 120 };
            // Unticked, a date does not filter the list; the export always takes both.
            this.dtBegin = new DateTimePicker { Name = "dtBegin", Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false, Width = 130 };
            this.dtEnd = new DateTimePicker { Name = "dtEnd", Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false, Width = 130 };
            this.btnQuery = OrderGrid.NewButton("btnQuery", "查询", this.btnQuery_Click);
            this.btnPrint = OrderGrid.NewButton("btnPrint", "打印", this.btnPrint_Click);
            this.btnBuDa = OrderGrid.NewButton("btnBuDa", "补打印", this.btnBuDa_Click);
            this.btnMerge = OrderGrid.NewButton("btnMerge", "合并打印", this.btnMerge_Click);
            this.btnBuDaMerge = OrderGrid.NewButton("btnBuDaMerge", "补打合并打印", this.btnBuDaMerge_Click);
            this.btnHuiZong = OrderGrid.NewButton("btnHuiZong", "A4汇总打印", this.btnHuiZong_Click);
            this.btnBelvifen = OrderGrid.NewButton("btnBelvifen", "样例商超分拣单(A4)", this.btnBelvifen_Click);
            this.btnExport = OrderGrid.NewButton("btnExport", "明细导出", this.btnExport_Click);
            this.btnPrintJianYi = OrderGrid.NewButton("btnPrintJianYi", "检疫单打印", this.btnPrintJianYi_Click);
            this.dgv = OrderGrid.NewGrid(OrderGrid.NewColumn("orderLabel", "订单标签"));
            this.pageSplit1 = new PageSplit { Name = "pageSplit1" };
            this.cbPrinter.SelectedIndexChanged += new System.EventHandler(this.cbPrinter_SelectedIndexChanged);
            this.ccbWave.AllClick += new System.EventHandler(this.ccbWave_AllClick);
            this.ccbWave.ItemClick += new ItemCheckEventHandler(this.ccbWave_ItemClick);
            this.dgv.CellClick += new DataGridViewCellEventHandler(this.dgv_CellClick);
            this.pageSplit1.PageChanged += new System.EventHandler(this.pageSplit1_PageChanged);
            OrderGrid.Lay(this, this.dgv, this.pageSplit1, new Label { Text = "打印机" }, this.cbPrinter, new Label { Text = "波次" }, this.ccbWave,
                new Label { Text = "门店" }, this.cbStore, new Label { Text = "门店名称" }, this.tbStoredName, new Label { Text = "配送日期" }, this.dtBegin, new Label { Text = "至" }, this.dtEnd,
                this.btnQuery, this.btnPrint, this.btnBuDa, this.btnMerge, this.btnBuDaMerge, this.btnHuiZong, this.btnBelvifen, this.btnExport, this.btnPrintJianYi);
            this.Name = "TorrofenSendPrintForm";
            this.Text = "配送单打印";
            this.Load += new System.EventHandler(this.TorrofenSendPrintForm_Load);
        }
    }
}
