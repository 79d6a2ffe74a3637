/*
 * Runs the time-series extraction form. Choosing a variable fills the spatial-level list from the
 * main window's extractable observations, and choosing a level updates the object-number hint.
 * Every selection or text change calls toolboxFunctions.check_button_extcactable to refresh
 * whether extraction can run. The extract handler reads the variable, level, object text and time
 * step, then passes them with the current project to
 * toolboxFunctions.extract_time_series_and_save.
 */
using System.Windows;
using System.Windows.Controls;
using SWATPlusToolbox.modules;

namespace SWATPlusToolbox.views.controls.export
{
    /// <summary>
    /// Interaction logic for exportTimeseries.xaml
    /// </summary>
    public partial class exportTimeseries : UserControl
    {
        public exportTimeseries()
        {
            InitializeComponent();
        }

        private void set_extraction_variable(object sender, SelectionChangedEventArgs e)
        {
            MainWindow windowReference = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            // Levels are cleared first so that a newly chosen variable never offers the previous
            // variable's levels; clearing also drops any chosen level, which is why the hint goes
            // back to its generic text.
            extract_spatial_level.Items.Clear();
            MaterialDesignThemes.Wpf.HintAssist.SetHint(extract_object, "Object Number");
            // The selected variable is the key into extractable, and the keys of its levels
            // dictionary become the spatial-level choices.
            foreach (string observationLevel in windowReference.uiObservations.extractable[extract_variable.SelectedValue.ToString()].levels.Keys)
            {
                extract_spatial_level.Items.Add(observationLevel);
            }
            toolboxFunctions.check_button_extcactable();
        }

        private void set_extraction_spatial_level(object sender, SelectionChangedEventArgs e)
        {
            if (extract_spatial_level.SelectedValue != null)
            {
                // The hint names the chosen level; for example, level "hru" gives "hru Number".
                MaterialDesignThemes.Wpf.HintAssist.SetHint(extract_object, extract_spatial_level.SelectedValue.ToString() + " Number");
            }
            else
            {
                // With no level selected, the hint falls back to the generic text used when a
                // variable is first chosen.
                MaterialDesignThemes.Wpf.HintAssist.SetHint(extract_object, "Object Number");
            }
            toolboxFunctions.check_button_extcactable();
        }

        private void set_extraction_timestep(object sender, SelectionChangedEventArgs e)
        {
            toolboxFunctions.check_button_extcactable();
        }

        private void set_object_number(object sender, TextChangedEventArgs e)
        {
            toolboxFunctions.check_button_extcactable();
        }

        /// <summary>
        /// Performs the actual extraction
        /// </summary>
        private void extract_variable_action(object sender, RoutedEventArgs e)
        {
            MainWindow windowReference = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            // The time-step list holds ComboBoxItem entries, and the text of the selected item's
            // Content is what gets passed on as the time step.
            string time_step = ((ComboBoxItem)extract_timestep.SelectedItem).Content.ToString();
            toolboxFunctions.extract_time_series_and_save(extract_variable.SelectedValue.ToString(),
                extract_spatial_level.SelectedValue.ToString(), extract_object.Text, time_step, windowReference.current_project);

        }
    }
}
