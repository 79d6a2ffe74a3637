using MaterialDesignThemes.Wpf;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.algorithms;
using SWATPlusToolbox.modules.dataStructures;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// The automatic calibration page: the calibration observation(s), objective function,
    /// number of processes, algorithm and its settings, the run and resume buttons, the best
    /// score, the parameters and performance grids, and the details pane with the status,
    /// per-process progress, improvement lines, dotty plots and charts. Each selection is written
    /// to the current scenario's auto_cal_config and saved at once.
    /// </summary>
    public partial class calibrationAutomatic : UserControl
    {
        public calibrationAutomatic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The main window when a project is open, otherwise null; handlers fired while the page
        /// is built or filled without a project do nothing.
        /// </summary>
        private static MainWindow openProjectWindow()
        {
            MainWindow main = Application.Current?.MainWindow as MainWindow;
            if (main?.current_project?.project_name == null || main.current_project.scenario == null) return null;
            if (!main.current_project.scenario.ContainsKey(main.current_project.current_scenario ?? "")) return null;
            return main.current_project.scenario[main.current_project.current_scenario].auto_cal_config == null ? null : main;
        }

        private static autocalibration config(MainWindow main)
        {
            return main.current_project.scenario[main.current_project.current_scenario].auto_cal_config;
        }

        private void run_automatic_calibration(object sender, RoutedEventArgs e)
        {
            if (openProjectWindow() == null) return;
            autoCalibration.runOrStop();
        }

        private void resume_automatic_calibration(object sender, RoutedEventArgs e)
        {
            if (openProjectWindow() == null) return;
            autoCalibration.start(true);
        }

        private void changeCalibrationObservation(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_calibration_automatic_observation_selection.SelectedItem is not observation obs) return;

            config(main).calibrationChart = obs.chart_name;
            toolboxFunctions.update_project(main.current_project);
        }

        private void enableMultiSite(object sender, RoutedEventArgs e)
        {
            setMultiSite(true);
        }

        private void disableMultiSite(object sender, RoutedEventArgs e)
        {
            setMultiSite(false);
        }

        /// <summary>
        /// In multi-site mode the objective is weighted over all observations, so the single
        /// observation picker is disabled and the weight column shown.
        /// </summary>
        private void setMultiSite(bool multiSite)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            config(main).multi_site = multiSite;
            ui_calibration_automatic_observation_selection.IsEnabled = !multiSite;
            ui_auto_grid_weight.Visibility = multiSite ? Visibility.Visible : Visibility.Hidden;
            showBestScore();
            toolboxFunctions.update_project(main.current_project);
        }

        private void changeObjectiveFunction(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_objective_function_combo.SelectedItem is not ComboBoxItem item) return;

            config(main).objective_function = item.Content.ToString();
            showBestScore();
            toolboxFunctions.update_project(main.current_project);
            updateCalibrationResumeVisibility();
        }

        /// <summary>
        /// The process count is the item index plus one; DREAM runs one chain per process.
        /// </summary>
        private void changeNumberOfProcesses(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || uiCalibrationAutomaticProcessCount.SelectedIndex < 0) return;

            config(main).number_of_processes = uiCalibrationAutomaticProcessCount.SelectedIndex + 1;
            progressUpdater.bindProgressBars();
            dreamSettings.numberOfChains.Text = config(main).number_of_processes.ToString();
            toolboxFunctions.update_project(main.current_project);
            updateCalibrationResumeVisibility();
        }

        /// <summary>
        /// The algorithm is stored as the item text in lower case, as bindCalibrationAutomaticPage
        /// matches it. Items 0, 1 and 2 (DDS, DREAM, CALSI) pick the same settings and status tabs;
        /// only CALSI shows the refined ranges and DREAM hides the iterations bar.
        /// </summary>
        private void changeAlgorithm(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_calibration_automatic_method.SelectedItem is not ComboBoxItem item) return;

            autocalibration cfg = config(main);
            cfg.algorithm = item.Content.ToString().ToLower();
            int index = ui_calibration_automatic_method.SelectedIndex;
            uiAlgorithmSettingsTab.SelectedIndex = index;
            uiAutoStatuses.uiStatusPageTabs.SelectedIndex = index;
            uiAutoAdjMinimumColumn.Visibility = index == 2 ? Visibility.Visible : Visibility.Collapsed;
            uiAutoAdjMaximumColumn.Visibility = index == 2 ? Visibility.Visible : Visibility.Collapsed;

            int iterations = index == 0 ? cfg.dds_options?.iterations ?? 0
                : index == 1 ? cfg.dream_options?.max_repetitions ?? 0
                : cfg.calsi_options?.iterations ?? 0;
            uiIterationsProgress.SegmentCount = iterations <= 20 ? iterations : 20;
            uiIterationsProgress.Maximum = iterations;
            uiIterationsProgress.Progress = 0;
            uiIterationsProgress.SecondaryProgress = 0;
            uiIterationsProgress.Visibility = index == 1 ? Visibility.Collapsed : Visibility.Visible;

            toolboxFunctions.update_project(main.current_project);
            updateCalibrationResumeVisibility();
        }

        /// <summary>
        /// The weight binding writes the edit after this event, so the save waits for it.
        /// </summary>
        private void update_observation_weight(object sender, DataGridCellEditEndingEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;
            Dispatcher.BeginInvoke(new Action(() => toolboxFunctions.update_project(main.current_project)));
        }

        /// <summary>
        /// The dotty plots (tab 3) are rebuilt when their tab is opened.
        /// </summary>
        private void showSelectedDetailsTab(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source != uiAutomaticCalibrationDetailsTabPages || openProjectWindow() == null) return;
            if (uiAutomaticCalibrationDetailsTabPages.SelectedIndex == 3)
            {
                toolboxFunctions.updateAutoCalDottyPlots();
            }
        }

        /// <summary>
        /// Shows the best objective value of the current objective function (the weighted one in
        /// multi-site mode) and, for a single site, only that score's column.
        /// </summary>
        public void showBestScore()
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;
            autocalibration cfg = config(main);

            if (cfg.multi_site)
            {
                ui_calibration_automatic_best_obj_function_label.Text = $"Best Weigthed Objective FX: {(!double.IsNaN(cfg.best_objective_fx_value) ? cfg.best_objective_fx_value : (object)" - ")}";
                return;
            }

            string objective = (cfg.objective_function ?? "").ToLower();
            switch (objective)
            {
                case "nse":
                    ui_calibration_automatic_best_obj_function_label.Text = $"Best NSE: {(!double.IsNaN(cfg.bestNSE) ? cfg.bestNSE : (object)" - ")}";
                    break;
                case "kge":
                    ui_calibration_automatic_best_obj_function_label.Text = $"Best KGE: {(!double.IsNaN(cfg.bestKGE) ? cfg.bestKGE : (object)" - ")}";
                    break;
                case "mse":
                    ui_calibration_automatic_best_obj_function_label.Text = $"Best Abs. MSE: {(!double.IsNaN(cfg.bestMSE) ? cfg.bestMSE : (object)" - ")}";
                    break;
                case "rmse":
                    ui_calibration_automatic_best_obj_function_label.Text = $"Best Abs. RMSE: {(!double.IsNaN(cfg.bestRMSE) ? cfg.bestRMSE : (object)" - ")}";
                    break;
                case "pbias":
                    ui_calibration_automatic_best_obj_function_label.Text = $"Best Abs. PBias: {(!double.IsNaN(cfg.bestPBIAS) ? cfg.bestPBIAS : (object)" - ")}";
                    break;
                case "mare":
                    ui_calibration_automatic_best_obj_function_label.Text = $"Best MARE: {(!double.IsNaN(cfg.bestMARE) ? cfg.bestMARE : (object)" - ")}";
                    break;
                default:
                    return;
            }
            ui_auto_grid_nse.Visibility = objective == "nse" ? Visibility.Visible : Visibility.Hidden;
            ui_auto_grid_kge.Visibility = objective == "kge" ? Visibility.Visible : Visibility.Hidden;
            ui_auto_grid_mse.Visibility = objective == "mse" ? Visibility.Visible : Visibility.Hidden;
            ui_auto_grid_rmse.Visibility = objective == "rmse" ? Visibility.Visible : Visibility.Hidden;
            ui_auto_grid_pbias.Visibility = objective == "pbias" ? Visibility.Visible : Visibility.Hidden;
            ui_auto_grid_mare.Visibility = objective == "mare" ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Shows the resume button only when a stopped run can be resumed: a resume point exists,
        /// it was saved with the settings as they are now, and no run is going.
        /// </summary>
        public void updateCalibrationResumeVisibility()
        {
            MainWindow main = openProjectWindow();
            bool resumable = false;
            if (main != null && !main.is_calibration_auto)
            {
                autocalibration cfg = config(main);
                resumable = cfg.has_resumable_run &&
                    cfg.resume_settings_hash == toolboxFunctions.ComputeCalibrationSettingsHash(main.current_project, main.current_project.current_scenario);
            }
            uiResumeCalibrationButton.Visibility = resumable ? Visibility.Visible : Visibility.Collapsed;
        }

        private void toggleAutoPanelVisibility(object sender, RoutedEventArgs e)
        {
            // ArrowCollapseDown means the pane is shown, as on the manual page
            if (expandShrinkIcon.Kind == PackIconKind.ArrowCollapseDown)
            {
                hideDetailsPane();
            }
            else
            {
                showDetailsPane();
            }
        }

        /// <summary>
        /// Shrinks the details pane to its 30 pixel toggle row.
        /// </summary>
        public void hideDetailsPane()
        {
            uiAutomaticCalibrationDetailsTabPages.Visibility = Visibility.Collapsed;
            expandShrinkIcon.Kind = PackIconKind.ArrowExpandDown;
            uiDetailHeightTogle.Height = new GridLength(30, GridUnitType.Pixel);
            AutoDetailsPaneToggle.ToolTip = "Show Details Panel";
        }

        /// <summary>
        /// Shows the details pane with the status, progress, improvement, dotty plots and charts.
        /// </summary>
        public void showDetailsPane()
        {
            uiAutomaticCalibrationDetailsTabPages.Visibility = Visibility.Visible;
            expandShrinkIcon.Kind = PackIconKind.ArrowCollapseDown;
            uiDetailHeightTogle.Height = new GridLength(5, GridUnitType.Star);
            AutoDetailsPaneToggle.ToolTip = "Hide Details Panel";
        }
    }
}
