/*
 * Fetches the merged outbound detail lines for a set of task codes and prints them as delivery
 * sheets, with layout and grouping chosen by store code. PrintBuDaMerge sends one request and
 * keeps only lines with a positive customerReceiveNum. It then walks an ordered chain of
 * store-code tests: the first two groups test the code taken from the key and return after
 * printing, and the rest test mostly the code in the response. Each branch splits the lines into
 * category buckets and builds one OutBoundPrint per non-empty bucket from OutBoundHelper parts
 * (barcode, header, column header, body, bottom, footer), then sends it to the printer named in
 * cbPrinter. The fallback groups by category name and may insert per-page total rows, and it swaps
 * paper size, rows per page and helper variants for listed codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Wms.Print;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
         #region 打印不打合并
        /// <summary>
        /// key is split on '@' and its second piece is used as a store code, so it must contain at
        /// least one '@' or the indexing throws IndexOutOfRangeException; for "A@B@C" the code is
        /// "B". taskCodes goes to the server as is and is joined with commas for every header. The
        /// method returns nothing: its output is the print jobs sent and any message boxes shown.
        /// </summary>
        private void PrintBuDaMerge(string key, List<string> taskCodes)
        {
            // A single request carries every task code, so all lines of the merge come back in one
            // detailList and are split into sheets locally below.
            ElviRoOutBoundDetailMergePrintRequest requestPrint = new ElviRoOutBoundDetailMergePrintRequest();
            requestPrint.taskCodes = taskCodes;
            // A response with IsError set skips all printing, and its message is shown.
            var responsePrint = client.Execute<OutBoundPrintDetailResponse>(requestPrint);
            if (!responsePrint.IsError)
            {
                // Only lines with customerReceiveNum above zero survive, and every later bucket,
                // loop and subtotal reads this list, so a line with a zero or negative received
                // quantity never prints in any branch. Example: quantities 5, 0 and 2 leave two
                // lines.
                List<ShipMentDetailVo> detailList = responsePrint.result.detailList.Where(p => p.customerReceiveNum > 0).ToList();
                // printd supplies billType, priority and storedCode to the branches below, and it
                // is passed whole to the header and bottom builders.
                OutBoundPrintModel printd = responsePrint.result;

                // The remark is overwritten before any sheet is built, so every barcode below
                // starts from this fixed text whatever the server sent; only the fallback branch
                // changes it again, and only for two store codes.
                responsePrint.result.remark = "样例供应商配送单";
                // The first three tests below use this key-derived value; the later else-if tests
                // read printd.storedCode from the response instead.
                string storedCode = key.Split('@')[1];
                // These three codes get one sheet per bucket: categoryCode "10", "12", and
                // everything else, so each line lands on exactly one sheet; a null categoryCode
                // fails both equality tests and goes to the third sheet.
                if (storedCode == "CL_NO20240221111150339731_K000404" || storedCode == "CL_NO20230918152222379809_K000088" || storedCode == "CL_NO20230918152222379809_K000089")
                {
                    // t is the comma-joined task code list passed to every header; for example
                    // ["T1","T2"] gives "T1,T2", and an empty list gives an empty string.
                    string t = string.Join(",", taskCodes);
                    // The customerReceiveNum test repeats the filter already applied to
                    // detailList, so only the category code decides membership here.
                    var arr1 = detailList.Where(p => p.categoryCode == "10" && p.customerReceiveNum > 0).ToList();
                    if (arr1 != null && arr1.Count > 0)
                    {
                       
                        // PaperSize and Margins take hundredths of an inch, so this is an 8.27 by
                        // 11 inch page with 0.1 inch side margins and 0.01 inch top and bottom
                        // margins; the same geometry recurs for most sheets in this method.
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(果蔬类)", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, "果蔬类"),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        // The bucket becomes a string grid, which is then wrapped as the body;
                        // Bottom takes priority, the company address and the logged-in user's
                        // RealName, so the same bottom block repeats on every sheet of this merge.
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr1);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        // The printer is read from the combo box text as each sheet is sent, so
                        // each job goes to whatever printer is selected at that moment;
                        // PrintElviRo comes last so that all parts are set before it runs.
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // Bucket "12" prints second, after "10", so sheets come out in the order the
                    // buckets are tested; an empty bucket is skipped with no message.
                    var arr3 = detailList.Where(p => p.categoryCode == "12" && p.customerReceiveNum > 0).ToList();
                    if (arr3 != null && arr3.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(水产肉类)", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, "水产肉类"),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr3);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // The third bucket is the complement of the two above, so together they cover
                    // detailList with no overlap; a line with categoryCode "10" or "12" never
                    // reaches it.
                    var arr4 = detailList.Where(p => p.categoryCode != "12" && p.categoryCode != "10" && p.customerReceiveNum > 0).ToList();
                    if (arr4 != null && arr4.Count > 0)
                    {                       
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(其他)", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, "其他"),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr4);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // Without this return the code would continue into the chain below and could
                    // print the same lines a second time.
                    return;
                }
                // These five codes get two sheets: categoryCode "10" and everything else.
                // MultiHeader1 is assigned after construction here rather than in the initializer,
                // which has the same effect because it still happens before PrintElviRo.
                if (storedCode == "CL_NO20230828094715852374_K000038" || storedCode == "CL_NO20230828094715852374_K000039" || storedCode == "CL_NO20231207145843621374_K000251" || storedCode == "CL_NO20231207145843621374_K000252" || storedCode == "CL_NO20231207145843621374_K000368")
                {
                    string t = string.Join(",", taskCodes);
                    var arr1 = detailList.Where(p => p.categoryCode == "10" && p.customerReceiveNum > 0).ToList();
                    if (arr1 != null && arr1.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(果蔬类)", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, "果蔬类")
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr1);
                        outBoundPrint.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // The second bucket is the complement of "10", so a null categoryCode lands
                    // here too and no line is dropped between the two sheets.
                    var arr2 = detailList.Where(p => p.categoryCode != "10" && p.customerReceiveNum > 0).ToList();
                    if (arr2 != null && arr2.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(其他)", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, "其他")
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr2);
                        outBoundPrint.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // As in the first group, this return keeps these codes from reaching the chain
                    // below.
                    return;
                }
                // From here on only one branch of the if/else chain runs. This group prints a
                // single unsplit sheet.
                if (storedCode == "CL_NO20240619150510476052_K000469" || storedCode == "CL_NO20240619150510476052_K000470" || storedCode == "CL_NO20240628102832632327_K000483" || storedCode == "CL_NO20240628102832632327_K000484")
                {
                    // Since detailList already holds only positive quantities, this count equals
                    // detailList.Count only when both are zero, that is, when no line survived the
                    // filter; in that case only the store name message is shown.
                    var arr1 = detailList.Where(p => p.customerReceiveNum == 0).ToList();
                    if (arr1.Count == detailList.Count)
                    {
                        // The method returns here, so the message is the only output for this
                        // group.
                        MessageBox.Show(responsePrint.result.storedName + "发运量为0,禁止打印");
                        return;
                    }
                    detailList = detailList.Where(p => p.customerReceiveNum > 0).ToList();
                    string t = string.Join(",", taskCodes);

                    OutBoundPrint outBoundPrint;

                    // billType 2 switches to a half-height sheet of 8.27 by 5.5 inches with 10
                    // rows per page instead of 25; any other billType value gets the full sheet.
                    if (printd.billType == 2)
                    {
                        outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                    }
                    else
                    {
                        outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25);//一页25行
                    }

                    // The barcode uses the remark alone, with no category suffix, because the
                    // whole list goes on one sheet; Header likewise gets an empty category label.
                    outBoundPrint.BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark, 1);
                    outBoundPrint.Header = OutBoundHelper.BuildMelroToHeader(t, printd, "");
                    outBoundPrint.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                    string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(detailList);
                    outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                    outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                   
                    outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                    outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                    outBoundPrint.PrintElviRo();
                }
                else if (printd.storedCode == "CL_NO20240812160451022766_K000498")
                {
                    string t = string.Join(",", taskCodes);
                    // The five explicit buckets use disjoint code sets
                    // ("227","210","101","102","223" / "211","212","213","235" / "2261" / "225" /
                    // "205"), so no line appears on two sheets.
                    var arr1 = detailList.Where(p => p.twoCategoryCode == "227" || p.twoCategoryCode == "210" || p.twoCategoryCode == "101" || p.twoCategoryCode == "102" || p.twoCategoryCode == "223").ToList();
                    var arr2 = detailList.Where(p => p.twoCategoryCode == "211" || p.twoCategoryCode == "212" || p.twoCategoryCode == "213" || p.twoCategoryCode == "235").ToList();
                    var arr3 = detailList.Where(p => p.twoCategoryCode == "2261").ToList();
                    var arr4 = detailList.Where(p => p.twoCategoryCode == "225").ToList();
                    var arr5 = detailList.Where(p => p.twoCategoryCode == "205").ToList();
                    // arr6 excludes exactly the twelve codes used by arr1 to arr5, so every line
                    // lands on one sheet, and a null or unlisted twoCategoryCode passes every
                    // inequality and prints here. Adding a code to an earlier bucket needs a
                    // matching exclusion here, or that line prints twice.
                    var arr6 = detailList.Where(p => p.twoCategoryCode != "227" && p.twoCategoryCode != "210" && p.twoCategoryCode != "101" && p.twoCategoryCode != "102" && p.twoCategoryCode != "223" && p.twoCategoryCode != "211" && p.twoCategoryCode != "205" && p.twoCategoryCode != "212" && p.twoCategoryCode != "213" && p.twoCategoryCode != "235" && p.twoCategoryCode != "2261" && p.twoCategoryCode != "225").ToList();

                    if (arr1 != null && arr1.Count > 0)
                    {
                        // Sheets in this group carry no category label in the header or barcode,
                        // so the six sheets differ only in their body rows.
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr1);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr2 != null && arr2.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr2);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr3 != null && arr3.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr3);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr4 != null && arr4.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr4);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr5 != null && arr5.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr5);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // The catch-all sheet prints last, after the five named buckets, and it is
                    // skipped when every line matched a named code.
                    if (arr6 != null && arr6.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr6);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    // Returning here ends the method; the remaining else-if branches would not run
                    // anyway, since only one branch of the chain is taken.
                    return;
                }
                else if (printd.storedCode == "CL_NO20240812160451022766_K000497")
                {
                    string t = string.Join(",", taskCodes);
                    var arr1 = detailList.Where(p => p.twoCategoryCode == "101" || p.twoCategoryCode == "102").ToList();
                    var arr2 = detailList.Where(p => p.twoCategoryCode == "205").ToList();
                    // The buckets do not overlap: for example arr3 is "225"/"201", arr4 the four
                    // codes 211, 212, 213 and 235, and arr8 "2181" plus "214" to "218", so each
                    // matching line goes to one sheet.
                    var arr3 = detailList.Where(p => p.twoCategoryCode == "225" || p.twoCategoryCode == "201").ToList();
                    var arr4 = detailList.Where(p => p.twoCategoryCode == "213" || p.twoCategoryCode == "212" || p.twoCategoryCode == "211" || p.twoCategoryCode == "235").ToList();
                    var arr5 = detailList.Where(p => p.twoCategoryCode == "219" || p.twoCategoryCode == "220").ToList();
                    var arr6 = detailList.Where(p => p.twoCategoryCode == "223").ToList();
                    var arr7 = detailList.Where(p => p.twoCategoryCode == "2261").ToList();
                    var arr8 = detailList.Where(p => p.twoCategoryCode == "2181" || p.twoCategoryCode == "214" || p.twoCategoryCode == "215" || p.twoCategoryCode == "216" || p.twoCategoryCode == "217" || p.twoCategoryCode == "218").ToList();
                    // arr9 rules out the nineteen distinct codes used by arr1 to arr8, so lines
                    // with unlisted or null codes print on the last sheet and no line is lost.
                    var arr9 = detailList.Where(p => p.twoCategoryCode != "235" && p.twoCategoryCode != "101" && p.twoCategoryCode != "102" && p.twoCategoryCode != "223" && p.twoCategoryCode != "205" && p.twoCategoryCode != "225" && p.twoCategoryCode != "201" && p.twoCategoryCode != "2261" && p.twoCategoryCode != "213" && p.twoCategoryCode != "219" && p.twoCategoryCode != "220" && p.twoCategoryCode != "212" && p.twoCategoryCode != "211" && p.twoCategoryCode != "235" && p.twoCategoryCode != "2181" && p.twoCategoryCode != "214" && p.twoCategoryCode != "215" && p.twoCategoryCode != "216" && p.twoCategoryCode != "217" && p.twoCategoryCode != "218").ToList();
                    #region
                    // Each non-empty bucket yields its own OutBoundPrint and an empty one is
                    // skipped without a message, so a merge with only one category prints one
                    // sheet.
                    if (arr1 != null && arr1.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr1);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr2 != null && arr2.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr2);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr3 != null && arr3.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr3);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr4 != null && arr4.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr4);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr5 != null && arr5.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr5);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr6 != null && arr6.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr6);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr7 != null && arr7.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr7);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr8 != null && arr8.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr8);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                    if (arr9 != null && arr9.Count > 0)
                    {
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark ?? "", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr9);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                        // Whether or not this return runs, control leaves the chain here and the
                        // method ends.
                        return;
                    }
                    #endregion
                }
                else if (printd.storedCode == "CL_NO20230830143349599208_K000024" || printd.storedCode == "CL_NO20230830143349599208_K000025" || printd.storedCode == "CL_NO20240812144805688151_K000495")
                {
                    string t = string.Join(",", taskCodes);
                    OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                    {
                        Header = OutBoundHelper.BuildMelroToHeader(t, printd, ""),
                        BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark, 1),
                        MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                    };
                    // Sorting by categoryCode keeps lines of the same category together on the
                    // sheet; OrderBy is stable, so lines with equal codes keep their order from
                    // the response.
                    string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(detailList.OrderBy(p => p.categoryCode).ToList());
                    outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                    outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                    outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                    outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                    outBoundPrint.PrintElviRo();
                }
                else if (printd.storedCode == "CL_NO20231204165549105433_K000250" || printd.storedCode == "CL_NO20231204165549105433_K000249")
                {
                    // A null name counts as its own group and matches the lines whose name is
                    // null, so no line is skipped by the grouping.
                    foreach (var item in detailList.Select(p => p.twoCategoryName).Distinct().ToList())
                    {
                        var arr = detailList.Where(p => p.twoCategoryName == item && p.customerReceiveNum > 0).ToList();
                        // This compares deliveryNum, not customerReceiveNum, and it runs per
                        // category: a category with nothing shipped is refused, and the other
                        // categories still print.
                        if (arr.Where(p => p.deliveryNum == 0).Count() == arr.Count)
                        {
                            // The message names the store, not the category, so two refused
                            // categories show two identical messages.
                            MessageBox.Show(responsePrint.result.storedName + "发运量为0,禁止打印");
                            continue;
                        }
                        string t = string.Join(",", taskCodes);
                        // The barcode text is the remark plus the name in parentheses; for example
                        // remark "R" and name "N" give "R(N)".
                        OutBoundPrint outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25)//一页25行
                        {
                            BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(" + item + ")", 1),
                            Header = OutBoundHelper.BuildMelroToHeader(t, printd, item),
                            MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader()
                        };
                        string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr);
                        outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);


                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                }
                else
                {
                    // The fallback for every other code makes one sheet per distinct categoryName,
                    // with layout, header, body and bottom builders varied by store code inside
                    // the loop.
                    foreach (var item in detailList.Select(p => p.categoryName).Distinct().ToList())
                    {
                        var arr = detailList.Where(p => p.categoryName == item && p.customerReceiveNum > 0).ToList();
                        // A category is refused only when every remaining line has deliveryNum
                        // zero; a message names the store and the loop moves on to the next
                        // category instead of stopping.
                        if (arr.Where(p => p.deliveryNum == 0).Count() == arr.Count)
                        {
                            MessageBox.Show(responsePrint.result.storedName + "发运量为0,禁止打印");
                            continue;
                        }
                        // These two codes replace responsePrint.result.remark, so the replacement
                        // also holds for all later categories in this loop, and it is set before
                        // the barcode below reads it.
                        if (printd.storedCode == "CL_NO20230824095735431522_K000018")
                        {
                            responsePrint.result.remark = "示例学校(食堂)学生";
                        }
                        if (printd.storedCode == "CL_NO20230824095735431522_K000017")
                        {
                            responsePrint.result.remark = "示例学校(食堂)老师";
                        }
                        string t = string.Join(",", taskCodes);

                        // outBoundPrint starts null, and every path of the nested if/else below
                        // assigns it, so it is set before any of its properties are used.
                        OutBoundPrint outBoundPrint = null;
                        // billType 2 picks the 8.27 by 5.5 inch half sheet, with 17 rows per page
                        // for four listed codes and 10 for all others. For codes that also take
                        // the subtotal path below, 16 lines plus a total row fill 17 rows, and 9
                        // lines plus one fill 10.
                        if (printd.billType == 2)
                        {
                            if (printd.storedCode == "CL_NO20231030135212785310_K000222" || printd.storedCode == "CL_NO20231030135212785310_K000367" || printd.storedCode == "CL_NO20231030134902466277_K000221" || printd.storedCode == "CL_NO20231030134902466277_K000337")
                            {
                                outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 17);
                            }
                            else
                            {
                                outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), 10);
                            }                           
                        }
                        else
                        {
                            // The two codes whose remark was replaced above get a 1 inch top
                            // margin (100 hundredths) and 20 rows per page; other codes keep the
                            // 25-row page with a 0.01 inch top margin.
                            if (printd.storedCode == "CL_NO20230824095735431522_K000017" || printd.storedCode == "CL_NO20230824095735431522_K000018")
                            {
                                outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 100, 1), new PaperSize("Custom", 827, 1100), 20);
                            }
                            else
                            { outBoundPrint = new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 1100), 25); }//一页25行
                        }


                        // The barcode is built after the remark replacement, so those two codes
                        // get their replaced text plus the category name in parentheses.
                        outBoundPrint.BarCode = OutBoundHelper.BuildBarCode(responsePrint.result.remark + "(" + item + ")", 1);

                        // The four codes that get the 17-row page also get BuildShiYanHeader;
                        // every other code uses BuildMelroToHeader with the category name as its
                        // label.
                        if (printd.storedCode == "CL_NO20231030135212785310_K000222" || printd.storedCode == "CL_NO20231030135212785310_K000367" || printd.storedCode == "CL_NO20231030134902466277_K000221" || printd.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            outBoundPrint.Header = OutBoundHelper.BuildShiYanHeader(t, printd, item);
                        }
                        else
                        {
                            outBoundPrint.Header = OutBoundHelper.BuildMelroToHeader(t, printd, item);
                        }
                        
                        // The column header is set for all codes here and then overwritten for two
                        // codes in the HdYey branch below, so order matters: moving this line
                        // after that branch would undo the override.
                        outBoundPrint.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();

                        // Nine codes take the subtotal path: their rows are copied into list1 with
                        // a total row inserted after every fixed number of detail lines, and the
                        // result is then converted by one of three grid builders.
                        if (printd.storedCode == "CL_NO20231030135212785310_K000222" || printd.storedCode == "CL_NO20231030135212785310_K000367" || printd.storedCode == "CL_NO20231030134902466277_K000221" || printd.storedCode == "CL_NO20231030134902466277_K000337" || printd.storedCode == "CL_NO20230815174115122378_K000056"
             || printd.storedCode == "CL_NO20230815174115122378_K000057" || printd.storedCode == "CL_NO20240119094815095145_K000380" || printd.storedCode == "CL_NO20230831112737399506_K000069" || printd.storedCode == "CL_NO20240119094815095145_K000381")
                        {
                            // sumCount and sumMoney accumulate over the current group and are
                            // reset after each inserted total row, so each total covers only its
                            // own group, not a running grand total.
                            decimal sumCount = 0;
                            decimal sumMoney = 0;
                            List<ShipMentDetailVo> list1 = new List<ShipMentDetailVo>();
                            if (printd.storedCode == "CL_NO20231030135212785310_K000222" || printd.storedCode == "CL_NO20231030135212785310_K000367" || printd.storedCode == "CL_NO20231030134902466277_K000221" || printd.storedCode == "CL_NO20231030134902466277_K000337")
                            {
                                for (int i = 0; i < arr.Count; i++)
                                {
                                    sumCount = sumCount + arr[i].customerReceiveNum;
                                    // Each line's amount is taxPrice times customerReceiveNum
                                    // rounded to two places, half away from zero, before it is
                                    // summed; for example 2.5 × 1.333 = 3.3325 adds 3.33.
                                    sumMoney = sumMoney + decimal.Round(arr[i].taxPrice * arr[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                                    list1.Add(arr[i]);
                                    if ((i + 1) % 16 == 0)
                                    {
                                        // The inserted row is a fresh ShipMentDetailVo with only
                                        // goods name, quantity and amount set; its other fields
                                        // keep their defaults.
                                        ShipMentDetailVo vo = new ShipMentDetailVo();
                                        vo.customerGoodsName = "本页合计";
                                        vo.customerReceiveNum = sumCount;
                                        vo.amount = sumMoney;//合计
                                        list1.Add(vo);
                                        sumMoney = 0;
                                        sumCount = 0;
                                    }
                                    // The trailing total fires only for a partial last group. When
                                    // arr.Count is a multiple of 16 the modulo check above has
                                    // already closed the last group, so no empty total row
                                    // appears; an empty arr adds no rows at all.
                                    if (((i + 1) == arr.Count) && (arr.Count % 16 != 0))
                                    {
                                        ShipMentDetailVo vo = new ShipMentDetailVo();
                                        vo.customerGoodsName = "本页合计";
                                        vo.customerReceiveNum = sumCount;
                                        vo.amount = sumMoney;//合计
                                        list1.Add(vo);
                                    }

                                }
                            }

                            else if (printd.storedCode == "CL_NO20230831112737399506_K000069")
                            {
                                for (int i = 0; i < arr.Count; i++)
                                {
                                    sumCount = sumCount + arr[i].customerReceiveNum;
                                    sumMoney = sumMoney + decimal.Round(arr[i].taxPrice * arr[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                                    list1.Add(arr[i]);
                                    if ((i + 1) % 9 == 0)
                                    {
                                        ShipMentDetailVo vo = new ShipMentDetailVo();
                                        vo.customerGoodsName = "本页小计";
                                        vo.customerReceiveNum = sumCount;
                                        vo.amount = sumMoney;//合计
                                        list1.Add(vo);
                                        sumMoney = 0;
                                        sumCount = 0;
                                    }
                                    if (((i + 1) == arr.Count) && (arr.Count % 9 != 0))
                                    {
                                        ShipMentDetailVo vo = new ShipMentDetailVo();
                                        vo.customerGoodsName = "本页小计";
                                        vo.customerReceiveNum = sumCount;
                                        vo.amount = sumMoney;//合计
                                        list1.Add(vo);
                                    }

                                }
                            }
                            else
                            {
                                // The remaining four codes in the subtotal set also use groups of
                                // 9, with the same label text as the 16-line branch.
                                for (int i = 0; i < arr.Count; i++)
                                {
                                    sumCount = sumCount + arr[i].customerReceiveNum;
                                    sumMoney = sumMoney + decimal.Round(arr[i].taxPrice * arr[i].customerReceiveNum, 2, MidpointRounding.AwayFromZero);
                                    list1.Add(arr[i]);
                                    if ((i + 1) % 9 == 0)
                                    {
                                        ShipMentDetailVo vo = new ShipMentDetailVo();
                                        vo.customerGoodsName = "本页合计";
                                        vo.customerReceiveNum = sumCount;
                                        vo.amount = sumMoney;//合计
                                        list1.Add(vo);
                                        sumMoney = 0;
                                        sumCount = 0;
                                    }
                                    if (((i + 1) == arr.Count) && (arr.Count % 9 != 0))
                                    {
                                        ShipMentDetailVo vo = new ShipMentDetailVo();
                                        vo.customerGoodsName = "本页合计";
                                        vo.customerReceiveNum = sumCount;
                                        vo.amount = sumMoney;//合计
                                        list1.Add(vo);
                                    }

                                }
                            }


                            // One of three converters always assigns list: two codes use
                            // ToPrintMelroToBuDaArrFromTwoList, K000069 uses
                            // ToPrintMelroToBuDaArrFromListTwo, and the rest use the standard
                            // converter, each fed list1 with its total rows included.
                            string[,] list = null;
                            if (printd.storedCode == "CL_NO20240119094815095145_K000380" || printd.storedCode == "CL_NO20240119094815095145_K000381")
                            {
                                 list = OutBoundHelper.ToPrintMelroToBuDaArrFromTwoList(list1);
                            }
                            else if (printd.storedCode == "CL_NO20230831112737399506_K000069")
                            {
                                list = OutBoundHelper.ToPrintMelroToBuDaArrFromListTwo(list1);
                            }
                            else
                            {
                                list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(list1);
                            }
                            // The four 17-row codes get the ShiYan body builder, and all others on
                            // this path use the standard body.
                            if (printd.storedCode == "CL_NO20231030135212785310_K000222" || printd.storedCode == "CL_NO20231030135212785310_K000367" || printd.storedCode == "CL_NO20231030134902466277_K000221" || printd.storedCode == "CL_NO20231030134902466277_K000337")
                            {
                               outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToShiYanBody(list);
                            }
                            else
                            {
                                outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                            }
                            


                        }
                        else if (printd.storedCode == "CL_NO20240223104227504782_K000405" || printd.storedCode == "CL_NO20240223104227504782_K000406")
                        {
                            string[,] list = OutBoundHelper.ToPrintMelroToBuDaHdYeyArrFromList(arr);
                            outBoundPrint.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHdYeyHeader();
                            outBoundPrint.Body1 = OutBoundHelper.BuildPrintZhongHdYeyKenBody(list);
                        }
                        else
                        {
                            // All other codes convert the category lines directly, with no total
                            // rows.
                            string[,] list = OutBoundHelper.ToPrintMelroToBuDaArrFromList(arr);
                            outBoundPrint.Body1 = OutBoundHelper.BuildPrintMelroToBody(list);
                        }
                        // Bottom is chosen separately from the body: K000069 shares the ShiYan
                        // bottom with the four 17-row codes even though it uses the standard
                        // header.
                        if (printd.storedCode == "CL_NO20231030135212785310_K000222" || printd.storedCode == "CL_NO20231030135212785310_K000367" || printd.storedCode == "CL_NO20231030134902466277_K000221" || printd.storedCode == "CL_NO20230831112737399506_K000069" || printd.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            outBoundPrint.Bottom = OutBoundHelper.BuildMelroToShiYan(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        }
                        else if (printd.storedCode == "CL_NO20231226153835111572_K000297" || printd.storedCode == "CL_NO20231226153835111572_K000298")
                        {
                            // These two codes use BuildMelroToTwo, which takes a fixed extra text
                            // argument after the same four inputs as BuildMelroTo.
                            outBoundPrint.Bottom = OutBoundHelper.BuildMelroToTwo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd, "示例联系人(10000000000) ");
                        }
                        else if (printd.storedCode == "CL_NO20231222162834295779_K000293" || printd.storedCode == "CL_NO20231222162834295779_K000294")
                        {
                            // These two codes use BuildMelroToLiuYi, and any code not listed in
                            // these tests falls to BuildMelroTo.
                            outBoundPrint.Bottom = OutBoundHelper.BuildMelroToLiuYi(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        }
                        else
                        {
                             outBoundPrint.Bottom = OutBoundHelper.BuildMelroTo(printd.priority, responsePrint.result.companyAddress, UserInfo.RealName, printd);
                        }


                        // Footer, printer and print call are shared by every path through the
                        // loop, so each category that is not refused yields exactly one print job
                        // here.
                        outBoundPrint.Footer = OutBoundHelper.BuildFooter();
                        outBoundPrint.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        outBoundPrint.PrintElviRo();
                    }
                }
            }
            else
            {
                // The message text comes straight from the response, with no store name added,
                // unlike the refusals shown inside the loops.
                MessageBox.Show(responsePrint.message);
            }
        }
        #endregion

    }
}
