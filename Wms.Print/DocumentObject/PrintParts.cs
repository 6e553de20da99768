using System.Collections.Generic;
using System.Drawing;

namespace Wms.Print.DocumentObject
{
    /// <summary>The title of a note (OutBoundPrint.BarCode): its text, with an image (logo or barcode) where one is given.</summary>
    public class TitlePart
    {
        public string Text { get; set; }
        public Image Image { get; set; }
        public float FontSize { get; set; } = 16f;
    }

    /// <summary>Label/value pairs laid out in rows of Columns cells (OutBoundPrint.Header and Bottom).</summary>
    public class FieldsPart
    {
        public List<KeyValuePair<string, string>> Fields { get; } = new List<KeyValuePair<string, string>>();
        public int Columns { get; set; } = 3;
        public float FontSize { get; set; } = 9f;

        public FieldsPart Add(string label, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(label, value ?? ""));
            return this;
        }
    }

    /// <summary>A table column: title, width (relative weight) and alignment.</summary>
    public class Column
    {
        public Column(string title, int width, StringAlignment align = StringAlignment.Near)
        {
            Title = title;
            Width = width;
            Align = align;
        }

        public string Title { get; }
        public int Width { get; }
        public StringAlignment Align { get; }
    }

    /// <summary>The column titles of the table (OutBoundPrint.MultiHeader1).</summary>
    public class ColumnsPart
    {
        public ColumnsPart(params Column[] columns)
        {
            Columns = columns;
        }

        public Column[] Columns { get; }
        public float FontSize { get; set; } = 9f;
    }

    /// <summary>The rows of the table (OutBoundPrint.Body1), one string a cell, with the columns they print under.</summary>
    public class BodyPart
    {
        public BodyPart(string[,] rows, ColumnsPart columns)
        {
            Rows = rows;
            Columns = columns;
        }

        public string[,] Rows { get; }
        public ColumnsPart Columns { get; }
        public float FontSize { get; set; } = 9f;
        public int RowCount => Rows == null ? 0 : Rows.GetLength(0);
    }

    /// <summary>The page number line (OutBoundPrint.Footer); {0} is the page, {1} the page count.</summary>
    public class FooterPart
    {
        public string Format { get; set; } = "第{0}页/共{1}页";
    }
}
