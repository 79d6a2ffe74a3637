// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>The colour zones the theme switch puts combo boxes in.</summary>
    public enum ColorZoneMode
    {
        Light,
        Dark,
    }

    /// <summary>
    /// Attached colour zone of a control; the theme switch sets it on each combo box.
    /// </summary>
    public static class ColorZoneAssist
    {
        public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached(
            "Mode", typeof(ColorZoneMode), typeof(ColorZoneAssist), new FrameworkPropertyMetadata(ColorZoneMode.Light, FrameworkPropertyMetadataOptions.Inherits));

        public static ColorZoneMode GetMode(DependencyObject element) => (ColorZoneMode)element.GetValue(ModeProperty);

        public static void SetMode(DependencyObject element, ColorZoneMode value) => element.SetValue(ModeProperty, value);
    }
}
