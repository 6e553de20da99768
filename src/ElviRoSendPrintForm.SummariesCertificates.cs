/*
 * Prints outbound paperwork for the rows ticked in the grid dgv, where column 0 holds each row's
 * checkbox. The outputs are ordered-quantity summaries grouped by delivery date and group,
 * inspection tables per chain and delivery date, and single-order reprints. Each button handler
 * first counts ticked rows and stops with a message when there are none, then disables its button
 * and re-enables it in finally, so an early return or an exception cannot leave it locked. The
 * summary methods fetch detail lines through the shared client, fill an OutBoundPrint on a fixed
 * custom page and send it to the printer named in cbPrinter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Wms.Controls;
using WmsSDK;
using WmsSDK.Model;
using Wms.Print;
using System.Drawing.Printing;
using WmsSDK.Request;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
        /// <summary>
        /// Sends the task codes with the logged-in customer code, so the server scopes the lines to
        /// that customer. When the response is an error, nothing is printed and, unlike
        /// PrinPlanNumHuiZong, no message is shown.
        /// </summary>
        private void PrinHuiZongValbeTra(List<string> taskCodes, string title, int printModel)
        {
            var request = new ElviRoOutBoundDetailHuiZongPrintRequest();
            request.taskCodes = taskCodes;
            request.customerCode = UserInfo.CustomerCode;

            var response = client.Execute(request);
            if (!response.IsError)
            {
                var list = response.result.detailList;
                // A printModel of 1 overwrites each line's deliveryNum with planNum, so the
                // ordered quantity is printed and also used by the filter below. Example: a line
                // with planNum 5 and deliveryNum 0 is kept with 5 under model 1, but dropped under
                // any other model.
                if (printModel == 1)//下单量
                {
                    foreach (var updateModel in list) { updateModel.deliveryNum = updateModel.planNum; }
                }
                // Lines whose quantity is zero or negative are dropped, and the rest are sorted by
                // category name only, so lines in the same category keep no defined order among
                // themselves.
                list = list.Where(p => p.deliveryNum > 0).OrderBy(p => p.categoryName).ToList();

                OutBoundPrint contentPrint;
                // PaperSize and Margins are in hundredths of an inch, so the page is 8.27 by 11
                // inches with 0.1-inch side margins and 0.01-inch top and bottom margins. A null
                // title becomes an empty barcode text instead of failing.
                contentPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                {
                    BarCode = OutBoundHelper.BuildBarCode(title ?? "", 1),
                    //必填                        
                    Header = OutBoundHelper.BuildMelroToHuiZongHeader("", "", ""),
                    //必填
                    MultiHeader1 = OutBoundHelper.BuildHuiZongPrintValbeTraHeader(),

                };
                // The filtered list is first flattened into row arrays and then turned into the
                // table body. The helper pair must match the MultiHeader1 column layout built
                // above.
                var print1 = OutBoundHelper.ToHuiZongPrintValbeTraArrFromList(list);
                contentPrint.Body1 = OutBoundHelper.BuildHuiZongPrintValbeTraBody(print1);
                //必填
                contentPrint.Footer = OutBoundHelper.BuildFooter();
                //必填
                contentPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                contentPrint.PrintElviRo();//直接打印
            }
        }

        /// <summary>
        /// Unlike PrinHuiZongValbeTra, the request carries only the task codes, with no customer
        /// code. An error response is reported to the user with the server's message.
        /// </summary>
        private void PrinPlanNumHuiZong(List<string> taskCodes, string title)
        {
            var request = new ElviRoOutBoundDetailMergePrintRequest();
            request.taskCodes = taskCodes;

            var response = client.Execute(request);
            if (!response.IsError)
            {
                var list = response.result.detailList;
                // The key joins first- and second-level category names with "-". Distinct keeps
                // keys in the order they first appear, so the loop below makes lines with the same
                // category pair contiguous while keeping group order. Example: lines keyed A-x,
                // B-y, A-x become A-x, A-x, B-y.
                var distictCategoryList = list.Select(p => p.categoryName+"-"+p.twoCategoryName).Distinct().ToList();
                List<ShipMentDetailVo> temp = new List<ShipMentDetailVo>();
                foreach (var item in distictCategoryList)
                {
                     var  list1=list.Where(p => p.categoryName+"-"+p.twoCategoryName == item).ToList();
                    temp.AddRange(list1);
                }

                OutBoundPrint contentPrint;
                contentPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                {
                    BarCode = OutBoundHelper.BuildBarCode(title ?? "", 1),
                    //必填                        
                    Header = OutBoundHelper.BuildMelroToHuiZongHeader("", "", ""),
                    //必填
                    MultiHeader1 = OutBoundHelper.BuildHuiZongPrintMelroToPlanNumHeader(),

                };
                // temp holds the same lines as list, only regrouped, so every returned line is
                // printed, including zero-quantity ones.
                var print1 = OutBoundHelper.ToHuiZongPrintMelroToPlanNumArrFromList(temp);
                contentPrint.Body1 = OutBoundHelper.BuildHuiZongPrintMelroToPlanNumBody(print1);
                //必填
                contentPrint.Footer = OutBoundHelper.BuildFooter();
                //必填
                contentPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                contentPrint.PrintElviRo();//直接打印
            }
            else
            {
                // Shows the server's error text. No print job is started for this date and group.
                MessageBox.Show(response.message);
            }
        }

        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {

        }
       
        private void btnPlanNumHuiZong_Click(object sender, EventArgs e)
        {
            try
            {
                int selectCount = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    // EditedFormattedValue reflects the checkbox as the user sees it, including a
                    // tick not yet committed to the cell. The bool cast throws if the cell holds
                    // anything else, and the catch below then reports it.
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        selectCount++;
                    }
                }


                if (selectCount == 0)
                {
                    MessageBox.Show($"请选择要打印的单据");
                    return;
                }

                // Collects a message for every ticked row whose group is not one of the two
                // hard-coded group codes. If any row fails this check, nothing is printed at all.
                string showstr = string.Empty;
                //校验，按门店汇总打印，要求全部门店都支持按下单量打印
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();
                        string groupCode = dgv.Rows[i].Cells["groupCode"].Value == null ? "" : dgv.Rows[i].Cells["groupCode"].Value.ToString();
                        if(groupCode != "CL_NO20230826174340047041" && groupCode != "CL_NO20230824095004594168")
                        {
                            showstr += storedName + "不支持下单量打印";
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(showstr))
                {
                    MessageBox.Show(showstr);
                    return;
                }

                // The button is disabled only after validation passes, so the early returns above
                // leave it untouched.
                btnPlanNumHuiZong.Text = "正在打印...";
                btnPlanNumHuiZong.Enabled = false;


                List<ShipmentModel> shipmentList = new List<ShipmentModel>();
                // prints maps a "deliveryDate@groupCode" key to that pair's order numbers.
                // shipmentList keeps one entry per group code, taking the group name from the
                // first ticked row of that group.
                Dictionary<string, List<string>> prints = new Dictionary<string, List<string>>();
                //组打印
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string groupCode = dgv.Rows[i].Cells["groupCode"].Value == null ? "" : dgv.Rows[i].Cells["groupCode"].Value.ToString();
                        string groupName = dgv.Rows[i].Cells["groupName"].Value == null ? "" : dgv.Rows[i].Cells["groupName"].Value.ToString();

                        if (shipmentList.Where(p => p.groupCode == groupCode).FirstOrDefault() == null)
                        {
                            ShipmentModel shipmentModel = new ShipmentModel();
                            shipmentModel.groupCode = groupCode;
                            shipmentModel.groupName = groupName;
                            shipmentList.Add(shipmentModel);
                        }

                        // Example: delivery date text D and group G1 give the key "D@G1". All
                        // ticked orders sharing both values go into one print job.
                        string title = deliveryDate + "@" + groupCode;
                       
                        if (!prints.ContainsKey(title))
                        {
                            List<string> list = new List<string>();
                            list.Add(orderNo);
                            prints.Add(title, list);
                        }
                        else
                        {
                            // Fetches the existing order list for this key and appends the order
                            // to it, so the list keeps grid row order.
                            var d = prints.Where(p => p.Key == title).FirstOrDefault().Value;
                            
                            d.Add(orderNo);


                            prints[title] = d;
                        }
                    }

                }
                foreach (var kvp in prints)
                {
                    string name = "";
                    string time = "";

                    // The part after '@' is the group code. It is always present in shipmentList
                    // because the loop above adds every group it keys. The date part loses its
                    // midnight time text, and the date plus group name becomes the barcode title.
                    // Each key produces one print job.
                    name = shipmentList.Where(p => p.groupCode == kvp.Key.Split('@')[1]).FirstOrDefault().groupName;
                    time = kvp.Key.Split('@')[0].Replace("00:00:00", "").Trim();
                    PrinPlanNumHuiZong(kvp.Value, time + name);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining jobs. Jobs already sent stay printed.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btnPlanNumHuiZong.Enabled = true;
                // Restores the caption that was replaced with the printing notice.
                btnPlanNumHuiZong.Text = "下单量打印";
            }
        }

        private void btnPrintJianYi_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled before validation. The returns below still pass through finally, which
                // re-enables the button.
                btnPrintJianYi.Enabled = false;
                int selectCount = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        selectCount++;
                    }
                }
                if (selectCount == 0)
                {
                    MessageBox.Show($"请选择要打印的门店");
                    return;
                }
                List<ShipmentModel> shipmentList = new List<ShipmentModel>();
                //组打印
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string chainCode = dgv.Rows[i].Cells["chainCode"].Value == null ? "" : dgv.Rows[i].Cells["chainCode"].Value.ToString();
                        // Rows without a chain code are skipped. Rows sharing a delivery date and
                        // chain code collapse into one entry, so each pair prints at most once.
                        if (!string.IsNullOrEmpty(chainCode))
                        {
                            string chainName = dgv.Rows[i].Cells["chainName"].Value == null ? "" : dgv.Rows[i].Cells["chainName"].Value.ToString();

                            if (shipmentList.Where(p => p.deliveryDate == deliveryDate && p.chainCode == chainCode).FirstOrDefault() == null)
                            {
                                ShipmentModel shipmentModel = new ShipmentModel();
                                shipmentModel.chainCode = chainCode;
                                shipmentModel.chainName = chainName;
                                shipmentModel.deliveryDate = deliveryDate;
                                shipmentList.Add(shipmentModel);
                            }
                        }
                    }
                }
                // Reached when ticked rows exist but none carries a chain code.
                if (shipmentList.Count == 0)
                {
                    MessageBox.Show($"没有可打印的检疫单");
                    return;
                    
                }
                foreach (ShipmentModel shipment in shipmentList)
                {
                    // One request per chain and delivery date pair. The delivery date text is sent
                    // as startTime. Error responses and empty lists are skipped silently.
                    var request = new ElviRoDetailByChainRequest();
                    request.startTime = shipment.deliveryDate;
                    request.chainCode = shipment.chainCode;
                    request.customerCode = UserInfo.CustomerCode;
                    var response = client.Execute(request);
                    if (!response.IsError)
                    {
                        List<ElviroSaleOrderDetail> list = response.result;
                        if (list != null && list.Count !=0 )
                        {
                            // These two hard-coded chain codes get the nine-column layout printed
                            // by printDataTable2. Every other chain gets the six-column layout
                            // printed by printDataTable.
                            if (shipment.chainCode == "CL_NO20240812160451022766_K000498" || shipment.chainCode == "CL_NO20240812160451022766_K000497")
                            {
                                PrintInfo pif = new PrintInfo();
                                pif.autoWidth = false;
                                // One width per column. The array must stay in step with the nine
                                // columns added below.
                                pif.widths = new int[] { 30, 230, 180, 80, 40, 40, 50, 60, 60 };
                                pif.companyName = "示例公司";
                                pif.address = "示例市示例路1号";

                                System.Data.DataTable dt = new System.Data.DataTable();

                                //添加表头
                                System.Data.DataColumn dc1 = new System.Data.DataColumn("序号", Type.GetType("System.Int32"));
                                System.Data.DataColumn dc2 = new System.Data.DataColumn("供应商名称", Type.GetType("System.String"));
                                System.Data.DataColumn dc3 = new System.Data.DataColumn("品相", Type.GetType("System.String"));
                                System.Data.DataColumn dc4 = new System.Data.DataColumn("采购时间", Type.GetType("System.String"));
                                System.Data.DataColumn dc5 = new System.Data.DataColumn("数量", Type.GetType("System.String"));
                                System.Data.DataColumn dc6 = new System.Data.DataColumn("产地", Type.GetType("System.String"));
                                System.Data.DataColumn dc7 = new System.Data.DataColumn("抑制率", Type.GetType("System.String"));
                                System.Data.DataColumn dc8 = new System.Data.DataColumn("结果", Type.GetType("System.String"));
                                System.Data.DataColumn dc9 = new System.Data.DataColumn("检验人", Type.GetType("System.String"));



                                dt.Columns.Add(dc1);
                                dt.Columns.Add(dc2);
                                dt.Columns.Add(dc3);
                                dt.Columns.Add(dc4);
                                dt.Columns.Add(dc5);
                                dt.Columns.Add(dc6);
                                dt.Columns.Add(dc7);
                                dt.Columns.Add(dc8);
                                dt.Columns.Add(dc9);

                                Random random = new Random();
                                for (int i = 0; i < list.Count; i++)
                                {
                                    System.Data.DataRow dr = dt.NewRow();
                                    // Row numbers start at 1 and follow the order of the server's
                                    // list.
                                    dr[0] = i + 1;
                                    dr[1] = "示例公司";
                                    dr[2] = list[i].customerGoodsName;
                                    // Removes the midnight time text from the delivery date,
                                    // leaving the date part and any surrounding spaces.
                                    dr[3] = shipment.deliveryDate.Replace("00:00:00", "");
                                    // "f0" rounds to a whole number, for example 12.6 becomes
                                    // "13".
                                    dr[4] = list[i].sortingNum.ToString("f0");
                                    dr[5] = "山东";
                                    if(i % 3 == 0)
                                    {
                                        dr[5] = "河北";
                                    }

                                    var num = random.Next(8, 15);
                                    dr[6] = num.ToString() + "%";
                                    dr[7] = "合格";
                                    dr[8] = "张三";
                                    dt.Rows.Add(dr);
                                }

                                HCPrintcs f = new HCPrintcs();
                                // list[0] is safe here because the list was checked to be
                                // non-empty. Its seqNo stands for the whole table.
                                f.printDataTable2(dt, pif, shipment.chainName, list[0].seqNo, shipment.deliveryDate, cbPrinter.Text);
                                
                            }
                            else
                            {
                                PrintInfo pif = new PrintInfo();
                                pif.autoWidth = false;
                                // Six widths for the six columns added below.
                                pif.widths = new int[] { 30, 200, 200, 70, 70, 190 };
                                pif.companyName = "示例公司";
                                pif.address = "示例市示例路2号";

                                System.Data.DataTable dt = new System.Data.DataTable();

                                //添加表头
                                System.Data.DataColumn dc1 = new System.Data.DataColumn("序号", Type.GetType("System.Int32"));
                                System.Data.DataColumn dc2 = new System.Data.DataColumn("菜品名称", Type.GetType("System.String"));
                                System.Data.DataColumn dc3 = new System.Data.DataColumn("检测项目", Type.GetType("System.String"));
                                System.Data.DataColumn dc4 = new System.Data.DataColumn("农残评价", Type.GetType("System.String"));
                                System.Data.DataColumn dc5 = new System.Data.DataColumn("判定结果", Type.GetType("System.String"));
                                System.Data.DataColumn dc6 = new System.Data.DataColumn("检测方法", Type.GetType("System.String"));



                                dt.Columns.Add(dc1);
                                dt.Columns.Add(dc2);
                                dt.Columns.Add(dc3);
                                dt.Columns.Add(dc4);
                                dt.Columns.Add(dc5);
                                dt.Columns.Add(dc6);

                                for (int i = 0; i < list.Count; i++)
                                {
                                    System.Data.DataRow dr = dt.NewRow();
                                    // Each goods line gets its own row. The remaining columns hold
                                    // the same fixed text on every row.
                                    dr[0] = i + 1;
                                    dr[1] = list[i].customerGoodsName;
                                    dr[2] = "有机磷类和氨基甲酸脂类农药";
                                    dr[3] = "阴性";
                                    dr[4] = "合格";
                                    dr[5] = "酶抑制(率)法(分光光度法)";
                                    dt.Rows.Add(dr);
                                }

                                HCPrintcs f = new HCPrintcs(); 
                                // Passes the day before delivery as yyyy-MM-dd. If the delivery
                                // text cannot be parsed, Convert.ToDateTime throws, the catch
                                // shows the message, and the remaining chains are not printed.
                                f.printDataTable(dt, pif, shipment.chainName, list[0].seqNo, Convert.ToDateTime(shipment.deliveryDate).AddDays(-1).ToString("yyyy-MM-dd"), cbPrinter.Text);
                            }
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btnPrintJianYi.Enabled = true;
            }
        }

        private void btnSingleBuDa_Click(object sender, EventArgs e)
        {
            try
            {

                int selectCount = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        selectCount++;
                    }
                }


                if (selectCount == 0)
                {
                    MessageBox.Show($"请选择要打印的单据");
                    return;
                }

                btnSingleBuDa.Enabled = false;

                // Collects one order number per ticked row. A row with no order number contributes
                // an empty string, which is still printed.
                List<string> prints = new List<string>();
                //组打印
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();

                        prints.Add(orderNo);
                    }

                }

                foreach (string print in prints)
                {
                    // Customer code "51005" uses PrintBuDaBriteRix. Every other customer uses
                    // PrintBuDa.
                    if (UserInfo.CustomerCode == "51005")
                    {
                        this.PrintBuDaBriteRix(print);
                    }
                    else
                    {
                        PrintBuDa(print);
                    }
                }
            }
            catch (Exception)
            {
                // The exception detail is discarded, and orders after the failing one are not
                // printed.
                MessageBox.Show("打印异常");
            }
            finally
            {
                btnSingleBuDa.Enabled = true;
            }
        }

        /// <summary>
        /// Designer components are released only on an explicit Dispose. Finalizer runs pass false
        /// and skip them, then the base TabWindow cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
