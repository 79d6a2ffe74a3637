// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using MaterialDesignColors;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>Light or dark surfaces and text.</summary>
    public enum BaseTheme
    {
        Light,
        Dark,
    }

    /// <summary>
    /// A whole theme: its base and its primary and secondary hues. Changing one does nothing on
    /// screen until it is handed to PaletteHelper.SetTheme.
    /// </summary>
    public interface ITheme
    {
        BaseTheme Base { get; }

        ColorPair PrimaryLight { get; set; }

        ColorPair PrimaryMid { get; set; }

        ColorPair PrimaryDark { get; set; }

        ColorPair SecondaryLight { get; set; }

        ColorPair SecondaryMid { get; set; }

        ColorPair SecondaryDark { get; set; }

        void SetBaseTheme(BaseTheme baseTheme);

        /// <summary>Sets the light, mid and dark primary hues to the one colour.</summary>
        void SetPrimaryColor(Color color);

        /// <summary>Sets the light, mid and dark secondary hues to the one colour.</summary>
        void SetSecondaryColor(Color color);
    }

    /// <summary>The theme PaletteHelper hands out; Theme.Light and Theme.Dark name the bases.</summary>
    public class Theme : ITheme
    {
        public static BaseTheme Light => BaseTheme.Light;

        public static BaseTheme Dark => BaseTheme.Dark;

        public BaseTheme Base { get; private set; }

        public ColorPair PrimaryLight { get; set; }

        public ColorPair PrimaryMid { get; set; }

        public ColorPair PrimaryDark { get; set; }

        public ColorPair SecondaryLight { get; set; }

        public ColorPair SecondaryMid { get; set; }

        public ColorPair SecondaryDark { get; set; }

        public void SetBaseTheme(BaseTheme baseTheme)
        {
            Base = baseTheme;
        }

        public void SetPrimaryColor(Color color)
        {
            PrimaryLight = new ColorPair(color);
            PrimaryMid = new ColorPair(color);
            PrimaryDark = new ColorPair(color);
        }

        public void SetSecondaryColor(Color color)
        {
            SecondaryLight = new ColorPair(color);
            SecondaryMid = new ColorPair(color);
            SecondaryDark = new ColorPair(color);
        }
    }
}
