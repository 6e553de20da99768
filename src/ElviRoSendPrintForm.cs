/*
 * Fetches an outbound order's print data from the WMS client and prints its lines as one or more
 * delivery notes on the printer picked in cbPrinter. Print sends one request, optionally swaps
 * planned quantities in as delivery quantities, and drops lines with nothing to deliver. It then
 * picks a branch by the receiving store's storedCode. Each branch splits the lines into groups and
 * builds a fresh OutBoundPrint per non-empty group, with a barcode, header, column header, body,
 * bottom and footer from OutBoundHelper, and calls PrintElviRo. The store also decides the paper
 * height, top margin, per-page subtotal rows and which helper variants build each section.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Wms.Print;
using Wms.Controls;
using WmsSDK;
using WmsSDK.Model;
using WmsSDK.Request;
using WmsSDK.Response;
using ZXing;
using System.Drawing.Printing;

namespace WmsApp
{
    public partial class ElviRoSendPrintForm : TabWindow
    {
        /// <summary>
        /// Requests the order's print data by order number and prints one delivery note per product
        /// group on the printer named in cbPrinter. The receiving store's storedCode decides how
        /// lines are grouped, the paper size, and which header, body and bottom builders are used.
        /// If the request returns an error, nothing is printed and its message is shown.
        /// </summary>
        private void Print(string taskCode,int printModel)
        {
            // The order number doubles as the request's orderNo, and the logged-in user's UserName
            // is sent both as the print operator and as the update user, so every print is
            // attributed to whoever is signed in.
            var request = new ElviRoOutBoundDetailPrintRequest();
            request.orderNo = taskCode;
            request.printMan = UserInfo.UserName;
            request.updateUser = UserInfo.UserName;
            // Only one request is made per call. Every later step reads from response.result, so
            // nothing below runs unless the response reports no error; otherwise only the message
            // at the end is shown.
            var response = client.Execute(request);
            if (!response.IsError)
            {
                // Print mode 1 overwrites each line's deliveryNum with its planNum before
                // filtering. The notes then show planned quantities, and lines planned but not yet
                // shipped still pass the filter below.
                if (printModel == 1)
                {
                    foreach (var detail in response.result.detailList)
                    {
                        // This assigns directly on the response's own objects, so the changed
                        // deliveryNum is also what every helper later receives.
                        detail.deliveryNum = detail.planNum;
                    }
                }
                // Lines with a deliveryNum of zero or below are dropped here. Every grouping below
                // works from this filtered list and never from response.result.detailList, so such
                // lines never appear on any note.
                List<ShipMentDetailVo> detailList = response.result.detailList.Where(p => p.deliveryNum > 0).ToList();
                // x and response.result are used interchangeably below. x is read for storedCode,
                // billType, priority and storedName, and response.result for remark and
                // companyAddress.
                OutBoundPrintModel x = response.result;
                // Any remark sent by the server is replaced. This text becomes the start of every
                // barcode built below, with a group label usually appended in parentheses.
                response.result.remark = "示例食品科技有限公司配送单";
                // Two specific store codes get their own remark text instead of the default. Since
                // the check is on x.storedCode, these overrides carry into whichever branch below
                // handles the store.
                if (x.storedCode == "CL_NO20230824095735431522_K000018")
                {
                    response.result.remark = "示例小学(食堂)学生";
                }
                if (x.storedCode == "CL_NO20230824095735431522_K000017")
                {
                    response.result.remark = "示例小学(食堂)老师";
                }
                // For these two stores, lines are split by categoryCode into the groups 10, 11 and
                // 12 plus a remainder. The four conditions are complementary, so each line lands
                // in exactly one note.
                if (x.storedCode == "CL_NO20240531195325977191_K000465" || x.storedCode == "CL_NO20240531195325977191_K000466")
                {
                    List<ShipMentDetailVo> aa = detailList.Where(p => p.categoryCode == "10").ToList();
                    List<ShipMentDetailVo> bb = detailList.Where(p => p.categoryCode == "11").ToList();
                    List<ShipMentDetailVo> cc = detailList.Where(p => p.categoryCode == "12").ToList();
                    // This remainder excludes exactly the three codes above. A line whose
                    // categoryCode is null also lands here, because null differs from every
                    // literal.
                    List<ShipMentDetailVo> dd = detailList.Where(p => p.categoryCode != "10" && p.categoryCode != "11" && p.categoryCode != "12").ToList();
                    // ToList always returns a list, so the Count test alone decides whether a note
                    // is printed. A group with no lines produces no note at all rather than an
                    // empty one.
                    if (aa != null && aa.Count > 0)
                    {
                        // PaperSize and Margins take hundredths of an inch, so this is an 8.27 by
                        // 11 inch page with 0.1 inch side margins and 0.01 inch top and bottom
                        // margins. The final 25 is passed straight to OutBoundPrint.
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        // The barcode text is the remark plus the group's label in parentheses.
                        // The same label goes to the header builder, so barcode and header name
                        // the same group.
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(果蔬类)");
                        // BuildMelroToHeader gets the order number, the whole print model and the
                        // group label. The label is the only thing that differs between the notes
                        // printed for one order.
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "果蔬类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        // Each group's lines are first flattened into a two-dimensional string
                        // array by ToPrintMelroToArrFromList. BuildPrintMelroToBody then renders
                        // that array, and the column header comes from BuildPrintMelroToHeader.
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(aa);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        // The bottom section takes the order priority, the company address from
                        // the response and the current user's RealName, so the signer shown is the
                        // logged-in user, not the order's creator.
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        // The printer name is read from the combo box text each time a note is
                        // built, so every note of one order goes to the same printer unless the
                        // selection changes mid-call.
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    // Same page layout as the first group. Only the list and the label differ, and
                    // the notes come out in the order the groups are tested: 10, 11, 12, then the
                    // remainder.
                    if (bb != null && bb.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(蛋奶类)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "蛋奶类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(bb);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (cc != null && cc.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(水产肉类)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "水产肉类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(cc);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    // This remainder note is printed last and carries its own label in the barcode
                    // and header.
                    if (dd != null && dd.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(其他类)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "其他类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(dd);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                }
                else if (x.storedCode == "CL_NO20240812160451022766_K000497")
                {
                    // This store is grouped by twoCategoryCode rather than categoryCode. Some
                    // groups merge two codes: 101 with 102 here, and 219 with 220 below.
                    List<ShipMentDetailVo> aa = detailList.Where(p => p.twoCategoryCode == "235").ToList();
                    List<ShipMentDetailVo> bb = detailList.Where(p => p.twoCategoryCode == "101" || p.twoCategoryCode == "102").ToList();
                    List<ShipMentDetailVo> cc = detailList.Where(p => p.twoCategoryCode == "205").ToList();
                    List<ShipMentDetailVo> dd = detailList.Where(p => p.twoCategoryCode == "225").ToList();
                    List<ShipMentDetailVo> ee = detailList.Where(p => p.twoCategoryCode == "213").ToList();
                    List<ShipMentDetailVo> ff = detailList.Where(p => p.twoCategoryCode == "219" || p.twoCategoryCode == "220").ToList();
                    List<ShipMentDetailVo> gg = detailList.Where(p => p.twoCategoryCode == "223").ToList();
                    // The remainder excludes all nine codes used by the seven groups above, so the
                    // eight lists together form a partition of detailList.
                    List<ShipMentDetailVo> hh = detailList.Where(p => p.twoCategoryCode != "235" && p.twoCategoryCode != "101" && p.twoCategoryCode != "102" && p.twoCategoryCode != "223" && p.twoCategoryCode != "205" && p.twoCategoryCode != "225" && p.twoCategoryCode != "213" && p.twoCategoryCode != "219" && p.twoCategoryCode != "220").ToList();
                    // Up to eight notes may be printed for one order in this branch, one per
                    // non-empty group, in the fixed order aa through hh.
                    if (aa != null && aa.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(定制米面油)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "定制米面油");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(aa);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (bb != null && bb.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(水果蔬菜包装蔬菜)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "水果蔬菜包装蔬菜");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(bb);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (cc != null && cc.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(酱菜)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "酱菜");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(cc);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (dd != null && dd.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(豆制品)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "豆制品");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(dd);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (ee != null && ee.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(杂粮)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "杂粮");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(ee);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (ff != null && ff.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(饮料乳品)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "饮料乳品");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(ff);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (gg != null && gg.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(包装蔬菜)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "包装蔬菜");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(gg);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    // The catch-all group is printed last, after all seven named groups.
                    if (hh != null && hh.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(其他)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "其他");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(hh);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                }
                else if (x.storedCode == "CL_NO20240812160451022766_K000498")
                {
                    // For this store, codes are merged into broader groups: aa takes five
                    // twoCategoryCodes and bb takes four. The lists are still disjoint, and ee
                    // takes every code not named in aa to dd.
                    List<ShipMentDetailVo> aa = detailList.Where(p => p.twoCategoryCode == "227" || p.twoCategoryCode == "210" || p.twoCategoryCode == "101" || p.twoCategoryCode == "102" || p.twoCategoryCode == "223").ToList();
                    List<ShipMentDetailVo> bb = detailList.Where(p => p.twoCategoryCode == "211" || p.twoCategoryCode == "212" || p.twoCategoryCode == "213" || p.twoCategoryCode == "235").ToList();
                    List<ShipMentDetailVo> cc = detailList.Where(p => p.twoCategoryCode == "2261").ToList();
                    List<ShipMentDetailVo> dd = detailList.Where(p => p.twoCategoryCode == "225").ToList();
                    // ee excludes exactly the eleven codes used in aa through dd, so every line is
                    // printed once.
                    List<ShipMentDetailVo> ee = detailList.Where(p => p.twoCategoryCode != "227" && p.twoCategoryCode != "210" && p.twoCategoryCode != "101" && p.twoCategoryCode != "102" && p.twoCategoryCode != "223" && p.twoCategoryCode != "211" && p.twoCategoryCode != "212" && p.twoCategoryCode != "213" && p.twoCategoryCode != "235" && p.twoCategoryCode != "2261" && p.twoCategoryCode != "225").ToList();
                    if (aa != null && aa.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        // Unlike the other branches, this branch passes no group label. The
                        // barcode is just the remark, and the header gets an empty label, so the
                        // up to five notes differ only in their lines.
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark ?? "");
                        // The empty label means the header builder receives the same three
                        // arguments for every note in this branch.
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(aa);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (bb != null && bb.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark ?? "");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(bb);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (cc != null && cc.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark ?? "");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(cc);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (dd != null && dd.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark ?? "");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(dd);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (ee != null && ee.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark ?? "");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(ee);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                }
                else if (x.storedCode == "CL_NO20240812144805688151_K000495")
                {
                    // Only two named categoryCode groups exist for this store, 10 and 12.
                    // Everything else, including code 11, goes to cc.
                    List<ShipMentDetailVo> aa = detailList.Where(p => p.categoryCode == "10").ToList();
                    List<ShipMentDetailVo> bb = detailList.Where(p => p.categoryCode == "12").ToList();
                    List<ShipMentDetailVo> cc = detailList.Where(p => p.categoryCode != "10" && p.categoryCode != "12").ToList();

                    // Notes are printed in the order aa, cc, bb, so the remainder group comes out
                    // before the categoryCode 12 group.
                    if (aa != null && aa.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(果蔬类)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "果蔬类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(aa);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    // This remainder note is printed second, between the two named groups.
                    if (cc != null && cc.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(其他类)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "其他类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(cc);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (bb != null && bb.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(水产肉类)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "水产肉类");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(bb);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                }
                else if (x.storedCode == "CL_NO20240822173036294431_K000505" || x.storedCode == "CL_NO20240822173036294431_K000506")
                {
                    // aa and bb select by twoCategoryCode, but cc selects by categoryCode. A line
                    // is in cc whenever its categoryCode is not 10, whatever its twoCategoryCode.
                    List<ShipMentDetailVo> aa = detailList.Where(p => p.twoCategoryCode == "101").ToList();
                    List<ShipMentDetailVo> bb = detailList.Where(p => p.twoCategoryCode == "102").ToList();
                    List<ShipMentDetailVo> cc = detailList.Where(p => p.categoryCode != "10").ToList();
                    if (aa != null && aa.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(蔬菜)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "蔬菜");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(aa);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                    if (bb != null && bb.Count > 0)
                    {
                        var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(水果)");
                        prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, "水果");
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        var arrView = OutBoundHelper.ToPrintMelroToArrFromList(bb);
                        prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        prints.Footer = OutBoundHelper.BuildFooter();
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }


                    // Instead of one note, cc is split again by categoryName, and each distinct
                    // name gets its own note with that name as the label.
                    if (cc != null && cc.Count > 0)
                    {
                        // Distinct removes repeated names, so a category with many lines still
                        // yields a single note. A null categoryName is treated as one more
                        // distinct value.
                        var categoryNameList = cc.Select(p => p.categoryName).Distinct().ToList();
                        foreach (var itemName in categoryNameList)
                        {
                            // The name filter is re-run over cc for each distinct name, so each
                            // line of cc appears on exactly one of these notes.
                            var detailNewItemList = cc.Where(p => p.categoryName == itemName).ToList();

                            var prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                new PaperSize("Custom", 827, 1100), 25);
                            prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + itemName + ")");
                            prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, itemName);
                            prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                            var arrView = OutBoundHelper.ToPrintMelroToArrFromList(detailNewItemList);
                            prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                            prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                            prints.Footer = OutBoundHelper.BuildFooter();
                            prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                            prints.PrintElviRo();
                        }

                    }



                }
                else
                {
                    // Every store not handled above gets one note per distinct categoryName.
                    // Paper, header, body and bottom are then chosen per store inside the loop.
                    var categoryNameList = detailList.Select(p => p.categoryName).Distinct().ToList();
                    foreach (var item in categoryNameList)
                    {
                        var detailNewItemList = detailList.Where(p => p.categoryName == item).ToList();
                        //当品类都为发运量为0时不打印
                        if (detailNewItemList.Where(p => p.deliveryNum == 0).Count() == detailNewItemList.Count)
                        {
                            // The return leaves the whole method, not just this group. Groups
                            // before it have already printed, and groups after it are skipped.
                            MessageBox.Show(taskCode + "发运量为0,禁止打印");
                            return;
                        }
                        // Declared without a value because every path of the billType and store
                        // checks below assigns it before use.
                        OutBoundPrint prints;
                        // A billType of 2 selects a short page, 8.27 by 5.5 inches (827 by 550
                        // hundredths). All other bill types use the 11 inch page.
                        if (x.billType == 2)
                        {
                            if (x.storedCode == "CL_NO20230831112737399506_K000069" || x.storedCode == "CL_NO20231030135212785310_K000222" || x.storedCode == "CL_NO20231030135212785310_K000367" || x.storedCode == "CL_NO20231030134902466277_K000221" || x.storedCode == "CL_NO20231030134902466277_K000337"
                                || x.storedCode == "CL_NO20240619150700211688_K000472" || x.storedCode == "CL_NO20240619150700211688_K000471" || x.storedCode == "CL_NO20240823103357201315_K000507" || x.storedCode == "CL_NO20240823103357201315_K000508")
                            {
                                // These stores keep the short page but pass 17 rather than 10 as
                                // the last OutBoundPrint argument. Most of them are also in the
                                // 16-row subtotal list below.
                                prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                   new PaperSize("Custom", 827, 550), 17);
                            }
                            else
                            {
                                prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                                 new PaperSize("Custom", 827, 550), 10);
                            }

                        }
                        else
                        {
                            // These five stores, which include the two with custom remarks, get a
                            // top margin of 100 hundredths, one full inch, instead of 0.01 inch,
                            // and 20 as the last argument.
                            if (x.storedCode == "CL_NO20230824095735431522_K000017" || x.storedCode == "CL_NO20230824095735431522_K000018" || x.storedCode == "CL_NO20231026111258406605_K000210" || x.storedCode == "CL_NO20231026111258406605_K000211" || x.storedCode == "CL_NO20231026111258406605_K000326")
                            {
                                prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 100, 1),
                                 new PaperSize("Custom", 827, 1100), 20);
                            }
                            else
                            {
                                // This is the default layout, the same page, margins and last
                                // argument used by every grouped branch above.
                                prints = new OutBoundPrint(false, new System.Drawing.Printing.Margins(10, 10, 1, 1),
                    new PaperSize("Custom", 827, 1100), 25);
                            }
                        }
                        // The label appended to the barcode is the category name of this group,
                        // matching the label passed to the header.
                        prints.BarCode = OutBoundHelper.BuildBarCode(response.result.remark + "(" + item + ")");
                        // The header builder is chosen per store; everything not listed uses
                        // BuildMelroToHeader.
                        if (x.storedCode == "CL_NO20230831112737399506_K000069" || x.storedCode == "CL_NO20231030135212785310_K000222" || x.storedCode == "CL_NO20231030135212785310_K000367" || x.storedCode == "CL_NO20231030134902466277_K000221" || x.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            prints.Header = OutBoundHelper.BuildShiYanHeader(taskCode, x, item);
                        }
                        else if (x.storedCode == "CL_NO20240823154945582806_K000511" || x.storedCode == "CL_NO20240823154945582806_K000512")
                        {
                            prints.Header = OutBoundHelper.BuildMelroToJiaoShiHeader(taskCode, x, item);
                        }
                        else
                        {
                            prints.Header = OutBoundHelper.BuildMelroToHeader(taskCode, x, item);
                        }

                        // The column header is the same for every store. Only the header above and
                        // the body below vary.
                        prints.MultiHeader1 = OutBoundHelper.BuildPrintMelroToHeader();
                        // For these stores, a page-total row is inserted after every fixed number
                        // of lines, and at the end of the list. The body is then built from this
                        // padded list instead of the raw group.
                        if (x.storedCode == "CL_NO20231030135212785310_K000222" || x.storedCode == "CL_NO20231030135212785310_K000367" || x.storedCode == "CL_NO20231030134902466277_K000221" || x.storedCode == "CL_NO20231030134902466277_K000337" ||
                            x.storedCode == "CL_NO20230815174115122378_K000056" || x.storedCode == "CL_NO20230815174115122378_K000057" || x.storedCode == "CL_NO20240119094815095145_K000380" || x.storedCode == "CL_NO20240119094815095145_K000381" || x.storedCode == "CL_NO20240619150700211688_K000472" || x.storedCode == "CL_NO20240619150700211688_K000471" || x.storedCode == "CL_NO20240823103357201315_K000507" || x.storedCode == "CL_NO20240823103357201315_K000508")
                        {
                            // These running sums hold the current block only and are reset after
                            // each full block, so each total row covers its own block, not the
                            // whole note.
                            decimal sumQty = 0;
                            decimal sumAmount = 0;
                            List<ShipMentDetailVo> detailNewItemTempList = new List<ShipMentDetailVo>();
                            if (x.storedCode == "CL_NO20230831112737399506_K000069" || x.storedCode == "CL_NO20231030135212785310_K000222" || x.storedCode == "CL_NO20231030135212785310_K000367" || x.storedCode == "CL_NO20231030134902466277_K000221" || x.storedCode == "CL_NO20231030134902466277_K000337"
                                || x.storedCode == "CL_NO20240619150700211688_K000472" || x.storedCode == "CL_NO20240619150700211688_K000471" || x.storedCode == "CL_NO20240823103357201315_K000507" || x.storedCode == "CL_NO20240823103357201315_K000508" )
                            {
                                for (int i = 0; i < detailNewItemList.Count; i++)
                                {
                                    sumQty = sumQty + detailNewItemList[i].deliveryNum;
                                    // Each line's amount is rounded to two decimals before adding,
                                    // with halves rounded away from zero. For example, a taxPrice
                                    // of 0.125 times 1 adds 0.13, not 0.12.
                                    sumAmount = sumAmount + Math.Round(detailNewItemList[i].taxPrice * detailNewItemList[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                    detailNewItemTempList.Add(detailNewItemList[i]);
                                    int j = i + 1;
                                    // This fires after every 16th line. When the count is an exact
                                    // multiple, such as 32, it alone writes both totals, because
                                    // the end-of-list check below requires a remainder.
                                    if ((i + 1) % 16 == 0)
                                    {
                                        // A total row is a new ShipMentDetailVo with only
                                        // customerGoodsName, deliveryNum and amount set. Its other
                                        // fields keep their defaults when the array builders read
                                        // them.
                                        ShipMentDetailVo detail = new ShipMentDetailVo();
                                        detail.customerGoodsName = "本页合计";
                                        detail.deliveryNum = sumQty;
                                        detail.amount = sumAmount;
                                        detailNewItemTempList.Add(detail);
                                        sumAmount = 0;
                                        sumQty = 0;
                                    }
                                    // j is the 1-based position of the line, so this adds the
                                    // final partial-block total only once, on the last line, and
                                    // only when the last block is not full.
                                    if (j == detailNewItemList.Count && detailNewItemList.Count % 16 != 0)
                                    {
                                        ShipMentDetailVo detail = new ShipMentDetailVo();
                                        detail.customerGoodsName = "本页合计";
                                        detail.deliveryNum = sumQty;
                                        detail.amount = sumAmount;
                                        detailNewItemTempList.Add(detail);
                                    }


                                }
                            }
                            else
                            {
                                for (int i = 0; i < detailNewItemList.Count; i++)
                                {
                                    sumQty = sumQty + detailNewItemList[i].deliveryNum;
                                    sumAmount = sumAmount + Math.Round(detailNewItemList[i].taxPrice * detailNewItemList[i].deliveryNum, 2, MidpointRounding.AwayFromZero);
                                    detailNewItemTempList.Add(detailNewItemList[i]);
                                    int j = i + 1;
                                    if ((i + 1) % 9 == 0)
                                    {
                                        ShipMentDetailVo detail = new ShipMentDetailVo();
                                        detail.customerGoodsName = "本页合计";
                                        detail.deliveryNum = sumQty;
                                        detail.amount = sumAmount;
                                        detailNewItemTempList.Add(detail);
                                        sumAmount = 0;
                                        sumQty = 0;
                                    }
                                    if (j == detailNewItemList.Count && detailNewItemList.Count % 9 != 0)
                                    {
                                        ShipMentDetailVo detail = new ShipMentDetailVo();
                                        detail.customerGoodsName = "本页合计";
                                        detail.deliveryNum = sumQty;
                                        detail.amount = sumAmount;
                                        detailNewItemTempList.Add(detail);
                                    }


                                }
                            }


                            // The array builder is picked separately from the body builder. The
                            // same padded list, total rows included, is passed to whichever
                            // builder is chosen.
                            string[,] arrViews = null;
                            if (x.storedCode == "CL_NO20240119094815095145_K000380" || x.storedCode == "CL_NO20240119094815095145_K000381")
                            {
                                // These two stores use the TwoList array builder. Being outside
                                // the inner store list, they get 9-line blocks and the standard
                                // body.
                                arrViews = OutBoundHelper.ToPrintMelroToShiYanArrFromTwoList(detailNewItemTempList);
                            }
                            //打印模版不同是因为商品名称较长
                            else if (x.storedCode == "CL_NO20240619150700211688_K000472" || x.storedCode == "CL_NO20240619150700211688_K000471")
                            {
                                arrViews = OutBoundHelper.ToPrintMelroToShiYanArrFromList3(detailNewItemTempList);
                            }
                            else
                            {
                                // All other subtotal stores use the default ShiYan array builder
                                // on the padded list.
                                arrViews = OutBoundHelper.ToPrintMelroToShiYanArrFromList(detailNewItemTempList);
                            }

                            // This inner list is the same one that chose 16-row blocks. Those
                            // stores use BuildPrintMelroToShiYanBody, and the others use the
                            // standard body.
                            if (x.storedCode == "CL_NO20230831112737399506_K000069" || x.storedCode == "CL_NO20231030135212785310_K000222" || x.storedCode == "CL_NO20231030135212785310_K000367" || x.storedCode == "CL_NO20231030134902466277_K000221" || x.storedCode == "CL_NO20231030134902466277_K000337"
                                || x.storedCode == "CL_NO20240619150700211688_K000472" || x.storedCode == "CL_NO20240619150700211688_K000471" || x.storedCode == "CL_NO20240823103357201315_K000507" || x.storedCode == "CL_NO20240823103357201315_K000508" )
                            {
                                prints.Body1 = OutBoundHelper.BuildPrintMelroToShiYanBody(arrViews);
                            }
                            else
                            {
                                prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrViews);
                            }
                        }
                        else if (x.storedName.Contains("安宁")||x.storedName.Contains("橡树"))
                        {
                            var arrView = OutBoundHelper.ToPrintMelroToAnNingArrFromList(detailNewItemList);
                            prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        }
                        else if (x.storedCode == "CL_NO20231026111258406605_K000210" || x.storedCode == "CL_NO20231026111258406605_K000211" || x.storedCode == "CL_NO20231026111258406605_K000326")
                        {
                            // These three stores, which also get the one-inch top margin, use the
                            // standard array with the LinYe body builder.
                            var arrView = OutBoundHelper.ToPrintMelroToArrFromList(detailNewItemList);
                            prints.Body1 = OutBoundHelper.BuildPrintMelroToLinYeBody(arrView);
                        }
                        else
                        {
                            // The default body uses the raw group list with no page-total rows.
                            var arrView = OutBoundHelper.ToPrintMelroToArrFromList(detailNewItemList);
                            prints.Body1 = OutBoundHelper.BuildPrintMelroToBody(arrView);
                        }
                        // Only these four stores get the ShiYan bottom section. Every other store
                        // gets BuildMelroTo.
                        if (x.storedCode == "CL_NO20231030135212785310_K000222" || x.storedCode == "CL_NO20231030135212785310_K000367" || x.storedCode == "CL_NO20231030134902466277_K000221" || x.storedCode == "CL_NO20231030134902466277_K000337")
                        {
                            prints.Bottom = OutBoundHelper.BuildMelroToShiYan(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        }
                        else
                        {
                            prints.Bottom = OutBoundHelper.BuildMelroTo(x.priority, response.result.companyAddress, UserInfo.RealName, x);
                        }

                        // The footer is the same for every store and branch. BuildFooter is called
                        // with no arguments.
                        prints.Footer = OutBoundHelper.BuildFooter();
                        // Each category note is printed before the loop moves on, so the notes
                        // come out one per category in the order of categoryNameList.
                        prints.PrintDocument.PrinterSettings.PrinterName = cbPrinter.Text;
                        prints.PrintElviRo();
                    }
                }
            }
            else
            {
                // On an error response, nothing is printed and only the server's message is shown.
                // No note is built.
                MessageBox.Show(response.message);
            }
        }
    }
}
