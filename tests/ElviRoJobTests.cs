using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using static WmsApp.Tests.ScreenHelper;

namespace WmsApp.Tests
{
    /// <summary>
    /// The print jobs of the ElviRo screen, driven through the screen against the stand-ins: each test ticks
    /// orders of stubs/wms-data.json, clicks a button and reads back what the PDF printer received.
    /// </summary>
    public class ElviRoJobTests
    {
        private const string Food = "示例食品科技有限公司配送单", Supplier = "样例供应商配送单";

        /// <summary>Opens the screen for the customer, does what the user does, and returns the print jobs sent.</summary>
        private static List<string> Jobs(string customer, Action<Form> act, out List<string> messages)
        {
            using (var form = Open<ElviRoSendPrintForm>(customer))
            {
                Assert.Equal("PDF", Find<ComboBox>(form, "cbPrinter").Text);
                return Printed(() => act(form), out messages);
            }
        }

        private static List<string> Jobs(string customer, string button, string orders, out List<string> messages)
        {
            return Jobs(customer, form =>
            {
                Tick(form, orders.Split(','));
                Find<Button>(form, button).PerformClick();
            }, out messages);
        }

        private static readonly Regex Sku = new Regex(@"\b[A-Z]\d{3}\b");

        /// <summary>
        /// Each job is a note "title|item|item...": its first line is the title, and the items follow in order.
        /// An item "V001 大白菜 kg 20" is a goods row (code, name, unit, quantity); the note holds no other goods.
        /// Any other item is a text on one of its lines.
        /// </summary>
        private static void AssertNotes(List<string> jobs, string[] notes)
        {
            Assert.Equal(notes.Length, jobs.Count);
            for (int i = 0; i < notes.Length; i++)
            {
                string[] lines = jobs[i].Split('\n'), items = notes[i].Split('|');
                Assert.Equal(items[0], lines[0]);
                int at = 0;
                foreach (string item in items.Skip(1))
                {
                    string[] p = item.Split(' ');
                    var goods = Sku.IsMatch(item) ? new Regex($@"\b{p[0]} {Regex.Escape(p[1])} .*\b{Regex.Escape(p[2])} {p[3]}( |$)") : null;
                    int found = Array.FindIndex(lines, at, l => goods?.IsMatch(l) ?? l.Contains(item));
                    Assert.True(found >= 0, $"note {i} lacks '{item}' after line {at}:\n{jobs[i]}");
                    at = found + 1;
                }
                Assert.Equal(items.Count(x => Sku.IsMatch(x)), lines.Count(l => Sku.IsMatch(l)));
            }
        }

        [Theory]
        // Store K000465 gets one note per top category (10, 11, 12, the rest), the unshipped 豆芽 on none;
        // store K000497 one per group of second categories.
        [InlineData("51001", "btnPrint", "E1001,E1003",
            Food + "(果蔬类)|单号：E1001|类别：果蔬类|V001 大白菜 kg 20|V003 西红柿 kg 10|F001 苹果 kg 8",
            Food + "(蛋奶类)|D001 鸡蛋 kg 15", Food + "(水产肉类)|M001 猪肉(前腿) kg 12", Food + "(其他类)|R001 定制大米 袋 2",
            Food + "(定制米面油)|单号：E1003|R001 定制大米 袋 3", Food + "(水果蔬菜包装蔬菜)|V001 大白菜 kg 12|F001 苹果 kg 6", Food + "(酱菜)|S001 榨菜 袋 10",
            Food + "(豆制品)|T001 老豆腐 kg 5", Food + "(杂粮)|S004 木耳 袋 2", Food + "(饮料乳品)|Y001 矿泉水 箱 2", Food + "(包装蔬菜)|Z001 冻虾仁 袋 3", Food + "(其他)|Q001 保鲜膜 卷 1")]
        // Each ticked order is reprinted alone, by its store's split (K000497 nine ways, K000498 six ways, no suffix).
        [InlineData("51001", "btnSingleBuDa", "E1003,E1005",
            Supplier + "|单号：E1003|V001 大白菜 kg 12|F001 苹果 kg 6", Supplier + "|S001 榨菜 袋 10", Supplier + "|T001 老豆腐 kg 5",
            Supplier + "|R001 定制大米 袋 3|S004 木耳 袋 2", Supplier + "|Y001 矿泉水 箱 2", Supplier + "|Z001 冻虾仁 袋 3", Supplier + "|Q001 保鲜膜 卷 1",
            Supplier + "|单号：E1005|V002 土豆 kg 5|Z001 冻虾仁 袋 2", Supplier + "|单号：E1005|S003 生抽 瓶 2")]
        // For 51005: one note, every line with its planned quantity (茄子 planned but not shipped, 矿泉水 not received).
        [InlineData("51005", "btnSingleBuDa", "E5001",
            "示例商贸集团配送单|单号：E5001|L001 一次性手套 盒 2|L002 垃圾袋 卷 3|D003 纯牛奶 箱 2|Y001 矿泉水 箱 1|V001 大白菜 kg 10|M001 猪肉(前腿) kg 5|V009 茄子 kg 4")]
        // The orders of one store and day merged, same goods summed, K000498's six-way split.
        [InlineData("51001", "btnMerge", "E1004,E1005",
            Food + "|单号：E1004,E1005|R002 面粉 袋 4|R003 大豆油 桶 2|V002 土豆 kg 15|Z001 冻虾仁 袋 2",
            Food + "|S002 食盐 袋 3|S003 生抽 瓶 2", Food + "|T002 速冻水饺 袋 5", Food + "|T001 老豆腐 kg 4", Food + "|Q001 保鲜膜 卷 2")]
        // For 51005: low-value goods, partner-sent goods and the rest on three notes; unshipped 茄子 dropped.
        [InlineData("51005", "btnMerge", "E5001,E5002",
            "示例商贸公司配送单-低值易耗|单号：E5001,E5002|类别：低值易耗|L001 一次性手套 盒 3|L002 垃圾袋 卷 3",
            "示例商贸公司配送单-直送|D003 纯牛奶 箱 3|Y001 矿泉水 箱 1", "示例商贸公司配送单-仓送|V001 大白菜 kg 15|M001 猪肉(前腿) kg 5")]
        // Merged reprint from received quantities, one note per category name.
        [InlineData("51001", "btnBuDaMerge", "E1001,E1002",
            Supplier + "(果蔬类)|单号：E1001,E1002|V001 大白菜 kg 30|V003 西红柿 kg 10|F001 苹果 kg 8", Supplier + "(蛋奶类)|D001 鸡蛋 kg 20",
            Supplier + "(水产肉类)|M001 猪肉(前腿) kg 12|M003 鸡腿 kg 6", Supplier + "(粮油类)|R001 定制大米 袋 2", Supplier + "(调味品)|S002 食盐 袋 3")]
        // For 51005: the same three splits from received quantities; 矿泉水 (received 0) is dropped.
        [InlineData("51005", "btnBuDaMerge", "E5001,E5002",
            "示例公司配送单-低值易耗|单号：E5001,E5002|L001 一次性手套 盒 3|L002 垃圾袋 卷 3", "示例公司配送单-直送|D003 纯牛奶 箱 3",
            "示例公司配送单-仓送|V001 大白菜 kg 15|M001 猪肉(前腿) kg 5")]
        // One A4 summary of the group and day, each second category led by its total.
        [InlineData("51001", "btnHuiZongA4", "E1001,E1002",
            "2024-09-02示例教育集团|果蔬类-蔬菜(合计) --- --- 40|V001 大白菜 kg 30|V003 西红柿 kg 10|V008 豆芽 kg 0|果蔬类-水果(合计) --- --- 8|F001 苹果 kg 8"
            + "|蛋奶类-蛋类(合计) --- --- 20|D001 鸡蛋 kg 20|M001 猪肉(前腿) kg 12|水产肉类-禽肉(合计) --- --- 6|M003 鸡腿 kg 6|R001 定制大米 袋 2|S002 食盐 袋 3")]
        // For 51005: shipped goods only, sorted by category name (in the invariant culture the tests run in).
        [InlineData("51005", "btnHuiZongA4", "E5001,E5002",
            "2024-09-02示例商贸集团|Y001 矿泉水 箱 1|L001 一次性手套 盒 3|L002 垃圾袋 卷 3|V001 大白菜 kg 15|M001 猪肉(前腿) kg 5|D003 纯牛奶 箱 3")]
        // The planned quantities (豆芽 5, none shipped), second categories in first-seen order.
        [InlineData("51001", "btnPlanNumHuiZong", "E1001,E1002",
            "2024-09-02示例教育集团|V001 大白菜 kg 30|V003 西红柿 kg 10|V008 豆芽 kg 5|F001 苹果 kg 8|D001 鸡蛋 kg 20|M001 猪肉(前腿) kg 12|R001 定制大米 袋 2|M003 鸡腿 kg 6|S002 食盐 袋 3")]
        public void JobPrintsTheNotesItsCodeComputes(string customer, string button, string orders, params string[] notes)
        {
            var jobs = Jobs(customer, button, orders, out var messages);
            Assert.True(messages.Count == 0, button + ": " + string.Join(";", messages));
            AssertNotes(jobs, notes);
        }

        [Fact]
        public void RowButtonReprintsThatRowsOrder()
        {
            var jobs = Jobs("51001", form =>
            {
                var dgv = Find<DataGridView>(form, "dgv");
                var cell = dgv.Rows.Cast<DataGridViewRow>().Single(r => "E1002".Equals(r.Cells["orderNo"].Value)).Cells["buDa"];
                dgv.CurrentCell = cell;
                typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(cell.ColumnIndex, cell.RowIndex) });
            }, out var messages);
            Assert.Empty(messages);
            AssertNotes(jobs, new[] { Supplier + "(果蔬类)|单号：E1002|V001 大白菜 kg 10", Supplier + "(蛋奶类)|D001 鸡蛋 kg 5",
                Supplier + "(水产肉类)|M003 鸡腿 kg 6", Supplier + "(调味品)|S002 食盐 袋 3" });
        }

        [Fact]
        public void ReprintRefusesOnlyTheCategoryWithNothingShipped()
        {
            // E1012's eggs were received but not shipped: their note is refused, the categories after them still print.
            var jobs = Jobs("51001", "btnSingleBuDa", "E1012", out var messages);
            Assert.Equal(new[] { "示例社区养老中心发运量为0,禁止打印" }, messages);
            AssertNotes(jobs, new[] { Supplier + "(果蔬类)|单号：E1012|V004 黄瓜 kg 4", Supplier + "(水产肉类)|M004 鲈鱼 kg 3" });
        }

        [Fact]
        public void CertificatesPrintOncePerChainAndDayInTheLayoutOfTheirChain()
        {
            var jobs = Jobs("51001", "btnPrintJianYi", "E1001,E1002,E1003", out var messages);
            Assert.Empty(messages);
            Assert.Equal(2, jobs.Count);
            // Chain CH_EDU01 (E1001 and E1002): the residue test of each goods sorted, dated the day before delivery.
            var goods = new[] { "大白菜", "西红柿", "苹果", "鸡蛋", "猪肉(前腿)", "定制大米", "鸡腿", "食盐" };
            Assert.Equal(new[] { "示例公司", "示例中学连锁", "编号：20240902001 日期：2024-09-01" }, jobs[0].Split('\n').Take(3));
            Assert.Equal(goods.Select((g, i) => $"{i + 1} {g} 有机磷类和氨基甲酸脂类农药 阴性 合格 酶抑制(率)法(分光光度法)"),
                jobs[0].Split('\n').Where(l => l.Contains("有机磷")));
            // Chain K000497: the nine-column record with the sorted quantities, origin 河北 on every third row from the first.
            var sorted = new[] { "定制大米 3", "大白菜 12", "苹果 6", "榨菜 10", "老豆腐 5", "木耳 2", "矿泉水 2", "冻虾仁 3", "保鲜膜 1" };
            Assert.Equal(new[] { "示例公司", "示例职业学院一食堂", "编号：20240902003 日期：2024-09-02" }, jobs[1].Split('\n').Take(3));
            var rows = jobs[1].Split('\n').Where(l => l.Contains(" 示例公司 ")).ToList();
            Assert.Equal(sorted.Length, rows.Count);
            for (int i = 0; i < sorted.Length; i++)
            {
                string[] g = sorted[i].Split(' ');
                Assert.Matches($@"^{i + 1} 示例公司 {Regex.Escape(g[0])} \S+ {g[1]} {(i % 3 == 0 ? "河北" : "山东")} \d+% 合格 张三$", rows[i]);
            }
        }

        [Theory]
        [InlineData("51001", "btnPrint", "", "请选择要打印的单据")]
        [InlineData("51001", "btnMerge", "E1007,E1008", "示例社区养老中心不支持合并打印;")]
        [InlineData("51001", "btnHuiZongA4", "E1007", "示例社区养老中心不支持汇总打印;")]
        [InlineData("51005", "btnMerge", "E5005", "示例商贸二号店发运量为0,禁止打印")]
        [InlineData("51001", "btnPrintJianYi", "E1011", "没有可打印的检疫单")]
        public void MistakeShowsItsMessageAndPrintsNothing(string customer, string button, string orders, string message)
        {
            var jobs = Jobs(customer, button, orders, out var messages);
            Assert.Equal(new[] { message }, messages);
            Assert.Empty(jobs);
        }

        /// <summary>The goods codes, subtotal rows (Σqty/amount) and page labels of a job, in print order.</summary>
        private static string Rows(string job)
        {
            return string.Join(" ", job.Split('\n').Select(l => Sku.Match(l).Success ? Sku.Match(l).Value
                : l.StartsWith("本页合计 ") ? "Σ" + l.Substring(5).Replace(' ', '/') : Regex.IsMatch(l, @"^第\d+页/共\d+页$") ? l : null).Where(t => t != null));
        }

        [Theory]
        // Store K000056 (billType 2, 10 rows a page): a subtotal after every 9 lines closes each page.
        [InlineData("btnPrint", "E1011", "V001 V002 V003 V004 V005 V006 V007 V008 V009 Σ45/174.13 第1页/共2页 V010 F001 Σ21/120.6 第2页/共2页")]
        [InlineData("btnMerge", "E1011", "V001 V002 V003 V004 V005 V006 V007 V008 V009 Σ45/174.13 第1页/共2页 V010 F001 Σ21/120.6 第2页/共2页")]
        [InlineData("btnBuDaMerge", "E1011", "V001 V002 V003 V004 V005 V006 V007 V008 V009 Σ45/174.13 第1页/共2页 V010 F001 Σ21/120.6 第2页/共2页")]
        // Store K000222: blocks of 16, so its 14 fruit and vegetable lines get one subtotal, at their end.
        [InlineData("btnPrint", "E1006", "V001 V002 V003 V004 V005 V006 V007 V008 V009 V010 F001 F002 F003 F004 Σ70/413.12 第1页/共1页")]
        [InlineData("btnMerge", "E1006", "V001 V002 V003 V004 V005 V006 V007 V008 V009 V010 F001 F002 F003 F004 Σ70/413.12 第1页/共1页")]
        [InlineData("btnBuDaMerge", "E1006", "V001 V002 V003 V004 V005 V006 V007 V008 V009 V010 F001 F002 F003 F004 Σ70/413.12 第1页/共1页")]
        public void SubtotalRowsFollowEveryBlockOfTheirStoresSize(string button, string order, string rows)
        {
            var jobs = Jobs("51001", button, order, out var messages);
            Assert.Empty(messages);
            Assert.Equal(rows, Rows(jobs[0]));
        }

        [Theory]
        // Merges group by delivery date and store: E1009 (same group and day, other store) and E1008 (other day) stay apart.
        [InlineData("btnMerge", "E1001,E1002,E1008,E1009", "单号：E1008", "单号：E1009", "单号：E1001,E1002")]
        [InlineData("btnBuDaMerge", "E1001,E1002,E1008,E1009", "单号：E1008", "单号：E1009", "单号：E1001,E1002")]
        // Summaries group by delivery date and group: one summary for E1009 and E1001, one for E1003's group.
        [InlineData("btnHuiZongA4", "E1001,E1003,E1008,E1009", "2024-09-03示例教育集团", "2024-09-02示例教育集团", "2024-09-02示例职业学院")]
        [InlineData("btnPlanNumHuiZong", "E1001,E1008,E1009", "2024-09-03示例教育集团", "2024-09-02示例教育集团")]
        public void ButtonsGroupTheTickedOrdersByTheirKey(string button, string orders, params string[] groups)
        {
            var jobs = Jobs("51001", button, orders, out var messages);
            Assert.Empty(messages);
            // Each group is one summary, or several notes that all carry the group's order numbers.
            var marks = jobs.Select(j => groups[0].StartsWith("单号") ? Regex.Match(j, @"单号：\S+").Value : j.Split('\n')[0]).ToList();
            Assert.Equal(groups, marks.Where((m, i) => i == 0 || m != marks[i - 1] || !m.StartsWith("单号")));
        }
    }
}
