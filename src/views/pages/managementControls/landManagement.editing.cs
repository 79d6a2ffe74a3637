/*
 * Backs the decision-table editor on the land-management page: it checks the action form, fills
 * the action and condition editors from a selected row, removes actions, conditions and alts, and
 * saves or updates conditions. All edits go to mainWindow.decisionTablesLookUp, keyed by the table
 * name shown in uiDTLNameHeaderEditor, and each change ends by calling loadDecisionTableIntoEditor
 * to redraw that table. The edit methods set the save buttons' Content to "Update", and
 * saveOrUpdateCondition branches on that Content to either append a new condition or replace one
 * in place. Every handler runs its body through Application.Current.Dispatcher.Invoke, so control
 * access happens on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.views.pages.managementControls
{
    public partial class landManagement : UserControl
    {
        /// <summary>
        /// Checks each action form field, writes a per-field helper text ("Required!", "Invalid
        /// Input", and so on) or restores the field's plain label, then builds a preview action
        /// from the same fields to fill the suffix box. The save button is enabled only when
        /// isValid is still true after the checks.
        /// </summary>
        private void validateAction()
        {
            // Invoke runs the lambda synchronously on the UI thread, so this can be called from
            // background tasks and from other Dispatcher lambdas alike.
            Application.Current.Dispatcher.Invoke(() =>
            {
                bool isValid = true;

                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                // The action grid is made visible on every validation, even when validation fails.
                actionGrid.Visibility = Visibility.Visible;

                // Only the field checks depend on this guard; the preview and the button update
                // below run either way.
                if (mainWindow != null)
                {
                    // Validation Control
                    if (!(uiObjTyp.SelectedItem is string))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiObjTyp, "Required!");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiObjTyp, "obj");
                    }

                    // The value is parsed first, then checked for a negative sign, so "-3" parses
                    // but gets "Invalid Input" from the third branch, while "12" restores the
                    // "obj_num" label.
                    if (!int.TryParse(uiObjNum.Text, out int _))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiObjNum, "Invalid Input");
                    }
                    else if (string.IsNullOrEmpty(uiObjNum.Text))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiObjNum, "Required!");
                    }
                    else if (int.Parse(uiObjNum.Text) < 0)
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiObjNum, "Invalid Input");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiObjNum, "obj_num");
                    }

                    // An `is string` test is false when nothing is selected, because SelectedItem
                    // is then null, so an empty combo counts as missing.
                    if (!(uiOption.SelectedItem is string))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOption, "Required!");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiOption, "option");
                    }

                    // Validation Control for name
                    if (string.IsNullOrEmpty(uiName.Text))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiName, "Required!");
                    }
                    else if (uiName.Text.Length < 4)
                    {
                        // The name needs at least four characters: "abc" gives "Too Short!", while
                        // "abcd" moves on to the space check.
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiName, "Too Short!");
                    }
                    else if (uiName.Text.Contains(" "))
                    {
                        // Any space anywhere is rejected, so "my act" gives "No Spaces!" even
                        // though it is long enough.
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiName, "No Spaces!");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiName, "name");
                    }

                    // Validation Control
                    if (!double.TryParse(uiConst1.Text, out Double const1Result))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst1, "Invalid Input");
                    }
                    else if (string.IsNullOrEmpty(uiConst1.Text))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst1, "Required!");
                    }
                    else if (double.Parse(uiConst1.Text) < 0)
                    {
                        // const1 is read as a double, so "0.5" and "0" pass and "-0.1" is
                        // rejected; zero is allowed because only values below 0 fail.
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst1, "Invalid Input");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst1, "const1");
                    }

                    // Validation Control
                    if (!int.TryParse(uiConst2.Text, out int const2TestResult))
                    {
                        // const2 must be a whole number: "2.5" fails int.TryParse and gets
                        // "Invalid Input", even though const1 would accept it.
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst2, "Invalid Input");
                    }
                    else if (string.IsNullOrEmpty(uiConst2.Text))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst2, "Required!");
                    }
                    else if (int.Parse(uiConst2.Text) < 0)
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst2, "Invalid Input");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiConst2, "const2");
                    }

                    // Validation Control
                    if (!(uiFp.SelectedItem is string))
                    {
                        isValid = false;
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiFp, "Required!");
                    }
                    else
                    {
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiFp, "fp");
                    }
                }

                // The preview action is built whatever the outcome of the checks, so the suffix
                // still updates while the form is incomplete.
                action theAction = new action();
                string? selectedActTyp = uiObjActType.SelectedItem as string;
                string? selectedObjType = uiObjTyp.SelectedItem as string;
                // Numbers that do not parse become -1 here, so typing "abc" into obj_num previews
                // an action with obj_num -1.
                int selectedObjNum = int.TryParse(uiObjNum.Text, out int objNum) ? objNum : -1;
                string? selectedOption = uiOption.SelectedItem as string;
                string selectedName = uiName.Text;
                double selectedConst1 = double.TryParse(uiConst1.Text, out double const1) ? const1 : -1;
                int selectedConst2 = int.TryParse(uiConst2.Text, out int const2) ? const2 : -1;
                string? selectedFp = uiFp.SelectedItem as string;

                // A missing selection is stored as an empty string, so the action's string fields
                // are never null.
                theAction.act_typ = selectedActTyp == null ? "" : selectedActTyp;
                theAction.obj = selectedObjType == null ? "" : selectedObjType;
                theAction.obj_num = selectedObjNum;
                theAction.option = selectedOption == null ? "" : selectedOption;
                theAction.name = selectedName == null ? "" : selectedName;
                theAction.const1 = selectedConst1;
                theAction.const2 = selectedConst2;
                theAction.fp = selectedFp == null ? "" : selectedFp;

                uiPrefixAct.Text = "";
                // The suffix text comes from toolboxFunctions.getActionSuffix applied to the
                // preview action; the prefix box is simply cleared.
                uiSuffixAct.Text = toolboxFunctions.getActionSuffix(theAction);

                // The button state follows the combined result of every check above, so a single
                // failing field keeps saving disabled.
                uiSaveActionButton.IsEnabled = isValid;

                // Set the outs control foreground
                mainWindow.uiNavigationArea.setStackPannelCBChildrenForeground(mainWindow.uiManagementSettings.uiLandManagement.uiOutsCombos);
            });
        }

        /// <summary>
        /// Lets validation be wired to a ManipulationCompleted event; the event arguments are
        /// ignored.
        /// </summary>
        private void validateAction(object sender, ManipulationCompletedEventArgs e)
        {
            validateAction();
        }
        /// <summary>
        /// Switches to the editing view for the table named in the view header and loads that table
        /// into the editor.
        /// </summary>
        private void editDecisionTable(object sender, RoutedEventArgs e)
        {
            // Task.Run returns at once, and the work is marshalled straight back to the UI thread,
            // so the handler ends before the tabs change.
            Task.Run(() =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Index 1 of both tab controls is the edit view; goBackToViewDTL reverses this
                    // by way of DTLDetails.
                    dtlControlTabs.SelectedIndex = 1;
                    uiManagementDecisionTableViewEditTabs.SelectedIndex = 1;
                    string dtlName = uiDTLNameHeader.Text;
                    loadDecisionTableIntoEditor(dtlName);

                    // The `!` only silences the nullable warning; reading .Value on a toggle in
                    // the indeterminate (null) state throws InvalidOperationException.
                    bool isDarkMode = ((MainWindow)Application.Current.MainWindow).uiNavigationArea.uiToggleButton.IsChecked!.Value;
                    string blackcolour = settings.lightBlackText;
                    if (isDarkMode)
                    {
                        blackcolour = settings.darkBlackText;
                    }
                    // Header colours are reset to the light or dark text colour that matches the
                    // current theme toggle.
                    toolboxFunctions.resetColumnHeaderColours(uiDTLConditions, blackcolour);
                });
            });
        }
        /// <summary>
        /// Returns to the view page for the table being edited and resets the table list's header
        /// colours for the current theme.
        /// </summary>
        private void goBackToViewDTL(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                // The name comes from the editor header rather than the view header, so the view
                // reopens on the table that was just being edited.
                DTLDetails(uiDTLNameHeaderEditor.Text);

                bool isDarkMode = mainWindow.uiNavigationArea.uiToggleButton.IsChecked!.Value;
                string blackcolour = settings.lightBlackText;
                if (isDarkMode)
                {
                    blackcolour = settings.darkBlackText;
                }
                toolboxFunctions.resetColumnHeaderColours(uiDTLs, blackcolour);
            });
        }
        /// <summary>
        /// Deletes one alt number from every condition and action of the table being edited, then
        /// re-adopts and reloads the table.
        /// </summary>
        private void removeAltAt(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                string selectedDT = uiDTLNameHeaderEditor.Text;
                // The upper bound for the removal comes from toolboxFunctions.getNumberOfAlts on
                // the table in the lookup.
                int maxAlts = toolboxFunctions.getNumberOfAlts(mainWindow.decisionTablesLookUp[selectedDT]);
                int altToRemove;
                // The TryParse result is not checked, so text that does not parse leaves
                // altToRemove at its default of 0.
                int.TryParse(uiAltRemovalSelection.Text, out altToRemove);

                // Only numbers above the alt count are rejected: with 4 alts, entering 5 shows the
                // dialog and changes nothing, while entering 4 goes ahead.
                if (altToRemove > maxAlts)
                {
                    toolboxFunctions.showInfoDialog(@"Alt to remove is greater than the" + System.Environment.NewLine + @"number of alts in the decision table!", "Invalid Alt Selection", "information", "ok");
                    return;
                }

                // Each condition's alts dictionary loses the key altToRemove, with cascadeAlts
                // called both before and after the Remove; Dictionary.Remove does nothing when the
                // key is absent.
                for (int i = 0; i < mainWindow.decisionTablesLookUp[selectedDT].conditions.Count; i++)
                {
                    mainWindow.decisionTablesLookUp[selectedDT].conditions[i].cascadeAlts();
                    mainWindow.decisionTablesLookUp[selectedDT].conditions[i].alts.Remove(altToRemove); // remove the alt
                    mainWindow.decisionTablesLookUp[selectedDT].conditions[i].cascadeAlts();
                }

                // Actions get the same sequence as conditions, so both sides of the table lose the
                // same alt number.
                for (int i = 0; i < mainWindow.decisionTablesLookUp[selectedDT].actions.Count; i++)
                {
                    mainWindow.decisionTablesLookUp[selectedDT].actions[i].cascadeAlts();
                    mainWindow.decisionTablesLookUp[selectedDT].actions[i].alts.Remove(altToRemove); // remove the alt
                    mainWindow.decisionTablesLookUp[selectedDT].actions[i].cascadeAlts();
                }

                // Re-adoption runs before the reload, so the editor shows the table after both
                // loops have changed it.
                toolboxFunctions.reAdoptDecisionTables();

                loadDecisionTableIntoEditor(selectedDT);
            });
        }
        /// <summary>
        /// Removes the selected action from the table being edited and clears the editor state.
        /// </summary>
        private void uiDeleteActionFromTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                int actionIndex = uiDTLActions.SelectedIndex;
                // SelectedIndex is -1 when no row is selected; the dialog is shown and nothing is
                // removed.
                if (actionIndex == -1)
                {
                    toolboxFunctions.showInfoDialog("Please select an Action to delete!", "No Action Selected", "information", "ok");
                    return;
                }

                // perform 'delete' operation
                string selectedDT = uiDTLNameHeaderEditor.Text;
                // The grid's selected index is used directly as the position in the table's
                // actions list.
                mainWindow.decisionTablesLookUp[selectedDT].actions.RemoveAt(actionIndex);
                // Both selections are cleared and both editor grids hidden, so no form stays open
                // for the row that was removed.
                uiDTLActions.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                conditionGrid.Visibility = Visibility.Hidden;
                actionGrid.Visibility = Visibility.Hidden;

                // The reload redraws the table without the deleted action.
                loadDecisionTableIntoEditor(selectedDT);
            });
        }
        /// <summary>
        /// Opens the action editor in update mode and fills every field and out combo from the
        /// action selected in the actions grid.
        /// </summary>
        private void editSelectedAction(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                uiDTLConditions.SelectedIndex = -1;
                // The null-conditional makes an empty selection fail the type test, so nothing
                // happens when no action row is selected.
                if (uiDTLActions.SelectedItem?.GetType() == typeof(action))
                {
                    action selectedAction = (action)uiDTLActions.SelectedItem;

                    // prepare ui for update action
                    uiLandManagementGeneralEditorSection.SelectedIndex = 2;
                    conditionGrid.Visibility = Visibility.Hidden;
                    uiSaveActionButton.Content = "Update";
                    actionGrid.Visibility = Visibility.Visible;

                    // populate management editor with data to update action
                    uiObjActType.Items.Clear();
                    // Action types are reloaded from actionsTree for the current
                    // selectedDecisionTableType before the stored act_typ is matched against them.
                    foreach (var item in mainWindow.actionsTree[selectedDecisionTableType].Keys)
                    {
                        uiObjActType.Items.Add(item);
                    }
                    // Matching compares each item's ToString with the stored value; when nothing
                    // matches, the previous selection is left unchanged.
                    for (int i = 0; i < uiObjActType.Items.Count; i++)
                    {
                        if (uiObjActType.Items[i].ToString() == selectedAction.act_typ)
                        {
                            uiObjActType.SelectedIndex = i;
                            break;
                        }
                    }
                    // actionSelectedIndex is reset and the action-type handler is called directly
                    // with placeholder arguments before the object, option and fp combos are
                    // matched below.
                    actionSelectedIndex = -1;
                    actionTypeIsSelected(new object(), new EventArgs());

                    for (int i = 0; i < uiObjTyp.Items.Count; i++)
                    {
                        if (uiObjTyp.Items[i].ToString() == selectedAction.obj)
                        {
                            uiObjTyp.SelectedIndex = i;
                            break;
                        }
                    }
                    // Numbers are written back with ToString, so they pass through the same
                    // parsing in validateAction.
                    uiObjNum.Text = selectedAction.obj_num.ToString();

                    for (int i = 0; i < uiOption.Items.Count; i++)
                    {
                        if (uiOption.Items[i].ToString() == selectedAction.option)
                        {
                            uiOption.SelectedIndex = i;
                            break;
                        }
                    }
                    uiName.Text = selectedAction.name;

                    // const1 is a double, so its ToString output follows the current culture,
                    // which is also what double.TryParse in validateAction reads.
                    uiConst1.Text = selectedAction.const1.ToString();
                    uiConst2.Text = selectedAction.const2.ToString();

                    for (int i = 0; i < uiFp.Items.Count; i++)
                    {
                        if (uiFp.Items[i].ToString() == selectedAction.fp)
                        {
                            uiFp.SelectedIndex = i;
                            break;
                        }
                    }

                    // cascadeAlts
                    selectedAction.cascadeAlts();

                    // remove all alts combos
                    uiOutsCombos.Children.Clear();

                    // generate alts
                    for (int i = 1; i < selectedAction.numberOfAlts + 1; i++)
                    {
                        // One "y"/"n" combo is made per alt, keyed from 1: with numberOfAlts 3 the
                        // combos are uiAltCombo1 to uiAltCombo3, labelled "out 1" to "out 3".
                        ComboBox altCombo = new ComboBox();
                        altCombo.Name = $"uiAltCombo{i}";
                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(altCombo, $"out {i}");
                        altCombo.Width = 35;
                        altCombo.Margin = new Thickness(5, 0, 5, 0);
                        altCombo.HorizontalAlignment = HorizontalAlignment.Center;
                        altCombo.HorizontalContentAlignment = HorizontalAlignment.Center;
                        altCombo.Items.Add("y");
                        altCombo.Items.Add("n");

                        // IndexOf returns -1 for a value other than "y" or "n", which leaves the
                        // combo with no selection; alts must hold a key for every number from 1 to
                        // numberOfAlts, otherwise the indexer throws.
                        altCombo.SelectedIndex = altCombo.Items.IndexOf(selectedAction.alts[i]);

                        uiOutsCombos.Children.Add(altCombo);
                    }

                    // validate the action
                    validateAction();
                }
            });
        }
        /// <summary>
        /// Mouse overload so that clicking an action row opens it in the editor, by delegating to
        /// the routed-event version.
        /// </summary>
        private void editSelectedAction(object sender, MouseButtonEventArgs e)
        {
            editSelectedAction(new object(), new RoutedEventArgs());
        }
        /// <summary>
        /// Opens the condition editor in update mode and fills every field and alt combo from the
        /// selected condition.
        /// </summary>
        private void editSelectedCondition(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                // The action selection is cleared and the action grid hidden before the null
                // check, so these happen even when no condition is selected.
                uiDTLActions.SelectedIndex = -1;
                uiLandManagementGeneralEditorSection.SelectedIndex = 1;
                actionGrid.Visibility = Visibility.Hidden;

                // get the selected condition
                condition selectedCondition = (condition)uiDTLConditions.SelectedItem;
                // With no condition selected, the method stops after switching to the condition
                // section.
                if (selectedCondition == null)
                {
                    return;
                }

                // prepare ui for update condition
                uiSaveConditionButton.Content = "Update";
                conditionGrid.Visibility = Visibility.Visible;

                // populate management editor with data to update condition
                for (int i = 0; i < uiCondVar.Items.Count; i++)
                {
                    if (uiCondVar.Items[i].ToString() == selectedCondition.var)
                    {
                        uiCondVar.SelectedIndex = i;
                        break;
                    }
                }
                // conditionSelectedIndex is reset and the condition handler is called directly
                // before the object, limit-variable and operator combos are matched below.
                conditionSelectedIndex = -1;
                conditionIsSelected(new object(), new EventArgs());
                for (int i = 0; i < uiCondObj.Items.Count; i++)
                {
                    if (uiCondObj.Items[i].ToString() == selectedCondition.obj)
                    {
                        uiCondObj.SelectedIndex = i;
                        break;
                    }
                }
                uiCondObjNum.Text = selectedCondition.obj_num.ToString();

                for (int i = 0; i < uiCondLimVar.Items.Count; i++)
                {
                    if (uiCondLimVar.Items[i].ToString() == selectedCondition.lim_var)
                    {
                        uiCondLimVar.SelectedIndex = i;
                        break;
                    }
                }
                for (int i = 0; i < uiCondLimOp.Items.Count; i++)
                {
                    if (uiCondLimOp.Items[i].ToString() == selectedCondition.lim_op)
                    {
                        uiCondLimOp.SelectedIndex = i;
                        break;
                    }
                }

                uiCondLimConst.Text = selectedCondition.lim_const.ToString();

                // cascadeAlts
                selectedCondition.cascadeAlts();

                // remove all alts combos
                uiAltCombos.Children.Clear();

                // generate alts
                for (int i = 1; i < selectedCondition.numberOfAlts + 1; i++)
                {
                    // Each alt gets a combo holding the six symbols "-", "=", ">", "<", "<=",
                    // ">=": with numberOfAlts 2 the combos are "alt 1" and "alt 2".
                    ComboBox altCombo = new ComboBox();
                    altCombo.Name = $"uiAltCombo{i}";
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(altCombo, $"alt {i}");
                    altCombo.Width = 32;
                    altCombo.Margin = new Thickness(4, 0, 5, 0);
                    altCombo.HorizontalAlignment = HorizontalAlignment.Center;
                    altCombo.HorizontalContentAlignment = HorizontalAlignment.Center;
                    altCombo.Items.Add("-");
                    altCombo.Items.Add("=");
                    altCombo.Items.Add(">");
                    altCombo.Items.Add("<");
                    altCombo.Items.Add("<=");
                    altCombo.Items.Add(">=");

                    // A stored symbol outside the six choices gives -1 and leaves the combo blank.
                    altCombo.SelectedIndex = altCombo.Items.IndexOf(selectedCondition.alts[i]);

                    uiAltCombos.Children.Add(altCombo);
                }

                // The filled form is validated straight away, so the update button state matches
                // the values just loaded.
                validateCondition();
            });
        }
        /// <summary>
        /// Removes the selected condition from the table being edited, then re-adopts and reloads
        /// the table.
        /// </summary>
        private void uiDeleteConditionFromTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                int conditionIndex = uiDTLConditions.SelectedIndex;
                if (conditionIndex == -1)
                {
                    // A -1 index means no condition row is selected, so the dialog is shown and
                    // the table is left as it is.
                    toolboxFunctions.showInfoDialog("Please select a Condition to delete!", "No Condition Selected", "information", "ok");
                    return;
                }

                // perform 'delete' operation
                string selectedDT = uiDTLNameHeaderEditor.Text;
                // As with actions, the grid index is used as the position in the conditions list.
                mainWindow.decisionTablesLookUp[selectedDT].conditions.RemoveAt(conditionIndex);
                uiDTLActions.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                conditionGrid.Visibility = Visibility.Hidden;
                actionGrid.Visibility = Visibility.Hidden;

                ObservableCollection<decisionTable> observableCollection = new ObservableCollection<decisionTable>();
                foreach (string item in mainWindow.decisionTablesLookUp.Keys)
                {
                    observableCollection.Add(mainWindow.decisionTablesLookUp[item]);
                }
                // toolboxFunctions.reAdoptDecisionTables runs after the removal and before the
                // reload.
                toolboxFunctions.reAdoptDecisionTables();

                loadDecisionTableIntoEditor(selectedDT);

                // The selection is cleared again after the reload, together with
                // conditionSelectedIndex, so that a later save starts with no row selected.
                uiDTLConditions.SelectedIndex = -1;
                conditionSelectedIndex = -1;
            });
        }
        /// <summary>
        /// Writes the condition form to the table being edited: "Save" appends a new condition and
        /// "Update" replaces the selected one.
        /// </summary>
        private void saveOrUpdateCondition()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                string selectedDT = uiDTLNameHeaderEditor.Text;

                // The branch is chosen by the button Content that editSelectedCondition sets to
                // "Update"; when the Content is neither value, nothing is written.
                if (uiSaveConditionButton.Content == "Save")
                {
                    condition theCondition = new condition();
                    theCondition.var = uiCondVar.SelectedItem as string;
                    theCondition.obj = uiCondObj.SelectedItem as string;
                    // int.Parse and double.Parse throw on text that does not parse, so the number
                    // fields must already hold valid numbers when this runs.
                    theCondition.obj_num = int.Parse(uiCondObjNum.Text);
                    theCondition.lim_var = uiCondLimVar.SelectedItem as string;
                    theCondition.lim_op = uiCondLimOp.SelectedItem as string;
                    theCondition.lim_const = double.Parse(uiCondLimConst.Text);

                    // alts is rebuilt from the combos in order, with the combo at child position
                    // i-1 giving key i: three combos produce keys 1, 2 and 3.
                    theCondition.alts = new Dictionary<int, string>();
                    if (uiAltCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiAltCombos.Children.Count + 1; i++)
                        {
                            ComboBox altComboBox = uiAltCombos.Children[i - 1] as ComboBox;

                            theCondition.alts[i] = altComboBox.SelectedItem as string;
                        }
                    }

                    // cascadeAlts is called on the finished condition before it is stored.
                    theCondition.cascadeAlts();

                    // New conditions go at the end of the table's list, and the form is then
                    // hidden.
                    mainWindow.decisionTablesLookUp[selectedDT].conditions.Add(theCondition);
                    conditionGrid.Visibility = Visibility.Hidden;
                    ObservableCollection<decisionTable> observableCollection = new ObservableCollection<decisionTable>();
                    foreach (string item in mainWindow.decisionTablesLookUp.Keys)
                    {
                        observableCollection.Add(mainWindow.decisionTablesLookUp[item]);
                    }
                    loadDecisionTableIntoEditor(selectedDT);

                    uiDTLConditions.SelectedIndex = -1;
                    conditionSelectedIndex = -1;
                }
                else if (uiSaveConditionButton.Content == "Update")
                {
                    // The row to replace is the one currently selected in the conditions grid,
                    // read through the main window's reference to the land-management control.
                    conditionSelectedIndex = mainWindow.uiManagementSettings.uiLandManagement.uiDTLConditions.SelectedIndex;
                    int beforeEditAltCount = (mainWindow.uiManagementSettings.uiLandManagement.uiDTLConditions.SelectedItem as condition).numberOfAlts;

                    condition theCondition = new condition();
                    theCondition.var = uiCondVar.SelectedItem as string;
                    theCondition.obj = uiCondObj.SelectedItem as string;
                    theCondition.obj_num = int.Parse(uiCondObjNum.Text);
                    theCondition.lim_var = uiCondLimVar.SelectedItem as string;
                    theCondition.lim_op = uiCondLimOp.SelectedItem as string;
                    theCondition.lim_const = double.Parse(uiCondLimConst.Text);

                    theCondition.alts = new Dictionary<int, string>();
                    if (uiAltCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiAltCombos.Children.Count + 1; i++)
                        {
                            ComboBox altComboBox = uiAltCombos.Children[i - 1] as ComboBox;

                            theCondition.alts[i] = altComboBox.SelectedItem as string;
                        }
                    }

                    theCondition.cascadeAlts();

                    // The edited condition replaces the old object at the same index, so its place
                    // in the table does not change.
                    mainWindow.decisionTablesLookUp[selectedDT].conditions[conditionSelectedIndex] = theCondition;
                    loadDecisionTableIntoEditor(selectedDT);

                    // Clearing both the grid selection and the stored index after the update
                    // leaves no row marked for replacement.
                    uiDTLConditions.SelectedIndex = -1;
                    conditionSelectedIndex = -1;
                }
            });
        }
    }
}
