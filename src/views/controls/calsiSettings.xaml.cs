/*
 * Code-behind for the CALSI options panel: each text box or toggle handler writes its value into
 * calsi_options of the current scenario of the main window's current_project, then saves the whole
 * project through toolboxFunctions.update_project. Every handler first fetches the MainWindow and
 * returns early when project_name is null, so edits made while no project is loaded change
 * nothing. Numeric boxes are parsed on each text change, and text that does not parse is replaced
 * by the stored value, so the box falls back to the last saved setting. Changing the iteration
 * count also resets the automatic-calibration progress bar on the main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for calsiSettings.xaml
    /// </summary>
    public partial class calsiSettings : UserControl
    {
        public calsiSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the new iteration count and rebuilds uiIterationsProgress to match. SegmentCount
        /// is capped at 20, so 50 iterations give 20 segments with Maximum 50, while 8 iterations
        /// give 8 segments with Maximum 8. Both progress values go back to 0.
        /// </summary>
        private void updateIterationsCount(object sender, TextChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the lambda synchronously on the UI thread and hands back the
            // main window, which owns current_project and the calibration views.
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (app.current_project.project_name == null) return;

            if (Int32.TryParse(this.iterationsCount.Text, out int value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.iterations = value;

                // Update progress bar maximum
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SegmentCount =
                    app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.iterations > 20 ? 20 :
                    app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.iterations;
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Progress = 0;
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SecondaryProgress = 0;
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Maximum =
                    app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.iterations;

                // Save the new iterationsCount
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                // Setting Text raises TextChanged again, so the stored number is then parsed,
                // written back unchanged and saved once more. An empty box also fails the parse,
                // so it is refilled at once.
                this.iterationsCount.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.iterations.ToString();
            }
        }

        /// <summary>
        /// Follows the same parse-or-revert pattern as updateIterationsCount but leaves the
        /// progress bar alone. A value such as 2.5 fails the integer parse, and the box reverts to
        /// the stored batchSize.
        /// </summary>
        private void updateBatchSize(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            if (app.current_project.project_name == null) return;

            if (Int32.TryParse(this.batchSize.Text, out int value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.batchSize = value;
                // Save the new batchSize
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.batchSize.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.batchSize.ToString();
            }
        }

        /// <summary>
        /// Stored as an integer threshold and saved on every keystroke that leaves a parsable
        /// number, so typing 15 saves 1 and then 15.
        /// </summary>
        private void updateRangeRefineThreshold(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            if (app.current_project.project_name == null) return;

            if (Int32.TryParse(this.rangeRefineThreshold.Text, out int value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.rangeRefineThreshold = value;
                // Save the new rangeRefineThreshold
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.rangeRefineThreshold.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.rangeRefineThreshold.ToString();
            }
        }

        /// <summary>
        /// Unlike the other boxes, this one holds a double, so 1.5 is kept as typed.
        /// </summary>
        private void updateRangeExpansionFactor(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            if (app.current_project.project_name == null) return;

            // Parsed with the current culture, whose number format the start makes invariant.
            if (double.TryParse(this.rangeExpansionFactor.Text, out double value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.rangeExpansionFactor = value;
                // Save the new rangeExpansionFactor
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.rangeExpansionFactor.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.rangeExpansionFactor.ToString();
            }
        }

        /// <summary>
        /// The box is named for a global search portion, but its value goes into
        /// calsi_options.globalSize as a whole number.
        /// </summary>
        private void updateGlobalSearchPortion(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            if (app.current_project.project_name == null) return;

            if (int.TryParse(this.globalSearchPortion.Text, out int value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.globalSize = value;
                // Save the new globalSize
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.globalSearchPortion.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.globalSize.ToString();
            }
        }
        /// <summary>
        /// Checked and Unchecked set startWithCurrentPars to true or false and then save. There is
        /// no parsing here, only the project_name guard.
        /// </summary>
        private void includeCurrentParametersToggle_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (app.current_project.project_name == null) return;

            app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.startWithCurrentPars = true;
            // Save the new state of the "includeCurrentParametersToggle" button
            modules.toolboxFunctions.update_project(app.current_project);
        }
        private void includeCurrentParametersToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (app.current_project.project_name == null) return;

            app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.calsi_options.startWithCurrentPars = false;
            // Save the new state of the "includeCurrentParametersToggle" button
            modules.toolboxFunctions.update_project(app.current_project);
        }
    }
}
