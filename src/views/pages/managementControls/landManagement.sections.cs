/*
 * Handles the decision-table parts of the land management page. Clicking a grid cell highlights
 * its row and column and shows that alternative's condition and action text. The condition editor
 * is validated as the user types, and helper methods switch the layout between the landing,
 * operation and decision-table views. Other handlers add alternatives, actions and conditions to
 * the table whose name is in uiDTLNameHeaderEditor, purge unused tables, and create new "lum"
 * tables. These handlers share the main window's decisionTablesLookUp, conditionsTree and
 * actionsTree. Most of them run on the UI dispatcher through
 * Application.Current.Dispatcher.Invoke.
 */
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace SWATPlusToolbox.views.pages.managementControls
{
    /// <summary>
    /// Interaction logic for landManagement.xaml
    /// </summary>
    public partial class landManagement : UserControl
    {
        /// <summary>
        /// Click handler for the decision-table grid. It finds the clicked cell, or for a header
        /// click a cell of that column in the first row, then repaints realized cells so only that
        /// row and column stand out. It also selects the row and fills the condition and action
        /// text blocks for the column's alternative.
        /// </summary>
        private void highlightColumn(object sender, MouseButtonEventArgs e)
        {
            // Becomes true as soon as the cell lookup returns without throwing, even if it finds
            // no cell; a row is selected and highlighted further down only while this is true.
            bool validViewableColumnHeader = false;
            DataGridCell dataGridCell = null;
            try
            {
                dataGridCell = toolboxFunctions.FindParent<DataGridCell>((DependencyObject)e.OriginalSource);
                validViewableColumnHeader = true;
            }
            catch
            {
                //do nothing
            }
            // With no cell above the click source, the method falls back to the column header and
            // borrows that column's cell in row 0, so a header click still picks the alternative;
            // this path uses the sender grid while the rest of the method works on uiDTLs.
            if (dataGridCell == null)
            {
                // If the original source was not down to the cell, it might be the header.
                var header = toolboxFunctions.FindParent<DataGridColumnHeader>((DependencyObject)e.OriginalSource);
                if(header != null)
                {
                    var grid = sender as DataGrid;
                    if (grid != null && header.Column != null && grid.Items.Count > 0)
                    {
                        // Get the visual container for the first row index
                        var row = grid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                        // ContainerFromIndex gives null when the first row has no generated
                        // container, in which case no cell is found and the method returns below.
                        if (row != null)
                        {
                            // Use the header column to get the cell content at the specified row
                            var content = header.Column.GetCellContent(row);
                            if (content != null)
                            {
                                dataGridCell = toolboxFunctions.FindParent<DataGridCell>(content);
                            }
                        }
                    }
                }
            }
            if (dataGridCell == null)
            {
                return; //cell not found
            }

            // The theme comes from the main window's navigation toggle, read through the
            // dispatcher; when it is checked, the dark variants of the colour settings are used.
            bool darkMode = ((MainWindow)Application.Current.Dispatcher.Invoke(new Func<MainWindow>(() => (MainWindow)Application.Current.MainWindow))).
                    uiNavigationArea.uiToggleButton.IsChecked.Value;
            string baseBackgroundColour = settings.lightFullBackground;

            string highlightBackgroundColour = settings.lightPrimaryHueMidBrush;
            string darkText = settings.darkBlackText;
            string lightText = settings.lightBlackText;

            if (darkMode)
            {
                baseBackgroundColour = settings.darkFullBackground;
                highlightBackgroundColour = settings.darkPrimaryHueMidBrush;
                // In dark mode both text colours are settings.darkBlackText, so highlighted and
                // normal cells share one foreground.
                lightText = settings.darkBlackText;
            }

            int colIndex = dataGridCell.Column.DisplayIndex;
            // The first and last columns by display position take no highlight, and a click there
            // returns before anything is repainted, so the earlier highlight and selection stay.
            // Example: with 5 columns, display indexes 0 and 4 are ignored and 1 to 3 are handled.
            if(colIndex == 0 || colIndex == uiDTLs.Columns.Count - 1) { return; }

            DataGridCellInfo c = new DataGridCellInfo(dataGridCell);
            object cellItem = c.Item;
            // Row of the clicked item; through the header fallback the item is the first row's, so
            // the index is 0.
            int rowIndex = uiDTLs.Items.IndexOf(cellItem);

            // Every realized cell is reset to the base colours first, which clears the highlight
            // from an earlier click; rows without a generated container come back null and are
            // skipped.
            for (int i = 0; i < uiDTLs.Items.Count; i++)
            {
                DataGridRow dgr = (DataGridRow)uiDTLs.ItemContainerGenerator.
                        ContainerFromIndex(i);
                if (dgr != null)
                {
                    for (int j = 0; j < uiDTLs.Columns.Count; j++)
                    {
                        DataGridCell cell = toolboxFunctions.getCell(dgr, j);
                        if (cell != null)
                        {
                            cell.Background = (SolidColorBrush)
                        new BrushConverter().ConvertFromString(baseBackgroundColour);
                            cell.Foreground = (SolidColorBrush)
                        new BrushConverter().ConvertFromString(lightText);
                        }
                    }
                }
            }

            // A negative rowIndex (item not found in uiDTLs.Items) or a lookup that threw clears
            // the selection instead of highlighting a row.
            if (rowIndex >= 0 && validViewableColumnHeader)
            {
                uiDTLs.SelectedItem = null;
                uiDTLs.SelectedIndex = rowIndex;
                DataGridRow dgr = (DataGridRow)uiDTLs.ItemContainerGenerator.
                    ContainerFromIndex(rowIndex);
                if (dgr != null)
                {
                    for (int j = 0; j < uiDTLs.Columns.Count; j++)
                    {
                        DataGridCell cell = toolboxFunctions.getCell(dgr, j);
                        if (cell != null)
                        {
                            cell.Background = (SolidColorBrush)
                        new BrushConverter().ConvertFromString(highlightBackgroundColour);
                            cell.Foreground = (SolidColorBrush)
                        new BrushConverter().ConvertFromString(darkText);
                        }
                    }
                }
            }
            else
            {
                uiDTLs.SelectedItem = null;
                uiDTLs.SelectedIndex = -1;
            }

            // The column is painted only when it is a text column, and after the row, so the
            // clicked cell sits where both highlights cross; Columns is indexed here with the
            // display index.
            if (uiDTLs.Columns[colIndex] is DataGridTextColumn)
            {
                for (int row = 0; row < uiDTLs.Items.Count; row++)
                {
                    DataGridRow dgr = (DataGridRow)uiDTLs.ItemContainerGenerator.ContainerFromIndex(row);
                    if (dgr != null)
                    {
                        DataGridCell cell = toolboxFunctions.getCell(dgr, colIndex);
                        if (cell != null)
                        {
                            cell.Background = (SolidColorBrush)
                        new BrushConverter().ConvertFromString(highlightBackgroundColour);
                            cell.Foreground = (SolidColorBrush)
                        new BrushConverter().ConvertFromString(darkText);
                        }
                    }
                }
            }

            // Reveals the details group that showDecisionTableDetailsSection hid and hides the
            // click invitation; getCellLogic takes true for the condition text and false for the
            // action text of the same column index.
            uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Visible;
            uiInvitationToClickAlt.Visibility = Visibility.Collapsed;
            uiConditionsBlock.Text = toolboxFunctions.getCellLogic(selectedEntry, selectedDecisionTable, colIndex, true);
            uiActionsBlock.Text = toolboxFunctions.getCellLogic(selectedEntry, selectedDecisionTable, colIndex, false);
            // Header colours are reset last, with the current normal text colour.
            toolboxFunctions.resetColumnHeaderColours(uiDTLs, lightText);
        }

        /// <summary>
        /// Checks each condition editor input and writes either an error or the field's own label
        /// as helper text. The save button is enabled only when every check passed. A preview
        /// condition is then built from whatever was entered, to fill the prefix and suffix labels.
        /// Runs on the dispatcher and is called by the change handlers and after a new condition
        /// form is set up.
        /// </summary>
        private void validateCondition()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // The button reads Update while a listed condition is selected and Save otherwise.
                if ((condition)uiDTLConditions.SelectedItem != null)
                {
                    uiSaveConditionButton.Content = "Update";
                }
                else
                {
                    uiSaveConditionButton.Content = "Save";
                }

                // correctInputs only moves from true to false; a later check can rewrite a field's
                // helper text back to its label without re-enabling saving.
                bool correctInputs = true;
                if (uiCondVar.SelectedIndex == -1)
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondVar, "Required!");
                }
                else
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondVar, "var");
                }
                if (uiCondObj.SelectedIndex == -1)
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObj, "Required!");
                }
                else
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObj, "obj");
                }

                int minObjNum;
                // A non-numeric entry fails TryParse and leaves minObjNum at 0, so this first
                // check rejects only empty or negative text; the conditionsTree rules below decide
                // whether non-numbers pass.
                int.TryParse(uiCondObjNum.Text, out minObjNum);
                if ((string.IsNullOrEmpty(uiCondObjNum.Text) ? null : uiCondObjNum.Text) == null)
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                }
                else if (minObjNum < 0)
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                }
                else
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                }
                string cond_var = uiCondVar.SelectedItem as string; 
                if (cond_var != null)
                {
                    // The variable's obj_num rule is the first string under "obj_num" in
                    // conditionsTree: "0" means any integer is accepted, otherwise it is split on
                    // '|' into a type part and an optional second part. Example: with
                    // "integer|required", text "0" passes the integer test, but the required test
                    // sets "Enter > 0!" and disables saving, while "3" passes both. A variable
                    // with no entry in conditionsTree gets only the checks above.
                    if (window.conditionsTree.ContainsKey(cond_var))
                    {
                        if (window.conditionsTree[cond_var]["obj_num"][0] != "0")
                        {
                            string[] objNumRestrictions = window.conditionsTree[cond_var]["obj_num"][0].Split('|');
                            if (objNumRestrictions[0] == "integer")
                            {
                                if (int.TryParse(uiCondObjNum.Text, out _))
                                {
                                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                                }
                                else
                                {
                                    correctInputs = false;
                                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                                }
                            }
                            if (objNumRestrictions.Length > 1)
                            {
                                if (objNumRestrictions[1] == "required")
                                {
                                    int objNum;
                                    if (int.TryParse(uiCondObjNum.Text, out objNum))
                                    {
                                        if (objNum == 0)
                                        {
                                            correctInputs = false;
                                            MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "Enter > 0!");
                                        } else
                                        {
                                            MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                                        }
                                    }
                                    else
                                    {
                                        // When the text is not an integer under a required rule,
                                        // the helper text shows the rule's second part itself, and
                                        // correctInputs is not changed here.
                                        MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, objNumRestrictions[1]);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Example: text "-2" was already marked invalid above but parses here,
                            // so the helper text returns to "obj_num" while saving stays disabled.
                            if (int.TryParse(uiCondObjNum.Text, out _))
                            {
                                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                            }
                            else
                            {
                                correctInputs = false;
                                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                            }
                        }
                    }
                }
                if (uiCondLimVar.SelectedIndex < 0)
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondLimVar, "Required!");
                }
                else
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondLimVar, "lim_var");
                }
                if (uiCondLimOp.SelectedIndex < 0)
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondLimOp, "Required!");
                }
                else
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondLimOp, "lim_op");
                }
                double constantNum;
                // lim_const must parse as a double, so an empty box fails.
                if (!double.TryParse(uiCondLimConst.Text, out constantNum))
                {
                    correctInputs = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondLimConst, "Invalid Input");
                }
                else
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(uiCondLimConst, "lim_const");
                }
                uiSaveConditionButton.IsEnabled = correctInputs;

                // The preview is built even when inputs are invalid: missing selections become
                // empty strings and unparsable numbers become -1, so the prefix and suffix helpers
                // always get a filled object.
                condition newCondition = new condition();
                string vArg = uiCondVar.SelectedItem as string;
                string objArg = uiCondObj.SelectedItem as string;
                int objNumArg = int.TryParse(uiCondObjNum.Text, out int number) ? number : -1;
                string limVarArg = uiCondLimVar.SelectedItem as string;
                string limOpArg = uiCondLimOp.SelectedItem as string;
                double constArg = double.TryParse(uiCondLimConst.Text, out double res) ? res : -1;
                newCondition.var = vArg == null ? "" : vArg;
                newCondition.obj = objArg == null ? "" : objArg; 
                newCondition.obj_num = objNumArg; ;
                newCondition.lim_var = limVarArg == null ? "" : limVarArg;
                newCondition.lim_op = limOpArg == null ? "" : limOpArg;
                newCondition.lim_const = constArg;

                uiSuffixPrefix.Text = toolboxFunctions.getCondidionPrefix(newCondition);
                uiSuffixLabel.Text = toolboxFunctions.getCondidionSuffix(newCondition);

                //ALTERNATIVE COMBOBOX COLOUR UPDATE
                window.uiNavigationArea.setStackPannelCBChildrenForeground(window.uiManagementSettings.uiLandManagement.uiAltCombos);
            });
        }

        /// <summary>
        /// Landing layout: only the display buffer row takes space (1 star), and the detail, edit
        /// and decision-table rows collapse to zero.
        /// </summary>
        public void showLandingView()
        {
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Star);
            uiLandManagementDisplayBuffer.Height = new GridLength(1, GridUnitType.Star);
            uiLandManagementEditSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// Operation details layout: the detail sentence row fills the space and the other rows are
        /// zero.
        /// </summary>
        private void showOperationDetailsSection()
        {
            uiDetailSentenceSection.Height = new GridLength(1, GridUnitType.Star);
            uiLandManagementDisplayBuffer.Height = new GridLength(0, GridUnitType.Pixel);
            uiLandManagementEditSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// Operation edit layout: a fixed 140 px edit row under the buffer, with the general
        /// editor's first tab selected.
        /// </summary>
        private void showOperationEditSection()
        {
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Star);
            uiLandManagementDisplayBuffer.Height = new GridLength(1, GridUnitType.Star);
            uiLandManagementEditSection.Height = new GridLength(140, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiLandManagementGeneralEditorSection.SelectedIndex = 0;
        }

        /// <summary>
        /// Decision-table view: the operations schedule row sizes to its content up to 400 px and
        /// the decision-table row fills the rest; the clicked-cell details stay hidden until
        /// highlightColumn shows them.
        /// </summary>
        private void showDecisionTableDetailsSection()
        {
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiLandManagementDisplayBuffer.Height = new GridLength(0, GridUnitType.Pixel);
            uiOperationsScheduleSection.Height = GridLength.Auto;
            uiOperationsScheduleSection.MaxHeight = 400;
            uiLandManagementEditSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(1, GridUnitType.Star);
            uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Hidden;
            uiDTLs.Visibility = Visibility.Visible;
            uDTLDetailsGroup.Visibility = Visibility.Visible;
            uiInvitationToClickAlt.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Decision-table edit layout with the editor's second tab selected and a 100 px edit row.
        /// The condition grid stays collapsed until addConditionToDecisionTable shows it. The
        /// schedule row's MaxHeight is left as it was.
        /// </summary>
        private void showDecisionTableEditSection()
        {
            uiLandManagementGeneralEditorSection.SelectedIndex = 1;
            conditionGrid.Visibility = Visibility.Collapsed;
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiLandManagementDisplayBuffer.Height = new GridLength(0, GridUnitType.Pixel);
            uiOperationsScheduleSection.Height = GridLength.Auto; ;
            uiLandManagementEditSection.Height = new GridLength(100, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(1, GridUnitType.Star);
            uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// TextChanged hook that reruns action validation.
        /// </summary>
        private void validateAction(object sender, TextChangedEventArgs e)
        {
            validateAction();
        }

        private void validateDtlCondition(object sender, TextChangedEventArgs e)
        {
            validateCondition();
        }

        /// <summary>
        /// Overload for events that carry plain EventArgs, so the same condition validation can
        /// follow changes that are not text edits.
        /// </summary>
        private void validateDtlCondition(object sender, EventArgs e)
        {
            validateCondition();
        }
     
        /// <summary>
        /// Appends one alternative to the table named in the editor header: every condition gets
        /// "-" and every action gets "n" under the new alternative number. Example: a table with 3
        /// alternatives gets alts[4] on each row. The tables are then re-adopted and the editor is
        /// reloaded so the grid shows the new column.
        /// </summary>
        private void addAltToDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                //new alts will be added to the currently selected operation schedule, not the one saved for a new entry!
                string currentDTLName = uiDTLNameHeaderEditor.Text;
                // The table is found by the header editor's text, so that text must match a key in
                // decisionTablesLookUp.
                decisionTable currentDTL = window.decisionTablesLookUp[currentDTLName];
                int numberOfAlts = toolboxFunctions.getNumberOfAlts(currentDTL);
                numberOfAlts++;

                //fill ALL conditions with an empty alternative
                for (int i = 0; i < currentDTL.conditions.Count; i++)
                {
                    currentDTL.conditions[i].alts[numberOfAlts] = "-";
                    currentDTL.conditions[i].cascadeAlts();
                }

                //fill ALL actions with an empty alternative
                for (int i = 0; i < currentDTL.actions.Count; i++)
                {
                    currentDTL.actions[i].alts[numberOfAlts] = "n";
                    currentDTL.actions[i].cascadeAlts();
                }

                toolboxFunctions.reAdoptDecisionTables();
                loadDecisionTableIntoEditor(currentDTLName);
            }));
        }

        /// <summary>
        /// Opens the action editor for a new action by clearing the inputs and list selections and
        /// filling the type list from actionsTree for selectedDecisionTableType. It then creates
        /// one y/n ComboBox per alternative of the current table, preset to "n".
        /// </summary>
        private void addActionToDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                //new actions will be added to the currently selected operation schedule, not the one saved for a new entry!
                string currentDTLName = uiDTLNameHeaderEditor.Text;
                uiObjActType.SelectedIndex = -1;
                uiObjTyp.SelectedIndex = -1;
                uiObjNum.Text = "";
                uiOption.SelectedIndex = -1;
                uiName.Text = "";
                uiConst1.Text = "";
                uiConst2.Text = "";
                uiFp.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                action newAction = new action();
                uiSaveActionButton.Content = "Save";

                uiLandManagementGeneralEditorSection.SelectedIndex = 2;
                actionGrid.Visibility = Visibility.Visible;

                uiObjActType.Items.Clear();
                foreach (string objAct in window.actionsTree[selectedDecisionTableType].Keys)
                {
                    uiObjActType.Items.Add(objAct);
                }
                actionSelectedIndex = -1;
                conditionSelectedIndex = -1;

                // Alternatives are counted on the stored table, and alts keys start at 1, so a
                // table with 3 alternatives fills alts[1] to alts[3].
                int lblNumber = toolboxFunctions.getNumberOfAlts(window.decisionTablesLookUp[currentDTLName]);

                for (int i = 1; i < lblNumber + 1; i++)
                {
                    newAction.alts[i] = "n";
                }

                newAction.cascadeAlts();

                uiOutsCombos.Children.Clear();
                for (int i = 1; i < (newAction.numberOfAlts + 1); i++)
                {
                    ComboBox altCombo = new ComboBox();
                    altCombo.Name = $"uiAltCombo{i}";
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(altCombo, $"out {i}");
                    altCombo.Width = 35;
                    altCombo.Margin = new Thickness(5, 0, 5, 0);
                    altCombo.HorizontalAlignment = HorizontalAlignment.Center;
                    altCombo.HorizontalContentAlignment = HorizontalAlignment.Center;
                    altCombo.Items.Add("y");
                    altCombo.Items.Add("n");

                    // "n" is item 1, so IndexOf preselects it in each combo.
                    altCombo.SelectedIndex = altCombo.Items.IndexOf(newAction.alts[i]);
                    uiOutsCombos.Children.Add(altCombo);
                }
                // Validating the blank form sets the Save button state right away.
                validateAction();
            }));
        }

        /// <summary>
        /// Opens the condition editor for a new condition the same way as for actions. Each
        /// alternative gets a ComboBox offering "-" and the five comparison operators, preset to
        /// "-".
        /// </summary>
        private void addConditionToDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                //new conditions will be added to the currently selected operation schedule, not the one saved for a new entry!
                string currentDTLName = uiDTLNameHeaderEditor.Text;
                uiCondVar.SelectedIndex = -1;
                uiCondObj.SelectedIndex = -1;
                uiCondObjNum.Text = "";
                uiCondLimVar.SelectedIndex = -1;
                uiCondLimOp.SelectedIndex = -1;
                uiCondLimConst.Text = "";
                uiDTLActions.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                condition newCondition = new condition();
                uiSaveConditionButton.Content = "Save";

                uiLandManagementGeneralEditorSection.SelectedIndex = 1;
                conditionGrid.Visibility = Visibility.Visible;
                int lblNumber = toolboxFunctions.getNumberOfAlts(window.decisionTablesLookUp[currentDTLName]);

                for (int i = 1; i < lblNumber + 1; i++)
                {
                    newCondition.alts[i] = "-";
                }

                newCondition.cascadeAlts();

                uiAltCombos.Children.Clear();
                for (int i = 1; i < (newCondition.numberOfAlts + 1); i++)
                {
                    ComboBox altCombo = new ComboBox();
                    altCombo.Name = $"uiAltCombo{i}";
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(altCombo, $"alt {i}");
                    altCombo.Width = 35;
                    altCombo.Margin = new Thickness(5, 0, 5, 0);
                    altCombo.HorizontalAlignment = HorizontalAlignment.Center;
                    altCombo.HorizontalContentAlignment = HorizontalAlignment.Center;
                    altCombo.Items.Add("-");
                    altCombo.Items.Add("=");
                    altCombo.Items.Add(">");
                    altCombo.Items.Add("<");
                    altCombo.Items.Add("<=");
                    altCombo.Items.Add(">=");

                    // "-" is item 0, so IndexOf preselects it in each combo.
                    altCombo.SelectedIndex = altCombo.Items.IndexOf(newCondition.alts[i]);
                    uiAltCombos.Children.Add(altCombo);
                }
                validateCondition();
            }));
        }


        /// <summary>
        /// Purges on the dispatcher, then calls the land-use refresh handler directly with
        /// placeholder arguments and restores the landing layout, so the view is rebuilt after the
        /// purge.
        /// </summary>
        private void purgeUnusedDecisionTables(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() => 
            {
                toolboxFunctions.purgeDanglingDTLs();
            });
            landUseSelectionChanged(new object(), new EventArgs());
            showLandingView();
        }

        /// <summary>
        /// Tab 1 of newLumDtlTabs holds the creation form, and leaveLumDtlCreation returns to tab
        /// 0.
        /// </summary>
        private void addLumDecisionTable(object sender, RoutedEventArgs e)
        {
            this.newLumDtlTabs.SelectedIndex = 1;
        }

        private void leaveLumDtlCreation(object sender, RoutedEventArgs e)
        {
            this.newLumDtlTabs.SelectedIndex = 0;
        }

        /// <summary>
        /// Creates an empty decision table of type "lum" with the entered name. If the name already
        /// exists, a dialog with one Ok button is shown and the method returns with nothing added
        /// and the name left in the box. Otherwise the table is registered, the form cleared, the
        /// land-use lists refreshed, and the table loaded into the editor with editing opened.
        /// </summary>
        private void saveNewDecisionTableAndLoadItInEditor(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                string dtlName = newDecisionTableName.Text;
                // The creation tab is left before the duplicate check, so a rejected name also
                // returns to tab 0.
                newLumDtlTabs.SelectedIndex = 0;
                decisionTable newDecisionTable = new decisionTable();
                newDecisionTable.name = dtlName;
                newDecisionTable.type = "lum";

                //DATABASE CHECK
                if (window.decisionTablesLookUp.ContainsKey(dtlName))
                {
                    infoDialog newWindow = new infoDialog();
                    newWindow.Height = 250;
                    newWindow.Width = 440;
                    newWindow.paint();
                    ObservableCollection<string> buttonNames = new ObservableCollection<string>() { "Ok" };
                    newWindow.showMessage("Decision Table Already Exists!", "Cannot save decision table with this name", "The decision table '" + dtlName + "' already exists in the database of the current project. Please choose a different name.", buttonNames, "information", false);
                    newWindow.ShowDialog();
                    return;
                }

                // Registered before the refresh and editor calls, since the editing handlers read
                // tables from decisionTablesLookUp by name.
                window.decisionTablesLookUp[dtlName] = newDecisionTable;
                newDecisionTableName.Text = "";
                uiSaveDTLButton.IsEnabled = false;
                landUseSelectionChanged(new object(), new EventArgs());
                bindLandUseManagementInit();
                loadDecisionTableIntoEditor(dtlName);
                uiDTLNameHeader.Text = dtlName;
                // The edit handler is called directly with placeholder arguments to switch
                // straight into editing the new table.
                editDecisionTable(new object(), new RoutedEventArgs());
            }));

        }

        /// <summary>
        /// Name rules are checked in order, and the first failing one sets the message: not empty,
        /// at least 7 characters, no spaces, then a punctuation branch that accepts names
        /// containing an underscore. Example: "lum_ab" has 6 characters and gets "Too short!".
        /// char.IsPunctuation counts '_', so "crop_rot1" takes the punctuation branch and passes.
        /// "crop-rot1" has no underscore and is rejected.
        /// </summary>
        private void validateNewDecisionTable(object sender, TextChangedEventArgs e)
        {
            bool passesCriteria = true;
            if (String.IsNullOrEmpty(newDecisionTableName.Text))
            {
                passesCriteria = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(newDecisionTableName, "Required!");
            } 
            else if (newDecisionTableName.Text.Length < 7)
            {
                passesCriteria = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(newDecisionTableName, "Too short!");
            }
            else if (newDecisionTableName.Text.Contains(" "))
            {
                passesCriteria = false;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(newDecisionTableName, "No spaces allowed!");
            } 
            else if (newDecisionTableName.Text.Any(char.IsPunctuation))
            {
                if (newDecisionTableName.Text.Contains("_"))
                {
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(newDecisionTableName, "");
                }
                else
                {
                    passesCriteria = false;
                    MaterialDesignThemes.Wpf.HintAssist.SetHelperText(newDecisionTableName, "No special characters allowed!");
                }
            } 
            else
            {
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(newDecisionTableName, "");
            }
            uiSaveDTLButton.IsEnabled = passesCriteria;
        }
    }
}
