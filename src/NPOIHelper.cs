/*
 * Copies a DataTable into one sheet of a new .xls workbook, then writes it to fileName, replacing
 * any existing file; the column names form the header row and every value is stored as text.
 */
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;

namespace WmsApp
{
    public static class NPOIHelper
    {
        /// <summary>Writes the table as one .xls sheet named title: a header row of the column names, then the rows as text.</summary>
        public static void ExportDTtoExcel(DataTable table, string title, string _, string fileName)
        {
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet(title);
            var header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            }
            for (int r = 0; r < table.Rows.Count; r++)
            {
                // Row 0 holds the headers, so table row r goes to sheet row r + 1; e.g. the first
                // data row lands on row 1.
                var row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    // ToString stores numbers and dates as strings, and a DBNull becomes an empty
                    // string.
                    row.CreateCell(c).SetCellValue(table.Rows[r][c].ToString());
                }
            }
            using (var file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(file);
            }
        }
    }
}
