/*
 * Code-behind for the DDS options panel, which follows the same pattern as the CALSI panel but
 * writes into dds_options of the current scenario. Each numeric box is parsed on every text
 * change. A value that parses is stored and the project is saved through
 * toolboxFunctions.update_project. Otherwise the box is reset to the stored value, which raises
 * TextChanged again and saves the same number once more. The iteration-count handler also resets
 * and resizes the shared uiIterationsProgress bar, and the include-current-parameters toggle sets
 * startWithCurrentPars.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for ddsSettings.xaml
    /// </summary>
    public partial class ddsSettings : UserControl
    {
        public ddsSettings()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// SegmentCount is the smaller of the iteration count and 20: 100 iterations draw 20
        /// segments over a Maximum of 100, and 12 iterations draw 12 segments. Progress and
        /// SecondaryProgress restart at 0 because the old progress no longer matches the new count.
        /// </summary>
        private void updateIterationsCount(object sender, TextChangedEventArgs e)
        {
            // Fetches the MainWindow through the dispatcher, which runs the lambda synchronously
            // and returns its result.
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (Int32.TryParse(this.iterationsCount.Text, out int value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.iterations = value;

                // Update progress bar maximum
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SegmentCount =
                    app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.iterations > 20 ? 20 :
                    app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.iterations;
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Progress = 0;
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SecondaryProgress = 0;
                app.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Maximum =
                    app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.iterations;

                // Save the new iterationsCount
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                // An empty or non-numeric box is refilled with the stored iteration count, so
                // clearing the field before typing a new number does not leave it blank.
                this.iterationsCount.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.iterations.ToString();
            }
        }

        /// <summary>
        /// Probabilities are doubles: 0.5 parses and is saved, while an in-between entry such as a
        /// lone "." fails, and the box snaps back to the stored initialSolutionProbability.
        /// </summary>
        private void updateInitialPerturbationProbability(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (double.TryParse(this.initialPerturbationProbability.Text, out double value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.initialSolutionProbability = value;
                // Save the new initialSolutionProbability
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.initialPerturbationProbability.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.initialSolutionProbability.ToString();
            }
        }

        /// <summary>
        /// Uses the same parse-or-revert flow for finalSolutionProbability, the counterpart of the
        /// initial probability above.
        /// </summary>
        private void updateFinalPerturbationProbability(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (double.TryParse(this.finalPerturbationProbability.Text, out double value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.finalSolutionProbability = value;
                // Save the new finalSolutionProbability
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.finalPerturbationProbability.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.finalSolutionProbability.ToString();
            }
        }

        /// <summary>
        /// initialSearchBatch must be a whole number. Typing 10 saves 1 and then 10, with one save
        /// for each keystroke that still parses.
        /// </summary>
        private void updateInitialSearchBatch(object sender, TextChangedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (int.TryParse(this.initialSearchBatch.Text, out int value))
            {
                app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.initialSearchBatch = value;
                // Save the new initialSearchBatch
                modules.toolboxFunctions.update_project(app.current_project);
            }
            else
            {
                this.initialSearchBatch.Text = app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.initialSearchBatch.ToString();
            }
        }
        /// <summary>
        /// The toggle handlers skip the write when project_name is null; otherwise they store true
        /// or false in startWithCurrentPars and save the project.
        /// </summary>
        private void includeCurrentParametersToggle_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (app.current_project.project_name == null) return;

            app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.startWithCurrentPars = true;
            // Save the new state of the "includeCurrentParametersToggle" button
            modules.toolboxFunctions.update_project(app.current_project);
        }
        private void includeCurrentParametersToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow app = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);

            if (app.current_project.project_name == null) return;

            app.current_project.scenario[app.current_project.current_scenario].auto_cal_config.dds_options.startWithCurrentPars = false;
            // Save the new state of the "includeCurrentParametersToggle" button
            modules.toolboxFunctions.update_project(app.current_project);
        }
    }
}
