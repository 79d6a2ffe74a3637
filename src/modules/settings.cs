using System;
using System.IO;

namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// The program's fixed settings: where it runs from, its version, the outside executables it
    /// calls and the colours of the light and dark themes. Nothing here is written at run time;
    /// the theme at start-up is read from spt-theme.conf by toolboxFunctions.setThemeFromSettingsFile.
    /// </summary>
    public class settings
    {
        /// <summary>
        /// The folder of the running executable, without a trailing separator, because callers
        /// append "\\assets\\..." to it.
        /// </summary>
        public static string AppBaseDirectory { get; } =
            AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

        /// <summary>
        /// Version numbers and the paths of the outside executables. The version parts are
        /// compared as numbers by the update check (major.minor.micro).
        /// </summary>
        public class programConstants
        {
            public string versionName { get; } = "SWAT+ Toolbox";
            public int majorVersion { get; } = 3;
            public int minorVersion { get; } = 0;
            public int microVersion { get; } = 0;

            /// <summary>
            /// A pre-release build shows the pre-release badge and, in the update check, stands
            /// in for the release before it.
            /// </summary>
            public bool isPreRelease { get; } = false;

            /// <summary>
            /// Release date shown on the about page; null when the build carries none.
            /// </summary>
            public string releaseDate { get; } = null;

            /// <summary>
            /// GDAL's ogr2ogr, shipped beside gdal_rasterize under assets\osgeo.
            /// </summary>
            public string executable_ogr2ogr { get; } = AppBaseDirectory + "\\assets\\osgeo\\ogr2ogr.exe";
        }

        public static programConstants currentConstants { get; } = new programConstants();

        /// <summary>
        /// The settings object the pages read their version text from.
        /// </summary>
        public static settings currentSettings { get; } = new settings();

        // The version as read through a settings object; the values come from currentConstants.
        public string versionName => currentConstants.versionName;
        public int majorVersion => currentConstants.majorVersion;
        public int minorVersion => currentConstants.minorVersion;
        public int microVersion => currentConstants.microVersion;
        public bool isPreRelease => currentConstants.isPreRelease;
        public string releaseDate => currentConstants.releaseDate;

        /// <summary>
        /// The full version number, for example "3.0.0".
        /// </summary>
        public string versionString => $"{majorVersion}.{minorVersion}.{microVersion}";

        #region Theme colours
        // Colours are "#rrggbb" strings for ColorConverter and BrushConverter. "BlackText" is the
        // main text colour of a theme (dark on light, light on dark); "PrimaryText" is text in the
        // theme's primary hue.

        // light theme
        public const string lightPrimaryHueLightBrush = "#90caf9";
        public const string lightPrimaryHueMidBrush = "#1e88e5";
        public const string lightPrimaryHueDarkBrush = "#1565c0";
        public const string lightSecondaryHueLightBrush = "#ffcc80";
        public const string lightSecondaryHueMidBrush = "#fb8c00";
        public const string lightBlackText = "#212121";
        public const string lightPrimaryText = "#1565c0";
        public const string lightAccentColour = "#e3f2fd";
        public const string lightFullBackground = "#fafafa";
        public const string lightWarmUpProgress = "#ffa726";

        // dark theme
        public const string darkPrimaryHueLightBrush = "#bbdefb";
        public const string darkPrimaryHueMidBrush = "#64b5f6";
        public const string darkPrimaryHueDarkBrush = "#1976d2";
        public const string darkSecondaryHueLightBrush = "#ffe0b2";
        public const string darkSecondaryHueMidBrush = "#ffb74d";
        public const string darkBlackText = "#e0e0e0";
        public const string darkPrimaryText = "#90caf9";
        public const string darkTopGridVariation = "#2c2c2c";
        public const string darkFullBackground = "#1e1e1e";
        #endregion Theme colours
    }
}
