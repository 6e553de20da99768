/*
 * Fetches the merged outbound print detail for a batch of task codes in one service call and
 * prints one or more delivery slips from it. Mode 1 first copies planNum into deliveryNum. Lines
 * without a positive deliveryNum are then dropped. A layout is picked in a fixed order: first by
 * the customer code taken from the key, then by the store code in the response. That layout prints
 * all remaining lines as one document or splits them by a category field into several. Every
 * document is built the same way: an OutBoundPrint is created with margins, paper size and a
 * trailing count, then given a barcode, header, column header, body, bottom and footer, pointed at
 * the printer chosen in the form, and printed with PrintElviRo. The response's result object is
 * shared by every slip and has its remark overwritten. A zero-delivery check can end the method
 * early, after some slips of the batch have already printed.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Wms.Print;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;

namespace WmsApp
{
public partial class ElviRoSendPrintForm : TabWindow
{

    //批量打印
    private void PrintMerge(string key, List<string> taskCodes, int printModel)
    {
        // The request carries only the task codes. The whole batch comes back in one response, and
        // every slip printed below is built from it.
        ElviRoOutBoundDetailMergePrintRequest request = new ElviRoOutBoundDetailMergePrintRequest();
        request.taskCodes = taskCodes;
        // client is a member of this form. Whether the response is an error decides between the
        // printing branches and the message box at the end of the method.
        OutBoundPrintDetailResponse response = client.Execute<OutBoundPrintDetailResponse>(request);


        // When the response is an error, nothing is printed and its message is shown.
        if (!response.IsError)
        {
            // Mode 1 prints by planned quantity: each line's deliveryNum is overwritten with
            // planNum before the positive-quantity filter. A line with planNum 5 and deliveryNum 0
            // is therefore kept and prints 5. Any other printModel value leaves deliveryNum as the
            // service returned it.
            if (printModel == 1)
            {
                // The overwrite changes the line objects inside response.result.detailList. Every
                // list built from them later sees the substituted quantity.
                foreach (var item2 in response.result.detailList)
                {
                    item2.deliveryNum = item2.planNum;
                }
            }
            //过滤发运量为0的信息
            var detailList = response.result.detailList.Where(p => p.deliveryNum > 0).ToList();
            // Store code, bill type, priority and address for all layouts are read from this
            // object. Only the lines are taken from the filtered detailList above, which holds
            // lines with deliveryNum above zero in the service's order.
            OutBoundPrintModel model = response.result;
            // model and response.result are the same object, so this remark also reaches every
            // header built from model below. It also prefixes every barcode text.
            response.result.remark = "示例食品科技有限公司配送单";
            // The key must contain at least one '@'. The part after the first '@' is the customer
            // code that selects the first three layouts, so "a@b@c" yields "b". A key without '@'
            // throws IndexOutOfRangeException here, before anything prints.
            var customerCode = key.Split('@')[1];

            #region 按品类分三单
            // The branches are tested in order and only the first match prints. The first three
            // compare the key's customer code, and the later ones compare model.storedCode. A
            // batch whose customer code matches here never reaches a store-code branch, whatever
            // its store code is.
            if (customerCode == "CL_NO20240221111150339731_K000404" || customerCode == "CL_NO20230918152222379809_K000088" || customerCode == "CL_NO20230918152222379809_K000089")
            {

                // ids1 joins all task codes with commas and is handed to every header of this
                // batch. Task codes T1 and T2 give "T1,T2".
                var ids1 = string.Join(",", taskCodes);
                // The three filters partition detailList. Code "10", code "12", and every other
                // code (a null categoryCode included) each go to their own list, so every line
                // lands on exactly one slip.
                List<ShipMentDetailVo> ShipMentDetailVos = detailList.Where(p => p.categoryCode == "10").ToList();
                List<ShipMentDetailVo> ShipMentDetailVos2 = detailList.Where(p => p.categoryCode == "12").ToList();
                List<ShipMentDetailVo> ShipMentDetailVos3 = detailList.Where(p => p.categoryCode != "12" && p.categoryCode != "10").ToList();
                // Only non-empty groups print. A batch with no code "12" lines yields two
                // documents, not three. The barcode text and the header carry the same group
                // label, so each slip's barcode names its group.
                if (ShipMentDetailVos != null && ShipMentDetailVos.Count > 0)
                {
                    // Full-height layout: the PaperSize is 827 by 1100 in hundredths of an inch,
                    // with margins of 10 left and right and 1 top and bottom. The first argument
                    // and the trailing 25 pass to OutBoundPrint unchanged.
                    OutBoundPrint printDocument = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    printDocument.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(果蔬类)");
                    printDocument.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, "果蔬类");
                    // Each group's lines are turned into a string[,] table first. The table is
                    // then turned into the body, which is the same two-step path every standard
                    // layout in this method uses.
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos);
                    printDocument.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    printDocument.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    // The bottom block takes priority and company address from the response, the
                    // logged-in user's real name from UserInfo, and the model for any further
                    // fields.
                    printDocument.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument.Footer = OutBoundHelper.BuildFooter();
                    // The printer name is read from the form's combo box text when PrintMerge
                    // runs. Every document of the batch goes to whichever printer is selected at
                    // that moment.
                    printDocument.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    // PrintElviRo is called last, once every part has been set. The groups print
                    // one after another: code "10" first, then code "12", then the rest.
                    printDocument.PrintElviRo();
                }
                // Second slip of the three-way split. It holds only lines whose categoryCode is
                // exactly "12".
                if (ShipMentDetailVos2 != null && ShipMentDetailVos2.Count > 0)
                {
                    OutBoundPrint printDocument = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    printDocument.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(水产肉类)");
                    printDocument.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, "水产肉类");
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos2);
                    printDocument.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    printDocument.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument.Footer = OutBoundHelper.BuildFooter();
                    printDocument.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument.PrintElviRo();
                }
                // Catch-all slip of this branch, for lines with any code other than "10" and "12".
                if (ShipMentDetailVos3 != null && ShipMentDetailVos3.Count > 0)
                {
                    OutBoundPrint printDocument = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    printDocument.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(其他)");
                    printDocument.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, "其他");
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos3);
                    printDocument.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    printDocument.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument.Footer = OutBoundHelper.BuildFooter();
                    printDocument.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument.PrintElviRo();
                }
            }
            #endregion

            #region 按品类分两单
            else if (customerCode == "CL_NO20230828094715852374_K000038" || customerCode == "CL_NO20230828094715852374_K000039" || customerCode == "CL_NO20231207145843621374_K000251" || customerCode == "CL_NO20231207145843621374_K000252" || customerCode == "CL_NO20231207145843621374_K000368")
            {

                // Same flow as the three-way split but with two groups, code "10" and everything
                // else. Code "12" lines print together with the rest under the second label.
                var ids1 = string.Join(",", taskCodes);
                //将detailList集合按照类型进行打印    类型 categoryCode
                List<ShipMentDetailVo> ShipMentDetailVos = detailList.Where(p => p.categoryCode == "10").ToList();
                List<ShipMentDetailVo> ShipMentDetailVos2 = detailList.Where(p => p.categoryCode != "10").ToList();
                // Both groups are printed only when they hold at least one line. A batch with only
                // code "10" lines yields a single document.
                if (ShipMentDetailVos != null && ShipMentDetailVos.Count > 0)
                {
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(果蔬类)");
                    printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, "果蔬类");
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos);
                    printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }

                // Second slip of the two-way split, holding every line whose categoryCode is not
                // "10".
                if (ShipMentDetailVos2 != null && ShipMentDetailVos2.Count > 0)
                {
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(其他)");
                    printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, "其他");
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos2);
                    printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
            }
            #endregion

            #region 整单打印
            else if (customerCode == "CL_NO20240619150510476052_K000469" || customerCode == "CL_NO20240619150510476052_K000470" || customerCode == "CL_NO20240628102832632327_K000483" || customerCode == "CL_NO20240628102832632327_K000484")
            {
                //发运量全部为0时禁止打印
                var detailListUpdate = detailList;
                // detailList already holds only lines with deliveryNum above zero, so the zero
                // count here is always 0. The test holds only when no lines are left, for example
                // when every returned line had zero delivery. The store is then named in a message
                // and nothing prints.
                if (detailListUpdate.Where(p => p.deliveryNum == 0).Count() == detailListUpdate.Count)
                {
                    MessageBox.Show(response.result.storedName + "发运量为0,禁止打印");
                    // Returning here also skips the error branch at the end, so the only feedback
                    // is the message above.
                    return;
                }
                                 
                detailListUpdate = detailListUpdate.Where(p => p.deliveryNum > 0).ToList();
                var ids1 = string.Join(",", taskCodes);
                // The document is created in one of the two bill-type branches below. Between them
                // they cover every billType value, so it is set before any property is assigned.
                OutBoundPrint printDocument1 = null;
                //售达方发货单
                if (model.billType == 2)
                {
                    // Bill type 2 uses a half-height page, 827 by 550, with a trailing argument of
                    // 10 instead of 25. The header gets no category label because the whole order
                    // prints as one slip.
                    printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                    printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark);
                    printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model);
                }
                else
                {
                    // Every other bill type uses the full-height 827 by 1100 page with the
                    // trailing 25.
                    printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark);
                    printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model);
                }
                // Unlike the split branches, all remaining lines go into a single table and a
                // single document.
                string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(detailListUpdate);
                printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                printDocument1.Footer = OutBoundHelper.BuildFooter();
                printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                printDocument1.PrintElviRo();
            }

            #endregion

            #region 按二级品类分六单
            else if (model.storedCode == "CL_NO20240812160451022766_K000498")
            {
                // This branch and the ones after it key on model.storedCode from the response, not
                // the key's customer code. The six lists partition detailList: the sixth excludes
                // exactly the twelve codes matched by the first five, so each line prints once.
                var ids1 = string.Join(",", taskCodes);
                //果蔬
                List<ShipMentDetailVo> ShipMentDetailVos = detailList.Where(p => p.twoCategoryCode == "227" || p.twoCategoryCode == "210" || p.twoCategoryCode == "101" || p.twoCategoryCode == "102" || p.twoCategoryCode == "223").ToList();
                //酒水
                List<ShipMentDetailVo> ShipMentDetailVos2 = detailList.Where(p => p.twoCategoryCode == "211" || p.twoCategoryCode == "212" || p.twoCategoryCode == "213" || p.twoCategoryCode == "235").ToList();
                //酱油
                List<ShipMentDetailVo> ShipMentDetailVos3 = detailList.Where(p => p.twoCategoryCode == "2261").ToList();
                //盐调味品
                List<ShipMentDetailVo> ShipMentDetailVos4 = detailList.Where(p => p.twoCategoryCode == "225").ToList();
                //畜禽类
                List<ShipMentDetailVo> ShipMentDetailVos5 = detailList.Where(p => p.twoCategoryCode == "205").ToList();
                //其他
                List<ShipMentDetailVo> ShipMentDetailVos6 = detailList.Where(p => p.twoCategoryCode != "227" && p.twoCategoryCode != "210" && p.twoCategoryCode != "101" && p.twoCategoryCode != "102" && p.twoCategoryCode != "223" && p.twoCategoryCode != "211" && p.twoCategoryCode != "205" && p.twoCategoryCode != "212" && p.twoCategoryCode != "213" && p.twoCategoryCode != "235" && p.twoCategoryCode != "2261" && p.twoCategoryCode != "225").ToList();              
                //果蔬小票
                if (ShipMentDetailVos != null && ShipMentDetailVos.Count > 0)
                {
                    // Unlike the first-level splits, every slip in this branch gets the same
                    // barcode text and the same header with no group label. The slips differ only
                    // in their body lines. The object initializer sets barcode, header and column
                    // header before the body, in the same order as the other layouts.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    // The group slips print in list order, and any empty group is skipped, so the
                    // store gets between one and six documents.
                    printDocument1.PrintElviRo();
                }
                //酒水小票
                if (ShipMentDetailVos2 != null && ShipMentDetailVos2.Count > 0)
                {
                    // Second group slip. It is built exactly like the first one, only from its own
                    // list.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos2);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //酱油小票
                if (ShipMentDetailVos3 != null && ShipMentDetailVos3.Count > 0)
                {
                    // Holds only lines whose second-level code is exactly "2261".
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos3);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //调味品小票
                if (ShipMentDetailVos4 != null && ShipMentDetailVos4.Count > 0)
                {
                    // Holds only lines whose second-level code is exactly "225".
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos4);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //畜禽小票
                if(ShipMentDetailVos5 != null && ShipMentDetailVos5.Count > 0)
                {
                    // Holds only lines whose second-level code is exactly "205".
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos5);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //其他小票
                if (ShipMentDetailVos6 != null && ShipMentDetailVos6.Count > 0)
                {
                    // Catch-all slip of the six-way split. It is the only group that can contain
                    // lines with a null twoCategoryCode.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos6);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
            }
            #endregion

            #region 按二级品类分九单

            else if (model.storedCode == "CL_NO20240812160451022766_K000497")
            {
                // Nine-way split on second-level codes. The first eight lists use 19 distinct
                // codes with no code in two lists. The ninth list excludes all 19 of them (two
                // appear twice in its condition), so every line prints on exactly one slip.
                var ids1 = string.Join(",", taskCodes);
                //粮油
                List<ShipMentDetailVo> ShipMentDetailVos = detailList.Where(p => p.twoCategoryCode == "101" || p.twoCategoryCode == "102").ToList();
                //食品
                List<ShipMentDetailVo> ShipMentDetailVos2 = detailList.Where(p => p.twoCategoryCode == "205").ToList();
                //日用工业品
                List<ShipMentDetailVo> ShipMentDetailVos3 = detailList.Where(p => p.twoCategoryCode == "225" || p.twoCategoryCode == "201").ToList();
                //酒类
                List<ShipMentDetailVo> ShipMentDetailVos4 = detailList.Where(p => p.twoCategoryCode == "213" || p.twoCategoryCode == "212" || p.twoCategoryCode == "211" || p.twoCategoryCode == "235").ToList();
                //饮料乳品
                List<ShipMentDetailVo> ShipMentDetailVos5 = detailList.Where(p => p.twoCategoryCode == "219" || p.twoCategoryCode == "220").ToList();
                //百货
                List<ShipMentDetailVo> ShipMentDetailVos6 = detailList.Where(p => p.twoCategoryCode == "223").ToList();
                //酱油
                List<ShipMentDetailVo> ShipMentDetailVos7 = detailList.Where(p => p.twoCategoryCode == "2261").ToList();
                //调味品
                List<ShipMentDetailVo> ShipMentDetailVos8 = detailList.Where(p => p.twoCategoryCode == "2181" || p.twoCategoryCode == "214" || p.twoCategoryCode == "215" || p.twoCategoryCode == "216" || p.twoCategoryCode == "217" || p.twoCategoryCode == "218").ToList();
                //其他
                List<ShipMentDetailVo> ShipMentDetailVos9 = detailList.Where(p => p.twoCategoryCode != "235" && p.twoCategoryCode != "101" && p.twoCategoryCode != "102" && p.twoCategoryCode != "223" && p.twoCategoryCode != "205" && p.twoCategoryCode != "225" && p.twoCategoryCode != "201" && p.twoCategoryCode != "2181" && p.twoCategoryCode != "2261" && p.twoCategoryCode != "213" && p.twoCategoryCode != "219" && p.twoCategoryCode != "220" && p.twoCategoryCode != "212" && p.twoCategoryCode != "211" && p.twoCategoryCode != "235" && p.twoCategoryCode != "223" && p.twoCategoryCode != "214" && p.twoCategoryCode != "215" && p.twoCategoryCode != "216" && p.twoCategoryCode != "217" && p.twoCategoryCode != "218").ToList();

                //粮油
                if (ShipMentDetailVos != null && ShipMentDetailVos.Count > 0)
                {
                    // As in the six-way split, barcode and header carry no group label. Empty
                    // groups are skipped, so up to nine documents print in the order the lists are
                    // declared.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //食品
                if (ShipMentDetailVos2 != null && ShipMentDetailVos2.Count > 0)
                {
                    // Holds only code "205" lines. The same code falls in a different group of the
                    // six-way branch, because each store's grouping is independent.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos2);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //日用工业品
                if (ShipMentDetailVos3 != null && ShipMentDetailVos3.Count > 0)
                {
                    // Codes "225" and "201" share this slip.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos3);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //酒类
                if (ShipMentDetailVos4 != null && ShipMentDetailVos4.Count > 0)
                {
                    // Codes "211", "212", "213" and "235" share this slip.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos4);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //饮料乳品
                if (ShipMentDetailVos5 != null && ShipMentDetailVos5.Count > 0)
                {
                    // Codes "219" and "220" share this slip.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos5);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
                //百货
                if (ShipMentDetailVos6 != null && ShipMentDetailVos6.Count > 0)
                {
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos6);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }

                //酱油
                if (ShipMentDetailVos7 != null && ShipMentDetailVos7.Count > 0)
                {
                    // Holds only code "2261" lines, the one four-digit code with a slip of its
                    // own.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos7);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }

                //调味品
                if (ShipMentDetailVos8 != null && ShipMentDetailVos8.Count > 0)
                {
                    // Code "2181" and the range "214" to "218" share this slip.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos8);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }

                //其他
                if (ShipMentDetailVos9 != null && ShipMentDetailVos9.Count > 0)
                {
                    // Catch-all slip for every code outside the nineteen above, including a null
                    // twoCategoryCode.
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)
                    {
                        BarCode = OutBoundHelper.BuildBarCode(response.result.remark),
                        Header = OutBoundHelper.BuildMelroToHeader(ids1, model),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos9);
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    printDocument1.PrintElviRo();
                }
            }
            #endregion

            #region 按品类排序整单打印
            else if (model.storedCode == "CL_NO20230830143349599208_K000024" || model.storedCode == "CL_NO20230830143349599208_K000025" || model.storedCode == "CL_NO20240812144805688151_K000495")
            {
                // The whole list prints as one document, like the whole-order branch, but without
                // a zero-delivery check or a bill-type choice; it always uses the full-height
                // page.
                var ids1 = string.Join(",", taskCodes);
                OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark);
                printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model);
                // OrderBy is stable, so lines with equal categoryCode keep the service's order.
                // Codes compare with the default string comparer, which is culture-sensitive.
                string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(detailList.OrderBy(p => p.categoryCode).ToList());
                printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                printDocument1.Footer = OutBoundHelper.BuildFooter();
                printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                printDocument1.PrintElviRo();
            }
            #endregion

            #region 按二级品类分单
            else if (model.storedCode == "CL_NO20231204165549105433_K000250" || model.storedCode == "CL_NO20231204165549105433_K000249")
            {
                //分单打印
                foreach (var twoCategoryName in detailList.Select(p => p.twoCategoryName).Distinct().ToList())
                {
                    //将detailList集合按照类型进行打印    类型 twoCategoryName
                    List<ShipMentDetailVo> ShipMentDetailVos = detailList.Where(p => p.twoCategoryName == twoCategoryName).ToList();
                    //发运量全部为0时禁止打印
                    if (ShipMentDetailVos.Where(p => p.deliveryNum == 0).Count() == ShipMentDetailVos.Count)
                    {
                        MessageBox.Show(response.result.storedName + "发运量为0,禁止打印");
                        // The return ends the whole method, not just this category. Documents for
                        // names earlier in the loop have already printed, and later names are
                        // skipped.
                        return;
                    }
                    // Groups follow the order in which each second-level category name first
                    // appears in detailList, because Distinct keeps first occurrences. Lines with
                    // a null name form a group of their own, since == matches null to null.
                    var ids1 = string.Join(",", taskCodes);
                    OutBoundPrint printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                    // The name is wrapped in parentheses after the remark: remark R and name N
                    // give the barcode text "R(N)". The same name goes to the header.
                    printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + twoCategoryName + ")");
                    printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, twoCategoryName);
                    string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos);
                    printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    // One document per distinct second-level name, printed in loop order.
                    printDocument1.PrintElviRo();
                }
            }
            #endregion

            #region 其他云商、供销社
            else
            {
                //分单打印
                foreach (var categoryName in detailList.Select(p => p.categoryName).Distinct().ToList())
                {
                    //将detailList集合按照类型进行打印    类型 categoryName
                    List<ShipMentDetailVo> ShipMentDetailVos = detailList.Where(p => p.categoryName == categoryName).ToList();

                    #region 特殊处理
                    // These two assignments sit inside the loop but write the shared
                    // response.result. The new remark stays for every later category and also
                    // reaches the header and bottom builders that receive model.
                    if (model.storedCode == "CL_NO20230824095735431522_K000018")
                    {
                        // The remark set here also prefixes every barcode of this store's category
                        // slips.
                        response.result.remark = "示例小学(食堂)学生";
                    }
                    if (model.storedCode == "CL_NO20230824095735431522_K000017")
                    {
                        response.result.remark = "示例小学(食堂)老师";
                    }
                    #endregion

                    //发运量全部为0时禁止打印
                    if (ShipMentDetailVos.Where(p => p.deliveryNum == 0).Count() == ShipMentDetailVos.Count)
                    {
                        MessageBox.Show(response.result.storedName + "发运量为0,禁止打印");
                        // As in the second-level split, this stops the remaining categories while
                        // the ones already printed stay printed.
                        return;
                    }
                    // ids1 is the same comma-joined list for every category of the batch.
                    var ids1 = string.Join(",", taskCodes);
                    // Assigned in exactly one of the four paths below, so no later step sees null.
                    OutBoundPrint printDocument1 = null;
                    // Bill type 2 selects half-height 550 paper. Four listed stores also get a
                    // trailing argument of 17 and the VelvaNor header builder. Other bill type 2
                    // stores get 10 and the standard header.
                    if (model.billType == 2)
                    {
                        //售达方发货单
                        if (model.storedCode == "CL_NO20231030135212785310_K000222" || model.storedCode == "CL_NO20231030135212785310_K000367" || model.storedCode == "CL_NO20231030134902466277_K000221" || model.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            // These four stores are the same set that later gets 16-line
                            // subtotals, the VelvaNor body and the VelvaNor bottom.
                            printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 17);
                            printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + categoryName + ")");
                            printDocument1.Header = OutBoundHelper.BuildVelvaNorHeader(ids1, model, categoryName);
                        }
                        else
                        {
                            // Half-height page for every other bill type 2 store, with the
                            // trailing argument of 10 also used in the whole-order branch.
                            printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                            printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + categoryName + ")");
                            printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, categoryName);
                        }
                    }
                    else
                    {
                        // For the two stores whose remark was replaced above, a top margin of 100
                        // pushes content down the page and the trailing argument is 20.
                        if (model.storedCode == "CL_NO20230824095735431522_K000017" || model.storedCode == "CL_NO20230824095735431522_K000018")
                        {
                            printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 100, 1), new PaperSize("Custom", 827, 1100), 20);
                            printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + categoryName + ")");
                            printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, categoryName);
                        }
                        else
                        {
                            // Standard full-height setup for every other store and bill type.
                            printDocument1 = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                            printDocument1.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + categoryName + ")");
                            printDocument1.Header = OutBoundHelper.BuildMelroToHeader(ids1, model, categoryName);
                        }
                    }

                    #region 增加小计
                    // Stores in this list get page subtotal rows inserted among their lines before
                    // conversion. The two FenriLio stores get their own columns. Every other store
                    // takes the standard table path.
                    if (model.storedCode == "CL_NO20231030135212785310_K000222" || model.storedCode == "CL_NO20231030135212785310_K000367" || model.storedCode == "CL_NO20231030134902466277_K000221" || model.storedCode == "CL_NO20231030134902466277_K000337" 
                        || model.storedCode == "CL_NO20230815174115122378_K000056" || model.storedCode == "CL_NO20230815174115122378_K000057" || model.storedCode == "CL_NO20240119094815095145_K000380" || model.storedCode == "CL_NO20240119094815095145_K000381"
                        || model.storedCode == "CL_NO20230831112737399506_K000069")
                    {
                        // Both accumulators are reset after each subtotal row, so each row covers
                        // only its own chunk of lines.
                        decimal SumdeliveryNum = 0;//合计发运量
                        decimal Sumamount = 0;//合计金额

                        // This list receives the original lines in order, with summary rows
                        // inserted between them. It is this list, not ShipMentDetailVos, that is
                        // converted into the table.
                        List<ShipMentDetailVo> ShipMentDetailVos1 = new List<ShipMentDetailVo>();
                        if (model.storedCode == "CL_NO20231030135212785310_K000222" || model.storedCode == "CL_NO20231030135212785310_K000367" || model.storedCode == "CL_NO20231030134902466277_K000221" || model.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            for (int i = 0; i < ShipMentDetailVos.Count; i++)
                            {

                                SumdeliveryNum = SumdeliveryNum + ShipMentDetailVos[i].deliveryNum;
                                // Each line's amount is taxPrice times deliveryNum, rounded to 2
                                // decimals with halves away from zero before it is added. For
                                // example, 2.345 × 3 = 7.035 becomes 7.04. The total is a sum of
                                // rounded amounts, not a rounded sum.
                                Sumamount = Sumamount + Math.Round(ShipMentDetailVos[i].taxPrice * ShipMentDetailVos[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                ShipMentDetailVos1.Add(ShipMentDetailVos[i]);
                                // aa is the 1-based position of the current line and is used only
                                // by the closing-row test below.
                                int aa = i + 1;
                                if ((i + 1) % 16 == 0)
                                {
                                    // The summary row is a fresh ShipMentDetailVo with only the
                                    // name, deliveryNum and amount set. Every other field keeps
                                    // whatever a new instance holds.
                                    ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();
                                    shipMentDetailVo.customerGoodsName = "本页合计";
                                    shipMentDetailVo.deliveryNum = SumdeliveryNum;
                                    shipMentDetailVo.amount = Sumamount;
                                    ShipMentDetailVos1.Add(shipMentDetailVo);
                                    Sumamount = 0;
                                    SumdeliveryNum = 0;
                                }
                                // The closing row covers a partial last chunk. It is skipped when
                                // the count is a multiple of 16, because the row for the last line
                                // was already added above, so 32 lines give exactly two rows.
                                if (aa == ShipMentDetailVos.Count && ShipMentDetailVos.Count % 16 != 0)
                                {
                                    ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();
                                    shipMentDetailVo.customerGoodsName = "本页合计";
                                    shipMentDetailVo.deliveryNum = SumdeliveryNum;
                                    shipMentDetailVo.amount = Sumamount;
                                    ShipMentDetailVos1.Add(shipMentDetailVo);
                                }
                            }
                        }
                        else if (model.storedCode == "CL_NO20230831112737399506_K000069")
                        {
                            // Store K000069 uses chunks of 9 and a different label text on its
                            // summary rows. The sums and rounding are the same as above.
                            for (int i = 0; i < ShipMentDetailVos.Count; i++)
                            {
                                SumdeliveryNum = SumdeliveryNum + ShipMentDetailVos[i].deliveryNum;
                                Sumamount = Sumamount + Math.Round(ShipMentDetailVos[i].taxPrice * ShipMentDetailVos[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                ShipMentDetailVos1.Add(ShipMentDetailVos[i]);
                                int aa = i + 1;
                                if ((i + 1) % 9 == 0)
                                {
                                    ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();
                                    shipMentDetailVo.customerGoodsName = "本页小计";
                                    shipMentDetailVo.deliveryNum = SumdeliveryNum;
                                    shipMentDetailVo.amount = Sumamount;
                                    ShipMentDetailVos1.Add(shipMentDetailVo);
                                    Sumamount = 0;
                                    SumdeliveryNum = 0;
                                }
                                if (aa == ShipMentDetailVos.Count && ShipMentDetailVos.Count % 9 != 0)
                                {
                                    ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();
                                    shipMentDetailVo.customerGoodsName = "本页小计";
                                    shipMentDetailVo.deliveryNum = SumdeliveryNum;
                                    shipMentDetailVo.amount = Sumamount;
                                    ShipMentDetailVos1.Add(shipMentDetailVo);
                                }
                            }
                        }
                        else
                        {
                            // The remaining stores of the list use chunks of 9, with the same
                            // label as the 16-line chunks.
                            for (int i = 0; i < ShipMentDetailVos.Count; i++)
                            {
                                SumdeliveryNum = SumdeliveryNum + ShipMentDetailVos[i].deliveryNum;
                                Sumamount = Sumamount + Math.Round(ShipMentDetailVos[i].taxPrice * ShipMentDetailVos[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                ShipMentDetailVos1.Add(ShipMentDetailVos[i]);
                                int aa = i + 1;
                                if ((i + 1) % 9 == 0)
                                {
                                    ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();
                                    shipMentDetailVo.customerGoodsName = "本页合计";
                                    shipMentDetailVo.deliveryNum = SumdeliveryNum;
                                    shipMentDetailVo.amount = Sumamount;
                                    ShipMentDetailVos1.Add(shipMentDetailVo);
                                    Sumamount = 0;
                                    SumdeliveryNum = 0;
                                }
                                if (aa == ShipMentDetailVos.Count && ShipMentDetailVos.Count % 9 != 0)
                                {
                                    ShipMentDetailVo shipMentDetailVo = new ShipMentDetailVo();
                                    shipMentDetailVo.customerGoodsName = "本页合计";
                                    shipMentDetailVo.deliveryNum = SumdeliveryNum;
                                    shipMentDetailVo.amount = Sumamount;
                                    ShipMentDetailVos1.Add(shipMentDetailVo);
                                }
                            }
                        }

                        // The standard column header is used for every subtotal store, including
                        // those whose tables come from VelvaNor converters.
                        printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();

                        string[,] printTable = null;
                        //特定商户
                        if (model.storedCode == "CL_NO20240119094815095145_K000380" || model.storedCode == "CL_NO20240119094815095145_K000381")
                        {
                            // Stores 380 and 381 and store K000069 each have their own converter.
                            // Every other subtotal store uses ToPrintMelroToVelvaNorArrFromList.
                            // All three converters receive the list with the summary rows.
                            printTable = OutBoundHelper.ToPrintMelroToVelvaNorArrFromTwoList(ShipMentDetailVos1);
                        }
                        else if( model.storedCode == "CL_NO20230831112737399506_K000069")
                        {
                            printTable = OutBoundHelper.ToPrintMelroToVelvaNorArrFromListTwo(ShipMentDetailVos1);
                        }
                        else
                        {
                            printTable = OutBoundHelper.ToPrintMelroToVelvaNorArrFromList(ShipMentDetailVos1);
                        }


                        // Only the four half-height stores use the VelvaNor body layout. The rest
                        // of this group keeps the standard body even though their tables come from
                        // VelvaNor converters.
                        if (model.storedCode == "CL_NO20231030135212785310_K000222" || model.storedCode == "CL_NO20231030135212785310_K000367" || model.storedCode == "CL_NO20231030134902466277_K000221" || model.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            // VelvaNor body for the four half-height stores. It pairs with their
                            // VelvaNor header and 16-line chunks.
                            printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToVelvaNorBody(printTable);
                        }
                        else
                        {
                            // Standard body builder, fed here from a table that already contains
                            // the summary rows.
                            printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                        }
                    }
                    else if (model.storedCode == "CL_NO20240223104227504782_K000405" || model.storedCode == "CL_NO20240223104227504782_K000406")
                    {
                        // The FenriLio stores skip subtotals. Their lines go straight to their own
                        // table converter, column header builder and body builder.
                        string[,] printTable = OutBoundHelper.ToPrintMelroToFenriLioArrFromList(ShipMentDetailVos);
                        printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToFenriLioHeader();
                        printDocument1.Body1 = OutBoundHelper.BuildPrintZhongFenriLioKenBody(printTable);
                    }
                    else
                    {
                        // Default path: the same standard table, column header and body used by
                        // the unsplit layouts.
                        string[,] printTable = OutBoundHelper.ToPrintMelroToArrFromList(ShipMentDetailVos);
                        printDocument1.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        printDocument1.Body1 = OutBoundHelper.BuildPrintMelroToBody(printTable);
                    }
                    #endregion

                    // K000069 shares the VelvaNor bottom block with the four half-height stores,
                    // although its body uses the standard layout.
                    if (model.storedCode == "CL_NO20231030135212785310_K000222" || model.storedCode == "CL_NO20231030135212785310_K000367" || model.storedCode == "CL_NO20231030134902466277_K000221" || model.storedCode == "CL_NO20230831112737399506_K000069" || model.storedCode == "CL_NO20231030134902466277_K000337")
                    {
                        // The store code alone picks the bottom builder. Every builder receives
                        // priority, company address, the user's real name and the model.
                        printDocument1.Bottom = OutBoundHelper.BuildMelroToVelvaNor(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    }
                    else if (model.storedCode == "CL_NO20231226153835111572_K000297" || model.storedCode == "CL_NO20231226153835111572_K000298")
                    {
                        // This variant takes one extra fixed text argument alongside the usual
                        // four.
                        printDocument1.Bottom = OutBoundHelper.BuildMelroToTwo(model.priority, response.result.companyAddress, UserInfo.RealName, model, "示例联系人(13800000000) ");
                    }
                    else if (model.storedCode == "CL_NO20231222162834295779_K000293" || model.storedCode == "CL_NO20231222162834295779_K000294")
                    {
                        // A separate bottom builder used only by these two stores.
                        printDocument1.Bottom = OutBoundHelper.BuildMelroToZenleTia(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    }
                    else
                    {
                        // Standard bottom block for every store not listed above, including the
                        // FenriLio and the 380 and 381 stores.
                        printDocument1.Bottom = OutBoundHelper.BuildMelroTo(model.priority, response.result.companyAddress, UserInfo.RealName, model);
                    }
                    // The footer and printer name are set the same way for every store, after the
                    // bottom block and before printing.
                    printDocument1.Footer = OutBoundHelper.BuildFooter();
                    printDocument1.PrintDocument.PrinterSettings.PrinterName = this.cbPrinter.Text;
                    // One document prints per category name, in the order the names first appear
                    // in detailList.
                    printDocument1.PrintElviRo();
                }
                #endregion
            }
        }
        else
        {
            // Reached only when the response is an error. Nothing prints, and the service's
            // message is shown as it is.
            MessageBox.Show(response.message);
        }
    }
}
}
