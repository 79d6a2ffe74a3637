using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.algorithms;
using SWATPlusToolbox.modules.dataStructures;
using Syncfusion.UI.Xaml.ProgressBar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// The sensitivity analysis page: method, samples, seed, processes, and what is analysed (an
    /// observation with the objective function, or a variable at a spatial level, object and
    /// time step); the Analyse and resume buttons; the parameters with their sensitivity; one
    /// progress bar per process and the dotty plot of the selected parameter. Each selection is
    /// written to the current scenario's sensivity_settings and saved at once; the run itself is
    /// sensitivityRun.
    /// </summary>
    public partial class sensitivityAnalysis : UserControl
    {
        /// <summary>The 192 per-process bars, process 1 first.</summary>
        public List<SfLinearProgressBar> ProgressBars { get; }

        /// <summary>The values and output of each run the dotty plot can show.</summary>
        private readonly List<(double[] values, double output)> dottyRuns = new List<(double[] values, double output)>();

        public sensitivityAnalysis()
        {
            InitializeComponent();
            ProgressBars = Enumerable.Range(1, 192).Select(i => (SfLinearProgressBar)FindName($"ui_sensitivity_progress_{i:00}")).ToList();
        }

        /// <summary>
        /// The main window when a project is open, otherwise null; handlers fired while the page
        /// is built or filled without a project do nothing.
        /// </summary>
        private static MainWindow openProjectWindow()
        {
            MainWindow main = Application.Current?.MainWindow as MainWindow;
            if (main?.current_project?.project_name == null || main.current_project.scenario == null) return null;
            if (!main.current_project.scenario.ContainsKey(main.current_project.current_scenario ?? "")) return null;
            return main.current_project.scenario[main.current_project.current_scenario].sensivity_settings == null ? null : main;
        }

        private static sensitivity_analysis_settings sens(MainWindow main)
        {
            return main.current_project.scenario[main.current_project.current_scenario].sensivity_settings;
        }

        /// <summary>
        /// Saves the project and, as the settings decide whether a stopped run can resume,
        /// updates the resume button.
        /// </summary>
        private void save(MainWindow main)
        {
            toolboxFunctions.update_project(main.current_project);
            updateSensitivityResumeVisibility();
        }

        private void runOrStopSensitivity(object sender, RoutedEventArgs e)
        {
            if (openProjectWindow() == null) return;
            sensitivityRun.runOrStop();
        }

        private void resumeSensitivity(object sender, RoutedEventArgs e)
        {
            if (openProjectWindow() == null) return;
            sensitivityRun.start(true);
        }

        /// <summary>
        /// The method is stored as the item text, which get_sensitivity_analysis_method_code reads.
        /// </summary>
        private void changeSensitivityMethod(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_sensitivity_analysis_method.SelectedItem is not ComboBoxItem item) return;

            sens(main).sensitivity_method = item.Content.ToString();
            save(main);
        }

        /// <summary>
        /// A whole number above 0; other text puts the stored count back.
        /// </summary>
        private void changeNumberOfSamples(object sender, TextChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            if (int.TryParse(ui_sensitivity_samples_box.Text, out int value) && value > 0)
            {
                sens(main).number_of_samples = value;
                MaterialDesignThemes.Wpf.HintAssist.SetHelperText(ui_sensitivity_seed_box, $"{value} Samples");
                save(main);
            }
            else
            {
                ui_sensitivity_samples_box.Text = sens(main).number_of_samples.ToString();
            }
        }

        private void changeSeed(object sender, TextChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            if (int.TryParse(ui_sensitivity_seed_box.Text, out int value))
            {
                sens(main).seed = value;
                save(main);
            }
            else
            {
                ui_sensitivity_seed_box.Text = sens(main).seed.ToString();
            }
        }

        /// <summary>
        /// The process count is the item index plus one; the bars of the processes in use turn
        /// blue, the others grey, as bindSensitivityAnalysisPage paints them.
        /// </summary>
        private void changeNumberOfProcesses(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_number_of_processes_combobox.SelectedIndex < 0) return;

            sens(main).number_of_processes = ui_number_of_processes_combobox.SelectedIndex + 1;
            var grey = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d3d3d3"));
            var blue = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#d4e5f9"));
            for (int i = 0; i < ProgressBars.Count; i++)
            {
                ProgressBars[i].TrackColor = i < sens(main).number_of_processes ? blue : grey;
            }
            save(main);
        }

        private void useObservations(object sender, RoutedEventArgs e)
        {
            setUseObservations(true);
        }

        private void useVariable(object sender, RoutedEventArgs e)
        {
            setUseObservations(false);
        }

        /// <summary>
        /// With observations only the observation picker shows; without, the variable, level,
        /// object and time step pickers (hidden, not collapsed, as bindSensitivityAnalysisPage
        /// does).
        /// </summary>
        private void setUseObservations(bool use)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            sens(main).use_observations = use;
            ui_sensitivity_observation_selection.Visibility = use ? Visibility.Visible : Visibility.Hidden;
            Visibility variable = use ? Visibility.Hidden : Visibility.Visible;
            ui_sensitivity_select_obs_variable.Visibility = variable;
            sensitivity_extract_spatial_level.Visibility = variable;
            ui_sensitivity_select_obs_object.Visibility = variable;
            sensitivity_extract_timestep.Visibility = variable;
            save(main);
        }

        private void changeObservation(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_sensitivity_observation_selection.SelectedItem is not observation obs) return;

            sens(main).observation_selection = obs.chart_name;
            save(main);
        }

        /// <summary>
        /// Lists the chosen variable's spatial levels and keeps the stored level when the
        /// variable offers it.
        /// </summary>
        private void changeVariable(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || ui_sensitivity_select_obs_variable.SelectedValue == null) return;

            string variable = ui_sensitivity_select_obs_variable.SelectedValue.ToString();
            sens(main).sensitivity_variable = variable;
            sensitivity_extract_spatial_level.Items.Clear();
            foreach (string level in main.uiObservations.extractable[variable].levels.Keys)
            {
                sensitivity_extract_spatial_level.Items.Add(level);
            }
            sensitivity_extract_spatial_level.SelectedItem = sens(main).sensitivity_level;
            save(main);
        }

        private void changeSpatialLevel(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || sensitivity_extract_spatial_level.SelectedItem == null) return;

            sens(main).sensitivity_level = sensitivity_extract_spatial_level.SelectedItem.ToString();
            save(main);
        }

        private void changeObjectNumber(object sender, TextChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            if (int.TryParse(ui_sensitivity_select_obs_object.Text, out int value))
            {
                sens(main).object_number = value;
                save(main);
            }
            else
            {
                ui_sensitivity_select_obs_object.Text = sens(main).object_number.ToString();
            }
        }

        private void changeTimestep(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || sensitivity_extract_timestep.SelectedItem is not ComboBoxItem item) return;

            sens(main).sensitivity_timestep = item.Content.ToString();
            save(main);
        }

        /// <summary>
        /// Stored in lower case ("nse", "kge", "pbias", "mse", "rmse"), as the report reads it.
        /// </summary>
        private void changeObjectiveFunction(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null || uiSensitivityObjectiveFunctionSelection.SelectedItem is not ComboBoxItem item) return;

            sens(main).objective_function = item.Content.ToString().ToLower();
            save(main);
            if (ui_plot_area_width.Width.Value > 0)
            {
                showDottyPlot(!main.is_sensitivity_run);
            }
        }

        private void showSelectedParameter(object sender, SelectionChangedEventArgs e)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;
            showDottyPlot(!main.is_sensitivity_run);
            showPlotArea();
        }

        /// <summary>
        /// Opens the plot area that initSensitivityPage hides.
        /// </summary>
        public void showPlotArea()
        {
            ui_plot_area_width.Width = new GridLength(1, GridUnitType.Star);
        }

        private void exportDottyPlot(object sender, RoutedEventArgs e)
        {
            string name = (ui_sensitivity_parameters.SelectedItem as parameter)?.name;
            toolboxFunctions.saveFigure("parameter_density", name == null ? null : name + "-dotty");
        }

        private void hidePlotArea(object sender, RoutedEventArgs e)
        {
            ui_plot_area_width.Width = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// Shows the resume button (and its separator) when no analysis runs and a stopped one of
        /// the current settings is stored.
        /// </summary>
        public void updateSensitivityResumeVisibility()
        {
            MainWindow main = openProjectWindow();
            bool resumable = main != null && !main.is_sensitivity_run
                && sensitivityRun.hasResumableRun(main.current_project, main.current_project.current_scenario);
            ui_sensitivity_resume_swat_plus_sensitivity.Visibility = resumable ? Visibility.Visible : Visibility.Collapsed;
            ui_sensitivity_resume_separator.Visibility = resumable ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The runs of the processes' performance reports under txtinoutDir, each as its scores
        /// keyed by the observation's chart name, with the parameter values in parInfo.
        /// </summary>
        public ObservableCollection<Dictionary<string, performanceMetrics>> MergePerformanceReports(string txtinoutDir, ObservableCollection<int> sensitivitySuccessProcesses)
        {
            return new ObservableCollection<Dictionary<string, performanceMetrics>>(
                sensitivityRun.readReports(txtinoutDir, sensitivitySuccessProcesses).Select(r => r.performance));
        }

        /// <summary>
        /// The running state: while the model runs go the button reads "Stop SWAT+" (the text
        /// other code checks), the busy bar spins and the process bars start from 0; otherwise
        /// it reads "Analyse".
        /// </summary>
        public void showRunning(bool running)
        {
            ui_sensitivity_run_swat_sensitivity_button_text.Text = running ? "Stop" : sensitivityRun.analyseText;
            ui_sensitivity_run_swat_sensitivity_button_text.Visibility = running ? Visibility.Collapsed : Visibility.Visible;
            ui_sensitivity_run_swat_button_text.Text = running ? sensitivityRun.runningText : "";
            ui_sensitivity_run_swat_button_text.Visibility = running ? Visibility.Visible : Visibility.Collapsed;
            ui_sensitivity_is_running.IsIndeterminate = running;
            ui_sensitivity_is_running.Visibility = running ? Visibility.Visible : Visibility.Collapsed;
            if (running)
            {
                ui_sensitivity_resume_swat_plus_sensitivity.Visibility = Visibility.Collapsed;
                ui_sensitivity_resume_separator.Visibility = Visibility.Collapsed;
                foreach (SfLinearProgressBar bar in ProgressBars)
                {
                    bar.Progress = 0;
                }
            }
        }

        /// <summary>
        /// Fills the dotty plot with the selected parameter (the first when none is selected):
        /// each run's value of it against the run's output. readReports reloads the runs from the
        /// reports, which is only safe while no worker writes them; with observations their
        /// output is then the chosen objective function of their stored scores.
        /// </summary>
        public void showDottyPlot(bool readReports = true)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            if (readReports)
            {
                string txtinoutDir = sensitivityRun.scenarioTxtInOut(main.current_project, main.current_project.current_scenario);
                dottyRuns.Clear();
                foreach (sensitivityRun.sensitivityRecord record in sensitivityRun.readReports(txtinoutDir, sensitivityRun.reportedProcesses(txtinoutDir)))
                {
                    performanceMetrics scores = record.performance.Values.First();
                    double output = sens(main).use_observations ? autoCalibration.objectiveValue(scores, sens(main).objective_function) : record.output;
                    dottyRuns.Add((scores.parInfo.Select(p => p.value).ToArray(), output));
                }
            }

            int index = Math.Max(0, ui_sensitivity_parameters.SelectedIndex);
            ObservableCollection<parameter> parameters = main.current_project.scenario[main.current_project.current_scenario].current_parameters;
            main.sensitivity_scatter_plot_points.Clear();
            foreach (var run in dottyRuns.Where(r => index < r.values.Length && !double.IsNaN(r.output)))
            {
                main.sensitivity_scatter_plot_points.Add(new sensitivity_plot_point { value = run.values[index], evaluation = run.output });
            }
            ui_sensitivity_sf_chart.Series[0].ItemsSource = main.sensitivity_scatter_plot_points;
            ui_sensitivity_sf_chart.Header = index < parameters.Count ? parameters[index].name : null;
            ui_sensitivity_sf_chart.SecondaryAxis.Header = sens(main).use_observations ? (sens(main).objective_function ?? "nse").ToUpper() : "Mean of the series";
        }

        /// <summary>
        /// Adds a finished run to the dotty plot (its point shows when its output is a number).
        /// </summary>
        public void addDottyPoint(double[] values, double output)
        {
            MainWindow main = openProjectWindow();
            if (main == null) return;

            dottyRuns.Add((values, output));
            int index = Math.Max(0, ui_sensitivity_parameters.SelectedIndex);
            if (index < values.Length && !double.IsNaN(output))
            {
                main.sensitivity_scatter_plot_points.Add(new sensitivity_plot_point { value = values[index], evaluation = output });
            }
        }
    }
}
