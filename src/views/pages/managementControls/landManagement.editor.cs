/*
 * Drives the decision-table and schedule-operation parts of the land management control. It
 * provides an edit view with separate condition and action grids, a read-only detail view with one
 * combined grid, and live validation of the schedule operation form. Both grid loaders look up the
 * table by name in the main window's decisionTablesLookUp. They strip the alternative columns left
 * from the previous table, refresh each row's alternative properties, insert one column per
 * alternative and then add the rows. saveOrUpdateAction builds an action from the form, adds it to
 * or replaces it in the table's action list, then calls loadDecisionTableIntoEditor so the grids
 * and form show the change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace SWATPlusToolbox.views.pages.managementControls
{
    /// <summary>
    /// Interaction logic for landManagement.xaml
    /// </summary>
    public partial class landManagement : UserControl
    {
        /// <summary>
        /// Builds an action from the form and, depending on the save button's label, either appends
        /// it to the table named in uiDTLNameHeaderEditor or replaces the selected action; a label
        /// that is neither "Save" nor "Update" skips both branches and only reloads the editor.
        /// </summary>
        private void saveOrUpdateAction(object sender, RoutedEventArgs e)
        {
            // get the new or adjustmend action and decide to save or update
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {

                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // The header editor text is the key into decisionTablesLookUp for both branches
                // and for the reload at the end, so it must still name the table being edited.
                string decisionTableName = uiDTLNameHeaderEditor.Text;

                // save action
                if (uiSaveActionButton.Content == "Save")
                {
                    // create an empty action instance
                    modules.dataStructures.action newAction = new modules.dataStructures.action();

                    // get values from ui
                    newAction.act_typ = uiObjActType.SelectedItem as string;
                    // SelectedItem as string yields null when nothing is selected, so act_typ,
                    // obj, option and fp can end up null.
                    newAction.obj = uiObjTyp.SelectedItem as string;
                    // Int32.Parse and double.Parse throw FormatException on empty or non-numeric
                    // text, so uiObjNum, uiConst1 and uiConst2 must hold numbers before saving;
                    // const2 must be a whole number while const1 accepts decimals.
                    newAction.obj_num = Int32.Parse(uiObjNum.Text);
                    newAction.option = uiOption.SelectedItem as string;
                    newAction.name = uiName.Text;
                    newAction.const1 = double.Parse(uiConst1.Text);
                    newAction.const2 = Int32.Parse(uiConst2.Text);
                    newAction.fp = uiFp.SelectedItem as string;

                    // get alternative definition
                    newAction.alts = new Dictionary<int, string>();
                    // Alternatives are keyed from 1: the combo at child index 0 fills alts[1], so
                    // three combos give keys 1, 2 and 3; with no combos the dictionary stays
                    // empty.
                    if (uiOutsCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiOutsCombos.Children.Count + 1; i++)
                        {
                            ComboBox tempCombo = uiOutsCombos.Children[i - 1] as ComboBox;
                            newAction.alts[i] = tempCombo.SelectedItem as string;
                        }
                    }

                    // Called only once every alt entry has been filled in from the combos.
                    newAction.cascadeAlts();

                    // append action to the selected decission table
                    window.decisionTablesLookUp[decisionTableName].actions.Add(newAction);

                    // reset ui
                    uiDTLActions.SelectedIndex = -1;
                    // Both grid selections are cleared because the reload below empties and
                    // refills both grids.
                    uiDTLConditions.SelectedIndex = -1;
                    conditionGrid.Visibility = Visibility.Hidden;
                }
                // update action
                else if (uiSaveActionButton.Content == "Update")
                {
                    // The selected row index equals the position in the table's actions list
                    // because loadDecisionTableIntoEditor adds actions to uiDTLActions in list
                    // order; the grid is reached through the main window's
                    // uiManagementSettings.uiLandManagement rather than this instance's field.
                    int actIndex = window.uiManagementSettings.uiLandManagement.uiDTLActions.SelectedIndex;
                    int numAlts = (window.uiManagementSettings.uiLandManagement.uiDTLActions.SelectedItem as modules.dataStructures.action).numberOfAlts;

                    // A fresh object replaces the stored one rather than editing it, so the row
                    // afterwards holds only what the form provides.
                    modules.dataStructures.action adjustedAction = new modules.dataStructures.action();

                    // get values from ui
                    adjustedAction.act_typ = uiObjActType.SelectedItem as string;
                    adjustedAction.obj = uiObjTyp.SelectedItem as string;
                    adjustedAction.obj_num = Int32.Parse(uiObjNum.Text);
                    adjustedAction.option = uiOption.SelectedItem as string;
                    adjustedAction.name = uiName.Text;
                    adjustedAction.const1 = double.Parse(uiConst1.Text);
                    adjustedAction.const2 = Int32.Parse(uiConst2.Text);
                    adjustedAction.fp = uiFp.SelectedItem as string;

                    // get alternative definition
                    adjustedAction.alts = new Dictionary<int, string>();
                    if (uiOutsCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiOutsCombos.Children.Count + 1; i++)
                        {
                            ComboBox tempCombo = uiOutsCombos.Children[i - 1] as ComboBox;
                            adjustedAction.alts[i] = tempCombo.SelectedItem as string;
                        }
                    }

                    adjustedAction.cascadeAlts();

                    // update action in the selected decission table
                    window.decisionTablesLookUp[decisionTableName].actions[actIndex] = adjustedAction;

                    // reset ui
                    uiDTLActions.SelectedIndex = -1;
                    // Unlike the save branch, the condition grid's selection is left as it is.
                    conditionGrid.Visibility = Visibility.Hidden;
                }

                // Rebuilding from the stored table shows the new or replaced action and resets the
                // form; since this already runs on the UI thread, the nested Dispatcher.Invoke
                // inside the call executes at once.
                loadDecisionTableIntoEditor(decisionTableName);

                return;
            }));
        }
        /// <summary>
        /// Rebuilds the edit view for the named table: it returns silently for an unknown name,
        /// otherwise trims old alternative columns, checks alternative counts, adds one column per
        /// alternative to both grids, fills the condition and action grids, then empties the action
        /// and condition forms and hides their panels.
        /// </summary>
        public void loadDecisionTableIntoEditor(string decisionTableName)
        {

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // ensure decission table exists
                if (!window.decisionTablesLookUp.ContainsKey(decisionTableName))
                {
                    return;
                }

                modules.dataStructures.decisionTable selectedDecisionTable = window.decisionTablesLookUp[decisionTableName];

                // update UI
                uiDTLNameHeaderEditor.Text = decisionTableName;
                showDecisionTableEditSection();

                uiDTLConditions.Visibility = Visibility.Visible;
                uiDTLActions.Visibility = Visibility.Visible;

                // get the decision table type
                this.selectedDecisionTableType = selectedDecisionTable.type;

                // clean main datagrids before adding new columns
                uiDTLConditions.Items.Clear();
                uiDTLActions.Items.Clear();

                // Removal walks from index Count-4 down to 1, so the first column and the last
                // three survive; with 7 columns it removes indexes 3, 2 and 1, leaving the four
                // fixed columns around which new alternative columns are inserted.
                if (uiDTLConditions.Columns.Count > 4)
                {
                    for (int i = uiDTLConditions.Columns.Count - 4; i > 0;i--)
                    {
                        uiDTLConditions.Columns.RemoveAt(i);
                    }
                }

                // Same trimming for the actions grid, which has the same four fixed columns.
                if (uiDTLActions.Columns.Count > 4)
                {
                    for (int i = uiDTLActions.Columns.Count - 4; i > 0; i--)
                    {
                        uiDTLActions.Columns.RemoveAt(i);
                    }
                }

                // make sure all conditions and actions have equal alts
                int numAlts = 0;
                // numAlts ends as the count of the last condition after its alternative properties
                // are refreshed; conditions are not compared with each other here, and with no
                // conditions it stays 0.
                foreach (modules.dataStructures.condition cond in selectedDecisionTable.conditions)
                {
                    cond.UpdateAltProperties();
                    numAlts = cond.numberOfAlts;
                }

                foreach (modules.dataStructures.action act in selectedDecisionTable.actions)
                {
                    act.UpdateAltProperties();
                    // Each action must match that count; the first mismatch shows the dialog and
                    // returns, leaving both grids emptied down to their fixed columns and the
                    // forms untouched.
                    if (numAlts != act.numberOfAlts)
                    {
                        // pull up a warning: unequal alts

                        modules.toolboxFunctions.showInfoDialog($"The number of alts in actions and conditions" + Environment.NewLine +
                                                                $"does not match", "'Aternative' Count Mismatch!", "information", "ok", -1, -1);
                        return;
                    }
                }

                // get number of alternatives

                for (int i = 0; i < numAlts; i++)
                {
                    var col1 = new MaterialDesignThemes.Wpf.DataGridTextColumn();
                    var col2 = new MaterialDesignThemes.Wpf.DataGridTextColumn();

                    // Both branches of the conditional are empty, so the header is simply alt1,
                    // alt2 and so on, matching the binding path below.
                    col1.Header = $"alt{(numAlts > 9 ? "" : "")}{i + 1}";
                    col2.Header = $"alt{(numAlts > 9 ? "" : "")}{i + 1}";

                    // Binds to a property named alt1, alt2 and so on of each row object, one
                    // column per alternative, read-only and 40 pixels wide.
                    col1.Binding = new System.Windows.Data.Binding($"alt{i + 1}");
                    col1.IsReadOnly = true;
                    col1.Width = new DataGridLength(40, DataGridLengthUnitType.Pixel);

                    col2.Binding = new System.Windows.Data.Binding($"alt{i + 1}");
                    col2.IsReadOnly = true;
                    col2.Width = new DataGridLength(40, DataGridLengthUnitType.Pixel);

                    // The header style is based on the application's default DataGridColumnHeader
                    // style, so it keeps the theme while centring the text and removing padding.
                    var headerStyle = new Style(typeof(DataGridColumnHeader), (Style)Application.Current.FindResource(typeof(DataGridColumnHeader)));
                    headerStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                    headerStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0, 0, 0, 0)));

                    col1.HeaderStyle = headerStyle;

                    var cellStyleColumn1 = new Style(typeof(TextBlock));
                    cellStyleColumn1.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                    cellStyleColumn1.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(0, 5, 0, 5)));

                    col1.ElementStyle = cellStyleColumn1;
                    col2.ElementStyle = cellStyleColumn1;

                    // Columns go in at i + 1, after the first fixed column and before the trailing
                    // three; for numAlts 3 they land at indexes 1, 2 and 3 in both grids.
                    if(i >= 0 && i <= uiDTLConditions.Columns.Count)
                    {
                        uiDTLConditions.Columns.Insert(i + 1, col1);
                        uiDTLActions.Columns.Insert(i + 1, col2);
                    }

                }

                // load decision table to ui
                for (int i = 0; i < selectedDecisionTable.conditions.Count; i++)
                {
                    // Rows are added in list order, which saveOrUpdateAction relies on when it
                    // uses the selected action index as a list index.
                    uiDTLConditions.Items.Add(selectedDecisionTable.conditions[i]);
                }
                for (int i = 0; i < selectedDecisionTable.actions.Count; i++)
                {
                    uiDTLActions.Items.Add(selectedDecisionTable.actions[i]);
                }

                // clean new operation now
                uiObjActType.Items.Clear();
                uiObjTyp.Items.Clear();
                uiObjNum.Text = "";
                uiName.Text = "";
                uiOption.Items.Clear();
                uiConst1.Text = "";
                uiConst2.Text = "";
                uiFp.Items.Clear();

                actionGrid.Visibility = Visibility.Hidden;

                // clean new condition now

                uiCondVar.SelectedIndex = -1;
                // The stored condition selection is reset to -1 together with the condition form.
                conditionSelectedIndex = -1;
                uiCondObj.Items.Clear();
                uiCondObjNum.Text = "";
                uiCondLimVar.SelectedIndex = -1;
                uiCondLimOp.SelectedIndex = -1;
                uiCondLimConst.Text = "";

                conditionGrid.Visibility = Visibility.Hidden;

            }));
        }
        /// <summary>
        /// Shows the named table read-only in the details view: one grid, uiDTLs, holds the
        /// conditions followed by the actions, with one styled column per alternative; a missing
        /// table or an alternative-count mismatch shows a modal dialog and stops.
        /// </summary>
        private void DTLDetails(string decisionTableName)
        {

            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // Tabs are switched to the view tab before the existence check, so the view tab is
                // shown even when the lookup fails.
                dtlControlTabs.SelectedIndex = 0;
                uiManagementDecisionTableViewEditTabs.SelectedIndex = 0; // go to view tabs

                // ensure decission table exists
                if (!window.decisionTablesLookUp.ContainsKey(decisionTableName))
                {
                    views.controls.infoDialog infoWind = new views.controls.infoDialog();
                    infoWind.Height = 250;
                    infoWind.Width = 440;
                    infoWind.paint();

                    var optionList = new ObservableCollection<string>();
                    optionList.Add("Ok");
                    // ShowDialog blocks until the user closes the dialog, after which the method
                    // returns with nothing loaded.
                    infoWind.showMessage("Cannot display decision table!", "Table Does not Exist", "The selected decision table does not exist in the database of the current project. This is not supposed to happen. Please refer to the developer team.", optionList, "information", false);
                    infoWind.ShowDialog();

                    return;
                }

                // if exists, populate UI with it
                this.selectedDecisionTable = window.decisionTablesLookUp[decisionTableName];

                // update UI
                uiDTLNameHeader.Text = decisionTableName;
                // Clearing the schedule selection and both text blocks stops details of the
                // previously shown table from staying visible.
                uiOperationSchedule.SelectedItem = null;
                showDecisionTableDetailsSection();

                uiConditionsBlock.Text = "";
                uiActionsBlock.Text = "";

                // clean main datagrids before adding new columns
                uiDTLs.Items.Clear();

                // Indexes Count-2 down to 1 are removed, keeping only the first and last columns;
                // with 5 columns, indexes 3, 2 and 1 go.
                if (uiDTLs.Columns.Count > 2)
                {
                    // remove columns after conds even if none inserted
                    for (int i = uiDTLs.Columns.Count - 2; i > 0; i--)
                    {
                        uiDTLs.Columns.RemoveAt(i);
                    }
                }


                // make sure all conditions and actions have equal alts
                int numAlts = 0;
                // As in the editor, numAlts comes from the last condition, and every action must
                // equal it or the dialog below is shown.
                foreach (modules.dataStructures.condition cond in selectedDecisionTable.conditions)
                {
                    cond.UpdateAltProperties();
                    numAlts = cond.numberOfAlts;
                }

                foreach (modules.dataStructures.action act in selectedDecisionTable.actions)
                {
                    act.UpdateAltProperties();
                    if (numAlts != act.numberOfAlts)
                    {
                        // pull up a warning: unequal alts

                        views.controls.infoDialog infoWind = new views.controls.infoDialog();
                        infoWind.Height = 250;
                        infoWind.Width = 440;
                        infoWind.paint();

                        var optionList = new ObservableCollection<string>();
                        optionList.Add("Ok");
                        infoWind.showMessage("Canno display decision table!", "'Aternative' Count Mismatch!", "The number of alts in actions and conditions" + Environment.NewLine +
                                                                $"does not match. Make sure your decision tables are valid before opening them in this interface.", optionList, "information", false);
                        infoWind.ShowDialog();

                        return;
                    }

                }

                // get number of alternatives

                for (int i = 0; i < numAlts; i++)
                {
                    // This view uses the plain WPF DataGridTextColumn, while the editor uses the
                    // MaterialDesign one.
                    var col1 = new System.Windows.Controls.DataGridTextColumn();
                    col1.Header = $"alt{(numAlts > 9 ? "" : "")}{i + 1}";
                    col1.Binding = new System.Windows.Data.Binding($"alt{i + 1}");
                    col1.IsReadOnly = true;
                    col1.Width = new DataGridLength(40, DataGridLengthUnitType.Pixel);

                    var headerStyle = new Style(typeof(DataGridColumnHeader), (Style)Application.Current.FindResource(typeof(DataGridColumnHeader)));
                    headerStyle.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Center));
                    headerStyle.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(0, 0, 0, 0)));

                    col1.HeaderStyle = headerStyle;

                    var cellStyleColumn1 = new Style(typeof(TextBlock));
                    cellStyleColumn1.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                    cellStyleColumn1.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(0, 5, 0, 5)));

                    // style text cells
                    var dt = new DataTrigger()
                    {
                        Binding = new Binding("IsSelected")
                        {
                            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor,
                            typeof(DataGridRow), 1),

                        },
                        Value = true
                    };
                    cellStyleColumn1.Triggers.Add(dt);

                    // style cell background cells

                    var cellStyleColumn2 = new Style(typeof(DataGridCell));
                    // Alternative cells are transparent, are not tab stops and cannot take focus,
                    // so keyboard navigation skips them.
                    cellStyleColumn2.Setters.Add(new Setter(DataGridCell.BackgroundProperty, Brushes.Transparent));
                    cellStyleColumn2.Setters.Add(new Setter(DataGridCell.IsTabStopProperty, false));
                    cellStyleColumn2.Setters.Add(new Setter(DataGridCell.FocusableProperty, false));

                    var dt2 = new DataTrigger()
                    {
                        Binding = new Binding("IsSelected")
                        {
                            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor,
                            typeof(DataGridRow), 1),

                        },
                        Value = true
                    };

                    // When the owning row is selected, found through the nearest DataGridRow
                    // ancestor, the cell border turns transparent.
                    dt2.Setters.Add(new Setter(DataGridCell.BorderBrushProperty, System.Windows.Media.Brushes.Transparent));

                    cellStyleColumn2.Triggers.Add(dt2);

                    // apply styles to columns
                    col1.ElementStyle = cellStyleColumn1;
                    col1.ElementStyle = cellStyleColumn1;

                    col1.CellStyle = cellStyleColumn2;


                    // Each alternative column goes in at i + 1, directly after the first column,
                    // so alt1 to altN keep their order before the last column.
                    if (i >= 0 && i <= uiDTLs.Columns.Count)
                    {
                        uiDTLs.Columns.Insert(i + 1, col1);
                    }

                }

                // load decision table to ui
                for(int i = 0; i < selectedDecisionTable.conditions.Count; i++)
                {
                    // Conditions come first and then actions, so rows 0 to conditions.Count - 1
                    // are conditions and the rest are actions.
                    uiDTLs.Items.Add(selectedDecisionTable.conditions[i]);
                }
                for (int i = 0; i < selectedDecisionTable.actions.Count; i++)
                {
                    uiDTLs.Items.Add(selectedDecisionTable.actions[i]);
                }


                return;

            }));

        }
        /// <summary>
        /// Checks the schedule operation form on each call. It sets every field's helper text to
        /// its label or an error, builds a preview sentence from whatever was entered, and enables
        /// the save button only if no check marked the input invalid.
        /// </summary>
        private void validateScheduleOperationInput()
        {
            // Returns while the control is not inside a window, leaving the helper texts and the
            // button as they were.
            if (Window.GetWindow(this) == null)
            {
                return;
            }

            // Only the main window lookup goes through the dispatcher; the rest reads WPF controls
            // directly, so the method has to run on the UI thread.
            MainWindow window = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            string opTyp = uiOpTyp.SelectedItem as string;

            bool validInput = true;

            // validate
            if (opTyp == null)
            {
                validInput = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpTyp, "Required!");
            }
            else
            {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpTyp, "op_typ");
            }

            // Month 0 passes this check but always ends invalid: either the day fails to parse, or
            // the combined check below rejects it with "Set Month!".
            if (!int.TryParse(uiMon.Text, out int mon))
            {
                validInput = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiMon, "Invalid Input");
            }
            else if (mon < 0 || mon > 12)
            {
                validInput = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiMon, "Invalid Input");
            }
            else
            {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiMon, "mon");
            }

            if (!int.TryParse(uiDay.Text, out int day))
            {
                validInput = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "Invalid Input");
            }
            else
            {
                // The month is parsed again; if it failed above, monthVal is 0, which leaves the
                // day unchecked in this block.
                int.TryParse(uiMon.Text, out int monthVal);

                if (monthVal >= 0 && monthVal < 13)
                {
                    if (monthVal > 0)
                    {
                        // DaysInMonth gives the day count for that month in year 2100, and
                        // February is then fixed at 28; for month 4 the limit is 30, so day 31 is
                        // invalid, while day 0 still passes here.
                        int dayCount = DateTime.DaysInMonth(2100, monthVal);
                        if (monthVal == 2)
                        {
                            dayCount = 28;
                        }
                        if (day < 0 || day > dayCount)
                        {
                            validInput = false;
                            MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "Invalid Input");
                        }
                        else
                        {
                            MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "day");
                        }
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "day");
                    }
                }
                else
                {
                    // A month outside 0 to 12 also marks the day invalid, because there is no
                    // month to check it against.
                    validInput = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "Invalid Input");
                }
            }

            // disable op_data3 if selected op typ does not support it
            if (opTyp != null)
            {
                // The operationsTree entry for the op type decides op_data3: a first "opdata3"
                // entry equal to the text "null" disables the field and needs no number, any other
                // first entry requires a parsable double, and an empty list leaves the field and
                // hint as they were.
                if (window.operationsTree.ContainsKey(opTyp))
                {
                    if (window.operationsTree[opTyp].ContainsKey("opdata3"))
                    {
                        if (window.operationsTree[opTyp]["opdata3"].Count > 0)
                        {
                            if (window.operationsTree[opTyp]["opdata3"][0] == "null")
                            {
                                uiOpData3.IsEnabled = false;
                                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData3, "Not Applicable");
                            }
                            else
                            {
                                if (!double.TryParse(uiOpData3.Text, out double result))
                                {
                                    validInput = false;
                                    uiOpData3.IsEnabled = true;
                                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData3, "Invalid Input");
                                }
                                else
                                {
                                    uiOpData3.IsEnabled = true;
                                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData3, "op_data3");
                                }
                            }
                        }
                    }
                    else
                    {
                        uiOpData3.IsEnabled = true;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData3, "Spt Database Error!");
                    }
                }
                else
                {
                    // An op type missing from operationsTree, like a missing opdata3 key above,
                    // enables the field with a database-error hint but does not mark the input
                    // invalid.
                    uiOpData3.IsEnabled = true;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData3, "Spt Database Error!");
                }
            }
            else
            {
                // With no op type selected, the same hint appears; validity has already failed on
                // uiOpTyp above.
                uiOpData3.IsEnabled = true;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData3, "Spt Database Error!");
            }

            // check mon and day together, day must exist
            if (int.TryParse(uiMon.Text, out int monInput) && int.TryParse(uiDay.Text, out int dayInput))
            {
                // Runs only when both texts parse, and it never sets validInput back to true: when
                // both are positive it only restores helper texts for day up to 31 and month up to
                // 12, even if an earlier check set an error text.
                if (dayInput > 0 && monInput > 0)
                {
                    if (dayInput <= 31)
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "day");
                    }

                    if (monInput <= 12)
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiMon, "mon");
                    }
                }
                else
                {
                    // A zero day or month is rejected here with its own hint; month 0 with day 5
                    // gives "Set Month!", while negative values produce no message in this block.
                    if (dayInput == 0)
                    {
                        validInput = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiDay, "Set Day!");
                    }

                    if (monInput == 0)
                    {
                        validInput = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiMon, "Set Month!");
                    }
                }
            }

            string opData1 = uiOpData1.SelectedItem as string;
            // The is-string test is false for null, so nothing selected, or a non-string item,
            // counts as missing.
            if (!(opData1 is string))
            {
                validInput = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData1, "Required!");
            }
            else
            {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData1, "op_data1");
            }

            string opData2 = uiOpData2.SelectedItem as string;
            if (!(opData2 is string))
            {
                validInput = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData2, "Required!");
            }
            else
            {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOpData2, "op_data2");
            }


            // The preview is built even when the input is invalid; TryParse leaves 0 for
            // unparsable numbers and missing selections become empty strings, so an empty day text
            // appears as day 0 in the sentence.
            modules.dataStructures.scheduleAction newOp = new modules.dataStructures.scheduleAction();

            _ = double.TryParse(uiMon.Text, out double month);
            _ = double.TryParse(uiDay.Text, out double dOM);
            _ = double.TryParse(uiOpData3.Text, out double opData3);
            string opTypCleanCode = uiOpTyp.SelectedItem as string;
            string opData1CleanCode = uiOpData1.SelectedItem as string;
            string opData2CleanCode = uiOpData2.SelectedItem as string;

            newOp.day = dOM;
            newOp.mon = month;
            newOp.operation = (opTypCleanCode is string) ? opTypCleanCode : "";
            newOp.opObject = (opData1CleanCode is string) ? opData1CleanCode : "";
            newOp.opMethod = (opData2CleanCode is string) ? opData2CleanCode : "";
            newOp.opAmount = opData3;

            // update sentence view
            uiOperationBuildText.Text = modules.toolboxFunctions.getOperationSentence(newOp);


            // update SAVE button state
            uiSaveOperationButton.IsEnabled = validInput;
        }
    }
}
