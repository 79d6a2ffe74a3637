/*
 * Draws the sediment page of the model check. The constructor shows a plain picture with the
 * warnings column collapsed. drawSediments runs on the UI dispatcher and returns early while the
 * current scenario has no check results. Otherwise it reads the "Overall" land-use results and
 * sums the HRU areas. It then opens a labelled picture in the light or dark variant, writes the
 * numbers onto it with addTextToBitmap, fills the text blocks and the warnings list, and shows the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using static SWATPlusToolbox.modules.settings;
using Application = System.Windows.Application;
using Color = System.Windows.Media.Color;
using Image = System.Drawing.Image;
using System.Windows.Media;
using UserControl = System.Windows.Controls.UserControl;
using static SWATPlusToolbox.modules.toolboxFunctions;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.views.controls.check
{
    public partial class sediments : UserControl
    {
        public sediments()
        {
            InitializeComponent();
            var imageSource = AppBaseDirectory + "\\\\assets\\\\check\\\\sedimentsPlain.sbg";

            uiCheckSedimentsImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(
                new Uri(imageSource, UriKind.Absolute)
            );
            // A zero-star width hides the warnings column until drawSediments widens it to 2*.
            uiWarningsColumn.Width = new System.Windows.GridLength(0.0, System.Windows.GridUnitType.Star);
        }

        /// <summary>
        /// Image.FromFile throws when the file is missing or is not an image; the cast then
        /// requires a bitmap.
        /// </summary>
        public static System.Drawing.Bitmap openBitmap(string path)
        {
            return (System.Drawing.Bitmap)Image.FromFile(path);
        }

        /// <summary>
        /// Draws on the given bitmap in place and returns that same instance, so calls can be
        /// chained. "right" and "center" anchor the text's right edge or centre at the coordinates;
        /// any other alignment anchors its left edge.
        /// </summary>
        public static System.Drawing.Bitmap addTextToBitmap(System.Drawing.Bitmap bitmap, string text,
                                                            int xcoord, int ycoord,
                                                            string fontName = "Arial", int fontSize = 30,
                                                            string colourHEX = "#000000", string alignment = "left")
        {
            // The theme toggle is read through the dispatcher because this static method can run
            // off the UI thread. In dark mode the requested colour is replaced by white.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = ((MainWindow)Application.Current.MainWindow);
                if (mainWindow.uiNavigationArea.uiToggleButton.IsChecked == true)
                {
                    colourHEX = "#ffffff";
                }
            });

            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                var stringFormat = new System.Drawing.StringFormat();
                stringFormat.Alignment = System.Drawing.StringAlignment.Near;
                switch (alignment)
                {
                    case "right":
                        stringFormat.Alignment = System.Drawing.StringAlignment.Far;
                        break;

                    case "center":
                        stringFormat.Alignment = System.Drawing.StringAlignment.Center;
                        break;
                }

                // colourHEX is an HTML colour string such as "#002060".
                var colour = System.Drawing.ColorTranslator.FromHtml(colourHEX);
                graphics.DrawString(text, new System.Drawing.Font(fontName, fontSize), (System.Drawing.Brush)new System.Drawing.SolidBrush(colour), new System.Drawing.PointF(xcoord, ycoord), stringFormat);
            }
            return bitmap;
        }

        public void drawSediments(string selectionCategory = "Overall", string selectionSubcategory = "Average")
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var checkMainWindow = ((MainWindow)Application.Current.MainWindow);
                // a scenario without results keeps the plain picture
                if (toolboxFunctions.currentModelCheckResults(checkMainWindow) == null) return;
                // The indexer throws KeyNotFoundException if the results have no "Overall" entry.
                var landuse = checkMainWindow.current_project.scenario[checkMainWindow.current_project.current_scenario].check.landuse["Overall"];

                // The basin area is the sum of all HRU areas. For example, HRUs of 10 and 15 give
                // 25, and with sed_out - sed_in of 0.2 the picture label shows 5.000 tons.
                double basinArea = 0.0;
                foreach (KeyValuePair<int, hru> pair in checkMainWindow.hruDataLookup)
                {
                    basinArea += pair.Value.area;
                }

                bool isDark = false;
                if (checkMainWindow.uiNavigationArea.uiToggleButton.IsChecked.Value == true)
                {
                    isDark = true;
                }
                // The label bitmap matches the theme, and addTextToBitmap switches the text to
                // white to match it.
                var m_sedimentBitmap = openBitmap(AppBaseDirectory + $"\\\\assets\\\\check\\\\sedimentsLabels{(isDark == true ? "Dark" : "")}.sbg");
                // Each value is written at a fixed pixel position that lines up with the labels in
                // the picture, to three decimals.
                m_sedimentBitmap = addTextToBitmap(m_sedimentBitmap, $"{landuse.surq_gen:F3} mm/yr", 1087, 591, "Arial", 21, "#002060", "left");
                m_sedimentBitmap = addTextToBitmap(m_sedimentBitmap, $"{basinArea * (landuse.sed_out - landuse.sed_in):F3} tons", 1169, 762, "Arial", 21, "#002060", "left");
                m_sedimentBitmap = addTextToBitmap(m_sedimentBitmap, $"{landuse.sedyld:F3} t/ha", 1951, 660, "Arial", 21, "#002060", "left");
                m_sedimentBitmap = addTextToBitmap(m_sedimentBitmap, $"{landuse.maxUplandSedYield:F3} t/ha", 1951, 623, "Arial", 21, "#002060", "left");
                uiUplandSedimentYield.Text = $"{landuse.sedyld:F3} t/ha";
                uiInstreamSedimentChange.Text = $"{landuse.sed_out - landuse.sed_in:F3} t/ha";
                uiChannelErosion.Text = $"{Math.Round(landuse.chaErosion, 3):F3}%";
                uiChannelDeposition.Text = $"{landuse.chaDeposition:F3}%";
                uiListBoxWarningText.Items.Clear();
                // Indexing warnings with "sed" throws if that key is absent.
                foreach (string warningText in landuse.warnings["sed"])
                {
                    uiListBoxWarningText.Items.Add(warningText);
                }
                // Hidden keeps the header's space in the layout, unlike Collapsed.
                if (uiListBoxWarningText.Items.Count == 0)
                {
                    uiMessagesHeader.Visibility = Visibility.Hidden;
                }
                else
                {
                    uiMessagesHeader.Visibility = Visibility.Visible;
                }
                uiWarningsColumn.Width = new System.Windows.GridLength(2.0, System.Windows.GridUnitType.Star);
                // The finished bitmap replaces the plain picture set in the constructor.
                uiCheckSedimentsImage.ImageSource = BitmapToImageSource(m_sedimentBitmap);
            });
        }
    }
}
