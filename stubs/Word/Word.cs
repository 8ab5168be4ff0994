/*
 * Stand-in for Microsoft Word, a host program these machines lack, whose interop package is not
 * served. It holds only the members that MainWindow.PrintWord calls. It keeps the text written into
 * paragraphs and table cells in document order and, when Visible is set to true, writes each
 * document as plain text to DocumentN.txt in the working folder: a line per paragraph, a line per
 * table row with its cells separated by tabs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdLineStyle { wdLineStyleNone = 0, wdLineStyleSingle = 1 }

    public enum WdCellVerticalAlignment { wdCellAlignVerticalTop = 0, wdCellAlignVerticalCenter = 1, wdCellAlignVerticalBottom = 3 }

    public class Application
    {
        public Documents Documents { get; } = new Documents();

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value)
                    for (int i = 0; i < Documents.List.Count; i++)
                        File.WriteAllLines("Document" + (i + 1) + ".txt", Documents.List[i].Lines());
            }
        }

        private bool visible;
    }

    public class Documents
    {
        internal readonly List<Document> List = new List<Document>();

        public Document Add()
        {
            var document = new Document();
            List.Add(document);
            return document;
        }
    }

    public class Document
    {
        // Paragraphs and tables in document order; a table takes the place of the paragraph it is added at.
        internal readonly List<object> Content = new List<object>();

        public Document()
        {
            Paragraphs = new Paragraphs(Content);
            Tables = new Tables(Content);
        }

        public Paragraphs Paragraphs { get; }
        public Tables Tables { get; }

        internal IEnumerable<string> Lines()
        {
            foreach (var item in Content)
            {
                if (item is Table table)
                    for (int r = 0; r < table.Cells.GetLength(0); r++)
                        yield return string.Join("\t", Enumerable.Range(0, table.Cells.GetLength(1)).Select(c => table.Cells[r, c].Range.Text));
                else
                    foreach (var line in ((Paragraph)item).Range.Text.Split('\r'))
                        yield return line;
            }
        }
    }

    public class Paragraphs
    {
        private readonly List<object> content;

        internal Paragraphs(List<object> content)
        {
            this.content = content;
        }

        public Paragraph Add()
        {
            var paragraph = new Paragraph();
            content.Add(paragraph);
            return paragraph;
        }
    }

    public class Paragraph
    {
        public Range Range { get; } = new Range();

        // Plain text keeps no style.
        public void set_Style(object style)
        {
        }
    }

    public class Range
    {
        public string Text { get; set; } = "";
        public Font Font { get; } = new Font();
        public Cells Cells { get; } = new Cells();

        // A paragraph mark after the text: Word shows an empty paragraph there.
        public void InsertParagraphAfter()
        {
            Text += "\r";
        }
    }

    public class Font
    {
        public float Size { get; set; }
        public int Bold { get; set; }
    }

    public class Cells
    {
        public WdCellVerticalAlignment VerticalAlignment { get; set; }
    }

    public class Tables
    {
        private readonly List<object> content;

        internal Tables(List<object> content)
        {
            this.content = content;
        }

        public Table Add(Range range, int numRows, int numColumns)
        {
            var table = new Table(numRows, numColumns);
            content[content.FindIndex(item => (item as Paragraph)?.Range == range)] = table;
            return table;
        }
    }

    public class Table
    {
        internal readonly Cell[,] Cells;

        internal Table(int numRows, int numColumns)
        {
            Cells = new Cell[numRows, numColumns];
            for (int r = 0; r < numRows; r++)
                for (int c = 0; c < numColumns; c++)
                    Cells[r, c] = new Cell();
        }

        public Borders Borders { get; } = new Borders();
        public Range Range { get; } = new Range();

        public Cell Cell(int row, int column)
        {
            return Cells[row - 1, column - 1];
        }
    }

    public class Cell
    {
        public Range Range { get; } = new Range();
    }

    public class Borders
    {
        public WdLineStyle OutsideLineStyle { get; set; }
        public WdLineStyle InsideLineStyle { get; set; }
    }
}
