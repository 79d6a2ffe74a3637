// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using MaterialDesignColors;
using System.Windows;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Reads the application's current theme and applies a changed one. The theme lives in the
    /// application's brush resources (PrimaryHueMidBrush, PrimaryHueMidForegroundBrush, ...,
    /// MaterialDesignPaper, MaterialDesignBody), which Themes/MaterialDesignTheme.Defaults.xaml
    /// defines and its styles use as DynamicResource, so SetTheme restyles what is on screen.
    /// </summary>
    public class PaletteHelper
    {
        /// <summary>The base last applied; the defaults dictionary starts light.</summary>
        private static BaseTheme currentBase = BaseTheme.Light;

        /// <summary>
        /// A new Theme holding the current base and hues; changing it leaves the application as it
        /// is.
        /// </summary>
        public ITheme GetTheme()
        {
            var theme = new Theme();
            theme.SetBaseTheme(currentBase);
            theme.PrimaryLight = readPair("PrimaryHueLight");
            theme.PrimaryMid = readPair("PrimaryHueMid");
            theme.PrimaryDark = readPair("PrimaryHueDark");
            theme.SecondaryLight = readPair("SecondaryHueLight");
            theme.SecondaryMid = readPair("SecondaryHueMid");
            theme.SecondaryDark = readPair("SecondaryHueDark");
            return theme;
        }

        /// <summary>
        /// Writes the theme into the application's resources: one brush per hue, its foreground
        /// brush where the pair has a foreground colour, and paper and body brushes for the base.
        /// </summary>
        public void SetTheme(ITheme theme)
        {
            currentBase = theme.Base;
            writePair("PrimaryHueLight", theme.PrimaryLight);
            writePair("PrimaryHueMid", theme.PrimaryMid);
            writePair("PrimaryHueDark", theme.PrimaryDark);
            writePair("SecondaryHueLight", theme.SecondaryLight);
            writePair("SecondaryHueMid", theme.SecondaryMid);
            writePair("SecondaryHueDark", theme.SecondaryDark);

            bool dark = theme.Base == BaseTheme.Dark;
            Application.Current.Resources["MaterialDesignPaper"] = new SolidColorBrush(dark ? Color.FromRgb(0x30, 0x30, 0x30) : Colors.White);
            Application.Current.Resources["MaterialDesignBody"] = new SolidColorBrush(dark ? Colors.White : Color.FromArgb(0xDD, 0, 0, 0));
        }

        private static ColorPair readPair(string hue)
        {
            Color color = readColor(hue + "Brush") ?? Colors.Transparent;
            Color? foreground = readColor(hue + "ForegroundBrush");
            return foreground.HasValue ? new ColorPair(color, foreground.Value) : new ColorPair(color);
        }

        private static Color? readColor(string key)
        {
            return Application.Current?.TryFindResource(key) is SolidColorBrush brush ? brush.Color : null;
        }

        private static void writePair(string hue, ColorPair pair)
        {
            Application.Current.Resources[hue + "Brush"] = new SolidColorBrush(pair.Color);
            if (pair.ForegroundColor.HasValue)
            {
                Application.Current.Resources[hue + "ForegroundBrush"] = new SolidColorBrush(pair.ForegroundColor.Value);
            }
        }
    }
}
