using System.Windows;
using System.Windows.Controls;
using SWATPlusToolbox.views.controls;
using Syncfusion.UI.Xaml.ProgressBar;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for automaticDottyPlots.xaml
    /// </summary>
    public partial class automaticDottyPlots : UserControl
    {


        /// <summary>
        /// Hosts the automatic-calibration dotty plots in a vertical stack; the plots themselves
        /// are built elsewhere and rebuilt on every resize.
        /// </summary>
        public automaticDottyPlots()
        {
            InitializeComponent();
        }

        private void updateAutoDottyPlots(object sender, SizeChangedEventArgs e)
        {
            // Runs on the UI thread because it reads the main window's tab selection and project
            // state.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow app = (MainWindow)Application.Current.MainWindow;

                // Update the automatic dotty plots when the user is on that page and the projectFile is valid
                if (app.uiCalibration.uiCalibrationAutomatic.uiAutomaticCalibrationDetailsTabPages.SelectedIndex == 3 && app.current_project.project_name != null)
                {
                    // Fires on each size change, so a rebuild only happens for tab index 3 with an
                    // open project.
                    modules.toolboxFunctions.updateAutoCalDottyPlots();
                }
            });
        }
    }
}
