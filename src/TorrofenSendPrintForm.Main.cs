/*
 * The Torrofen delivery-note form: on load it fills the printers and waves, then a store list
 * headed by an all-stores entry, and shows the first page. BindDgv turns the store, name and date
 * filters into a request, and the shared paginator adds the waves and paging and fills the grid
 * and pager. Query resets to page one before rebinding.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;

namespace WmsApp
{
    public partial class TorrofenSendPrintForm : TabWindow
    {
        private readonly WmsClient client;
        private readonly OrderGrid paginator = new OrderGrid();

        public TorrofenSendPrintForm()
        {
            InitializeComponent();
            client = new WmsClient(getAttributeValue("serverUrl"));
        }

        private void TorrofenSendPrintForm_Load(object sender, EventArgs e)
        {
            OrderGrid.FillPrintersAndWaves(client, cbPrinter, getAttributeValue("obprint"), ccbWave);
            // Index 0 is the all-stores entry with an empty code, so BindDgv sends a store code
            // only when a later index is selected.
            var stores = new List<StoreModel> { new StoreModel { storedCode = "", storedName = "全部" } };
            // If the stores result is null, the list holds only the all-stores entry.
            stores.AddRange(client.Execute(new CustomerStoreRequest { customerCode = UserInfo.CustomerCode }).result ?? new List<StoreModel>());
            cbStore.DisplayMember = "storedName";
            cbStore.ValueMember = "storedCode";
            cbStore.DataSource = stores;
            BindDgv();
        }

        /// <summary>The page of orders in the ticked waves, the store chosen (index 0 is all), the name typed and the ticked dates.</summary>
        private void BindDgv()
        {
            // The trimmed name is always sent, even when empty; the stub server treats an empty
            // name as no filter.
            var request = new ShipmentOrderPageRequest { storedName = tbStoredName.Text.Trim() };
            if (cbStore.SelectedIndex > 0)
            {
                request.storedCode = cbStore.SelectedValue.ToString();
            }
            if (dtBegin.Checked)
            {
                // Taking the date drops the time of day, so the range starts at midnight of the
                // chosen day.
                request.startTime = dtBegin.Value.Date;
            }
            if (dtEnd.Checked)
            {
                // The end is moved to the last second of the chosen day, so a picked day D is sent
                // as D 23:59:59 and that day's orders are included.
                request.endTime = dtEnd.Value.Date.AddDays(1).AddSeconds(-1);
            }
            paginator.Show(client, request, ccbWave, dgv, pageSplit1);
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Starting again from page one keeps a narrower filter from asking for a page past its
            // new total.
            paginator.PageNo = 1;
            BindDgv();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            OrderGrid.PrintTicked(dgv, btnPrint, orderNo => Print(orderNo, 2));
        }

        /// <summary>Customer 52003's reprint of one order: its received lines as a delivery note under 52003's company name.</summary>
        private void PrintIxteMexBuDa(string orderNo)
        {
            PrintBuDa(orderNo, "样例农产有限公司");
        }
    }
}
