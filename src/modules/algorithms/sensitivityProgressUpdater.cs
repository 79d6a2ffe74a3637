using System;
using System.Windows;

namespace SWATPlusToolbox.modules.algorithms
{
    internal partial class progressUpdater
    {
        /// <summary>
        /// Shows one finished sensitivity run, called from the worker threads: the process's bar
        /// and its entry in sensitivity_master_progress, the window's master bar (after its 5%
        /// preparation band), the time estimate from sensivity_eta_array and the run's dotty plot
        /// point. Processes past the page's 192 bars only count in the totals.
        /// </summary>
        public static void updateSensitivityProgress(sensitivityRun.sensitivityProgress progress)
        {
            // Invoke blocks the worker until the UI thread has run this, so the collections are
            // only touched on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;
                int index = progress.process - 1;
                if (index < main.sensitivity_master_progress.Count)
                {
                    main.sensitivity_master_progress[index] = progress.percent;
                }
                if (index < main.uiSensitivityAnalysis.ProgressBars.Count)
                {
                    main.uiSensitivityAnalysis.ProgressBars[index].Progress = progress.percent;
                }
                main.ui_run_model_progress_master.Progress = 5 + 95.0 * progress.done / progress.total;

                main.sensivity_eta_array.Add(progress.duration);
                double sessionPercent = 100.0 * progress.sessionDone / progress.sessionTotal;
                (DateTime finish, TimeSpan _) = toolboxFunctions.get_eta(main.sensivity_eta_array, sessionPercent, progress.sessionTotal, main.sensitivity_start_time);
                main.uiSensitivityAnalysis.ui_sensitivity_eta_text.Text = $"{progress.done} of {progress.total} runs, finishing about {finish:g}";

                main.uiSensitivityAnalysis.addDottyPoint(progress.values, progress.output);
            });
        }
    }
}
