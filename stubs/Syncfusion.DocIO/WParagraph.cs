// Stand-in for the Syncfusion DocIO library, which NuGet does not serve here: only what this program uses.
using System.Collections.Generic;
using System.Drawing;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>The horizontal alignment of a paragraph's lines.</summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }

    /// <summary>A paragraph: a style, spacing and alignment, and its text ranges and charts.</summary>
    public interface IWParagraph
    {
        WParagraphFormat ParagraphFormat { get; }

        /// <summary>Gives the paragraph the named style (e.g. "Normal", "Heading 1").</summary>
        void ApplyStyle(string styleName);

        IWTextRange AppendText(string text);

        /// <summary>Adds a chart of width by height points.</summary>
        WChart AppendChart(float width, float height);
    }

    /// <summary>A paragraph of a section or a table cell.</summary>
    public class WParagraph : IWParagraph
    {
        /// <summary>The text ranges (WTextRange) and charts (WChart), in order.</summary>
        internal readonly List<object> Items = new List<object>();

        internal string StyleName;

        public WParagraphFormat ParagraphFormat { get; } = new WParagraphFormat();

        public void ApplyStyle(string styleName) => StyleName = styleName;

        public IWTextRange AppendText(string text)
        {
            var range = new WTextRange { Text = text ?? "" };
            Items.Add(range);
            return range;
        }

        public WChart AppendChart(float width, float height)
        {
            var chart = new WChart();
            Items.Add(chart);
            return chart;
        }
    }

    /// <summary>Spacing (in points) and alignment of a paragraph.</summary>
    public class WParagraphFormat
    {
        public float BeforeSpacing { get; set; }
        public float AfterSpacing { get; set; }

        /// <summary>The line height in points; 12 is single spacing, 0 leaves the style's.</summary>
        public float LineSpacing { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }
    }

    /// <summary>A run of text with one character format.</summary>
    public interface IWTextRange
    {
        WCharacterFormat CharacterFormat { get; }
    }

    /// <summary>A run of text; tabs and line breaks in Text are kept.</summary>
    public class WTextRange : IWTextRange
    {
        internal string Text;

        public WCharacterFormat CharacterFormat { get; } = new WCharacterFormat();
    }

    /// <summary>Font, size (points), weight, slant and colour of a text range; unset ones follow the style.</summary>
    public class WCharacterFormat
    {
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Color TextColor { get; set; }
    }
}
