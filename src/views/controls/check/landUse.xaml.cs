/*
 * Builds the land-use page of the model check: it draws plant results for a chosen land-use
 * category onto a diagram bitmap, fills the stress boxes and warning list, lists HRU numbers in a
 * grid, and shows management events for a clicked HRU. Category and subcategory pickers drive
 * actuateLandUseDrawing, which calls drawPlants. drawPlants either takes the precomputed "Overall"
 * result or merges the matching land uses with calculateWeightedAverage, then calls pullHRUs to
 * refill the HRU grid. The grid rows live in the static HruDataList, which every instance shares.
 * Clicking an HRU cell reads that HRU's rows from mgt_out.txt and lists them as dated steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using SWATPlusToolbox.modules;
using Newtonsoft.Json.Linq;
using Syncfusion.UI.Xaml.ProgressBar;
using MaterialDesignThemes.Wpf;
using System.Collections.ObjectModel;
using System.Windows.Media;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.views.controls.check
{
    /// <summary>
    /// Interaction logic for landuse.xaml
    /// </summary>
    public partial class landUse : UserControl
    {
        /// <summary>
        /// Time of the last management popup, used to ignore clicks less than two seconds apart;
        /// starting at the first of the current month lets the first click through.
        /// </summary>
        private DateTime lastShown = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        public landUse()
        {
            // Named elements from the XAML exist only after InitializeComponent, so the image and
            // column assignments below must follow it.
            InitializeComponent();

            // Until results are drawn the page shows the plain diagram, and the warnings column is
            // collapsed to zero width; drawPlants widens it later.
            var setLandUseMenuImageUri = modules.settings.AppBaseDirectory + "\\assets\\check\\" + "landusePlain.sbg";
            uiCheckPlantsImage.ImageSource = new BitmapImage(new Uri(setLandUseMenuImageUri));
            uiWarningsColumn.Width = new GridLength(0, GridUnitType.Star);
        }

        /// <summary>
        /// Loads a diagram image from disk; the file stays open for as long as the returned bitmap
        /// is alive.
        /// </summary>
        public static System.Drawing.Bitmap openBitmap(string path)
        {
            return (System.Drawing.Bitmap)System.Drawing.Bitmap.FromFile(path);
        }

        /// <summary>
        /// Draws one string onto the bitmap in place and returns the same bitmap, so calls can be
        /// chained as drawPlants does; fontSize is in points and alignment is "left", "right" or
        /// "center".
        /// </summary>
        public static System.Drawing.Bitmap addTextToBitmap(System.Drawing.Bitmap bitmap, string text, int xcoord, int ycoord, string fontName = "Arial", int fontSize = 30, string colourHEX = "#000000", string alignment = "left")
        {
            // Draw on the UI thread
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Use white text in dark mode
                var isDarkMode = ((MainWindow)Application.Current.MainWindow).uiNavigationArea.uiToggleButton.IsChecked;
                // In dark mode the caller's colour is replaced by white, so colour arguments only
                // take effect in light mode. The toggle is read through the dispatcher because WPF
                // controls may only be touched on the UI thread.
                if (isDarkMode == true)
                    colourHEX = "#ffffff";
            }));

            // The Graphics object is disposed at the end of the block, but the drawing stays in
            // the bitmap it was created from.
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                var stringFormat = new System.Drawing.StringFormat();
                // Alignment is relative to the given point: Near starts the text at x, Far ends it
                // at x, Center centres it on x. Any value other than "right" or "center" leaves it
                // left-aligned.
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

                // FromHtml turns a "#rrggbb" string into a drawing colour, for example "#0a385d"
                // as used below.
                var colour = System.Drawing.ColorTranslator.FromHtml(colourHEX);
                graphics.DrawString(text, new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Regular),
                                   new System.Drawing.SolidBrush(colour), new System.Drawing.PointF(xcoord, ycoord), stringFormat);
            }
            return bitmap;
        }

        /// <summary>
        /// Converts a drawing bitmap to a WPF image by encoding it as PNG into memory and decoding
        /// it again.
        /// </summary>
        public static System.Windows.Media.ImageSource bitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                bitmap.Save(memory, System.Drawing.Imaging.ImageFormat.Png);
                // Saving leaves the stream position at the end, so it is rewound or the decoder
                // would read nothing.
                memory.Position = 0;

                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad makes EndInit read the whole stream into the image, so the image no
                // longer needs the memory stream once the using block disposes it.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // Freezing makes the image read-only, so it can be handed across threads.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }

        /// <summary>
        /// Merges several land-use results into one by averaging every numeric field weighted by
        /// area, and gathers their plant warnings. It returns null when the total area is zero,
        /// which includes an empty list.
        /// </summary>
        public static modules.dataStructures.landuseData calculateWeightedAverage(List<modules.dataStructures.landuseData> data)
        {
            // Initialize a landuseData object to store the results
            modules.dataStructures.landuseData weightedAverageData = new modules.dataStructures.landuseData();

            // Initialize all properties of weightedAverageData to 0
            weightedAverageData.precip = 0;
            weightedAverageData.snofall = 0;
            weightedAverageData.surq_gen = 0;
            weightedAverageData.latq = 0;
            weightedAverageData.wateryld = 0;
            weightedAverageData.perc = 0;
            weightedAverageData.sw_init = 0;
            weightedAverageData.sw_final = 0;
            weightedAverageData.et = 0;
            weightedAverageData.eplant = 0;
            weightedAverageData.esoil = 0;
            weightedAverageData.cn = 0;
            weightedAverageData.pet = 0;
            weightedAverageData.qtile = 0;
            weightedAverageData.irr = 0;
            weightedAverageData.surq_cha = 0;
            weightedAverageData.surq_res = 0;
            weightedAverageData.latq_cha = 0;
            weightedAverageData.latq_res = 0;
            weightedAverageData.aqu_flo = 0;
            weightedAverageData.aqu_dep_wt = 0;
            weightedAverageData.aqu_stor = 0;
            weightedAverageData.aqu_rchrg = 0;
            weightedAverageData.aqu_seep = 0;
            weightedAverageData.aqu_revap = 0;
            weightedAverageData.aqu_flo_cha = 0;
            weightedAverageData.aqu_flo_res = 0;
            weightedAverageData.aqu_flo_ls = 0;
            weightedAverageData.lai = 0;
            weightedAverageData.bioms = 0;
            weightedAverageData.yield = 0;
            weightedAverageData.residue = 0;
            weightedAverageData.pplnt = 0;
            weightedAverageData.nplt = 0;
            weightedAverageData.strsw = 0;
            weightedAverageData.strsa = 0;
            weightedAverageData.strstmp = 0;
            weightedAverageData.strsn = 0;
            weightedAverageData.strsp = 0;
            weightedAverageData.percn = 0;
            weightedAverageData.grzn = 0;
            weightedAverageData.grzp = 0;
            weightedAverageData.lab_min_p = 0;
            weightedAverageData.act_sta_p = 0;
            weightedAverageData.fertn = 0;
            weightedAverageData.fertp = 0;
            weightedAverageData.fixn = 0;
            weightedAverageData.denit = 0;
            weightedAverageData.act_nit_n = 0;
            weightedAverageData.act_sta_n = 0;
            weightedAverageData.org_lab_p = 0;
            weightedAverageData.rsd_nitorg_n = 0;
            weightedAverageData.rsd_laborg_p = 0;
            weightedAverageData.no3atmo = 0;
            weightedAverageData.nh4atmo = 0;
            weightedAverageData.nuptake = 0;
            weightedAverageData.puptake = 0;
            weightedAverageData.lat3no3 = 0;
            weightedAverageData.surqno3 = 0;
            weightedAverageData.surqsolp = 0;
            weightedAverageData.initialNO3 = 0;
            weightedAverageData.finalNO3 = 0;
            weightedAverageData.initialOrgN = 0;
            weightedAverageData.finalOrgN = 0;
            weightedAverageData.volatilization = 0;
            weightedAverageData.nitrification = 0;
            weightedAverageData.mineralization = 0;
            weightedAverageData.sedorgn = 0;
            weightedAverageData.sedorgp = 0;
            weightedAverageData.baseflowToTotal = 0;
            weightedAverageData.surfaceflowToTotal = 0;
            weightedAverageData.totalFlowToPrecip = 0;
            weightedAverageData.etToPrecip = 0;
            weightedAverageData.percoToPrecip = 0;
            weightedAverageData.seepToPrecip = 0;
            weightedAverageData.area = 0;
            // The "plants" list is created up front so the merge loop can add warnings to it
            // without checking for the key.
            weightedAverageData.warnings = new Dictionary<string, ObservableCollection<string>>();
            if (!weightedAverageData.warnings.ContainsKey("plants"))
                weightedAverageData.warnings["plants"] = new ObservableCollection<string>();
            if (!weightedAverageData.warnings.ContainsKey("plants"))
                weightedAverageData.warnings["plants"] = new ObservableCollection<string>();

            // Get a reference to the main window
            MainWindow mainWindow = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            // Total area is summed first because every weight below is an item's share of it.
            double totalArea = 0;
            foreach (var item in data)
            {
                totalArea += item.area;
            }
            // Returning before the division avoids dividing by a zero total.
            if (totalArea == 0)
                return null;

            // Calculate weighted average
            foreach (var item in data)
            {
                // Example: areas 30 and 10 give weights 0.75 and 0.25, so precip values of 100 and
                // 200 average to 75 + 50 = 125. The area field of the result is never added to and
                // stays 0.
                double weight = item.area / totalArea;
                weightedAverageData.precip += item.precip * weight;
                weightedAverageData.snofall += item.snofall * weight;
                weightedAverageData.surq_gen += item.surq_gen * weight;
                weightedAverageData.latq += item.latq * weight;
                weightedAverageData.wateryld += item.wateryld * weight;
                weightedAverageData.perc += item.perc * weight;
                weightedAverageData.sw_init += item.sw_init * weight;
                weightedAverageData.sw_final += item.sw_final * weight;
                weightedAverageData.et += item.et * weight;
                weightedAverageData.eplant += item.eplant * weight;
                weightedAverageData.esoil += item.esoil * weight;
                weightedAverageData.cn += item.cn * weight;
                weightedAverageData.pet += item.pet * weight;
                weightedAverageData.qtile += item.qtile * weight;
                weightedAverageData.irr += item.irr * weight;
                weightedAverageData.surq_cha += item.surq_cha * weight;
                weightedAverageData.surq_res += item.surq_res * weight;
                weightedAverageData.latq_cha += item.latq_cha * weight;
                weightedAverageData.latq_res += item.latq_res * weight;
                weightedAverageData.aqu_flo += item.aqu_flo * weight;
                weightedAverageData.aqu_dep_wt += item.aqu_dep_wt * weight;
                weightedAverageData.aqu_stor += item.aqu_stor * weight;
                weightedAverageData.aqu_rchrg += item.aqu_rchrg * weight;
                weightedAverageData.aqu_seep += item.aqu_seep * weight;
                weightedAverageData.aqu_revap += item.aqu_revap * weight;
                weightedAverageData.aqu_flo_cha += item.aqu_flo_cha * weight;
                weightedAverageData.aqu_flo_res += item.aqu_flo_res * weight;
                weightedAverageData.aqu_flo_ls += item.aqu_flo_ls * weight;
                weightedAverageData.lai += item.lai * weight;
                weightedAverageData.bioms += item.bioms * weight;
                weightedAverageData.yield += item.yield * weight;
                weightedAverageData.residue += item.residue * weight;
                weightedAverageData.pplnt += item.pplnt * weight;
                weightedAverageData.nplt += item.nplt * weight;
                weightedAverageData.strsw += item.strsw * weight;
                weightedAverageData.strsa += item.strsa * weight;
                weightedAverageData.strstmp += item.strstmp * weight;
                weightedAverageData.strsn += item.strsn * weight;
                weightedAverageData.strsp += item.strsp * weight;
                weightedAverageData.percn += item.percn * weight;
                weightedAverageData.grzn += item.grzn * weight;
                weightedAverageData.grzp += item.grzp * weight;
                weightedAverageData.lab_min_p += item.lab_min_p * weight;
                weightedAverageData.act_sta_p += item.act_sta_p * weight;
                weightedAverageData.fertn += item.fertn * weight;
                weightedAverageData.fertp += item.fertp * weight;
                weightedAverageData.fixn += item.fixn * weight;
                weightedAverageData.denit += item.denit * weight;
                weightedAverageData.act_nit_n += item.act_nit_n * weight;
                weightedAverageData.act_sta_n += item.act_sta_n * weight;
                weightedAverageData.org_lab_p += item.org_lab_p * weight;
                weightedAverageData.rsd_nitorg_n += item.rsd_nitorg_n * weight;
                weightedAverageData.rsd_laborg_p += item.rsd_laborg_p * weight;
                weightedAverageData.no3atmo += item.no3atmo * weight;
                weightedAverageData.nh4atmo += item.nh4atmo * weight;
                weightedAverageData.nuptake += item.nuptake * weight;
                weightedAverageData.puptake += item.puptake * weight;
                weightedAverageData.lat3no3 += item.lat3no3 * weight;
                weightedAverageData.surqno3 += item.surqno3 * weight;
                weightedAverageData.surqsolp += item.surqsolp * weight;
                weightedAverageData.initialNO3 += item.initialNO3 * weight;
                weightedAverageData.finalNO3 += item.finalNO3 * weight;
                weightedAverageData.initialOrgN += item.initialOrgN * weight;
                weightedAverageData.finalOrgN += item.finalOrgN * weight;
                weightedAverageData.volatilization += item.volatilization * weight;
                weightedAverageData.nitrification += item.nitrification * weight;
                weightedAverageData.mineralization += item.mineralization * weight;
                weightedAverageData.sedorgn += item.sedorgn * weight;
                weightedAverageData.sedorgp += item.sedorgp * weight;
                weightedAverageData.baseflowToTotal += item.baseflowToTotal * weight;
                weightedAverageData.surfaceflowToTotal += item.surfaceflowToTotal * weight;
                weightedAverageData.totalFlowToPrecip += item.totalFlowToPrecip * weight;
                weightedAverageData.etToPrecip += item.etToPrecip * weight;
                weightedAverageData.percoToPrecip += item.percoToPrecip * weight;
                weightedAverageData.seepToPrecip += item.seepToPrecip * weight;
                // When several land uses are merged, each warning is prefixed with its land use's
                // category and subcategory so the user can tell where it came from. Each item's
                // code and "plants" warning key are looked up with an indexer, so both must exist.
                if (data.Count > 1)
                {
                    foreach (var warningStr in item.warnings["plants"])
                    {
                        // A subcategory of "-" is left out, so the prefix becomes "Category :
                        // warning" rather than "Category - - : warning".
                        string subcatNamePrep = mainWindow.bgCatLandUseLookup[item.code].subcategory == "-" ? "" : " - " + mainWindow.bgCatLandUseLookup[item.code].subcategory;
                        weightedAverageData.warnings["plants"].Add(mainWindow.bgCatLandUseLookup[item.code].category + subcatNamePrep + " : " + warningStr);
                    }
                }
                else
                {
                    // With a single land use the warnings are copied unchanged, since the
                    // selection already names it.
                    foreach (var warningStr in item.warnings["plants"])
                    {
                        weightedAverageData.warnings["plants"].Add(warningStr);
                    }
                }
            }

            // Each field now holds the sum over items of value times weight, and the weights add
            // up to 1.
            return weightedAverageData;
        }

        /// <summary>
        /// Renders the plants diagram for a category and subcategory. "Overall" uses the stored
        /// overall result; any other category merges the matching land uses by area. It then draws
        /// the values onto the diagram bitmap, updates the stress boxes and warnings, and refreshes
        /// the HRU grid.
        /// </summary>
        public void drawPlants(string selectionCategory = "Overall", string selectionSubcategory = "Average")
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Get a reference to the main window
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // a scenario without results keeps the plain picture, whatever switch or picker asks
                if (modules.toolboxFunctions.currentModelCheckResults(mainWindow) == null) return;

                // This result is replaced in both branches below; only its fields are read
                // afterwards.
                modules.dataStructures.landuseData current_landuse = new modules.dataStructures.landuseData();
                var backgrounds = "Mixed";
                // The overall result is taken directly from the scenario's check data under the
                // "Overall" key, with the mixed background.
                if (selectionCategory == "Overall")
                {
                    current_landuse = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse["Overall"];
                    backgrounds = "Mixed";

                    // Enable only the option to view all HRUs in the landuse, since no subcategories exist yet
                    List<int> hrusInLanduse = new List<int>(mainWindow.hruDataLookup.Keys);
                    // "Average" makes pullHRUs list every HRU rather than filtering by land use.
                    pullHRUs("Average");
                }
                else
                {
                    List<modules.dataStructures.landuseData> landuseCollection = new List<modules.dataStructures.landuseData>();
                    ObservableCollection<string> uniqueLandUses = new ObservableCollection<string>();
                    // Collects each distinct land-use code used by at least one HRU, in first-seen
                    // order.
                    foreach (int key in mainWindow.hruDataLookup.Keys)
                    {
                        if (!uniqueLandUses.Contains(mainWindow.hruDataLookup[key].landuse))
                        {
                            uniqueLandUses.Add(mainWindow.hruDataLookup[key].landuse);
                        }
                    }
                    string landuseCode = "";
                    foreach (var landuse in uniqueLandUses)
                    {
                        // A land use counts only if the check has results for it and its category
                        // matches the selection.
                        if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse.ContainsKey(landuse) &&
                            selectionCategory == mainWindow.bgCatLandUseLookup[landuse].category)
                        {
                            // When several land uses match, the code and background of the last
                            // one remain for the HRU grid and the diagram file.
                            landuseCode = mainWindow.bgCatLandUseLookup[landuse].code;
                            backgrounds = mainWindow.bgCatLandUseLookup[landuse].background;

                            // "Average" takes every matching land use; any other subcategory keeps
                            // only land uses with that exact subcategory.
                            if (selectionSubcategory == "Average")
                            {
                                landuseCollection.Add(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse[landuse]);
                            }
                            else
                            {
                                if (selectionSubcategory == mainWindow.bgCatLandUseLookup[landuse].subcategory)
                                {
                                    landuseCollection.Add(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse[landuse]);
                                }
                            }
                        }
                    }
                    // With no matching land use the collection is empty and
                    // calculateWeightedAverage returns null.
                    current_landuse = calculateWeightedAverage(landuseCollection);
                    // Enable only the option to view all HRUs in the landuse, since no subcategories exist yet
                    pullHRUs(landuseCode);
                }

                bool isDarkMode = false;
                if (mainWindow.uiNavigationArea.uiToggleButton.IsChecked == true)
                    isDarkMode = true;

                string currentCheckDiagramPath = modules.settings.AppBaseDirectory + "\\assets\\check\\" + "landusePlain" + (isDarkMode ? "Dark" : "") + ".sbg";

                // The background name is normalised to one capital and the rest lowercase. For
                // example "MIXED" becomes "Mixed", giving the file landuseMixed.sbg, or
                // landuseMixedDark.sbg in dark mode.
                backgrounds = backgrounds.ToLower();
                char firstLetter = char.ToUpper(backgrounds[0]);
                backgrounds = firstLetter + backgrounds.Substring(1);
                currentCheckDiagramPath = modules.settings.AppBaseDirectory + "\\assets\\check\\" + "landuse" + backgrounds + (isDarkMode ? "Dark" : "") + ".sbg";

                // If no diagram exists for that background, the overall diagram is used in the
                // same light or dark variant.
                if (File.Exists(currentCheckDiagramPath) == false)
                {
                    currentCheckDiagramPath = modules.settings.AppBaseDirectory + "\\assets\\check\\" + "landuseOverall" + (isDarkMode ? "Dark" : "") + ".sbg";
                }
                System.Drawing.Bitmap originalPlantsSummaryMask = openBitmap(currentCheckDiagramPath);

                // The text is drawn straight onto the bitmap just opened; each call returns that
                // same object.
                System.Drawing.Bitmap plantsSummaryMask = originalPlantsSummaryMask;
                // Coordinates are pixel positions on the diagram image, and values are shown with
                // three decimals, so 1.23456 prints as 1.235.
                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{current_landuse.nplt:F3}", 2316, 732, fontName: "Arial", fontSize: 17, colourHEX: "#ffffff", alignment: "left"); // NPLT
                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{current_landuse.pplnt:F3}", 2316, 760, fontName: "Arial", fontSize: 17, colourHEX: "#ffffff", alignment: "left"); // PPLT

                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{current_landuse.yield:F3}", 1773, 255, fontName: "Arial", fontSize: 16, colourHEX: "#0a385d", alignment: "left"); // YIELD
                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{current_landuse.bioms:F3}", 1773, 288, fontName: "Arial", fontSize: 16, colourHEX: "#0a385d", alignment: "left"); // BIOMASS

                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{current_landuse.nuptake:F3}", 1578, 643, fontName: "Arial", fontSize: 17, colourHEX: "#0a385d", alignment: "left"); // NUPTAKE
                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{current_landuse.puptake:F3}", 1578, 672, fontName: "Arial", fontSize: 17, colourHEX: "#99348d", alignment: "left"); // PUPTAKE

                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{Double.NaN:F3}", 2152, 303, fontName: "Arial", fontSize: 17, colourHEX: "#0a385d", alignment: "left"); // WSYLD
                plantsSummaryMask = addTextToBitmap(plantsSummaryMask, $"{Double.NaN:F3}", 2152, 332, fontName: "Arial", fontSize: 17, colourHEX: "#99348d", alignment: "left"); // AIRR

                // Add the results to the numbers to the left as well
                mainWindow.uiModelCheck.uiPlants.uiTmpSTRS.Text = $"{current_landuse.strstmp:F3}";
                // The stress values go into text boxes of the main window's plants control, not
                // into the bitmap.
                mainWindow.uiModelCheck.uiPlants.uiWatSTRS.Text = $"{current_landuse.strsw:F3}";
                mainWindow.uiModelCheck.uiPlants.uiNitSTRS.Text = $"{current_landuse.strsn:F3}";
                mainWindow.uiModelCheck.uiPlants.uiPhoSTRS.Text = $"{current_landuse.strsp:F3}";
                mainWindow.uiModelCheck.uiPlants.uiSoiSTRS.Text = $"{current_landuse.strsa:F3}";

                //Add Warnings
                uiListBoxWarningText.Items.Clear();
                // The warning list is rebuilt from scratch on each draw, so entries from the
                // previous selection disappear.
                foreach (string warningStr in current_landuse.warnings["plants"])
                {
                    uiListBoxWarningText.Items.Add(warningStr);
                }

                // The "messages" header is shown only when at least one warning is present.
                if (uiListBoxWarningText.Items.Count == 0)
                    uiMessagesHeader.Visibility = Visibility.Collapsed;
                else
                    uiMessagesHeader.Visibility = Visibility.Visible;
                // Resize waterbalance column to accommodate messages columns being revealed
                uiWarningsColumn.Width = new GridLength(2, GridUnitType.Star);

                // Update image
                uiCheckPlantsImage.ImageSource = toolboxFunctions.BitmapToImageSource(plantsSummaryMask);
            }));
        }

        /// <summary>
        /// Rows for the HRU grid, rebuilt by pullHRUs; being static, every instance of this control
        /// shares the same collection.
        /// </summary>
        public static ObservableCollection<tmpHRUKeys> HruDataList = new ObservableCollection<tmpHRUKeys>();


        /// <summary>
        /// Lists HRU numbers five to a row in the main window's HRU grid. "Average" lists every
        /// HRU; any other value lists only HRUs whose landuse equals it.
        /// </summary>
        public static void pullHRUs(string landUseCode = "Average")
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Get a reference to the main window
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // Clearing the existing collection keeps the grid bound to the same object while
                // its contents change.
                HruDataList.Clear();
                List<int> hrusInDataTable = new List<int>(mainWindow.hruDataLookup.Keys);
                List<int> hrusInLanduse = new List<int>();

                // For "Average" the filtered list is simply the list of all HRU keys.
                if (landUseCode == "Average")
                {
                    hrusInLanduse = hrusInDataTable;
                }
                else
                {
                    hrusInLanduse = new List<int>();
                    foreach (int key in hrusInDataTable)
                    {
                        if (mainWindow.hruDataLookup[key].landuse == landUseCode)
                        {
                            hrusInLanduse.Add(key);
                        }
                    }
                }
                // num walks upward through HRU numbers from 1 to the largest HRU in the list.
                int num = 1;

                // Rows are packed, not placed by position. For HRUs {1, 2, 5} the first row gets
                // 1, 2 and 5 in its first three columns, num passes 5, and the loop ends after
                // that single row.
                while (num - 1 < hrusInLanduse.Max())
                {
                    tmpHRUKeys rowData = new tmpHRUKeys();
                    for (int column = 0; column < 5; column++)
                    {
                        // Numbers missing from the list are skipped, so each column gets the next
                        // HRU present, until num passes the largest one.
                        while (!hrusInLanduse.Contains(num) && (num - 1 < hrusInLanduse.Max()))
                        {
                            num++;
                        }
                        // Once the numbers run out, the remaining columns of the last row are left
                        // empty.
                        if (hrusInLanduse.Contains(num))
                        {
                            switch (column)
                            {
                                case 0: rowData.Col1 = num.ToString(); break;
                                case 1: rowData.Col2 = num.ToString(); break;
                                case 2: rowData.Col3 = num.ToString(); break;
                                case 3: rowData.Col4 = num.ToString(); break;
                                case 4: rowData.Col5 = num.ToString(); break;
                            }
                        }
                        // num advances after every column, filled or not, so no number is placed
                        // twice.
                        num++;
                    }
                    // A row is added even when only some of its columns were filled.
                    HruDataList.Add(rowData);
                }
                // Clearing Items of a grid that has an ItemsSource throws in WPF, so the exception
                // is ignored here.
                try
                {
                    mainWindow.uiModelCheck.uiPlants.uiHRUsDataGrid.Items.Clear();
                }
                catch (Exception) { }
                mainWindow.uiModelCheck.uiPlants.uiHRUsDataGrid.ItemsSource = HruDataList;
            }));
        }

        /// <summary>
        /// Handles a change of land-use category. It rebuilds the subcategory picker from the HRUs'
        /// land uses, then redraws. No selection, or "Overall", draws the overall result with the
        /// subcategory picker disabled.
        /// </summary>
        private void displayLandUseData(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Get a reference to the main window
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // The subcategory list is emptied first so options from the previous category do
                // not remain.
                uiLandUseSubSelection.Items.Clear();
                string landUseCategory = "";
                if (mainWindow.uiModelCheck.uiPlants.uiLandUseSelection.SelectedItem != null)
                {
                    landUseCategory = mainWindow.uiModelCheck.uiPlants.uiLandUseSelection.SelectedItem.ToString();
                }
                else
                {
                    mainWindow.uiModelCheck.uiPlants.drawPlants("Overall", "Average");
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                    return;
                }

                if (landUseCategory == "Overall")
                {
                    mainWindow.uiModelCheck.uiPlants.drawPlants("Overall", "Average");
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                    return;
                }

                // Gather set of unique land use codes
                ObservableCollection<string> uniqueLandUses = new ObservableCollection<string>();
                ObservableCollection<string> uniqueLandUseSubcategories = new ObservableCollection<string>();

                // Only land uses that some HRU actually uses can offer subcategories.
                foreach (int key in mainWindow.hruDataLookup.Keys)
                {
                    if (!uniqueLandUses.Contains(mainWindow.hruDataLookup[key].landuse))
                    {
                        uniqueLandUses.Add(mainWindow.hruDataLookup[key].landuse);
                    }
                }

                // Subcategories are gathered once each, from land uses in the chosen category,
                // skipping "-", which marks none.
                foreach (var landuse in uniqueLandUses)
                {
                    if (landUseCategory == mainWindow.bgCatLandUseLookup[landuse].category &&
                        !uniqueLandUseSubcategories.Contains(mainWindow.bgCatLandUseLookup[landuse].subcategory) &&
                        mainWindow.bgCatLandUseLookup[landuse].subcategory != "-")
                    {
                        uniqueLandUseSubcategories.Add(mainWindow.bgCatLandUseLookup[landuse].subcategory);
                    }
                }

                // "Average" is offered only when there are at least two subcategories to average;
                // with one, that one is the whole category.
                if (uniqueLandUseSubcategories.Count > 1)
                    uiLandUseSubSelection.Items.Add("Average");

                // With no subcategories the picker is disabled; drawPlants then receives "Average"
                // from actuateLandUseDrawing and merges the whole category.
                if (uniqueLandUseSubcategories.Count == 0)
                {
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                }
                else
                {
                    foreach (var landuseSubcategory in uniqueLandUseSubcategories)
                    {
                        uiLandUseSubSelection.Items.Add(landuseSubcategory);
                    }
                    // Selecting the first entry ("Average" when present) gives the redraw below a
                    // subcategory to use.
                    uiLandUseSubSelection.SelectedIndex = 0;
                    uiLandUseSubSelection.IsEnabled = true;
                }
                // Render new landuse
                this.actuateLandUseDrawing();
            }));
        }

        /// <summary>
        /// Handles a change of subcategory by redrawing with the current picker values.
        /// </summary>
        private void drawLanduseSub(object sender, EventArgs e)
        {
            this.actuateLandUseDrawing();
        }

        /// <summary>
        /// Reads both pickers and draws. A missing category becomes an empty string, and a missing
        /// subcategory becomes "Average".
        /// </summary>
        public void actuateLandUseDrawing()
        {
            string landUseCategory = "";
            if (uiLandUseSelection.SelectedItem != null)
            {
                landUseCategory = uiLandUseSelection.SelectedItem.ToString();
            }

            string landUseSubcategory = "Average";
            if (uiLandUseSubSelection.SelectedItem != null)
            {
                landUseSubcategory = uiLandUseSubSelection.SelectedItem.ToString();
            }

            this.drawPlants(landUseCategory, landUseSubcategory);
        }

        /// <summary>
        /// Enables the land-use pickers and draws whatever they currently select.
        /// </summary>
        private void showLandUseControls(object sender, RoutedEventArgs e)
        {
            uiLanduseStackPannel.IsEnabled = true;
            actuateLandUseDrawing();
            return;
        }

        /// <summary>
        /// Disables the pickers and returns the diagram to the overall result, whatever they still
        /// show.
        /// </summary>
        private void hideLandUseControls(object sender, RoutedEventArgs e)
        {
            uiLanduseStackPannel.IsEnabled = false;
            drawPlants("Overall", "Average");
        }

        /// <summary>
        /// On a click in the HRU grid, reads the HRU number in the clicked cell and lists that
        /// HRU's management events from mgt_out.txt as dated steps.
        /// </summary>
        private void showHRUManagement(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Get a reference to the main window
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                string selectedHRU = null;
                // Clicks less than two seconds after the last shown one are ignored; Math.Abs also
                // lets a clock set backwards trip the check.
                if (Math.Abs((int)(DateTime.Now - lastShown).TotalSeconds) < 2)
                    return;
                lastShown = DateTime.Now;
                // Only the first selected cell is used.
                if (uiHRUsDataGrid.SelectedCells.Count > 0)
                {
                    // Get the selected cell in the DataGrid
                    var selectedCell = uiHRUsDataGrid.SelectedCells[0];

                    if (selectedCell.Column is DataGridBoundColumn boundColumn)
                    {
                        if (boundColumn.Binding is Binding binding)
                        {
                            // The column's binding path names the row property holding the number,
                            // so reflection reads that property from the row object.
                            string propertyName = binding.Path.Path; // This is Col2, Col3, etc.
                            object item = selectedCell.Item;

                            // Use reflection to get the value of the property
                            System.Reflection.PropertyInfo propInfo = item.GetType().GetProperty(propertyName);
                            if (propInfo != null)
                            {
                                // Empty cells in a row have a null Col value, which leaves
                                // selectedHRU null.
                                selectedHRU = propInfo.GetValue(item)?.ToString(); // This gives you the value of Col2, Col3, etc.
                            }
                        }
                    }



                }
                // Empty cells leave selectedHRU null, and then nothing is shown.
                if (selectedHRU != null)
                {
                    mainWindow.uiModelCheck.uiPlants.uiManagementEvents.Visibility = Visibility.Visible;
                    mainWindow.uiModelCheck.uiPlants.uiManagementEventsCard.Visibility = Visibility.Visible;

                    // Visualise management from the selected HRU
                    if (File.Exists(mainWindow.current_project.base_path + "/" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "/" + "mgt_out.txt") == false)
                    {
                        toolboxFunctions.showInfoDialog("Management output file is missing. Please run the model again.", "'mgt_out.txt' file missing", "error", "ok", -1, -1);
                        return;
                    }

                    // Missing output has already returned with an error dialog, so the file exists
                    // at this point.
                    string[] mgt_outFile = File.ReadAllLines(mainWindow.current_project.base_path + "/" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "/" + "mgt_out.txt");

                    ObservableCollection<modules.dataStructures.managementEvent> managementEvents = new ObservableCollection<modules.dataStructures.managementEvent>();
                    // Reading starts at index 3, which skips the first three lines of the file.
                    for (int i = 3; i < mgt_outFile.Length; i++)
                    {
                        // Columns used: 0 is the HRU number, compared as text with the cell value;
                        // 1 to 3 are year, month and day; 4 is a name or detail and 5 the
                        // operation. RESET, STOP and BEGIN/ADJUST rows also read columns 6, 8 or
                        // 9.
                        var lineArr = toolboxFunctions.splitStringBySpace(mgt_outFile[i]);
                        if (lineArr[0] == selectedHRU)
                        {
                            modules.dataStructures.managementEvent mgtEvent = new modules.dataStructures.managementEvent();
                            mgtEvent.year = Int32.Parse(lineArr[1]);
                            mgtEvent.month = Int32.Parse(lineArr[2]);
                            mgtEvent.day = Int32.Parse(lineArr[3]);
                            // Checks run in order and the first match wins. Most test column 5,
                            // but IRRIGATE and one FERT case are recognised by column 4.
                            if (lineArr[5] == "PLANT")
                            {
                                mgtEvent.comment = "Plant " + toolboxFunctions.getFriendlyName(lineArr[4]);
                            }
                            else if (lineArr[5] == "HARV/KILL")
                            {
                                mgtEvent.comment = "Harvest and Kill " + Environment.NewLine + toolboxFunctions.getFriendlyName(lineArr[4]);
                            }
                            else if (lineArr[5] == "HARV")
                            {
                                mgtEvent.comment = "Harvest " + toolboxFunctions.getFriendlyName(lineArr[4]);
                            }
                            else if (lineArr[5] == "HARVEST")
                            {
                                mgtEvent.comment = "Harvest " + toolboxFunctions.getFriendlyName(lineArr[4]);
                            }
                            else if (lineArr[5] == "KILL")
                            {
                                mgtEvent.comment = "Kill " + toolboxFunctions.getFriendlyName(lineArr[4]);
                            }
                            else if (lineArr[4] == "IRRIGATE")
                            {
                                // Irrigation is tested on column 4, so a row with IRRIGATE there
                                // is labelled "Irrigate" unless an earlier check on column 5
                                // matched.
                                mgtEvent.comment = "Irrigate";
                            }
                            else if (lineArr[5] == "FERT")
                            {
                                mgtEvent.comment = "Apply fertiliser";
                            }
                            else if (lineArr[4] == "FERT")
                            {
                                mgtEvent.comment = "Apply fertiliser";
                            }
                            else if (lineArr[5] == "TILLAGE")
                            {
                                mgtEvent.comment = "Till (" + toolboxFunctions.getFriendlyName(lineArr[4]) + " option)";
                            }
                            else if (lineArr[5] == "RESET" && lineArr[6] == "WEIR")
                            {
                                // The weir value from column 9 is rounded to two decimals, so
                                // 0.456 shows as 0.46m.
                                mgtEvent.comment = $"Reset weir ({toolboxFunctions.getFriendlyName(lineArr[4])}) to {Math.Round(Double.Parse(lineArr[9]), 2)}m";
                            }
                            else if (lineArr[5] == "STOP" && lineArr[6] == "PADDY")
                            {
                                // STOP PADDY has to be tested before plain PADDY, or it would be
                                // shown as paddy irrigation.
                                mgtEvent.comment = "Stop paddy irrigation (set 0mm)";
                            }
                            else if (lineArr[5] == "PADDY")
                            {
                                mgtEvent.comment = "Irrigate Paddy (" + toolboxFunctions.getFriendlyName(lineArr[4]) + ")";
                            }
                            else if (lineArr[5] == "BEGIN/ADJUST")
                            {
                                // The target depth from column 8 is rounded to whole millimetres,
                                // so 42.6 shows as 43mm.
                                mgtEvent.comment = $"Adjust paddy irrigation {Environment.NewLine}to {Math.Round(Double.Parse(lineArr[8]), 0)}mm";
                            }
                            else if (lineArr[5] == "PUDDLE")
                            {
                                mgtEvent.comment = "Puddle";
                            }
                            else if (lineArr[5] == "TRANSPLANT")
                            {
                                mgtEvent.comment = "Transplant " + toolboxFunctions.getFriendlyName(lineArr[4]);
                            }

                            else
                            {
                                // Any unrecognised operation is shown as the raw operation
                                // followed by the raw name.
                                mgtEvent.comment = $"{lineArr[5]} {lineArr[4]}";
                            }
                            managementEvents.Add(mgtEvent);
                        }
                    }
                    // Steps from the previously clicked HRU are removed before the new ones are
                    // added.
                    uiManagementEvents.Items.Clear();

                    // With no events for this HRU, the step list is hidden and a message naming
                    // the HRU is shown instead.
                    if (managementEvents.Count == 0)
                    {
                        uiManagementEvents.Visibility = Visibility.Collapsed;
                        uiEventsNone.Visibility = Visibility.Visible;
                        uiEventsNone.Text = $"There are no management events in HRU " + selectedHRU + ".";
                        return;
                    }
                    else
                    {
                        uiManagementEvents.Visibility = Visibility.Visible;
                        uiEventsNone.Visibility = Visibility.Collapsed;
                    }
                    foreach (var mgtEvent in managementEvents)
                    {
                        StepViewItem eventBox = new StepViewItem();
                        // Dates are not zero-padded, so year 2010, month 3, day 7 shows as
                        // 2010-3-7, with the comment on the next line.
                        eventBox.Content = $"{mgtEvent.year}-{mgtEvent.month}-{mgtEvent.day}{Environment.NewLine}{mgtEvent.comment}";
                        uiManagementEvents.Items.Add(eventBox);
                    }
                }
            }));
        }
    }
}
