using System.Windows.Forms;
using Wms.Controls;

namespace WmsApp
{
    partial class ElviRoSendPrintForm
    {
        private System.ComponentModel.IContainer components = null;
        private ComboBox cbPrinter;
        private CheckedComboBox ccbWave;
        private Button btnQuery, btnPrint, btnMerge, btnSingleBuDa, btnBuDaMerge, btnHuiZongA4, btnPlanNumHuiZong, btnPrintJianYi;
        private DataGridView dgv;
        private PageSplit pageSplit1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbPrinter = new ComboBox { Name = "cbPrinter", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
            this.ccbWave = new CheckedComboBox { Name = "ccbWave", Width = 220 };
            this.btnQuery = OrderGrid.NewButton("btnQuery", "查询", this.btnQuery_Click);
            this.btnPrint = OrderGrid.NewButton("btnPrint", "打印", this.btnPrint_Click);
            this.btnMerge = OrderGrid.NewButton("btnMerge", "合并打印", this.btnMerge_Click);
            this.btnSingleBuDa = OrderGrid.NewButton("btnSingleBuDa", "补打印", this.btnSingleBuDa_Click);
            this.btnBuDaMerge = OrderGrid.NewButton("btnBuDaMerge", "补打合并打印", this.btnBuDaMerge_Click);
            this.btnHuiZongA4 = OrderGrid.NewButton("btnHuiZongA4", "A4汇总打印", this.btnHuiZongA4_Click);
            this.btnPlanNumHuiZong = OrderGrid.NewButton("btnPlanNumHuiZong", "下单量打印", this.btnPlanNumHuiZong_Click);
            this.btnPrintJianYi = OrderGrid.NewButton("btnPrintJianYi", "检疫单打印", this.btnPrintJianYi_Click);
            this.dgv = OrderGrid.NewGrid(new DataGridViewButtonColumn { Name = "buDa", HeaderText = "补打", Text = "补打", UseColumnTextForButtonValue = true });
            this.pageSplit1 = new PageSplit { Name = "pageSplit1" };
            this.cbPrinter.SelectedIndexChanged += new System.EventHandler(this.cbPrinter_SelectedIndexChanged);
            this.ccbWave.AllClick += new System.EventHandler(this.ccbWave_AllClick);
            this.ccbWave.ItemClick += new ItemCheckEventHandler(this.ccbWave_ItemClick);
            this.dgv.CellClick += new DataGridViewCellEventHandler(this.dgv_CellClick);
            this.dgv.CellContentClick += new DataGridViewCellEventHandler(this.dgv_CellContentClick);
            this.pageSplit1.PageChanged += new System.EventHandler(this.pageSplit1_PageChanged);
            OrderGrid.Lay(this, this.dgv, this.pageSplit1, new Label { Text = "打印机" }, this.cbPrinter, new Label { Text = "波次" }, this.ccbWave,
                this.btnQuery, this.btnPrint, this.btnMerge, this.btnSingleBuDa, this.btnBuDaMerge, this.btnHuiZongA4, this.btnPlanNumHuiZong, this.btnPrintJianYi);
            this.Name = "ElviRoSendPrintForm";
            this.Text = "配送单打印";
            this.Load += new System.EventHandler(this.ElviRoSendPrintForm_Load);
        }
    }
}
