// Stand-in for the Syncfusion DocIO library, which NuGet does not serve here: only what this program uses.
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>How a section starts: on the same page as the one before, or on a new page.</summary>
    public enum SectionBreakCode
    {
        NoBreak,
        NewPage
    }

    /// <summary>A section: its start, its text columns and its paragraphs.</summary>
    public interface IWSection
    {
        SectionBreakCode BreakCode { get; set; }

        /// <summary>Adds a text column of width points, followed by spacing points of gap.</summary>
        void AddColumn(float width, float spacing);

        IWParagraph AddParagraph();
    }

    /// <summary>A section: a run of paragraphs and tables with one page layout.</summary>
    public class WSection : IWSection
    {
        /// <summary>The paragraphs (WParagraph) and tables (WTable), in order.</summary>
        internal readonly List<object> Items = new List<object>();

        /// <summary>The text columns as (width, spacing) in points; none means one column.</summary>
        internal readonly List<(float width, float spacing)> Columns = new List<(float, float)>();

        public SectionBreakCode BreakCode { get; set; } = SectionBreakCode.NewPage;

        /// <summary>The section's own paragraphs (not those inside its tables), in order.</summary>
        public List<WParagraph> Paragraphs => Items.OfType<WParagraph>().ToList();

        public void AddColumn(float width, float spacing) => Columns.Add((width, spacing));

        public IWParagraph AddParagraph()
        {
            var paragraph = new WParagraph();
            Items.Add(paragraph);
            return paragraph;
        }

        /// <summary>Adds an empty table at the end; ResetCells gives it its rows and columns.</summary>
        public IWTable AddTable()
        {
            var table = new WTable();
            Items.Add(table);
            return table;
        }
    }
}
