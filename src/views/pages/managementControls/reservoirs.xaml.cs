/*
 * Drives a WPF page for editing reservoirs and the reservoir release decision tables (type
 * "res_rel") attached to them. All data lives in the main window's shared dictionaries
 * mw.reservoirs and mw.decisionTablesLookUp, and the handlers edit those dictionaries in place.
 * Choosing a reservoir runs reservoirSelectionChanged, which fills the coverage labels, the
 * release-table combo, the properties grid and an area pie chart, and calls DTLDetails to build a
 * read-only grid whose alt columns are generated at run time. The editor, loaded by
 * loadDecisionTableIntoEditor for the name in uiDTLNameHeaderEditor, keeps separate condition and
 * action grids; choosing a variable or action type fills dependent lists from mw.conditionsTree or
 * mw.actionsTree, the validate methods enable the save buttons, and each save writes back and
 * reloads the editor. Most handlers run inside Application.Current.Dispatcher.Invoke and call one
 * another freely, and the optional map builds its shapefiles with ogr2ogr.
 */
using MaterialDesignThemes.Wpf;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.UI.Xaml.Maps;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace SWATPlusToolbox.views.pages.managementControls
    
{
    /// <summary>
    /// Interaction logic for reservoirs.xaml
    /// </summary>
    public partial class reservoirs : UserControl
    {
        /// <summary>
        /// Table shown in the read-only view. DTLDetails assigns it, and highlightColumn passes it
        /// to getCellLogic, so clicked-cell text always describes whichever table DTLDetails loaded
        /// last. loadDecisionTableIntoEditor works on a local variable of the same name and leaves
        /// this field as it was.
        /// </summary>
        public decisionTable selectedDecisionTable;
        /// <summary>
        /// Type tag that filters tables in bindReservoirInit and picks the branch of mw.actionsTree
        /// used to fill the action type, obj, option and fp lists. Several other methods compare
        /// against the literal "res_rel" directly, so changing this value alone does not move them.
        /// </summary>
        private string selectedDecisionTableType = "res_rel";
        /// <summary>
        /// uiCondVar index whose dependent lists (obj, lim_var, lim_op) were last loaded by
        /// conditionIsSelected. When the current index matches, that handler skips the reload and
        /// only validates. Setting this to -1 forces the next call to repopulate the lists, and
        /// editSelectedCondition relies on that.
        /// </summary>
        private int conditionSelectedIndex = -1;
        /// <summary>
        /// Same role as conditionSelectedIndex, but for uiObjActType. actionTypeIsSelected reloads
        /// the obj, option and fp lists only when the selected index differs from this value, so -1
        /// forces a reload.
        /// </summary>
        private int actionSelectedIndex = -1;
        /// <summary>
        /// Maps each reservoir name to its area_ps. It is rebuilt from mw.reservoirs on every
        /// reservoirSelectionChanged call and then turned into chart points.
        /// </summary>
        public Dictionary<string, double> reservoirProportionDictArea = new Dictionary<string, double>();
        /// <summary>
        /// Points bound to uiProportionalChart. The collection is replaced with a new one on every
        /// selection. Each point carries the reservoir name as category and the same area_ps value
        /// as both x and y.
        /// </summary>
        public ObservableCollection<xyPoint> reservoirProportionChart { get; set; } = new ObservableCollection<xyPoint>();


        public reservoirs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lays out the page for viewing a decision table. The sentence, buffer and edit rows
        /// collapse to zero height, the properties row sizes to its content (capped at 400), and
        /// the decision-table row takes the remaining star space. The clicked-cell details stay
        /// hidden and the invitation text stays visible until highlightColumn swaps them.
        /// </summary>
        private void showDecisionTableDetailsSection()
        {
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiLandManagementDisplayBuffer.Height = new GridLength(0, GridUnitType.Pixel);
            uiReservoirPropertiesSection.Height = GridLength.Auto;
            uiReservoirPropertiesSection.MaxHeight = 400; // need this to allow sections grid to expand vertically
            uiLandManagementEditSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(1, GridUnitType.Star);
            uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Hidden;
            uiDTLs.Visibility = Visibility.Visible;
            uDTLDetailsGroup.Visibility = Visibility.Visible;
            uiInvitationToClickAlt.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Fills uiAvailableDecisionTables with every lookup entry whose type equals
        /// selectedDecisionTableType, in dictionary key order. A fresh collection is assigned each
        /// time, so the list does not follow later additions; the methods that add a table call
        /// this again afterwards.
        /// </summary>
        public void bindReservoirInit()
        {
            // Dispatcher.Invoke runs the delegate synchronously on the UI thread. When called from
            // the UI thread itself it runs inline, which is why handlers here can call each other
            // inside nested Invoke blocks without waiting on one another.
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = ((MainWindow)Application.Current.MainWindow);
                ObservableCollection<decisionTable> resDecisionTables = new ObservableCollection<decisionTable>();
                foreach (string dt in mw.decisionTablesLookUp.Keys)
                {
                    if (mw.decisionTablesLookUp[dt].type == selectedDecisionTableType)
                    {
                        resDecisionTables.Add(mw.decisionTablesLookUp[dt]);
                    }

                }
                uiAvailableDecisionTables.ItemsSource = resDecisionTables;
            }
            );
        }

        /// <summary>
        /// Builds the editable view of one table. Both editor grids are cleared, their generated
        /// alt columns are removed and rebuilt from the table's alt count, and rows are re-added
        /// from the lookup entry; then the condition and action forms are reset and hidden. It
        /// returns silently when the name is not a key of mw.decisionTablesLookUp. Every save,
        /// delete and alt change in the editor ends with this call, so the grids mirror the
        /// dictionary's current state.
        /// </summary>
        public void loadDecisionTableIntoEditor(string decisionTableName)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = ((MainWindow)Application.Current.MainWindow);
                if (!mw.decisionTablesLookUp.ContainsKey(decisionTableName))
                {
                    return;
                }
                // Local variable that shadows the field of the same name; only DTLDetails changes
                // the field.
                decisionTable selectedDecisionTable = mw.decisionTablesLookUp[decisionTableName];
                uiDTLNameHeaderEditor.Text = decisionTableName;
                showDecisionTableEditSection();
                uiDTLConditions.Visibility = Visibility.Visible;
                uiDTLActions.Visibility = Visibility.Visible;

                uiDTLConditions.Items.Clear();
                uiDTLActions.Items.Clear();
                // The conditions grid keeps four fixed columns from the XAML, one before the alt
                // columns and three after. Removal runs from index Count-4 down to 1, so only
                // generated alt columns are dropped. Example: with 7 columns (3 alts), indexes 3,
                // 2 and 1 are removed and the four fixed columns remain.
                if (uiDTLConditions.Columns.Count > 4)
                {
                    for (int j = uiDTLConditions.Columns.Count - 4; j > 0; j--)
                    {
                        uiDTLConditions.Columns.RemoveAt(j);
                    }
                }
                // The actions grid has the same layout of four fixed columns, so it is trimmed the
                // same way.
                if (uiDTLActions.Columns.Count > 4)
                {
                    for (int j = uiDTLActions.Columns.Count - 4; j > 0; j--)
                    {
                        uiDTLActions.Columns.RemoveAt(j);
                    }
                }
                // Below is generating the columns dynamically (not standard elements in the xaml)
                int numberOfAlts = 0;
                // The alt count is taken from the last condition after UpdateAltProperties
                // refreshes it. If the table has no conditions, the count stays 0.
                foreach (condition cnd in selectedDecisionTable.conditions)
                {
                    cnd.UpdateAltProperties();
                    numberOfAlts = cnd.numberOfAlts;
                }
                // Every action must report the same alt count as the conditions. On the first
                // mismatch a dialog is shown and the method returns before any column or row is
                // added, so both grids stay empty. For example, conditions with 3 alts and an
                // action with 2 alts end the load here.
                foreach (action act in selectedDecisionTable.actions)
                {
                    act.UpdateAltProperties();
                    if (numberOfAlts != act.numberOfAlts)
                    {
                        toolboxFunctions.showInfoDialog
                            ("The number of alts in actions and conditions" + Environment.NewLine +
                            "does not match", "'Aternative' Count Mismatch!", "information", "ok");
                        return;
                    }
                }
                // Creates one read-only 40-pixel column per alt in each grid, bound to the row
                // object's alt1, alt2, … property. Condition and action objects must expose
                // properties with those names, or the cells stay blank. The headers read alt1,
                // alt2 and so on.
                for (int i = 0; i < numberOfAlts; i++)
                {
                    MaterialDesignThemes.Wpf.DataGridTextColumn dcConditions = new MaterialDesignThemes.Wpf.DataGridTextColumn();
                    MaterialDesignThemes.Wpf.DataGridTextColumn dcActions = new MaterialDesignThemes.Wpf.DataGridTextColumn();
                    dcConditions.Header = $"alt{(numberOfAlts > 9 ? "" : "")}{(i + 1)}";
                    dcActions.Header = $"alt{(numberOfAlts > 9 ? "" : "")}{(i + 1)}";
                    dcConditions.Binding = new Binding($"alt{(i + 1)}");
                    dcConditions.IsReadOnly = true;
                    dcConditions.Width = new DataGridLength(40, DataGridLengthUnitType.Pixel);
                    dcActions.Binding = new Binding($"alt{(i + 1)}");
                    dcActions.IsReadOnly = true;
                    dcActions.Width = new DataGridLength(40, DataGridLengthUnitType.Pixel);
                    // The header style is based on the application's implicit DataGridColumnHeader
                    // style, so the theme's look is kept and only the alignment and padding
                    // change.
                    Style centerHeaderStyle = new Style(typeof(DataGridColumnHeader), (Style)Application.Current.FindResource(typeof(DataGridColumnHeader)));
                    centerHeaderStyle.Setters.Add(new Setter(DataGridColumnHeader.HorizontalContentAlignmentProperty, System.Windows.HorizontalAlignment.Center));
                    centerHeaderStyle.Setters.Add(new Setter(DataGridColumnHeader.PaddingProperty, new Thickness(0, 0, 0, 0)));
                    dcConditions.HeaderStyle = centerHeaderStyle;
                    Style centerContentStyle = new Style(typeof(TextBlock));
                    centerContentStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                    centerContentStyle.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(0, 5, 0, 5)));
                    dcConditions.ElementStyle = centerContentStyle;
                    dcActions.ElementStyle = centerContentStyle;
                    // Inserting at i+1 places the alt columns after the first fixed column in
                    // ascending order: alt1 at index 1, alt2 at index 2. The bound check always
                    // passes, because the four fixed columns stay in place and each pass adds one
                    // more column.
                    if ((i >= 0) && (i <= uiDTLConditions.Columns.Count))
                    {
                        uiDTLConditions.Columns.Insert(i + 1, dcConditions);
                        uiDTLActions.Columns.Insert(i + 1, dcActions);
                    }
                }

                // Condition rows are added in list order, so a row's index in uiDTLConditions
                // equals its index in the table's conditions list. saveOrUpdateCondition and
                // uiDeleteConditionFromTable rely on this to address the list by grid index.
                for (int i = 0; i < selectedDecisionTable.conditions.Count; i++)
                {
                    uiDTLConditions.Items.Add(selectedDecisionTable.conditions[i]);
                }

                // Action rows are also added in list order, so saveOrUpdateAction and
                // uiDeleteActionFromTable can use the grid's selected index directly as the list
                // index.
                for (int i = 0; i < selectedDecisionTable.actions.Count; i++)
                {
                    uiDTLActions.Items.Add(selectedDecisionTable.actions[i]);
                }

                // Clears and hides both the action form and the condition form, so a reload never
                // leaves a form holding values from a row that may no longer exist.
                // conditionSelectedIndex goes back to -1, so the next variable choice repopulates
                // its dependent lists.
                uiObjActType.Items.Clear();
                uiObjTyp.Items.Clear();
                uiObjNum.Text = "";
                uiName.Text = "";
                uiOption.Items.Clear();
                uiConst1.Text = "";
                uiConst2.Text = "";
                uiFp.Items.Clear(); ;
                actionGrid.Visibility = Visibility.Collapsed;
                uiCondVar.SelectedIndex = -1;
                conditionSelectedIndex = -1;
                uiCondObj.Items.Clear();
                uiCondObjNum.Text = "";
                uiCondLimVar.SelectedIndex = -1;
                uiCondLimOp.SelectedIndex = -1;
                uiCondLimConst.Text = "";
                conditionGrid.Visibility = Visibility.Collapsed;
                // Check if this decision table is being used by any hru's
                int numberOfHrusUsing = 0;
                foreach (string mgt in mw.managementEntries.Keys)
                {
                    for (int i = 0; i < mw.managementEntries[mgt].decisionTables.Count; i++)
                    {
                        if (mw.managementEntries[mgt].decisionTables[i].name == selectedDecisionTable.name)
                        {
                            numberOfHrusUsing++;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Lays out the page for editing. The editor tab switches to index 1 (the condition form),
        /// the edit row gets a fixed 140 pixels and the decision-table row takes the remaining star
        /// space. The condition form stays collapsed until a selected row or the add button opens
        /// it.
        /// </summary>
        private void showDecisionTableEditSection()
        {
            uiLandManagementGeneralEditorSection.SelectedIndex = 1;
            conditionGrid.Visibility = Visibility.Collapsed;
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiLandManagementDisplayBuffer.Height = new GridLength(0, GridUnitType.Pixel);
            uiReservoirPropertiesSection.Height = GridLength.Auto;
            uiLandManagementEditSection.Height = new GridLength(140, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(1, GridUnitType.Star);
            uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Checks every reservoir property box and writes a helper text under each one: an error,
        /// or the field's own name when it passes. The save button is enabled only if every check
        /// passes. No failing box stops the others from being checked, so all errors show at once.
        /// Numbers only have to parse; there is no range test.
        /// </summary>
        public void validateReservoirProperties()
        {
            bool isValid = true;
            // res_name
            if (string.IsNullOrEmpty(uiResName.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiResName, "Required!");
            }
            else if (uiResName.Text.Length < 4)
            {
                isValid = false;
                HintAssist.SetHelperText(uiResName, "Too short!");
            }
            else if (uiResName.Text.Contains(" "))
            {
                isValid = false;
                HintAssist.SetHelperText(uiResName, "No spaces allowed!");
            }
            else if (uiResName.Text.Any(char.IsPunctuation))
            {
                if (!uiResName.Text.Contains("_"))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiResName, "Invalid name!");
                }
                else { HintAssist.SetHelperText(uiResName, ""); }
            }
            else
            { HintAssist.SetHelperText(uiResName, "name"); }

            // yr_op
            if (string.IsNullOrEmpty(uiYrOp.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiYrOp, "Required!");
            }
            else
            {
                int year = 0;
                if (!int.TryParse(uiYrOp.Text, out year))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiYrOp, "Invalid year!");
                }
                else { HintAssist.SetHelperText(uiYrOp, "yr_op"); }
            }
            // mon_op
            if (string.IsNullOrEmpty(uiMonOp.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiMonOp, "Required!");
            }
            else
            {
                int month = 0;
                if (!int.TryParse(uiMonOp.Text, out month))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiMonOp, "Invalid month!");
                }
                else { HintAssist.SetHelperText(uiMonOp, "mon_op"); }
            }
            // area_ps
            if (string.IsNullOrEmpty(uiAreaPs.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiAreaPs, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiAreaPs.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiAreaPs, "Invalid area!");
                }
                else { HintAssist.SetHelperText(uiAreaPs, "area_ps"); }
            }
            // area_es
            if (string.IsNullOrEmpty(uiAreaEs.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiAreaEs, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiAreaEs.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiAreaEs, "Invalid area!");
                }
                else { HintAssist.SetHelperText(uiAreaEs, "area_es"); }
            }
            // vol_ps
            if (string.IsNullOrEmpty(uiVolPs.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiVolPs, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiVolPs.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiVolPs, "Invalid volume!");
                }
                else { HintAssist.SetHelperText(uiVolPs, "vol_ps"); }
            }
            // vol_es
            if (string.IsNullOrEmpty(uiVolEs.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiVolEs, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiVolEs.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiVolEs, "Invalid volume!");
                }
                else { HintAssist.SetHelperText(uiVolEs, "vol_es"); }
            }
            // evap_co
            if (string.IsNullOrEmpty(uiEvapCo.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiEvapCo, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiEvapCo.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiEvapCo, "Invalid coefficient!");
                }
                else { HintAssist.SetHelperText(uiEvapCo, "evap_co"); }
            }
            // k
            if (string.IsNullOrEmpty(uiK.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiK, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiK.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiK, "Invalid k!");
                }
                else { HintAssist.SetHelperText(uiK, "k"); }
            }
            // shp_co1
            if (string.IsNullOrEmpty(uiShpCo1.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiShpCo1, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiShpCo1.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiShpCo1, "Invalid coefficient!");
                }
                else { HintAssist.SetHelperText(uiShpCo1, "shp_co1"); }
            }
            // shp_co2
            if (string.IsNullOrEmpty(uiShpCo2.Text))
            {
                isValid = false;
                HintAssist.SetHelperText(uiShpCo2, "Required!");
            }
            else
            {
                double tval = 0;
                if (!double.TryParse(uiShpCo2.Text, out tval))
                {
                    isValid = false;
                    HintAssist.SetHelperText(uiShpCo2, "Invalid coefficient!");
                }
                else { HintAssist.SetHelperText(uiShpCo2, "shp_co2"); }
            }

            // This button is the only gate. saveReservoirPropoerties parses with int.Parse and
            // double.Parse, which throw on text that failed these checks.
            uiSavePropertiesButton.IsEnabled = isValid;
        }

        /// <summary>
        /// Returns to the page's starting layout: the buffer row takes the star space, and the
        /// sentence, edit and decision-table rows collapse to zero.
        /// </summary>
        public void showLandingView()
        {
            uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Star);
            uiLandManagementDisplayBuffer.Height = new GridLength(1, GridUnitType.Star);
            uiLandManagementEditSection.Height = new GridLength(0, GridUnitType.Pixel);
            uiDecisionTableShowEditSection.Height = new GridLength(0, GridUnitType.Pixel);
        }

        // Condition Editor
        private void validateCondition()
        {
            // Validates the condition form and refreshes its preview sentence. The save button
            // reads "Update" when a condition row is selected and "Save" otherwise, and
            // saveOrUpdateCondition branches on that text. Each field gets a helper text, and the
            // save button is enabled only when every check passes.
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                if ((condition)uiDTLConditions.SelectedItem != null)
                {
                    uiSaveConditionButton.Content = "Update";
                }
                else
                {
                    uiSaveConditionButton.Content = "Save";
                }
                bool valid = true;
                if (uiCondVar.SelectedIndex == -1)
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondVar, "Required!");
                }
                else { HintAssist.SetHelperText(uiCondVar, "var"); }
                if (uiCondObj.SelectedIndex == -1)
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondObj, "Required!");
                }
                else { HintAssist.SetHelperText(uiCondObj, "obj"); }
                // A failed parse leaves objNum at 0, so non-numeric text passes this first check.
                // The conditionsTree rules below can still reject it, but only when the selected
                // variable is a key of mw.conditionsTree.
                int.TryParse(uiCondObjNum.Text, out int objNum);
                if (string.IsNullOrEmpty(uiCondObjNum.Text))
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                }
                else if (objNum < 0)
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                }
                else { HintAssist.SetHelperText(uiCondObjNum, "obj_num"); }
                // Applies the per-variable obj_num rule from mw.conditionsTree. Its first entry is
                // "0" for no rule, or a '|'-separated spec: a first part "integer" demands a
                // parse, and a second part "required" also demands a nonzero value. Example with
                // "integer|required": "0" parses but fails with "Enter > 0!", "3" passes, and "x"
                // fails the integer test.
                if (uiCondVar.SelectedItem is string selectedVarItem2 && mw.conditionsTree.ContainsKey(selectedVarItem2))
                {
                    if (mw.conditionsTree[selectedVarItem2]["obj_num"][0] != "0")
                    {
                        string[] valSplitCondition2 = mw.conditionsTree[selectedVarItem2]["obj_num"][0].Split('|');
                        if (valSplitCondition2[0] == "integer")
                        {
                            if (int.TryParse(uiCondObjNum.Text, out int objNum2))
                            {
                                HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                            }
                            else
                            {
                                valid = false;
                                HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                            }
                        }
                        if ((valSplitCondition2.Length > 1) && (valSplitCondition2[1] == "required"))
                        {
                            if (int.TryParse(uiCondObjNum.Text, out int objNum3))
                            {
                                if (objNum3 == 0)
                                {
                                    valid = false;
                                    HintAssist.SetHelperText(uiCondObjNum, "Enter > 0!");
                                }
                                else { HintAssist.SetHelperText(uiCondObjNum, "obj_num"); }
                            }
                            else
                            {
                                // With "required" but unparseable text, the helper shows the spec
                                // word itself and this branch leaves valid as it is. Whether the
                                // value counts as invalid is decided by the integer test above.
                                HintAssist.SetHelperText(uiCondObjNum, valSplitCondition2[1]);
                            }
                        }
                    }
                    else
                    {
                        // With no rule ("0"), obj_num still has to parse as an integer.
                        if (int.TryParse(uiCondObjNum.Text, out int objNum2))
                        {
                            HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                        }
                        else
                        {
                            valid = false;
                            HintAssist.SetHelperText(uiCondObjNum, "Invalid Input");
                        }
                    }
                }
                if (uiCondLimVar.SelectedIndex < 0)
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondLimVar, "Required!");
                }
                else { HintAssist.SetHelperText(uiCondLimVar, "lim_var"); }
                if (uiCondLimOp.SelectedIndex < 0)
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondLimOp, "Required!");
                }
                else { HintAssist.SetHelperText(uiCondLimOp, "lim_op"); }
                // lim_const accepts any value that parses as a double, including negatives.
                if (!double.TryParse(uiCondLimConst.Text, out double limConst))
                {
                    valid = false;
                    HintAssist.SetHelperText(uiCondLimConst, "Invalid Input");
                }
                else
                {
                    HintAssist.SetHelperText(uiCondLimConst, "lim_const");
                }
                uiSaveConditionButton.IsEnabled = valid;
                // Builds a prospective condition from the current form, using -1 for numbers that
                // do not parse and "" for empty choices. It feeds the prefix and suffix labels, so
                // the preview sentence updates while the user types, even when the form is still
                // invalid.
                condition prospectiveCondition = new condition();
                string selectedVar = uiCondVar.SelectedItem as string;
                string selectedObj = uiCondObj.SelectedItem as string;
                int parsedObjNum = int.TryParse(uiCondObjNum.Text, out int objNum4) ? objNum4 : -1;
                string selectedLimVar = uiCondLimVar.SelectedItem as string;
                string selectedLimOp = uiCondLimOp.SelectedItem as string;
                double parsedLimConst = double.TryParse(uiCondLimConst.Text, out double limConst2) ? limConst2 : -1;
                prospectiveCondition.var = (selectedVar == null) ? "" : selectedVar;
                prospectiveCondition.obj = (selectedObj == null) ? "" : selectedObj;
                prospectiveCondition.obj_num = parsedObjNum;
                prospectiveCondition.lim_var = (selectedLimVar == null) ? "" : selectedLimVar;
                prospectiveCondition.lim_op = (selectedLimOp == null) ? "" : selectedLimOp;
                prospectiveCondition.lim_const = parsedLimConst;
                uiSuffixPrefix.Text = toolboxFunctions.getCondidionPrefix(prospectiveCondition);
                uiSuffixLabel.Text = toolboxFunctions.getCondidionSuffix(prospectiveCondition);
                // Reaches the alt combo panel through mw.uiManagementSettings.uiReservoirs and
                // passes it to the navigation area to set the combos' foreground colour.
                mw.uiNavigationArea.setStackPannelCBChildrenForeground(mw.uiManagementSettings.uiReservoirs.uiAltCombos);
            });
        }
        // Action Editor
        private void validateAction()
        {
            // Validates the action form with the same pattern as validateCondition: a helper text
            // per field, the save button enabled only when every field passes, and a suffix
            // preview built from a prospective action. It also makes the action form visible.
            Application.Current.Dispatcher.Invoke(delegate
            {
                bool valid = true;
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                actionGrid.Visibility = Visibility.Visible;
                if (mw is not null)
                {

                    if (uiObjTyp.SelectedItem is not string selectedObjTypeItem)
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiObjTyp, "Required!");
                    }
                    else { HintAssist.SetHelperText(uiObjTyp, "obj"); }
                    // obj_num must parse as an integer of at least 0. Empty or non-numeric text
                    // shows "Invalid Input".
                    if (!int.TryParse(uiObjNum.Text, out int objNum))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiObjNum, "Invalid Input");
                    }
                    else if (string.IsNullOrEmpty(uiObjNum.Text))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiObjNum, "Required!");
                    }
                    else if (objNum < 0)
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiObjNum, "Invalid Input");
                    }
                    else { HintAssist.SetHelperText(uiObjNum, "obj_num"); }

                    if (uiOption.SelectedItem is not string selectedOptionItem)
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiOption, "Required!");
                    }
                    else { HintAssist.SetHelperText(uiOption, "option"); }

                    // Action names need at least 4 characters and no spaces. Unlike reservoir and
                    // table names, punctuation is not checked here.
                    if (string.IsNullOrEmpty(uiName.Text))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiName, "Required!");
                    }
                    else if (uiName.Text.Length < 4)
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiName, "Too Short!");
                    }
                    else if (uiName.Text.Contains(' '))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiName, "No Spaces!");
                    }
                    else { HintAssist.SetHelperText(uiName, "name"); }

                    // const1 must parse and be at least 0, so "-1" fails. const2 below only has to
                    // parse, so negative values pass there.
                    if (!double.TryParse(uiConst1.Text, out double const1Val))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiConst1, "Invalid Input");
                    }
                    else if (string.IsNullOrEmpty(uiConst1.Text))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiConst1, "Required!");
                    }
                    else if (const1Val < 0)
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiConst1, "Invalid Input");
                    }
                    else { HintAssist.SetHelperText(uiConst1, "const1"); }

                    if (!double.TryParse(uiConst2.Text, out double const2Val))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiConst2, "Invalid Input");
                    }
                    else if (string.IsNullOrEmpty(uiConst2.Text))
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiConst2, "Required!");
                    }
                    else { HintAssist.SetHelperText(uiConst2, "const2"); }


                    if (uiFp.SelectedItem is not string selectedFpItem)
                    {
                        valid = false;
                        HintAssist.SetHelperText(uiFp, "Required!");
                    }
                    else { HintAssist.SetHelperText(uiFp, "fp"); }
                }
                // Builds a preview action: numbers that do not parse become -1 and missing choices
                // become "". Only the suffix label is filled; the prefix is blanked.
                action prospectiveAction = new action();
                string selectedActionType = uiObjActType.SelectedItem as string;
                string selectedObjType = uiObjTyp.SelectedItem as string;
                int parsedObjNum = int.TryParse(uiObjNum.Text, out int objNum4) ? objNum4 : -1;
                string selectedOption = uiOption.SelectedItem as string;
                string selectedName = uiName.Text;
                double parsedConst1 = double.TryParse(uiConst1.Text, out double const1Val2) ? const1Val2 : -1;
                double parsedConst2 = double.TryParse(uiConst2.Text, out double const2Val2) ? const2Val2 : -1;
                string selectedFp = uiFp.SelectedItem as string;
                prospectiveAction.act_typ = (selectedActionType == null) ? "" : selectedActionType;
                prospectiveAction.obj = (selectedObjType == null) ? "" : selectedObjType;
                prospectiveAction.obj_num = parsedObjNum;
                prospectiveAction.option = (selectedOption == null) ? "" : selectedOption;
                prospectiveAction.name = (selectedName == null) ? "" : selectedName;
                prospectiveAction.const1 = parsedConst1;
                prospectiveAction.const2 = parsedConst2;
                prospectiveAction.fp = (selectedFp == null) ? "" : selectedFp;
                uiPrefixAct.Text = "";
                uiSuffixAct.Text = toolboxFunctions.getActionSuffix(prospectiveAction);
                uiSaveActionButton.IsEnabled = valid;
                mw.uiNavigationArea.setStackPannelCBChildrenForeground(mw.uiManagementSettings.uiReservoirs.uiOutsCombos);
            });
        }


        /// <summary>
        /// Opens the properties form for the selected reservoir. It switches the editor tab to
        /// index 0, sizes the edit row to 160 pixels and collapses the decision-table row, then
        /// copies each property of mw.reservoirs[selected] into its box with ToString. The layout
        /// changes even when nothing is selected, but the boxes are filled only when a reservoir is
        /// selected.
        /// </summary>
        public void showReservoirPropertiesEditing()
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                uiLandManagementGeneralEditorSection.SelectedIndex = 0;
                uiPropertiesEditingGrid.Visibility = Visibility.Visible;
                uiDetailSentenceSection.Height = new GridLength(0, GridUnitType.Pixel);
                uiLandManagementDisplayBuffer.Height = new GridLength(1, GridUnitType.Star);
                uiReservoirPropertiesSection.Height = GridLength.Auto;
                uiLandManagementEditSection.Height = new GridLength(160, GridUnitType.Pixel);
                uiDecisionTableShowEditSection.Height = new GridLength(0, GridUnitType.Star);
                uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Hidden;
                string selectedReservoir = uiAvailableReservoirs.SelectedItem as string;
                if (selectedReservoir == null)
                {
                    return;
                }
                reservoir selectedReservoirObj = mw.reservoirs[selectedReservoir];
                uiResName.Text = selectedReservoirObj.name;
                uiYrOp.Text = selectedReservoirObj.yr_op.ToString();
                uiMonOp.Text = selectedReservoirObj.mon_op.ToString();
                uiAreaPs.Text = selectedReservoirObj.area_ps.ToString();
                uiAreaEs.Text = selectedReservoirObj.area_es.ToString();
                uiVolPs.Text = selectedReservoirObj.vol_ps.ToString();
                uiVolEs.Text = selectedReservoirObj.vol_es.ToString();
                uiEvapCo.Text = selectedReservoirObj.evap_co.ToString();
                uiK.Text = selectedReservoirObj.k.ToString();
                uiShpCo1.Text = selectedReservoirObj.shp_co1.ToString();
                uiShpCo2.Text = selectedReservoirObj.shp_co2.ToString();
                // The button is disabled first; validateReservoirProperties then re-enables it if
                // the copied values pass, so loaded values get the same checks as typed ones.
                // ToString uses the current culture, which matches the double.TryParse used in
                // validation.
                uiSavePropertiesButton.IsEnabled = false;
                validateReservoirProperties();
            }
            );
        }

        /// <summary>
        /// Refreshes everything tied to the selected reservoir: the release-table combo, the basin
        /// and reservoir coverage labels, the available-tables list, the read-only view of its rel
        /// table, the properties grid, the area pie chart and, when enabled, the map. Many handlers
        /// call it after changing data, so it serves as the page's general refresh. It returns
        /// early when no reservoir is selected, and also when the project has no name, which skips
        /// every step after the first fill of the release combo.
        /// </summary>
        public void reservoirSelectionChanged(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string selectedReservoir = uiAvailableReservoirs.SelectedItem as string;
                if (selectedReservoir == null)
                {
                    return;
                }
                reservoir selectedReservoirStruct = mw.reservoirs[selectedReservoir];

                //getting all the reservoir release decision tables from the dictionary
                List<string> availableDecisions = mw.decisionTablesLookUp.Keys.ToList();
                // i counts only res_rel entries, so it is the combo index of each added name and
                // SelectedIndex lands on the reservoir's rel. The combo is rebuilt again further
                // down and selected by value.
                uiAttachedReleaseDecisionTable.Items.Clear();
                int i = 0;
                foreach (string possibleDt in availableDecisions)
                {
                    if (mw.decisionTablesLookUp[possibleDt].type == "res_rel")
                    {
                        uiAttachedReleaseDecisionTable.Items.Add(possibleDt);
                        if (selectedReservoirStruct.rel == possibleDt)
                        {
                            uiAttachedReleaseDecisionTable.SelectedIndex = i;
                        }
                        i++;
                    }

                }

                // hru2_cnt comes from object.cnt in the scenario's TxtInOut folder: the third
                // space-separated token of the third line, parsed with double.Parse. It stays 0
                // when the file is missing or has fewer than three lines, and the basin label then
                // shows "NaN".
                double hru2_cnt = 0, res_cov = 0;
                var currentProject = mw.current_project;
                if (!string.IsNullOrEmpty(currentProject.project_name))
                {

                    string object_cnt_file = System.IO.Path.Combine(currentProject.base_path, currentProject.scenario[currentProject.current_scenario].scenario_txtinout, @"object.cnt");
                    if (System.IO.File.Exists(object_cnt_file))
                    {
                        string[] object_cnt_contents = toolboxFunctions.read_from(object_cnt_file);
                        if (object_cnt_contents.Length > 2)
                        {
                            hru2_cnt = double.Parse((toolboxFunctions.splitStringBySpace(object_cnt_contents[2]))[2]);
                        }
                    }
                }

                else
                {
                    return;
                }
                // Basin share = reservoir area / hru2_cnt × 100, and the label presents hru2_cnt
                // as the total basin area. For an area of 12.5 and a value of 500, the label reads
                // "12.50 km2 (2.50% of total basin area)".
                double coveragePercentage = (hru2_cnt > 0) ? ((selectedReservoirStruct.area / hru2_cnt) * 100) : double.NaN;
                if (hru2_cnt > 0)
                {
                    uiCoverageTotalLabel.Content = selectedReservoirStruct.area.ToString("F2") + " km2 (" + coveragePercentage.ToString("F2") + "% of total basin area)";
                }
                else
                {
                    uiCoverageTotalLabel.Content = "NaN";
                }

                //calculate total area of reservoirs 
                foreach (string reservoir in mw.reservoirs.Keys)
                {
                    res_cov += mw.reservoirs[reservoir].area;
                }
                // Reservoir share divides by the sum of area over all reservoirs. With areas 10,
                // 30 and 60, the first reservoir shows "10.00% of total reservoir area". A total
                // that is not above 0 shows "NaN".
                coveragePercentage = (res_cov > 0) ? ((selectedReservoirStruct.area / res_cov) * 100) : double.NaN;
                if (res_cov > 0)
                {
                    uiCoverageSurfaceLabel.Content = mw.reservoirs[selectedReservoir].area.ToString("F2") + " km2 (" + coveragePercentage.ToString("F2") + "% of total reservoir area)";
                }
                else
                {
                    uiCoverageSurfaceLabel.Content = "NaN";
                }

                // Rebuilds the release combo from a filtered res_rel dictionary and selects the
                // reservoir's rel by value; a rel not among those tables leaves the combo with no
                // selection. The same filtered tables become the ItemsSource of
                // uiAvailableDecisionTables, which is set to null first so the list drops its old
                // source before the new one is bound.
                uiAttachedReleaseDecisionTable.Items.Clear();
                Dictionary<string, decisionTable> decisionTables = mw.decisionTablesLookUp.Where(x => x.Value.type == "res_rel").ToDictionary(x => x.Key, x => x.Value);
                ObservableCollection<decisionTable> filteredDecisionTables = new ObservableCollection<decisionTable>();
                foreach (string decisionTable in decisionTables.Keys)
                {
                    uiAttachedReleaseDecisionTable.Items.Add(decisionTable);
                    filteredDecisionTables.Add(decisionTables[decisionTable]);
                }
                uiAttachedReleaseDecisionTable.SelectedItem = selectedReservoirStruct.rel;
                uiAvailableDecisionTables.ItemsSource = null;
                uiAvailableDecisionTables.ItemsSource = filteredDecisionTables;

                // Shows the reservoir's release table in the read-only view. If rel is not a key
                // of the lookup, DTLDetails shows its missing-table dialog, and the rest of this
                // method still runs.
                DTLDetails(selectedReservoirStruct.rel);
                //setup datagrid for reservoir
                uiReservoirPorpertiesDataGrid.Items.Clear();
                // The properties grid holds a single row: the selected reservoir object itself.
                uiReservoirPorpertiesDataGrid.Items.Add(selectedReservoirStruct);
                // Pie data: one slice per reservoir, sized by area_ps, in mw.reservoirs key order.
                reservoirProportionDictArea = new Dictionary<string, double>();
                foreach (string availableReservoir in mw.reservoirs.Keys)
                {
                    reservoirProportionDictArea[availableReservoir] = mw.reservoirs[availableReservoir].area_ps;
                }
                reservoirProportionChart = new ObservableCollection<xyPoint>();
                // The chart's DataContext is this page, whose public reservoirProportionChart
                // property holds the points; ItemsSource is also set directly just below.
                uiProportionalChart.DataContext = this;
                foreach (string possibleReservoir in reservoirProportionDictArea.Keys)
                {
                    reservoirProportionChart.Add(new xyPoint()
                    {
                        category = possibleReservoir,
                        x = reservoirProportionDictArea[possibleReservoir],
                        y = reservoirProportionDictArea[possibleReservoir]
                    });
                }
                // ExplodeIndex picks the slice by the reservoir list's selected index. That index
                // matches the right slice when the list holds the same names in the same order as
                // the keys of mw.reservoirs, which is how saveReservoirPropoerties fills it.
                uiProportionalChart.ExplodeIndex = uiAvailableReservoirs.SelectedIndex;
                uiProportionalChart.ItemsSource = reservoirProportionChart;
                // The map is refreshed only when its switch is on and the project has the QSWAT+
                // folder structure. GetValueOrDefault treats an indeterminate switch as off.
                if (uiMapSwitch.IsChecked.GetValueOrDefault() && (bool)mw.is_in_qswat_structure)
                {
                    reservoirMapActivate(new object(), new RoutedEventArgs());
                }
            });
        }

        /// <summary>
        /// Handles a new choice in the release-table combo. It does nothing when the combo has no
        /// selection or the choice already equals the reservoir's rel. Otherwise a Yes/No dialog
        /// asks for confirmation, and only Yes writes the new rel. The refresh at the end runs
        /// either way; after No, it puts the combo back on the stored rel.
        /// </summary>
        private void changeReleaseDecisionTable(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string selectedReservoir = uiAvailableReservoirs.SelectedItem as string;
                string selectedDecisionTable = uiAttachedReleaseDecisionTable.SelectedItem as string;
                if (uiAttachedReleaseDecisionTable.SelectedIndex < 0)
                {
                    return;
                }
                if (selectedDecisionTable == mw.reservoirs[selectedReservoir].rel)
                {
                    return; // nothing has changed, so no need to change anything
                }
                infoDialog dialog = new infoDialog
                {
                    Height = 250,
                    Width = 440
                };
                dialog.paint();

                ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                buttons = new ObservableCollection<string>() { "Yes", "No" };
                dialog.showMessage
                    ("Attention!", "Change the reservoir release decision table?",
                    "This action will assign to the selected decision table, '"
                    + selectedDecisionTable + "' as the release table for '" + selectedReservoir + "' Do you want to proceed?",
                    buttons, "question");

                dialog.ShowDialog();
                if (dialog.Yes == true)
                {
                    mw.reservoirs[selectedReservoir].rel = selectedDecisionTable;
                }
                reservoirSelectionChanged(sender,e);
            }
            );
        }
                              

        /// <summary>
        /// Writes the condition form into the table named by uiDTLNameHeaderEditor.Text, choosing
        /// the branch from the save button's text. Numbers are read with int.Parse and
        /// double.Parse, so this must only run after validateCondition has enabled the button. Alts
        /// are read from uiAltCombos in child order: child 0 becomes alts[1], child 1 becomes
        /// alts[2], and so on; a combo with no selection gives null.
        /// </summary>
        public void saveOrUpdateCondition()
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                if ((string)uiSaveConditionButton.Content == "Save")
                {
                    condition cnd = new condition();
                    cnd.var = uiCondVar.SelectedItem as string;
                    cnd.obj = uiCondObj.SelectedItem as string;
                    cnd.obj_num = int.Parse(uiCondObjNum.Text);
                    cnd.lim_var = uiCondLimVar.SelectedItem as string;
                    cnd.lim_op = uiCondLimOp.SelectedItem as string;
                    cnd.lim_const = double.Parse(uiCondLimConst.Text);
                    cnd.alts = new System.Collections.Generic.Dictionary<int, string>();
                    if (uiAltCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiAltCombos.Children.Count + 1; i++)
                        {
                            ComboBox tempAltCombo = uiAltCombos.Children[i - 1] as ComboBox;
                            cnd.alts[i] = tempAltCombo.SelectedItem as string;
                        }
                    }
                    cnd.cascadeAlts();
                    // Appends the condition to the lookup entry's list, then reloads the editor,
                    // which clears and re-adds every row and resets the forms.
                    mw.decisionTablesLookUp[decisionTableUid].conditions.Add(cnd);
                    conditionGrid.Visibility = Visibility.Collapsed;
                    ObservableCollection<decisionTable> availableDecisionTables = new ObservableCollection<decisionTable>();
                    foreach (string dt in mw.decisionTablesLookUp.Keys)
                    {
                        availableDecisionTables.Add(mw.decisionTablesLookUp[dt]);
                    }
                    loadDecisionTableIntoEditor(decisionTableUid);
                    uiDTLConditions.SelectedIndex = -1;
                    conditionSelectedIndex = -1;
                }
                else if ((string)uiSaveConditionButton.Content == "Update")
                {
                    // Update replaces the list entry at the selected grid row's index, read
                    // through mw.uiManagementSettings.uiReservoirs. Grid rows and list entries
                    // share one order because loadDecisionTableIntoEditor adds them in list order.
                    // A new condition object replaces the old one, and nothing is carried over
                    // from it.
                    conditionSelectedIndex = mw.uiManagementSettings.uiReservoirs.uiDTLConditions.SelectedIndex;
                    int numberOfAlts = (mw.uiManagementSettings.uiReservoirs.uiDTLConditions.SelectedItem as condition).numberOfAlts;
                    condition cnd = new condition();
                    cnd.var = uiCondVar.SelectedItem as string;
                    cnd.obj = uiCondObj.SelectedItem as string;
                    cnd.obj_num = int.Parse(uiCondObjNum.Text);
                    cnd.lim_var = uiCondLimVar.SelectedItem as string;
                    cnd.lim_op = uiCondLimOp.SelectedItem as string;
                    cnd.lim_const = double.Parse(uiCondLimConst.Text);
                    cnd.alts = new System.Collections.Generic.Dictionary<int, string>();
                    if (uiAltCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiAltCombos.Children.Count + 1; i++)
                        {
                            ComboBox tempAltCombo = uiAltCombos.Children[i - 1] as ComboBox;
                            cnd.alts[i] = tempAltCombo.SelectedItem as string;
                        }
                    }
                    cnd.cascadeAlts();
                    mw.decisionTablesLookUp[decisionTableUid].conditions[conditionSelectedIndex] = cnd;
                    loadDecisionTableIntoEditor(decisionTableUid);
                    uiDTLConditions.SelectedIndex = -1;
                    conditionSelectedIndex = -1;
                }

            }
            );
        }

        //reservoir edit page buttons
        private void purgeUnusedReservoirDecisionTables(object sender, RoutedEventArgs e)
        {
            // Removes every res_rel table that no reservoir uses. The keep list holds each
            // reservoir's rel plus the key of every table of another type, and a lookup entry is
            // removed when its Value.name is not in that list. Tables of another type are
            // therefore kept through their key, so they survive only while key and name are equal.
            // After a purge, the land-management bindings and table adoption are refreshed and a
            // dialog reports the count, e.g. "2 unused decision tables purged in the 'res_rel'
            // category!".
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                int purgeCount = 0;

                List<string> usedDecisionTables = new List<string>();
                foreach (string reservoir in mw.reservoirs.Keys)
                {
                    usedDecisionTables.Add(mw.reservoirs[reservoir].rel);
                }

                foreach (string decisionTable in mw.decisionTablesLookUp.Keys)
                {
                    if (mw.decisionTablesLookUp[decisionTable].type != "res_rel")
                    {
                        usedDecisionTables.Add(decisionTable);
                    }
                }

                // The keys are copied with ToList before removal, because removing from a
                // Dictionary while enumerating it throws.
                List<string> unusedDecisionTables = mw.decisionTablesLookUp.Where(pair => !usedDecisionTables.Contains(pair.Value.name)).Select(pair => pair.Key).ToList();

                foreach (string unusedDecisionTable in unusedDecisionTables)
                {
                    mw.decisionTablesLookUp.Remove(unusedDecisionTable);
                    purgeCount++;
                }

                if (purgeCount > 0)
                {
                    bindToGUI.bindLandManagement(false, false);
                    toolboxFunctions.reAdoptDecisionTables();
                    string sentencePluralSuffix = (purgeCount == 1) ? "" : "s";
                    toolboxFunctions.showInfoDialog($"{purgeCount} unused decision table{sentencePluralSuffix} purged in the 'res_rel' category!", "Purge Complete");

                }
                else
                {
                    toolboxFunctions.showInfoDialog($"No unused decision tables found!", "No Purge Required");
                }
            });
            // Runs after the dispatcher block, so the page shows the reduced lookup.
            reservoirSelectionChanged(new object(), new EventArgs());
        }

        /// <summary>
        /// Switches newResDtlTabs to its creation tab; leaveResDtlCreation switches it back to tab
        /// 0.
        /// </summary>
        private void addResDecisionTable(object sender, RoutedEventArgs e)
        {
            newResDtlTabs.SelectedIndex = 1;
        }

        private void leaveResDtlCreation(object sender, RoutedEventArgs e)
        {
            newResDtlTabs.SelectedIndex = 0;
        }

        /// <summary>
        /// Name rules for a new table: non-empty, at least 7 characters, no spaces, and punctuation
        /// only alongside an underscore. char.IsPunctuation counts '_' itself, so "rel_table"
        /// passes and "rel-table" fails. Whether the name already exists is checked only on save.
        /// </summary>
        private void validateNewDecisionTable(object sender, TextChangedEventArgs e)
        {
            bool valid = true;
            if (string.IsNullOrEmpty(newDecisionTableName.Text))
            {
                valid = false;
                HintAssist.SetHelperText(newDecisionTableName, "Required!");
            }
            else if (newDecisionTableName.Text.Length < 7)
            {
                valid = false;
                HintAssist.SetHelperText(newDecisionTableName, "Too short!");
            }
            else if (newDecisionTableName.Text.Contains(" "))
            {
                valid = false;
                HintAssist.SetHelperText(newDecisionTableName, "No spaces allowed!");
            }
            else if (newDecisionTableName.Text.Any(char.IsPunctuation))
            {
                if (!newDecisionTableName.Text.Contains("_"))
                {
                    valid = false;
                    HintAssist.SetHelperText(newDecisionTableName, "No special characters allowed!");
                }
                else { HintAssist.SetHelperText(newDecisionTableName, ""); }
            }
            else
            { HintAssist.SetHelperText(newDecisionTableName, ""); }
            uiSaveDTLButton.IsEnabled = valid;
        }

        /// <summary>
        /// Creates an empty res_rel table from the typed name and opens it in the editor. A
        /// duplicate name shows a dialog and stores nothing; the tab is switched back before that
        /// check, so it switches even when the save is refused. After adding, the page is
        /// refreshed, the list rebound and the editor loaded. uiDTLNameHeader is set before
        /// editDecisionTable runs, because editDecisionTable reads that header to pick the table.
        /// </summary>
        private void saveNewDecisionTableAndLoadItInEditor(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string unsuffixedDecisionTableName = newDecisionTableName.Text;
                newResDtlTabs.SelectedIndex = 0;
                decisionTable newDecisionTable = new decisionTable();
                newDecisionTable.name = unsuffixedDecisionTableName;
                newDecisionTable.type = "res_rel";

                if (mw.decisionTablesLookUp.ContainsKey(unsuffixedDecisionTableName))
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 250,
                        Width = 440
                    };
                    dialog.paint();
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                    dialog.showMessage("Decision Table Already Exists!", "Cannot save decision table with this name"
                        , "The decision table '" + unsuffixedDecisionTableName + "' already exists in the database of the current project. Please choose a different name."
                        , buttons, "information", true);
                    dialog.ShowDialog();
                    return;
                }

                // The lookup key and the table's name field are the same string.
                // deleteDecisionTable removes by name, and reservoir rel values are compared with
                // both, so they depend on this.
                mw.decisionTablesLookUp[unsuffixedDecisionTableName] = newDecisionTable;
                newDecisionTableName.Text = "";
                uiSaveDTLButton.IsEnabled = false;

                reservoirSelectionChanged(new object(), new EventArgs());
                bindReservoirInit();
                loadDecisionTableIntoEditor(unsuffixedDecisionTableName);
                uiDTLNameHeader.Text = unsuffixedDecisionTableName;
                editDecisionTable(new object(), new RoutedEventArgs());
            });
        }

        /// <summary>
        /// Both this handler and editSelectedReservoirProperties open the properties form for the
        /// selected reservoir.
        /// </summary>
        private void editReservoir(object sender, RoutedEventArgs e)
        {
            showReservoirPropertiesEditing();
        }

        private void editSelectedReservoirProperties(object sender, RoutedEventArgs e)
        {
            showReservoirPropertiesEditing();
        }

        /// <summary>
        /// Highlights a clicked alternative column in the read-only grid uiDTLs and shows what it
        /// means. A click inside a cell finds its DataGridCell; a click on a header falls back to
        /// the first row's cell in that column. All cells are first repainted in the base colours,
        /// then the clicked row is painted in the accent colour, and then the whole clicked column.
        /// Clicks on the first or last column return before any repaint.
        /// </summary>
        private void highlightColumn(object sender, MouseButtonEventArgs e)
        {
            bool is_cell = false;
            DataGridCell cell = null;

            // is_cell becomes true whenever the parent lookup returns without throwing, even if it
            // finds no cell. It stays false only when the lookup throws.
            try
            {
                cell = toolboxFunctions.FindParent<DataGridCell>((DependencyObject)e.OriginalSource);
                is_cell = true;
            }
            catch
            {
            }
            // For a header click, the cell taken is the first row's, so row 0 also becomes the
            // selected row below. Nothing happens when the grid is empty or row 0 has no generated
            // container.
            if (cell == null)
            {
                // Check if the click was on a column header
                var headerClickedCell = toolboxFunctions.FindParent<DataGridColumnHeader>((DependencyObject)e.OriginalSource);
                if (headerClickedCell != null)
                {
                    var dataGrid = sender as DataGrid;
                    if (dataGrid != null && headerClickedCell.Column != null && dataGrid.Items.Count > 0)
                    {
                        // Get the first DataGridRow to pass to GetCellContent
                        var firstDataGridRow = dataGrid.ItemContainerGenerator.ContainerFromIndex(0) as DataGridRow;
                        if (firstDataGridRow != null)
                        {
                            // Correctly determine the column to get content from based on the clicked header
                            var cellContent = headerClickedCell.Column.GetCellContent(firstDataGridRow);
                            if (cellContent != null)
                            {
                                cell = toolboxFunctions.FindParent<DataGridCell>(cellContent);
                            }
                        }
                    }
                }
            }

            if (cell == null)
            {
                return;
            }

            // Picks the palette. When the toggle is checked, settings' dark members supply the
            // background, accent and base text colours. blackText, the text colour on the accent,
            // is the same in both cases.
            bool isLight = Application.Current.Dispatcher.Invoke(() =>
                    ((MainWindow)Application.Current.MainWindow).uiNavigationArea.uiToggleButton.IsChecked.Value);
            string fullBackground = settings.lightFullBackground;
            string primaryHueMid = settings.lightPrimaryHueMidBrush;
            string blackText = settings.darkBlackText;
            string whiteText = settings.lightBlackText;
            if (isLight)
            {
                fullBackground = settings.darkFullBackground;
                primaryHueMid = settings.darkPrimaryHueMidBrush;
                whiteText = settings.darkBlackText;
            }
            // Display index 0 and the last index are the grid's fixed columns around the generated
            // alt columns (DTLDetails keeps exactly these two), so they cannot be highlighted.
            int clickedColumnIndex = cell.Column.DisplayIndex;
            if (clickedColumnIndex == 0
                || clickedColumnIndex == uiDTLs.Columns.Count - 1)
            {
                return;
            }
            var cellInfo = new DataGridCellInfo(cell);
            object dataGridRow = cellInfo.Item;
            // Row index of the clicked item; it is -1 when the item is not in uiDTLs.Items, which
            // leads to the deselect branch.
            int selectedRowIndex = uiDTLs.Items.IndexOf(dataGridRow);
            // First, reset all backgrounds to transparent
            for (int i = 0; i < uiDTLs.Items.Count; i++)
            {
                if (uiDTLs.ItemContainerGenerator.ContainerFromIndex(i) is DataGridRow row)
                {
                    for (int j = 0; j < uiDTLs.Columns.Count; j++)
                    {
                        var currentCell = toolboxFunctions.getCell(row, j);
                        if (currentCell is not null)
                        {
                            currentCell.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(fullBackground);
                            currentCell.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString(whiteText);
                            currentCell.BorderBrush = Brushes.Transparent;
                        }
                    }
                }
            }
            // Only one row and one column end up highlighted, because the reset above cleared
            // earlier highlights. Rows without a generated container, such as rows virtualised out
            // of view, are skipped in each loop.
            if (selectedRowIndex >= 0 & is_cell)
            {
                uiDTLs.SelectedItem = null;
                uiDTLs.SelectedIndex = selectedRowIndex;
                if (uiDTLs.ItemContainerGenerator.ContainerFromIndex(selectedRowIndex) is DataGridRow row)
                {
                    for (int j = 0; j < uiDTLs.Columns.Count; j++)
                    {
                        var currentCell = toolboxFunctions.getCell(row, j);
                        if (currentCell is not null)
                        {
                            currentCell.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(primaryHueMid);
                            currentCell.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString(blackText);
                        }
                    }
                }
            }
            else
            {
                uiDTLs.SelectedItem = null;
                uiDTLs.SelectedIndex = -1;
            }
            // Only DataGridTextColumn columns are painted; DTLDetails creates the alt columns as
            // that type.
            if (uiDTLs.Columns[clickedColumnIndex] is System.Windows.Controls.DataGridTextColumn)
            {
                for (int i = 0; i < uiDTLs.Items.Count; i++)
                {
                    if (uiDTLs.ItemContainerGenerator.ContainerFromIndex(i) is DataGridRow row)
                    {
                        var currentCell = toolboxFunctions.getCell(row, clickedColumnIndex);
                        if (currentCell is not null)
                        {
                            currentCell.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(primaryHueMid);
                            currentCell.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString(blackText);
                        }
                    }
                }
            }
            uiClickedCellDetailsVisibilityGroup.Visibility = Visibility.Visible;
            uiInvitationToClickAlt.Visibility = Visibility.Collapsed;
            // getCellLogic receives the selectedDecisionTable field, set by the last DTLDetails
            // call, and the clicked display index. The same index gives the conditions text with
            // true and the actions text with false.
            uiConditionsBlock.Text = toolboxFunctions.getCellLogic(null, selectedDecisionTable, clickedColumnIndex, true);
            uiActionsBlock.Text = toolboxFunctions.getCellLogic(null, selectedDecisionTable, clickedColumnIndex, false);
            toolboxFunctions.resetColumnHeaderColours(uiDTLs, whiteText);
        }

        /// <summary>
        /// Mouse overload that forwards to the routed-event version, keeping the same sender.
        /// </summary>
        private void editSelectedCondition(object sender, MouseButtonEventArgs e)
        {
            editSelectedCondition(sender, new RoutedEventArgs());
        }

        /// <summary>
        /// Loads the selected condition row into the condition form for updating. The variable is
        /// selected first; then conditionSelectedIndex is reset to -1 and conditionIsSelected runs,
        /// so the obj, lim_var and lim_op lists hold that variable's choices before they are
        /// matched. Choices are matched by ToString equality, and an unmatched value selects
        /// nothing new. The alt combos are rebuilt, one per alt with six symbols, each preselected
        /// by IndexOf, so a stored symbol not in the list shows no selection.
        /// </summary>
        private void editSelectedCondition(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                uiDTLActions.SelectedIndex = -1;
                uiLandManagementGeneralEditorSection.SelectedIndex = 1;
                actionGrid.Visibility = Visibility.Collapsed;
                condition selectedCondition = (condition)uiDTLConditions.SelectedItem;
                // When no condition row is selected, it returns with the editor tab switched and
                // the action form hidden.
                if (selectedCondition == null)
                {
                    return;
                }
                uiSaveConditionButton.Content = "Update";
                conditionGrid.Visibility = Visibility.Visible;
                for (int ivar = 0; ivar < uiCondVar.Items.Count; ivar++)
                {
                    if (uiCondVar.Items[ivar].ToString() == selectedCondition.var)
                    {
                        uiCondVar.SelectedIndex = ivar;
                        break;
                    }
                }
                conditionSelectedIndex = -1;
                conditionIsSelected(new object(), new EventArgs());
                for (int iobj = 0; iobj < uiCondObj.Items.Count; iobj++)
                {
                    if (uiCondObj.Items[iobj].ToString() == selectedCondition.obj)
                    {
                        uiCondObj.SelectedIndex = iobj;
                        break;
                    }
                }
                uiCondObjNum.Text = selectedCondition.obj_num.ToString();
                for (int ilimVar = 0; ilimVar < uiCondLimVar.Items.Count; ilimVar++)
                {
                    if (uiCondLimVar.Items[ilimVar].ToString() == selectedCondition.lim_var)
                    {
                        uiCondLimVar.SelectedIndex = ilimVar;
                        break;
                    }
                }
                for (int iLimOp = 0; iLimOp < uiCondLimOp.Items.Count; iLimOp++)
                {
                    if (uiCondLimOp.Items[iLimOp].ToString() == selectedCondition.lim_op)
                    {
                        uiCondLimOp.SelectedIndex = iLimOp;
                        break;
                    }
                }
                uiCondLimConst.Text = selectedCondition.lim_const.ToString();
                // cascadeAlts runs before the combos are built. numberOfAlts sets the combo count,
                // and alts is read with keys 1 to numberOfAlts.
                selectedCondition.cascadeAlts();
                uiAltCombos.Children.Clear();
                for (int i = 1; i < selectedCondition.numberOfAlts + 1; i++)
                {
                    ComboBox tCombobox = new ComboBox();
                    tCombobox.Name = $"uiAltCombo{i}";
                    HintAssist.SetHelperText(tCombobox, $"alt {i}");
                    tCombobox.Width = 32;
                    tCombobox.Margin = new Thickness(4, 0, 5, 0);
                    tCombobox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    tCombobox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    tCombobox.Items.Add("-");
                    tCombobox.Items.Add("=");
                    tCombobox.Items.Add(">");
                    tCombobox.Items.Add("<");
                    tCombobox.Items.Add("<=");
                    tCombobox.Items.Add(">=");
                    tCombobox.SelectedIndex = tCombobox.Items.IndexOf(selectedCondition.alts[i]);
                    uiAltCombos.Children.Add(tCombobox);
                }
                // Validation fills the helper texts and, because a row is selected, sets the save
                // button text to "Update".
                validateCondition();
            }
            );
        }
        /// <summary>
        /// Deletes the selected condition row from the table named in the editor header, using the
        /// grid index, which matches the list index. With no selection it shows a dialog and
        /// changes nothing. Afterwards both forms are hidden, decision tables are re-adopted and
        /// the editor reloads.
        /// </summary>
        private void uiDeleteConditionFromTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                int selIndex = uiDTLConditions.SelectedIndex;
                if (selIndex == -1)
                {
                    toolboxFunctions.showInfoDialog("Please select a Condition to delete!", "No Condition Selected");
                    return;
                }
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                mw.decisionTablesLookUp[decisionTableUid].conditions.RemoveAt(selIndex);
                uiDTLActions.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                conditionGrid.Visibility = Visibility.Collapsed;
                actionGrid.Visibility = Visibility.Collapsed;
                ObservableCollection<decisionTable> dtlTables = new ObservableCollection<decisionTable>();
                foreach (string dtl in mw.decisionTablesLookUp.Keys)
                {
                    dtlTables.Add(mw.decisionTablesLookUp[dtl]);
                }
                toolboxFunctions.reAdoptDecisionTables();
                loadDecisionTableIntoEditor(decisionTableUid);
                uiDTLConditions.SelectedIndex = -1;
                conditionSelectedIndex = -1;
            }
            );
        }

        private void editSelectedAction(object sender, MouseButtonEventArgs e)
        {
            editSelectedAction(new object(), new RoutedEventArgs());
        }
        /// <summary>
        /// Loads the selected action row into the action form. The type list is rebuilt from
        /// mw.actionsTree[selectedDecisionTableType] and the type is selected; then
        /// actionSelectedIndex is reset to -1 so actionTypeIsSelected reloads obj, option and fp.
        /// That handler clears obj_num, name, const1 and const2, which is why those boxes are
        /// filled only after it runs. The out combos are rebuilt with "y" and "n" and preselected
        /// from alts.
        /// </summary>
        private void editSelectedAction(object sender, RoutedEventArgs e)
        {

            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                uiDTLConditions.SelectedIndex = -1;
                // The selected row must be an action object. With a null or other selection, only
                // the cleared condition selection changes.
                if (uiDTLActions.SelectedItem?.GetType() == typeof(action))
                {

                    action currentAction = (action)uiDTLActions.SelectedItem;

                    uiLandManagementGeneralEditorSection.SelectedIndex = 2;
                    conditionGrid.Visibility = Visibility.Collapsed;
                    uiSaveActionButton.Content = "Update";
                    actionGrid.Visibility = Visibility.Visible;
                    uiObjActType.Items.Clear();

                    foreach (string actionType in mw.actionsTree[selectedDecisionTableType].Keys)
                    {
                        uiObjActType.Items.Add(actionType);
                    }
                    for (int ivar = 0; ivar < uiObjActType.Items.Count; ivar++)
                    {
                        if (uiObjActType.Items[ivar].ToString() == currentAction.act_typ)
                        {
                            uiObjActType.SelectedIndex = ivar;
                            break;
                        }
                    }
                    actionSelectedIndex = -1;
                    actionTypeIsSelected(new object(), new EventArgs());
                    for (int iobj = 0; iobj < uiObjTyp.Items.Count; iobj++)
                    {
                        if (uiObjTyp.Items[iobj].ToString() == currentAction.obj)
                        {
                            uiObjTyp.SelectedIndex = iobj;
                            break;
                        }
                    }
                    uiObjNum.Text = currentAction.obj_num.ToString();
                    for (int iop = 0; iop < uiOption.Items.Count; iop++)
                    {
                        if (uiOption.Items[iop].ToString() == currentAction.option)
                        {
                            uiOption.SelectedIndex = iop;
                            break;
                        }
                    }
                    uiName.Text = currentAction.name;
                    uiConst1.Text = currentAction.const1.ToString();
                    uiConst2.Text = currentAction.const2.ToString();
                    for (int ifp = 0; ifp < uiFp.Items.Count; ifp++)
                    {
                        if (uiFp.Items[ifp].ToString() == currentAction.fp)
                        {
                            uiFp.SelectedIndex = ifp;
                            break;
                        }
                    }
                    currentAction.cascadeAlts();
                    uiOutsCombos.Children.Clear();
                    for (int i = 1; i < currentAction.numberOfAlts + 1; i++)
                    {
                        ComboBox tCombobox = new ComboBox();
                        tCombobox.Name = $"uiAltCombo{i}";
                        HintAssist.SetHelperText(tCombobox, $"out {i}");
                        tCombobox.Width = 35;
                        tCombobox.Margin = new Thickness(5, 0, 5, 0);
                        tCombobox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                        tCombobox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                        tCombobox.Items.Add("y");
                        tCombobox.Items.Add("n");
                        tCombobox.SelectedIndex = tCombobox.Items.IndexOf(currentAction.alts[i]);
                        uiOutsCombos.Children.Add(tCombobox);
                    }
                    validateAction();
                }
            }
            );
        }
        /// <summary>
        /// Deletes the selected action by grid index, reloads the editor, and resets the conditions
        /// grid's header colours to the palette text colour (dark text when the toggle is checked).
        /// </summary>
        private void uiDeleteActionFromTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                int selIndex = uiDTLActions.SelectedIndex;
                if (selIndex == -1)
                {
                    toolboxFunctions.showInfoDialog("Please select an Action to delete!", "No Action Selected");
                    return;
                }
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                mw.decisionTablesLookUp[decisionTableUid].actions.RemoveAt(selIndex);
                uiDTLActions.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                conditionGrid.Visibility = Visibility.Collapsed;
                actionGrid.Visibility = Visibility.Collapsed;
                loadDecisionTableIntoEditor(decisionTableUid);
                bool isLight = mw.uiNavigationArea.uiToggleButton.IsChecked.Value;
                string primaryColor = settings.lightBlackText;
                if (isLight) { primaryColor = settings.darkBlackText; }
                toolboxFunctions.resetColumnHeaderColours(uiDTLConditions, primaryColor);
            }
            );
        }


        /// <summary>
        /// Switches both tab controls to their edit tabs and loads into the editor the table named
        /// in uiDTLNameHeader, the header of the read-only view.
        /// </summary>
        private void editDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                dtlControlTabs.SelectedIndex = 1;
                uiManagementDecisionTableViewEditTabs.SelectedIndex = 1;
                string decisionTableUid = uiDTLNameHeader.Text;
                loadDecisionTableIntoEditor(decisionTableUid);
                bool isLight = mw.uiNavigationArea.uiToggleButton.IsChecked.Value;
                string primaryColor = settings.lightBlackText;
                if (isLight) { primaryColor = settings.darkBlackText; }
                toolboxFunctions.resetColumnHeaderColours(uiDTLConditions, primaryColor);
            }
            );
        }

        /// <summary>
        /// Prepares the condition form for a new row. It clears the fields and both grid
        /// selections, sets the button text to "Save" so saveOrUpdateCondition appends, and builds
        /// one combo per alt, each preset to "-". The alt count comes from getNumberOfAlts for the
        /// table in the editor header, so the new row matches the existing ones; a table with 4
        /// alts gives combos "alt 1" to "alt 4".
        /// </summary>
        private void addConditionToDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                uiCondVar.SelectedIndex = -1;
                uiCondObj.SelectedIndex = -1;
                uiCondObjNum.Text = "";
                uiCondLimVar.SelectedIndex = -1;
                uiCondLimOp.SelectedIndex = -1;
                uiCondLimConst.Text = "";
                uiDTLActions.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                condition newCnd = new condition();
                uiSaveConditionButton.Content = "Save";
                uiLandManagementGeneralEditorSection.SelectedIndex = 1;
                conditionGrid.Visibility = Visibility.Visible;
                int numberOfAlts = toolboxFunctions.getNumberOfAlts(mw.decisionTablesLookUp[decisionTableUid]);
                for (int i = 1; i < numberOfAlts + 1; i++)
                {
                    newCnd.alts[i] = "-";
                }
                newCnd.cascadeAlts();
                uiAltCombos.Children.Clear();
                for (int i = 1; i < newCnd.numberOfAlts + 1; i++)
                {
                    ComboBox tCombobox = new ComboBox();
                    tCombobox.Name = $"uiAltCombo{i}";
                    HintAssist.SetHelperText(tCombobox, $"alt {i}");
                    tCombobox.Width = 35;
                    tCombobox.Margin = new Thickness(5, 0, 5, 0);
                    tCombobox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    tCombobox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    tCombobox.Items.Add("-");
                    tCombobox.Items.Add("=");
                    tCombobox.Items.Add(">");
                    tCombobox.Items.Add("<");
                    tCombobox.Items.Add("<=");
                    tCombobox.Items.Add(">=");
                    tCombobox.SelectedIndex = tCombobox.Items.IndexOf(newCnd.alts[i]);
                    uiAltCombos.Children.Add(tCombobox);
                }
                validateCondition();
            }
            );
        }
        /// <summary>
        /// Prepares the action form for a new row in the same way. The fields are cleared, the type
        /// list is filled from mw.actionsTree, both selection trackers are reset to -1 so the next
        /// choices reload their lists, the button text becomes "Save", and one out combo per alt is
        /// preset to "n".
        /// </summary>
        private void addActionToDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                uiObjActType.SelectedIndex = -1;
                uiObjTyp.SelectedIndex = -1;
                uiObjNum.Text = "";
                uiOption.SelectedIndex = -1;
                uiName.Text = "";
                uiConst1.Text = "";
                uiConst2.Text = "";
                uiFp.SelectedIndex = -1;
                uiDTLConditions.SelectedIndex = -1;
                action newAct = new action();
                uiSaveActionButton.Content = "Save";
                uiLandManagementGeneralEditorSection.SelectedIndex = 2;
                actionGrid.Visibility = Visibility.Visible;
                uiObjActType.Items.Clear();
                foreach (string actionType in mw.actionsTree[selectedDecisionTableType].Keys)
                {
                    uiObjActType.Items.Add(actionType);
                }
                actionSelectedIndex = -1;
                conditionSelectedIndex = -1;
                int numberOfAlts = toolboxFunctions.getNumberOfAlts(mw.decisionTablesLookUp[decisionTableUid]);
                for (int i = 1; i < numberOfAlts + 1; i++)
                {
                    newAct.alts[i] = "n";
                }
                newAct.cascadeAlts();
                uiOutsCombos.Children.Clear();
                for (int i = 1; i < newAct.numberOfAlts + 1; i++)
                {
                    ComboBox tCombobox = new ComboBox();
                    tCombobox.Name = $"uiAltCombo{i}";
                    HintAssist.SetHelperText(tCombobox, $"out {i}");
                    tCombobox.Width = 35;
                    tCombobox.Margin = new Thickness(5, 0, 5, 0);
                    tCombobox.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                    tCombobox.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                    tCombobox.Items.Add("y");
                    tCombobox.Items.Add("n");
                    tCombobox.SelectedIndex = tCombobox.Items.IndexOf(newAct.alts[i]);
                    uiOutsCombos.Children.Add(tCombobox);
                }
                validateAction();
            }
            );
        }

        /// <summary>
        /// Appends one alternative to every row of the table in the editor. The new key is the
        /// current count plus one: with 3 alts, each condition gets alts[4] = "-" and each action
        /// gets alts[4] = "n", and the reload then shows a fourth column. Conditions and actions
        /// are extended together so their counts stay equal, which both loaders require.
        /// </summary>
        private void addAltToDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                decisionTable selectedDt = mw.decisionTablesLookUp[decisionTableUid];
                int newAlt = toolboxFunctions.getNumberOfAlts(selectedDt);
                newAlt++;
                for (int i = 0; i < selectedDt.conditions.Count; i++)
                {
                    selectedDt.conditions[i].alts[newAlt] = "-";
                    selectedDt.conditions[i].cascadeAlts();
                }
                for (int i = 0; i < selectedDt.actions.Count; i++)
                {
                    selectedDt.actions[i].alts[newAlt] = "n";
                    selectedDt.actions[i].cascadeAlts();
                }
                toolboxFunctions.reAdoptDecisionTables();
                loadDecisionTableIntoEditor(decisionTableUid);
            }
            );
        }

        /// <summary>
        /// Removes the alt whose 1-based number is typed in uiAltRemovalSelection from every
        /// condition and action. Only the upper bound is tested, so "5" on a 4-alt table shows a
        /// dialog. Text that does not parse becomes 0 and, like any number below 1, continues;
        /// Dictionary.Remove on a missing key returns false and leaves that row unchanged.
        /// </summary>
        private void removeAltAt(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                int numAlts = toolboxFunctions.getNumberOfAlts(mw.decisionTablesLookUp[decisionTableUid]);
                int.TryParse(uiAltRemovalSelection.Text, out int altToRemove);
                if (altToRemove > numAlts)
                {
                    toolboxFunctions.showInfoDialog("Alt to remove is greater than the" + Environment.NewLine + "number of alts in the decision table!", "Invalid Alt Selection");
                    return;
                }
                // Conditions and actions get the same removal, so their alt counts stay equal for
                // the loaders' mismatch check.
                for (int i = 0; i < mw.decisionTablesLookUp[decisionTableUid].conditions.Count; i++)
                {
                    mw.decisionTablesLookUp[decisionTableUid].conditions[i].cascadeAlts();
                    mw.decisionTablesLookUp[decisionTableUid].conditions[i].alts.Remove(altToRemove);
                    mw.decisionTablesLookUp[decisionTableUid].conditions[i].cascadeAlts();
                }
                for (int i = 0; i < mw.decisionTablesLookUp[decisionTableUid].actions.Count; i++)
                {
                    mw.decisionTablesLookUp[decisionTableUid].actions[i].cascadeAlts();
                    mw.decisionTablesLookUp[decisionTableUid].actions[i].alts.Remove(altToRemove);
                    mw.decisionTablesLookUp[decisionTableUid].actions[i].cascadeAlts();
                }
                toolboxFunctions.reAdoptDecisionTables();
                loadDecisionTableIntoEditor(decisionTableUid);
            }
            );
        }
        /// <summary>
        /// Leaves the editor and shows the edited table, by the name in the editor header, in the
        /// read-only view.
        /// </summary>
        private void goBackToViewDTL(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                DTLDetails(uiDTLNameHeaderEditor.Text);
            }
            );
        }
                 
        /// <summary>
        /// Saves the properties form into the selected reservoir and allows a rename. A new name
        /// that is already a key shows a dialog and stops. Values are read with int.Parse and
        /// double.Parse, so the button state set by validateReservoirProperties is what keeps bad
        /// text out. The same reservoir object is then re-keyed under its new name: renaming "res1"
        /// to "res_main" removes the old key and leaves one entry.
        /// </summary>
        private void saveReservoirPropoerties(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string selectedReservoir = uiAvailableReservoirs.SelectedItem as string;
                if (selectedReservoir == null)
                {
                    return;
                }
                reservoir selectedReservoirObj = mw.reservoirs[selectedReservoir];
                if (uiResName.Text != selectedReservoir && mw.reservoirs.ContainsKey(uiResName.Text))
                {
                    toolboxFunctions.showInfoDialog("A reservoir named '" + uiResName.Text + "' already exists!", "Reservoir Already Exists");
                    return;
                }
                // This refresh runs before the values are written; the refresh at the end is the
                // one that shows the new values.
                reservoirSelectionChanged(sender, e);
                selectedReservoirObj.name = uiResName.Text;
                selectedReservoirObj.yr_op = int.Parse(uiYrOp.Text);
                selectedReservoirObj.mon_op = int.Parse(uiMonOp.Text);
                selectedReservoirObj.area_ps = double.Parse(uiAreaPs.Text);
                selectedReservoirObj.area_es = double.Parse(uiAreaEs.Text);
                selectedReservoirObj.vol_ps = double.Parse(uiVolPs.Text);
                selectedReservoirObj.vol_es = double.Parse(uiVolEs.Text);
                selectedReservoirObj.evap_co = double.Parse(uiEvapCo.Text);
                selectedReservoirObj.k = double.Parse(uiK.Text);
                selectedReservoirObj.shp_co1 = double.Parse(uiShpCo1.Text);
                selectedReservoirObj.shp_co2 = double.Parse(uiShpCo2.Text);
                mw.reservoirs.Remove(selectedReservoir);
                mw.reservoirs[selectedReservoirObj.name] = selectedReservoirObj;
                // The reservoir list is rebuilt from the dictionary keys so that a rename appears,
                // and the new name is reselected. This keeps the list order the same as the pie
                // chart order.
                uiAvailableReservoirs.Items.Clear();
                foreach (string reservoir in mw.reservoirs.Keys)
                {
                    uiAvailableReservoirs.Items.Add(reservoir);
                }
                uiAvailableReservoirs.SelectedItem = selectedReservoirObj.name;
                reservoirSelectionChanged(sender, e);
            }
            );
        }

        /// <summary>
        /// Event-signature adapters that all run the same property validation.
        /// </summary>
        private void validateReservoirProperties(object sender, TextChangedEventArgs e)
        {
            validateReservoirProperties();
        }
        private void validateReservoirProperties(object sender, ManipulationCompletedEventArgs e)
        {
            validateReservoirProperties();
        }

        /// <summary>
        /// Delegates writing the management data to toolboxFunctions.writeManagementData.
        /// </summary>
        private void writeManagementDataRes(object sender, RoutedEventArgs e)
        {
            toolboxFunctions.writeManagementData();
        }

        /// <summary>
        /// Shows the decision table behind a clicked grid row. The click source is walked up the
        /// visual tree to its DataGridRow, whose DataContext must be a decisionTable; clicks
        /// outside a row, or on rows holding other objects, do nothing. The header colours are then
        /// reset to the palette's text colour.
        /// </summary>
        private void uiDisplayDTLDetails(object sender, MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                decisionTable selectedDTL = null;
                DependencyObject depObj = (DependencyObject)e.OriginalSource;
                while (depObj != null && !(depObj is DataGridRow))
                {
                    depObj = System.Windows.Media.VisualTreeHelper.GetParent(depObj);
                }
                DataGridRow row = depObj as DataGridRow;
                if (row != null)
                {
                    decisionTable dataContext = row.DataContext as decisionTable;
                    if (dataContext != null)
                    {
                        selectedDTL = dataContext;
                    }
                }
                if (selectedDTL == null)
                {
                    return;
                }
                DTLDetails(selectedDTL.name);
                bool isLight = mw.uiNavigationArea.uiToggleButton.IsChecked.Value;
                string primaryColor = settings.lightBlackText;
                if (isLight) { primaryColor = settings.darkBlackText; }
                toolboxFunctions.resetColumnHeaderColours(uiDTLs, primaryColor);
            }
            );
        }

        /// <summary>
        /// Deletes the table selected in uiAvailableDecisionTables unless a reservoir uses it. No
        /// selection, or a table named as some reservoir's rel, shows a dialog instead. Otherwise
        /// the entry is removed by its name, which equals its key for tables created or cloned
        /// here. The page refreshes in every case.
        /// </summary>
        private void deleteDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                decisionTable selectedDtl = uiAvailableDecisionTables.SelectedItem as decisionTable;
                if (selectedDtl == null)
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 250,
                        Width = 440
                    };
                    dialog.paint();
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                    dialog.showMessage("Cannot remove decision table!", "No decision table selected"
                        , "You have not selected a decision table to remove, please try again after selecting one."
                        , buttons, "information", true);
                    dialog.ShowDialog();
                    return;
                }

                List<string> usedDecisionTables = new List<string>();
                foreach (string reservoir in mw.reservoirs.Keys)
                {
                    usedDecisionTables.Add(mw.reservoirs[reservoir].rel);
                }

                if (usedDecisionTables.Contains(selectedDtl.name))
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 250,
                        Width = 440
                    };
                    dialog.paint();
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                    dialog.showMessage("Cannot remove decision table!", "Decision table is in use"
                        , "The decision table '" + selectedDtl.name + "' is in use in at least one reservoir. You cannot remove a decision table that is in use. Please remove the decision table from all reservoirs."
                        , buttons, "information", true);
                    dialog.ShowDialog();
                }
                else
                {
                    mw.decisionTablesLookUp.Remove(selectedDtl.name);
                }
                reservoirSelectionChanged(new object(), new EventArgs());
            }
            );
        }

        /// <summary>
        /// Fills the condition's dependent lists when a new variable is chosen. With no variable,
        /// or with the same index as conditionSelectedIndex, it only validates. Otherwise the obj,
        /// lim_var and lim_op lists are refilled from mw.conditionsTree[var] under those keys, the
        /// helper texts are reset, and the save button is disabled until the next validation; this
        /// path does not validate.
        /// </summary>
        private void conditionIsSelected(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                if (!(uiCondVar.SelectedItem is string selectedVar))
                {
                    validateCondition();
                    return;
                }
                if (conditionSelectedIndex == uiCondVar.SelectedIndex)
                {
                    validateCondition();
                    return;
                }
                conditionSelectedIndex = uiCondVar.SelectedIndex;
                uiCondObj.Items.Clear();
                HintAssist.SetHelperText(uiCondObj, "obj");
                foreach (string objItem in mw.conditionsTree[selectedVar]["obj"])
                {
                    uiCondObj.Items.Add(objItem);
                }
                HintAssist.SetHelperText(uiCondObjNum, "obj_num");
                uiCondLimVar.Items.Clear();
                HintAssist.SetHelperText(uiCondLimVar, "lim_var");
                foreach (string limVarItem in mw.conditionsTree[selectedVar]["lim_var"])
                {
                    uiCondLimVar.Items.Add(limVarItem);
                }
                uiCondLimOp.Items.Clear();
                foreach (string limOpItem in mw.conditionsTree[selectedVar]["lim_op"])
                {
                    uiCondLimOp.Items.Add(limOpItem);
                }
                HintAssist.SetHelperText(uiCondLimConst, "lim_const");
                uiSaveConditionButton.IsEnabled = false;
            }
            );
        }


        /// <summary>
        /// Event-signature adapters that all run validateCondition.
        /// </summary>
        private void validateDtlCondition(object sender, EventArgs e)
        {
            validateCondition();
        }
        private void validateDtlCondition(object sender, ManipulationCompletedEventArgs e)
        {
            validateCondition();
        }
        private void validateDtlCondition(object sender, TextChangedEventArgs e)
        {
            validateCondition();
        }
        /// <summary>
        /// Save button handler for the condition form.
        /// </summary>
        private void saveCondition(object sender, RoutedEventArgs e)
        {
            saveOrUpdateCondition();
        }
        #region Action

        /// <summary>
        /// Fills the action's dependent lists when a new action type is chosen, reading
        /// mw.actionsTree[selectedDecisionTableType][type] under "obj", "option" and "fp". With no
        /// type, or with the same index as actionSelectedIndex, it only validates. A reload also
        /// clears obj_num, name, const1 and const2, and does not validate.
        /// </summary>
        private void actionTypeIsSelected(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                if (mw is not null)
                {
                    if (uiObjActType.SelectedItem is not string selectedObjActionType)
                    {
                        validateAction();
                        return;
                    }
                    if (actionSelectedIndex == uiObjActType.SelectedIndex)
                    {
                        validateAction();
                        return;
                    }
                    actionSelectedIndex = uiObjActType.SelectedIndex;
                    uiObjTyp.Items.Clear();
                    for (int i = 0; i < mw.actionsTree[selectedDecisionTableType][selectedObjActionType]["obj"].Count; i++)
                    {
                        uiObjTyp.Items.Add(mw.actionsTree[selectedDecisionTableType][selectedObjActionType]["obj"][i]);
                    }
                    uiObjNum.Text = "";
                    uiName.Text = "";
                    uiOption.Items.Clear();
                    for (int i = 0; i < mw.actionsTree[selectedDecisionTableType][selectedObjActionType]["option"].Count; i++)
                    {
                        uiOption.Items.Add(mw.actionsTree[selectedDecisionTableType][selectedObjActionType]["option"][i]);
                    }
                    uiConst1.Text = "";
                    uiConst2.Text = "";
                    uiFp.Items.Clear();
                    for (int i = 0; i < mw.actionsTree[selectedDecisionTableType][selectedObjActionType]["fp"].Count; i++)
                    {
                        uiFp.Items.Add(mw.actionsTree[selectedDecisionTableType][selectedObjActionType]["fp"][i]);
                    }
                }
            }
            );
        }
        /// <summary>
        /// Event-signature adapters that all run validateAction.
        /// </summary>
        private void validateDtlAction(object sender, EventArgs e)
        {
            validateAction();
        }
        private void validateAction(object sender, TextChangedEventArgs e)
        {
            validateAction();
        }
        private void validateAction(object sender, ManipulationCompletedEventArgs e)
        {
            validateAction();
        }
        /// <summary>
        /// Writes the action form into the table named in the editor header. As with conditions,
        /// the save button's text chooses between appending ("Save") and replacing at the selected
        /// row's index ("Update"). Parsing relies on validateAction having enabled the button, and
        /// the out combos map in child order to alts[1], alts[2], and so on. Both branches end with
        /// an editor reload.
        /// </summary>
        private void saveOrUpdateAction(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUid = uiDTLNameHeaderEditor.Text;
                if ((string)uiSaveActionButton.Content == "Save")
                {
                    action act = new action();
                    act.act_typ = uiObjActType.SelectedItem as string;
                    act.obj = uiObjTyp.SelectedItem as string;
                    act.obj_num = int.Parse(uiObjNum.Text);
                    act.option = uiOption.SelectedItem as string;
                    act.name = uiName.Text;
                    act.const1 = double.Parse(uiConst1.Text);
                    act.const2 = double.Parse(uiConst2.Text);
                    act.fp = uiFp.SelectedItem as string;
                    act.alts = new System.Collections.Generic.Dictionary<int, string>();
                    if (uiOutsCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiOutsCombos.Children.Count + 1; i++)
                        {
                            ComboBox tempAltCombo = uiOutsCombos.Children[i - 1] as ComboBox;
                            act.alts[i] = tempAltCombo.SelectedItem as string;
                        }
                    }
                    act.cascadeAlts();
                    mw.decisionTablesLookUp[decisionTableUid].actions.Add(act);
                    uiDTLActions.SelectedIndex = -1;
                    uiDTLConditions.SelectedIndex = -1;
                    conditionGrid.Visibility = Visibility.Collapsed;
                    ObservableCollection<decisionTable> availableDecisionTables = new ObservableCollection<decisionTable>();
                    foreach (string dt in mw.decisionTablesLookUp.Keys)
                    {
                        availableDecisionTables.Add(mw.decisionTablesLookUp[dt]);
                    }
                }
                else if ((string)uiSaveActionButton.Content == "Update")
                {
                    int selectedActionIndex = mw.uiManagementSettings.uiReservoirs.uiDTLActions.SelectedIndex;
                    int numberOfAlts = (mw.uiManagementSettings.uiReservoirs.uiDTLActions.SelectedItem as action).numberOfAlts;
                    action act = new action();
                    act.act_typ = uiObjActType.SelectedItem as string;
                    act.obj = uiObjTyp.SelectedItem as string;
                    act.obj_num = int.Parse(uiObjNum.Text);
                    act.option = uiOption.SelectedItem as string;
                    act.name = uiName.Text;
                    act.const1 = double.Parse(uiConst1.Text);
                    act.const2 = double.Parse(uiConst2.Text);
                    act.fp = uiFp.SelectedItem as string;
                    act.alts = new System.Collections.Generic.Dictionary<int, string>();
                    if (uiOutsCombos.Children.Count > 0)
                    {
                        for (int i = 1; i < uiOutsCombos.Children.Count + 1; i++)
                        {
                            ComboBox tempAltCombo = uiOutsCombos.Children[i - 1] as ComboBox;
                            act.alts[i] = tempAltCombo.SelectedItem as string;
                        }
                    }
                    act.cascadeAlts();
                    mw.decisionTablesLookUp[decisionTableUid].actions[selectedActionIndex] = act;
                    uiDTLActions.SelectedIndex = -1;
                    conditionGrid.Visibility = Visibility.Collapsed;
                }
                loadDecisionTableIntoEditor(decisionTableUid);
            }
            );
        }
        #endregion
        /// <summary>
        /// Shows one table in the read-only grid uiDTLs and makes it the selectedDecisionTable
        /// field. A missing name shows a dialog and stops, with the previous table still set.
        /// Unlike the editor, conditions and actions share one grid here, and the generated alt
        /// columns sit between the grid's two fixed columns.
        /// </summary>
        private void DTLDetails(string decisionTableName)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                dtlControlTabs.SelectedIndex = 0;
                uiManagementDecisionTableViewEditTabs.SelectedIndex = 0;
                if (!mw.decisionTablesLookUp.ContainsKey(decisionTableName))
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 250,
                        Width = 440
                    };
                    dialog.paint();
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                    dialog.showMessage("Cannot display decision table!", "Table Does not Exist", "The selected decision table does not exist in the database of the current project. This is not supposed to happen. Please refer to the developer team.", buttons, "information", true);
                    dialog.ShowDialog();
                    return;
                }
                selectedDecisionTable = mw.decisionTablesLookUp[decisionTableName];
                uiDTLNameHeader.Text = decisionTableName;
                showDecisionTableDetailsSection();
                uiConditionsBlock.Text = "";
                uiActionsBlock.Text = "";
                uiDTLs.Items.Clear();
                // Two fixed columns remain, because removal from Count-2 down to 1 keeps the first
                // and last columns. With 5 columns (3 alts), indexes 3, 2 and 1 are removed.
                if (uiDTLs.Columns.Count > 2)
                {
                    for (int j = uiDTLs.Columns.Count - 2; j > 0; j--)
                    {
                        uiDTLs.Columns.RemoveAt(j);
                    }
                }
                // Below is generating the columns dynamically (not standard elements in the xaml)
                int numberOfAlts = 0;
                // The alt count is taken from the last condition. A mismatch with any action shows
                // a dialog and returns after the old rows and columns were already cleared, which
                // leaves the grid empty.
                foreach (condition cnd in selectedDecisionTable.conditions)
                {
                    cnd.UpdateAltProperties();
                    numberOfAlts = cnd.numberOfAlts;
                }
                foreach (action act in selectedDecisionTable.actions)
                {
                    act.UpdateAltProperties();
                    if (numberOfAlts != act.numberOfAlts)
                    {
                        infoDialog dialog = new infoDialog
                        {
                            Height = 250,
                            Width = 440
                        };
                        dialog.paint();
                        ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                        dialog.showMessage("Canno display decision table!", "'Aternative' Count Mismatch!"
                            , "The number of alts in actions and conditions" + Environment.NewLine +
                               "does not match. Make sure your decision tables are valid before opening them in this interface."
                            , buttons, "information", true);
                        dialog.ShowDialog();
                        return;
                    }
                }
                for (int i = 0; i < numberOfAlts; i++)
                {
                    System.Windows.Controls.DataGridTextColumn dc = new System.Windows.Controls.DataGridTextColumn();
                    dc.Header = $"alt{(numberOfAlts > 9 ? "" : "")}{(i + 1)}";
                    dc.Binding = new Binding($"alt{(i + 1)}");
                    dc.IsReadOnly = true;
                    dc.Width = new DataGridLength(40, DataGridLengthUnitType.Pixel);
                    Style centerHeaderStyle = new Style(typeof(DataGridColumnHeader), (Style)Application.Current.FindResource(typeof(DataGridColumnHeader)));
                    centerHeaderStyle.Setters.Add(new Setter(DataGridColumnHeader.HorizontalContentAlignmentProperty, System.Windows.HorizontalAlignment.Center));
                    centerHeaderStyle.Setters.Add(new Setter(DataGridColumnHeader.PaddingProperty, new Thickness(0, 0, 0, 0)));
                    dc.HeaderStyle = centerHeaderStyle;
                    Style centerContentStyle = new Style(typeof(TextBlock));
                    centerContentStyle.Setters.Add(new Setter(TextBlock.TextAlignmentProperty, TextAlignment.Center));
                    centerContentStyle.Setters.Add(new Setter(TextBlock.MarginProperty, new Thickness(0, 5, 0, 5)));
                    // Alt cells are transparent and not focusable, so clicks do not put them into
                    // a focused or editing state; highlightColumn's painting is what shows the
                    // selection. A selected row's cells also get a transparent border.
                    DataTrigger trigger = new DataTrigger
                    {
                        Binding = new Binding("IsSelected") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1) },
                        Value = true
                    };
                    centerContentStyle.Triggers.Add(trigger);
                    Style cellStyle = new Style(typeof(DataGridCell));
                    cellStyle.Setters.Add(new Setter(DataGridCell.BackgroundProperty, Brushes.Transparent));
                    cellStyle.Setters.Add(new Setter(DataGridCell.IsTabStopProperty, false));
                    cellStyle.Setters.Add(new Setter(DataGridCell.FocusableProperty, false));
                    DataTrigger cellTrigger = new DataTrigger
                    {
                        Binding = new Binding("IsSelected") { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(DataGridRow), 1) },
                        Value = true
                    };
                    cellTrigger.Setters.Add(new Setter(DataGridCell.BorderBrushProperty, Brushes.Transparent));
                    cellStyle.Triggers.Add(cellTrigger);
                    dc.ElementStyle = cellStyle;
                    dc.ElementStyle = centerContentStyle;
                    dc.CellStyle = cellStyle;
                    if ((i >= 0) && (i <= uiDTLs.Columns.Count))
                    {
                        uiDTLs.Columns.Insert(i + 1, dc);
                    }
                }
                // Conditions are added first and then actions, so row r is a condition when r is
                // less than conditions.Count, and an action otherwise.
                for (int i = 0; i < selectedDecisionTable.conditions.Count; i++)
                {
                    uiDTLs.Items.Add(selectedDecisionTable.conditions[i]);
                }
                for (int i = 0; i < selectedDecisionTable.actions.Count; i++)
                {
                    uiDTLs.Items.Add(selectedDecisionTable.actions[i]);
                }
                // Header colours use the active palette's base text colour, and horizontal grid
                // lines are drawn in that colour only when the toggle is checked.
                bool isLight = mw.uiNavigationArea.uiToggleButton.IsChecked.Value;
                string fullBackground = settings.lightFullBackground;
                string primaryHueMid = settings.lightPrimaryHueMidBrush;
                string blackText = settings.darkBlackText;
                string whiteText = settings.lightBlackText;
                if (isLight)
                {
                    fullBackground = settings.darkFullBackground;
                    primaryHueMid = settings.darkPrimaryHueMidBrush;
                    whiteText = settings.darkBlackText;
                }
                toolboxFunctions.resetColumnHeaderColours(uiDTLs, whiteText);
                toolboxFunctions.resetColumnHeaderColours(uiDTLs, whiteText);
                uiDTLs.HorizontalGridLinesBrush = (isLight)
                    ? ((SolidColorBrush)new BrushConverter().ConvertFromString(whiteText))
                    : Brushes.Transparent;
                uiDTLs.VerticalGridLinesBrush = Brushes.Transparent;
            }
            );
        }

        /// <summary>
        /// Shows the release table attached to the selected reservoir in the read-only view; it
        /// does nothing when no reservoir is selected.
        /// </summary>
        private void viewCurrentDecisionTable(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string selectedReservoir = uiAvailableReservoirs.SelectedItem as string;
                if (selectedReservoir == null)
                {
                    return;
                }
                DTLDetails(mw.reservoirs[selectedReservoir].rel);
            }
            );
        }

        /// <summary>
        /// Repaints every generated row of uiDTLs with the base background and text colours and a
        /// transparent border, the same reset highlightColumn performs before it paints a
        /// highlight.
        /// </summary>
        private void dataIsLoaded(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                bool isLight = ((MainWindow)Application.Current.MainWindow).uiNavigationArea.uiToggleButton.IsChecked.Value;
                string fullBackground = settings.lightFullBackground;
                string primaryHueMid = settings.lightPrimaryHueMidBrush;
                string blackText = settings.darkBlackText;
                string whiteText = settings.lightBlackText;
                if (isLight)
                {
                    fullBackground = settings.darkFullBackground;
                    primaryHueMid = settings.darkPrimaryHueMidBrush;
                    whiteText = settings.darkBlackText;
                }
                for (int i = 0; i < uiDTLs.Items.Count; i++)
                {
                    if (uiDTLs.ItemContainerGenerator.ContainerFromIndex(i) is DataGridRow row)
                    {
                        for (int j = 0; j < uiDTLs.Columns.Count; j++)
                        {
                            var currentCell = toolboxFunctions.getCell(row, j);
                            if (currentCell is not null)
                            {
                                currentCell.Background = (SolidColorBrush)new BrushConverter().ConvertFromString(fullBackground);
                                currentCell.Foreground = (SolidColorBrush)new BrushConverter().ConvertFromString(whiteText);
                                currentCell.BorderBrush = Brushes.Transparent;
                            }
                        }
                    }
                }
            }
            );
        }

        /// <summary>
        /// Shows the copy panel; closeCopySectionTools clears the typed name and hides the panel
        /// again.
        /// </summary>
        private void cloneDecisionTable(object sender, RoutedEventArgs e)
        {
            uiCopySectionTools.Visibility = Visibility.Visible;
        }
        private void closeCopySectionTools(object sender, RoutedEventArgs e)
        {
            copyDecisionTableName.Text = "";
            uiCopySectionTools.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Applies the same name rules as validateNewDecisionTable, enabling uiSaveDTLButton3 for
        /// the copy.
        /// </summary>
        private void validateCloneDecisionTable(object sender, TextChangedEventArgs e)
        {
            bool valid = true;
            if (string.IsNullOrEmpty(copyDecisionTableName.Text))
            {
                valid = false;
                HintAssist.SetHelperText(copyDecisionTableName, "Required!");
            }
            else if (copyDecisionTableName.Text.Length < 7)
            {
                valid = false;
                HintAssist.SetHelperText(copyDecisionTableName, "Too short!");
            }
            else if (copyDecisionTableName.Text.Contains(" "))
            {
                valid = false;
                HintAssist.SetHelperText(copyDecisionTableName, "No spaces allowed!");
            }
            else if (copyDecisionTableName.Text.Any(char.IsPunctuation))
            {
                if (!copyDecisionTableName.Text.Contains("_"))
                {
                    valid = false;
                    HintAssist.SetHelperText(copyDecisionTableName, "No special characters allowed!");
                }
                else { HintAssist.SetHelperText(copyDecisionTableName, ""); }
            }
            else
            { HintAssist.SetHelperText(copyDecisionTableName, ""); }
            uiSaveDTLButton3.IsEnabled = valid;
        }

        /// <summary>
        /// Copies the table shown in the read-only view (uiDTLNameHeader) under the typed name,
        /// marks the copy as res_rel, and opens it in the editor. The copy comes from
        /// toolboxFunctions.DeepClone, and its name and type are set before the duplicate check. A
        /// duplicate name shows a dialog and stores nothing. The panel is hidden before that check,
        /// so it closes even when the copy is refused.
        /// </summary>
        private void cloneTableAndLoadItIntoEditor(object sender, RoutedEventArgs e)
        {
            uiCopySectionTools.Visibility = Visibility.Collapsed;
            Application.Current.Dispatcher.Invoke(delegate
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                string decisionTableUidToClone = uiDTLNameHeader.Text;
                string decisionTableNewName = copyDecisionTableName.Text;
                decisionTable newlyCopiedDecisionTable = toolboxFunctions.DeepClone(mw.decisionTablesLookUp[decisionTableUidToClone]);
                newlyCopiedDecisionTable.name = decisionTableNewName;
                newlyCopiedDecisionTable.type = "res_rel";
                if (mw.decisionTablesLookUp.ContainsKey(decisionTableNewName))
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 250,
                        Width = 440
                    };
                    dialog.paint();
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                    dialog.showMessage("Decision Table Already Exists!", "Cannot save decision table with this name"
                        , "The decision table '" + decisionTableNewName + "' already exists in the database of the current project. Please choose a different name."
                        , buttons, "information", false);
                    dialog.ShowDialog();
                    return;
                }
                mw.decisionTablesLookUp[decisionTableNewName] = newlyCopiedDecisionTable;
                uiSaveDTLButton3.IsEnabled = false;
                reservoirSelectionChanged(new object(), new EventArgs());
                bindReservoirInit();
                loadDecisionTableIntoEditor(decisionTableNewName);
                // Set before editDecisionTable runs, because it loads whatever name
                // uiDTLNameHeader holds.
                uiDTLNameHeader.Text = decisionTableNewName;
                editDecisionTable(new object(), new RoutedEventArgs());
                copyDecisionTableName.Text = "";
            }
            );
        }

        /// <summary>
        /// Shows the map for the selected reservoir. Without the QSWAT+ folder structure, it resets
        /// the layout to the no-map state, explains in a dialog and unchecks the switch. Otherwise
        /// it hides six properties columns to make room, creates any missing shapefiles with the
        /// ogr2ogr executable from settings, and points the three map layers at them.
        /// </summary>
        private void reservoirMapActivate(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                settings.programConstants constants = settings.currentConstants;
                if (! mw.is_in_qswat_structure)
                {
                    // The layout returns to the no-map state before the dialog opens.
                    this.reservoirMapDeactivate(new object(), new RoutedEventArgs());
                    infoDialog dialog = new infoDialog
                    {
                        Height = 250,
                        Width = 440
                    };
                    dialog.paint();
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Ok" };
                    dialog.showMessage("Cannot activate reservoir map"
                        , "Cannot activate reservoir map", "The project does not have related QSWAT+ Project files needed to display maps. May be it was set up from an independent TxtInOut directory."
                        , buttons, "information", false);
                    dialog.ShowDialog();
                    uiMapSwitch.IsChecked = false;
                    return;
                }
                if (uiMapSwitch.IsChecked.GetValueOrDefault())
                {
                    // The map column gets 1.35 star units only when the switch is on;
                    // reservoirMapDeactivate sets it back to 0.
                    uiReservoirMapSection.Width = new GridLength(1.35, GridUnitType.Star);
                }
                uiReservoirYearOpColumn.Visibility = Visibility.Collapsed;
                uiReservoirMonthOpColumn.Visibility = Visibility.Collapsed;
                uiReservoirAreaEsColumn.Visibility = Visibility.Collapsed;
                uiReservoirVolEsColumn.Visibility = Visibility.Collapsed;
                uiReservoirShpCo1Column.Visibility = Visibility.Collapsed;
                uiReservoirShpCo2Column.Visibility = Visibility.Collapsed;
                uiReservoirMapContainer.Visibility = Visibility.Visible;
                string selectedReservoir = uiAvailableReservoirs.SelectedItem as string;
                if (selectedReservoir == null)
                {
                    return;
                }
                reservoir selectedReservoirObj = mw.reservoirs[selectedReservoir];
                // All shapefiles are in gis.data\Watershed\Shapes, reached by going three folders
                // up from the scenario's TxtInOut folder. The per-reservoir file name ends with
                // the reservoir id, e.g. resID3.shp for id 3.
                string finalChannelshapefile_path = mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channelRes.shp";
                string finalReservoirshapefile_path = mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\resIDs.shp";
                string eachReservoirFeatureshapefile_path = $@"{mw.current_project.base_path}\{mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout}\..\..\..\gis.data\Watershed\Shapes\resID{selectedReservoirObj.id}.shp";
                string rivshapefile_path = mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1_4326.shp";
                mw.lakes_4326_shapefile = mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lakes_4326.shp";
                // The reprojected rivers file acts as the marker for first-time setup. When it is
                // missing, rivers and lsus2 are reprojected to EPSG:4326 and the channel outlets
                // file is built.
                if (!System.IO.File.Exists(mw.rivs1_4326_shapefile))
                {
                    toolboxFunctions.set_up_maps(constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mw.rivs1_4326_shapefile, System.IO.Path.GetFullPath(mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1.shp"));
                    toolboxFunctions.set_up_maps(constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mw.lsus2_4326_shapefile, System.IO.Path.GetFullPath(mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lsus2.shp"));
                    toolboxFunctions.create_channel_dbf(constants.executable_ogr2ogr, "GeoJSON", "EPSG:4326", System.IO.Path.GetFullPath(mw.current_project.base_path + @"\" + mw.current_project.scenario[mw.current_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1.shp"), mw.channel_outlets_json, mw.channel_outlets_shapefile);
                }
                // Each later step runs only if its output file is absent, so files from an earlier
                // run are reused.
                if (!System.IO.Path.Exists(finalChannelshapefile_path))
                {
                    toolboxFunctions.filterReservoirChannels(constants.executable_ogr2ogr, "ESRI Shapefile", finalChannelshapefile_path, rivshapefile_path, "0.003");
                }

                // did_create_reservoirID is true when the merged reservoir file already existed or
                // the merge reported success. The per-reservoir extract is attempted only in that
                // case.
                bool did_create_reservoirID = false;
                if (!System.IO.Path.Exists(finalReservoirshapefile_path))
                {
                    did_create_reservoirID = toolboxFunctions.mergeLakesAndReservoirs(constants.executable_ogr2ogr, "ESRI Shapefile", finalReservoirshapefile_path,mw.lakes_4326_shapefile, finalChannelshapefile_path);
                }
                else
                {
                    did_create_reservoirID = true;
                }
                
                if (!System.IO.Path.Exists($@"{eachReservoirFeatureshapefile_path}") & did_create_reservoirID)
                {
                    toolboxFunctions.saveFeatureByReservoirId(constants.executable_ogr2ogr, finalReservoirshapefile_path, eachReservoirFeatureshapefile_path, selectedReservoirObj.id.ToString());
                }
                // Layer URIs are assigned last, after every file the layers read has been checked
                // or created.
                uiShapefileRivsLayer.Uri = rivshapefile_path;
                uiReservoirMapLayer.Uri = finalReservoirshapefile_path;
                uiReservoirID.Uri = eachReservoirFeatureshapefile_path;
            });
        }

        /// <summary>
        /// Undoes reservoirMapActivate's layout: the map column width goes back to 0, the
        /// properties columns are shown again and the map container is collapsed. Only the rivers
        /// layer URI is cleared.
        /// </summary>
        private void reservoirMapDeactivate(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mw = (MainWindow)Application.Current.MainWindow;
                uiReservoirMapSection.Width = new GridLength(0, GridUnitType.Star);
                uiReservoirYearOpColumn.Visibility = Visibility.Visible;
                uiReservoirMonthOpColumn.Visibility = Visibility.Visible;
                uiReservoirAreaEsColumn.Visibility = Visibility.Visible;
                uiReservoirVolEsColumn.Visibility = Visibility.Visible;
                uiReservoirKColumn.Visibility = Visibility.Visible;
                uiReservoirEvapCoColumn.Visibility = Visibility.Visible;
                uiReservoirShpCo1Column.Visibility = Visibility.Visible;
                uiReservoirShpCo2Column.Visibility = Visibility.Visible;
                uiReservoirMapContainer.Visibility = Visibility.Collapsed;
                uiShapefileRivsLayer.Uri = "";
            });
        }
    }
}
