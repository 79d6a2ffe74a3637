/*
 * Event handlers for the land-management page: editing the operation schedule of the management
 * entry behind the selected land use, attaching, detaching and deleting decision tables, and
 * filling the condition and action editor combos. Most handlers run their body through the UI
 * dispatcher and reach shared state on MainWindow, mainly managementEntries, landuseDataLookup,
 * operationsTree, decisionTablesLookUp, conditionsTree and actionsTree. A land use is mapped to
 * its schedule by using landuseDataLookup[code].mgt as the key into managementEntries, and that
 * entry is kept in the shared field selectedEntry. After changing data, most handlers call
 * landUseSelectionChanged with placeholder arguments so the views for the current land use are
 * rebuilt. The Content text of uiSaveOperationButton ("Save" or "Update") decides whether
 * saveOperation appends a row or replaces the selected one.
 */
using MaterialDesignThemes.Wpf;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SWATPlusToolbox.views.pages.managementControls
{
    /// <summary>
    /// Interaction logic for landManagement.xaml
    /// </summary>
    public partial class landManagement
    {
        // Landing view common functions

        /// <summary>
        /// Landing View -> Available Land Uses -> Schedule operation -> delete selected operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteSelectedOperation(object sender, RoutedEventArgs e)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the control
            // reads and the list change below happen in order before the handler returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // The row is removed by its position, not by reference, so this index must line up
                // with the entry's scheduleActions list shown in the grid.
                int currentIndex = uiOperationSchedule.SelectedIndex;
                scheduleAction currentOperation = uiOperationSchedule.SelectedItem as scheduleAction;
                landuseLookups lucode = uiAvailableLandUses.SelectedItem as landuseLookups;
                // selectedEntry is refreshed from the selected land use before the selection
                // check, so it is updated even when the delete is then cancelled.
                selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[lucode.code].mgt];

                // With no row selected the user gets an information dialog and the schedule is
                // left as it was.
                if (currentOperation == null)
                {
                    modules.toolboxFunctions.showInfoDialog("Please select an Operation to delete!", "No Operation Selected", "information", "ok", -1, -1);
                    return;
                }

                // Removes by position from the entry's own collection. For example, selecting the
                // third row (index 2) removes scheduleActions[2], and later rows move up by one.
                mainWindow.managementEntries[mainWindow.landuseDataLookup[lucode.code].mgt].scheduleActions.RemoveAt(currentIndex);

                // Clears the grid selection so no row stays selected after the removal.
                uiOperationSchedule.SelectedIndex = -1;

                // Placeholder sender and arguments are enough to trigger the redraw for the
                // current land use, which shows the shortened schedule.
                landUseSelectionChanged(new object(), new EventArgs());
            });
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Schedule operation -> Schedule operation root data changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void validateScheduleOperationRoot(object sender, EventArgs e)
        {
            // Runs when the operation type changes and rebuilds the two dependent combos from the
            // operationsTree branch for that type.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                string selectedOp = uiOpTyp.SelectedItem as string;

                // The return below exits only the lambda. validateScheduleOperationInput after the
                // block still runs, even when no type is selected.
                if (selectedOp == null)
                {
                    uiSaveOperationButton.IsEnabled = false;
                    return;
                }
                
                // Both combos are cleared before filling so options from a previously chosen
                // operation type do not build up. Clearing also drops any earlier choice in them.
                uiOpData1.Items.Clear();
                uiOpData2.Items.Clear();

                // operationsTree[selectedOp] must exist for every type listed in uiOpTyp,
                // otherwise the indexer throws. Only the "opdata1" and "opdata2" sub-keys are
                // optional.
                if (mainWindow.operationsTree[selectedOp].ContainsKey("opdata1"))
                {
                    for (int i = 0; i < mainWindow.operationsTree[selectedOp]["opdata1"].Count; i++)
                    {
                        uiOpData1.Items.Add(mainWindow.operationsTree[selectedOp]["opdata1"][i]);
                    }
                }
                else
                {
                    // When the operation type has no opdata1 list, the only choice offered is the
                    // literal string "null", the same text saveOperation stores for an empty
                    // selection.
                    uiOpData1.Items.Add("null");
                }

                if (mainWindow.operationsTree[selectedOp].ContainsKey("opdata2"))
                {
                    for (int i = 0; i < mainWindow.operationsTree[selectedOp]["opdata2"].Count; i++)
                    {
                        uiOpData2.Items.Add(mainWindow.operationsTree[selectedOp]["opdata2"][i]);
                    }
                }
                else
                {
                    // Same "null" placeholder for an operation type without an opdata2 list.
                    uiOpData2.Items.Add("null");
                }

            });

            // Re-checks the whole form after the combos change, so the save button reflects the
            // new, emptied choices.
            validateScheduleOperationInput();
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Schedule operation -> save operation to O schedule
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveOperation(object sender, RoutedEventArgs e)
        {

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Update mode needs a selected row to replace. Without one, a dialog is shown and
                // nothing is saved.
                if ((string)uiSaveOperationButton.Content == "Update" && uiOperationSchedule.SelectedItem == null)
                {
                    infoDialog updateError = new infoDialog()
                    {
                        Height = 250,
                        Width = 440
                    };
                    updateError.paint();
                    ObservableCollection<string> updateErrorButtons = new ObservableCollection<string>() { "Ok" };
                    updateError.showMessage("Cannot update operation", "No Operation Selected", "Failed to update an operation because the current selection cannot be determined. Please select an operation to update", updateErrorButtons, "information", false);
                    updateError.ShowDialog();

                    return;
                }

                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // Resolves the management entry for the selected land use. Its name is used below
                // to find which entries get the new schedule.
                landuseLookups lucode = uiAvailableLandUses.SelectedItem as landuseLookups;
                selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[lucode.code].mgt];
                // A fresh collection is built and then assigned in place of the entry's schedule,
                // rather than editing the existing list in place.
                ObservableCollection<scheduleAction> updatedOpSchedule = new ObservableCollection<scheduleAction>();

                if ((string)uiSaveOperationButton.Content == "Update")
                {
                    // Copies the displayed rows in order. Every row except the selected one is
                    // carried over unchanged.
                    for (int i = 0; i < mainWindow.uiManagementSettings.uiLandManagement.uiOperationSchedule.Items.Count; i++)
                    {
                        scheduleAction item = 
                            (scheduleAction)mainWindow.uiManagementSettings.uiLandManagement.uiOperationSchedule.Items[i];

                        // The selected row is found by comparing each item with == against the
                        // grid's SelectedItem, and only that row is rebuilt from the form.
                        if (item == (scheduleAction)uiOperationSchedule.SelectedItem)
                        {
                            // Operations scheduled by heat units need confirmation. "Yes" sets the
                            // old item's heatUnits to 0 so the new row is timed by day and month.
                            // "No" returns and discards updatedOpSchedule, so the schedule is
                            // unchanged.
                            if (item.heatUnits > 0)
                            {
                                infoDialog warning = new infoDialog()
                                {
                                    Height = 250,
                                    Width = 440
                                };
                                warning.paint();
                                ObservableCollection<string> cautionButtons = new ObservableCollection<string>() { "Yes", "No" };
                                warning.showMessage("Limited Support for HU_SCH!", "Limited Support for HU_SCH", "The operation you are trying to update has heat unit scheduling. SWAT+ Toolbox does not support heat unit scheduling in operations to prevent confusion between 'base zero' and 'plant' heat units. If you click 'Yes', scheduling will be based on the day and month you have specified. Do you want to continue?", cautionButtons, "information", false);
                                warning.ShowDialog();

                                if (warning.Yes == true)
                                {
                                    item.heatUnits = 0;
                                }
                                else
                                {
                                    return;
                                }
                            }

                            scheduleAction action = new scheduleAction();

                            // A failed parse leaves the value at 0. For example, an empty day box
                            // gives day = 0 and "abc" in the amount box gives opAmount = 0.
                            // Parsing uses the current culture.
                            double.TryParse(uiMon.Text, out double mon);
                            double.TryParse(uiDay.Text, out double day);
                            double.TryParse(uiOpData3.Text, out double op_data3);

                            // Read after the confirmation above. A positive value has just been
                            // set to 0, so the rebuilt row carries over a non-zero value only if
                            // the old one was zero or below.
                            double heatUnits = item.heatUnits;

                            string opType = uiOpTyp.SelectedItem as string;
                            string opData1 = uiOpData1.SelectedItem as string;
                            string opData2 = uiOpData2.SelectedItem as string;

                            action.day = day;
                            action.mon = mon;
                            // Empty combo selections are stored as the string "null", matching the
                            // placeholder item offered in the data combos.
                            action.operation = opType ?? "null";
                            action.opObject = opData1 ?? "null";
                            action.opMethod = opData2 ?? "null";
                            action.opAmount = op_data3;
                            action.heatUnits = heatUnits;

                            updatedOpSchedule.Add(action);
                        }
                        else
                        {
                            updatedOpSchedule.Add(item);
                        }

                    }

                    // Every entry whose name equals the selected entry's name gets the new
                    // collection. updateCounts is then called on every entry, changed or not.
                    foreach (string landuse in mainWindow.managementEntries.Keys)
                    {
                        if (mainWindow.managementEntries[landuse].name == selectedEntry.name)
                        {
                            mainWindow.managementEntries[landuse].scheduleActions = updatedOpSchedule;
                        }
                        mainWindow.managementEntries[landuse].updateCounts();
                    }
                }
                else if ((string)uiSaveOperationButton.Content == "Save")
                {
                    // Save mode: all existing rows are copied first and the new operation is
                    // appended last. The rows are not reordered by month or day here.
                    for (int i = 0; i < mainWindow.uiManagementSettings.uiLandManagement.uiOperationSchedule.Items.Count; i++)
                    {
                        scheduleAction item = (scheduleAction)mainWindow.uiManagementSettings.uiLandManagement.uiOperationSchedule.Items[i];
                        updatedOpSchedule.Add(item);
                    }
                    scheduleAction action = new scheduleAction();

                    double.TryParse(uiMon.Text, out double mon);
                    double.TryParse(uiDay.Text, out double day);
                    double.TryParse(uiOpData3.Text, out double op_data3);
                    // New operations never use heat-unit scheduling, so heatUnits is always 0 for
                    // an added row.
                    double heatUnits = 0;
                    string opType = uiOpTyp.SelectedItem as string;
                    string opData1 = uiOpData1.SelectedItem as string;
                    string opData2 = uiOpData2.SelectedItem as string;

                    action.day = day;
                    action.mon = mon;
                    action.operation = opType ?? "null";
                    action.opObject = opData1 ?? "null";
                    action.opMethod = opData2 ?? "null";
                    action.opAmount = op_data3;
                    action.heatUnits = heatUnits;

                    updatedOpSchedule.Add(action);

                    // Same rule as in Update mode: entries matching the selected entry's name get
                    // the extended schedule, and every entry recomputes its counts.
                    foreach (string landuse in mainWindow.managementEntries.Keys)
                    {
                        if (mainWindow.managementEntries[landuse].name == selectedEntry.name)
                        {
                            mainWindow.managementEntries[landuse].scheduleActions = updatedOpSchedule;
                        }

                        mainWindow.managementEntries[landuse].updateCounts();
                    }

                    
                }

                // Runs after either mode, and also when the button text is neither "Save" nor
                // "Update", which leaves the data untouched.
                landUseSelectionChanged(new object(), new EventArgs());
            });
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Schedule operation -> validate operation root or other
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void validateScheduleOperation(object sender, EventArgs e)
        {
            // Forwards the combo and text change events to the shared form check.
            validateScheduleOperationInput();
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Schedule operation -> validate operation root or other
        /// Slightly different hook for manual input. This is called when manual input is made. The standard event called from combo boxes conflicts with the manual input manipulation event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void validateScheduleOperation(object sender, System.Windows.Input.ManipulationCompletedEventArgs e)
        {
            // Same check, reached from the manipulation-completed event of the manual input
            // fields.
            validateScheduleOperationInput();
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Schedule operation -> Add operation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addOperation(object sender, RoutedEventArgs e)
        {
            // The selection is cleared before the editor is shown, so saveOperation cannot treat a
            // stale row as the one to update.
            uiOperationSchedule.SelectedItem = null;
            showOperationEditSection();
            uiLandManagementGeneralEditorSection.SelectedIndex = 0;

            // Resets every form field to empty so the new operation starts from a blank editor.
            uiOpTyp.SelectedIndex = -1;
            uiDay.Text = "";
            uiMon.Text = "";
            uiOpData3.Text = "";
            uiOpData1.SelectedIndex = -1;
            uiOpData2.SelectedIndex = -1;

            uiOperationSchedule.SelectedIndex = -1;
            // The button is disabled for the empty form and labelled "Save", which makes
            // saveOperation append a new row instead of replacing one.
            uiSaveOperationButton.IsEnabled = false;
            uiSaveOperationButton.Content = "Save";
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Decision Tables -> Attach decision table to schedule
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void attachDecisionTableToSchedule(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // Needs a table picked in the attachable list, otherwise the user is told to
                // choose one and nothing changes.
                if (mainWindow.uiManagementSettings.uiLandManagement.uiAttachableDecisionTables.SelectedIndex == -1)
                {
                    infoDialog warning = new infoDialog()
                    {
                        Height = 250,
                        Width = 440
                    };
                    warning.paint();
                    ObservableCollection<string> okBtn = new ObservableCollection<string>() { "Ok" };
                    warning.showMessage("Cannot attach a decision table!", "Please select a decision table first!", "You have not selected any decision table that you want to attach. Please select a decision table that you want to attach to the current management schedule and try again.", okBtn, "information", false);
                    warning.ShowDialog();
                    return;
                }

                // A land use whose attached schedule shows the literal "null" has no schedule to
                // attach to, so the attach is refused.
                if (mainWindow.uiManagementSettings.uiLandManagement.uiAttachedManagementSchedule.SelectedItem as string == "null")
                {
                    infoDialog warning = new infoDialog()
                    {
                        Height = 250,
                        Width = 440
                    };
                    warning.paint();
                    ObservableCollection<string> okBtn = new ObservableCollection<string>() { "Ok" };
                    warning.showMessage("Cannot attach a decision table!", "No management schedule to attach to", "You cannot attach a decision table to 'null' management schedule.", okBtn, "information", false);
                    warning.ShowDialog();
                    return;
                }

                landuseLookups currentLandUse = uiAvailableLandUses.SelectedItem as landuseLookups;
                string decisionTableToAttach = uiAttachableDecisionTables.SelectedItem as string;

                // The table object is taken from decisionTablesLookUp by its name and added to the
                // entry's list. The entry therefore holds the same object as the lookup.
                selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[currentLandUse.code].mgt];
                selectedEntry.decisionTables.Add(mainWindow.decisionTablesLookUp[decisionTableToAttach]);

                // Writes the entry back under the dictionary key equal to its name. The loop only
                // finds a match when the entry is stored under its own name, and it stops at the
                // first match.
                foreach (string key in mainWindow.managementEntries.Keys)
                {
                    if (key == selectedEntry.name)
                    {
                        mainWindow.managementEntries[key] = selectedEntry;
                        break;
                    }
                }

                // The grids are rebound to the entry's collections so the newly attached table and
                // the current schedule are shown.
                uiScheduleDecisionTables.ItemsSource = selectedEntry.decisionTables;
                uiOperationSchedule.ItemsSource = selectedEntry.scheduleActions;

                landUseSelectionChanged(new object(), new EventArgs());
            });
        }

        /// <summary>
        /// Landing View -> Available Land Uses -> Decision Tables -> Remove attached decision table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteAttachedDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // The table to detach comes from the grid of tables already attached to the
                // current schedule.
                decisionTable decisionTableToDelete = mainWindow.uiManagementSettings.uiLandManagement.uiScheduleDecisionTables.SelectedItem as decisionTable;
                landuseLookups currentLandUse = uiAvailableLandUses.SelectedItem as landuseLookups;

                selectedEntry = mainWindow.managementEntries[mainWindow.landuseDataLookup[currentLandUse.code].mgt];

                // With nothing selected the user gets a dialog and no table is detached.
                if (decisionTableToDelete == null)
                {
                    infoDialog warning = new infoDialog()
                    {
                        Height = 250,
                        Width = 440
                    };
                    warning.paint();
                    ObservableCollection<string> okBtn = new ObservableCollection<string>() { "Ok" };
                    warning.showMessage("Cannot remove decision table!", "No decision table selected", "You have not selected a decision table to remove, please try again after selecting one.", okBtn, "information", false);
                    warning.ShowDialog();
                    return;
                }

                // Finds the entry stored under a key equal to the selected entry's name and
                // removes only the first attached table with a matching name. Any later copies
                // with the same name stay attached.
                foreach (string key in mainWindow.managementEntries.Keys)
                {
                    if (key == selectedEntry.name)
                    {
                        for (int i = 0; i < mainWindow.managementEntries[key].decisionTables.Count; i++)
                        {
                            if (mainWindow.managementEntries[key].decisionTables[i].name == decisionTableToDelete.name)
                            {
                                mainWindow.managementEntries[key].decisionTables.RemoveAt(i);
                                break;
                            }
                        }
                        // Writes selectedEntry back under that key and stops scanning the other
                        // entries.
                        mainWindow.managementEntries[key] = selectedEntry;
                        break;
                    }
                }

                // Counts are recomputed on every entry, not just the changed one.
                foreach (string key in mainWindow.managementEntries.Keys)
                {
                    mainWindow.managementEntries[key].updateCounts();
                }

                landUseSelectionChanged(new object(), new EventArgs());
            });
        }

        // DTL view common functions

        /// <summary>
        /// DTL view -> Available decision tables -> Delete decision table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deleteDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // Deletion works on the global list of decision tables, not on the ones attached
                // to one schedule.
                decisionTable decisionTableToDelete = mainWindow.uiManagementSettings.uiLandManagement.uiAvailableDecisionTables.SelectedItem as decisionTable;

                if (decisionTableToDelete == null)
                {
                    infoDialog warning = new infoDialog()
                    {
                        Height = 250,
                        Width = 440
                    };
                    warning.paint();
                    ObservableCollection<string> okBtn = new ObservableCollection<string>() { "Ok" };
                    warning.showMessage("Cannot remove decision table!", "No decision table selected", "You have not selected a decision table to remove, please try again after selecting one.", okBtn, "information", false);
                    warning.ShowDialog();
                    return;
                }

                // Collects the names of tables attached to any management entry. A name appears
                // once for each time it is attached.
                List<string> usedDecisionTables = new List<string>();

                foreach (string key in mainWindow.managementEntries.Keys)
                {
                    for (int i = 0; i < mainWindow.managementEntries[key].decisionTables.Count; i++)
                    {

                        usedDecisionTables.Add(mainWindow.managementEntries[key].decisionTables[i].name);
                    }
                }

                // A table still attached anywhere is kept and the user is warned. Only an unused
                // table is removed from decisionTablesLookUp, by its name.
                if (usedDecisionTables.Contains(decisionTableToDelete.name))
                {
                    infoDialog warning = new infoDialog()
                    {
                        Height = 250,
                        Width = 440
                    };
                    warning.paint();
                    ObservableCollection<string> okBtn = new ObservableCollection<string>() { "Ok" };
                    warning.showMessage("Cannot remove decision table!", "Decision table is in use", $"The decision table '{decisionTableToDelete.name}' is in use in at least one management schedule. You cannot remove a decision table that is in use. Please remove the decision table from all management schedules and try again.", okBtn, "information", false);
                    warning.ShowDialog();
                }
                else
                {
                    mainWindow.decisionTablesLookUp.Remove(decisionTableToDelete.name);
                }

                // Update selected land use
                landUseSelectionChanged(new object(), new EventArgs());

                // After either outcome the page refreshes and returns to the landing view.
                showLandingView();
                return;
            });
        }

        /// <summary>
        /// DTL view -> Available decision tables -> View Details
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uiDisplayDTLDetails(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                decisionTable dtl = null;
                // The click may land on a text block or border inside a cell, so the visual tree
                // is walked up until a DataGridRow or the root is reached.
                DependencyObject visualTreeNode = (DependencyObject)e.OriginalSource;
                while (visualTreeNode != null && !(visualTreeNode is DataGridRow))
                {
                    visualTreeNode = VisualTreeHelper.GetParent(visualTreeNode);
                }

                DataGridRow selectedRow = visualTreeNode as DataGridRow;

                if (selectedRow != null)
                {
                    decisionTable selectedItem = selectedRow.DataContext as decisionTable;
                    if (selectedItem != null)
                    {
                        dtl = selectedItem;
                    }
                }

                // Clicks outside a row, such as on a header or empty space, find no row and are
                // ignored.
                if (dtl is null)
                {
                    return;
                }

                // Opens the details for the clicked table by its name.
                DTLDetails(dtl.name);

                // The navigation toggle's checked state picks the header text colour:
                // darkBlackText when checked, lightBlackText otherwise.
                bool isDarkMode = mainWindow.uiNavigationArea.uiToggleButton.IsChecked.Value;
                string fontcolor = modules.settings.lightBlackText;

                if (isDarkMode)
                { 
                    fontcolor = modules.settings.darkBlackText;
                }

                // Header colours of the decision table grid are reset with the chosen colour after
                // the details are shown.
                modules.toolboxFunctions.resetColumnHeaderColours(uiDTLs, fontcolor);
            });
        }

        // Decision table editor common functions
        #region Decision table editor events

        /// <summary>
        /// Decision Table editor -> Conditions -> Available conditions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void conditionIsSelected(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                
                string condition_type_selected = uiCondVar.SelectedItem as string;

                // With no condition type selected, only the form check runs and the dependent
                // combos are left as they are.
                if (condition_type_selected == null)
                {
                    validateCondition();
                    return;
                }
                else if (conditionSelectedIndex == uiCondVar.SelectedIndex)
                {
                    validateCondition();
                    return;
                }
                else
                {
                    // Stored before filling, so a repeat selection of this type takes the branch
                    // above.
                    conditionSelectedIndex = uiCondVar.SelectedIndex;

                    uiCondObj.Items.Clear();

                    HintAssist.SetHelperText(uiCondObj, "obj");

                    // The "obj", "lim_var" and "lim_op" lists for the chosen type are read from
                    // conditionsTree. A missing key makes the indexer throw.
                    foreach (string obj in mainWindow.conditionsTree[condition_type_selected]["obj"])
                    {
                        uiCondObj.Items.Add(obj);
                    }


                    HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                    uiCondLimVar.Items.Clear();

                    HintAssist.SetHelperText(uiCondLimVar, "lim_var");

                    foreach (string lim in mainWindow.conditionsTree[condition_type_selected]["lim_var"])
                    {
                        uiCondLimVar.Items.Add(lim);
                    }

                    uiCondLimOp.Items.Clear();
                    foreach (string lim_operation in mainWindow.conditionsTree[condition_type_selected]["lim_op"])
                    {
                        uiCondLimOp.Items.Add(lim_operation);
                    }

                    HintAssist.SetHelperText(uiCondLimConst, "lim_const");

                    // The dependent combos have just been cleared, so saving stays disabled until
                    // a later validation enables it.
                    uiSaveConditionButton.IsEnabled = false;
                }
            });
        }

        /// <summary>
        /// Decision Table editor -> Conditions -> save or update condition
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveCondition(object sender, RoutedEventArgs e)
        {
            // Save and update share one path, handled by saveOrUpdateCondition.
            saveOrUpdateCondition();
        }

        /// <summary>
        /// Decision Table editor -> Action -> Available Actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void actionTypeIsSelected(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                    // The action lists can only be read through the main window, so nothing is
                    // done while it is not available.
                    if (mainWindow != null)
                    {
                        string action_selected = uiObjActType.SelectedItem as string;

                        // No action type selected means only the form check runs and the other
                        // fields keep their contents.
                        if (action_selected == null)
                        {
                            validateAction();
                            return;
                        }
                        else if (actionSelectedIndex == uiObjActType.SelectedIndex)
                        {
                            validateAction();
                            return;
                        }
                        else
                        {
                            actionSelectedIndex = uiObjActType.SelectedIndex;
                            uiObjTyp.Items.Clear();
                            // actionsTree is keyed first by selectedDecisionTableType and then by
                            // action type. The "obj", "option" and "fp" lists for that pair must
                            // all exist.
                            for (int i = 0; i < mainWindow.actionsTree[selectedDecisionTableType][action_selected]["obj"].Count; i++)
                            {
                                uiObjTyp.Items.Add(mainWindow.actionsTree[selectedDecisionTableType][action_selected]["obj"][i]);
                            }
                            // Free-text fields are emptied because values typed for the previous
                            // action type may not suit the new one.
                            uiObjNum.Text = "";
                            uiName.Text = "";

                            uiOption.Items.Clear();

                            for (int i = 0; i < mainWindow.actionsTree[selectedDecisionTableType][action_selected]["option"].Count; i++)
                            {
                                uiOption.Items.Add(mainWindow.actionsTree[selectedDecisionTableType][action_selected]["option"][i]);
                            }

                            // Both constants are cleared along with the combos, so the action form
                            // starts over for the new type.
                            uiConst1.Text = "";
                            uiConst2.Text = "";

                            uiFp.Items.Clear();

                            for (int i = 0; i < mainWindow.actionsTree[selectedDecisionTableType][action_selected]["fp"].Count; i++)
                            {
                                uiFp.Items.Add(mainWindow.actionsTree[selectedDecisionTableType][action_selected]["fp"][i]);
                            }

                        }
                    }
                });
        }
        #endregion Decision table editor events

        #region Validation functions
        private void validateDtlAction(object sender, EventArgs e)
        {
            // Forwards action field changes to the shared action check.
            validateAction();
        }
        #endregion Validation functions
    }
}
