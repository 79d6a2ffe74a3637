/*
 * Recolours parts of the main window for the light or dark theme: text blocks in a list box, combo
 * boxes in a stack panel, the dotty scatter charts, the window background and data grid column
 * headers. Colours arrive as strings that WPF converters parse, so each must be a valid colour
 * token such as "#FF202020". The combo-box and chart methods send their work from a pool thread
 * back onto the UI dispatcher and return before it runs. The other methods act at once on the
 * calling thread. themeElements is the only method here that writes to disk, saving the chosen
 * mode for the next start.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using System.Threading.Tasks;
using Syncfusion.UI.Xaml.Charts;
using SWATPlusToolbox.modules;


namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for navigationArea.xaml
    /// </summary>
    public partial class navigationArea : UserControl
    {
        /// <summary>
        /// Static, so one value is shared by every instance of the control.
        /// </summary>
        public static string activeTabName = "Home";

        public void setTextBlocksInListBoxForeground(ListBox listBox, string hexColor)
        {
            // One brush is parsed once and shared by all matched text blocks, so a bad colour
            // string fails before any block is changed.
            SolidColorBrush brush = (SolidColorBrush)new BrushConverter().ConvertFromString(hexColor);

            // Only text blocks already in the visual tree are found, so list items that have not
            // been generated yet keep their old colour.
            foreach (var textBlock in findVisualChildren<TextBlock>(listBox))
            {
                textBlock.Foreground = brush;
            }
        }

        // Helper method to find child controls in a ListBox
        private static System.Collections.Generic.IEnumerable<T> findVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            // A null root yields an empty sequence rather than throwing.
            if (depObj != null)
            {
                for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(depObj, i);
                    // The search is depth-first and lazy: a match is yielded and its own
                    // descendants are still searched, so nested text blocks are found too.
                    if (child is T)
                        yield return (T)child;

                    foreach (T childOfChild in findVisualChildren<T>(child))
                        yield return childOfChild;
                }
            }
        }


        public void setStackPannelCBChildrenForeground(StackPanel stackPanel)
        {
            // Task.Run lets the caller return at once; the dispatcher then brings the work back to
            // the UI thread, which is the only thread allowed to touch these controls.
            Task.Run(() =>
            {
                App.Current.Dispatcher.Invoke((Action)(() =>
                {
                    var mainWindow = (MainWindow)Application.Current.MainWindow;
                    // This needs the toggle to be checked or unchecked, because .Value on a null
                    // IsChecked throws.
                    bool lightModeSwitch = mainWindow.uiNavigationArea.uiToggleButton.IsChecked.Value;

                    string textColour = settings.lightBlackText;
                    // A checked toggle selects the dark text colour here and the dark colour zone
                    // below.
                    if (lightModeSwitch)
                    {
                        textColour = settings.darkBlackText;
                    }

                    // Only direct children are scanned, so combo boxes nested inside other panels
                    // are not recoloured.
                    foreach (var child in stackPanel.Children)
                    {
                        if (child is ComboBox comboBox)
                        {
                            // A new brush is built for each combo box from the same colour string.
                            comboBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(textColour));

                            if (lightModeSwitch) { ColorZoneAssist.SetMode(comboBox, ColorZoneMode.Dark); } // Dark ColourZone
                            else { ColorZoneAssist.SetMode(comboBox, ColorZoneMode.Light); } // Light Colour Zone
                        }
                    }
                }));
            });
        }

        public void updateDottyColoursLazy(string foregroundHex, string pointColours)
        {
            // This uses the same pool-thread-to-dispatcher pattern, so the charts change after
            // this method has returned.
            Task.Run(() =>
            {
                App.Current.Dispatcher.Invoke((Action)(() =>
                {
                    // we have the foreground hex from the methods return so we just need to update the colours
                    var mainWindow = (MainWindow)Application.Current.MainWindow;
                    // The chart panel is reached through the main window's named controls, so the
                    // calibration view must already be built.
                    StackPanel stackPanel = mainWindow.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyStackPannel;

                    {
                        // setting the foreground hex
                        foreach (var child in stackPanel.Children)
                        {
                            // Only SfChart controls that are direct children of the panel are
                            // changed.
                            if (child is SfChart sfChart)
                            {
                                // change foreground
                                sfChart.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(foregroundHex));

                                // here we change the colour of the points in the dotty our scatter series
                                foreach (var series in sfChart.Series)
                                {
                                    // Only scatter series get the point colour; any other series
                                    // type keeps its fill.
                                    if (series is ScatterSeries scatterSeries)
                                    {
                                        scatterSeries.Interior = new SolidColorBrush((Color)ColorConverter.ConvertFromString(pointColours));
                                    }
                                }

                                // here we change the foreground colour of the secondary and primary axis (numerical)
                                if (sfChart.PrimaryAxis is NumericalAxis primaryNumericalAxis)
                                {
                                    // Axes of any type other than numerical keep their current
                                    // foreground.
                                    primaryNumericalAxis.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(foregroundHex));
                                }

                                if (sfChart.SecondaryAxis is NumericalAxis secondaryNumericalAxis)
                                {
                                    secondaryNumericalAxis.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(foregroundHex));
                                }


                            }
                        }
                    }


                }));
            });
        }

        /// <summary>
        /// Recolours what the palette does not reach: the window background, dark when darkMode is
        /// true; and keeps the choice in spt-theme.conf, which setThemeFromSettingsFile reads at
        /// the next start.
        /// </summary>
        private void themeElements(bool darkMode)
        {
            var mainWindow = (MainWindow)Application.Current.MainWindow;
            mainWindow.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(darkMode ? settings.darkFullBackground : settings.lightFullBackground));
            // Replaces the file's contents with the single word "dark" or "light". The
            // SWATPlusToolbox folder must already exist, because WriteAllText does not create
            // folders.
            File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\spt-theme.conf", darkMode ? "dark" : "light");
        }

        private void updateHeaderColour(System.Windows.Controls.DataGridTextColumn column, string foregroundColor, System.Windows.TextAlignment alignment = System.Windows.TextAlignment.Center)
        {
            // FindResource throws if no default header style is registered under the header type.
            var defaultStyle = (Style)Application.Current.FindResource(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader));

            // Basing the new style on the default keeps the theme's other header setters and
            // overrides only the foreground and alignment.
            var newHeaderStyle = new Style(typeof(System.Windows.Controls.Primitives.DataGridColumnHeader), defaultStyle);
            newHeaderStyle.Setters.Add(new Setter(System.Windows.Controls.Control.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString(foregroundColor))));

            // TextAlignment is mapped to HorizontalAlignment: Center gives Center and Right gives
            // Right, while Left and Justify both fall through to Left.
            newHeaderStyle.Setters.Add(new Setter(System.Windows.Controls.Control.HorizontalContentAlignmentProperty,
                alignment == System.Windows.TextAlignment.Center ? System.Windows.HorizontalAlignment.Center :
                alignment == System.Windows.TextAlignment.Right ? System.Windows.HorizontalAlignment.Right :
                System.Windows.HorizontalAlignment.Left));

            // Each call builds a new style, which replaces any header style the column had before.
            column.HeaderStyle = newHeaderStyle;
        }

        private void updateTemplateColumnHeaderColour(System.Windows.Controls.DataGridTemplateColumn column, string foregroundColor, System.Windows.TextAlignment alignment)
        {
            var dataTemplate = new DataTemplate
            {
                VisualTree = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock))
            };
            // The header value is copied into the template when this runs, not bound, so a later
            // change to column.Header is not shown.
            dataTemplate.VisualTree.SetValue(System.Windows.Controls.TextBlock.TextProperty, column.Header);
            dataTemplate.VisualTree.SetValue(System.Windows.Controls.TextBlock.ForegroundProperty, new SolidColorBrush((Color)ColorConverter.ConvertFromString(foregroundColor)));
            // The text keeps the given alignment, even Justify, while the block's horizontal
            // placement below maps Justify to Left.
            dataTemplate.VisualTree.SetValue(System.Windows.Controls.TextBlock.TextAlignmentProperty, alignment);
            dataTemplate.VisualTree.SetValue(System.Windows.Controls.TextBlock.HorizontalAlignmentProperty,
                alignment == System.Windows.TextAlignment.Center ? System.Windows.HorizontalAlignment.Center :
                alignment == System.Windows.TextAlignment.Right ? System.Windows.HorizontalAlignment.Right :
                System.Windows.HorizontalAlignment.Left);

            column.HeaderTemplate = dataTemplate;
        }




    }
}
