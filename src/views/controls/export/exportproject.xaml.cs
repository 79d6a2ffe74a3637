/*
 * Exports the open project as a single .sptp archive once the user confirms that simulation output
 * text files will not be included. The click handler runs on the UI dispatcher and follows a fixed
 * sequence: a confirmation dialog, a check on the main window for an open project, a folder
 * picker, creation of the archive, and then a success message. If the user declines, no project is
 * open or the picker is cancelled, the handler returns before anything is written.
 */
using System;
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;
using SWATPlusToolbox.modules;

namespace SWATPlusToolbox.views.controls.export
{
    /// <summary>
    /// Interaction logic for exportProject.xaml
    /// </summary>
    public partial class exportProject : UserControl
    {
        public exportProject()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exports the project to a .sptp file extension
        /// </summary>
        private void exportPortableProject(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // A question dialog with Yes and No buttons that blocks until the user answers.
                infoDialog informationDialog = new() { Height = 240, Width = 440 };
                ObservableCollection<string> buttonTexts = new() { "Yes", "No" };
                informationDialog.showMessage("Selective Exporting!", "Confirm Export", "Exporting project to .sptp file extension\n" +
                    "will not include simulation output '.txt' files\n" +
                    "You will need to run the model when it is opened later\n\n" +
                    "Continue?", buttonTexts, "question", true);
                informationDialog.ShowDialog();

                // Only the No flag is tested, so any other outcome of the dialog carries on with
                // the export.
                if (informationDialog.No == true)
                {
                    return; //No or noButton clicked
                }

                MainWindow windowReference = (MainWindow)Application.Current.MainWindow;
                // A null project name counts as no open project; the export needs that name to
                // build the archive's file name.
                if (windowReference.current_project.project_name == null)
                {
                    infoDialog information = new() { Height = 200, Width = 380 };
                    ObservableCollection<string> textButtons = new() { "Ok" };
                    information.showMessage("No project open", "Information", "No project is currently open", textButtons, "information", true);
                    information.ShowDialog();
                    return;
                }
                string exportFolder = toolboxFunctions.pickFolder("Select a folder to export the project to", "OK");
                if (string.IsNullOrEmpty(exportFolder))
                {
                    return; //folder picker cancelled
                }
                // The archive is named after the project: folder C:\out and project "basin" give
                // C:\out/basin.sptp. The project's base path is the source, with null replaced by
                // an empty string, and "txt" is passed along to match the dialog's note about
                // output files.
                toolboxFunctions.CreateZip(exportFolder + "/" + windowReference.current_project.project_name + ".sptp",
                    windowReference.current_project.base_path ?? "", "txt");
                // Success is reported whenever CreateZip returns.
                infoDialog information2 = new() { Height = 200, Width = 380 };
                ObservableCollection<string> textButtons2 = new() { "Ok" };
                information2.showMessage("Export successful", "Success", "Project exported successfully", textButtons2, "success", true);
                information2.ShowDialog();
            }));
        }

    }
}
