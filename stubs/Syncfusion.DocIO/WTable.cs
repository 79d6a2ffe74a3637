// Stand-in for the Syncfusion DocIO library, which NuGet does not serve here: only what this program uses.
using System.Collections.Generic;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>How one side of a cell is bordered; Cleared removes the table's border there.</summary>
    public enum BorderStyle
    {
        Single,
        Cleared
    }

    /// <summary>A table of rows of cells, each cell holding paragraphs.</summary>
    public interface IWTable
    {
        /// <summary>The rows, in order.</summary>
        List<WTableRow> Rows { get; }

        /// <summary>The cell at a 0-based row and column.</summary>
        WTableCell this[int row, int column] { get; }

        /// <summary>Replaces the table's cells with rows by columns empty cells of equal width.</summary>
        void ResetCells(int rows, int columns);
    }

    /// <summary>A table with bordered cells.</summary>
    public class WTable : IWTable
    {
        public List<WTableRow> Rows { get; } = new List<WTableRow>();

        public WTableCell this[int row, int column] => Rows[row].Cells[column];

        public void ResetCells(int rows, int columns)
        {
            Rows.Clear();
            for (int i = 0; i < rows; i++)
            {
                var row = new WTableRow();
                for (int j = 0; j < columns; j++)
                {
                    // The page's text width (468 points) shared out evenly.
                    row.Cells.Add(new WTableCell { Width = 468f / columns });
                }
                Rows.Add(row);
            }
        }
    }

    /// <summary>A row of a table.</summary>
    public class WTableRow
    {
        public List<WTableCell> Cells { get; } = new List<WTableCell>();
    }

    /// <summary>A cell: its width in points, its borders and its paragraphs.</summary>
    public class WTableCell
    {
        internal readonly List<WParagraph> Paragraphs = new List<WParagraph>();

        public float Width { get; set; }

        public CellFormat CellFormat { get; } = new CellFormat();

        public IWParagraph AddParagraph()
        {
            var paragraph = new WParagraph();
            Paragraphs.Add(paragraph);
            return paragraph;
        }
    }

    /// <summary>The look of a cell.</summary>
    public class CellFormat
    {
        public Borders Borders { get; } = new Borders();
    }

    /// <summary>The left and right borders of a cell.</summary>
    public class Borders
    {
        public Border Left { get; } = new Border();
        public Border Right { get; } = new Border();
    }

    /// <summary>One border of a cell.</summary>
    public class Border
    {
        public BorderStyle BorderType { get; set; }
    }
}
