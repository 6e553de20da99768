/*
 * Fetches merged outbound detail for a set of task codes from the server and prints one delivery
 * note for each item group to the printer chosen in cbPrinter. PrintMergeValbeTra sends the
 * request through client and keeps only lines with a positive delivery quantity. It then splits
 * those lines into three groups: category "19", other lines with partnerSendFlag 1, and the rest.
 * Each non-empty group gets its own OutBoundPrint whose barcode, header, table and bottom
 * OutBoundHelper builds from the same response object, so up to three documents print in a fixed
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using Wms.Controls;
using Wms.Print;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
        /// <summary>
        /// When printModel is 1, planned quantities are printed instead of delivery quantities; any
        /// other value keeps deliveryNum as the server sent it.
        /// </summary>
        private void PrintMergeValbeTra(string key, List<string> taskCodes, int printModel)
        {
            var request = new ElviRoOutBoundDetailMergePrintRequest();
            request.taskCodes = taskCodes;
            // If the request reports an error, nothing is printed and its message is shown.
            OutBoundPrintDetailResponse result = client.Execute<OutBoundPrintDetailResponse>(request);
            if (!result.IsError)
            {
                if (printModel == 1)
                {
                    foreach(var d in result.result.detailList)
                    {
                        // This overwrite runs before the filter, so a line with planNum 5 and
                        // deliveryNum 0 is kept and prints 5.
                        d.deliveryNum = d.planNum;
                    }
                }
                // Lines with zero or negative deliveryNum are dropped here and never reach any
                // group.
                List<ShipMentDetailVo> detailAllList= result.result.detailList.Where(p => p.deliveryNum > 0).ToList();
                // shipment and result.result are the same object, so the remark set on the next
                // line is visible through either name.
                OutBoundPrintModel shipment = result.result;
                result.result.remark = "示例商贸公司配送单";
                // The list only holds positive quantities, so the zero count is always 0. The test
                // therefore matches only when the list is empty, e.g. when every line had
                // deliveryNum 0 or the response held no lines.
                if(detailAllList.Where(p=>p.deliveryNum==0).Count() == detailAllList.Count())
                {
                    MessageBox.Show(result.result.storedName+"发运量为0,禁止打印");
                    return;
                }
                // Task codes ["A","B"] become "A,B" in the header.
                string orderNos = string.Join(",", taskCodes);

               
                // Category "19" prints under the label "低值易耗" and keeps the server's order, while
                // the other two groups are sorted by categoryCode.
                var detail1List = detailAllList.Where(p => p.categoryCode == "19").ToList();
                // Lines with partnerSendFlag 1 go to the "直送" note and all other non-19 lines go
                // to "仓送", so each kept line lands in exactly one group.
                var detail2List = detailAllList.Where(p =>p.categoryCode != "19" && p.partnerSendFlag == 1).OrderBy(p => p.categoryCode).ToList();
                var detail3List = detailAllList.Where(p => p.categoryCode != "19" && p.partnerSendFlag != 1).OrderBy(p => p.categoryCode).ToList();
                if (detail1List != null && detail1List.Count > 0)
                {

                    Wms.Print.OutBoundPrint print1 = null;
                    // Bill type 2 uses a half-height page. PaperSize is in hundredths of an inch,
                    // so 827 x 550 is 8.27 x 5.5 inches, and 10 replaces 25 as the last
                    // constructor argument.
                    if (shipment.billType != null && shipment.billType == 2)
                    {
                        print1 =
                new OutBoundPrint(false,
                    new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                        // The barcode text is the remark plus a hyphen and the group label, so
                        // each of the three notes carries a distinct code.
                        print1.BarCode = OutBoundHelper.BuildBarCode(result.result.remark + "-低值易耗", 1);
                        print1.Header = OutBoundHelper.BuildMelroToHeader(orderNos, shipment, "低值易耗");
                    }
                    else
                    {
                        print1 =
                new OutBoundPrint(false,
                    new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                        print1.BarCode = OutBoundHelper.BuildBarCode(result.result.remark + "-低值易耗", 1);
                        print1.Header = OutBoundHelper.BuildMelroToHeader(orderNos, shipment, "低值易耗");
                    }
                    string[,] multi1 = OutBoundHelper.ToPrintValbeTraArrFromList(detail1List);
                    print1.MultiHeader1 = OutBoundHelper.BuildPrintValbeTraHeader();
                    print1.Body1 = OutBoundHelper.BuildPrintValbeTraBody(multi1);
                    print1.Bottom = OutBoundHelper.BuildMelroTo(shipment.priority, result.result.companyAddress, UserInfo.RealName, result.result);
                    print1.Footer = OutBoundHelper.BuildFooter();
                    // The printer name comes from cbPrinter's current text, and each group sets it
                    // on its own document.
                    print1.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                    print1.PrintElviRo();
                }

                // Uses the same layout as the first group and differs only in the "直送" label and
                // the lines passed to the table.
                if (detail2List != null && detail2List.Count > 0)
                {

                    Wms.Print.OutBoundPrint print1 = null;
                    if (shipment.billType != null && shipment.billType == 2)
                    {
                        print1 =
                new OutBoundPrint(false,
                    new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                        print1.BarCode = OutBoundHelper.BuildBarCode(result.result.remark + "-直送", 1);
                        print1.Header = OutBoundHelper.BuildMelroToHeader(orderNos, shipment, "直送");
                    }
                    else
                    {
                        print1 =
                new OutBoundPrint(false,
                    new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                        print1.BarCode = OutBoundHelper.BuildBarCode(result.result.remark + "-直送", 1);
                        print1.Header = OutBoundHelper.BuildMelroToHeader(orderNos, shipment, "直送");
                    }
                    string[,] multi1 = OutBoundHelper.ToPrintValbeTraArrFromList(detail2List);
                    print1.MultiHeader1 = OutBoundHelper.BuildPrintValbeTraHeader();
                    print1.Body1 = OutBoundHelper.BuildPrintValbeTraBody(multi1);
                    print1.Bottom = OutBoundHelper.BuildMelroTo(shipment.priority, result.result.companyAddress, UserInfo.RealName, result.result);
                    print1.Footer = OutBoundHelper.BuildFooter();
                    print1.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                    print1.PrintElviRo();
                }
                // Uses the same layout again with the "仓送" label; this note always prints last.
                if (detail3List != null && detail3List.Count > 0)
                {

                    Wms.Print.OutBoundPrint print1 = null;
                    if (shipment.billType != null && shipment.billType == 2)
                    {
                        print1 =
                new OutBoundPrint(false,
                    new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                        print1.BarCode = OutBoundHelper.BuildBarCode(result.result.remark + "-仓送", 1);
                        print1.Header = OutBoundHelper.BuildMelroToHeader(orderNos, shipment, "仓送");
                    }
                    else
                    {
                        print1 =
                new OutBoundPrint(false,
                    new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);
                        print1.BarCode = OutBoundHelper.BuildBarCode(result.result.remark + "-仓送", 1);
                        print1.Header = OutBoundHelper.BuildMelroToHeader(orderNos, shipment, "仓送");
                    }
                    string[,] multi1 = OutBoundHelper.ToPrintValbeTraArrFromList(detail3List);
                    print1.MultiHeader1 = OutBoundHelper.BuildPrintValbeTraHeader();
                    print1.Body1 = OutBoundHelper.BuildPrintValbeTraBody(multi1);
                    print1.Bottom = OutBoundHelper.BuildMelroTo(shipment.priority, result.result.companyAddress, UserInfo.RealName, result.result);
                    print1.Footer = OutBoundHelper.BuildFooter();
                    print1.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                    print1.PrintElviRo();
                }
            }
            else
            {
                // The failed response's message is shown unchanged.
                MessageBox.Show(result.message);
            }
        }
    }
}
