/*
 * These are the print and export handlers of the form. They act on the rows ticked in the dgv grid
 * and send requests through client.Execute. Each print handler builds an OutBoundPrint through
 * OutBoundHelper, or fills a table for HCPrintcs, and prints to the printer named in cbPrinter.
 * The summary handler groups selected orders by delivery date and store and prints one sheet per
 * group, the sorting-sheet handler prints one sheet per order, the export handler writes service
 * detail lines to an xls file, and the certificate handler prints one certificate per delivery
 * date and chain. Every handler reports exceptions in a message box and restores its button in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using WmsSDK;
using Wms.Print;
using Wms.Print.BarCode;
using Wms.Print.Service.Grid;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;

namespace WmsApp
{
    public partial class TorrofenSendPrintForm :TabWindow
    {
        /// <summary>
        /// Fetches the combined detail lines for all given order numbers in one request and prints
        /// a single summary sheet. When printModel is 1, each line's deliveryNum is overwritten
        /// with its planNum before printing; btnHuiZong_Click passes 2, so its lines keep the
        /// service's deliveryNum. Store codes "3A" and "4A" select the second header and body
        /// layout, and all other codes use the first. An error response prints nothing and shows no
        /// message.
        /// </summary>
        private void PrinHuiZong(List<string> taskCodes, string title,string storedCode,int printModel)
        {
            TorrofenHuiZongPrintRequest req = new TorrofenHuiZongPrintRequest();
            req.orderNos = taskCodes;
            OutBoundPrintDetailResponse response = client.Execute(req);
            if (!response.IsError)
            {
                List<ShipMentDetailVo> detailVos = response.result.detailList;
                if (printModel == 1)
                {
                    foreach (var item in detailVos)
                    {
                        // The detail objects are the same ones held by response.result, so this
                        // change also shows up in the model passed to the header builder.
                        item.deliveryNum = item.planNum;
                    }
                }
                OutBoundPrintModel model = response.result;
                // PaperSize and Margins are in hundredths of an inch, so the custom page is 8.27
                // by 11 inches with 0.1 inch side margins.
                Wms.Print.OutBoundPrint pr = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),new System.Drawing.Printing.PaperSize("Custom", 827, 1100), 25);
                // The two branches differ only in the multi-header, the array conversion and the
                // body builder; the logo, header and printer settings are the same.
                if (storedCode == "3A" || storedCode=="4A")
                {
                    pr.BarCode = OutBoundHelper.BuildTorrofenLogo(title, 1);
                    pr.Header = OutBoundHelper.BuildTorrofenHuiZongHeader("", model);
                    pr.MultiHeader1 = OutBoundHelper.BuildTorrofenHuiZongPrintHeader2();
                    string[,] data = OutBoundHelper.ToHuiZongPrintTorrofenArrFromList2(detailVos);
                    pr.Body1 = OutBoundHelper.BuildHuiZongPrintTorrofenBody2(data);
                    // The printer is taken from the combo box text at print time, so changing the
                    // selection mid-batch affects later groups.
                    pr.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    pr.Print();
                }
                else
                {
                    pr.BarCode = OutBoundHelper.BuildTorrofenLogo(title, 1);
                    pr.Header = OutBoundHelper.BuildTorrofenHuiZongHeader("", model);
                    pr.MultiHeader1 = OutBoundHelper.BuildTorrofenHuiZongPrintHeader();
                    string[,] data = OutBoundHelper.ToHuiZongPrintTorrofenArrFromList(detailVos);
                    pr.Body1 = OutBoundHelper.BuildHuiZongPrintTorrofenBody(data);
                    pr.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    pr.Print();
                }
            }
        }

        /// <summary>
        /// Prints a store sorting sheet for one order, sending the current user as the printer and
        /// updater. An error response prints nothing and shows its message; the remaining orders in
        /// the batch still print.
        /// </summary>
        private void PrintBelvifenFjd(string taskCode)
        {
            TorrofenOutBoundDetailPrintRequest req = new TorrofenOutBoundDetailPrintRequest();
            req.orderNo = taskCode;
            req.printMan = UserInfo.UserName;
            req.updateUser = UserInfo.UserName;
            OutBoundPrintDetailResponse response = client.Execute(req);
            if (!response.IsError)
            {
                List<ShipMentDetailVo> detailVos = response.result.detailList;
                foreach (ShipMentDetailVo vo in detailVos)
                {
                    // Lines with this second-level category print their delivered quantity as the
                    // planned quantity; other lines keep the planned quantity from the service.
                    if (vo.twoCategoryCode == "102")
                    {
                        vo.planNum = vo.deliveryNum;
                    }
                }
                OutBoundPrintModel model = response.result;
                // For these two store codes, the printed delivery date is moved forward one
                // calendar day. For example, a time of 23:00 becomes 23:00 on the following day,
                // and month ends roll over as DateTime does. The text is rewritten in yyyy-MM-dd
                // HH:mm:ss form. Unparsable date text throws here, and that exception ends the
                // caller's loop.
                if (model.storedCode == "S2871509" || model.storedCode == "S2871505")
                {
                    model.deliveryDate = Convert.ToDateTime(model.deliveryDate).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
                }
                // Uses OutBoundPrint's default paper with a 0.5 inch bottom margin, which leaves
                // room for the footer.
                Wms.Print.OutBoundPrint pr = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 10, 50));
                Code128Rendering.GetCodeAorBImg(taskCode, 70, 1, true);
                pr.BarCode = OutBoundHelper.BuildBarCode("样例商超分拣单", 1);
                pr.Header = OutBoundHelper.BuildBelvifenFenJianHeader(model);
                pr.MultiHeader1 = OutBoundHelper.BuildBelvifenFenJianMultiHeader();
                string[,] data = OutBoundHelper.ToBelvifenFenJianArrFromList(detailVos);
                pr.Body1 = OutBoundHelper.BuildIxteMexFenJianArriveBody(data);
                pr.Footer = OutBoundHelper.BuildFooter();
                pr.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                pr.Print();
            }
            else
            {
                // Only an error response is handled here. An exception thrown anywhere in this
                // method propagates to btnBelvifen_Click, and the orders after it in the batch are
                // not printed.
                MessageBox.Show(response.message);
            }
        }

        /// <summary>
        /// Works in three passes over the grid. The first requires at least one ticked row. The
        /// second rejects the whole batch if any ticked row has a huizongType other than 1. The
        /// third groups order numbers by delivery date and store code. After that, one summary is
        /// printed per group, and nothing is printed before every check has passed.
        /// </summary>
        private void btnHuiZong_Click(object sender, EventArgs e)
        {
            try
            {
                int cnt = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    // EditedFormattedValue includes a tick the user has clicked but not yet
                    // committed, so a just-clicked box counts.
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        cnt++;
                    }
                }
                if (cnt == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                string errorStr = "";
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();
                        // A missing value counts as 0, which means unsupported. Non-numeric text
                        // makes int.Parse throw, and the outer catch shows that message.
                        int huizongType = dgv.Rows[i].Cells["huizongType"].Value == null ? 0 : int.Parse(dgv.Rows[i].Cells["huizongType"].Value.ToString());
                        if (huizongType != 1)//是否支持汇总 0不支持 1支持
                        {
                            // Names are collected for every failing row before returning, so the
                            // user sees all the rejected stores at once. A store ticked on several
                            // rows is listed once per row.
                            errorStr += storedName + "不支持汇总打印;";
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(errorStr))
                {
                    MessageBox.Show(errorStr);
                    return;
                }
                btnHuiZong.Text = "正在打印...";
                btnHuiZong.Enabled = false;
                List<ShipmentModel> stores = new List<ShipmentModel>();
                Dictionary<string, List<string>> pdfs = new Dictionary<string, List<string>>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string taskCode = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();
                        // stores keeps one entry per store code and is used only to look up the
                        // title. The name from the first ticked row of that code is the one used.
                        ShipmentModel finded = stores.Where(p => p.storedCode == storedCode).FirstOrDefault();
                        if (finded == null)
                        {
                            ShipmentModel shipm = new ShipmentModel();
                            shipm.storedCode = storedCode;
                            shipm.storedName = storedName;
                            stores.Add(shipm);
                        }
                        // The key joins the raw date text and the store code with '@'. For
                        // example, date text D and store 3A give "D@3A", so rows share a summary
                        // only when both parts match exactly.
                        string pdfKey = deliveryDate + "@" + storedCode;
                        if (!pdfs.ContainsKey(pdfKey))
                        {
                            List<string> vals = new List<string>();
                            vals.Add(taskCode);
                            pdfs.Add(pdfKey, vals);
                        }
                        else
                        {
                            // The list is a reference, so the Add below already updates the
                            // dictionary entry. The reassignment stores the same list again.
                            List<string> vals2 = pdfs.Where(p => p.Key == pdfKey).FirstOrDefault().Value;
                            vals2.Add(taskCode);
                            pdfs[pdfKey] = vals2;
                        }
                    }
                }
                foreach(KeyValuePair<string,List<string>> kvp in pdfs)
                {
                    //需要打印的taskCodes集合
                    string title = "";
                    string time = "";
                    // The store code is recovered as the part after '@' and the date as the part
                    // before it. Removing "00:00:00" means a midnight time prints as the date
                    // alone, while any other time stays in the title.
                    title = stores.Where(p => p.storedCode == kvp.Key.Split('@')[1]).FirstOrDefault().storedName;
                    time = kvp.Key.Split('@')[0].Replace("00:00:00", "").Trim();
                    // The title is the date text followed directly by the store name, with no
                    // separator. Groups print in the dictionary's enumeration order.
                    PrinHuiZong(kvp.Value, time + title, kvp.Key.Split('@')[1], 2);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // This also runs on the early returns, before the button was disabled, so the
                // label is always restored to its fixed text.
                btnHuiZong.Enabled = true;
                btnHuiZong.Text = "A4汇总打印";
            }
        }

        /// <summary>
        /// Collects the order numbers of all ticked rows in grid order and prints one sorting sheet
        /// per order through PrintBelvifenFjd. Each order makes its own service call.
        /// </summary>
        private void btnBelvifen_Click(object sender, EventArgs e)
        {
            try
            {
                btnBelvifen.Enabled = false;
                int cnt = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        cnt++;
                    }
                }
                if (cnt == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                btnBelvifen.Text = "正在打印...";
                btnBelvifen.Enabled = false;
                List<string> tasks = new List<string>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string taskCode = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        tasks.Add(taskCode);
                    }
                }
                // The static DrawGrid fields are cleared once per batch, not once per order.
                DrawGrid.customerCode = null;
                DrawGrid.storedCode = null;
                foreach (var task in tasks)
                {
                    PrintBelvifenFjd(task);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btnBelvifen.Enabled = true;
                btnBelvifen.Text = "样例商超分拣单(A4)";
            }
        }
        /// <summary>
        /// Asks for a target file first, so a cancelled dialog makes no request. It then queries
        /// detail lines for the current customer, the optional store and the date range, orders
        /// them, and writes them through NPOIHelper. An error response shows its message and writes
        /// no file.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                btnExport.Enabled = false;
                //获取订单数据
                DataTable dtSave = new DataTable();
                SaveFileDialog saveExelFileDialog = new SaveFileDialog();
                saveExelFileDialog.Filter = "明细导出(*.xls)|*.xls";
                saveExelFileDialog.Title = "明细导出";
                saveExelFileDialog.FilterIndex = 2;
                saveExelFileDialog.RestoreDirectory = true;
                // The default name ends in a yyyyMMddHHmmss timestamp, so repeated exports do not
                // propose the same file name.
                saveExelFileDialog.FileName = UserInfo.CustomerName + "明细导出" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls";
                if (saveExelFileDialog.ShowDialog() == DialogResult.OK)
                {
                    DataColumn col1 = new DataColumn("客户");
                    dtSave.Columns.Add(col1);
                    DataColumn col2 = new DataColumn("      单号       ");
                    dtSave.Columns.Add(col2);
                    DataColumn col31 = new DataColumn("      订单标签     ");
                    dtSave.Columns.Add(col31);
                    DataColumn col3 = new DataColumn("编码");
                    dtSave.Columns.Add(col3);
                    DataColumn col4 = new DataColumn("档口");
                    dtSave.Columns.Add(col4);
                    DataColumn col5 = new DataColumn("发货日期");
                    dtSave.Columns.Add(col5);
                    DataColumn col6 = new DataColumn("单据备注");
                    dtSave.Columns.Add(col6);
                    DataColumn col7 = new DataColumn("商品分类");
                    dtSave.Columns.Add(col7);
                    DataColumn col8 = new DataColumn("商品二级分类");
                    dtSave.Columns.Add(col8);
                    DataColumn col9 = new DataColumn("商品编码");
                    dtSave.Columns.Add(col9);
                    DataColumn col10 = new DataColumn("商品名称");
                    dtSave.Columns.Add(col10);
                    DataColumn col11 = new DataColumn("计量单位");
                    dtSave.Columns.Add(col11);
                    DataColumn col12 = new DataColumn("收货量");
                    dtSave.Columns.Add(col12);
                    DataColumn col13 = new DataColumn("单价");
                    dtSave.Columns.Add(col13);
                    DataColumn col14 = new DataColumn("金额");
                    dtSave.Columns.Add(col14);
                    DataColumn col15 = new DataColumn("  商品备注  ");
                    dtSave.Columns.Add(col15);

                    TorrofenDetailExportRequest req = new TorrofenDetailExportRequest();
                    req.customerCode = UserInfo.CustomerCode;
                    // Index 0 is treated as no store filter, and storedCode is then left unset.
                    // Otherwise SelectedValue must be non-null, or the outer catch reports the
                    // exception.
                    if (cbStore.SelectedIndex != 0)
                    {
                        req.storedCode = cbStore.SelectedValue.ToString();
                    }
                    req.storedName = tbStoredName.Text.Trim();
                    req.startTime = dtBegin.Value;
                    // The end bound is pushed to 23:59:59 of the chosen day so that whole day is
                    // included. The start keeps dtBegin's full value, including any time part.
                    req.endTime = Convert.ToDateTime(dtEnd.Value.ToString("yyyy-MM-dd") + " 23:59:59");
                    OutBoundDetailListResponse responseList = client.Execute(req);
                    if (!responseList.IsError && responseList.result != null)
                    {
                        List<ShipMentDetailVo> bossVos = new List<ShipMentDetailVo>();
                        // Lines from the two listed store codes are split off and appended after
                        // all other lines. Within each part, rows are ordered by newest delivery
                        // time, then store, order and SKU, and the appended part also orders by
                        // second-level category before SKU. Those stores therefore come last
                        // regardless of their dates.
                        List<ShipMentDetailVo> vosBoss = responseList.result.Where(p=>p.storedCode!="7A" && p.storedCode != "65adc766dc4be").OrderByDescending(p => p.deliveryTime).ThenBy(p => p.storedCode).ThenBy(p => p.orderNo).ThenBy(p => p.customerSkuCode).ToList();
                        List<ShipMentDetailVo> vosMivaDor = responseList.result.Where(p => p.storedCode == "7A" || p.storedCode == "65adc766dc4be").OrderByDescending(p => p.deliveryTime).ThenBy(p => p.storedCode).ThenBy(p => p.orderNo).ThenBy(p => p.twoCategoryCode).ThenBy(p => p.customerSkuCode).ToList();
                        bossVos.AddRange(vosBoss);
                        bossVos.AddRange(vosMivaDor);
                        foreach (ShipMentDetailVo detail in bossVos)
                        {
                            DataRow dr = dtSave.NewRow();
                            dr[0] = UserInfo.CustomerName;
                            dr[1] = detail.orderNo;
                            dr[2] = detail.orderLabel;
                            dr[3] = detail.storedCode;
                            dr[4] = detail.storedName;
                            dr[5] = detail.deliveryTime;
                            dr[6] = detail.orderRemark;
                            dr[7] = detail.categoryName;
                            dr[8] = detail.twoCategoryName;
                            dr[9] = detail.customerSkuCode;
                            dr[10] = detail.customerGoodsName;
                            dr[11] = detail.goodsUnit;
                            // Quantities, prices and amounts are written as text with exactly two
                            // decimals. For example, 3.456 becomes "3.46".
                            dr[12] = detail.customerReceiveNum.ToString("f2");
                            dr[13] = detail.taxPrice.ToString("f2");
                            dr[14] = detail.amount.ToString("f2");
                            dr[15] = detail.goodsRemark;
                            dtSave.Rows.Add(dr);
                        }
                    }
                    else if (responseList.IsError)
                    {
                        MessageBox.Show(responseList.message);
                        return;
                    }

                    // The file is still written when the service returns no data; it then holds
                    // only the header row.
                    NPOIHelper.ExportDTtoExcel(dtSave, saveExelFileDialog.Title, "", saveExelFileDialog.FileName);
                    MessageBox.Show("导出成功");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btnExport.Enabled = true;
            }
        }

        /// <summary>
        /// Builds one certificate per distinct pair of delivery date text and chain code among the
        /// ticked rows, and skips rows that have no chain code. Each pair makes its own request for
        /// the chain's sale-order lines on that date. Pairs whose response is an error, or which
        /// return no lines, print nothing and show no message.
        /// </summary>
        private void btnPrintJianYi_Click(object sender, EventArgs e)
        {
            try
            {
                btnPrintJianYi.Enabled = false;
                int cnt = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        cnt++;
                    }
                }
                if (cnt == 0)
                {
                    MessageBox.Show("请选择要打印的门店");
                    return;
                }
                List<ShipmentModel> jys = new List<ShipmentModel>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string deliveryDate= dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string chainCode = dgv.Rows[i].Cells["chainCode"].Value == null ? "" : dgv.Rows[i].Cells["chainCode"].Value.ToString();
                        // Rows without a chain code are ignored silently. If every ticked row
                        // lacks one, the message below is shown instead of printing.
                        if (!string.IsNullOrEmpty(chainCode))
                        {
                            string chainName = dgv.Rows[i].Cells["chainName"].Value == null ? "" : dgv.Rows[i].Cells["chainName"].Value.ToString();
                            ShipmentModel finded = jys.Where(p => p.deliveryDate == deliveryDate && p.chainCode == chainCode).FirstOrDefault();
                            if (finded == null)
                            {
                                ShipmentModel shipm = new ShipmentModel();
                                shipm.chainCode = chainCode;
                                shipm.chainName = chainName;
                                shipm.deliveryDate = deliveryDate;
                                jys.Add(shipm);
                            }
                        }
                    }
                }
                if (jys.Count == 0)
                {
                    MessageBox.Show("没有可打印的检疫单");
                    return;
                }
                foreach (ShipmentModel jy in jys)
                {
                    TorrofenDetailByChainRequest req = new TorrofenDetailByChainRequest();
                    // The date text from the grid is sent unchanged as the start time of the
                    // query.
                    req.startTime = jy.deliveryDate;
                    req.chainCode = jy.chainCode;
                    req.customerCode = UserInfo.CustomerCode;
                    TorrofenSaleOrderDetailResponse detailResponse = client.Execute(req);
                    if (!detailResponse.IsError)
                    {
                        List<TorrofenSaleOrderDetail> data = detailResponse.result;
                        if (data != null && data.Count > 0)
                        {
                            PrintInfo info = new PrintInfo();
                            info.autoWidth = false;
                            // There are six widths, one per column, in the order the columns are
                            // added below.
                            info.widths = new int[] { 30, 200, 200, 70, 70, 190 };
                            // Only these two customer codes set a company name and address. For
                            // any other customer, those PrintInfo fields keep their defaults.
                            if (UserInfo.CustomerCode == "52000")
                            {
                                info.companyName = "样例食品配送有限公司";
                                info.address = "示例市示例区示例路1号";
                            }
                            if (UserInfo.CustomerCode == "52003")
                            {
                                info.companyName = "样例农产有限公司";
                                info.address = "示例市示例区示例路2号";
                            }
                            System.Data.DataTable dtSave = new System.Data.DataTable();
                            DataColumn col1 = new DataColumn("序号",typeof(int));
                            DataColumn col5 = new DataColumn("菜品名称", typeof(string));
                            DataColumn col6 = new DataColumn("检测项目", typeof(string));
                            DataColumn col7 = new DataColumn("农残评价", typeof(string));
                            DataColumn col8 = new DataColumn("判定结果", typeof(string));
                            DataColumn col9 = new DataColumn("检测方法", typeof(string));
                            dtSave.Columns.Add(col1);
                            dtSave.Columns.Add(col5);
                            dtSave.Columns.Add(col6);
                            dtSave.Columns.Add(col7);
                            dtSave.Columns.Add(col8);
                            dtSave.Columns.Add(col9);
                            for (int i = 0; i < data.Count; i++)
                            {
                                DataRow dr = dtSave.NewRow();
                                // Sequence numbers are 1-based in service order. Every goods line
                                // gets the same fixed test item, evaluation, result and method
                                // text.
                                dr[0] = i + 1;
                                dr[1] = data[i].goodsName;
                                dr[2] = "有机磷类和氨基甲酸脂类农药";
                                dr[3] = "阴性";
                                dr[4] = "合格";
                                dr[5] = "酶抑制(率)法(分光光度法)";
                                dtSave.Rows.Add(dr);
                            }
                            HCPrintcs fm = new HCPrintcs();
                            // The sequence number printed on the certificate comes from the first
                            // returned line only. The date is re-parsed and printed as yyyy-MM-dd,
                            // and an unparsable value throws, which ends the loop for the
                            // remaining pairs.
                            fm.printDataTable(dtSave, info,jy.chainName,data[0].seqNo,(Convert.ToDateTime(jy.deliveryDate)).ToString("yyyy-MM-dd"),this.cbPrinter.Text);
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

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Follows the standard Windows Forms pattern: the components container is disposed
            // only for an explicit Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
