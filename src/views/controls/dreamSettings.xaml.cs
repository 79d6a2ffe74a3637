/*
 * A user control that turns edits in its text boxes and toggle into calibration options under
 * dream_options for the current scenario of the main window's open project, and saves the whole
 * project after each accepted change. Each text handler looks up the main window and parses its
 * box. A parsed value is stored and saved. Text that fails to parse is replaced with the value
 * already stored. The iterations handler also resizes the automatic calibration progress bar to
 * match the new count. The two toggle handlers set or clear startWithCurrentPars, but only when
 * the project has a project_name.
 */
using Microsoft.Win32;
using Syncfusion.UI.Xaml.ProgressBar;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SWATPlusToolbox.views.controls
{
    public partial class dreamSettings : UserControl
    {

        public dreamSettings()
        {
            InitializeComponent();           
        }

        private void updateIterationsCount(object sender, TextChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and returns its result. The cast
            // assumes the application's main window is a MainWindow, and every handler here
            // repeats this lookup.
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));
            int temporaryHolder;

            // Any text that is not a whole number, including an emptied box, fails here and falls
            // to the else branch.
            if (Int32.TryParse(iterationsCount.Text, out temporaryHolder))
            {
                main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions = temporaryHolder;
                // The bar shows at most 20 segments: 50 iterations gives 20 segments and 8 gives
                // 8. Maximum below stays at the full count, so progress is measured in iterations
                // rather than segments.
                main_dll.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SegmentCount = (int)main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions > 20 ? 20 : (int)main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions;
                // Both progress values are reset so that a changed count starts the bar from
                // empty.
                main_dll.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Progress = 0;
                main_dll.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SecondaryProgress = 0;
                main_dll.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Maximum = (double)main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions;

                // The project is saved only after both the option and the progress bar are
                // updated.
                SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
            }
            else
            {
                // Restoring the stored count raises TextChanged again. The restored text parses,
                // so the second pass stores the same value and saves.
                iterationsCount.Text = main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions.ToString();
            }
        }

        private void updateCrossOverProbability(object sender, TextChangedEventArgs e)
        {
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));
            double temporaryHolder;

            // Double.TryParse uses the current culture, whose number format the start makes
            // invariant, so the decimal separator accepted here is a point.
            if (Double.TryParse(nCR.Text, out temporaryHolder))
            {
                main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.nCr = temporaryHolder;
                SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
            } 
            else
            {
                nCR.Text = main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.nCr.ToString();
            }
        }

        private void updatePertubationThreshold(object sender, TextChangedEventArgs e)
        {
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));
            double temporaryHolder;

            // Follows the same pattern as the crossover handler: parse, store in dream_options and
            // save, or else put the stored value back into the box.
            if (Double.TryParse(eps.Text, out temporaryHolder))
            {
                main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.eps = temporaryHolder;
                SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
            }
            else
            {
                eps.Text = main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.eps.ToString();
            }
        }

        private void updateGamma(object sender, TextChangedEventArgs e)
        {
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));
            double temporaryHolder;

            if (Double.TryParse(gamma.Text, out temporaryHolder))
            {
                main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.gamma = temporaryHolder;
                SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
            }
            else
            {
                gamma.Text = main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.gamma.ToString();
            }
        }

        

        private void updateDelta(object sender, TextChangedEventArgs e)
        {
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));
            double temporaryHolder;

            if (Double.TryParse(delta.Text, out temporaryHolder))
            {
                main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.delta = temporaryHolder;
                SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
            }
            else
            {
                delta.Text = main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.delta.ToString();
            }
        }

        private void includeCurrentParametersToggle_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));

            // With a null project_name nothing is stored or saved, so the toggle can change state
            // without touching any scenario.
            if (main_dll.current_project.project_name == null)
                return;

            main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.startWithCurrentPars = true;
            SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
        }

        private void includeCurrentParametersToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow main_dll = System.Windows.Application.Current.Dispatcher.Invoke((Func<MainWindow>)(() => (MainWindow)System.Windows.Application.Current.MainWindow));

            if (main_dll.current_project.project_name == null)
                return;

            // Mirrors the Checked handler, clearing startWithCurrentPars instead of setting it.
            main_dll.current_project.scenario[main_dll.current_project.current_scenario].auto_cal_config.dream_options.startWithCurrentPars = false;
            SWATPlusToolbox.modules.toolboxFunctions.update_project(main_dll.current_project);
        }
    }
}
