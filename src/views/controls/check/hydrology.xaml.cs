/*
 * Shows a hydrological cycle picture for the current scenario's model-check results, with water
 * balance values drawn onto a labelled bitmap. drawHydrologicalCycle picks a landuseData record:
 * the stored "Overall" entry, or an area-weighted average that calculateWeightedAverage builds
 * from the land uses matching a chosen category and subcategory. It stamps that record's values
 * onto the image with addTextToBitmap, fills the ratio text blocks and the warnings list, and then
 * swaps the displayed image. The show/hide handlers and both combo box handlers all end in
 * drawHydrologicalCycle, mostly through actuateLandUseDrawing, which reads the two combo boxes.
 * Code that touches MainWindow or the controls runs through the application dispatcher.
 */
using ICSharpCode.SharpZipLib.Core;
using Syncfusion.UI.Xaml.Charts;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Bitmap = System.Drawing.Bitmap;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Windows.FontStyle;
using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;

namespace SWATPlusToolbox.views.controls.check
{
    /// <summary>
    /// Interaction logic for hydrology.xaml
    /// </summary>
    public partial class hydrology : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Constructor of the hydrology animation
        /// </summary>
        public hydrology()
        {
            // InitializeComponent must run first, because the named elements used below only exist
            // after it.
            InitializeComponent();
            // Until a draw happens, the control shows the plain picture, which has no stamped
            // values.
            string bitmapURI = $@"{settings.AppBaseDirectory}\\assets\\check\\hydrologyPlain.sbg";
            uiCheckHydrologyImage.ImageSource = new BitmapImage(new Uri(bitmapURI, UriKind.Absolute));
            // The warnings column starts at zero width, and drawHydrologicalCycle widens it to two
            // star units once there is something to show.
            uiWarningsColumn.Width = new GridLength(0, GridUnitType.Star);
            // The land use drill-down stays disabled until showLandUseControls enables it.
            uiLanduseStackPannel.IsEnabled = false;
        }

        /// <summary>
        /// Stamps a string onto a given bitmap
        /// </summary>
        /// <param name="bitmap">Bitmap to be stamped</param>
        /// <param name="text">String to stamp</param>
        /// <param name="xcoord">x coordinate of the string</param>
        /// <param name="ycoord">y coordinate of the string</param>
        /// <param name="fontName">font name for the string</param>
        /// <param name="fontSize">font size for the string</param>
        /// <param name="colourHEX">fill color for the string</param>
        /// <param name="alignment">alignment of the string (left, right, center)</param>
        /// <returns></returns>
        public static Bitmap addTextToBitmap(Bitmap bitmap, string text, int xcoord, int ycoord, string fontName = "Arial", int fontSize = 30, string colourHEX = "#000000", string alignment = "left")
        {

            // The dark-theme toggle is read on the UI thread. Invoke is synchronous, so the
            // captured colourHEX is already updated before drawing starts below.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                // An indeterminate (null) toggle state counts as light theme.
                bool uiDarkSwitchState = mainWindow.uiNavigationArea.uiToggleButton.IsChecked.GetValueOrDefault();

                // In dark mode, any colour the caller passed is replaced by white, so every
                // stamped value turns white whatever was requested.
                if (uiDarkSwitchState == true)
                {
                    colourHEX = "#ffffff";
                }
            }));

            //assign font family and size via Drawing.Font() method
            var myFont = new System.Drawing.Font(fontName, fontSize);

            // Graphics.FromImage draws straight into the passed bitmap, so the bitmap returned at
            // the end is the same object, now changed.
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                // When text is drawn at a point, Near starts the text at x, Far ends it at x, and
                // Center centres it on x.
                System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();

                //Determine alignment
                stringFormat.Alignment = System.Drawing.StringAlignment.Near; // Default to left
                // The match is case-sensitive, so "Right" or any other value falls through to left
                // alignment.
                switch (alignment)
                {
                    case "right":
                        stringFormat.Alignment = System.Drawing.StringAlignment.Far;
                        break;
                    case "center":
                        stringFormat.Alignment = System.Drawing.StringAlignment.Center;
                        break;
                    default:
                        // Already set to left
                        break;
                }

                // FromHtml parses a "#rrggbb" string such as "#000000". A string it cannot parse
                // makes it throw before anything is drawn.
                System.Drawing.Color fillColour = System.Drawing.ColorTranslator.FromHtml(colourHEX);
                // The font size is in points, the default unit of System.Drawing.Font(string,
                // float).
                graphics.DrawString(text, myFont, new SolidBrush(fillColour), new PointF(xcoord, ycoord), stringFormat);

            }
            return bitmap;
        }


        /// <summary>
        /// Calculate the weighted average across the overall basin.
        /// </summary>
        /// <param name="data">A single List of landuseData items that should only have 1 distinct 'code' (i.e. detailed land use)</param>
        /// <returns>A weighted average landuseData</returns>
        public static landuseData calculateWeightedAverage(List<landuseData> data)
        {
            // Every flux and ratio field starts at zero because the loop below only adds weighted
            // parts onto it.
            landuseData average = new landuseData();

            //"initialize the fields to 0"
            average.precip = 0;
            average.snofall = 0;
            average.surq_gen = 0;
            average.latq = 0;
            average.wateryld = 0;
            average.perc = 0;
            average.sw_init = 0;
            average.sw_final = 0;
            average.et = 0;
            average.eplant = 0;
            average.esoil = 0;
            average.cn = 0;
            average.pet = 0;
            average.qtile = 0;
            average.irr = 0;
            average.surq_cha = 0;
            average.surq_res = 0;
            average.latq_cha = 0;
            average.latq_res = 0;
            average.aqu_flo = 0;
            average.aqu_dep_wt = 0;
            average.aqu_stor = 0;
            average.aqu_rchrg = 0;
            average.aqu_seep = 0;
            average.aqu_revap = 0;
            average.aqu_flo_cha = 0;
            average.aqu_flo_res = 0;
            average.aqu_flo_ls = 0;
            average.lai = 0;
            average.bioms = 0;
            average.yield = 0;
            average.residue = 0;
            average.pplnt = 0;
            average.nplt = 0;
            average.strsw = 0;
            average.strsa = 0;
            average.strstmp = 0;
            average.strsn = 0;
            average.strsp = 0;
            average.percn = 0;
            average.grzn = 0;
            average.grzp = 0;
            average.lab_min_p = 0;
            average.act_sta_p = 0;
            average.fertn = 0;
            average.fertp = 0;
            average.fixn = 0;
            average.denit = 0;
            average.act_nit_n = 0;
            average.act_sta_n = 0;
            average.org_lab_p = 0;
            average.rsd_nitorg_n = 0;
            average.rsd_laborg_p = 0;
            average.no3atmo = 0;
            average.nh4atmo = 0;
            average.nuptake = 0;
            average.puptake = 0;
            average.lat3no3 = 0;
            average.surqno3 = 0;
            average.surqsolp = 0;
            average.initialNO3 = 0;
            average.finalNO3 = 0;
            average.initialOrgN = 0;
            average.finalOrgN = 0;
            average.volatilization = 0;
            average.nitrification = 0;
            average.mineralization = 0;
            average.sedorgn = 0;
            average.sedorgp = 0;

            // The ratio fields are area-weighted in the loop just like the fluxes, before the
            // ratio step runs on the finished record.
            average.baseflowToTotal = 0;
            average.surfaceflowToTotal = 0;
            average.totalFlowToPrecip = 0;
            average.etToPrecip = 0;
            average.percoToPrecip = 0;
            average.seepToPrecip = 0;

            // Area is never added to in the loop, so the returned record keeps an area of zero.
            average.area = 0;

            // The result always has both "wb" and "nb" keys, so drawHydrologicalCycle can read
            // "wb" without checking for it.
            average.warnings = new Dictionary<string, ObservableCollection<string>>();
            if (!average.warnings.ContainsKey("wb")) { average.warnings["wb"] = new ObservableCollection<string>(); }
            if (!average.warnings.ContainsKey("nb")) { average.warnings["nb"] = new ObservableCollection<string>(); }

            // Dispatcher.Invoke returns the main window from the UI thread. Its bgCatLandUseLookup
            // is used to prefix warnings with the land use's category and subcategory.
            MainWindow mainWindow = System.Windows.Application.Current.Dispatcher.Invoke(() => (MainWindow)System.Windows.Application.Current.MainWindow);


            // The total area is summed before any weights exist, because each weight is a share of
            // this total.
            double totalarea = 0;
            foreach (landuseData d in data)
            {
                totalarea += d.area;
            }
            // An empty list, or entries whose areas sum to zero, return null before any division,
            // so callers must check for null.
            if (totalarea == 0)
            {
                return null;

            }
            //weight average
            foreach (landuseData d in data)
            {
                // The weights sum to one. For example, areas of 30 and 70 give weights 0.3 and
                // 0.7, and precip values of 800 and 600 then average to 240 + 420 = 660.
                double weight = d.area / totalarea;

                average.precip += d.precip * weight;
                average.snofall += d.snofall * weight;
                average.surq_gen += d.surq_gen * weight;
                average.latq += d.latq * weight;
                average.wateryld += d.wateryld * weight;
                average.perc += d.perc * weight;
                average.sw_init += d.sw_init * weight;
                average.sw_final += d.sw_final * weight;
                average.et += d.et * weight;
                average.eplant += d.eplant * weight;
                average.esoil += d.esoil * weight;
                average.cn += d.cn * weight;
                average.pet += d.pet * weight;
                average.qtile += d.qtile * weight;
                average.irr += d.irr * weight;
                average.surq_cha += d.surq_cha * weight;
                average.surq_res += d.surq_res * weight;
                average.latq_cha += d.latq_cha * weight;
                average.latq_res += d.latq_res * weight;
                average.aqu_flo += d.aqu_flo * weight;
                average.aqu_dep_wt += d.aqu_dep_wt * weight;
                average.aqu_stor += d.aqu_stor * weight;
                average.aqu_rchrg += d.aqu_rchrg * weight;
                average.aqu_seep += d.aqu_seep * weight;
                average.aqu_revap += d.aqu_revap * weight;
                average.aqu_flo_cha += d.aqu_flo_cha * weight;
                average.aqu_flo_res += d.aqu_flo_res * weight;
                average.aqu_flo_ls += d.aqu_flo_ls * weight;
                average.lai += d.lai * weight;
                average.bioms += d.bioms * weight;
                average.yield += d.yield * weight;
                average.residue += d.residue * weight;
                average.pplnt += d.pplnt * weight;
                average.nplt += d.nplt * weight;
                average.strsw += d.strsw * weight;
                average.strsa += d.strsa * weight;
                average.strstmp += d.strstmp * weight;
                average.strsn += d.strsn * weight;
                average.strsp += d.strsp * weight;
                average.percn += d.percn * weight;
                average.grzn += d.grzn * weight;
                average.grzp += d.grzp * weight;
                average.lab_min_p += d.lab_min_p * weight;
                average.act_sta_p += d.act_sta_p * weight;
                average.fertn += d.fertn * weight;
                average.fertp += d.fertp * weight;
                average.fixn += d.fixn * weight;
                average.denit += d.denit * weight;
                average.act_nit_n += d.act_nit_n * weight;
                average.act_sta_n += d.act_sta_n * weight;
                average.org_lab_p += d.org_lab_p * weight;
                average.rsd_nitorg_n += d.rsd_nitorg_n * weight;
                average.rsd_laborg_p += d.rsd_laborg_p * weight;
                average.no3atmo += d.no3atmo * weight;
                average.nh4atmo += d.nh4atmo * weight;
                average.nuptake += d.nuptake * weight;
                average.puptake += d.puptake * weight;
                average.lat3no3 += d.lat3no3 * weight;
                average.surqno3 += d.surqno3 * weight;
                average.surqsolp += d.surqsolp * weight;
                average.initialNO3 += d.initialNO3 * weight;
                average.finalNO3 += d.finalNO3 * weight;
                average.initialOrgN += d.initialOrgN * weight;
                average.finalOrgN += d.finalOrgN * weight;
                average.volatilization += d.volatilization * weight;
                average.nitrification += d.nitrification * weight;
                average.mineralization += d.mineralization * weight;
                average.sedorgn += d.sedorgn * weight;
                average.sedorgp += d.sedorgp * weight;
                average.baseflowToTotal += d.baseflowToTotal * weight;
                average.surfaceflowToTotal += d.surfaceflowToTotal * weight;
                average.totalFlowToPrecip += d.totalFlowToPrecip * weight;
                average.etToPrecip += d.etToPrecip * weight;
                average.percoToPrecip += d.percoToPrecip * weight;
                average.seepToPrecip += d.seepToPrecip * weight;


                // Append warnings from each landuse to the overall set, adding the landuse first to clarify
                if (data.Count > 1)
                {
                    // With more than one land use, each warning is prefixed with its category,
                    // then " - " and the subcategory unless the subcategory is "-", then " : ".
                    // For example, "Forest : text" or "Forest - Evergreen : text". Each entry must
                    // carry both the "wb" and "nb" warning keys.
                    foreach (string s in d.warnings["wb"])
                    {
                        string subcategory = mainWindow.bgCatLandUseLookup[d.code].subcategory == "-" ? "" : " - " + mainWindow.bgCatLandUseLookup[d.code].subcategory;
                        average.warnings["wb"].Add(mainWindow.bgCatLandUseLookup[d.code].category + subcategory + " : " + s);
                    }
                    foreach (string s in d.warnings["nb"])
                    {
                        string subcategory = mainWindow.bgCatLandUseLookup[d.code].subcategory == "-" ? "" : " - " + mainWindow.bgCatLandUseLookup[d.code].subcategory;
                        average.warnings["nb"].Add(mainWindow.bgCatLandUseLookup[d.code].category + subcategory + " : " + s);
                    }
                }
                else // do not append the landuse first when there is only 1 landuse
                {
                    // With one land use the warnings are copied unchanged, since the source is
                    // clear from the selection.
                    foreach (string s in d.warnings["wb"])
                    {
                        average.warnings["wb"].Add(s);
                    }
                    foreach (string s in d.warnings["nb"])
                    {
                        average.warnings["nb"].Add(s);
                    }
                }
            }

            // "re-compute ratios"
            toolboxFunctions.setWaterBalanceRatios(average);

            // The ratios are recomputed from the averaged fluxes before the record is returned.
            return average;
        }


        /// <summary>
        /// A very big function that handles overlaying a hydrology cycle image with data from a given land use average or sub category average
        /// </summary>
        /// <param name="selectionCategory">A string matching a land use category or keyword Overall.</param>
        /// <param name="selectionSubcategory">A string matching a land use subcategory or keyword Average (only if Overall is the category).</param>
        public void drawHydrologicalCycle(string selectionCategory = "Overall", string selectionSubcategory = "Average")
        {
            // The whole draw runs on the UI thread because it reads MainWindow state and writes to
            // controls. Invoke waits until the draw finishes.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                // a scenario without results keeps the plain picture, whatever switch or picker asks
                if (toolboxFunctions.currentModelCheckResults(mainWindow) == null) return;

                // This placeholder is replaced in both branches below.
                landuseData currAverage = new landuseData();

                if (selectionCategory == "Overall")
                {
                    // Overall uses the precomputed "Overall" record of the current scenario's
                    // check results, not a fresh average.
                    currAverage = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse["Overall"];
                }
                else
                {
                    List<landuseData> currData = new List<landuseData>();
                    ObservableCollection<string> uniqueLanduses = new ObservableCollection<string>();
                    // This collects distinct land use codes from the HRUs in first-seen order, so
                    // only land uses that actually occur in HRUs are considered.
                    foreach (int i in mainWindow.hruDataLookup.Keys)
                    {
                        if (!uniqueLanduses.Contains(mainWindow.hruDataLookup[i].landuse))
                        {
                            uniqueLanduses.Add(mainWindow.hruDataLookup[i].landuse);
                        }
                    }
                    foreach (string landuse in uniqueLanduses)
                    {
                        // Land uses with no entry in the check results are skipped, so they never
                        // enter the average.
                        if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse.ContainsKey(landuse))
                        {
                            if (selectionCategory == mainWindow.bgCatLandUseLookup[landuse].category)
                            {
                                // "Average" pools every land use of the category. Any other value
                                // keeps only the land uses whose subcategory matches it exactly.
                                // For example, a category with subcategories A and B pools both
                                // for "Average" but only A's land uses for "A".
                                if (selectionSubcategory == "Average")
                                {
                                    currData.Add(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse[landuse]);
                                }
                                else if (selectionSubcategory == mainWindow.bgCatLandUseLookup[landuse].subcategory)
                                {
                                    currData.Add(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse[landuse]);
                                }
                            }
                        }
                    }
                    // Each matching land use code contributes one record. When more than one
                    // contributes, their warnings arrive prefixed with their category.
                    currAverage = calculateWeightedAverage(currData);
                    // A selection with no land use area gives no average, so nothing is drawn.
                    if (currAverage == null) { return; }
                }

                // check dark theme toggle
                bool darkFlag = false;
                bool? uiDarkSwitchState = mainWindow.uiNavigationArea.uiToggleButton.IsChecked;
                if (uiDarkSwitchState.Value) { darkFlag = true; }
                // The dark theme loads the labelled image whose name carries the "Dark" suffix, so
                // the labels suit the theme.
                System.Drawing.Bitmap bitmap = toolboxFunctions.openBitmap($@"{settings.AppBaseDirectory}\\assets\\check\\hydrologyLabels{(darkFlag ? "Dark" : "")}.sbg");

                // stamp the values onto the labelled bitmap
                bitmap = addTextToBitmap(bitmap, $"{currAverage.precip:F3}", 1415, 235, "Arial", 17, "#000000", "right");
                // The coordinates are pixel positions on the labelled image. F3 formats a value
                // with three decimals in the current culture, so 812.4567 becomes "812.457".
                bitmap = addTextToBitmap(bitmap, $"{currAverage.et:F3}", 1829, 329, "Arial", 17, "#000000", "right");
                // ET is right-aligned to end at x 1829 and PET is left-aligned to start at x 1875,
                // so the two numbers sit on either side of the same gap.
                bitmap = addTextToBitmap(bitmap, $"{currAverage.pet:F3}", 1875, 329, "Arial", 17, "#000000", "left");
                bitmap = addTextToBitmap(bitmap, $"{currAverage.surq_gen:F3}", 1827, 588, "Arial", 17, "#000000", "right");
                bitmap = addTextToBitmap(bitmap, $"{currAverage.latq:F3}", 1507, 628, "Arial", 17, "#000000", "right");
                bitmap = addTextToBitmap(bitmap, $"{currAverage.irr:F3}", 1208, 466, "Arial", 17, "#000000", "right");
                // This is the only value requested in white. In dark mode, addTextToBitmap turns
                // every value white anyway.
                bitmap = addTextToBitmap(bitmap, $"{currAverage.aqu_revap:F3}", 1246, 699, "Arial", 17, "#ffffff", "right");
                bitmap = addTextToBitmap(bitmap, $"{currAverage.perc:F3}", 1375, 748, "Arial", 17, "#000000", "left");
                bitmap = addTextToBitmap(bitmap, $"{currAverage.aqu_flo_cha:F3}", 2053, 789, "Arial", 17, "#000000", "right");
                bitmap = addTextToBitmap(bitmap, $"{currAverage.aqu_seep:F3}", 1615, 873, "Arial", 17, "#000000", "left");
                // The CN label spans two lines, the label and then the value. The word "Average"
                // appears only for the Overall selection.
                bitmap = addTextToBitmap(bitmap, $"{(selectionCategory == "Overall"?"Average ":"")}CN{Environment.NewLine}{currAverage.cn:F3}", 2127, 538, "Arial", 17, "#000000", "right");

                // fill textBlocks for chips
                uiEtToPrecip.Text = $"{currAverage.etToPrecip:F3}";
                // The six chips show the record's ratio fields, not values derived here.
                uiDeepRechargeToPrecip.Text = $"{currAverage.seepToPrecip:F3}";
                uiFlowToPrecip.Text = $"{currAverage.totalFlowToPrecip:F3}";
                uiBaseflowToTotalFlow.Text = $"{currAverage.baseflowToTotal:F3}";
                uiSurfaceToTotal.Text = $"{currAverage.surfaceflowToTotal:F3}";
                uiPercolationToPrecip.Text = $"{currAverage.percoToPrecip:F3}";

                // fill warnings
                uiListBoxWarningText.Items.Clear();
                // Only "wb" warnings are listed in this control. The "nb" list gathered by the
                // average is not shown here.
                foreach (string s in currAverage.warnings["wb"])
                {
                    uiListBoxWarningText.Items.Add(s);
                }
                // Hidden rather than Collapsed keeps the header's layout space when there are no
                // warnings.
                if (uiListBoxWarningText.Items.Count == 0)
                {
                    uiMessagesHeader.Visibility = Visibility.Hidden;
                }
                else
                {
                    uiMessagesHeader.Visibility = Visibility.Visible;
                }

                // add theme to listbox
                string transparency = settings.lightPrimaryText;
                // The warning text colour follows the same dark flag that picked the image.
                if (darkFlag)
                {
                    transparency = settings.darkPrimaryText;
                }
                mainWindow.uiNavigationArea.setTextBlocksInListBoxForeground(uiListBoxWarningText, transparency);

                // this makes sure the column with warnings is visible to user
                uiWarningsColumn.Width = new GridLength(2, GridUnitType.Star);
                // The image is swapped last, so it changes only after the chips and warnings are
                // filled.
                uiCheckHydrologyImage.ImageSource = toolboxFunctions.BitmapToImageSource(bitmap);
            }));

        }

        private void showLandUseControls(object sender, RoutedEventArgs e)
        {
            // Enabling the drill-down immediately redraws for whatever the combo boxes already
            // hold.
            uiLanduseStackPannel.IsEnabled = true;
            actuateLandUseDrawing();
        }

        /// <summary>
        /// Click event handler for hiding the land use drill down controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hideLandUseControls(object sender, RoutedEventArgs e)
        {
            uiLanduseStackPannel.IsEnabled = false;
            // Hiding returns to the Overall picture. The combo boxes keep their selections for the
            // next time they are shown.
            drawHydrologicalCycle();
        }

        /// <summary>
        /// SELECTION CHANGED EVENT HANDLER for the land use category combo box.
        /// Fills the sub-category combo box and redraws the hydrological cycle.
        /// </summary>
        private void displayLandUseData(object sender, EventArgs e)
        {
            // This runs on the UI thread because it clears and fills combo box items and reads
            // MainWindow.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                // The subcategory list is rebuilt from scratch for each category change.
                uiLandUseSubSelection.Items.Clear();

                string selectedLanduse = "";



                // With no category selected, the Overall picture is drawn and the subcategory box
                // is emptied of selection and disabled.
                if (mainWindow.uiModelCheck.uiHydrology.uiLandUseSelection.SelectedItem != null)
                {
                    selectedLanduse = mainWindow.uiModelCheck.uiHydrology.uiLandUseSelection.SelectedItem.ToString();
                }
                else
                {
                    mainWindow.uiModelCheck.uiHydrology.drawHydrologicalCycle();
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                    return;
                }

                // Choosing "Overall" behaves the same as no selection: there is nothing to drill
                // into.
                if (selectedLanduse == "Overall")
                {
                    mainWindow.uiModelCheck.uiHydrology.drawHydrologicalCycle();
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                    return;

                }

                ObservableCollection<string> uniqueLanduses = new ObservableCollection<string>();
                ObservableCollection<string> uniqueSubcategoriesInLanduse = new ObservableCollection<string>();
                // Only land uses present in the HRUs supply subcategories, using the same
                // first-seen scan as drawHydrologicalCycle.
                foreach (int i in mainWindow.hruDataLookup.Keys)
                {
                    if (!uniqueLanduses.Contains(mainWindow.hruDataLookup[i].landuse))
                    {
                        uniqueLanduses.Add(mainWindow.hruDataLookup[i].landuse);
                    }
                }
                foreach (string landuse in uniqueLanduses)
                {
                    // Subcategories of the chosen category are gathered without duplicates, and
                    // the "-" placeholder is left out.
                    if (selectedLanduse == mainWindow.bgCatLandUseLookup[landuse].category)
                    {
                        if (!uniqueSubcategoriesInLanduse.Contains(mainWindow.bgCatLandUseLookup[landuse].subcategory))
                        {
                            if (mainWindow.bgCatLandUseLookup[landuse].subcategory != "-")
                            {
                                uniqueSubcategoriesInLanduse.Add(mainWindow.bgCatLandUseLookup[landuse].subcategory);
                            }
                        }
                    }
                }
                // "Average" is offered only when there are at least two real subcategories. With
                // exactly one, the list holds just that subcategory and index 0 selects it.
                if (uniqueSubcategoriesInLanduse.Count > 1) { uiLandUseSubSelection.Items.Add("Average"); }
                // With no real subcategories, the box has no items or selection, so
                // actuateLandUseDrawing falls back to "Average" and pools every land use of the
                // category.
                if (uniqueSubcategoriesInLanduse.Count == 0)
                {
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                }
                else
                {
                    foreach (string subcategory in uniqueSubcategoriesInLanduse)
                    {
                        uiLandUseSubSelection.Items.Add(subcategory);
                    }
                    // Index 0 is "Average" when it was added, and otherwise the single
                    // subcategory.
                    uiLandUseSubSelection.SelectedIndex = 0;
                    uiLandUseSubSelection.IsEnabled = true;
                }

                // The draw reads the combo box states set just above.
                actuateLandUseDrawing();
            }));
        }

        /// <summary>
        /// SELECTION CHANGED EVENT HANDLER for the landUseSub combo box.
        /// Redraws the hydrological cycle for the selected category and sub-category.
        /// </summary>
        private void drawLanduseSub(object sender, EventArgs e)
        {
            // A subcategory change redraws with the current category and the newly chosen
            // subcategory.
            actuateLandUseDrawing();
        }

        /// <summary>
        /// A wrapper around the call to draw hydrology.
        /// </summary>
        public void actuateLandUseDrawing()
        {
            // With no category selected, an empty string is passed. That matches no "Overall"
            // check, so the draw goes through the category branch with that name.
            string selectedLanduse = "";
            if (uiLandUseSelection.SelectedItem != null)
            {
                selectedLanduse = uiLandUseSelection.SelectedItem.ToString();
            }
            // A missing subcategory selection means "Average", which pools the whole category.
            string selectedSubLanduse = "Average";
            if (uiLandUseSubSelection.SelectedItem != null)
            {
                selectedSubLanduse = uiLandUseSubSelection.SelectedItem.ToString();
            }
            // A category of "Overall" uses the stored overall record, and the subcategory is then
            // ignored.
            drawHydrologicalCycle(selectedLanduse, selectedSubLanduse);
        }
    }
}
