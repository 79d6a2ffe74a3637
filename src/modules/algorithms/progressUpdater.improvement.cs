/*
 * Appends one objective-function value per call to a numbered calibration process's point list and
 * plots that list as its own line on the automatic-calibration progress chart. All work runs
 * inside a dispatcher call, so this method touches the main window's collections and chart from
 * the UI thread.
 */
using SWATPlusToolbox.modules.dataStructures;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using Syncfusion.UI.Xaml.Charts;

namespace SWATPlusToolbox.modules.algorithms
{
    internal partial class progressUpdater
    {
        public static void updateAutoCalProcessImprovement(int processNumber, int i, double objFX)
        {
            // Invoke blocks the calling thread until the chart update finishes.
            Application.Current.Dispatcher.Invoke(() => {
                MainWindow main = (MainWindow)Application.Current.MainWindow;

                if (!main.autocalibrationImprovementSeries.ContainsKey(processNumber))
                {
                    main.autocalibrationImprovementSeries.Add(processNumber, new ObservableCollection<dataStructures.autocalibrationIterReportPoint>());
                }

                // Iteration is the point's 1-based position in the list, not the parameter i; the
                // third call for process 2 gives iteration 3.
                main.autocalibrationImprovementSeries[processNumber].Add(new dataStructures.autocalibrationIterReportPoint { iteration = main.autocalibrationImprovementSeries[processNumber].Count + 1, value = objFX });

                // Each process gets one line series, added to the chart once and reused by later
                // calls.
                if (!main.autocalibrationImprovementLines.ContainsKey(processNumber))
                {
                    main.autocalibrationImprovementLines.Add(processNumber, new LineSeries());
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoProgresses.uiAutoProgressCharts.Series.Add(main.autocalibrationImprovementLines[processNumber]);
                }

                // The ObservableCollection raises change notifications as points are appended.
                main.autocalibrationImprovementLines[processNumber].ItemsSource = main.autocalibrationImprovementSeries[processNumber];
                main.autocalibrationImprovementLines[processNumber].XBindingPath = "iteration";
                main.autocalibrationImprovementLines[processNumber].YBindingPath = "value";
                // Process 4 is labelled "P4".
                main.autocalibrationImprovementLines[processNumber].Label = $"P{processNumber}";
            });
        }
    }
}
