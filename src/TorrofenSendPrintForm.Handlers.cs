/*
 * Prints delivery notes for the orders ticked in the grid, and handles the printer, pager and
 * wave-filter controls. Each order number goes to PrintBuDa or PrintIxteMexBuDa, chosen by the
 * user's customer code. PrintBuDa asks the server for the order's detail lines, chooses one of
 * three layouts, adds page-subtotal rows and sends the pages to the printer named in cbPrinter.
 * The printer choice is kept in config.xml beside the executable, which SaveConfig and
 * getAttributeValue read and write as key/value config elements. btnMerge_Click groups the ticked
 * orders by delivery date, store and order label, then hands each group to PrintMerge.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;
using Wms.Controls;
using WeifenLuo.WinFormsUI.Docking;
using Wms.Print;
using Newtonsoft.Json;
using WmsApp.Properties;
using Wms.Print.DocumentObject;
using System.Xml;

namespace WmsApp
{
    public partial class TorrofenSendPrintForm : TabWindow
    {

        /// <summary>
        /// Fetches one order's print detail and prints it in one of three layouts. Billing type 2
        /// for two listed stores gives one short-page document per category pair. Any other billing
        /// type 2 gives a single short-page document. Every other case gives a single tall-page
        /// document. Each layout fits a fixed number of rows per page, counting one subtotal row.
        /// Empty or all-zero shipments are refused with a message, and a server error is shown
        /// instead of printing.
        /// </summary>
        private void PrintBuDa(string taskCode, string company = "示例商贸有限公司")
        {
            TorrofenOutBoundDetailPrintRequest request = new TorrofenOutBoundDetailPrintRequest();
            request.orderNo = taskCode;
            request.printMan = UserInfo.UserName;
            request.updateUser = UserInfo.UserName;
            // The same user name goes into both printMan and updateUser on the request.
            var response = client.Execute<OutBoundPrintDetailResponse>(request);
            if (!response.IsError)
            {
                // Only lines with a positive customerReceiveNum are printed; lines with zero or
                // negative receive amounts are dropped before any layout is chosen.
                List<ShipMentDetailVo> pd = response.result.detailList.Where(p => p.customerReceiveNum > 0).ToList();
                var DmodelBd = response.result;
                // For these four store codes the per-line remark is blanked before printing. This
                // changes the response objects in place, and those same objects are then printed.
                if (DmodelBd.storedCode == "663073a49bdc2" || DmodelBd.storedCode == "6582582d6e21f" || DmodelBd.storedCode == "658257ae4e4a8" || DmodelBd.storedCode == "658255e8a4364")
                {
                    foreach (var item in pd)
                    {
                        item.remark = "";
                    }
                }
                // billType is checked for null before it is compared with 2. This branch returns
                // at its end, so the two later layouts never run for these stores.
                if (DmodelBd.billType != null && DmodelBd.billType == 2 && (DmodelBd.storedCode == "7A" || DmodelBd.storedCode == "65adc766dc4be"))
                {
                    // Each distinct pair of categoryCode and twoCategoryCode becomes its own
                    // printed document. A group whose lines all have zero deliveryNum is skipped
                    // with a message, and the loop moves on to the next group.
                    foreach (var groupItem in pd.GroupBy(p=>new { p.categoryCode , p.twoCategoryCode}))
                    {
                        // The title text built here goes to BuildTorrofenLogo as the logo caption.
                        // If orderLabel is non-blank, it is added after the base title.
                        response.result.remark = company + " 配送单";
                        if (!string.IsNullOrWhiteSpace(DmodelBd.orderLabel))
                        {
                            response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}";
                        }
                        var btyqlist = pd.Where(p => p.categoryCode == groupItem.Key.categoryCode && p.twoCategoryCode == groupItem.Key.twoCategoryCode).OrderBy(p => p.customerSkuCode).ToList();
                        // Printing is refused only when every line in the group has zero
                        // deliveryNum. An empty group also counts as all-zero, because 0 == 0. The
                        // other groups still print.
                        if (btyqlist.Where(p => p.deliveryNum == 0).Count() == btyqlist.Count())
                        {
                            MessageBox.Show(taskCode + "发运量为0,禁止打印");
                            continue;
                        }
                        btyqlist = btyqlist.OrderBy(p => p.customerSkuCode).ToList();
                        OutBoundPrint printer;

                        // Short custom paper, 837 by 550. The last argument, 7, matches the 7 rows
                        // per page used for the page math below: 6 detail lines plus 1 subtotal
                        // row.
                        printer = new OutBoundPrint(false, new Margins(10, 5, 1, 1), new PaperSize("Custom", 837, 550), 7);
                        Image imgs = Resources.torrofen;
                        printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgs);
                        printer.Header = OutBoundHelper.BuildTorrofenHeader(taskCode, DmodelBd);

                        printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                        // count1 and totalCount1 hold the running quantity and amount for the
                        // current page and are reset after each subtotal row. totalCount keeps the
                        // grand total for the whole group and is never reset.
                        decimal count1 = 0;
                        decimal totalCount1 = 0;
                        List<ShipMentDetailVo> list = new List<ShipMentDetailVo>();
                        decimal totalCount = 0;

                        for (int d = 0; d < btyqlist.Count; d++)
                        {
                            count1 += btyqlist[d].deliveryNum;
                            // Each line amount is taxPrice times customerReceiveNum, rounded to 2
                            // places away from zero before it is added. The totals therefore match
                            // the sum of the rounded line amounts. For example, 1.335 × 3 = 4.005
                            // becomes 4.01. The quantity subtotal sums deliveryNum, not
                            // customerReceiveNum.
                            totalCount1 += Math.Round(btyqlist[d].taxPrice * btyqlist[d].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                            list.Add(btyqlist[d]);
                            totalCount += Math.Round(btyqlist[d].taxPrice * btyqlist[d].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                            int index = d + 1;
                            // (d + 1) % 6 == 0 closes a full page of 6 lines. The final-line check
                            // below adds a closing subtotal only when the count is not a multiple
                            // of 6, so a full last page never gets two subtotal rows.
                            if ((d + 1) % 6 == 0)
                            {
                                list.Add(new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = count1, amount = totalCount1 });
                                totalCount1 = 0;
                                count1 = 0;
                            }
                            if (index == btyqlist.Count)
                            {
                                if (btyqlist.Count % 6 != 0)
                                {
                                    list.Add(new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = count1, amount = totalCount1 });
                                }
                            }
                        }
                        // Page count is rows divided by 7, rounded up. With the 16 rows from the
                        // 13-line example, ceil(16/7) = 3 pages.
                        double c = Math.Ceiling(Convert.ToDouble(list.Count) / Convert.ToDouble(7));
                        for (int ic = 0; ic < list.Count; ic++)
                        {
                            if (list[ic].customerGoodsName == "本页合计")
                            {
                                // A subtotal row's page is its 1-based position divided by 7,
                                // rounded up. In the 13-line example, the subtotals at indices 6,
                                // 13 and 15 fall on pages 1, 2 and 3, and each gets "第n页/共3页" in
                                // its goodsUnit cell.
                                int ec = (int)Math.Ceiling(Convert.ToDouble(ic + 1) / Convert.ToDouble(7));
                                list[ic].goodsUnit = "第" + ec + "页/共" + (int)c + "页";
                            }
                        }
                        // The grand total goes both to the body builder and to the bottom section.
                        // The footer is cleared so that nothing is printed below the bottom block.
                        string[,] BodyMat1 = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(list, totalCount);
                        printer.Body1 = OutBoundHelper.BuildTorrofenBody(BodyMat1);
                        printer.Bottom = OutBoundHelper.BuildTorrofen(totalCount, DmodelBd);
                        printer.Footer = null;
                        // The target printer is whatever text cbPrinter shows when the print runs.
                        // cbPrinter_SelectedIndexChanged also saves this text to config.xml.
                        printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        // The computed page count goes to the printer, so it has to agree with the
                        // 7-rows-per-page split used above.
                        printer.PrintTorrofen((int)c);
                    }

                    // The return here stops the general billType-2 branch and the default layout
                    // from running for these stores.
                    return;


                }
                // This is the general billType-2 layout: one document for the whole order on
                // 900-wide short paper, with the same 6 lines plus 1 subtotal per page as above.
                if (DmodelBd.billType != null && DmodelBd.billType == 2)
                {
                    response.result.remark = company + " 配送单";
                    if (!string.IsNullOrWhiteSpace(DmodelBd.orderLabel))
                    {
                        response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}";
                    }
                    // For store 105A, the two listed orderLabel values get an extra suffix after
                    // the label in the title.
                    if(DmodelBd.storedCode == "105A" && !string.IsNullOrWhiteSpace(DmodelBd.orderLabel))
                    {
                        if(DmodelBd.orderLabel == "老师")
                        {
                            response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}--蔬果类" ;
                        }

                        if (DmodelBd.orderLabel == "幼儿")
                        {
                            response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}--蔬果类";
                        }
                    }
                    List < ShipMentDetailVo> Bdlist = pd.OrderBy(p => p.customerSkuCode).ToList();
                    // Lines are sorted by customerSkuCode first, so the subtotal boundaries follow
                    // that order. If no line has a non-zero deliveryNum, the whole order is
                    // refused.
                    if (Bdlist.Where(p => p.deliveryNum == 0).Count() == Bdlist.Count)
                    {
                        MessageBox.Show(taskCode + "发运量为0,禁止打印");
                        return;
                    }
                    OutBoundPrint printerBd;

                    printerBd = new OutBoundPrint(false, new Margins(10, 5, 1, 1), new PaperSize("Custom", 900, 550), 7);

                    Image imgBd = Resources.torrofen;
                    printerBd.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgBd);
                    printerBd.Header = OutBoundHelper.BuildTorrofenHeader(taskCode, DmodelBd);
                    // Stores 1A and 105A use a different column header. The body builder below
                    // switches on the same two codes, so the two choices must stay in step.
                    if (DmodelBd.storedCode == "1A" || DmodelBd.storedCode == "105A")
                    {
                        printerBd.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenGallaZaHeader();
                    }
                    else
                    {
                        printerBd.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                    }
                    decimal bcount = 0;
                    decimal bAmount = 0;
                    List<ShipMentDetailVo> Blist = new List<ShipMentDetailVo>();
                    decimal bTotalCount = 0;

                    // This builds the same per-page subtotals as the grouped branch: a marker row
                    // after every 6 lines and a closing one for a partial last page. bAmount is
                    // the page amount, and bTotalCount is the order total.
                    for (int d = 0; d < Bdlist.Count; d++)
                    {
                        bcount += Bdlist[d].deliveryNum;
                        bAmount += Math.Round(Bdlist[d].taxPrice * Bdlist[d].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                        Blist.Add(Bdlist[d]);
                        bTotalCount += Math.Round(Bdlist[d].taxPrice * Bdlist[d].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                        int index = d + 1;
                        if ((d + 1) % 6 == 0)
                        {
                            Blist.Add(new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = bcount, amount = bAmount});
                            bAmount = 0;
                            bcount = 0;
                        }
                        if (index == Bdlist.Count)
                        {
                            if (Bdlist.Count % 6 != 0)
                            {
                                Blist.Add(new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = bcount, amount = bAmount});
                            }
                        }
                    }
                    // The count of pages with 7 rows each, rounded up, is used both for the page
                    // labels and for the PrintTorrofen call.
                    double ctn = Math.Ceiling(Convert.ToDouble(Blist.Count) / Convert.ToDouble(7));
                    for (int ic = 0; ic < Blist.Count; ic++)
                    {
                        if (Blist[ic].customerGoodsName == "本页合计")
                        {
                            int ec = (int)Math.Ceiling(Convert.ToDouble(ic + 1) / Convert.ToDouble(7));
                            Blist[ic].goodsUnit = "第" + ec + "页/共" + (int)ctn + "页";
                        }
                    }
                    // BodyMat is chosen by the same store-code test as the column header above, so
                    // header and body columns line up.
                    string[,] BodyMat = null;
                    if (DmodelBd.storedCode == "1A" || DmodelBd.storedCode == "105A")
                    {
                        BodyMat = OutBoundHelper.ToPrintTorrofenBuDaGallaZaArrFromList(Blist, bTotalCount);
                    }
                    else
                    {
                        BodyMat = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(Blist, bTotalCount);
                    }

                    printerBd.Body1 = OutBoundHelper.BuildTorrofenBody(BodyMat);
                    printerBd.Bottom = OutBoundHelper.BuildTorrofen(bTotalCount, DmodelBd);
                    printerBd.Footer = null;
                    printerBd.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                    printerBd.PrintTorrofen((int)ctn);
                    return;
                }
                // This is the default layout for any order whose billType is null or not 2. The
                // title is built the same way, and store 657fe9fc0a2fe gets a suffix for the two
                // listed labels.
                response.result.remark = company + " 配送单";
                if (!string.IsNullOrWhiteSpace(DmodelBd.orderLabel))
                {
                    response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}";
                }
                if (DmodelBd.storedCode == "657fe9fc0a2fe" && !string.IsNullOrWhiteSpace(DmodelBd.orderLabel))
                {
                    if (DmodelBd.orderLabel == "老师")
                    {
                        response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}-蔬果类";
                    }

                    if (DmodelBd.orderLabel == "幼儿")
                    {
                        response.result.remark = $"{company} 配送单 {DmodelBd.orderLabel}--蔬果类";
                    }
                }
                List<ShipMentDetailVo> detailList = pd.OrderBy(p => p.customerSkuCode).ToList();
                // The all-zero check works as above. An empty detailList also matches, because
                // both counts are 0, so nothing prints.
                if (detailList.Where(p => p.deliveryNum == 0).Count() == detailList.Count)
                {
                    MessageBox.Show(taskCode + "发运量为0,禁止打印");
                    return;
                }
                // Tall custom paper, 837 by 1100, with 23 rows per page: 22 detail lines plus 1
                // subtotal row.
                OutBoundPrint printerDetail = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 837, 1100), 23);

                Image imgDetail = Resources.torrofen;
                printerDetail.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgDetail);
                printerDetail.Header = OutBoundHelper.BuildTorrofenHeader(taskCode, DmodelBd);
                printerDetail.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                decimal pageNum = 0;
                decimal pageAmount = 0;
                List<ShipMentDetailVo> detailRows = new List<ShipMentDetailVo>();
                decimal detailTotal = 0;

                for (int d = 0; d < detailList.Count; d++)
                {
                    pageNum += detailList[d].deliveryNum;
                    pageAmount += Math.Round(detailList[d].taxPrice * detailList[d].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                    detailRows.Add(detailList[d]);
                    detailTotal += Math.Round(detailList[d].taxPrice * detailList[d].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                    int index = d + 1;
                    if ((d + 1) % 22 == 0)
                    {
                        detailRows.Add(new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = pageNum, amount = pageAmount });
                        pageAmount = 0;
                        pageNum = 0;
                    }
                    // Here the last-line test and the remainder test are in one condition. When
                    // the count is an exact multiple of 22, the modulo check above has already
                    // added the final subtotal.
                    if (index == detailList.Count && detailList.Count % 22 != 0)
                    {
                        detailRows.Add(new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = pageNum, amount = pageAmount });
                    }
                }
                double detailPages = Math.Ceiling(Convert.ToDouble(detailRows.Count) / Convert.ToDouble(23));
                for (int ic = 0; ic < detailRows.Count; ic++)
                {
                    if (detailRows[ic].customerGoodsName == "本页合计")
                    {
                        int ec = (int)Math.Ceiling(Convert.ToDouble(ic + 1) / Convert.ToDouble(23));
                        detailRows[ic].goodsUnit = "第" + ec + "页/共" + (int)detailPages + "页";
                    }
                }
                string[,] detailBody = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(detailRows, detailTotal);
                printerDetail.Body1 = OutBoundHelper.BuildTorrofenBody(detailBody);
                printerDetail.Bottom = OutBoundHelper.BuildTorrofen(detailTotal, DmodelBd);
                printerDetail.Footer = null;
                printerDetail.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                printerDetail.PrintTorrofen((int)detailPages);
            }
            else
            {
                // When the request fails, the server's message is shown and nothing prints.
                MessageBox.Show(response.message);
            }
        }

        /// <summary>
        /// 打印机选择事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbPrinter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen printer name is written under the obprint key straight away, on every
            // selection change.
            SaveConfig(cbPrinter.Text, "obprint");
        }
        /// <summary>
        /// Reads config.xml from the application folder and returns the value attribute of the
        /// first config element whose key attribute equals strKey. It returns an empty string when
        /// no element matches.
        /// </summary>
        private string getAttributeValue(string strKey)
        {
            XmlDocument xd = new XmlDocument();
            // With XmlResolver set to null, external entities and DTDs are not resolved while the
            // file loads.
            xd.XmlResolver = null;
            string fileName = Application.StartupPath + "\\config.xml";
            xd.Load(fileName);
            XmlNodeList xnl = xd.GetElementsByTagName("config");
            if (xnl != null && xnl.Count > 0)
            {
                for (int i = 0; i < xnl.Count; i++)
                {
                    if (xnl[i].Attributes["key"].Value == strKey)
                    {
                        return xnl[i].Attributes["value"].Value;
                    }
                }

            }
            return "";

        }
        /// <summary>
        /// Loads config.xml, sets the value attribute of the first config element with a matching
        /// key, and writes the file back. If no element matches, nothing is added, and the file is
        /// saved with its content unchanged.
        /// </summary>
        private void SaveConfig(string value, string strKey)
        {
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            string fileName = Application.StartupPath + "\\config.xml";
            xd.Load(fileName);
            XmlNodeList xnl = xd.GetElementsByTagName("config");
            if (xnl != null && xnl.Count > 0)
            {
                for (int i = 0; i < xnl.Count; i++)
                {
                    if (xnl[i].Attributes["key"].Value == strKey)
                    {
                        xnl[i].Attributes["value"].Value = value;
                        break;
                    }
                }

            }
            xd.Save(fileName);
        }

        //分页事件
        private void pageSplit1_PageChanged(object sender, EventArgs e)
        {
            // The pager's page number is copied into paginator before BindDgv is called.
            paginator.PageNo = pageSplit1.PageNo;
            BindDgv();
        }

        /// <summary>
        /// Sets the wave dropdown title to the checked wave names joined by commas. Trim removes
        /// the trailing comma, and the title becomes empty when nothing is checked.
        /// </summary>
        private void ccbWave_AllClick(object sender, EventArgs e)
        {
            List<string> crateList = new List<string>();
            if (ccbWave.CheckedItems.Count > 0)
            {

                foreach (WaveCustomerStoreModel item in ccbWave.CheckedItems)
                {
                    crateList.Add(item.waveName);
                }

            }
            var str = "";
            foreach (var name in crateList)
            {
                str += name + ",";
            }
            str = str.Trim(',');
            ccbWave.SetTitleText(str);
        }

        /// <summary>
        /// CheckedItems does not yet show the item being toggled when this handler runs. So the
        /// toggled item's name is added or removed here by hand, using NewValue, before the title
        /// is rebuilt.
        /// </summary>
        private void ccbWave_ItemClick(object sender, ItemCheckEventArgs e)
        {
            List<string> crateList = new List<string>();
            if (ccbWave.CheckedItems.Count > 0)
            {

                foreach (WaveCustomerStoreModel item in ccbWave.CheckedItems)
                {
                    crateList.Add(item.waveName);
                }


            }
            if (e.NewValue == CheckState.Checked)
            {
                WaveCustomerStoreModel waveItem = (WaveCustomerStoreModel)this.ccbWave.Items[e.Index];
                crateList.Add(waveItem.waveName);
            }
            if (e.NewValue != CheckState.Checked)
            {
                WaveCustomerStoreModel waveItem = (WaveCustomerStoreModel)this.ccbWave.Items[e.Index];
                // Remove takes out only the first entry with this name, so one of two duplicate
                // wave names stays in the title.
                crateList.Remove(waveItem.waveName);
           
            }
            var str = "";
            foreach (var name in crateList)
            {
                str += name + ",";
            }
            str = str.Trim(',');
            ccbWave.SetTitleText(str);
        }

     

        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
           
        }

        /// <summary>
        /// Reprints each ticked order one at a time. The button is disabled while it runs and is
        /// restored in finally.
        /// </summary>
        private void btnBuDa_Click(object sender, EventArgs e)
        {
            try
            {
                int selectedRows = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    // EditedFormattedValue is read instead of Value, so a checkbox the user has
                    // just ticked but not yet committed still counts.
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        selectedRows++;
                    }
                }
                if (selectedRows == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                btnBuDa.Text = "正在打印...";
                btnBuDa.Enabled = false;


                List<String> orderNoList = new List<string>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        orderNoList.Add(orderNo);
                    }
                }

                // Each order number goes to a print routine chosen by the customer code. For any
                // other code nothing is printed. An exception from one order ends the loop, so
                // later orders are not printed.
                foreach (var taskCode in orderNoList)
                {
                    
                    if (UserInfo.CustomerCode == "52000")
                    {
                        PrintBuDa(
                            taskCode
                                );
                    }
                    if (UserInfo.CustomerCode == "52003")
                    {
                        PrintIxteMexBuDa(
                            taskCode
                            );
                    }
                    
                }
               
            }
            catch (Exception ex)
            {
                // The exception text is shown once, and the button is re-enabled in finally.
                MessageBox.Show("打印异常" + ex.Message);
            }
            finally
            {
                btnBuDa.Enabled = true;
                btnBuDa.Text = "补打印";
            }
        }
    

        /// <summary>
        /// Merged printing is allowed only for customer code 52000. All ticked rows must have
        /// mergeType 1. Otherwise the store names that cannot be merged are listed and nothing
        /// prints.
        /// </summary>
        private void btnMerge_Click(object sender, EventArgs e)
        {
            try
            {
                if (UserInfo.CustomerCode != "52000")
                {
                    return;
                }
                int selectedRows = 0;
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        selectedRows++;
                    }
                }
                if (selectedRows == 0)
                {
                    MessageBox.Show("请选择要打印的单据");
                    return;
                }
                string msg = "";
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string storedName = dgv.Rows[i].Cells["storedName"].Value == null ? "" : dgv.Rows[i].Cells["storedName"].Value.ToString();
                        // An empty mergeType cell is read as 0, so that row is rejected as not
                        // mergeable.
                        int mergeType = dgv.Rows[i].Cells["mergeType"].Value == null ? 0 : int.Parse(dgv.Rows[i].Cells["mergeType"].Value.ToString());
                        if (mergeType != 1)
                        {
                            msg += storedName + "不支持合并打印;";
                        }

                    }
                }
                // Validation finishes before the button is disabled. An early return here leaves
                // the button in its normal state, though finally still resets it.
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    MessageBox.Show(msg);
                    return;
                }
                btnMerge.Text = "正在打印...";
                btnMerge.Enabled = false;


                Dictionary<string, List<string>> orderNoGroupList = new Dictionary<string, List<string>>();
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    if ((bool)dgv.Rows[i].Cells[0].EditedFormattedValue == true)
                    {
                        string orderNo = dgv.Rows[i].Cells["orderNo"].Value == null ? "" : dgv.Rows[i].Cells["orderNo"].Value.ToString();
                        string deliveryDate = dgv.Rows[i].Cells["deliveryDate"].Value == null ? "" : dgv.Rows[i].Cells["deliveryDate"].Value.ToString();
                        string storedCode = dgv.Rows[i].Cells["storedCode"].Value == null ? "" : dgv.Rows[i].Cells["storedCode"].Value.ToString();
                        string orderLabel = dgv.Rows[i].Cells["orderLabel"].Value == null ? "" : dgv.Rows[i].Cells["orderLabel"].Value.ToString();
                        // Orders that share a delivery date, store code and order label go into
                        // one merged print. The parts are joined with "@". Empty cells count as
                        // empty strings, so rows with all three empty share one key.
                        string mergeKey = deliveryDate + "@" + storedCode + "@" + orderLabel;
                        if (!orderNoGroupList.ContainsKey(mergeKey))
                        {
                            List<string> list = new List<string>();
                            list.Add(orderNo);
                            orderNoGroupList.Add(mergeKey, list);
                        }
                        else
                        {
                            var list = orderNoGroupList.FirstOrDefault(p => p.Key == mergeKey).Value;
                            list.Add(orderNo);
                            orderNoGroupList[mergeKey] = list;
                        }
                    }
                }

                // Each group is printed with its key, its order numbers and the constant 2.
                foreach (var item in orderNoGroupList)
                {
                    PrintMerge(item.Key, item.Value, 2);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                btnMerge.Enabled = true;
                btnMerge.Text = "合并打印";
            }
        }
    }
}
