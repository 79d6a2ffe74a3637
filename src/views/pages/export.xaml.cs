/*
 * Code-behind for an export page whose navigation handlers switch the tab control
 * uiExportTabContainer between five tabs by index, from 0 for reports to 4 for project; only the
 * parameters handler does extra work first.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Data.Sqlite;



namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for export.xaml
    /// </summary>
    public partial class export : UserControl
    {
        public export()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler hard-codes a tab position, so these indices must follow the order of the
        /// tabs in the tab control.
        /// </summary>
        private void navigateReports(object sender, RoutedEventArgs e)
        {
            uiExportTabContainer.SelectedIndex = 0;
        }

        private void navigateTimeseries(object sender, RoutedEventArgs e)
        {
            uiExportTabContainer.SelectedIndex = 1;
        }

        private void navigateRasterMaps(object sender, RoutedEventArgs e)
        {
            uiExportTabContainer.SelectedIndex = 2;
        }

        private void navigateParameters(object sender, RoutedEventArgs e)
        {
            // the parameters grid is bound to the open project's current parameters here
            if (((MainWindow)Application.Current.MainWindow).current_project.project_name != null)
                SWATPlusToolbox.modules.bindToGUI.bindExportParameters();
            // The switch happens even when no project name is set and the binding step was
            // skipped.
            uiExportTabContainer.SelectedIndex = 3;
        }
        private void navigateProject(object sender, RoutedEventArgs e)
        {
            uiExportTabContainer.SelectedIndex = 4;
        }
    }
}
