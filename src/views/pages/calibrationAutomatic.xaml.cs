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
            bindToGUI.bindAutoCalibrationBestScore(main);
            toolboxFunctions.update_project(main.current_project);
        }

        private void changeObjectiveFunction(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_objective_function_combo.SelectedItem is not ComboBoxItem item) return;

            config(main).objective_function = item.Content.ToString();
            bindToGUI.bindAutoCalibrationBestScore(main);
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
        /// matches it, and its tabs, columns and iterations bar shown as the binder shows them.
        /// </summary>
        private void changeAlgorithm(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_calibration_automatic_method.SelectedItem is not ComboBoxItem item) return;

            config(main).algorithm = item.Content.ToString().ToLower();
            bindToGUI.bindAutoCalibrationAlgorithm(main);
            uiIterationsProgress.Progress = 0;
            uiIterationsProgress.SecondaryProgress = 0;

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
        /// Shows the resume button only when a stopped run can be resumed: a resume point exists,
        /// it was saved with the settings as they are now, and no run is going.
        /// </summary>
        public void updateCalibrationResumeVisibility()
        {
            MainWindow main = openProjectWindow();
            bool resumable = main != null && !main.is_calibration_auto && autoCalibration.hasResumableRun(main.current_project, main.current_project.current_scenario);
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
