/*
 * Checks the Torrofen layouts built by OutBoundHelper: the cells of the shipped and received
 * grids, subtotal rows included; that each header, row builder and body agree on column count and
 * widths; and the header and bottom fields, with the total written in Chinese financial capitals.
 * Cells reads several cells of one row by title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wms.Print;
using Wms.Print.DocumentObject;
using WmsSDK.Model;
using Xunit;

public class LayoutTorrofenTests
{
    // A line, then the subtotal rows the reprints build: PrintBuDa sums into customerReceiveNum, PrintBuDaMerge into deliveryNum.
    private static List<ShipMentDetailVo> Lines() => new List<ShipMentDetailVo>
    {
        new ShipMentDetailVo { customerSkuCode = "A1", customerGoodsName = "白菜", goodsUnit = "斤", deliveryNum = 5, customerReceiveNum = 3, planNum = 6, taxPrice = 0.335m, amount = 99 },
        new ShipMentDetailVo { customerGoodsName = "本页合计", customerReceiveNum = 5, amount = 1.01m, goodsUnit = "第1页/共2页" },
        new ShipMentDetailVo { customerGoodsName = "本页合计", deliveryNum = 4, amount = 2.5m, goodsUnit = "第2页/共2页" },
    };

    /// <summary>
    /// Maps each title to its column index; a title the header lacks yields -1 and throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static string[] Cells(ColumnsPart header, string[,] rows, int row, params string[] titles) =>
        titles.Select(t => rows[row, Array.FindIndex(header.Columns, c => c.Title == t)]).ToArray();

    [Fact]
    public void BuDaRowsShowTheReceivedQuantityAndSubtotalsTheirSumsAndPageLabel()
    {
        var header = OutBoundHelper.BuildPrintTorrofenHeader();
        var shipped = OutBoundHelper.ToPrintTorrofenArrFromList(Lines(), 0);
        var received = OutBoundHelper.ToPrintTorrofenBuDaArrFromList(Lines(), 0);
        // Row 0 gets 序号 1, and its amount is 5 × 0.335 rounded to 1.68 rather than the line's
        // amount of 99.
        Assert.Equal(new[] { "1", "5", "1.68" }, Cells(header, shipped, 0, "序号", "数量", "金额"));
        Assert.Equal(new[] { "3", "1.01" }, Cells(header, received, 0, "数量", "金额"));
        var subtotal = new[] { "序号", "商品名称", "单位", "数量", "单价", "金额" };
        // The first subtotal sets only customerReceiveNum and the second only deliveryNum, yet
        // both print their figure under 数量, so the received grid shows either kind of sum.
        Assert.Equal(new[] { "", "本页合计", "第1页/共2页", "5", "", "1.01" }, Cells(header, received, 1, subtotal));
        Assert.Equal(new[] { "", "本页合计", "第2页/共2页", "4", "", "2.5" }, Cells(header, received, 2, subtotal));
    }

    [Fact]
    public void EveryTemplateHasAsManyTitlesAsRowCellsAndTheBodyTheTitlesWidths()
    {
        var lines = Lines();
        var templates = new (ColumnsPart, string[,], BodyPart)[]
        {
            (OutBoundHelper.BuildPrintTorrofenGallaZaHeader(), OutBoundHelper.ToPrintTorrofenBuDaYuYingArrFromList(lines, 0), OutBoundHelper.BuildTorrofenBody(null)),
            (OutBoundHelper.BuildPrintTorrofenYuYingHeader(), OutBoundHelper.ToPrintTorrofenGallaZaArrFromList(lines, 0), OutBoundHelper.BuildTorrofen57Body(null)),
            (OutBoundHelper.BuildTorrofenHuiZongPrintHeader2(), OutBoundHelper.ToHuiZongPrintTorrofenArrFromList(lines), OutBoundHelper.BuildHuiZongPrintTorrofenBody2(null)),
            (OutBoundHelper.BuildBelvifenFenJianMultiHeader(), OutBoundHelper.ToBelvifenFenJianArrFromList(lines), OutBoundHelper.BuildIxteMexFenJianArriveBody(null)),
        };
        foreach (var (header, rows, body) in templates)
        {
            Assert.Equal(header.Columns.Length, rows.GetLength(1));
            Assert.Equal(header.Columns.Select(c => c.Width), body.Columns.Columns.Select(c => c.Width));
        }
        // 分拣数量 of the first line reads 6, its planNum, not its delivered or received quantity.
        Assert.Equal("6", Cells(OutBoundHelper.BuildBelvifenFenJianMultiHeader(), OutBoundHelper.ToBelvifenFenJianArrFromList(lines), 0, "分拣数量")[0]);
    }

    [Fact]
    public void HeaderAndBottomShowTheOrderFactsAndTheTotalInFiguresAndCapitals()
    {
        var model = new OutBoundPrintModel { orderNo = "T1", storedName = "一店", deliveryDate = "2024-05-01 00:00:00" };
        // The order number comes from the first argument, not model.orderNo, and the delivery date
        // keeps only its date part.
        Assert.Equal(new[] { "单号:T1,T2", "门店:一店", "配送日期:2024-05-01" },
            OutBoundHelper.BuildTorrofenHeader("T1,T2", model).Fields.Select(f => f.Key + ":" + f.Value));
        // With an empty order list, the summary header leaves out the 单号 field entirely.
        Assert.DoesNotContain(OutBoundHelper.BuildTorrofenHuiZongHeader("", model).Fields, f => f.Key == "单号");
        // Each case gives a total, its two-decimal figure and its capitals. 10000.07 has no jiao,
        // so 零 stands before 柒分 and no 整 follows; 1203.5 ends in 伍角整, and zero prints 零元整.
        foreach (var (total, figures, capitals) in new[] { (1203.5m, "1203.50", "壹仟贰佰零叁元伍角整"),
            (10000.07m, "10000.07", "壹万元零柒分"), (100000000m, "100000000.00", "壹亿元整"), (0m, "0.00", "零元整") })
        {
            var bottom = OutBoundHelper.BuildTorrofen(total, model).Fields.ToDictionary(f => f.Key, f => f.Value);
            Assert.Equal(new[] { figures, capitals }, new[] { bottom["合计金额"], bottom["大写"] });
        }
    }
}
