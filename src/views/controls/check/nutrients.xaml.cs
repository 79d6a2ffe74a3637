using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Drawing;
using System.Collections.Generic;
using SWATPlusToolbox.modules;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using Image = System.Drawing.Image;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;

namespace SWATPlusToolbox.views.controls.check {
    /// <summary>
    /// Interaction logic for nutrients.xaml
    /// </summary>
    public partial class nutrients : UserControl {
        public nutrients() {
            InitializeComponent();
            //load the background image here so as to default it to plain at beginning
            string fileLoc = settings.AppBaseDirectory + "\\\\assets\\\\check\\\\nutrientsPlain.sbg";
            uiCheckNutrientsImage.ImageSource = new BitmapImage(new Uri(fileLoc));
            // A zero star width hides the warnings column until the first cycle is drawn, which
            // widens it to 2 stars.
            uiWarningsColumn.Width = new GridLength(0.0, GridUnitType.Star);
            // The land-use combo boxes stay disabled until the "Check by land use" toggle is
            // checked.
            uiLanduseStackPannel.IsEnabled = false;
        }
        /// <summary>
        /// Open a bitmap image from a specified path.
        /// </summary>
        /// <param name="path">The file path to the bitmap image.</param>
        /// <returns>A Bitmap object representing the loaded image.</returns>
        public static Bitmap openBitmap(string path) {
            // Image.FromFile keeps the file open for as long as the returned image lives. The cast
            // throws if the file does not load as a Bitmap.
            return (Bitmap)System.Drawing.Image.FromFile(path);
        }
        /// <summary>
        /// Adds text to a bitmap image at the specified coordinates.
        /// </summary>
        /// <param name="bitmap">The bitmap image to which the text will be added.</param>
        /// <param name="text">The text to be added to the bitmap.</param>
        /// <param name="xcoord">The X coordinate of the text position.</param>
        /// <param name="ycoord">The Y coordinate of the text position.</param>
        /// <param name="fontName">The name of the font to use for the text (default is "Arial").</param>
        /// <param name="fontSize">The size of the font (default is 30).</param>
        /// <param name="colourHEX">The color of the text in HTML color notation (default is "#000000" for black).</param>
        /// <param name="alignment">The alignment of the text: "left" (default), "right", or "center".</param>
        /// <returns>The bitmap image with the added text.</returns>
        public static Bitmap addTextToBitmap(Bitmap bitmap, string text, int xcoord, int ycoord, string fontName = "Arial", int fontSize = 30, string colourHEX = "#000000", string alignment = "left") {
            //need to check if the control item has dark mode switched on or not..
            Application.Current.Dispatcher.Invoke(() => {
                // The dark-mode check reads a main-window control, so it runs through the
                // dispatcher. That way this method can be called from any thread.
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                if (mainWindow.uiNavigationArea.uiToggleButton.IsChecked == true) {
                    // In dark mode every label is drawn white, whatever colour the caller passed.
                    // The "#000000" and "#ffffff" arguments in the draw methods only take effect
                    // in light mode.
                    colourHEX = "#ffffff";
                }
            });
            using (Graphics g = Graphics.FromImage(bitmap)) {
                // Set high-quality text rendering
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                // Create a StringFormat object for text alignment
                StringFormat stringFormat = new StringFormat();
                // Any alignment other than "right" or "center", including a misspelling or
                // different casing, falls back to left.
                stringFormat.Alignment = StringAlignment.Near; // Default alignment is left

                // Check the alignment parameter and adjust the StringFormat accordingly
                switch (alignment) {
                    // With Far or Center alignment, the point is the right edge or the midpoint of
                    // the text, not its start. Right-aligned labels therefore use the coordinate
                    // of where the text ends on the diagram.
                    case "right":
                        stringFormat.Alignment = StringAlignment.Far;
                        break;
                    case "center":
                        stringFormat.Alignment = StringAlignment.Center;
                        break;
                    // Default is left alignment, so no need for an explicit case
                }

                // FromHtml throws on a string it cannot parse, so colourHEX must be a valid HTML
                // colour.
                Color textColor = ColorTranslator.FromHtml(colourHEX); // Convert HTML color to System.Drawing.Color
                // The font size is in points, so the pixel height of a label depends on the
                // bitmap's resolution as well as fontSize.
                g.DrawString(text, new System.Drawing.Font(fontName, fontSize, System.Drawing.FontStyle.Regular), new System.Drawing.SolidBrush(textColor), new System.Drawing.PointF(xcoord, ycoord), stringFormat);
            }

            return bitmap;
        }
        /// <summary>
        /// Converts a Bitmap object to an ImageSource object.
        /// </summary>
        /// <param name="bitmap">The Bitmap to convert.</param>
        /// <returns>An ImageSource representing the converted bitmap.</returns>
        public static ImageSource bitmapToImageSource(Bitmap bitmap) {
            using (MemoryStream memoryStream = new MemoryStream()) {
                // The image is encoded to PNG in memory so WPF can decode it without touching the
                // file on disk.
                bitmap.Save(memoryStream, ImageFormat.Png);
                // The stream must be rewound after Save, or the decoder would start reading at the
                // end and find no data.
                memoryStream.Position = 0;

                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memoryStream;
                // OnLoad decodes the whole image during EndInit. This is required because the
                // stream is disposed when the using block ends.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                // Freezing makes the image read-only, so it can be used on a thread other than the
                // one that created it.
                bitmapImage.Freeze();

                return bitmapImage;
            }
        }
        /// <summary>
        /// Draws the nutrient cycle based on the selected category and subcategory.
        /// </summary>
        /// <param name="selectionCategory">The selected nutrient category (default is "Overall").</param>
        /// <param name="selectionSubcategory">The selected nutrient subcategory (default is "Average").</param>
        public void drawNutrientCycle(string selectionCategory = "Overall", string selectionSubcategory = "Average") {
            //first we check the category selection
            Application.Current.Dispatcher.Invoke(() => {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                // a scenario without results keeps the plain picture, whatever switch or picker asks
                if (modules.toolboxFunctions.currentModelCheckResults(mainWindow) == null) return;
                var drawData = new modules.dataStructures.landuseData();
                var selectedBG = "Mixed";
                if (selectionCategory == "Overall") {
                    // "Overall" uses the entry already stored for the whole area, with no
                    // averaging.
                    drawData = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse["Overall"];
                    selectedBG = "Mixed";
                } else {
                    //we will need to combine the land use category
                    var selectedLanduses = new List<modules.dataStructures.landuseData>();
                    var landuses = new ObservableCollection<string>();
                    // This builds the distinct land uses that occur in at least one HRU. Land uses
                    // without HRUs are never considered, even if they have check data.
                    foreach (var hru in mainWindow.hruDataLookup.Keys) {
                        if (!landuses.Contains(mainWindow.hruDataLookup[hru].landuse)) {
                            landuses.Add(mainWindow.hruDataLookup[hru].landuse);
                        }
                    }
                    foreach (var landuse in landuses) {
                        // A land use with HRUs but no check entry for the current scenario is
                        // skipped. Every land use that reaches the lookup below must have a key in
                        // bgCatLandUseLookup, or the indexer throws.
                        if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse.ContainsKey(landuse)) {
                            if (selectionCategory == mainWindow.bgCatLandUseLookup[landuse].category) {
                                // The background comes from the last matching land use in HRU
                                // order. The same value is then passed on to the draw methods.
                                selectedBG = mainWindow.bgCatLandUseLookup[landuse].background;
                                // "Average" collects every land use in the category, across all of
                                // its subcategories. Any other value keeps only the land uses with
                                // exactly that subcategory.
                                if (selectionSubcategory == "Average") {
                                    selectedLanduses.Add(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse[landuse]);
                                } else if (selectionSubcategory == mainWindow.bgCatLandUseLookup[landuse].subcategory) {
                                    selectedLanduses.Add(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].check.landuse[landuse]);
                                }
                            }
                        }
                    }
                    //calculate the weighted average of the selected land uses
                    drawData = modules.toolboxFunctions.calculateWeightedAverage(selectedLanduses);
                }
                // The nutrient toggle, not the caller, decides which cycle is drawn. Checked means
                // phosphorus.
                if (uiNutrientsViewToggle.IsChecked == true) {
                    drawPhosphorusCycle(drawData, selectedBG);
                } else {
                    drawNitrogenCycle(drawData, selectedBG);
                }
            });
        }
        public void drawNitrogenCycle(modules.dataStructures.landuseData drawData, string selectedBG) {
            Application.Current.Dispatcher.Invoke(() => {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                bool toggleDarkmode = false;
                // IsChecked.Value throws if the toggle is ever in the indeterminate (null) state.
                if (mainWindow.uiNavigationArea.uiToggleButton.IsChecked.Value) {
                    toggleDarkmode = true;
                }
                //Load the background image
                Bitmap uiCheckNutrientsImageBitmap = openBitmap(modules.settings.AppBaseDirectory + "\\\\assets\\\\check\\\\nutrientsNitrogen" + (toggleDarkmode ? "Dark" : "") + ".sbg");
                //Add all the minor text items
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.rsd_nitorg_n:F3}", 1122, 824, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.mineralization:F3}", 1212, 730, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.sedorgn:F3}", 1163, 619, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.nplt:F3}", 1597, 609, "Arial", 17, "#ffffff", "right");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.act_sta_n:F3}", 1026, 667, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.denit:F3}", 1499, 433, "Arial", 17, "#000000", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.fertn:F3}", 1800, 358, "Arial", 17, "#000000", "right");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.volatilization:F3}", 2086, 438, "Arial", 17, "#000000", "right");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.fixn:F3}", 1427, 374, "Arial", 17, "#000000", "right");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, "All units in kg/ha", 2014, 210, "Arial", 16, "#000000", "right");
                //add the error messages if there are any
                if (drawData.warnings["nb"].Count > 0) {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Visible;
                    uiListBoxWarningText.Visibility = Visibility.Visible;
                } else {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Hidden;
                    uiListBoxWarningText.Visibility = Visibility.Hidden;
                }
                //update the bottom losses info
                this.uiTotalNLoss.Text = $"{drawData.nLossesTotalLoss:F3}";
                this.uiOrganicN.Text = $"{drawData.nLossesOrgN:F3}";
                this.uiNitrateSurfaceRunoff.Text = $"{drawData.nLossesSurfaceRunoff:F3}";
                this.uiNitrateLateralFlow.Text = $"{drawData.nLossesLateralFlow:F3}";
                this.uiSolubilityRatioInRunoff.Text = $"{drawData.nLossesSolubilityRatio:F3}";
                this.uiTotalPLoss.Text = $"{drawData.pLossesTotalLoss:F3}";
                this.uiOrganicP.Text = $"{drawData.pLossesOrgP:F3}";
                this.uiSolublePSurfaceRunoff.Text = $"{drawData.pLossesSurfaceRunoff:F3}";
                this.uiSolubilityRatioInRunOff.Text = $"{drawData.pLossesSolubilityRatio:F3}";
                //now we add the error messages from the loss
                this.uiListBoxWarningText.Items.Clear();
                int countWarnings = 0;
                foreach (string validation in drawData.warnings["nb"]) {
                    // Only warnings whose text starts with "nitrogen" (any casing) are listed.
                    // Only the part after the last '~' is shown; for example, "Nitrogen~x~Too
                    // high" shows "Too high". A warning without '~' is shown whole.
                    if (validation.ToLower().StartsWith("nitrogen")) {
                        this.uiListBoxWarningText.Items.Add(validation.Split('~').Last());
                        countWarnings++;
                    }
                }
                // This gives the bottom row a 3:2 split between the losses and the warnings. For
                // example, with 1000 pixels available, 600 go to losses and 400 to warnings.
                this.uiWarningsColumn.Width = new GridLength(2.0, GridUnitType.Star);
                if (countWarnings > 0) {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Visible;
                } else {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Hidden;
                }
                //finally update the image source
                uiCheckNutrientsImage.ImageSource = toolboxFunctions.BitmapToImageSource(uiCheckNutrientsImageBitmap);
            });
        }
        public void drawPhosphorusCycle(modules.dataStructures.landuseData drawData, string selectedBG) {
            // base image
            Application.Current.Dispatcher.Invoke(() => {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                bool toggleDarkmode = false;
                if (mainWindow.uiNavigationArea.uiToggleButton.IsChecked.Value) {
                    toggleDarkmode = true;
                }
                Bitmap uiCheckNutrientsImageBitmap = openBitmap(modules.settings.AppBaseDirectory + "\\\\assets\\\\check\\\\nutrientsPhosphorus" + (toggleDarkmode ? "Dark" : "") + ".sbg");
                // These values share the nitrogen cycle's mineralization field and position. Both
                // diagrams must keep that label slot in the same place.
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.rsd_laborg_p:F3}", 1124, 827, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.mineralization:F3}", 1212, 730, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.sedorgp:F3}", 1161, 619, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.pplnt:F3}", 1699, 582, "Arial", 17, "#ffffff", "right");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.act_sta_p:F3}", 1775, 687, "Arial", 17, "#ffffff", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, $"{drawData.fertp:F3}", 1316, 347, "Arial", 17, "#000000", "left");
                uiCheckNutrientsImageBitmap = addTextToBitmap(uiCheckNutrientsImageBitmap, "All units in kg/ha", 2014, 210, "Arial", 16, "#000000", "right");
                //add the error messages if there are any
                if (drawData.warnings["nb"].Count > 0) {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Visible;
                    uiListBoxWarningText.Visibility = Visibility.Visible;
                } else {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Hidden;
                    uiListBoxWarningText.Visibility = Visibility.Hidden;
                }
                //update the bottom losses info
                this.uiTotalNLoss.Text = $"{drawData.nLossesTotalLoss:F3}";
                this.uiOrganicN.Text = $"{drawData.nLossesOrgN:F3}";
                this.uiNitrateSurfaceRunoff.Text = $"{drawData.nLossesSurfaceRunoff:F3}";
                this.uiNitrateLateralFlow.Text = $"{drawData.nLossesLateralFlow:F3}";
                this.uiSolubilityRatioInRunoff.Text = $"{drawData.nLossesSolubilityRatio:F3}";
                this.uiTotalPLoss.Text = $"{drawData.pLossesTotalLoss:F3}";
                this.uiOrganicP.Text = $"{drawData.pLossesOrgP:F3}";
                this.uiSolublePSurfaceRunoff.Text = $"{drawData.pLossesSurfaceRunoff:F3}";
                this.uiSolubilityRatioInRunOff.Text = $"{drawData.pLossesSolubilityRatio:F3}";
                //now we add the error messages from the loss
                this.uiListBoxWarningText.Items.Clear();
                int countWarnings = 0;
                foreach (string validation in drawData.warnings["nb"]) {
                    // This is the phosphorus counterpart of the nitrogen filter. Matching is on
                    // the lowercase prefix, and only the text after the last '~' is shown.
                    if (validation.ToLower().StartsWith("phosphorus")) {
                        this.uiListBoxWarningText.Items.Add(validation.Split('~').Last());
                        countWarnings++;
                    }
                }
                this.uiWarningsColumn.Width = new GridLength(2.0, GridUnitType.Star);
                if (countWarnings > 0) {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Visible;
                } else {
                    this.uiListBoxWarningHeader.Visibility = Visibility.Hidden;
                }
                //finally update the image source
                uiCheckNutrientsImage.ImageSource = toolboxFunctions.BitmapToImageSource(uiCheckNutrientsImageBitmap);
            });
        }
        private void viewPhosphorus(object sender, RoutedEventArgs e) {
            // Switching nutrient always redraws the overall average, even if a land-use category
            // is selected. The combo boxes keep their selection but no longer match the diagram.
            drawNutrientCycle("Overall", "Average"); //this will reset the whole thing..
            // Tab index 0 is Nitrogen and index 1 is Phosphorus, following the tab order in the
            // XAML.
            uiNutrientSelectionTabControl.SelectedIndex = 1;
        }
        private void viewNitrogen(object sender, RoutedEventArgs e) {
            drawNutrientCycle("Overall", "Average");
            uiNutrientSelectionTabControl.SelectedIndex = 0;
        }
        private void showLandUseControls(object sender, RoutedEventArgs e) {
            uiLanduseStackPannel.IsEnabled = true;
            // This redraws from whatever is already selected in the combo boxes, so re-enabling
            // restores the previous land-use view.
            actuateLandUseDrawing();
        }
        private void hideLandUseControls(object sender, RoutedEventArgs e) {
            uiLanduseStackPannel.IsEnabled = false;
            drawNutrientCycle("Overall", "Average");
        }
        private void displayLandUseData(object sender, EventArgs e) {
            Application.Current.Dispatcher.Invoke(() => {
                var mainWindow = ((MainWindow)Application.Current.MainWindow);
                uiLandUseSubSelection.Items.Clear();
                var selection = "";
                // The control reaches itself through the main window. This assumes it is the
                // instance hosted at uiModelCheck.uiNutrients.
                if (mainWindow.uiModelCheck.uiNutrients.uiLandUseSelection.SelectedItem != null) {
                    selection = mainWindow.uiModelCheck.uiNutrients.uiLandUseSelection.SelectedItem.ToString();
                } else {
                    mainWindow.uiModelCheck.uiNutrients.drawNutrientCycle("Overall", "Average");
                    // With no category selected, the subcategory box is cleared and disabled, and
                    // the overall view is drawn.
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                    return;
                }
                //now check if the whole thing is for average
                if (selection == "Overall") {
                    mainWindow.uiModelCheck.uiNutrients.drawNutrientCycle("Overall", "Average");
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                    return;
                }
                //otherwise we have to repopulate the subcategory thing then launch the whole thing again
                ObservableCollection<string> landuses = new ObservableCollection<string>();
                ObservableCollection<string> subCategories = new ObservableCollection<string>();
                foreach (int hru in mainWindow.hruDataLookup.Keys) {
                    if (!landuses.Contains(mainWindow.hruDataLookup[hru].landuse)) {
                        landuses.Add(mainWindow.hruDataLookup[hru].landuse);
                    }
                }
                foreach (string landuse in landuses) {
                    // Subcategories are distinct and kept in HRU order. A "-" marks a land use
                    // with no subcategory, so it never appears in the list.
                    if ((selection == mainWindow.bgCatLandUseLookup[landuse].category) && !subCategories.Contains(mainWindow.bgCatLandUseLookup[landuse].subcategory)
                        && (mainWindow.bgCatLandUseLookup[landuse].subcategory != "-")) {
                        subCategories.Add(mainWindow.bgCatLandUseLookup[landuse].subcategory);
                    }
                }
                //if the subcategories are more than one then put an average then put the subcategories
                if (subCategories.Count > 1) {
                    uiLandUseSubSelection.Items.Add("Average");
                }
                //if there are no subcategories dim them off and also wipe out the selection
                if (subCategories.Count == 0) {
                    uiLandUseSubSelection.SelectedIndex = -1;
                    uiLandUseSubSelection.IsEnabled = false;
                } else {
                    foreach (var subCat in subCategories) {
                        uiLandUseSubSelection.Items.Add(subCat);
                    }
                    // Selecting the first entry means the redraw below uses "Average" when there
                    // are several subcategories, or the only one otherwise.
                    uiLandUseSubSelection.SelectedIndex = 0;
                    uiLandUseSubSelection.IsEnabled = true;
                }
                //launch the whole thing again!
                actuateLandUseDrawing();
            });
        }
        private void drawLanduseSub(object sender, EventArgs e) {
            actuateLandUseDrawing();
        }
        public void actuateLandUseDrawing() {
            //check the category selection
            var selectedCat = "";
            // With no category selected, an empty string is passed. This takes the land-use path
            // rather than "Overall", and matches only a category with an empty name.
            if (uiLandUseSelection.SelectedItem != null) {
                selectedCat = uiLandUseSelection.SelectedItem.ToString();
            }
            var selectedSubcat = "Average";
            if (uiLandUseSubSelection.SelectedItem != null) {
                selectedSubcat = uiLandUseSubSelection.SelectedItem.ToString();
            }
            drawNutrientCycle(selectedCat, selectedSubcat);
        }
    }
}
