/*
 * Builds the whole land management page in code and attaches its controls to the class's event
 * handlers. The fields create every control as they are initialized, so all of them exist before
 * InitializeComponent arranges them. The static helpers stack, put, iconButton and buttonTemplate
 * nest controls into panels, buttons and per-row button cells. The helper place drops each
 * finished section into a root grid of two columns and six rows. The map fills the second column
 * across all rows.
 */
using MaterialDesignThemes.Wpf;
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.UI.Xaml.Maps;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DataGridTextColumn = System.Windows.Controls.DataGridTextColumn;

namespace SWATPlusToolbox.views.pages.managementControls
{
    public partial class landManagement : UserControl
    {
        #region Page Layout Elements
        /// <summary>
        /// Root grid that InitializeComponent sets as the control's Content. It has one auto-sized
        /// row followed by the five RowDefinition fields, a plain first column and
        /// uiLandManagementMapSection as column 1.
        /// </summary>
        internal Grid landManagementGrid = new();
        internal Grid uiTopGridLeft = new();
        internal Grid uiTopGridRight = new();
        internal Grid uiTopGridMain = new();
        /// <summary>
        /// Items are shown by their code property rather than by ToString.
        /// </summary>
        internal ComboBox uiAvailableLandUses = new() { DisplayMemberPath = "code" };
        /// <summary>
        /// Holds two tab items: the attached-schedule picker with add and purge buttons, and the
        /// back, name and save controls for a new schedule.
        /// </summary>
        internal TabControl uiManagementSelectionTabControl = new();
        internal ComboBox uiAttachedManagementSchedule = new();
        internal PackIcon uiPlusIcon1 = new();
        internal PackIcon uiBroomIcon = new();
        internal PackIcon uiBackArrowIcon = new();
        internal TextBox uiNameOfNewManagementSchedule = new();
        internal Button uiSaveNewManagementButton = new();
        internal PackIcon uiContentSaveIcon = new();
        /// <summary>
        /// Doughnut series that InitializeComponent adds to an SfChart it creates, placed left of
        /// the two label columns.
        /// </summary>
        internal DoughnutSeries uiProportionalChart = new();
        internal Label uiLabel1 = new();
        internal Label uiLabel2 = new();
        internal Label uiLabel3 = new();
        internal Label uiLabel4 = new();
        internal Label uiLabel5 = new();
        internal Label uiLabel6 = new();
        internal Label uiMgtLabel = new();
        internal Label uiCounterLabel = new();
        internal Label uiAreaLabel = new();
        internal Label uiLabel7 = new();
        internal Label uiLabel8 = new();
        internal Label uiLabel9 = new();
        internal Label uiLabel10 = new();
        internal Label uiLabel11 = new();
        internal Label uiLabel12 = new();
        internal Label uiDecisionTablesInUse = new();
        internal Label uiTotalLUMdecisionTables = new();
        internal Label uiOperationsCounts = new();
        internal TextBlock uiNo = new();
        internal ToggleButton uiMapSwitch = new();
        internal TextBlock uiYes = new();
        internal Button uiWriteManagementButton = new();
        internal PackIcon uiWriteManagementIcon = new();
        /// <summary>
        /// Second column of the root grid; the map is placed at column 1 and spans every row.
        /// </summary>
        internal ColumnDefinition uiLandManagementMapSection = new();
        internal Grid uiDecisionTableAttachPannel = new();
        internal TextBlock uiAttachedDecisionTables = new();
        /// <summary>
        /// AutoGenerateColumns is off, so only the name, type and delete columns added in
        /// InitializeComponent appear.
        /// </summary>
        internal DataGrid uiScheduleDecisionTables = new() { AutoGenerateColumns = false };
        internal DataGridTextColumn uiNameColumn = new() { Header = "name", Binding = new System.Windows.Data.Binding("name") };
        internal DataGridTextColumn uiTypeColumn = new() { Header = "type", Binding = new System.Windows.Data.Binding("type") };
        /// <summary>
        /// Its cell template is a button wired to deleteAttachedDecisionTable, giving one delete
        /// button per attached decision table row.
        /// </summary>
        internal DataGridTemplateColumn uiScheduleDeleteOperationScheduleButtonColumn = new();
        internal ComboBox uiAttachableDecisionTables = new();
        internal PackIcon uiPlusIcon2 = new();
        internal TabControl newLumDtlTabs = new();
        internal PackIcon uiPlusIcon3 = new();
        internal TextBlock uiNewDecisionTables = new();
        internal PackIcon uiBackArrowIcon2 = new();
        internal TextBox newDecisionTableName = new();
        internal Button uiSaveDTLButton = new();
        internal PackIcon uiContentSaveIcon2 = new();
        internal Expander decisionTableExpanderEdit = new();
        /// <summary>
        /// Shares the uiDisplayDTLDetails click handler with uiScheduleDecisionTables, so a click
        /// in either grid goes through the same handler.
        /// </summary>
        internal DataGrid uiAvailableDecisionTables = new() { AutoGenerateColumns = false };
        internal DataGridTextColumn uiNameColumn2 = new() { Header = "name", Binding = new System.Windows.Data.Binding("name") };
        internal DataGridTextColumn uiTypeColumn2 = new() { Header = "type", Binding = new System.Windows.Data.Binding("type") };
        /// <summary>
        /// Cell buttons here call deleteDecisionTable.
        /// </summary>
        internal DataGridTemplateColumn uiDecisionTableDeleteButtonColumn = new();
        /// <summary>
        /// These five rows are added in this order as root rows 1 to 5. Sections are placed in rows
        /// 1, 3, 4 and 5.
        /// </summary>
        internal RowDefinition uiOperationsScheduleSection = new();
        internal RowDefinition uiLandManagementDisplayBuffer = new();
        internal RowDefinition uiDecisionTableShowEditSection = new();
        internal RowDefinition uiLandManagementEditSection = new();
        internal RowDefinition uiDetailSentenceSection = new();
        /// <summary>
        /// Columns bind op_typ, mon, day, hu_sch and op_data1 to op_data3 on each row item,
        /// followed by edit and delete button columns.
        /// </summary>
        internal DataGrid uiOperationSchedule = new() { AutoGenerateColumns = false };
        internal DataGridTextColumn uiOperationColumn = new() { Header = "Operation", Binding = new System.Windows.Data.Binding("op_typ") };
        internal DataGridTextColumn uiMonthColumn = new() { Header = "Month", Binding = new System.Windows.Data.Binding("mon") };
        internal DataGridTextColumn uiDayColumn = new() { Header = "Day", Binding = new System.Windows.Data.Binding("day") };
        internal DataGridTextColumn uiHeatUnitsColumn = new() { Header = "Heat Units", Binding = new System.Windows.Data.Binding("hu_sch") };
        internal DataGridTextColumn uiOpObjectColumn = new() { Header = "Object", Binding = new System.Windows.Data.Binding("op_data1") };
        internal DataGridTextColumn uiOpMethodColumn = new() { Header = "Method", Binding = new System.Windows.Data.Binding("op_data2") };
        internal DataGridTextColumn uiOpAmountColumn = new() { Header = "Amount", Binding = new System.Windows.Data.Binding("op_data3") };
        /// <summary>
        /// Cell buttons here call editSelectedOperation.
        /// </summary>
        internal DataGridTemplateColumn uiEditDTLButtonColumn = new();
        /// <summary>
        /// Cell buttons here call deleteSelectedOperation.
        /// </summary>
        internal DataGridTemplateColumn uiScheduleDeleteDTLButtonColumn = new();
        internal PackIcon uiPlusIcon4 = new();
        internal TextBlock uiOperationText = new();
        internal TabControl uiManagementDecisionTableViewEditTabs = new();
        internal Grid uDTLDetailsGroup = new();
        /// <summary>
        /// Three columns: bound prefix, an unbound middle column whose header is uiDTLNameHeader,
        /// and bound suffix.
        /// </summary>
        internal DataGrid uiDTLs = new() { AutoGenerateColumns = false };
        internal DataGridTextColumn uiDTLPrefixColumn = new() { Binding = new System.Windows.Data.Binding("prefix") };
        internal TextBlock uiDTLNameHeader = new();
        internal DataGridTextColumn uiDTLSuffixColumn = new() { Binding = new System.Windows.Data.Binding("suffix") };
        /// <summary>
        /// Scroll area that stacks the if, conditions, then and actions text blocks and
        /// uiInvitationToClickAlt vertically.
        /// </summary>
        internal ScrollViewer uiClickedCellDetailsVisibilityGroup = new();
        internal TextBlock uiIfText = new();
        internal TextBlock uiConditionsBlock = new();
        internal TextBlock uiThenText = new();
        internal TextBlock uiActionsBlock = new();
        internal TextBlock uiInvitationToClickAlt = new();
        /// <summary>
        /// Condition grid with the same prefix, header and suffix layout as uiDTLs, plus edit and
        /// delete button columns.
        /// </summary>
        internal DataGrid uiDTLConditions = new() { AutoGenerateColumns = false };
        internal DataGridTextColumn uiDTLPrefixColumn2 = new() { Binding = new System.Windows.Data.Binding("prefix") };
        internal TextBlock uiDTLNameHeaderEditor = new();
        internal DataGridTextColumn uiDTLSuffixColumn2 = new() { Binding = new System.Windows.Data.Binding("suffix") };
        internal DataGridTemplateColumn uiEditScheduleDTLButtonColumn2 = new();
        internal DataGridTemplateColumn uiDeleteDTLButtonColumn = new();
        /// <summary>
        /// Action grid with only prefix and suffix text columns, then edit and delete buttons that
        /// call editSelectedAction and uiDeleteActionFromTable.
        /// </summary>
        internal DataGrid uiDTLActions = new() { AutoGenerateColumns = false };
        internal DataGridTextColumn uiDTLPrefixColumn3 = new() { Binding = new System.Windows.Data.Binding("prefix") };
        internal DataGridTextColumn uiDTLSuffixColumn3 = new() { Binding = new System.Windows.Data.Binding("suffix") };
        internal DataGridTemplateColumn uiEditScheduleDTLAction = new();
        internal DataGridTemplateColumn uiDeleteScheduleDTLAction = new();
        internal TabControl dtlControlTabs = new();
        internal PackIcon uiEditIcon = new();
        internal TextBlock DecisionTableText = new();
        internal PackIcon uiEditIcon2 = new();
        internal TextBlock DecisionTableText2 = new();
        /// <summary>
        /// Holds the cancel button, the clone name box and the save button. It sits in the first
        /// dtlControlTabs tab beside the edit and clone buttons.
        /// </summary>
        internal StackPanel uiCopySectionTools = new();
        internal Button cancelClonningButton = new();
        internal PackIcon uiCloseIcon = new();
        internal TextBox copyDecisionTableName = new();
        internal Button uiSaveDTLButton3 = new();
        internal PackIcon uiContentSaveIcon3 = new();
        internal PackIcon uiPlusIcon5 = new();
        internal TextBlock uiConditionText = new();
        internal PackIcon uiPlusIcon6 = new();
        internal TextBlock uiActionText = new();
        internal PackIcon uiPlusIcon7 = new();
        internal TextBlock uiAltText = new();
        internal PackIcon uiDeleteIcon = new();
        internal TextBlock uiAltText2 = new();
        /// <summary>
        /// Text box placed directly after the remove-alt button in the second dtlControlTabs tab.
        /// </summary>
        internal TextBox uiAltRemovalSelection = new();
        internal PackIcon uiBackArrowIcon3 = new();
        internal TextBlock uiGoBackText = new();
        /// <summary>
        /// Three tabs in order: operation editor, condition editor and action editor. Placed in
        /// root row 4.
        /// </summary>
        internal TabControl uiLandManagementGeneralEditorSection = new();
        internal Grid uiOperationEditingGrid = new();
        internal ComboBox uiOpTyp = new();
        internal TextBox uiMon = new();
        internal TextBox uiDay = new();
        internal ComboBox uiOpData1 = new();
        internal ComboBox uiOpData2 = new();
        internal TextBox uiOpData3 = new();
        internal Button uiSaveOperationButton = new();
        internal TextBlock uiOperationBuildText = new();
        /// <summary>
        /// Condition editor: one horizontal row of inputs and a save button, with uiAltCombos and
        /// the two suffix text blocks below it.
        /// </summary>
        internal Grid conditionGrid = new();
        internal ComboBox uiCondVar = new();
        internal ComboBox uiCondObj = new();
        internal TextBox uiCondObjNum = new();
        internal ComboBox uiCondLimVar = new();
        internal ComboBox uiCondLimOp = new();
        internal TextBox uiCondLimConst = new();
        internal Button uiSaveConditionButton = new();
        internal StackPanel uiAltCombos = new();
        internal TextBlock uiSuffixPrefix = new();
        internal TextBlock uiSuffixLabel = new();
        internal Grid actionGrid = new();
        /// <summary>
        /// First column of actionGrid, holding decisionTableTypeComboBox. The action inputs are set
        /// to column 1.
        /// </summary>
        internal ColumnDefinition decisionTableTypeColumn = new();
        internal ComboBox decisionTableTypeComboBox = new();
        internal ComboBox uiObjActType = new();
        internal ComboBox uiObjTyp = new();
        internal TextBox uiObjNum = new();
        internal ComboBox uiOption = new();
        internal TextBox uiName = new();
        internal TextBox uiConst1 = new();
        internal TextBox uiConst2 = new();
        internal ComboBox uiFp = new();
        internal Button uiSaveActionButton = new();
        internal StackPanel uiOutsCombos = new();
        internal TextBlock uiPrefixAct = new();
        internal TextBlock uiSuffixAct = new();
        /// <summary>
        /// Placed alone in root row 5.
        /// </summary>
        internal TextBlock uiOperationSummaryText = new();
        /// <summary>
        /// Map with a single ShapeFileLayer that carries uiShapefileArealLakes and
        /// uiShapefileRivsLayer as sub-layers.
        /// </summary>
        internal SfMap uiManagementMapContainer = new();
        internal ShapeFileLayer uiManagementMapLayer = new();
        internal ShapeSetting uiObsLSUSettings = new();
        internal ToolTipSetting uiShapeTooltipSettings = new();
        /// <summary>
        /// Styled with uiRiverShapefileLayerLakes. uiShapefileRivsLayer gets no ShapeSettings here.
        /// </summary>
        internal SubShapeFileLayer uiShapefileArealLakes = new();
        internal ShapeSetting uiRiverShapefileLayerLakes = new();
        internal SubShapeFileLayer uiShapefileRivsLayer = new();
        #endregion

        #region Page Layout Helpers
        /// <summary>
        /// Returns a new panel so calls can nest. For example, stack(Vertical, a, stack(Horizontal,
        /// b, c)) shows a above a row of b then c.
        /// </summary>
        private static StackPanel stack(Orientation orientation, params UIElement[] elements)
        {
            StackPanel panel = new() { Orientation = orientation };
            put(panel, elements);
            return panel;
        }

        /// <summary>
        /// Adds elements in argument order, which becomes their display order in a StackPanel. WPF
        /// lets an element have only one parent panel, so each field control can be put in only one
        /// place.
        /// </summary>
        private static void put(Panel panel, params UIElement[] elements)
        {
            foreach (var element in elements)
                panel.Children.Add(element);
        }

        /// <summary>
        /// Content may be a single icon or a whole stack of icon and text. Each call attaches the
        /// handler to a new button.
        /// </summary>
        private static Button iconButton(UIElement content, RoutedEventHandler click)
        {
            Button button = new() { Content = content };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// FrameworkElementFactory describes the cell rather than building it. The DataGrid creates
        /// a fresh Button for every row from this template, and each one carries the Click handler.
        /// That button's DataContext is the row item, so the handler can tell which row was
        /// clicked.
        /// </summary>
        private static DataTemplate buttonTemplate(RoutedEventHandler click)
        {
            FrameworkElementFactory button = new(typeof(Button));
            button.AddHandler(ButtonBase.ClickEvent, click);
            return new DataTemplate { VisualTree = button };
        }

        /// <summary>
        /// Column defaults to 0, the left section. Only the map passes column 1.
        /// </summary>
        private void place(UIElement element, int row, int column = 0)
        {
            // Grid attached properties can be set before the element joins the grid; the grid
            // reads them once the element is added.
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            landManagementGrid.Children.Add(element);
        }
        #endregion

        /// <summary>
        /// Builds the land management page and hooks every control to its handler.
        /// </summary>
        public void InitializeComponent()
        {
            Content = landManagementGrid;
            landManagementGrid.ColumnDefinitions.Add(new ColumnDefinition());
            landManagementGrid.ColumnDefinitions.Add(uiLandManagementMapSection);
            landManagementGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            landManagementGrid.RowDefinitions.Add(uiOperationsScheduleSection);
            landManagementGrid.RowDefinitions.Add(uiLandManagementDisplayBuffer);
            landManagementGrid.RowDefinitions.Add(uiDecisionTableShowEditSection);
            landManagementGrid.RowDefinitions.Add(uiLandManagementEditSection);
            landManagementGrid.RowDefinitions.Add(uiDetailSentenceSection);

            #region Land Use And Management Schedule Selection
            uiAvailableLandUses.DropDownClosed += landUseSelectionChanged;
            uiAttachedManagementSchedule.DropDownClosed += changeManagememntSchedule;
            Button addScheduleButton = iconButton(uiPlusIcon1, addManagementSchedule);
            Button purgeButton = iconButton(uiBroomIcon, purgeUnusedDecisionTables);
            Button backFromNewScheduleButton = iconButton(uiBackArrowIcon, backWithoutSavingNewManagementSchedule);
            uiNameOfNewManagementSchedule.KeyUp += checkManagementScheduleValidName;
            uiSaveNewManagementButton.Content = uiContentSaveIcon;
            uiSaveNewManagementButton.Click += saveNewManagementSchedule;
            uiManagementSelectionTabControl.Items.Add(new TabItem { Content = stack(Orientation.Horizontal, uiAttachedManagementSchedule, addScheduleButton, purgeButton) });
            uiManagementSelectionTabControl.Items.Add(new TabItem { Content = stack(Orientation.Horizontal, backFromNewScheduleButton, uiNameOfNewManagementSchedule, uiSaveNewManagementButton) });
            put(uiTopGridLeft, stack(Orientation.Vertical, uiAvailableLandUses, uiManagementSelectionTabControl));
            #endregion

            #region Land Use Statistics
            SfChart proportionalChart = new();
            proportionalChart.Series.Add(uiProportionalChart);
            put(uiTopGridRight, stack(Orientation.Horizontal, proportionalChart,
                stack(Orientation.Vertical, uiLabel1, uiLabel2, uiLabel3, uiLabel4, uiLabel5, uiLabel6, uiMgtLabel, uiCounterLabel, uiAreaLabel),
                stack(Orientation.Vertical, uiLabel7, uiLabel8, uiLabel9, uiLabel10, uiLabel11, uiLabel12, uiDecisionTablesInUse, uiTotalLUMdecisionTables, uiOperationsCounts)));
            #endregion

            #region Map Switch And Write Management
            uiMapSwitch.Checked += landManagementMapActivate;
            uiMapSwitch.Unchecked += landManagementMapDeactivate;
            uiWriteManagementButton.Content = uiWriteManagementIcon;
            uiWriteManagementButton.Click += writeManagementDataLUM;
            put(uiTopGridMain, stack(Orientation.Horizontal, uiNo, uiMapSwitch, uiYes, uiWriteManagementButton));
            #endregion

            #region Decision Tables Of The Schedule
            uiScheduleDecisionTables.Columns.Add(uiNameColumn);
            uiScheduleDecisionTables.Columns.Add(uiTypeColumn);
            uiScheduleDeleteOperationScheduleButtonColumn.CellTemplate = buttonTemplate(deleteAttachedDecisionTable);
            uiScheduleDecisionTables.Columns.Add(uiScheduleDeleteOperationScheduleButtonColumn);
            uiScheduleDecisionTables.MouseLeftButtonUp += uiDisplayDTLDetails;
            Button attachButton = iconButton(uiPlusIcon2, attachDecisionTableToSchedule);
            put(uiDecisionTableAttachPannel, stack(Orientation.Vertical, uiAttachedDecisionTables, uiScheduleDecisionTables,
                stack(Orientation.Horizontal, uiAttachableDecisionTables, attachButton)));
            #endregion

            #region New Decision Tables
            Button addDecisionTableButton = iconButton(stack(Orientation.Horizontal, uiPlusIcon3, uiNewDecisionTables), addLumDecisionTable);
            Button leaveCreationButton = iconButton(uiBackArrowIcon2, leaveLumDtlCreation);
            newDecisionTableName.TextChanged += validateNewDecisionTable;
            uiSaveDTLButton.Content = uiContentSaveIcon2;
            uiSaveDTLButton.Click += saveNewDecisionTableAndLoadItInEditor;
            uiAvailableDecisionTables.Columns.Add(uiNameColumn2);
            uiAvailableDecisionTables.Columns.Add(uiTypeColumn2);
            uiDecisionTableDeleteButtonColumn.CellTemplate = buttonTemplate(deleteDecisionTable);
            uiAvailableDecisionTables.Columns.Add(uiDecisionTableDeleteButtonColumn);
            uiAvailableDecisionTables.MouseLeftButtonUp += uiDisplayDTLDetails;
            decisionTableExpanderEdit.Content = uiAvailableDecisionTables;
            newLumDtlTabs.Items.Add(new TabItem
            {
                Content = stack(Orientation.Vertical,
                    stack(Orientation.Horizontal, addDecisionTableButton, leaveCreationButton, newDecisionTableName, uiSaveDTLButton),
                    decisionTableExpanderEdit)
            });
            #endregion

            place(stack(Orientation.Vertical,
                stack(Orientation.Horizontal, uiTopGridLeft, uiTopGridRight, uiTopGridMain),
                uiDecisionTableAttachPannel,
                newLumDtlTabs), 0);

            #region Operations Schedule
            uiOperationSchedule.Columns.Add(uiOperationColumn);
            uiOperationSchedule.Columns.Add(uiMonthColumn);
            uiOperationSchedule.Columns.Add(uiDayColumn);
            uiOperationSchedule.Columns.Add(uiHeatUnitsColumn);
            uiOperationSchedule.Columns.Add(uiOpObjectColumn);
            uiOperationSchedule.Columns.Add(uiOpMethodColumn);
            uiOperationSchedule.Columns.Add(uiOpAmountColumn);
            uiEditDTLButtonColumn.CellTemplate = buttonTemplate(editSelectedOperation);
            uiOperationSchedule.Columns.Add(uiEditDTLButtonColumn);
            uiScheduleDeleteDTLButtonColumn.CellTemplate = buttonTemplate(deleteSelectedOperation);
            uiOperationSchedule.Columns.Add(uiScheduleDeleteDTLButtonColumn);
            uiOperationSchedule.SelectionChanged += showOperationDetails;
            Button addOperationButton = iconButton(stack(Orientation.Horizontal, uiPlusIcon4, uiOperationText), addOperation);
            place(stack(Orientation.Vertical, uiOperationSchedule, addOperationButton), 1);
            #endregion

            #region Decision Table Details
            uiDTLs.Columns.Add(uiDTLPrefixColumn);
            uiDTLs.Columns.Add(new DataGridTextColumn { Header = uiDTLNameHeader });
            uiDTLs.Columns.Add(uiDTLSuffixColumn);
            uiDTLs.PreviewMouseLeftButtonDown += highlightColumn;
            uiClickedCellDetailsVisibilityGroup.Content = stack(Orientation.Vertical, uiIfText, uiConditionsBlock, uiThenText, uiActionsBlock, uiInvitationToClickAlt);

            uiDTLConditions.Columns.Add(uiDTLPrefixColumn2);
            uiDTLConditions.Columns.Add(new DataGridTextColumn { Header = uiDTLNameHeaderEditor });
            uiDTLConditions.Columns.Add(uiDTLSuffixColumn2);
            uiEditScheduleDTLButtonColumn2.CellTemplate = buttonTemplate(editSelectedCondition);
            uiDTLConditions.Columns.Add(uiEditScheduleDTLButtonColumn2);
            uiDeleteDTLButtonColumn.CellTemplate = buttonTemplate(uiDeleteConditionFromTable);
            uiDTLConditions.Columns.Add(uiDeleteDTLButtonColumn);
            uiDTLConditions.MouseLeftButtonDown += editSelectedCondition;
            uiDTLConditions.MouseDown += editSelectedCondition;

            uiDTLActions.Columns.Add(uiDTLPrefixColumn3);
            uiDTLActions.Columns.Add(uiDTLSuffixColumn3);
            uiEditScheduleDTLAction.CellTemplate = buttonTemplate(editSelectedAction);
            uiDTLActions.Columns.Add(uiEditScheduleDTLAction);
            uiDeleteScheduleDTLAction.CellTemplate = buttonTemplate(uiDeleteActionFromTable);
            uiDTLActions.Columns.Add(uiDeleteScheduleDTLAction);
            uiDTLActions.MouseLeftButtonDown += editSelectedAction;
            #endregion

            #region Decision Table Controls
            Button editDecisionTableButton = iconButton(stack(Orientation.Horizontal, uiEditIcon, DecisionTableText), editDecisionTable);
            Button cloneDecisionTableButton = iconButton(stack(Orientation.Horizontal, uiEditIcon2, DecisionTableText2), cloneDecisionTable);
            cancelClonningButton.Content = uiCloseIcon;
            cancelClonningButton.Click += closeCopySectionTools;
            copyDecisionTableName.TextChanged += validateCloneDecisionTable;
            uiSaveDTLButton3.Content = uiContentSaveIcon3;
            uiSaveDTLButton3.Click += cloneTableAndLoadItIntoEditor;
            put(uiCopySectionTools, cancelClonningButton, copyDecisionTableName, uiSaveDTLButton3);

            Button addConditionButton = iconButton(stack(Orientation.Horizontal, uiPlusIcon5, uiConditionText), addConditionToDecisionTable);
            Button addActionButton = iconButton(stack(Orientation.Horizontal, uiPlusIcon6, uiActionText), addActionToDecisionTable);
            Button addAltButton = iconButton(stack(Orientation.Horizontal, uiPlusIcon7, uiAltText), addAltToDecisionTable);
            Button removeAltButton = iconButton(stack(Orientation.Horizontal, uiDeleteIcon, uiAltText2), removeAltAt);
            Button goBackButton = iconButton(stack(Orientation.Horizontal, uiBackArrowIcon3, uiGoBackText), goBackToViewDTL);

            dtlControlTabs.Items.Add(new TabItem { Content = stack(Orientation.Horizontal, editDecisionTableButton, cloneDecisionTableButton, uiCopySectionTools) });
            dtlControlTabs.Items.Add(new TabItem { Content = stack(Orientation.Horizontal, addConditionButton, addActionButton, addAltButton, removeAltButton, uiAltRemovalSelection, goBackButton) });

            put(uDTLDetailsGroup, stack(Orientation.Vertical, uiDTLs, uiClickedCellDetailsVisibilityGroup, uiDTLConditions, uiDTLActions, dtlControlTabs));
            uiManagementDecisionTableViewEditTabs.Items.Add(new TabItem { Content = uDTLDetailsGroup });
            place(uiManagementDecisionTableViewEditTabs, 3);
            #endregion

            #region Operation Editor
            uiOpTyp.DropDownClosed += validateScheduleOperationRoot;
            uiMon.ManipulationCompleted += validateScheduleOperation;
            uiMon.TextChanged += validateScheduleOperation;
            uiDay.ManipulationCompleted += validateScheduleOperation;
            uiDay.TextChanged += validateScheduleOperation;
            uiOpData1.DropDownClosed += validateScheduleOperation;
            uiOpData2.DropDownClosed += validateScheduleOperation;
            uiOpData3.ManipulationCompleted += validateScheduleOperation;
            uiOpData3.TextChanged += validateScheduleOperation;
            uiSaveOperationButton.Content = uiOperationBuildText;
            uiSaveOperationButton.Click += saveOperation;
            put(uiOperationEditingGrid, stack(Orientation.Horizontal, uiOpTyp, uiMon, uiDay, uiOpData1, uiOpData2, uiOpData3, uiSaveOperationButton));
            #endregion

            #region Condition Editor
            uiCondVar.DropDownClosed += conditionIsSelected;
            uiCondObj.DropDownClosed += validateDtlCondition;
            uiCondObjNum.TextChanged += validateDtlCondition;
            uiCondObjNum.ManipulationCompleted += validateDtlCondition;
            uiCondLimVar.DropDownClosed += validateDtlCondition;
            uiCondLimOp.DropDownClosed += validateDtlCondition;
            uiCondLimConst.TextChanged += validateDtlCondition;
            uiCondLimConst.ManipulationCompleted += validateDtlCondition;
            uiSaveConditionButton.Click += saveCondition;
            put(conditionGrid, stack(Orientation.Vertical,
                stack(Orientation.Horizontal, uiCondVar, uiCondObj, uiCondObjNum, uiCondLimVar, uiCondLimOp, uiCondLimConst, uiSaveConditionButton),
                uiAltCombos, uiSuffixPrefix, uiSuffixLabel));
            #endregion

            #region Action Editor
            actionGrid.ColumnDefinitions.Add(decisionTableTypeColumn);
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition());
            uiObjActType.DropDownClosed += actionTypeIsSelected;
            uiObjTyp.DropDownClosed += validateDtlAction;
            uiObjNum.TextChanged += validateAction;
            uiObjNum.ManipulationCompleted += validateAction;
            uiOption.DropDownClosed += validateDtlAction;
            uiName.TextChanged += validateAction;
            uiName.ManipulationCompleted += validateAction;
            uiConst1.TextChanged += validateAction;
            uiConst1.ManipulationCompleted += validateAction;
            uiConst2.TextChanged += validateAction;
            uiConst2.ManipulationCompleted += validateAction;
            uiFp.DropDownClosed += validateDtlAction;
            uiSaveActionButton.Click += saveOrUpdateAction;
            StackPanel actionFields = stack(Orientation.Vertical,
                stack(Orientation.Horizontal, uiObjActType, uiObjTyp, uiObjNum, uiOption, uiName, uiConst1, uiConst2, uiFp, uiSaveActionButton),
                uiOutsCombos, uiPrefixAct, uiSuffixAct);
            Grid.SetColumn(actionFields, 1);
            put(actionGrid, decisionTableTypeComboBox, actionFields);
            #endregion

            uiLandManagementGeneralEditorSection.Items.Add(new TabItem { Content = uiOperationEditingGrid });
            uiLandManagementGeneralEditorSection.Items.Add(new TabItem { Content = conditionGrid });
            uiLandManagementGeneralEditorSection.Items.Add(new TabItem { Content = actionGrid });
            place(uiLandManagementGeneralEditorSection, 4);
            place(uiOperationSummaryText, 5);

            #region Management Map
            uiManagementMapLayer.ShapeSettings = uiObsLSUSettings;
            uiManagementMapLayer.ToolTipSettings = uiShapeTooltipSettings;
            uiShapefileArealLakes.ShapeSettings = uiRiverShapefileLayerLakes;
            uiManagementMapLayer.SubShapeFileLayers = new() { uiShapefileArealLakes, uiShapefileRivsLayer };
            uiManagementMapContainer.Layers.Add(uiManagementMapLayer);
            Grid.SetRowSpan(uiManagementMapContainer, landManagementGrid.RowDefinitions.Count);
            place(uiManagementMapContainer, 0, 1);
            #endregion
        }
    }
}
