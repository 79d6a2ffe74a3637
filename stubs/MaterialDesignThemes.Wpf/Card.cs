// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>A panel-like container for one piece of content (the map and events cards).</summary>
    public class Card : ContentControl
    {
    }
}
