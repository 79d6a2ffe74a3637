// Stand-in for the MaterialDesignColors library, which NuGet does not serve here: only what this program uses.
using System.Windows.Media;

namespace MaterialDesignColors
{
    /// <summary>
    /// A theme colour and, optionally, the colour of text drawn on it. The theme switch builds
    /// one for each primary and secondary hue.
    /// </summary>
    public struct ColorPair
    {
        /// <summary>The colour itself.</summary>
        public Color Color { get; }

        /// <summary>The colour of text on Color; null when the pair was made without one.</summary>
        public Color? ForegroundColor { get; }

        public ColorPair(Color color)
        {
            Color = color;
            ForegroundColor = null;
        }

        public ColorPair(Color color, Color foregroundColor)
        {
            Color = color;
            ForegroundColor = foregroundColor;
        }
    }
}
