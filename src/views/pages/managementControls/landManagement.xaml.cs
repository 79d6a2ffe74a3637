/*
 * Binds each land use to a management schedule kept in the main window's dictionaries and lets the
 * user inspect and edit that schedule. Picking a land use looks up its mgt key in
 * mainWindow.landuseDataLookup, resolves the managementEntry from mainWindow.managementEntries,
 * and binds its decision tables and schedule actions to the lists. Changing the attached-schedule
 * combo asks for confirmation, writes the new key back into the lookup and then reruns the land
 * use refresh. New schedules are named and validated on a second tab and added to
 * managementEntries, and picking an operation fills the summary text or the editor fields. The
 * string "null" marks a land use with no schedule, and most work runs inside Dispatcher.Invoke on
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;

namespace SWATPlusToolbox.views.pages.managementControls {
    public partial class landManagement : UserControl {

        /// <summary>
        /// Entry for the current land use's schedule, or null when its mgt is "null";
        /// bindLandUseManagementInit reads it to leave out tables already attached.
        /// </summary>
        public managementEntry? selectedEntry;
        public decisionTable? selectedDecisionTable;
        /// <summary>
        /// Holds the literal string "null" rather than a null reference, matching the first item
        /// that landUseSelectionChanged always puts in the schedule combo.
        /// </summary>
        private string selectedOperationScheduleKey = "null";
        private string selectedDecisionTableType = "lum";

        /// <summary>
        /// -1 means no row selected, following the WPF SelectedIndex convention.
        /// </summary>
        private int conditionSelectedIndex = -1;
        private int actionSelectedIndex = -1;

        public Dictionary<string, double> landUseProportionDictArea = new();
        public Dictionary<string, int> landUseProportionDictCount = new();
        public ObservableCollection<xyPoint> landUseProportionChart { get; set; } = new();
        public landManagement() => InitializeComponent();

        //LandUse and Management Section Relation Begin
        public void landUseSelectionChanged(object sender, EventArgs e) {
            // Invoke runs the delegate synchronously on the UI thread, so callers such as
            // changeManagememntSchedule and saveNewManagementSchedule see the refreshed lists once
            // this returns.
            Application.Current.Dispatcher.Invoke(delegate {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow!;
                landuseLookups? lu = uiAvailableLandUses.SelectedItem as landuseLookups;
                // Clears all per-selection state first; combo item 0 is always "null", so
                // SelectedIndex 0 means "no schedule".
                selectedEntry = null;
                selectedOperationScheduleKey = "null";
                uiAttachedManagementSchedule.Items.Clear();
                uiAttachedManagementSchedule.Items.Add("null");
                uiScheduleDecisionTables.ItemsSource = null;
                int indexCounter = 0;
                // Assumes a land use is selected, because lu! is dereferenced. The code "null" is
                // the unknown land use, which never gets a schedule.
                if (lu!.code == "null") {
                    uiAttachedManagementSchedule.SelectedIndex = 0;
                    uiOperationSchedule.ItemsSource = null;
                }
                else {
                    if (mainWindow.landuseDataLookup[lu.code].mgt == "null") {
                        uiAttachedManagementSchedule.SelectedIndex = 0;
                        uiOperationSchedule.ItemsSource = null;
                    }
                    else if (String.IsNullOrEmpty(mainWindow.landuseDataLookup[lu.code].mgt)) {
                        mainWindow.landuseDataLookup[lu.code].mgt = "null";
                        uiScheduleDecisionTables.ItemsSource = null;
                        uiOperationSchedule.ItemsSource = null;
                        uiAttachedManagementSchedule.SelectedIndex = 0;
                    }
                    else {
                        // Indexing throws if the mgt key names no entry in managementEntries.
                        selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[lu.code].mgt];
                        uiScheduleDecisionTables.ItemsSource = selectedEntry.decisionTables;
                        uiOperationSchedule.ItemsSource = selectedEntry.scheduleActions;
                    }
                }
                // Counter starts at 1 because "null" occupies index 0. For example, with keys A
                // and B and mgt "B", B is added at index 2 and becomes the selection.
                indexCounter += 1;
                foreach (string scheduleKey in mainWindow.managementEntries.Keys) {
                    uiAttachedManagementSchedule.Items.Add(scheduleKey);
                    if (lu.code != "null") {
                        if (scheduleKey == mainWindow.landuseDataLookup[lu!.code].mgt) {
                            selectedOperationScheduleKey = scheduleKey;
                            uiAttachedManagementSchedule.SelectedIndex = indexCounter;
                        }
                    }
                    indexCounter += 1;
                }

                // Returns the editor to an empty state with Save disabled, so a previous land
                // use's operation cannot be saved against this one.
                uiManagementSelectionTabControl.SelectedIndex = 0;
                bindLandUseManagementInit();
                uiOperationSchedule.SelectedItem = null;

                uiLandManagementGeneralEditorSection.SelectedIndex = 0;
                uiOpTyp.SelectedIndex = -1;
                uiDay.Text = "";
                uiMon.Text = "";
                uiOpData3.Text = "";
                uiOpData1.SelectedIndex = -1;
                uiOpData2.SelectedIndex = -1;
                uiOperationSchedule.SelectedIndex = -1;
                uiSaveOperationButton.IsEnabled = false;
                uiSaveOperationButton.Content = "Save";
                showLandUseDetails();
                // Refreshes the map only when the map switch is on and the project is in QSWAT
                // structure.
                if (uiMapSwitch.IsChecked == true && mainWindow.is_in_qswat_structure) {
                    landManagementMapActivate(sender, new RoutedEventArgs());
                }
            });
        }
        private void changeManagememntSchedule(object sender, EventArgs e) {
            Application.Current.Dispatcher.Invoke(delegate {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow!;
                landuseLookups? lu = uiAvailableLandUses.SelectedItem as landuseLookups;
                // Nothing is selected right after Items.Clear in landUseSelectionChanged, so this
                // exits early.
                if (uiAttachedManagementSchedule.SelectedIndex < 0) return;
                // No change when the selection already equals the stored key. This also keeps the
                // refresh in landUseSelectionChanged, which sets SelectedIndex to the stored
                // schedule, from raising a prompt.
                if (uiAttachedManagementSchedule.SelectedItem.ToString() == mainWindow.landuseDataLookup[lu!.code].mgt) return;
                infoDialog prompt = new infoDialog();
                prompt.Height = 250;
                prompt.Width = 440;
                prompt.paint();
                ObservableCollection<string> messageButtons = [
                "Ok"
                ];

                // The unknown land use cannot take a schedule, so the combo is reset to "null" and
                // nothing is stored.
                if (lu.code == "null") {
                    prompt = new infoDialog();
                    prompt.Height = 250;
                    prompt.Width = 440;
                    prompt.showMessage("Cannot assign management schedule!", "Unknown Land Use Type",
                            "You cannot assign a management schedule to the 'Unknown' land use type. Please select a valid land use type and try again.", messageButtons, "information");
                    prompt.ShowDialog();
                    prompt = null;
                    uiAttachedManagementSchedule.SelectedIndex = 0;
                    return;
                }


                // Rebinds from the stored key before asking, so a "No" answer leaves the previous
                // schedule's tables shown.
                selectedEntry = null;
                uiScheduleDecisionTables.ItemsSource = null;

                if (mainWindow.landuseDataLookup[lu.code].mgt != "null") {
                    selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[lu.code].mgt];
                    uiScheduleDecisionTables.ItemsSource = selectedEntry.decisionTables;
                }
                // A subcategory of "-" means none. "Crop" with "-" reads "Crop", while "Crop" with
                // "Corn" reads "Crop - Corn".
                string luSub = lu.subcategory == "-" ? "" : " - " + lu.subcategory;


                messageButtons = [
                "Yes",
                "No"
                ];
                // Reuses the dialog painted above, with Yes/No buttons in place of the Ok list.
                prompt.showMessage("Attention!", "Change the management schedule?",
                        $"This action will assign to the selected landuse, '{lu.category}{luSub}' the new management schedule, '{uiAttachedManagementSchedule.SelectedItem.ToString()}' along with its operation schedules and attached decision tables. Do you want to proceed?",
                        messageButtons, "question", true);

                prompt.ShowDialog();
                // Only a confirmed answer writes the key; choosing "null" detaches the schedule
                // and clears the bound tables.
                if (prompt.Yes == true) {
                    mainWindow.landuseDataLookup[lu.code].mgt = uiAttachedManagementSchedule.SelectedItem.ToString();
                    if (mainWindow.landuseDataLookup[lu.code].mgt != "null") {
                        selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[lu.code].mgt];
                        uiScheduleDecisionTables.ItemsSource = selectedEntry.decisionTables;

                    }
                    else {
                        selectedEntry = null;
                        uiScheduleDecisionTables.ItemsSource = null;
                    }


                }
                prompt = null;
                // Reselects the combo item equal to the stored key, which puts the combo back on
                // the old schedule after a "No".
                foreach (string item in uiAttachedManagementSchedule.Items) {
                    if (item == mainWindow.landuseDataLookup[lu.code].mgt) uiAttachedManagementSchedule.SelectedItem = item;
                }
                if (selectedEntry != null) {
                    uiScheduleDecisionTables.ItemsSource = selectedEntry.decisionTables;
                }
                // Recomputes the attachable tables, then runs the full land use refresh, which
                // rebuilds the combo and the operation list.
                bindLandUseManagementInit();
                landUseSelectionChanged(new object(), e);
            });
            return;
        }
        public void bindLandUseManagementInit() {
            Application.Current.Dispatcher.Invoke(delegate {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow!;
                // Each call rebuilds both lists from scratch.
                uiAttachableDecisionTables.Items.Clear();
                ObservableCollection<decisionTable> landUseManagementTables = new ObservableCollection<decisionTable>();
                // Only decision tables whose type is "lum" are offered here.
                foreach (string key in mainWindow.decisionTablesLookUp.Keys) {
                    if (mainWindow.decisionTablesLookUp[key].type == "lum") landUseManagementTables.Add(mainWindow.decisionTablesLookUp[key]);
                }
                // Passes the attached tables (or an empty collection when no entry is selected)
                // and the lum tables to removeEntries. The result fills uiAttachableDecisionTables
                // with names and uiAvailableDecisionTables with the table objects.
                ObservableCollection<decisionTable> filteredDecisionTables = toolboxFunctions.removeEntries(selectedEntry != null ? selectedEntry.decisionTables : new ObservableCollection<decisionTable>(), landUseManagementTables);
                foreach (decisionTable decisionTable in filteredDecisionTables) {
                    uiAttachableDecisionTables.Items.Add(decisionTable.name);
                }
                uiAvailableDecisionTables.ItemsSource = filteredDecisionTables;
            });
        }
        private void addManagementSchedule(object sender, RoutedEventArgs e) {
            // Tab 1 holds the new-schedule form; tab 0 is the land use view that saving and going
            // back return to.
            uiManagementSelectionTabControl.SelectedIndex = 1;
            showLandingView();
        }
        /// <summary>
        /// Runs on each key event and gates the save button. Length is checked before spaces: "abc"
        /// gives the length message, while "my sched" (8 characters) gives the spaces message.
        /// </summary>
        private void checkManagementScheduleValidName(object sender, KeyEventArgs e) {
            string input = uiNameOfNewManagementSchedule.Text;

            if (input.Length < 8) {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNameOfNewManagementSchedule, (input.Length == 0) ? "Name Cannot be empty" : "Name should be atleast 8 Characters");
                uiNameOfNewManagementSchedule.Foreground = Brushes.Red;
                uiSaveNewManagementButton.IsEnabled = false;
                return;
            }

            // Only the space character is rejected; other whitespace passes.
            if (input.Contains(" ")) {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNameOfNewManagementSchedule, "Name cannot have spaces");
                uiNameOfNewManagementSchedule.Foreground = Brushes.Red;
                uiSaveNewManagementButton.IsEnabled = false;
                return;
            }

            // If all checks pass
            MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiNameOfNewManagementSchedule, "");
            uiNameOfNewManagementSchedule.Foreground = Brushes.Black;
            uiSaveNewManagementButton.IsEnabled = true;

        }


        private void saveNewManagementSchedule(object sender, RoutedEventArgs e) {
            Application.Current.Dispatcher.Invoke(delegate {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow!;
                string schedulename = uiNameOfNewManagementSchedule.Text;
                // Duplicate names are refused by key lookup, so the dictionary's own comparer
                // decides what counts as a duplicate.
                if (mainWindow.managementEntries.ContainsKey(schedulename)) {
                    infoDialog prompt = new infoDialog() { Height = 250, Width = 440 };
                    prompt.paint();
                    ObservableCollection<string> messageButtons = [
                    "Ok"
                    ];
                    prompt.showMessage("Cannot save new management schedule!", "Duplicate Name",
                            "The name '" + schedulename + "' already exists in the management schedules. Please choose a different name and try again.", messageButtons, "information");
                    prompt.ShowDialog();
                    return;
                }
                // A new schedule starts with empty action and decision table lists, so binding it
                // shows empty lists rather than null.
                managementEntry me = new managementEntry();
                me.name = schedulename;
                me.scheduleActions = [];
                me.decisionTables = [];
                mainWindow.managementEntries.Add(schedulename, me);
                uiNameOfNewManagementSchedule.Text = "";
                uiManagementSelectionTabControl.SelectedIndex = 0;
                // Refreshes the land use view so the new key appears in the schedule combo. The
                // new schedule is not attached to the land use here.
                landUseSelectionChanged(new object(), new EventArgs());
            });
        }

        private void backWithoutSavingNewManagementSchedule(object sender, RoutedEventArgs e) {
            uiManagementSelectionTabControl.SelectedIndex = 0;
        }

        private void showOperationDetails(object sender, SelectionChangedEventArgs e) {


            // Clears the decision table selections so the operation details pane is the only one
            // that applies.
            uiScheduleDecisionTables.SelectedItem = null;
            uiAvailableDecisionTables.SelectedItem = null;
            showOperationDetailsSection();
            var currAction = uiOperationSchedule.SelectedItem as scheduleAction;
            if (currAction != null) {
                // The summary sentence is built by toolboxFunctions.getOperationSentence and is
                // blank when no operation is selected.
                uiOperationSummaryText.Text = toolboxFunctions.getOperationSentence(currAction);
            }
            else {
                uiOperationSummaryText.Text = "";
            }


        }


        private void editSelectedOperation(object sender, RoutedEventArgs e) {
            showOperationEditSection();
            Application.Current.Dispatcher.Invoke(delegate {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow!;
                // A direct cast of a null SelectedItem yields null, which the check below skips.
                scheduleAction rs = (scheduleAction)uiOperationSchedule.SelectedItem;
                if (rs != null) {
                    // Selects the operation type by string match; if nothing matches, the previous
                    // selection stays.
                    for (int i = 0; i < uiOpTyp.Items.Count; i++) {
                        if (uiOpTyp.Items[i].ToString() == rs.operation) {
                            uiOpTyp.SelectedIndex = i;
                            break;
                        }
                    }
                    // Runs before uiOpData1 and uiOpData2 are searched, so those searches see
                    // whatever items it leaves in those controls.
                    validateScheduleOperationRoot(new object(), new EventArgs());
                    uiMon.Text = rs.mon.ToString();
                    uiDay.Text = rs.day.ToString();
                    uiOpData3.Text = rs.opAmount.ToString();
                    // Object and method are matched only for operations present in operationsTree;
                    // otherwise both selections are cleared.
                    if (mainWindow.operationsTree.ContainsKey(rs.operation)) {
                        for (int i = 0; i < uiOpData1.Items.Count; i++) {
                            if (uiOpData1.Items[i].ToString() == rs.opObject) {
                                uiOpData1.SelectedIndex = i;
                                break;
                            }
                        }
                        for (int i = 0; i < uiOpData2.Items.Count; i++) {
                            if (uiOpData2.Items[i].ToString() == rs.opMethod) {
                                uiOpData2.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    else {
                        uiOpData1.SelectedIndex = -1;
                        uiOpData2.SelectedIndex = -1;
                    }

                    // Re-checks the filled fields, which can enable the save button.
                    validateScheduleOperationInput();
                    // Reaches the editor through the main window's landManagement instance rather
                    // than this, and relabels Save as "Update" because an existing row is being
                    // edited.
                    mainWindow.uiManagementSettings.uiLandManagement.uiOperationEditingGrid.Visibility = Visibility.Visible;
                    mainWindow.uiManagementSettings.uiLandManagement.uiSaveOperationButton.Content = "Update";
                }
            });


        }

    }
}
