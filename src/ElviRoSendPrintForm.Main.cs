/*
 * The ElviRo delivery-note form: on load it fills the printer and wave lists through OrderGrid and
 * shows the first page of orders. Query goes back to page one before reloading, and Print hands
 * each ticked order number to Print. The form's own paginator keeps the page number between
 * reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WmsSDK;
using WmsSDK.Request;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
        private readonly WmsClient client;
        private readonly OrderGrid paginator = new OrderGrid();

        public ElviRoSendPrintForm()
        {
            InitializeComponent();
            // The client has to exist before the Load handler runs, because that handler uses it
            // to fetch waves and orders.
            client = new WmsClient(getAttributeValue("serverUrl"));
        }

        private void ElviRoSendPrintForm_Load(object sender, EventArgs e)
        {
            OrderGrid.FillPrintersAndWaves(client, cbPrinter, getAttributeValue("obprint"), ccbWave);
            BindDgv();
        }

        private void BindDgv()
        {
            // A new request is built on each call and has no filters of its own; Show adds the
            // customer, the ticked waves, the page and the page size.
            paginator.Show(client, new ShipmentOrderPageRequest(), ccbWave, dgv, pageSplit1);
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // Without this reset, a query with different waves would ask for the current page
            // number, which may be past the end of the new results.
            paginator.PageNo = 1;
            BindDgv();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            OrderGrid.PrintTicked(dgv, btnPrint, orderNo => Print(orderNo, 2));
        }

        /// <summary>
        /// Reprints one order from its received quantities: the order alone goes the merge reprint's way,
        /// keyed "deliveryDate@storedCode" by its grid row.
        /// </summary>
        private void PrintBuDa(string orderNo)
        {
            // First throws if no row on the current page holds this order number; the cell's value
            // is compared as a string.
            var row = dgv.Rows.Cast<DataGridViewRow>().First(r => orderNo.Equals(r.Cells["orderNo"].Value));
            string key = row.Cells["deliveryDate"].Value + "@" + row.Cells["storedCode"].Value;
            // Customer 51005 uses its own merge reprint; every other customer uses the shared one.
            // Either way the list holds just this order.
            if (UserInfo.CustomerCode == "51005")
            {
                PrintBuDaMergeValbeTra(key, new List<string> { orderNo });
            }
            else
            {
                PrintBuDaMerge(key, new List<string> { orderNo });
            }
        }
    }
}
