/*
 * Code-behind for a WPF page that lists plant communities, shows the plants of the selected one,
 * and lets the user add communities and add, edit or delete their plants. All data lives in the
 * MainWindow's plantCommunities dictionary, keyed by community name, and every handler reads the
 * selected name from uiAvailablePlantCommunities before touching it. The plant editor panel is
 * shown or collapsed by resizing grid rows, and its mode (add or update) is carried only by the
 * save button's Content text, which savePlantProperties and validatePlantCommunityPlant compare
 * against "Add Plant" and "Update Plant". Validation runs on every input change and is the only
 * thing that enables the save buttons, so the Parse calls in the save handlers expect inputs that
 * already passed the matching TryParse checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SWATPlusToolbox.modules;
using dataStructures = SWATPlusToolbox.modules.dataStructures;
using System.Windows;

namespace SWATPlusToolbox.views.pages.managementControls
{
    public partial class plantCommunities
    {
        // track if user is updating a plant or making a new one (null is new, val is existing val)
        public int? initialPlantIndex = null;

        /// <summary>
        /// Builds the page; the named ui controls used below exist only after InitializeComponent
        /// has run.
        /// </summary>
        public plantCommunities()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Button handler that hands off to toolboxFunctions.writeManagementData; nothing on this
        /// page is passed to it.
        /// </summary>
        private void writeManagementDataCom(object sender, RoutedEventArgs e)
        {
            toolboxFunctions.writeManagementData();
        }

        /// <summary>
        /// view to just see the available plant Communities
        /// </summary>
        public void showLandingView()
        {
            // Hides the editor controls and gives the editor row zero star height, so the
            // community list takes all the space.
            uiPlantEditorGrid.Visibility = Visibility.Hidden;
            uiPlantCommunitiesBuffer.Height = new GridLength(1, GridUnitType.Star); // no row buffer needed
            uiPlantCommunityEditor.Height = new GridLength(0, GridUnitType.Star); // hide row to collapse panel
        }

        /// <summary>
        /// hide add plant and edit plant button; show the plant editor
        /// </summary>
        public void showPlantEditorView()
        {
            // Reverses showLandingView: the editor controls become visible and the editor row gets
            // a fixed 140 pixel height instead of a star share.
            uiPlantEditorGrid.Visibility = Visibility.Visible;
            uiPlantCommunitiesBuffer.Height = new GridLength(1, GridUnitType.Star); // make sure row buffer is available
            uiPlantCommunityEditor.Height = new GridLength(140, GridUnitType.Pixel); // show full row
        }
        
        /// <summary>
        /// triggers when a different Plant Community is selected to show plant infos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void plantCommunitySelectionChanged(object? sender, EventArgs e)
        {
            // Clearing ItemsSource first means that, when no community is selected, the grid stays
            // empty instead of showing the previous community's plants.
            Application.Current.Dispatcher.Invoke(() =>
            {
                uiPlantCommunitiesGrid.ItemsSource = null;
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                // Returns with the grid already cleared when nothing is selected, since the
                // dictionary lookups below need a name.
                if (!(uiAvailablePlantCommunities.SelectedItem is string selectedName)) return;
                
                uiPlantCommunitiesGrid.ItemsSource = mainWindow.plantCommunities[selectedName].plants;
                uiRotYrInLabel.Content = mainWindow.plantCommunities[selectedName].rot_yr_ini.ToString();
                uiPlantCountLabel.Content = mainWindow.plantCommunities[selectedName].plants.Count.ToString();
                // Counts members whose lc_status is exactly "y"; with three plants of which two
                // have "y", the label reads "2 of 3".
                uiGrowingLabel.Content = $"{mainWindow.plantCommunities[selectedName].plants.Where(plant => plant.lc_status == "y").Count()} of {mainWindow.plantCommunities[selectedName].plants.Count()}";
                // Any change of community also collapses an open plant editor.
                showLandingView();
            });
        }

        /// <summary>
        /// view to make a new plant Community
        /// </summary>
        private void addPlantCommunity(object sender, RoutedEventArgs e)
        { newPlantCommunitiesTabs.SelectedIndex = 1; }
        
        /// <summary>
        /// exit creating a new plant Community
        /// </summary>
        private void leavePlantCommunityCreation(object sender, RoutedEventArgs e)
        { newPlantCommunitiesTabs.SelectedIndex = 0; }

        /// <summary>
        /// show the panel to update a plant's properties and attributes 
        /// </summary>
        private void editSelectedPlant(object sender, RoutedEventArgs e)
        {
            // Fills the editor from the plant selected in the grid; the grid's SelectedIndex is
            // used directly as an index into the community's plants list, because the grid is
            // bound to that list.
            Application.Current.Dispatcher.Invoke(() =>
            {
                showPlantEditorView();
                // Kept disabled until the fields are filled and validated below.
                uiSavePropertiesButton.IsEnabled = false;
                
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                
                var selectedPlanIndex = uiPlantCommunitiesGrid.SelectedIndex;
                // No plant selected in the grid: the editor shown a moment ago is collapsed again.
                if (selectedPlanIndex == -1)
                {
                    showLandingView();
                    return;
                }
                if (!(uiAvailablePlantCommunities.SelectedItem is string selectedName))
                {
                    showLandingView();
                    return;
                }

                var selectedPlantCommunity = mainWindow.plantCommunities[selectedName];

                //select the correct attributes
                foreach (string plantItem in uiPltName.Items)
                {
                    // Selects the dropdown entry whose text equals the stored plt_name; if none
                    // matches, the previous dropdown selection is left as it is.
                    if (plantItem == selectedPlantCommunity.plants[selectedPlanIndex].plt_name)
                    {
                        uiPltName.SelectedItem = plantItem;
                        break;
                    }
                }
                foreach (string plantItem in uiLcStatus.Items)
                {
                    if (plantItem == selectedPlantCommunity.plants[selectedPlanIndex].lc_status)
                    {
                        uiLcStatus.SelectedItem = plantItem;
                        break;
                    }
                }
                
                // fill the text boxes
                uiLaiInit.Text = selectedPlantCommunity.plants[selectedPlanIndex].lai_init.ToString();
                // Numbers are shown with the default ToString formatting, which the TryParse
                // checks in validatePlantCommunityPlant read back.
                uiBmInit.Text = selectedPlantCommunity.plants[selectedPlanIndex].bm_init.ToString();
                uiPhuInit.Text = selectedPlantCommunity.plants[selectedPlanIndex].phu_init.ToString();
                uiPlntPop.Text = selectedPlantCommunity.plants[selectedPlanIndex].plnt_pop.ToString();
                uiYrsInit.Text = selectedPlantCommunity.plants[selectedPlanIndex].yrs_init.ToString();
                uiRsdInit.Text = selectedPlantCommunity.plants[selectedPlanIndex].rsd_init.ToString();
                
                // This check still runs with the old initialPlantIndex and with the old button
                // text.
                uiSavePropertiesButton.IsEnabled = validatePlantCommunityPlant();
                uiSavePropertiesButton.Content = "Update Plant";
                // Remembers the dropdown index of the name being edited, so validation can find
                // and replace the original name; it is -1 when the stored name was not in the
                // dropdown.
                initialPlantIndex = uiPltName.SelectedIndex;
                // Validates again now that initialPlantIndex and the "Update Plant" mode are set,
                // so the duplicate check treats the plant as a rename rather than an addition.
                validatePlantProperties(new object(), e);
            });
        }

        /// <summary>
        /// create and add a new plant community
        /// </summary>
        private void saveNewPlantCommunity(object sender, RoutedEventArgs e)
        {
            // Adds an empty community (no plants) using the name and initial rotation year from
            // the creation tab.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                var plantCommunityName = uiNewPlantCommunityName.Text;
                // The name box is cleared before the duplicate check, so it is empty even when the
                // save is refused.
                uiNewPlantCommunityName.Text = "";
                
                // a failsafe to make sure there isn't already a plant of this name
                if (mainWindow.plantCommunities.ContainsKey(plantCommunityName)) { return; }

                // int.Parse throws on non-numeric text; the save button is only enabled after
                // validateNewPlantCommunityName has passed int.TryParse on this same box.
                mainWindow.plantCommunities.Add(plantCommunityName, new dataStructures.plantCommunity { pcom_name = plantCommunityName, rot_yr_ini = int.Parse(uiNewPlantCommunityRotYrIni.Text) });
                
                //update plant communities dropdown
                uiAvailablePlantCommunities.ItemsSource = null;
                // WPF does not allow the Items collection to be changed while ItemsSource is set,
                // so the binding is removed first and the list is rebuilt from the dictionary
                // keys.
                uiAvailablePlantCommunities.Items.Clear();
                // items are added one by one, as bindPlantCommunities adds them, so its Items.Clear keeps working
                foreach (string key in mainWindow.plantCommunities.Keys) uiAvailablePlantCommunities.Items.Add(key);

                // select new plant in dropdown
                uiAvailablePlantCommunities.SelectedItem = plantCommunityName;
                // Returns to the first tab, then refreshes the grid and labels for the community
                // just selected.
                newPlantCommunitiesTabs.SelectedIndex = 0;
                plantCommunitySelectionChanged(sender, new EventArgs());
            });
        }

        /// <summary>
        /// populate and save a new plant within a plant Community
        /// </summary>
        private void addPlant(object sender, RoutedEventArgs e)
        {
            // Puts the editor into add mode with every field empty; validation then fails on the
            // empty name and fields, so the save button starts disabled and each text box shows
            // "Invalid Input".
            Application.Current.Dispatcher.Invoke(() =>
            {
                // clear selected items
                uiPltName.SelectedIndex = -1;
                uiLcStatus.SelectedIndex = -1;
                
                uiLaiInit.Text = "";
                uiBmInit.Text = "";
                uiPhuInit.Text = "";
                uiPlntPop.Text = "";
                uiYrsInit.Text = "";
                uiRsdInit.Text = "";

                // Runs while Content still holds the previous mode; an empty plt_name makes the
                // result false either way.
                uiSavePropertiesButton.IsEnabled = validatePlantCommunityPlant();
                uiSavePropertiesButton.Content = "Add Plant";

                showPlantEditorView();
            });
        }

        /// <summary>
        /// save a plant's properties to the current plant Community
        /// </summary>
        private void savePlantProperties(object sender, RoutedEventArgs e)
        {
            // Builds a new member from the editor fields and either appends it or replaces the
            // grid-selected plant, depending on the button text.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                
                if (!(uiAvailablePlantCommunities.SelectedItem is string selectedName)) return;
                
                var selectedPlantCommunity = mainWindow.plantCommunities[selectedName];
                
                var plantCommunityMember = new dataStructures.plantCommunityMember();
                plantCommunityMember.plt_name = uiPltName.SelectedItem as string;
                plantCommunityMember.lc_status = uiLcStatus.SelectedItem as string;
                // Parse instead of TryParse: these values already passed
                // validatePlantCommunityPlant, which tests the same boxes with the same numeric
                // types.
                plantCommunityMember.lai_init = double.Parse(uiLaiInit.Text);
                plantCommunityMember.bm_init = double.Parse(uiBmInit.Text);
                plantCommunityMember.phu_init = double.Parse(uiPhuInit.Text);
                plantCommunityMember.plnt_pop = double.Parse(uiPlntPop.Text);
                plantCommunityMember.yrs_init = int.Parse(uiYrsInit.Text);
                plantCommunityMember.rsd_init = double.Parse(uiRsdInit.Text);

                // check if this is an update or new record
                if (uiSavePropertiesButton.Content.ToString() == "Add Plant") { selectedPlantCommunity.plants.Add(plantCommunityMember); }
                else
                {
                    // In update mode the target is whatever row is selected in the grid at save
                    // time, and the whole member object is replaced.
                    var selectedPlanIndex = uiPlantCommunitiesGrid.SelectedIndex;
                    selectedPlantCommunity.plants[selectedPlanIndex] = plantCommunityMember;
                }

                // The plants list is the same object before and after the change, so the grid is
                // unbound and rebound to make it show the edited contents.
                uiPlantCommunitiesGrid.ItemsSource = null;
                uiPlantCommunitiesGrid.ItemsSource = selectedPlantCommunity.plants;
                uiRotYrInLabel.Content = selectedPlantCommunity.rot_yr_ini.ToString();
                uiPlantCountLabel.Content = selectedPlantCommunity.plants.Count.ToString();
                uiGrowingLabel.Content = $"{selectedPlantCommunity.plants.Where(plant => plant.lc_status == "y").Count()} of {selectedPlantCommunity.plants.Count()}";
                showLandingView();
                // Clears the remembered name index so a later validation does not treat a stale
                // index as the plant being renamed.
                initialPlantIndex = null;
            });
        }

        /// <summary>
        /// validate page for proper inputs and config
        /// </summary>
        private void validatePlantProperties(object sender, EventArgs e)
        {
            // Shared by the editor's change events; each overload only recomputes whether the save
            // button is enabled.
            uiSavePropertiesButton.IsEnabled = validatePlantCommunityPlant();
        }

        private void validatePlantProperties(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            uiSavePropertiesButton.IsEnabled = validatePlantCommunityPlant();
        }

        /// <summary>
        /// validate plant editor
        /// </summary>
        /// <returns></returns>
        private bool validatePlantCommunityPlant()
        {
            // Collects every failure instead of stopping at the first, so each invalid field gets
            // its helper text in one pass.
            bool valid = true;

            if (uiPltName.SelectedItem == null)
            {
                // With no plant name chosen, the hint just shows the field name and the duplicate
                // check is skipped.
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPltName, "plt_name");
                valid = false;
            }
            else
            {
                string selectedPlantName = uiPltName.SelectedItem.ToString();
                
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                // Without a selected community this returns false right away, leaving the numeric
                // fields' helper texts as they were.
                if (!(uiAvailablePlantCommunities.SelectedItem is string selectedName)) return false;
                
                var selectedPlantCommunity = mainWindow.plantCommunities[selectedName];
                
                // we need to prepare the object as if the update is in effect
                List<string> validationNames = new List<string>();

                // Builds the community's plant names as they would be after the save, then checks
                // that list for repeats.
                if (uiSavePropertiesButton.Content.ToString() == "Update Plant")
                {
                    // check as though the plant was a new addition
                    if (!initialPlantIndex.HasValue || initialPlantIndex < 0 || initialPlantIndex >= uiPltName.Items.Count)
                    {
                        // Without a usable original index the edit is checked like an addition, so
                        // the plant's current name also counts against it.
                        validationNames.AddRange(selectedPlantCommunity.plants.Select(member => member.plt_name));
                        validationNames.Add(selectedPlantName);
                    }
                    // updates the members data for validation
                    else
                    {
                        // The original name comes from the dropdown entry at the remembered index,
                        // not from the plants list.
                        var initialField = uiPltName.Items[initialPlantIndex.Value].ToString();
                        bool renamed = false;
                        
                        foreach (var member in selectedPlantCommunity.plants)
                        {
                            // Only the first member with the original name is swapped for the new
                            // name. Example: plants [corn, soy], editing corn into soy gives [soy,
                            // soy] and fails; editing corn into wheat gives [wheat, soy] and
                            // passes; keeping corn gives [corn, soy] and passes.
                            if (!renamed && member.plt_name == initialField)
                            {
                                validationNames.Add(selectedPlantName);
                                renamed = true;
                            }
                            else { validationNames.Add(member.plt_name); }
                        }

                        // If no member carries the original name, the new name is added as an
                        // extra entry.
                        if (!renamed) { validationNames.Add(selectedPlantName); } // handles the rename case
                    }
                }
                else { validationNames.AddRange(selectedPlantCommunity.plants.Select(member => member.plt_name)); validationNames.Add(selectedPlantName); }

                // check for duplicate names
                if (validationNames.GroupBy(name => name).Any(group => group.Count() > 1))
                {
                    // The message wording depends on the mode, read again from the button text.
                    valid = false;
                    string errorMessage = uiSavePropertiesButton.Content.ToString() == "Update Plant" ? "Plant already exists!" : "Plant already added!";
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPltName, errorMessage);
                }
                else
                {
                    // On success the hint shows the name turned into readable text by
                    // toolboxFunctions.getFriendlyName.
                    var friendlyName = toolboxFunctions.getFriendlyName(selectedPlantName);
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPltName, $"plt_name: {friendlyName}");
                }
            }
            
            // none of these can be null from drop downs, so they are boolean
            if (uiLcStatus.SelectedItem == null) { valid = false; }
            
            // validate numerical inputs
            if (!double.TryParse(uiLaiInit.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiLaiInit, "Invalid Input"); valid = false; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiLaiInit, "lai_init"); }
            // Each numeric box is tested with the same type that savePlantProperties later parses
            // with: double, except yrs_init, which must be an integer.
            if (!double.TryParse(uiBmInit.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiBmInit, "Invalid Input"); valid = false; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiBmInit, "bm_init"); }
            if (!double.TryParse(uiPhuInit.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPhuInit, "Invalid Input"); valid = false; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPhuInit, "phu_init"); }
            if (!double.TryParse(uiPlntPop.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPlntPop, "Invalid Input"); valid = false; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiPlntPop, "plnt_pop"); }
            if (!int.TryParse(uiYrsInit.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiYrsInit, "Invalid Input"); valid = false; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiYrsInit, "yrs_init"); }
            if (!double.TryParse(uiRsdInit.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiRsdInit, "Invalid Input"); valid = false; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiRsdInit, "rsd_init"); }
            
            // Becomes the save button's IsEnabled in every caller.
            return valid;
        }
        
        /// <summary>
        /// handles input validation for new plant community form.
        /// </summary>
        private void validateNewPlantCommunityName(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Checks run in a fixed order and stop at the first failure, each disabling the save
            // button and showing its own message; a passing check clears the message before the
            // next one runs.
            MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

            // Without a project name the save button is always disabled, whatever is typed.
            if (mainWindow.current_project.project_name == null) { if (uiSavePlantCommunityButton != null) { uiSavePlantCommunityButton.IsEnabled = false; } return; } // do not allow use in new form tab
            // The length check comes before the digit check, so Text[0] always has a character to
            // read.
            if (uiNewPlantCommunityName.Text.Length < 8) { uiSavePlantCommunityButton.IsEnabled = false; MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, "8 characters minimum"); return; } // length check
                else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, ""); } // clear message
            // Spaces get their own message even though the later pattern would also reject them.
            if (uiNewPlantCommunityName.Text.Contains(" ")) { uiSavePlantCommunityButton.IsEnabled = false; MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, "No spaces allowed"); return; } // spaces not allowed - filename
                else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, ""); }
            // Example: "1cornsoy" has 8 characters and no spaces but fails here.
            if (char.IsDigit(uiNewPlantCommunityName.Text[0])) { uiSavePlantCommunityButton.IsEnabled = false; MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, "Cannot start with a number"); return; }
                else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, ""); }
            // Matches the ContainsKey check in saveNewPlantCommunity, which refuses an existing
            // name again at save time.
            if (mainWindow.plantCommunities.ContainsKey(uiNewPlantCommunityName.Text)) { uiSavePlantCommunityButton.IsEnabled = false; MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, "Name already exists"); return; }
                else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, ""); } // clear message
            // Only letters, digits and underscores are accepted; for example "corn-soy1" fails
            // here with "No special characters".
            if (!System.Text.RegularExpressions.Regex.IsMatch(uiNewPlantCommunityName.Text, "^[a-zA-Z0-9_]+$")) { uiSavePlantCommunityButton.IsEnabled = false; MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, "No special characters"); return; }
                else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityName, ""); } // clear message

            // The rotation year must be an integer because saveNewPlantCommunity reads it with
            // int.Parse.
            if (!int.TryParse(uiNewPlantCommunityRotYrIni.Text, out _)) { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityRotYrIni, "Invalid"); uiSavePlantCommunityButton.IsEnabled = false; return; }
            else { MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNewPlantCommunityRotYrIni, ""); }
            
            // passes checks; make visible
            uiSavePlantCommunityButton.IsEnabled = true;
        }

        /// <summary>
        /// remove a plant from the current plant Community
        /// </summary>
        private void deleteSelectedPlant(object sender, RoutedEventArgs e)
        {
            // Removes the plant selected in the grid; its SelectedIndex lines up with the plants
            // list because the grid is bound to it.
            Application.Current.Dispatcher.Invoke(() =>
            {
                showPlantEditorView();

                // The editor is opened and the save button disabled, then landing view is restored
                // on every path.
                uiSavePropertiesButton.IsEnabled = false;
                
                MainWindow mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                
                var selectedPlanIndex = uiPlantCommunitiesGrid.SelectedIndex;
                if (selectedPlanIndex == -1)
                {
                    showLandingView();
                    return;
                }
                if (!(uiAvailablePlantCommunities.SelectedItem is string selectedName))
                {
                    showLandingView();
                    return;
                }
                // RemoveAt changes the list in place; the grid only shows the change after it is
                // rebound below.
                mainWindow.plantCommunities[selectedName].plants.RemoveAt(selectedPlanIndex);
                var selectedPlantCommunity = mainWindow.plantCommunities[selectedName];
                // Rebinds the grid and the count labels, so both reflect the removal.
                plantCommunitySelectionChanged(this, EventArgs.Empty);
                showLandingView();
            });
        }

        // some validation functions for incoming events
        private void validatePlantProperties(object sender, System.Windows.Input.ManipulationCompletedEventArgs e) { uiSavePropertiesButton.IsEnabled = validatePlantCommunityPlant(); }
        /// <summary>
        /// Choosing a new plant collapses the editor back to the landing view.
        /// </summary>
        private void newPlantSelected(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            showLandingView();
        }
        private void plantCommunityLandUseChanged(object? sender, EventArgs e)
        {
        }
    }
}
