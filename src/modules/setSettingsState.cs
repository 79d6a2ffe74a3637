/*
 * Locks or unlocks the editing controls across the main window's pages in one step: panels and
 * grids are disabled, remove, close and parameter-enable columns are collapsed and the manual
 * calibration value input is made read-only, and enabling reverses each change. The work goes
 * through the application dispatcher, so it can be called from a background thread and the caller
 * waits until the controls are updated.
 */
using SWATPlusToolbox.modules.dataStructures;
using System.Windows;

namespace SWATPlusToolbox.modules
{
    public static class setSettingsState
    {
        /// <summary>
        /// enabled defaults to true; false locks. The two branches set the same controls to
        /// opposite states, so a control added to one branch must also be added to the other, or it
        /// would stay in one state after either call.
        /// </summary>
        public static void enableSettings(bool enabled = true)
        {
            // Invoke runs the lambda synchronously on the UI thread, since WPF controls may only
            // be touched from the thread that created them.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The cast reaches the named page controls and throws if the current main window
                // is another type.
                var main = (MainWindow)Application.Current.MainWindow;

                if (enabled)
                {
                    main.uiHome.prjDetailsStackpannel.IsEnabled = true;
                    main.uiHome.ui_home_recent_listdatagrid.IsEnabled = true;

                    main.uiRunSWAT.uiTopSettingsGrid.IsEnabled = true;
                    main.uiRunSWAT.uiPrintSettingsGrid.IsEnabled = true;
                    main.uiRunSWAT.ui_run_model_rev_selection.IsEnabled = true;
                    main.uiRunSWAT.ui_scenario_creation_group.IsEnabled = true;
                    main.uiRunSWAT.ui_selected_scenario.IsEnabled = true;
                    main.uiRunSWAT.uiExtraSettings.IsEnabled = true;
                    main.uiRunSWAT.ui_run_available_scenarios_datagrid.IsEnabled = true;
                    
                    main.uiParameters.uiTopColZeroGrid.IsEnabled = true;
                    main.uiParameters.uiTopColOneGrid.IsEnabled = true;
                    main.uiParameters.uiRemoveParButtonColumn.Visibility = Visibility.Visible;

                    main.uiObservations.uiCloseButtonColumn.Visibility = Visibility.Visible;
                    main.uiObservations.uiObservationHeaderLeft.IsEnabled = true;
                    main.uiObservations.uiObservedFilePickerChip.IsEnabled = true;

                    main.uiSensitivityAnalysis.ui_sensitivity_settings_group.IsEnabled = true;
                    main.uiSensitivityAnalysis.uiSensitivityDottyExport.IsEnabled = true;
                    main.uiSensitivityAnalysis.uiSensitivityObjectiveFunctionSelection.IsEnabled = true;

                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_refresh_indices.IsEnabled = true;
                    main.uiCalibration.uiCalibrationManual.uiButtonSaveGraphCalibration.IsEnabled = true;
                    main.uiCalibration.uiCalibrationManual.enabledParametersColumn.Visibility = Visibility.Visible;
                    // This input toggles IsReadOnly rather than IsEnabled, so the value is
                    // inverted: false when enabling, true when locking.
                    main.uiCalibration.uiCalibrationManual.uiCalibrationManualValueInput.IsReadOnly = false;

                    main.uiCalibration.uiCalibrationAutomatic.uiAutocalHeaderLeft.IsEnabled = true;
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_method.IsEnabled = true;
                    main.uiCalibration.uiCalibrationAutomatic.uiAlgorithmSettingsTab.IsEnabled = true;

                    main.uiManagementSettings.uiPlantCommunities.plantCommunitiesGrid.IsEnabled = true;
                    main.uiManagementSettings.uiLandManagement.landManagementGrid.IsEnabled = true;
                    main.uiManagementSettings.uiReservoirs.reservoirsGrid.IsEnabled = true;
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_settings.IsEnabled = true;
                    
                    main.uiRunSWAT.uiDeleteScenarioTxtButton.IsEnabled = true;
                }
                else
                {
                    // Locking mirrors the block above control for control, including the collapsed
                    // columns and the read-only value input.
                    main.uiHome.prjDetailsStackpannel.IsEnabled = false;
                    main.uiHome.ui_home_recent_listdatagrid.IsEnabled = false;
                    
                    main.uiRunSWAT.uiTopSettingsGrid.IsEnabled = false;
                    main.uiRunSWAT.uiPrintSettingsGrid.IsEnabled = false;
                    main.uiRunSWAT.ui_run_model_rev_selection.IsEnabled = false;
                    main.uiRunSWAT.ui_scenario_creation_group.IsEnabled = false;
                    main.uiRunSWAT.ui_selected_scenario.IsEnabled = false;
                    main.uiRunSWAT.uiExtraSettings.IsEnabled = false;
                    main.uiRunSWAT.ui_run_available_scenarios_datagrid.IsEnabled = false;

                    main.uiParameters.uiTopColZeroGrid.IsEnabled = false;
                    main.uiParameters.uiTopColOneGrid.IsEnabled = false;
                    main.uiParameters.uiRemoveParButtonColumn.Visibility = Visibility.Collapsed;
                    
                    main.uiObservations.uiCloseButtonColumn.Visibility = Visibility.Collapsed;
                    main.uiObservations.uiObservationHeaderLeft.IsEnabled = false;
                    main.uiObservations.uiObservedFilePickerChip.IsEnabled = false;

                    main.uiSensitivityAnalysis.ui_sensitivity_settings_group.IsEnabled = false;
                    main.uiSensitivityAnalysis.uiSensitivityDottyExport.IsEnabled = false;
                    main.uiSensitivityAnalysis.uiSensitivityObjectiveFunctionSelection.IsEnabled = false;

                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_refresh_indices.IsEnabled = false;
                    main.uiCalibration.uiCalibrationManual.uiButtonSaveGraphCalibration.IsEnabled = false;
                    main.uiCalibration.uiCalibrationManual.enabledParametersColumn.Visibility = Visibility.Collapsed;
                    main.uiCalibration.uiCalibrationManual.uiCalibrationManualValueInput.IsReadOnly = true;

                    main.uiCalibration.uiCalibrationAutomatic.uiAutocalHeaderLeft.IsEnabled = false;
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_method.IsEnabled = false;
                    main.uiCalibration.uiCalibrationAutomatic.uiAlgorithmSettingsTab.IsEnabled = false;

                    main.uiManagementSettings.uiPlantCommunities.plantCommunitiesGrid.IsEnabled = false;
                    main.uiManagementSettings.uiLandManagement.landManagementGrid.IsEnabled = false;
                    main.uiManagementSettings.uiReservoirs.reservoirsGrid.IsEnabled = false;
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_settings.IsEnabled = false;

                    main.uiRunSWAT.uiDeleteScenarioTxtButton.IsEnabled = false;
                }
            });
        }
    }
}
