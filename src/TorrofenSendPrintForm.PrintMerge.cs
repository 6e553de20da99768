/*
 * Prints merged delivery notes for a set of outbound orders. The order numbers and the current
 * user are sent to the service, which returns one header model with its detail lines, and those
 * lines are turned into paged tables for OutBoundPrint. The result's billType and storedCode
 * choose the paper height, the rows per page, the title on the logo line and which OutBoundHelper
 * header and body builders are used. Every branch runs the same steps in the same order: set the
 * remark, sort the lines by customerSkuCode, add a subtotal row after each full page and after the
 * last line, stamp each subtotal with its page number and the page count, then build the body and
 * bottom and print to the printer named in cbPrinter. Some branches split the lines into groups or
 * print the same note twice, and they build a new printer for each note.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Wms.Print;
using Wms.Print.DocumentObject;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;

namespace WmsApp
{
    public partial class TorrofenSendPrintForm : TabWindow
    {
        /// <summary>
        /// Fetches merged shipment lines for the chosen orders and prints one or more delivery
        /// notes to the printer picked in cbPrinter. The paper size, rows per page and header set
        /// depend on billType and storedCode. When printModel is 1, planned quantities are printed
        /// instead of delivery quantities. If the response is an error, nothing is printed and its
        /// message is shown.
        /// </summary>
        private void PrintMerge(string key, List<string> orderNos,int printModel)
        {
            // The request carries only the chosen order numbers and the logged-in user's name,
            // which is sent as both printMan and updateUser.
            TorrofenMergeOutBoundDetailPrintRequest request = new TorrofenMergeOutBoundDetailPrintRequest();
            request.orderNos = orderNos;
            request.printMan = UserInfo.UserName;
            request.updateUser = UserInfo.UserName;
            // client.Execute returns the response directly, so the form waits for it. Everything
            // below depends on response.IsError, and on failure only response.message is shown.
            var response = client.Execute(request);
            if (!response.IsError)
            {
                // printModel 1 switches to planned quantities. Each detail's deliveryNum is
                // overwritten in place with planNum before filtering, so the filter, the totals
                // and the printed quantities all use the plan. Any other value leaves deliveryNum
                // as returned.
                if (printModel == 1)
                {
                    foreach(var p in response.result.detailList)
                    {
                        p.deliveryNum = p.planNum;
                    }
                }
                // Only lines with a positive quantity are printed, so zero and negative lines are
                // dropped here. Because of this, each later all-zero check is true only when its
                // list is empty: the count of zero-quantity lines is 0, and it equals a list count
                // of 0.
                List<ShipMentDetailVo> data = response.result.detailList.Where(p => p.deliveryNum > 0).ToList();
                var model = response.result;
                // billType 2 uses a short custom page of 827 by 550 hundredths of an inch with few
                // rows per page. Every other billType uses a tall 827 by 1100 page with 23 or 30
                // rows.
                if (model.billType == 2)
                {
                    // For these two stores, one note is printed per distinct combination of
                    // orderLabel, categoryCode and twoCategoryCode. The notes come out in the
                    // order in which each group first appears in data.
                    if (model.storedCode == "65adc766dc4be" || model.storedCode == "66162be071f4d")
                    {
                        // The anonymous-type key compares its three fields by value. Lines with
                        // equal label and categories fall into one group, and lines whose
                        // orderLabel is null form a group of their own.
                        foreach (var groupItem in data.GroupBy(p => new { p.orderLabel,p.categoryCode, p.twoCategoryCode }))
                        {
                            response.result.remark = "示范餐饮集团 配送单";
                            // The test reads the result's orderLabel, not the group's. When the
                            // result has a label, each note's title ends with its own group's
                            // label; when it is blank, every group gets the plain title. For store
                            // 66162be071f4d the next step resets the title, so no label is shown.
                            if (!string.IsNullOrWhiteSpace(model.orderLabel))
                            {
                                response.result.remark = "示范餐饮集团 配送单 " + groupItem.Key.orderLabel;
                            }
                            if (model.storedCode == "66162be071f4d")
                            {
                                response.result.remark = "示范餐饮集团 配送单 ";
                            }
                            // Selects the same lines as the current group by its three keys, then
                            // sorts them by customerSkuCode so the rows print in SKU order.
                            List<ShipMentDetailVo> printData = data.Where(p => p.orderLabel == groupItem.Key.orderLabel && p.categoryCode == groupItem.Key.categoryCode && p.twoCategoryCode == groupItem.Key.twoCategoryCode).OrderBy(p => p.customerSkuCode).ToList();
                            // A group here always has at least one positive line, so this check
                            // never stops a group. If it did fire, return would end the whole
                            // method and the remaining groups would not print either.
                            if (printData.Where(p => p.deliveryNum == 0).Count() == printData.Count)
                            {
                                MessageBox.Show($"{model.storedName}发运量为0,禁止打印");
                                return;
                            }
                            // Each note gets its own OutBoundPrint on 827 by 550 paper with narrow
                            // top and bottom margins. The last argument, 7, equals the divisor
                            // used below for the page count: six detail rows plus one subtotal row
                            // per page.
                            OutBoundPrint printer = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 7);
                            Image imgLogo = Properties.Resources.torrofen;
                            // BuildTorrofenLogo receives the title set above together with the
                            // logo image, so the remark must be final before this call.
                            printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgLogo);
                            // The header is built from the whole result, so every group's note
                            // shows the same orderNo and result fields. Only the title and the
                            // body differ from one group to the next.
                            printer.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);
                            printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                            // totalCount and pageAmount hold the current page's quantity and
                            // amount and are reset at each subtotal. totalMoney is never reset, so
                            // it ends as the note's grand total.
                            decimal totalCount = 0, pageAmount = 0;
                            List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
                            decimal totalMoney = 0;
                            // Each line is added to printList before the page check runs, so a
                            // subtotal row always comes right after the line that completed its
                            // page.
                            for (int i = 0; i < printData.Count; i++)
                            {
                                totalCount += printData[i].deliveryNum;
                                // Each line amount is rounded to 2 decimals, away from zero,
                                // before it is added. This keeps the page subtotal and the grand
                                // total equal to the sum of the printed line amounts.
                                pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                printList.Add(printData[i]);
                                totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                                // After every sixth line a subtotal row is appended. It is a new
                                // ShipMentDetailVo that carries only the marker name, the page
                                // quantity and the page amount, and the page-label loop below
                                // finds it by that name.
                                if ((i + 1) % 6 == 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                    // Resetting here starts the next page's sums from zero.
                                    // Without the reset, each subtotal would also include all
                                    // earlier pages.
                                    pageAmount = 0;
                                    totalCount = 0;
                                }
                                if (i + 1 == printData.Count && printData.Count % 6 != 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                }
                            }

                            // The page count is the number of rows, subtotals included, divided by
                            // 7 and rounded up. For 17 rows that is ceil(2.43) = 3. Dividing by
                            // 7.0 keeps the fraction, which integer division would drop.
                            double pageCount = Math.Ceiling(Convert.ToDouble((printList.Count) / 7.0));

                            // Each subtotal row gets its page label in goodsUnit. pageCount is a
                            // double, but its whole values format without decimals, so the label
                            // shows plain numbers.
                            for (int i = 0; i < printList.Count; i++)
                            {
                                if (printList[i].customerGoodsName == "本页合计")
                                {
                                    // (i + 1) is the row's 1-based position in printList,
                                    // subtotals included, so dividing it by 7 and rounding up
                                    // gives its page. In the 17-row example, the subtotals at
                                    // indexes 6, 13 and 16 get pages 1, 2 and 3 of 3.
                                    int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 7.0));

                                    printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                                }
                            }
                            // ToPrintTorrofenArrFromList turns the lines and subtotal rows into
                            // the string table and also receives totalMoney. BuildTorrofen then
                            // prints the same grand total in the bottom block.
                            string[,] goalArr = OutBoundHelper.ToPrintTorrofenArrFromList(printList, totalMoney);
                            printer.Body1 = OutBoundHelper.BuildTorrofenBody(goalArr);
                            printer.Bottom = OutBoundHelper.BuildTorrofen(totalMoney, model);
                            printer.Footer = null;
                            // The printer name is read from the combo box text when printing. It
                            // must be set before PrintTorrofen, which receives the page count as
                            // an int.
                            printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                            // PrintTorrofen is called inside the loop, so each group is printed
                            // before the next group's note is built.
                            printer.PrintTorrofen((int)pageCount);

                        }
                    }
                    else if (model.storedCode == "64dd756bebc20")
                    {
                        // This store gets two identical notes of all its lines. Each pass rebuilds
                        // the printer, the rows and the totals from scratch, so nothing carries
                        // over from the first copy to the second.
                        for (int s = 0; s < 2; s++)
                        {
                            response.result.remark = "示范餐饮集团 配送单 ";
                            // No grouping here: every line goes on one note with the plain title,
                            // sorted by customerSkuCode.
                            List<ShipMentDetailVo> printData = data.OrderBy(p => p.customerSkuCode).ToList();
                            if (printData.Where(p => p.deliveryNum == 0).Count() == printData.Count)
                            {
                                MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
                                // return leaves the whole method, so the second copy is not
                                // attempted either.
                                return;
                            }
                            OutBoundPrint printer = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 7);
                            Image imgLogo = Properties.Resources.torrofen;
                            printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgLogo);
                            printer.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);
                            printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                            decimal totalCount = 0, pageAmount = 0;
                            List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
                            decimal totalMoney = 0;
                            for (int i = 0; i < printData.Count; i++)
                            {
                                totalCount += printData[i].deliveryNum;
                                // Worked rounding: a line with taxPrice 2.125 and quantity 1 adds
                                // 2.13, because MidpointRounding.AwayFromZero rounds the half up.
                                // The default banker's rounding of Decimal.Round would give 2.12.
                                pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                printList.Add(printData[i]);
                                totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                                // Same six-line paging as the grouped stores, so each page holds
                                // six lines and one subtotal row.
                                if ((i + 1) % 6 == 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                    pageAmount = 0;
                                    totalCount = 0;
                                }
                                if (i + 1 == printData.Count && printData.Count % 6 != 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                }
                            }

                            // Pages are counted the same way on both passes, so both copies carry
                            // the same page labels.
                            double pageCount = Math.Ceiling(Convert.ToDouble((printList.Count) / 7.0));

                            for (int i = 0; i < printList.Count; i++)
                            {
                                if (printList[i].customerGoodsName == "本页合计")
                                {
                                    // Same page formula as the grouped stores: the row's 1-based
                                    // position divided by 7, rounded up.
                                    int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 7.0));

                                    printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                                }
                            }
                            string[,] goalArr = null;
                            goalArr = OutBoundHelper.ToPrintTorrofenArrFromList(printList, totalMoney);
                            printer.Body1 = OutBoundHelper.BuildTorrofenBody(goalArr);
                            printer.Bottom = OutBoundHelper.BuildTorrofen(totalMoney, model);
                            printer.Footer = null;
                            printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                            printer.PrintTorrofen((int)pageCount);

                        }


                    }
                    else if (model.storedCode == "9A")
                    {
                        // Store 9A uses the title, followed by the result's orderLabel when that
                        // label is not blank.
                        response.result.remark = "示范餐饮集团 配送单";
                        if (!string.IsNullOrWhiteSpace(model.orderLabel))
                        {
                            response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel;
                        }
                        List<ShipMentDetailVo> printData = data.OrderBy(p => p.customerSkuCode).ToList();
                        if (printData.Where(p => p.deliveryNum == 0).Count() == printData.Count)
                        {
                            MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
                            return;
                        }
                        // 9A fits nine rows on the same 827 by 550 paper with a top margin of 0.
                        // The 9 matches the eight lines plus one subtotal per page below.
                        OutBoundPrint printer = new OutBoundPrint(false, new Margins(10, 10, 0, 1), new PaperSize("Custom", 827, 550), 9);
                        Image imgLogo = Properties.Resources.torrofen;
                        printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgLogo);
                        printer.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);
                        printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                        decimal totalCount = 0, pageAmount = 0;
                        List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
                        decimal totalMoney = 0;
                        for (int i = 0; i < printData.Count; i++)
                        {
                            totalCount += printData[i].deliveryNum;
                            pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                            printList.Add(printData[i]);
                            totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                            if ((i + 1) % 8 == 0)
                            {
                                var subtotal = new ShipMentDetailVo()
                                {
                                    customerGoodsName = "本页合计",
                                    deliveryNum = totalCount,
                                    amount = pageAmount
                                };
                                printList.Add(subtotal);
                                pageAmount = 0;
                                totalCount = 0;
                            }
                            if (i + 1 == printData.Count && printData.Count % 8 != 0)
                            {
                                var subtotal = new ShipMentDetailVo()
                                {
                                    customerGoodsName = "本页合计",
                                    deliveryNum = totalCount,
                                    amount = pageAmount
                                };
                                printList.Add(subtotal);
                            }
                        }

                        // The divisor must equal the nine rows per page given to the printer, or
                        // the page labels would not match the printed pages.
                        double pageCount = Math.Ceiling(Convert.ToDouble((printList.Count) / 9.0));

                        for (int i = 0; i < printList.Count; i++)
                        {
                            if (printList[i].customerGoodsName == "本页合计")
                            {
                                int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 9.0));

                                printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                            }
                        }

                        string[,] goalArr = null;
                        goalArr = OutBoundHelper.ToPrintTorrofenArrFromList(printList, totalMoney);
                        // 9A builds its body with BuildTorrofen57Body instead of
                        // BuildTorrofenBody, as store 66baf9353131e does in the other billType
                        // branch.
                        printer.Body1 = OutBoundHelper.BuildTorrofen57Body(goalArr);
                        printer.Bottom = OutBoundHelper.BuildTorrofen(totalMoney, model);
                        printer.Footer = null;
                        printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        printer.PrintTorrofen((int)pageCount);

                    }
                    else
                    {
                        // The title is built in steps, and each later matching check overwrites
                        // the earlier one, so the last rule that applies wins.
                        response.result.remark = "示范餐饮集团 配送单";
                        if (!string.IsNullOrWhiteSpace(model.orderLabel))
                        {
                            response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel;
                        }
                        // For 105A, the label 老师 is replaced by fixed 职工 text, while 幼儿 keeps its
                        // label; both get the --蔬果类 suffix. Any other label keeps the title set
                        // above.
                        if (model.storedCode == "105A" && !string.IsNullOrWhiteSpace(model.orderLabel))
                        {
                            if (model.orderLabel == "老师")
                            {
                                response.result.remark = "示范餐饮集团 配送单 职工--蔬果类";
                            }
                            if (model.orderLabel == "幼儿")
                            {
                                response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel + "--蔬果类";
                            }
                        }
                        // For this set of stores, a non-blank label gets the --蔬果类 suffix, and a
                        // blank one keeps the plain title.
                        if (model.storedCode == "65dfe5f64ab42" || model.storedCode == "141A" || model.storedCode == "140A" || model.storedCode == "139A" || model.storedCode == "138A"
                            || model.storedCode == "137A" || model.storedCode == "136A" || model.storedCode == "134A" || model.storedCode == "133A" || model.storedCode == "135A"
                            || model.storedCode == "66a314fb8f378" || model.storedCode == "66a314987ef01")
                        {
                            if (!string.IsNullOrWhiteSpace(model.orderLabel))
                            {
                                response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel+ "--蔬果类";
                            }

                        }
                        // 64dc69d365ca3 appends the label and 果蔬 with no blank check. A null label
                        // adds nothing in string concatenation, so the title ends with the space
                        // and 果蔬.
                        if (model.storedCode == "64dc69d365ca3")
                        {
                            response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel + "果蔬";
                        }
                        if (model.storedCode == "64dd756bebc20")
                        {
                            response.result.remark = "示范餐饮集团 配送单 ";
                        }
                        // All lines go on one note, sorted by customerSkuCode.
                        List<ShipMentDetailVo> printData = data.OrderBy(p => p.customerSkuCode).ToList();
                        if (printData.Where(p => p.deliveryNum == 0).Count() == printData.Count)
                        {
                            MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
                            return;
                        }
                        OutBoundPrint printer = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 7);
                        Image imgLogo = Properties.Resources.torrofen;
                        printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgLogo);
                        printer.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);
                        // Stores 1A and 105A use the YuYing column header, and their table is
                        // built below with the matching YuYing converter, so these two choices
                        // must change together.
                        if (model.storedCode == "1A"|| model.storedCode == "105A")
                        {
                            printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenYuYingHeader();
                        }
                        else
                        {
                            printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                        }
                        
                        decimal totalCount = 0, pageAmount = 0;
                        List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
                        decimal totalMoney = 0;
                        for (int i = 0; i < printData.Count; i++)
                        {
                            totalCount += printData[i].deliveryNum;
                            pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                            printList.Add(printData[i]);
                            totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                            // Six lines plus one subtotal per page, which matches the 7 given to
                            // the printer above.
                            if ((i + 1) % 6 == 0)
                            {
                                var subtotal = new ShipMentDetailVo()
                                {
                                    customerGoodsName = "本页合计",
                                    deliveryNum = totalCount,
                                    amount = pageAmount
                                };
                                printList.Add(subtotal);
                                pageAmount = 0;
                                totalCount = 0;
                            }
                            if (i + 1 == printData.Count && printData.Count % 6 != 0)
                            {
                                var subtotal = new ShipMentDetailVo()
                                {
                                    customerGoodsName = "本页合计",
                                    deliveryNum = totalCount,
                                    amount = pageAmount
                                };
                                printList.Add(subtotal);
                            }
                        }

                        // Example: 5 lines give 5 rows plus one closing subtotal, 6 rows in all,
                        // so ceil(6 / 7) = 1 page, and the subtotal at index 5 is labeled page 1
                        // of 1.
                        double pageCount = Math.Ceiling(Convert.ToDouble(printList.Count / 7.0));
                        
                        for (int i = 0; i < printList.Count; i++)
                        {
                            if (printList[i].customerGoodsName == "本页合计")
                            {
                                int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 7.0));

                                printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                            }
                        }
                        
                        string[,] goalArr = null;
                        // The converter must match the header chosen above: the YuYing pair for 1A
                        // and 105A, the standard pair for every other store here.
                        if (model.storedCode == "1A" || model.storedCode == "105A")
                        {
                            goalArr = OutBoundHelper.ToPrintTorrofenYuYingArrFromList(printList, totalMoney);
                        }
                        else
                        {
                            goalArr = OutBoundHelper.ToPrintTorrofenArrFromList(printList, totalMoney);
                        }
                        printer.Body1 = OutBoundHelper.BuildTorrofenBody(goalArr);
                        printer.Bottom = OutBoundHelper.BuildTorrofen(totalMoney, model);
                        printer.Footer = null;
                        printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        printer.PrintTorrofen((int)pageCount);

                    }
                }
                else
                {
                    // Outside billType 2, store 65d196393d64d gets one note per distinct
                    // orderLabel, on 827 by 1100 paper.
                    if (model.storedCode == "65d196393d64d")
                    {
                        foreach (var groupItem in data.GroupBy(p => new { p.orderLabel }))
                        {
                            response.result.remark = "示范餐饮集团 配送单";
                            // As in the grouped branch above, the result's orderLabel, not the
                            // group's, decides whether the group's label is appended to the title.
                            if (!string.IsNullOrWhiteSpace(model.orderLabel))
                            {
                                response.result.remark = "示范餐饮集团 配送单 " + groupItem.Key.orderLabel;
                            }
                            // Selects the group's lines by orderLabel; the quantity test is the
                            // same filter already applied to data. The lines are then sorted by
                            // customerSkuCode.
                            List<ShipMentDetailVo> printData = data.Where(p => p.orderLabel == groupItem.Key.orderLabel && p.deliveryNum > 0).OrderBy(p => p.customerSkuCode).ToList();
                            if (printData.Where(p => p.deliveryNum == 0).Count() == printData.Count)
                            {
                                MessageBox.Show($"{model.storedName}发运量为0,禁止打印");
                                return;
                            }
                            // 23 rows per page on the tall paper: 22 lines plus one subtotal row.
                            OutBoundPrint printer = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 23);
                            Image imgLogo = Properties.Resources.torrofen;
                            printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgLogo);
                            printer.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);
                            printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                            decimal totalCount = 0, pageAmount = 0;
                            List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
                            decimal totalMoney = 0;
                            for (int i = 0; i < printData.Count; i++)
                            {
                                totalCount += printData[i].deliveryNum;
                                pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                printList.Add(printData[i]);
                                totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                                if ((i + 1) % 22 == 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                    pageAmount = 0;
                                    totalCount = 0;
                                }
                                if (i + 1 == printData.Count && printData.Count % 22 != 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                }
                            }

                            // The divisor 23 must match the printer's row count above, since both
                            // define where one page ends.
                            double pageCount = Math.Ceiling(Convert.ToDouble((printList.Count) / 23.0));

                            for (int i = 0; i < printList.Count; i++)
                            {
                                if (printList[i].customerGoodsName == "本页合计")
                                {
                                    int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 23.0));

                                    printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                                }
                            }
                            string[,] goalArr = null;
                            goalArr = OutBoundHelper.ToPrintTorrofenArrFromList(printList, totalMoney);
                            printer.Body1 = OutBoundHelper.BuildTorrofenBody(goalArr);
                            printer.Bottom = OutBoundHelper.BuildTorrofen(totalMoney, model);
                            printer.Footer = null;
                            printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                            printer.PrintTorrofen((int)pageCount);

                        }
                    }
                    else
                    {
                        // Default for the other stores of this billType: the title gets the
                        // result's label when it is not blank, and the store checks below may
                        // replace it.
                        response.result.remark = "示范餐饮集团 配送单";
                        if (!string.IsNullOrWhiteSpace(model.orderLabel))
                        {
                            response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel;
                        }
                        // 66cda07fb882a always appends the label and --蔬果类, even when the label is
                        // blank.
                        if (model.storedCode == "66cda07fb882a")
                        {
                            response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel + "--蔬果类";
                        }
                        // For 657fe9fc0a2fe, the label 老师 gets a single-dash suffix and 幼儿 a
                        // double-dash suffix. Other labels keep the title set above.
                        if (model.storedCode == "657fe9fc0a2fe" && !string.IsNullOrWhiteSpace(model.orderLabel))
                        {
                            if (model.orderLabel == "老师")
                            {
                                response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel + "-蔬果类"; 
                            }
                            if (model.orderLabel == "幼儿")
                            {
                                response.result.remark = "示范餐饮集团 配送单 " + model.orderLabel + "--蔬果类";
                            }
                        }
                        List<ShipMentDetailVo> printData = data.OrderBy(p => p.customerSkuCode).ToList();
                        if (printData.Where(p => p.deliveryNum == 0).Count() == printData.Count)
                        {
                            MessageBox.Show($"{response.result.storedName}发运量为0,禁止打印");
                            return;
                        }
                        // The default printer has 23 rows per page. Store 66baf9353131e replaces
                        // it with a 30-row printer before any part is assigned, so all later
                        // settings apply to the replacement.
                        OutBoundPrint printer = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 23);
                        if (model.storedCode == "66baf9353131e")
                        {
                            printer = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 30);
                        }
                        Image imgLogo = Properties.Resources.torrofen;
                        printer.BarCode = OutBoundHelper.BuildTorrofenLogo(response.result.remark, 1, imgLogo);
                        printer.Header = OutBoundHelper.BuildTorrofenHeader(model.orderNo, model);
                        printer.MultiHeader1 = OutBoundHelper.BuildPrintTorrofenHeader();
                        decimal totalCount = 0, pageAmount = 0;
                        List<ShipMentDetailVo> printList = new List<ShipMentDetailVo>();
                        decimal totalMoney = 0;
                        // The lines per page must match the chosen printer: 29 lines plus a
                        // subtotal for the 30-row printer, and 22 plus a subtotal for the 23-row
                        // one.
                        if (model.storedCode == "66baf9353131e")
                        {
                            for (int i = 0; i < printData.Count; i++)
                            {
                                totalCount += printData[i].deliveryNum;
                                pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                printList.Add(printData[i]);
                                totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                                if ((i + 1) % 29 == 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                    pageAmount = 0;
                                    totalCount = 0;
                                }
                                if (i + 1 == printData.Count && printData.Count % 29 != 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < printData.Count; i++)
                            {
                                totalCount += printData[i].deliveryNum;
                                pageAmount += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                printList.Add(printData[i]);
                                totalMoney += Decimal.Round(printData[i].taxPrice * printData[i].deliveryNum, 2, MidpointRounding.AwayFromZero);

                                // Standard tall-page paging, the same 22-line step as the grouped
                                // store above.
                                if ((i + 1) % 22 == 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                    pageAmount = 0;
                                    totalCount = 0;
                                }
                                if (i + 1 == printData.Count && printData.Count % 22 != 0)
                                {
                                    var subtotal = new ShipMentDetailVo()
                                    {
                                        customerGoodsName = "本页合计",
                                        deliveryNum = totalCount,
                                        amount = pageAmount
                                    };
                                    printList.Add(subtotal);
                                }
                            }
                        }

                        double pageCount;
                        // The divisor here must equal the rows per page of the printer chosen
                        // above, 30 or 23, or the page labels would not match the printed pages.
                        if (model.storedCode == "66baf9353131e")
                        {
                            pageCount = Math.Ceiling(Convert.ToDouble((printList.Count) / 30.0));
                            for (int i = 0; i < printList.Count; i++)
                            {
                                if (printList[i].customerGoodsName == "本页合计")
                                {
                                    int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 30.0));

                                    printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                                }
                            }
                        }
                        else
                        {
                            pageCount = Math.Ceiling(Convert.ToDouble((printList.Count) / 23.0));
                            for (int i = 0; i < printList.Count; i++)
                            {
                                if (printList[i].customerGoodsName == "本页合计")
                                {
                                    int pageNumber = (int)Math.Ceiling(Convert.ToDouble((i + 1) / 23.0));

                                    printList[i].goodsUnit = "第" + pageNumber + "页/共" + pageCount + "页";

                                }
                            }
                        }
                        // One table holds every line and subtotal of the note; only the body
                        // builder below differs by store.
                        string[,] goalArr = OutBoundHelper.ToPrintTorrofenArrFromList(printList, totalMoney);
                        // Like 9A, 66baf9353131e uses BuildTorrofen57Body; every other store here
                        // uses BuildTorrofenBody.
                        if (model.storedCode == "66baf9353131e")
                        {
                            printer.Body1 = OutBoundHelper.BuildTorrofen57Body(goalArr);
                        }
                        else
                        {
                            printer.Body1 = OutBoundHelper.BuildTorrofenBody(goalArr);
                        }
                        printer.Bottom = OutBoundHelper.BuildTorrofen(totalMoney, model);
                        printer.Footer = null;
                        printer.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        // In this branch printing happens once per call, with the page count
                        // computed for the chosen rows per page.
                        printer.PrintTorrofen((int)pageCount);

                    }


                }

            }
            else
            {
                // On an error response nothing is printed and no detail line is changed; only the
                // service's message is shown.
                MessageBox.Show(response.message);
            }

        }

    }

}
