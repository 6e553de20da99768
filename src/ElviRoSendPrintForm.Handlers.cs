/*
 * Drives printing of outbound delivery notes from the form's order grid and keeps the chosen
 * printer in config.xml. The merge, reprint-merge and A4 summary buttons each count the checked
 * grid rows and reject the batch if any checked row lacks the required type flag. They then group
 * order numbers under a "date@code" key and send each group to a print routine chosen by
 * UserInfo.CustomerCode. The print routines shown request detail rows through the shared client,
 * split or subtotal them, and fill OutBoundPrint sections built by OutBoundHelper. The wave picker
 * and pager handlers keep the combo title and the grid page in step with user input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Wms.Print;
using WmsSDK;
using WmsSDK.Request;
using WmsSDK.Response;
using WmsSDK.Model;
using System.Drawing.Printing;
using System.Xml;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
        /// <summary>
        /// Reprints one merged delivery note group, split into up to three separate prints:
        /// category "19", partner-sent rows (partnerSendFlag == 1), and all other rows. The key is
        /// "deliveryDate@storedCode" as built by the merge buttons. Nothing is printed when the
        /// request reports an error; its message is shown.
        /// </summary>
        private void PrintBuDaMergeValbeTra(string key, List<string> taskCodes)
        {
            ElviRoOutBoundDetailMergePrintRequest request = new ElviRoOutBoundDetailMergePrintRequest();
            request.taskCodes = taskCodes;
            OutBoundPrintDetailResponse response = client.Execute<OutBoundPrintDetailResponse>(request);
            if (!response.IsError)
            {
                // Rows the customer receives none of (customerReceiveNum 0 or below) are dropped
                // before any other check, so they neither count toward the zero-shipment test nor
                // appear in any of the three prints.
                List<ShipMentDetailVo> dtoList = response.result.detailList.Where(p=>p.customerReceiveNum> 0).ToList();

                OutBoundPrintModel model = response.result;

                // model and response.result are the same object, and the remark set here is the
                // base text of every barcode below, with each print appending its own suffix.
                response.result.remark = "示例公司配送单";
                string storedCode = key.Split('@')[1];

                // Printing is refused when every remaining row has deliveryNum 0, and also when
                // the filter above left no rows at all, because 0 == 0 holds for an empty list;
                // e.g. rows with deliveryNum 0, 0 and 3 pass, while rows 0 and 0 stop here.
                if (dtoList.Where(p => p.deliveryNum == 0).Count() == dtoList.Count)
                {
                    MessageBox.Show(response.result.storedName + "发运量为0,禁止打印");
                    return;
                }

                // Every print of this group carries the same header title, the task codes joined
                // by commas, e.g. codes T1 and T2 give "T1,T2".
                string title = string.Join(",", taskCodes);
                //低值易耗品
                List<ShipMentDetailVo> detailList19 = dtoList.Where(p => p.categoryCode == "19").ToList();
                //直送
                List<ShipMentDetailVo> detailList1 = dtoList.Where(p => p.categoryCode != "19" && p.partnerSendFlag == 1).OrderBy(p=>p.categoryCode).ToList();
                //仓送
                List<ShipMentDetailVo> detailList2 = dtoList.Where(p => p.categoryCode != "19" && p.partnerSendFlag != 1).OrderBy(p=>p.categoryCode).ToList();



                // The three lists partition the filtered rows: category "19" rows go only to the
                // first print whatever their partnerSendFlag, and the others split on
                // partnerSendFlag == 1, with any other flag value counted as not partner-sent. No
                // row can appear in two prints.
                if (detailList19 != null && detailList19.Count > 0)
                {
                    OutBoundPrint print = null;
                    // billType 2 selects a custom paper of 827 by 550 hundredths of an inch with
                    // 10 as the last constructor argument; any other value, null included, uses
                    // 827 by 1100 with 25. The same choice is repeated for each of the three
                    // prints.
                    if (model.billType != null && model.billType == 2)
                    {
                        print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                    }
                    else
                    {
                        print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    }
                    // The barcode text is the remark plus a suffix naming this split, so the up to
                    // three prints of one group carry different barcodes.
                    print.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "-低值易耗", 1);
                    print.Header = OutBoundHelper.BuildMelroToHeader(title, model, "");
                    print.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    string[,] detailArr1 = OutBoundHelper.ToPrintMelroToBuDaArrFromList(detailList19);

                    print.Body1 = OutBoundHelper.BuildPrintMelroToBody(detailArr1);
                    print.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    print.Footer = OutBoundHelper.BuildFooter();
                    // The printer is read from cbPrinter.Text at the moment of printing, so a
                    // change in the combo applies to the next print at once.
                    print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                   
                    // The prints run one after another: category 19, then partner-sent, then the
                    // rest; an exception in one stops the later ones and is reported by the catch
                    // in btnBuDaMerge_Click.
                    print.PrintElviRo();
                }

                if (detailList1 != null && detailList1.Count > 0)
                {
                    OutBoundPrint print = null;
                    if (model.billType != null && model.billType == 2)
                    {
                        print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                    }
                    else
                    {
                        print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    }
                    print.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "-直送", 1);
                    print.Header = OutBoundHelper.BuildMelroToHeader(title, model, "");
                    print.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    string[,] detailArr1 = OutBoundHelper.ToPrintMelroToBuDaArrFromList(detailList1);
                   
                    print.Body1 = OutBoundHelper.BuildPrintMelroToBody(detailArr1);
                    print.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    print.Footer = OutBoundHelper.BuildFooter();
                    print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                   
                    print.PrintElviRo();
                }

                // Like the partner-sent list, this list is ordered by categoryCode, so rows of one
                // category print next to each other.
                if (detailList2 != null && detailList2.Count > 0)
                {
                    OutBoundPrint print = null;
                    if (model.billType != null && model.billType == 2)
                    {
                        print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                    }
                    else
                    {
                        print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    }
                    print.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "-仓送", 1);
                    print.Header = OutBoundHelper.BuildMelroToHeader(title, model,"");
                    print.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    string[,] detailArr1 = OutBoundHelper.ToPrintMelroToBuDaArrFromList(detailList2);
                  
                    print.Body1 = OutBoundHelper.BuildPrintMelroToBody(detailArr1);
                    print.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    print.Footer = OutBoundHelper.BuildFooter();
                    print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                   
                    print.PrintElviRo();
                }



            }
            else
            {
                // The server's message is shown as is and nothing is printed for this group; the
                // method then returns normally.
                MessageBox.Show(response.message);
            }
        }


        private void cbPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every selection change rewrites config.xml at once, storing the printer name under
            // the key "obprint"; SaveConfig takes the value first and the key second.
            SaveConfig(cbPrinter.Text, "obprint");
        }

        /// <summary>
        /// Returns the value attribute of the first config element whose key attribute equals
        /// strKey, reloading config.xml from the startup folder on each call; an unmatched key
        /// returns an empty string.
        /// </summary>
        private string getAttributeValue(string strKey)
        {
            XmlDocument doc = new XmlDocument();

            string path = Application.StartupPath + "\\config.xml";

            doc.Load(path);
            // GetElementsByTagName searches the whole document, so config elements at any depth
            // are matched, in document order.
            XmlNodeList elemList = doc.GetElementsByTagName("config");

            if (elemList != null && elemList.Count > 0)
            {
                for (int i = 0; i < elemList.Count; i++)
                {
                    if (elemList[i].Attributes["key"].Value == strKey)
                    {
                        return elemList[i].Attributes["value"].Value;
                    }
                }
            }
            return "";

        }
        /// <summary>
        /// Updates only an existing &lt;config&gt; entry; an unknown key adds nothing, but the file
        /// is still saved. The first parameter is the value to store.
        /// </summary>
        private void SaveConfig(string value, string strKey)
        {
            // The file is loaded fresh on each call and written back whole, so other entries stay
            // as they are on disk and only the matched value attribute changes.
            XmlDocument doc = new XmlDocument();
            string path = Application.StartupPath + "\\config.xml";
            doc.Load(path);
            XmlNodeList elemList = doc.GetElementsByTagName("config");
            if (elemList != null && elemList.Count > 0)
            {
                for (int i = 0; i < elemList.Count; i++)
                {
                    if (elemList[i].Attributes["key"].Value == strKey)
                    {
                        elemList[i].Attributes["value"].Value = value;
                        // Only the first matching entry is updated; any later element with the
                        // same key keeps its old value.
                        break;
                    }
                }
            }
            doc.Save(path);

        }
        


        private void pageSplit1_PageChanged(object sender, EventArgs e)
        {
            // The page number from pageSplit1 is copied to paginator first, and only then is the
            // grid bound again.
            paginator.PageNo = this.pageSplit1.PageNo;
            this.BindDgv();
        }

        /// <summary>
        /// Rebuilds the combo's title from the names of all currently checked waves, in
        /// CheckedItems order, joined by commas.
        /// </summary>
        private void ccbWave_AllClick(object sender, EventArgs e)
        {
            List<string> value = new List<string>();
            if (ccbWave.CheckedItems.Count > 0)
            {
                foreach (WaveCustomerStoreModel item in ccbWave.CheckedItems)
                {
                    value.Add(item.waveName);
                }
            }

            string text = "";
            foreach (var m in value)
            {
                text += m + ",";
            }
            // Trim drops the trailing comma left by the loop, e.g. W1 and W2 build "W1,W2," and
            // end as "W1,W2"; with nothing checked the title becomes empty.
            text = text.Trim(',');
            ccbWave.SetTitleText(text);
        }

        /// <summary>
        /// The clicked item's name is added or removed according to e.NewValue, on top of the names
        /// read from CheckedItems, so the title follows the state this click is applying.
        /// </summary>
        private void ccbWave_ItemClick(object sender, ItemCheckEventArgs e)
        {
            List<string> value = new List<string>();
            if (ccbWave.CheckedItems.Count > 0)
            {
                foreach (WaveCustomerStoreModel item in ccbWave.CheckedItems)
                {
                    value.Add(item.waveName);
                }
            }

            if (e.NewValue == CheckState.Checked)
            {
                WaveCustomerStoreModel row = (WaveCustomerStoreModel)ccbWave.Items[e.Index];
                value.Add(row.waveName);
            }

            if (e.NewValue != CheckState.Checked)
            {
                WaveCustomerStoreModel row = (WaveCustomerStoreModel )ccbWave.Items[e.Index];
                // List.Remove takes out only the first matching name and does nothing when the
                // name is absent.
                value.Remove(row.waveName);
            }

            string text = "";
            foreach (var m in value)
            {
                text += m + ",";
            }
            text = text.Trim(',');
            ccbWave.SetTitleText(text);
        }

        private void dgv_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a header click, which this check skips.
            if (e.RowIndex >= 0)
            {
                // Any button column triggers the reprint, and the order number is read from
                // dgv.CurrentRow rather than from e.RowIndex.
                if (dgv.Columns[e.ColumnIndex] is DataGridViewButtonColumn)//button列
                {
                    string orderNo = dgv.CurrentRow.Cells["orderNo"].Value.ToString();
                    PrintBuDa(orderNo);
                }
            }
        }

        /// <summary>
        /// Prints checked rows merged per delivery date and stored code; the steps run in a fixed
        /// order: count checks, validate mergeType on every checked row, disable the button, group,
        /// then print each group, with any exception shown in a message box.
        /// </summary>
        private void btnMerge_Click(object sender, EventArgs e)
        {
            try
            {
                int count = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    // EditedFormattedValue is read so a checkbox the user has just toggled counts
                    // even before the edit is committed; the cast expects column 0 to hold a
                    // boolean checkbox value.
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        count += 1;
                    }
                }

                // Both early returns still pass through finally, which resets the button's text
                // and enabled state.
                if (count == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                string error = "";
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        // An empty storedCode or storedName cell is read as "".
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();

                        int mergePrintType = dgv.Rows[i].Cells["mergeType"].Value == null ? 0 : int.Parse(dgv.Rows[i].Cells["mergeType"].Value.ToString());
                        // A missing mergeType reads as 0 and is rejected like any value other than
                        // 1; a non-numeric value makes int.Parse throw, which the catch reports.
                        // All failing rows are gathered into one message, each store name followed
                        // by the same text and a semicolon.
                        if (mergePrintType != 1)
                        {
                            error += storedName + "不支持合并打印;";
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(error))
                {
                    MessageBox.Show(error);
                    return;
                }

                // The button is disabled only after validation passes, and the finally block
                // re-enables it and restores its caption.
                this.btnMerge.Text = "正在打印...";
                this.btnMerge.Enabled = false;

                Dictionary<string, List<string>> keyValuePairs = new Dictionary<string, List<string>>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();


                        // Rows sharing both deliveryDate and storedCode fall into one group, e.g.
                        // checked rows (d1, S1, O1), (d1, S1, O2) and (d2, S1, O3) give d1@S1 with
                        // O1 and O2, and d2@S1 with O3. Empty cells contribute "", so rows with a
                        // blank date still group by store.
                        string key = deliveryDate + "@" + storedCode;
                        if (!keyValuePairs.ContainsKey(key))
                        {
                            //客户订单出库合并打印
                            List<string> dtos1 = new List<string>();
                            dtos1.Add(orderNo);
                            keyValuePairs.Add(key, dtos1);
                        }
                        else
                        {
                            //客户订单出库合并打印
                            var value1 = keyValuePairs.Where(p => p.Key == key).FirstOrDefault().Value;
                            value1.Add(orderNo);
                            keyValuePairs[key] = value1;
                        }
                    }
                }

                // Each group is printed by its own call; an exception in one call stops the
                // remaining groups, while groups already sent to the printer are not undone.
                foreach (var item in keyValuePairs)
                {
                    // Customer code "51005" is routed to the ValbeTra print variants, and every
                    // other customer to the default ones. The 2 passed is the print mode, which
                    // PrinHuiZong documents as shipment.
                    if (UserInfo.CustomerCode == "51005")
                    {
                        PrintMergeValbeTra(item.Key, item.Value, 2);
                    }
                    else
                    {
                        PrintMerge(item.Key, item.Value, 2);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from validation, grouping or printing surface only as their message
                // text.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.btnMerge.Enabled = true;
                this.btnMerge.Text = "合并打印";
            }
        }

        /// <summary>
        /// Follows the same count, validate and group steps as btnMerge_Click, but sends each group
        /// to the reprint routines, which take no print mode.
        /// </summary>
        private void btnBuDaMerge_Click(object sender, EventArgs e)
        {
            try
            {
                int count = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        count += 1;
                    }
                }

                if (count == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                string error = "";
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();

                        int mergePrintType = dgv.Rows[i].Cells["mergeType"].Value == null ? 0 : int.Parse(dgv.Rows[i].Cells["mergeType"].Value.ToString());
                        if (mergePrintType != 1)
                        {
                            error += storedName + "不支持合并打印;";
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(error))
                {
                    MessageBox.Show(error);
                    return;
                }

                this.btnBuDaMerge.Text = "正在打印...";
                this.btnBuDaMerge.Enabled = false;

                Dictionary<string, List<string>> keyValuePairs = new Dictionary<string, List<string>>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();


                        string key = deliveryDate + "@" + storedCode;
                        if (!keyValuePairs.ContainsKey(key))
                        {
                            //客户订单出库合并打印
                            List<string> dtos1 = new List<string>();
                            dtos1.Add(orderNo);
                            keyValuePairs.Add(key, dtos1);
                        }
                        else
                        {
                            //客户订单出库合并打印
                            var value1 = keyValuePairs.Where(p => p.Key == key).FirstOrDefault().Value;
                            value1.Add(orderNo);
                            keyValuePairs[key] = value1;
                        }
                    }
                }

                // PrintBuDaMergeValbeTra shows an error response as a message and returns
                // normally, so one failed group does not stop the groups after it.
                foreach (var item in keyValuePairs)
                {
                    if (UserInfo.CustomerCode == "51005")
                    {
                        PrintBuDaMergeValbeTra(item.Key, item.Value);
                    }
                    else
                    {
                        PrintBuDaMerge(item.Key, item.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.btnBuDaMerge.Enabled = true;
                this.btnBuDaMerge.Text = "补打合并打印";
            }
        }

        /// <summary>
        /// Prints A4 summaries per delivery date and group code; rows are validated against
        /// huizongType rather than mergeType, and each group's title is built from its date and
        /// group name.
        /// </summary>
        private void btnHuiZongA4_Click(object sender, EventArgs e)
        {
            try
            {
                int count = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        count += 1;
                    }
                }

                if (count == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                string error = "";
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();
                        int huizongType = dgv.Rows[i].Cells["huizongType"].Value == null ? 0 : int.Parse(dgv.Rows[i].Cells["huizongType"].Value.ToString());
                        if (huizongType != 1)
                        {
                            error += storedName + "不支持汇总打印;";
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(error))
                {
                    MessageBox.Show(error);
                    return;
                }

                this.btnHuiZongA4.Text = "正在打印...";
                this.btnHuiZongA4.Enabled = false;

                // groupList keeps one ShipmentModel per distinct groupCode, holding the groupName
                // of the first checked row seen with that code; later rows with the same code but
                // another name do not change it.
                List<ShipmentModel> groupList = new List<ShipmentModel>();

                Dictionary<string, List<string>> keyValuePairs = new Dictionary<string, List<string>>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string groupCode = dgv.Rows[i].Cells["groupCode"].Value == null ? "" : dgv.Rows[i].Cells["groupCode"].Value.ToString();
                        string groupName = dgv.Rows[i].Cells["groupName"].Value == null ? "" : dgv.Rows[i].Cells["groupName"].Value.ToString();


                        var modelt = groupList.Where(p => p.groupCode == groupCode).FirstOrDefault();
                        if (modelt == null)
                        {
                            var newModel = new ShipmentModel();
                            newModel.groupCode = groupCode;
                            newModel.groupName = groupName;
                            groupList.Add(newModel);
                        }

                        // Unlike the merge buttons, the key pairs the date with groupCode, so all
                        // stores of one group on one date go into a single summary.
                        string key = deliveryDate + "@" + groupCode;
                        if (!keyValuePairs.ContainsKey(key))
                        {
                            //客户订单出库合并打印
                            List<string> dtos1 = new List<string>();
                            dtos1.Add(orderNo);
                            keyValuePairs.Add(key, dtos1);
                        }
                        else
                        {
                            //客户订单出库合并打印
                            var value1 = keyValuePairs.Where(p => p.Key == key).FirstOrDefault().Value;
                            value1.Add(orderNo);
                            keyValuePairs[key] = value1;
                        }
                    }
                }

                foreach (var item in keyValuePairs)
                {
                    string groupName = "";
                    string deliveryDate = "";
                    // The part of the key after '@' looks up the group recorded above to supply
                    // its name for the title.
                    groupName = groupList.Where(p => p.groupCode == item.Key.Split('@')[1]).FirstOrDefault().groupName;
                    // A midnight time is cut from the date text, e.g. a date string ending in "
                    // 00:00:00" keeps only its date part; the title is that date followed directly
                    // by the group name, with no separator.
                    deliveryDate = item.Key.Split('@')[0].Replace("00:00:00", "").Trim();

                    if (UserInfo.CustomerCode == "51005")
                    {
                        // 2 is the mode other than 1, so PrinHuiZong keeps deliveryNum as returned
                        // instead of replacing it with planNum.
                        PrinHuiZongValbeTra(item.Value, deliveryDate + groupName, 2);
                    }
                    else
                    {
                        PrinHuiZong(item.Value, deliveryDate + groupName, 2);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                this.btnHuiZongA4.Enabled = true;
                this.btnHuiZongA4.Text = "A4汇总打印";
            }
        }

        /// <summary>
        ///  打印汇总
        /// </summary>
        /// <param name="taskCodes"></param>
        /// <param name="title"></param>
        /// <param name="printModel">1要货 2发货</param>
        private void PrinHuiZong(List<string> taskCodes, string title, int printModel)
        {
            ElviRoOutBoundDetailHuiZongPrintRequest request = new ElviRoOutBoundDetailHuiZongPrintRequest();
            request.taskCodes = taskCodes;
            // Unlike the merge reprint request, this one also sends UserInfo.CustomerCode.
            request.customerCode = UserInfo.CustomerCode;
            OutBoundPrintDetailResponse response = client.Execute<OutBoundPrintDetailResponse>(request);
            // An error response is ignored here: nothing prints and no message is shown.
            if (!response.IsError)
            {
                List<ShipMentDetailVo> dtoList = response.result.detailList;
                // In mode 1 every row's deliveryNum is overwritten with planNum before any total
                // is summed, so the summary shows planned quantities; the change is made on the
                // response objects themselves.
                if (printModel == 1)
                {
                    foreach (var dto in dtoList)
                    {
                        dto.deliveryNum = dto.planNum;
                    }
                }




                // Rows are grouped by the text categoryName-twoCategoryName; a null name joins as
                // an empty string, e.g. "A-" when twoCategoryName is null.
                List<string> categoryList = dtoList.Select(p => p.categoryName + "-" + p.twoCategoryName).Distinct().ToList();
                List<ShipMentDetailVo> itemList1 = new List<ShipMentDetailVo>();
                foreach (var item in categoryList)
                {
                    ShipMentDetailVo count = new ShipMentDetailVo();
                    // The subtotal sums deliveryNum of the rows in this category, after any mode 1
                    // overwrite above.
                    count.deliveryNum = dtoList.Where(p => p.categoryName + "-" + p.twoCategoryName == item).Sum(x => x.deliveryNum);
                    count.customerGoodsName = item + "(合计)";
                    count.goodsModel = "---";
                    count.goodsUnit = "---";



                    // Each subtotal row is placed directly before its own detail rows, e.g. rows
                    // A-x 3, A-x 2 and B-y 4 yield A-x(合计) 5, the two A-x rows, B-y(合计) 4, then
                    // the B-y row.
                    itemList1.Add(count);
                    List<ShipMentDetailVo> vos2 = dtoList.Where(p => p.categoryName + "-" + p.twoCategoryName == item).ToList();
                    itemList1.AddRange(vos2);


                }

                OutBoundPrintModel model = response.result;
                // The summary always uses the 827 by 1100 custom paper with 25, whatever the bill
                // type, and sets no Bottom section.
                var print = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                // A null title gives an empty barcode text instead of passing null on.
                print.BarCode = OutBoundHelper.BuildBarCode(title ?? "", 1);
                print.Header = OutBoundHelper.BuildMelroToHuiZongHeader("", "", "");
                print.MultiHeader1 = OutBoundHelper.BuildHuiZongPrintMelroToHeader();
                string[,] data = OutBoundHelper.ToHuiZongPrintMelroToArrFromList(itemList1);
                print.Body1 = OutBoundHelper.BuildHuiZongPrintMelroToBody(data);
                print.Footer = OutBoundHelper.BuildFooter();
                print.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                print.PrintElviRo();
            }
        }

    }
}
