/*
 * Switches the calibration page between its manual and automatic tabs, refreshing the chosen tab's
 * bindings first when a project is open.
 */
using SWATPlusToolbox.modules;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace SWATPlusToolbox.views.pages {
    public partial class calibration : UserControl {
        public calibration() {
            InitializeComponent();
        }

        void navigateCalibrationManual(object sender, RoutedEventArgs e) {
            // The main window is fetched through the dispatcher. A null project_name means no
            // project is loaded, so binding is skipped, but the tab still switches.
            if (Application.Current.Dispatcher.Invoke(() =>{ return (MainWindow)Application.Current.MainWindow; }).current_project.project_name != null)
                bindToGUI.bindCalibrationManualPage();

            // Index 0 is the manual tab and index 1 the automatic tab.
            uiCalibrationTabControl.SelectedIndex = 0;
        }

        void navigateCalibrationAutomatic(object sender, RoutedEventArgs e) {
            if (Application.Current.Dispatcher.Invoke(() =>{ return (MainWindow)Application.Current.MainWindow; }).current_project.project_name != null)
                bindToGUI.bindCalibrationAutomaticPage();

            uiCalibrationTabControl.SelectedIndex = 1;
        }
    }
}
