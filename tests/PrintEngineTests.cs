/*
 * Exercises the print engine end to end. Note builds an OutBoundPrint with a three-column body,
 * plus the title, header, column header, bottom and footer parts when a mark is given.
 * PreviewPages counts pages without a printer, while PrintedPages prints to PostScript and reads
 * each page's text back with Ghostscript.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Wms.Print;
using Wms.Print.BarCode;
using Wms.Print.DocumentObject;
using Xunit;

public class PrintEngineTests
{
    private static readonly ColumnsPart Columns = new ColumnsPart(new Column("序号", 30), new Column("商品名称", 200), new Column("数量", 60, StringAlignment.Far));

    /// <summary>
    /// The two-digit markers R01Z, R02Z… make each row countable exactly once. printRow 0 picks the
    /// two-argument constructor; any other value picks an 827 × 550 paper size (hundredths of an
    /// inch) with printRow rows per page. A null mark leaves every optional part unset.
    /// </summary>
    private static OutBoundPrint Note(int rows, string mark, int printRow = 10)
    {
        var cells = new string[rows, 3];
        for (int i = 0; i < rows; i++)
        {
            cells[i, 0] = (i + 1).ToString();
            cells[i, 1] = $"R{i + 1:00}Z白菜";
            cells[i, 2] = "5";
        }
        var note = printRow == 0 ? new OutBoundPrint(false, new Margins(10, 10, 10, 50))
            : new OutBoundPrint(false, new Margins(10, 10, 1, 1), new PaperSize("Custom", 827, 550), printRow);
        note.Body1 = new BodyPart(cells, Columns);
        if (mark != null)
        {
            note.BarCode = new TitlePart { Text = mark + "配送单", Image = Code128Rendering.GetCodeAorBImg("SO1", 30, 1, true) };
            note.Header = new FieldsPart().Add("门店", "一号店").Add("单号", "SO1");
            note.MultiHeader1 = Columns;
            note.Bottom = new FieldsPart { Columns = 2 }.Add("收货人签字", "____");
            note.Footer = new FooterPart();
        }
        note.PrintDocument.PrinterSettings.PrinterName = "PDF";
        return note;
    }

    /// <summary>
    /// PreviewPrintController keeps the rendered pages in memory, so the count is the number of
    /// pages the print call made.
    /// </summary>
    private static int PreviewPages(OutBoundPrint note, Action<OutBoundPrint> print)
    {
        var preview = new PreviewPrintController();
        note.PrintDocument.PrintController = preview;
        print(note);
        return preview.GetPreviewPageInfo().Length;
    }

    /// <summary>The text of each page (whitespace removed) that print sends to the document's printer, read back from the PostScript.</summary>
    private static string[] PrintedPages(PrintDocument document, Action print)
    {
        string dir = Path.Combine(Path.GetTempPath(), "print-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        document.PrinterSettings.PrintToFile = true;
        document.PrinterSettings.PrintFileName = Path.Combine(dir, "job.ps");
        (print ?? document.Print)();
        var gs = Process.Start(new ProcessStartInfo("gs", $"-q -dNOPAUSE -dBATCH -sDEVICE=txtwrite -sOutputFile={dir}/p%03d.txt {dir}/job.ps") { UseShellExecute = false });
        gs.WaitForExit();
        // Ghostscript writes one file per page as p001.txt, p002.txt…, so name order is page
        // order; stripping whitespace makes the checks independent of spacing.
        string[] pages = Directory.GetFiles(dir, "p*.txt").OrderBy(f => f).Select(f => Regex.Replace(File.ReadAllText(f), "\\s", "")).ToArray();
        Directory.Delete(dir, true);
        return pages;
    }

    [Fact]
    public void NoteAndCertificatePrintEveryRowOnceOverPagesThatEachCarryTheParts()
    {
        var note = Note(23, "示例");
        string[] pages = PrintedPages(note.PrintDocument, note.PrintElviRo);
        // 23 rows at 10 per page make 10 + 10 + 3, so three pages.
        Assert.Equal(3, pages.Length);
        for (int p = 0; p < 3; p++)
        {
            foreach (string part in new[] { "示例配送单", "门店：一号店", "序号商品名称数量", "收货人签字：____", $"第{p + 1}页/共3页" })
            {
                Assert.Contains(part, pages[p]);
            }
        }
        // Every marker must occur exactly once across all pages, so no row is dropped or repeated
        // at a page break.
        Assert.All(Enumerable.Range(1, 23), i => Assert.Single(Regex.Matches(string.Concat(pages), $"R{i:00}Z")));

        var table = new DataTable();
        table.Columns.Add("序号", typeof(int));
        table.Columns.Add("菜品名称");
        for (int i = 0; i < 60; i++)
        {
            table.Rows.Add(i + 1, $"C{i + 1:00}Z青菜");
        }
        var info = new PrintInfo { widths = new[] { 40, 300 }, companyName = "样例公司", address = "示例路1号" };
        // 60 rows force the certificate onto more than one page, and each page must repeat the
        // heading, column titles and address.
        string[] certificate = PrintedPages(HCPrintcs.Document(table, info, "一号连锁", "S9", "2024-05-01", "PDF"), null);
        Assert.True(certificate.Length > 1);
        Assert.All(certificate, page => Assert.Contains("样例公司一号连锁编号：S9日期：2024-05-01序号菜品名称", page));
        Assert.All(certificate, page => Assert.Contains("地址：示例路1号", page));
        Assert.All(Enumerable.Range(1, 60), i => Assert.Single(Regex.Matches(string.Concat(certificate), $"C{i:00}Z青菜")));
    }

    [Fact]
    public void PagesFollowTheRowsOrTheCallersCountAndNullPartsAreLeftOut()
    {
        Assert.Equal(3, PreviewPages(Note(23, null), n => n.PrintElviRo()));
        Assert.Equal(3, PreviewPages(Note(23, null), n => n.Print()));
        // PrintTorrofen is given the page count, so four pages come out although 10 rows per page
        // need three.
        Assert.Equal(4, PreviewPages(Note(23, null), n => n.PrintTorrofen(4)));
        Assert.Equal(3, PreviewPages(Note(30, "T"), n => n.Print()));
        Assert.Equal(1, PreviewPages(new OutBoundPrint(false, new Margins(10, 10, 10, 50)), n => n.Print()));
        // The two-argument form fits as many rows as the page holds.
        Assert.Equal(1, PreviewPages(Note(20, "T", 0), n => n.Print()));
        // With no row count per page, 400 rows must spread over several pages; only a range is
        // asserted.
        Assert.InRange(PreviewPages(Note(400, "T", 0), n => n.Print()), 3, 20);
    }

    [Fact]
    public void Code128ImageReadsBackAsItsText()
    {
        var image = (Bitmap)Code128Rendering.GetCodeAorBImg("SO20240501-ab", 60, 2, true);
        Assert.Equal("SO20240501-ab", new ZXing.BarcodeReader().Decode(image)?.Text);
        // The image must be taller than the height of 60 passed in.
        Assert.True(image.Height > 60);
    }
}
