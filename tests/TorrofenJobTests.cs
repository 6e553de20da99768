/*
 * Drives the Torrofen print screen through its buttons for customers 52000 and 52003 and checks
 * the text of each job it prints: titles, order numbers, goods rows, page subtotals and totals.
 * Jobs opens the form for a customer, picks the PDF printer, ticks the given orders and clicks one
 * button, then hands back the job texts and any messages shown. Small regex parsers read those
 * texts, and the tests compare what they find with values worked out from the stub data. Export
 * sets a date range, answers the save dialog from a timer and reads the written .xls back with
 * NPOI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;
using static WmsApp.Tests.ScreenHelper;

namespace WmsApp.Tests
{
    // The print and export jobs of the Torrofen screen (customers 52000 and 52003), through the screen, against the
    // stand-ins test.sh starts. Expected values follow from stubs/wms-data.json and the form's code.
    public class TorrofenJobTests
    {
        /// <summary>
        /// The form is disposed when the using block ends. The job texts are Printed's return value
        /// and the messages shown are its out parameter.
        /// </summary>
        private static List<string> Jobs(string customer, string button, out List<string> messages, params string[] orderNos)
        {
            using (var form = Open<TorrofenSendPrintForm>(customer))
            {
                Find<ComboBox>(form, "cbPrinter").SelectedItem = "PDF";
                Tick(form, orderNos);
                return Printed(() => Find<Button>(form, button).PerformClick(), out messages);
            }
        }

        /// <summary>
        /// Overload for runs that must show no message: the test fails if any message was shown.
        /// </summary>
        private static List<string> Jobs(string customer, string button, params string[] orderNos)
        {
            var jobs = Jobs(customer, button, out var messages, orderNos);
            Assert.Empty(messages);
            return jobs;
        }

        /// <summary>
        /// The title is the job's first line.
        /// </summary>
        private static string Title(string job) => job.Split('\n')[0];

        /// <summary>
        /// Returns the first run of non-space characters after the label and a full-width colon, or
        /// an empty string if the label is absent. For example, "单号：T2003,T2004 …" gives
        /// "T2003,T2004".
        /// </summary>
        private static string Field(string job, string label) => Regex.Match(job, label + "：(\\S+)").Groups[1].Value;

        /// <summary>Pages of a note: each ends with its total.</summary>
        private static int Pages(string job) => Regex.Matches(job, "合计金额：").Count;

        /// <summary>"SKU quantity" of each goods row; the quantity stands qtyAt cells after the SKU (3 on a note, 4 on a summary or sheet).</summary>
        private static string Goods(string job, int qtyAt = 3) => string.Join(" ", job.Split('\n').Select(l => l.Split(' '))
            .Where(t => Regex.IsMatch(t[0], @"^\d+$")).Select(t => t.SkipWhile(c => !Regex.IsMatch(c, @"^[A-Z]\d{3}$")).ToArray())
            .Where(t => t.Length > qtyAt).Select(t => t[0] + " " + t[qtyAt]));

        /// <summary>Each "本页合计" row as "第n页 共m页 quantity amount" (its page label wraps in the narrow unit cell).</summary>
        private static List<string> Subtotals(string job) => job.Split(new[] { "本页合计" }, StringSplitOptions.None).Skip(1)
            .Select(s => string.Join(" ", Regex.Matches(s.Substring(0, s.IndexOf("合计金额")), @"第\d+页|共\d+页|[\d.]+").Cast<Match>()
                .Select(m => m.Value).OrderBy(v => v[0] == '第' ? 0 : v[0] == '共' ? 1 : 2))).ToList();

        [Fact]
        public void PrintMakesANotePerTickedOrderAndFor7AOnePerCategoryWithoutItsUnshippedLines()
        {
            // T2011 is refused with the one message asserted next, and the other three orders give
            // six notes.
            var jobs = Jobs("52000", "btnPrint", out var messages, "T2001", "T2003", "T2008", "T2011");
            Assert.Equal(new[] { "T2011发运量为0,禁止打印" }, messages);
            Assert.Equal(new[] { "康源商贸 配送单 老师--蔬果类", "康源商贸 配送单 老师-蔬果类", "康源商贸 配送单", "康源商贸 配送单", "康源商贸 配送单", "康源商贸 配送单" },
                jobs.Select(Title));
            // The notes are not in tick order: T2003 and T2008 come first, then T2001's four
            // notes.
            Assert.Equal(new[] { "T2003", "T2008", "T2001", "T2001", "T2001", "T2001" }, jobs.Select(j => Field(j, "单号")));
            // T2001's four notes leave out its V008 line, which shows a quantity of 0 on the
            // summary and in the export.
            Assert.Equal(new[] { "D002 30 F003 4 M002 3 V001 6", "F004 2 M004 2 V007 3", "V001 10 V003 6", "F001 5", "M001 4", "S001 10" },
                jobs.Select(j => Goods(j)));
            // The cells are row number, SKU, name, unit, quantity, price and amount, which is why
            // Goods reads the quantity 3 cells after the SKU.
            Assert.Contains("\n1 D002 鹌鹑蛋 个 30 0.34 10.05\n", jobs[0]);
            // 16 = 10 + 6, the quantities of V001 and V003 on this note, and 52.3 is their amount.
            Assert.Equal(new[] { "第1页 共1页 16 52.3" }, Subtotals(jobs[2]));
            // The grand total repeats the subtotal with two decimals and also in Chinese capital
            // numerals.
            Assert.Contains("合计金额：52.30 大写：伍拾贰元叁角整", jobs[2]);
            Assert.All(jobs, j => Assert.Equal(1, Pages(j)));
        }

        [Fact]
        public void ReprintPrintsTheReceivedLinesUnderTheCompanyOfTheCustomer()
        {
            // Runs for both customers are joined, and each Jobs call asserts that no message was
            // shown.
            var jobs = Jobs("52000", "btnBuDa", "T2005", "T2008").Concat(Jobs("52003", "btnBuDa", "T3002")).ToList();
            // Each title carries the company of its customer, so 52000 and 52003 get different
            // names.
            Assert.Equal(new[] { "示例商贸有限公司 配送单 幼儿--蔬果类", "示例商贸有限公司 配送单 老师-蔬果类", "样例农产有限公司 配送单" }, jobs.Select(Title));
            Assert.Equal(new[] { "T2005", "T2008", "T3002" }, jobs.Select(j => Field(j, "单号")));
            Assert.Equal(new[] { "D004 20 F001 3 V004 3", "F004 2 M004 2 V007 3", "F003 3 L002 1 V002 6 Y001 2" }, jobs.Select(j => Goods(j)));
            // 2 × 24 = 48 for Y001 on T3002's note.
            Assert.Contains("\n4 Y001 矿泉水 箱 2 24 48\n", jobs[2]);
        }

        [Fact]
        public void ReprintRefusesOnlyTheCategoryWithNothingShipped()
        {
            // T2013's eggs were received but not shipped: their note is refused, the category after them still prints.
            var jobs = Jobs("52000", "btnBuDa", out var messages, "T2013");
            // The refusal uses the same wording as Print's, naming the order.
            Assert.Equal(new[] { "T2013发运量为0,禁止打印" }, messages);
            Assert.Equal(new[] { "V001 4" }, jobs.Select(j => Goods(j)));
        }

        [Fact]
        public void MergePrintJoinsTheTickedOrdersOfADateStoreAndLabelIntoOneNote()
        {
            var jobs = Jobs("52000", "btnMerge", "T2003", "T2004", "T2005", "T2006", "T2007");
            // T2005 keeps its own note although its label matches that of T2006 and T2007.
            Assert.Equal(new[] { "T2003,T2004", "T2005", "T2006,T2007" }, jobs.Select(j => Field(j, "单号")));
            Assert.Equal(new[] { "示范餐饮集团 配送单 职工--蔬果类", "示范餐饮集团 配送单 幼儿--蔬果类", "示范餐饮集团 配送单 幼儿--蔬果类" }, jobs.Select(Title));
            // Quantities are summed per SKU. T2003 alone has M002 3 and V001 6, so T2004 adds M002
            // 2, V001 4 and Y002 5.
            Assert.Equal(new[] { "D002 30 F003 4 M002 5 V001 10 Y002 5", "D004 20 F001 3 V004 3", "D001 3 F002 5 M001 2 T002 2 V005 6 V006 3" },
                jobs.Select(j => Goods(j)));
            // 54 = 30 + 4 + 5 + 10 + 5, the quantities of the merged rows.
            Assert.Equal(new[] { "第1页 共1页 54 289.15" }, Subtotals(jobs[0]));
        }

        [Fact]
        public void MergeReprintJoinsTheTickedOrdersOfADateStoreAndLabelIntoOneNote()
        {
            // T2007 is not ticked, so T2006 prints alone and its goods lack T2007's lines.
            var jobs = Jobs("52000", "btnBuDaMerge", "T2003", "T2004", "T2006", "T2008");
            Assert.Equal(new[] { "T2003,T2004", "T2006", "T2008" }, jobs.Select(j => Field(j, "单号")));
            Assert.Equal(new[] { "示例食品配送公司 配送单 职工--蔬果类", "示例食品配送公司 配送单 幼儿--蔬果类", "示例食品配送公司 配送单 老师-蔬果类" }, jobs.Select(Title));
            Assert.Equal(new[] { "D002 30 F003 4 M002 5 V001 10 Y002 5", "F002 5 M001 2 V005 4 V006 3", "F004 2 M004 2 V007 3" }, jobs.Select(j => Goods(j)));
            // 14 = 5 + 2 + 4 + 3, T2006's quantities.
            Assert.Equal(new[] { "第1页 共1页 14 113.5" }, Subtotals(jobs[1]));
        }

        [Fact]
        public void SummaryPrintsOneSheetPerDateAndStoreWhateverTheLabels()
        {
            // Four orders give two sheets, titled date then store name.
            var jobs = Jobs("52000", "btnHuiZong", "T2001", "T2003", "T2004", "T2005");
            Assert.Equal(new[] { "2024-09-02示例幼儿园(总园)", "2024-09-02示例幼儿园(七分园)" }, jobs.Select(Title));
            // Goods are read with qtyAt 4 because a summary row has a spec cell between name and
            // unit. The first sheet joins T2003, T2004 and T2005 (V001 10 = 6 + 4), and its rows
            // are not in SKU order.
            Assert.Equal(new[] { "V001 10 V004 3 F001 3 F003 4 D002 30 D004 20 M002 5 Y002 5", "V001 10 V003 6 V008 0 F001 5 M001 4 S001 10" },
                jobs.Select(j => Goods(j, 4)));
            Assert.Contains("\n1 果蔬类 V001 大白菜 散装 kg 10\n", jobs[0]);
            // Summary sheets carry no order number.
            Assert.DoesNotContain("单号", jobs[0]);
        }

        [Fact]
        public void SortingSheetsShowTheShippedFruitAndDateTheStores2871505ADayLater()
        {
            // The same ticked orders yield one sorting sheet each.
            var jobs = Jobs("52003", "btnBelvifen", "T3001", "T3002");
            Assert.Equal(new[] { "样例商超分拣单", "样例商超分拣单" }, jobs.Select(Title));
            Assert.Equal(new[] { "T3001", "T3002" }, jobs.Select(j => Field(j, "单号")));
            Assert.Equal(new[] { "2024-09-03", "2024-09-02" }, jobs.Select(j => Field(j, "配送日期")));
            // Fractional quantities such as F001 7.5 are kept on the sheet.
            Assert.Equal(new[] { "V001 10 F001 7.5 F002 5 D001 4 S003 2", "V002 6 F003 3 Y001 2 L002 1" }, jobs.Select(j => Goods(j, 4)));
            Assert.Contains("\n2 水果 F001 苹果 一级 kg 7.5\n", jobs[0]);
        }

        /// <summary>Exports the lines of 2024-09-01 and 02 to path through the save dialog, from the server at serverUrl (null: config.xml's); returns the messages shown.</summary>
        private static List<string> Export(string path, string serverUrl)
        {
            // The export always runs on customer 52000.
            using (var form = Open<TorrofenSendPrintForm>("52000"))
            {
                if (serverUrl != null)
                {
                    // Reflection replaces the form's private client field with one pointed at
                    // serverUrl, so renaming that field breaks this line at run time.
                    typeof(TorrofenSendPrintForm).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new WmsSDK.WmsClient(serverUrl));
                }
                // The dates' boxes stay unticked: the export takes both dates anyway.
                Find<DateTimePicker>(form, "dtBegin").Value = new DateTime(2024, 9, 1);
                Find<DateTimePicker>(form, "dtEnd").Value = new DateTime(2024, 9, 2);
                // Mono's save dialog is a form: type the path into its file name box and press Save.
                var timer = new Timer { Interval = 50 };
                // A Windows Forms timer ticks only while messages are pumped, and the modal save
                // dialog runs its own loop, so the handler finds the dialog while the export waits
                // on it.
                timer.Tick += (s, e) =>
                {
                    // ToList copies the open forms first, because clicking Save closes a dialog
                    // and would otherwise change the collection being enumerated.
                    foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Text == "明细导出").ToList())
                    {
                        // The file name box is the combo box whose default text ends in .xls.
                        // Single throws if there is not exactly one such box.
                        dialog.Controls.OfType<ComboBox>().Single(c => c.Text.EndsWith(".xls")).Text = path;
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                    }
                };
                timer.Start();
                var messages = Click(form, "btnExport");
                // Disposing stops the timer so it cannot act on dialogs opened by a later test.
                timer.Dispose();
                return messages;
            }
        }

        [Fact]
        public void ExportTheServerFailsShowsTheErrorAndWritesNoFile()
        {
            // The fresh GUID name means any file found at the path must have come from this run.
            string path = Path.Combine(Path.GetTempPath(), "torrofen-export-" + Guid.NewGuid().ToString("N") + ".xls");
            var messages = Export(path, "http://127.0.0.1:1/");
            Assert.Single(messages);
            Assert.NotEqual("导出成功", messages[0]);
            // A failed fetch shows one message, which is not the success text, and leaves no file
            // at the path.
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ExportWritesTheLinesOfTheDatesToTheXlsChosenWithStore7ALast()
        {
            string path = Path.Combine(Path.GetTempPath(), "torrofen-export-" + Guid.NewGuid().ToString("N") + ".xls");
            // null keeps the form's configured server.
            Assert.Equal(new[] { "导出成功" }, Export(path, null));
            List<string[]> rows;
            using (var file = File.OpenRead(path))
            {
                var sheet = new HSSFWorkbook(file).GetSheetAt(0);
                // Row 0 is the header and is skipped. LastRowNum is the index of the last row, so
                // Range(1, LastRowNum) covers every data row, and every cell is read as a string.
                rows = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow)
                    .Select(r => Enumerable.Range(0, r.LastCellNum).Select(c => r.GetCell(c).StringCellValue).ToArray()).ToList();
            }
            File.Delete(path);
            // Rows are grouped by order (cell 1), and each group lists its SKUs (cell 9). T2001
            // comes last although its number is the lowest.
            Assert.Equal("T2003 D002,F003,M002,V001 T2004 M002,V001,Y002 T2005 D004,F001,V004 T2002 D001,F002,M003,T001,V002 "
                + "T2006 F002,M001,V005,V006 T2007 D001,T002,V005 T2008 F004,M004,V007 T2001 V001,V003,V008,F001,M001,S001",
                string.Join(" ", rows.GroupBy(r => r[1]).Select(g => g.Key + " " + string.Join(",", g.Select(r => r[9])))));
            // Quantity, price and amount are written as text with two decimals.
            Assert.Equal(new[] { "客户52000", "T2003", "老师", "105A", "示例幼儿园(总园)", "2024-09-02 00:00:00", "", "蛋奶类", "蛋类", "D002", "鹌鹑蛋", "个",
                "30.00", "0.34", "10.05", "" }, rows[0]);
            // Row 27 is T2001's third line, since the groups before it hold 25 rows. For V008 the
            // quantity and amount are 0.00 while the price of 1.24 is kept.
            Assert.Equal(new[] { "V008", "0.00", "1.24", "0.00" }, new[] { 9, 12, 13, 14 }.Select(c => rows[27][c]));
        }

        [Fact]
        public void CertificatesPrintOnePerChainAndDateWithTheChainsGoodsOfThatDay()
        {
            var jobs = Jobs("52000", "btnPrintJianYi", "T2001", "T2002", "T2003", "T2006", "T2009");
            // Five orders give two certificates.
            Assert.Equal(2, jobs.Count);
            Assert.All(jobs, j => Assert.StartsWith("样例食品配送有限公司\n", j));
            Assert.All(jobs, j => Assert.EndsWith("\n地址：示例市示例区示例路1号", j));
            Assert.Equal(new[] { "示例幼教连锁", "示例实验幼教" }, jobs.Select(j => j.Split('\n')[1]));
            // Each number is the date followed by a three-digit sequence, 001 then 002 on the same
            // day.
            Assert.Equal(new[] { "编号：20240902001 日期：2024-09-02", "编号：20240902002 日期：2024-09-02" }, jobs.Select(j => j.Split('\n')[2]));
            Assert.Equal(new[] { 13, 9 }, jobs.Select(j => Regex.Matches(j, "有机磷类和氨基甲酸脂类农药 阴性 合格 酶抑制").Count));
            Assert.Contains("\n1 土豆 有机磷类和氨基甲酸脂类农药 阴性 合格 酶抑制(率)法(分光光度法)\n", jobs[0]);
        }

        // The rules the notes rest on. A page closes with a "本页合计" row after 6 lines (7-row notes of bill type 2),
        // 8 (store 9A's 9-row merged notes), 22 (23-row notes) or 29 (store 66baf9353131e's 30-row merged notes);
        // the row sums its page and is labelled with its page and the page count, which is the number of pages printed.
        [Theory]
        [InlineData("btnPrint", "第1页 共2页 21 80.95|第2页 共2页 24 93.18", "第1页 共2页 106 2448.81|第2页 共2页 39 166.42")]
        [InlineData("btnBuDa", "第1页 共2页 21 80.95|第2页 共2页 24 93.18", "第1页 共2页 106 2448.81|第2页 共2页 39 166.42")]
        [InlineData("btnMerge", "第1页 共2页 36 136.33|第2页 共2页 9 37.8", "第1页 共2页 141 2604.83|第2页 共2页 4 10.4")]
        [InlineData("btnBuDaMerge", "第1页 共2页 36 136.33|第2页 共2页 9 37.8", "第1页 共2页 141 2604.83|第2页 共2页 4 10.4")]
        public void EveryNotePageEndsWithItsSubtotalAndPageLabel(string button, string ofT2012, string ofT2009)
        {
            // T2009 is ticked first, yet T2012's note prints first.
            var jobs = Jobs("52000", button, "T2009", "T2012");
            Assert.Equal(new[] { "T2012", "T2009" }, jobs.Select(j => Field(j, "单号")));
            // The pages split differently for print and merge, but the totals agree: 21 + 24 = 36
            // + 9 = 45 for T2012, and 80.95 + 93.18 = 136.33 + 37.8 = 174.13.
            Assert.Equal(new[] { ofT2012, ofT2009 }, jobs.Select(j => string.Join("|", Subtotals(j))));
            Assert.Equal(new[] { 2, 2 }, jobs.Select(Pages));
            // 2615.23 = 2448.81 + 166.42 = 2604.83 + 10.4, the sum of T2009's page subtotals.
            Assert.Contains("合计金额：2615.23", jobs[1]);
        }

        [Fact]
        public void Customer52003MergesNothingAndSignsCertificatesWithItsOwnCompany()
        {
            // For 52003 both merge buttons give no jobs, and Jobs checks that they show no message
            // either.
            Assert.Empty(Jobs("52003", "btnMerge", "T3001", "T3003"));
            Assert.Empty(Jobs("52003", "btnBuDaMerge", "T3001", "T3003"));
            // Single also asserts that exactly one certificate is printed.
            var certificate = Jobs("52003", "btnPrintJianYi", "T3001").Single();
            Assert.StartsWith("样例农产有限公司\n样例超市连锁\n", certificate);
            Assert.EndsWith("\n地址：示例市示例区示例路2号", certificate);
        }
    }
}
