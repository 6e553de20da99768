/*
 * Checks the ElviRo layouts that OutBoundHelper builds from shipment lines. Each template pairs a
 * header of titled columns with a row builder, which turns the lines into a string grid, and a
 * body builder; the tests read cells by column title. Lines returns one goods line, one
 * page-subtotal line and a second goods line, built fresh on every call so no test sees another's
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Wms.Print;
using Wms.Print.DocumentObject;
using WmsSDK.Model;
using Xunit;

public class LayoutElviRoTests
{
    /// <summary>
    /// The tests expect the first line's amount cell to be quantity times taxPrice, not its amount
    /// of 99: 5 × 0.335 = 1.675 prints 1.68, and 3 × 0.335 = 1.005 prints 1.01.
    /// </summary>
    private static List<ShipMentDetailVo> Lines() => new List<ShipMentDetailVo>
    {
        new ShipMentDetailVo { customerSkuCode = "A1", customerGoodsName = "白菜", goodsUnit = "斤", deliveryNum = 5, customerReceiveNum = 3, planNum = 6, taxPrice = 0.335m, amount = 99 },
        new ShipMentDetailVo { customerGoodsName = "本页合计", deliveryNum = 5, customerReceiveNum = 3, amount = 1.68m, goodsUnit = "第1页/共2页" },
        new ShipMentDetailVo { customerSkuCode = "B2", customerGoodsName = "鸡蛋", goodsUnit = "个", deliveryNum = 2, customerReceiveNum = 2, taxPrice = 1 },
    };

    /// <summary>
    /// Finds the column whose title matches and reads that cell; an unknown title gives index -1,
    /// and the array access throws IndexOutOfRangeException.
    /// </summary>
    private static string Cell(ColumnsPart header, string[,] rows, int row, string title) =>
        rows[row, Array.FindIndex(header.Columns, c => c.Title == title)];

    [Fact]
    public void BuDaRowsShowTheReceivedQuantityAndItsAmount()
    {
        var header = OutBoundHelper.BuildPrintMelroToHeader();
        var shipped = OutBoundHelper.ToPrintMelroToArrFromList(Lines());
        var received = OutBoundHelper.ToPrintMelroToBuDaArrFromList(Lines());
        // The shipped grid uses deliveryNum and the BuDa grid uses customerReceiveNum; 1.005
        // printing as 1.01 shows that the midpoint rounds up, not to even.
        Assert.Equal(new[] { "5", "1.68" }, new[] { Cell(header, shipped, 0, "数量"), Cell(header, shipped, 0, "金额") });
        Assert.Equal(new[] { "3", "1.01" }, new[] { Cell(header, received, 0, "数量"), Cell(header, received, 0, "金额") });
        Assert.Equal("3", Cell(OutBoundHelper.BuildPrintMelroToHdYeyHeader(), OutBoundHelper.ToPrintMelroToBuDaHdYeyArrFromList(Lines()), 0, "实收数量"));
    }

    [Fact]
    public void SubtotalRowShowsItsSumsAndPageLabelButNoNumberOrPrice()
    {
        var header = OutBoundHelper.BuildPrintMelroToHeader();
        var rows = OutBoundHelper.ToPrintMelroToArrFromList(Lines());
        // The subtotal row takes its quantity and amount as given and puts the page label from
        // goodsUnit under 单位, with 序号 and 单价 left blank.
        Assert.Equal(new[] { "", "本页合计", "第1页/共2页", "5", "", "1.68" },
            new[] { "序号", "商品名称", "单位", "数量", "单价", "金额" }.Select(t => Cell(header, rows, 1, t)));
        // The subtotal row uses up no serial number, so the third line is numbered 2.
        Assert.Equal("2", Cell(header, rows, 2, "序号"));
    }

    [Fact]
    public void EveryTemplateHasAsManyTitlesAsRowCellsAndTheBodyTheTitlesWidths()
    {
        var lines = Lines();
        var pairs = new (ColumnsPart, string[,], BodyPart)[]
        {
            (OutBoundHelper.BuildPrintMelroToHeader(), OutBoundHelper.ToPrintMelroToShiYanArrFromList3(lines), OutBoundHelper.BuildPrintMelroToShiYanBody(null)),
            (OutBoundHelper.BuildPrintMelroToHeader(), OutBoundHelper.ToPrintMelroToVelvaNorArrFromListTwo(lines), OutBoundHelper.BuildPrintMelroToVelvaNorBody(null)),
            (OutBoundHelper.BuildPrintMelroToHeader(), OutBoundHelper.ToPrintMelroToBuDaArrFromList(lines), OutBoundHelper.BuildPrintMelroToLinYeBody(null)),
            (OutBoundHelper.BuildPrintMelroToFenriLioHeader(), OutBoundHelper.ToPrintMelroToFenriLioArrFromList(lines), OutBoundHelper.BuildPrintZhongFenriLioKenBody(null)),
            (OutBoundHelper.BuildPrintMelroToHdYeyHeader(), OutBoundHelper.ToPrintMelroToBuDaHdYeyArrFromList(lines), OutBoundHelper.BuildPrintZhongHdYeyKenBody(null)),
            (OutBoundHelper.BuildPrintValbeTraHeader(), OutBoundHelper.ToPrintValbeTraArrFromList(lines), OutBoundHelper.BuildPrintValbeTraBody(null)),
            (OutBoundHelper.BuildHuiZongPrintMelroToHeader(), OutBoundHelper.ToHuiZongPrintMelroToArrFromList(lines), OutBoundHelper.BuildHuiZongPrintMelroToBody(null)),
            (OutBoundHelper.BuildHuiZongPrintMelroToPlanNumHeader(), OutBoundHelper.ToHuiZongPrintMelroToPlanNumArrFromList(lines), OutBoundHelper.BuildHuiZongPrintMelroToPlanNumBody(null)),
            (OutBoundHelper.BuildHuiZongPrintValbeTraHeader(), OutBoundHelper.ToHuiZongPrintValbeTraArrFromList(lines), OutBoundHelper.BuildHuiZongPrintValbeTraBody(null)),
        };
        // Each row builder must emit one cell per header title, and each body must carry the
        // header's widths in the same order, so cells and widths line up by position.
        foreach (var (header, rows, body) in pairs)
        {
            Assert.Equal(header.Columns.Length, rows.GetLength(1));
            Assert.Equal(header.Columns.Select(c => c.Width), body.Columns.Columns.Select(c => c.Width));
        }
    }
}
