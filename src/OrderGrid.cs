using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Wms.Controls;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;

namespace WmsApp
{
    /// <summary>
    /// The page of the order grid that a screen shows (its paginator), and what both screens share:
    /// loading printers, waves and a page of orders, printing the ticked orders, and the grid's layout.
    /// </summary>
    internal class OrderGrid
    {
        public int PageNo { get; set; } = 1;

        /// <summary>Lists the installed printers and selects the saved one, and lists the customer's waves.</summary>
        public static void FillPrintersAndWaves(WmsClient client, ComboBox cbPrinter, string savedPrinter, CheckedComboBox ccbWave)
        {
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                cbPrinter.Items.Add(printer);
            }
            cbPrinter.SelectedIndex = cbPrinter.Items.IndexOf(savedPrinter);
            var waves = client.Execute(new CustomerWaveRequest { customerCode = UserInfo.CustomerCode });
            foreach (var wave in waves.result ?? new List<WaveCustomerStoreModel>())
            {
                ccbWave.Items.Add(wave);
            }
        }

        /// <summary>Asks for this page (of the pager's size) of the customer's orders in the ticked waves, shows it in the grid and the total in the pager.</summary>
        public void Show(WmsClient client, ShipmentOrderPageRequest request, CheckedComboBox ccbWave, DataGridView dgv, PageSplit pager)
        {
            request.customerCode = UserInfo.CustomerCode;
            request.waveNames = ccbWave.CheckedItems.Cast<WaveCustomerStoreModel>().Select(p => p.waveName).ToList();
            request.pageNo = PageNo;
            request.pageSize = pager.PageSize;
            var response = client.Execute(request);
            if (response.IsError)
            {
                MessageBox.Show(response.message);
                return;
            }
            dgv.DataSource = response.result.rows;
            pager.PageNo = PageNo;
            pager.TotalCount = response.result.total;
        }

        /// <summary>Prints each ticked order with print, the button disabled meanwhile; asks for a tick when there is none.</summary>
        public static void PrintTicked(DataGridView dgv, Button button, Action<string> print)
        {
            try
            {
                var orderNos = dgv.Rows.Cast<DataGridViewRow>().Where(row => (bool)row.Cells[0].EditedFormattedValue)
                    .Select(row => row.Cells["orderNo"].Value == null ? "" : row.Cells["orderNo"].Value.ToString()).ToList();
                if (orderNos.Count == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                button.Enabled = false;
                foreach (var orderNo in orderNos)
                {
                    print(orderNo);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("打印异常" + ex.Message);
            }
            finally
            {
                button.Enabled = true;
            }
        }

        public static Button NewButton(string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        public static DataGridViewTextBoxColumn NewColumn(string name, string header)
        {
            return new DataGridViewTextBoxColumn { Name = name, DataPropertyName = name, HeaderText = header, ReadOnly = true };
        }

        /// <summary>The order grid: a tick box first, the order's columns, then the extra ones.</summary>
        public static DataGridView NewGrid(params DataGridViewColumn[] extra)
        {
            var dgv = new DataGridView { Name = "dgv", Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoGenerateColumns = false, RowHeadersVisible = false };
            dgv.Columns.Add(new DataGridViewCheckBoxColumn { Name = "check", HeaderText = "", Width = 30 });
            dgv.Columns.AddRange(NewColumn("orderNo", "订单号"), NewColumn("storedCode", "门店编码"), NewColumn("storedName", "门店名称"),
                NewColumn("deliveryDate", "配送日期"), NewColumn("mergeType", "合并打印"), NewColumn("huizongType", "汇总打印"),
                NewColumn("groupCode", "集团编码"), NewColumn("groupName", "集团名称"), NewColumn("chainCode", "连锁编码"), NewColumn("chainName", "连锁名称"));
            dgv.Columns.AddRange(extra);
            return dgv;
        }

        /// <summary>Lays a screen out: the filters and buttons in a top panel, the grid filling, the pager at the bottom.</summary>
        public static void Lay(Form form, DataGridView dgv, PageSplit pager, params Control[] top)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            foreach (var control in top)
            {
                if (control is Label)
                {
                    control.Margin = new Padding(6, 8, 0, 0);
                    control.AutoSize = true;
                }
                panel.Controls.Add(control);
            }
            pager.Dock = DockStyle.Bottom;
            form.Controls.Add(dgv);
            form.Controls.Add(pager);
            form.Controls.Add(panel);
            form.ClientSize = new System.Drawing.Size(1200, 700);
        }
    }
}
