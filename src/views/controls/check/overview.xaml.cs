using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using UserControl = System.Windows.Controls.UserControl;
using static SWATPlusToolbox.modules.settings;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Syncfusion.UI.Xaml.Charts;
using Label = System.Windows.Controls.Label;
using static SWATPlusToolbox.modules.toolboxFunctions;

namespace SWATPlusToolbox.views.controls.check
{
    /// <summary>
    /// The model check Overview: the model summary, a chart of one variable per land use from the
    /// check results and the HRU area per land use or soil. drawOverview fills it where the check
    /// pages are drawn (toolboxFunctions.loadModelCheckResults).
    /// </summary>
    public partial class overview : UserControl
    {
        public overview()
        {
            // Builds the named elements declared in overview.xaml; the handlers below are wired to
            // them there.
            InitializeComponent();
            foreach ((string name, Func<landuseData, double> value) variable in toolboxFunctions.overviewChartVariables)
            {
                hru_group_summary_graph_variable.Items.Add(variable.name);
            }
            hru_group_summary_graph_variable.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the model summary and both charts from the current project and scenario: the
        /// counts of object.cnt (getModelCountData), the weather method (getWeatherMethod), the
        /// scenario's run options and executable version, the scenario's check results and the
        /// window's HRU lookup. With no project open everything is emptied.
        /// </summary>
        public void drawOverview()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;
                string txtInOutPath = toolboxFunctions.currentTxtInOutPath(main);
                TextBlock[] summary = { model_summary_model_version, model_summary_simulation_length, model_summary_warmup, model_weather_type,
                    model_summary_watershed_area, model_summary_number_of_hrus, model_summary_number_of_lsus, model_summary_subbasins };

                if (txtInOutPath == null)
                {
                    foreach (TextBlock line in summary) line.Text = "";
                    summary_number_of_hrus.Text = "";
                }
                else
                {
                    project prj = main.current_project;
                    // both readers report a missing file in a dialog, so they are asked only when
                    // their file is there; without weather-sta.cli the model generates the weather
                    model_overview_data counts = File.Exists(Path.Combine(txtInOutPath, "object.cnt")) ? toolboxFunctions.getModelCountData(prj) : null;
                    string weather = File.Exists(Path.Combine(txtInOutPath, "weather-sta.cli")) ? toolboxFunctions.getWeatherMethod(prj) : "Simulated";

                    string[] lines = toolboxFunctions.modelSummaryLines(counts, weather, prj.scenario[prj.current_scenario].run_options, prj.exe_version);
                    for (int i = 0; i < summary.Length; i++) summary[i].Text = lines[i];
                    summary_number_of_hrus.Text = $"Number of HRUs: {main.hruDataLookup.Count}";
                }

                // both charts empty themselves without a project or results
                drawSummaryChart();
                drawComposition();
            });
        }

        /// <summary>
        /// The summary chart: the variable picked in hru_group_summary_graph_variable per land use
        /// of the current scenario's check results (empty without results).
        /// </summary>
        private void drawSummaryChart()
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            Dictionary<string, landuseData> results = toolboxFunctions.currentModelCheckResults(main);
            ui_columns_series.ItemsSource = results == null ? null :
                new ObservableCollection<overviewPoint>(toolboxFunctions.landuseSummaryPoints(results, hru_group_summary_graph_variable.SelectedItem as string));
        }

        /// <summary>
        /// The HRU composition chart: HRU area per land use, or per soil while the switch is on.
        /// </summary>
        private void drawComposition()
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            string txtInOutPath = toolboxFunctions.currentTxtInOutPath(main);
            hru_composition_sumary_chart.ItemsSource = txtInOutPath == null ? null :
                new ObservableCollection<overviewPoint>(toolboxFunctions.hruCompositionPoints(txtInOutPath, main.hruDataLookup,
                    ui_model_check_overview_hru_plot_switch.IsChecked == true));
        }

        /// <summary>
        /// Redraws the summary chart for the variable picked when the drop-down closes.
        /// </summary>
        private void aggregated_chart(object sender, EventArgs e)
        {
            drawSummaryChart();
        }

        /// <summary>
        /// The plot switch on: HRU composition by soil.
        /// </summary>
        private void show_soil_summary(object sender, RoutedEventArgs e)
        {
            drawComposition();
        }

        /// <summary>
        /// The plot switch off: HRU composition by land use.
        /// </summary>
        private void show_landuse_summary(object sender, RoutedEventArgs e)
        {
            drawComposition();
        }
    }
}
