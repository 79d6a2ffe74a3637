/*
 * Runs the observations page: a form that registers an observed-data CSV against a model object, a
 * details panel with a quick chart for the chosen observation, and an optional watershed map with
 * channel markers. Each form handler calls check_button_can_add and update_obs_info, so the Add
 * button and the preview panel follow the form. add_observation checks the CSV, appends it to the
 * main window's list, saves the project and shows the new entry. Selecting a row goes through
 * display_observation_info, which draws a single bar for "average" timesteps or loads the series
 * through bind_quick_obs_chart_data according to chartViewMode. The map view converts QSWAT+
 * shapefiles to EPSG:4326 with ogr2ogr when needed, and show_selected_channel_observations
 * rebuilds the channel markers from channel_outlets.dbf.
 */
using Microsoft.Win32;
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.UI.Xaml.Maps;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DbfDataReader;
using MaterialDesignThemes.Wpf;
using SWATPlusToolbox.modules;
using static SWATPlusToolbox.modules.settings;
using SWATPlusToolbox.modules.dataStructures;
using static SWATPlusToolbox.modules.toolboxFunctions;
using static SWATPlusToolbox.modules.bindToGUI;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for observations.xaml
    /// </summary>
    public partial class observations : UserControl
    {
        public string last_extraction_friendly_name_var;
        /// <summary>
        /// Keyed by the text of the selected variable; set_obs_add_variable fills the spatial-level
        /// combo from the keys of the matching entry's levels, so each variable the combo offers
        /// must have an entry here.
        /// </summary>
        public Dictionary<string, extraction_selector> extractable = new Dictionary<string, extraction_selector>();

        /// <summary>
        /// Replaced, not refilled, each time obs_ts_ViewModel runs. The chart series is pointed at
        /// the new instance by bind_quick_obs_chart_data, so code holding the old reference will
        /// not see newer data.
        /// </summary>
        public ObservableCollection<observation_occurence> obs_ts_data { get; set; }
        /// <summary>
        /// Flow-duration points for the same observation. They are produced in the same call as
        /// obs_ts_data and bound only when chartViewMode is "fdcOrLdc".
        /// </summary>
        public ObservableCollection<observation_fdc_point> obs_fd_data { get; set; }
        /// <summary>
        /// Channel markers for the map, rebuilt in place by show_selected_channel_observations. The
        /// same instance is handed to the parameters page as obsModels.
        /// </summary>
        public ObservableCollection<obs_river_model> Obs_Models { get; set; } = new ObservableCollection<obs_river_model>();

        /// <summary>
        /// Either "graph" (value against date) or "fdcOrLdc" (value against exceedance
        /// probability). It persists between selections, so a newly selected observation opens in
        /// the last mode chosen.
        /// </summary>
        public String chartViewMode = "graph";

        /// <summary>
        /// Refilled by obs_map_view_activate from the project's observations: those of type
        /// "Channel" go here and "Landscape Unit" ones go to map_lsu_observations. Any other type
        /// lands in neither.
        /// </summary>
        public ObservableCollection<observation> map_river_observations = new ObservableCollection<observation>();
        public ObservableCollection<observation> map_lsu_observations = new ObservableCollection<observation>();
        public ObservableCollection<ShapeSelectionModel> Item_shapefile_list { get; set; } = new ObservableCollection<ShapeSelectionModel>();
        /// <summary>
        /// Source for the one-bar "average" chart. display_observation_info assigns a new instance
        /// on each average selection and then rebinds uiBarGraphs to it.
        /// </summary>
        private ObservableCollection<xyPoint> averagesPlots = new ObservableCollection<xyPoint>();

        public observations()
        {
            InitializeComponent();
            // Makes the page its own binding source, so XAML bindings resolve against properties
            // such as Obs_Models and Item_shapefile_list.
            DataContext = this;
        }

        /// <summary>
        /// Enables the Add button only when every form field is usable. The button is disabled
        /// first, so any early return leaves it disabled.
        /// </summary>
        public void check_button_can_add()
        {
            ui_observations_add_observation_button.IsEnabled = false;
            if (ui_observations_add_obs_variable.SelectedValue is null) { return; }
            if (ui_observations_add_obs_spatial_level.SelectedValue is null) { return; }
            // The placeholder text doubles as the "no file chosen" marker. pick_observation_file,
            // clear_observation_file and add_observation all write or compare this exact string.
            if (ui_observations_file_selection_path.Text == "Click to select an observation file") { return; }
            if (ui_observations_add_obs_timestep.SelectedValue is null) { return; }
            if (string.IsNullOrEmpty(ui_observations_add_obs_object.Text)) { return; }
            // Digits only: "12" passes, while "12a", "-3" and " 12" fail. add_observation later
            // parses this text with Int32.Parse.
            if (!Regex.IsMatch(ui_observations_add_obs_object.Text, "^\\d+$")) { return; }
            ui_observations_add_observation_button.IsEnabled = true;
            // Clearing the table selection means the details panel is not tied to an existing row
            // while a new observation is ready to add.
            ui_selected_observations.SelectedItem = null;
        }


        /// <summary>
        /// Loads one observation's series and statistics through get_observations_ts_data for the
        /// current project. It stores the time-series and flow-duration collections in the page
        /// fields and returns the summary values.
        /// </summary>
        public ( double minimum_, double mean_, double maximum_, DateTime starts_, DateTime ends_ ) obs_ts_ViewModel(observation obsrv_instance)
        {
            // These defaults are returned only if the dispatched block does not assign them. An
            // exception from the loader propagates through Invoke to the caller, where
            // display_observation_info turns it into a dialog.
            double minimum_ = double.NaN;
            double mean_ = double.NaN;
            double maximum_ = double.NaN;
            DateTime starts_ = DateTime.Today;
            DateTime ends_ = DateTime.Today;

            // Invoke runs the block synchronously on the UI thread, so the locals below are
            // assigned before the return statement reads them.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                var (
                     obs_ts_data2,
                     minimum_3,
                     mean_2,
                     maximum_2,
                     starts_2,
                     ends_2,
                     obs_fd_data2
                     ) = get_observations_ts_data(obsrv_instance, mainWindow.current_project);
                obs_ts_data = obs_ts_data2;
                minimum_ = minimum_3;
                mean_ = mean_2;
                maximum_ = maximum_2;
                starts_ = starts_2;
                ends_ = ends_2;
                obs_fd_data = obs_fd_data2;
            });
            return (minimum_, mean_, maximum_, starts_, ends_);
        }

        /// <summary>
        /// Loads the observation, then binds the axis and series to the fresh collections.
        /// </summary>
        public ( double minimum_, double mean_, double maximum_, DateTime starts_, DateTime ends_ ) bind_quick_obs_chart_data(observation obs_instance)
        {
            (
                 double minimum_,
                 double mean_,
                 double maximum_,
                 DateTime starts_,
                 DateTime ends_
                     ) = obs_ts_ViewModel(obs_instance);

            // The primary axis type is swapped with the mode: a DateTimeAxis for dated values, a
            // NumericalAxis for exceedance probability. The X binding path has to match the item
            // type of the collection bound alongside it.
            if (chartViewMode == "graph")
            {
                DateTimeAxis primaryAxis = new DateTimeAxis();
                obs_quick_plot.PrimaryAxis = primaryAxis;
                obs_quick_plot_series.ItemsSource = obs_ts_data;
                obs_quick_plot_series.XBindingPath = "date";
                obs_quick_plot_series.YBindingPath = "value";
                // The format string applies only to the date axis; it is cleared to "" in the
                // other branch so dates are not forced onto numeric labels.
                obs_quick_plot_primary_label.LabelFormat = "dd/MM/yyyy";
                obs_quick_plot_primary_label.Header = "Date";
            }
            else if (chartViewMode == "fdcOrLdc")
            {
                obs_quick_plot.PrimaryAxis = new NumericalAxis();
                obs_quick_plot_series.ItemsSource = obs_fd_data;
                obs_quick_plot_series.XBindingPath = "q_point";
                obs_quick_plot_series.YBindingPath = "value";
                obs_quick_plot_primary_label.LabelFormat = "";
                obs_quick_plot_primary_label.Header = "Exceedance Probability";
            }
            // Set on every call so the chart's own bindings also resolve against this page,
            // whichever series was bound.
            obs_quick_plot.DataContext = this;
            obs_quick_plot_value_cat.Header = obs_instance.observed_variable;

            return (minimum_, mean_, maximum_, starts_, ends_);
        }

        /// <summary>
        /// Fills the details panel for an existing observation. "average" timesteps get a
        /// single-bar chart read directly from the CSV; every other timestep goes through
        /// bind_quick_obs_chart_data and shows statistics and a period.
        /// </summary>
        public void display_observation_info(observation? obs_object, string indicator_string)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;

                // The null check sits inside the dispatched block, so a null observation leaves
                // the panel exactly as it was.
                if (obs_object == null) { return; }

                observation_info_source_indicator.Text = indicator_string;
                observation_details_pannel_object.Text = obs_object.object_type;
                observation_details_pannel_number.Text = $"{obs_object.number}";
                observation_details_pannel_file.Text = obs_object.@file;
                observation_details_pannel_variable.Text = obs_object.observed_variable;
                observation_details_pannel_timestep.Text = obs_object.timestep;
                ui_observation_dtails_grid.Visibility = Visibility.Visible;
                obs_quick_plot.Visibility = Visibility.Visible;
                obs_type_navigation.Visibility = Visibility.Visible;
                ui_number_of_observations.Visibility = Visibility.Collapsed;

                // The comparison ignores case, so "Average" and "AVERAGE" also take the bar-chart
                // path, which uses the second tab of uiObsChartsTabControl.
                if (obs_object.timestep.ToLower() == "average")
                {
                    uiBarGraphsMain.Header = obs_object.chart_name;
                    uiBarsXAxis.Header = obs_object.observed_variable;
                    uiObsChartsTabControl.SelectedIndex = 1;




                    averagesPlots = new ObservableCollection<xyPoint>();
                    averagesPlots.Clear();
                    observation_details_pannel_period.Text = "";
                    // The stored file path is relative to the project base path, for example
                    // ".\spt.data\observations\x.csv", so it is combined with base_path and
                    // normalised before reading.
                    string[] observation_file_data = readFrom(Path.GetFullPath(Path.Combine(mainWindow.current_project.base_path, obs_object.file)));
                    try
                    {
                        double uiXAxisMaxSettingObserved = 100.0;
                        if (observation_file_data.Length > 1)
                        {
                            // The observed average is the last comma field of the first data row;
                            // the header is skipped. Other rows are ignored here.
                            double readObservedAverage = double.Parse(observation_file_data[1].Split(",").Last());
                            // The 15% headroom keeps the bar inside the axis. A value of 40 gives
                            // 46, rounded to 46; a value of 12.3 gives 14.145, rounded to 14.
                            uiXAxisMaxSettingObserved = readObservedAverage * 1.15;
                            averagesPlots.Add(new xyPoint
                            {
                                category = "Observed",
                                x = readObservedAverage
                            });
                        }
                        else
                        {
                            // With no data rows, one NaN bar labelled with the variable is shown
                            // and the axis maximum stays at 100.
                            averagesPlots.Add(new xyPoint
                            {
                                category = obs_object.observed_variable ?? "",
                                x = double.NaN
                            });
                        }
                        uiBarGraphs.XBindingPath = "category";
                        uiBarGraphs.YBindingPath = "x";
                        uiBarGraphs.ItemsSource = averagesPlots;
                        // double.Round with 0 digits rounds to a whole number using the default
                        // midpoint rule. An unparseable value throws before this line, and the
                        // empty catch leaves the chart with its previous binding.
                        uiBarsXAxis.Maximum = double.Round(uiXAxisMaxSettingObserved, 0);

                    }
                    catch (Exception ex)
                    {

                    }

                }
                else
                {
                    obs_quick_plot.Header = obs_object.chart_name;
                    obs_quick_plot_value_cat.Header = obs_object.observed_variable;
                    // Tab 0 holds the line chart; the chart header is set here as well as in
                    // bind_quick_obs_chart_data.
                    uiObsChartsTabControl.SelectedIndex = 0;
                    try
                    {
                        (
                                 double minimum_,
                                 double mean_,
                                 double maximum_,
                                 DateTime starts_,
                                 DateTime ends_
                                     ) = bind_quick_obs_chart_data(obs_object);

                        // N3 gives three decimals with group separators from the current culture,
                        // so a mean of 1234.5 reads "1,234.500" under an English culture. NaN
                        // values print as the culture's NaN symbol.
                        observation_details_pannel_statistics.Text = $"Minimum: {minimum_.ToString("N3")} Average: {mean_.ToString("N3")} Maximum: {maximum_.ToString("N3")}";
                        // Day and month are not zero-padded: 1 March 2001 prints as "1/3/2001".
                        observation_details_pannel_period.Text = $" ({starts_.Day}/{starts_.Month}/{starts_.Year} - {ends_.Day}/{ends_.Month}/{ends_.Year})";
                        // Gives the plot row its star share again, since update_obs_info collapses
                        // it to zero pixels.
                        selected_obs_plot_row.Height = new GridLength(1, GridUnitType.Star);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while loading or binding the series ends up here, including
                        // one raised inside obs_ts_ViewModel's dispatched block.
                        showInfoDialog("There is something wrong with this observation file. Please check the file and try again. If it is open in Excel, please close Excel", "Error Reading Observation File", "information");
                    }
                }
            });
        }

        /// <summary>
        /// Mirrors the current state of the add form into the details panel as a preview. The
        /// chart, the chart-type buttons and the plot row are hidden because nothing is loaded
        /// until the observation is added.
        /// </summary>
        public void update_obs_info()
        {
            ui_selected_observations.SelectedItem = null;
            observation_info_source_indicator.Text = "Currently adding...";
            if (ui_observations_add_obs_spatial_level.SelectedValue != null)
            {
                observation_details_pannel_object.Text = ui_observations_add_obs_spatial_level.SelectedItem.ToString();
            }
            else
            {
                observation_details_pannel_object.Text = ""; ;
            }

            // A missing or non-numeric number is shown as typed; validation is left to
            // check_button_can_add.
            observation_details_pannel_number.Text = ui_observations_add_obs_object.Text ?? "";

            // The placeholder is shown as an empty file field instead of its literal text.
            if (ui_observations_file_selection_path.Text != "Click to select an observation file")
            {
                observation_details_pannel_file.Text = ui_observations_file_selection_path.Text;
            }
            else
            {
                observation_details_pannel_file.Text = "";
            }

            if (ui_observations_add_obs_variable.SelectedValue != null)
            {
                observation_details_pannel_variable.Text = ui_observations_add_obs_variable.SelectedItem.ToString();
            }
            else
            {
                observation_details_pannel_variable.Text = "";
            }

            if (ui_observations_add_obs_timestep.SelectedValue != null)
            {
                // The timestep combo holds ComboBoxItem entries, so the label is read from
                // Content; the null-forgiving cast assumes every item is a ComboBoxItem.
                observation_details_pannel_timestep.Text = (ui_observations_add_obs_timestep.SelectedItem as ComboBoxItem)!.Content.ToString();
            }
            else
            {
                observation_details_pannel_timestep.Text = "";
            }
            ui_observation_dtails_grid.Visibility = Visibility.Visible;
            obs_quick_plot.Visibility = Visibility.Collapsed;
            obs_type_navigation.Visibility = Visibility.Collapsed;
            ui_number_of_observations.Visibility = Visibility.Collapsed;
            observation_details_pannel_statistics.Text = " - ";
            observation_details_pannel_period.Text = "";
            // Zero pixels collapses the chart row entirely; display_observation_info restores it
            // to one star.
            selected_obs_plot_row.Height = new GridLength(0, GridUnitType.Pixel);
        }

        /// <summary>
        /// Fires when the variable changes. It rebuilds the spatial-level choices from extractable,
        /// which also discards any level chosen before.
        /// </summary>
        private void set_obs_add_variable(object sender, SelectionChangedEventArgs e)
        {
            ui_observations_add_obs_spatial_level.Items.Clear();
            // The dictionary indexer throws KeyNotFoundException if the selected variable's text
            // is not a key of extractable.
            foreach (string key in extractable[ui_observations_add_obs_variable.SelectedItem.ToString()]!.levels.Keys)
            {
                ui_observations_add_obs_spatial_level.Items.Add(key);
            }
            check_button_can_add();
            update_obs_info();
        }

        /// <summary>
        /// Updates the object-number hint to match the chosen level, for example "Channel Number",
        /// and falls back to a generic hint when no level is selected.
        /// </summary>
        private void set_add_obs_spatial_level(object sender, SelectionChangedEventArgs e)
        {
            if (ui_observations_add_obs_spatial_level.SelectedValue != null)
            {
                HintAssist.SetHint(ui_observations_add_obs_object, ui_observations_add_obs_spatial_level.SelectedValue.ToString() + " Number");
            }
            else
            {
                HintAssist.SetHint(ui_observations_add_obs_object, "Object Number");
            }

            check_button_can_add();
            update_obs_info();
        }

        /// <summary>
        /// The timestep and the object number only affect validity and the preview, so their
        /// handlers just re-run both checks.
        /// </summary>
        private void set_add_obs_timestep(object sender, SelectionChangedEventArgs e)
        {
            check_button_can_add();
            update_obs_info();
        }

        private void set_object_number_add_obs(object sender, TextChangedEventArgs e)
        {
            check_button_can_add();
            update_obs_info();
        }

        /// <summary>
        /// Lets the user choose a CSV, copies it into the project's spt.data\observations folder
        /// and stores a path relative to the project base.
        /// </summary>
        private void pick_observation_file(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                string filePath = toolboxFunctions.pickFile("Comma Separated|*.csv", "Select an Observation File", "Select");
                // An empty path is treated as a cancelled dialog, which resets the field to the
                // placeholder and keeps the Add button disabled.
                if (filePath == "")
                {
                    ui_observations_file_selection_path.Text = "Click to select an observation file";
                    return;
                }
                var obsFileDirectory = Path.GetFullPath(mainWindow.current_project.base_path + "\\spt.data\\observations");
                // Makes sure the target folder exists before copying into it.
                toolboxFunctions.create_path(obsFileDirectory);
                // The full paths are compared so a file already in the observations folder is not
                // copied onto itself. Any other file is copied, and an existing file with the same
                // name is overwritten.
                if (Path.GetFullPath(filePath) != Path.GetFullPath(Path.Combine(obsFileDirectory, Path.GetFileName(filePath))))
                {
                    File.Copy(filePath, Path.GetFullPath(Path.Combine(obsFileDirectory, Path.GetFileName(filePath))), true);
                };
                // Only the file name is kept, so two source files with the same name from
                // different folders end up as one stored file.
                filePath = @".\spt.data\observations\" + Path.GetFileName(filePath);
                ui_observations_file_selection_path.Text = filePath;
                update_obs_info();
                check_button_can_add();
            });
        }

        /// <summary>
        /// Resets the file field to the placeholder. Because check_button_can_add is not called
        /// here, the Add button keeps whatever state it had.
        /// </summary>
        private void clear_observation_file(object sender, RoutedEventArgs e)
        {
            ui_observations_file_selection_path.Text = "Click to select an observation file";
            update_obs_info();
        }

        /// <summary>
        /// Checks the chosen CSV, then appends a new observation to the main window's list, resets
        /// the form, saves the project and shows the new entry. Every rejection shows a dialog,
        /// refreshes the preview and button, and returns without adding anything.
        /// </summary>
        private void add_observation(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                var levelObject = ui_observations_add_obs_variable.SelectedItem;
                var levelValue = ui_observations_add_obs_spatial_level.SelectedItem;

                // Guards against the Add button being pressed with no file, since the button state
                // can lag behind clear_observation_file.
                if (ui_observations_file_selection_path.Text == "Click to select an observation file")
                {
                    update_obs_info();
                    check_button_can_add();
                    return;
                }

                try
                {
                    // The stored text starts with ".\", so the result looks like
                    // "base/.\spt.data\observations\x.csv"; Windows path handling still resolves
                    // this.
                    string[] observationFileData = read_from(mainWindow.current_project.base_path + "/" + ui_observations_file_selection_path.Text);
                    // At least a header line plus one data line is required.
                    if (observationFileData.Length < 2)
                    {
                        showInfoDialog("The observation file is empty or has no data", "Empty File", "information");
                        update_obs_info();
                        check_button_can_add();
                        return;
                    }
                    // The column count comes from the header only. "date,flow" gives two fields
                    // and passes, while a header with no comma is rejected.
                    if (observationFileData[0].Split(",").Length < 2)
                    {
                        showInfoDialog("The observation file has only one column, verify that it is comma separated", "One column found in observation file", "information");
                        update_obs_info();
                        check_button_can_add();
                        return;
                    }
                    // More than two header fields triggers only a warning; there is no return, so
                    // the add carries on and only the first two columns are checked below.
                    if (observationFileData[0].Split(",").Length > 2)
                    {
                        showInfoDialog("The observation file has more than two columns, only the first two columns will be used", "More than two columns found in observation file", "information");
                        update_obs_info();
                        check_button_can_add();
                    }
                    for (int i = 1; i < observationFileData.Length; i++)
                    {
                        // Index 1 is the value column. A data row with no comma throws here, and
                        // the catch below stops the add.
                        if (String.IsNullOrEmpty(observationFileData[i].Split(",")[1]))
                        {
                            // For example, the row "2001-01-01," splits into "2001-01-01" and "",
                            // which is rejected. The missing-value codes named in the message
                            // count as values and pass.
                            showInfoDialog("The observation file has one or more empty values, please replace them with -99 or -999", "Empty records found in observation file", "information");
                            update_obs_info();
                            check_button_can_add();
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // This also covers I/O errors, such as the file being locked by another
                    // program.
                    showInfoDialog("The observation file could not be read: " + ex.Message, "Invalid observation file", "information");
                    update_obs_info();
                    check_button_can_add();
                    return;
                }

                // The spatial-level combo's item supplies the object type and the variable combo's
                // item supplies the observed variable.
                string selectedObservedVariable = levelObject.ToString()!;
                string selectedObjectType = levelValue.ToString()!;
                string selectedTimeStep = ui_observations_add_obs_timestep.SelectedValue.ToString()!;
                // New observations start with id 1, weight 1 and NaN fit metrics. The chart name
                // joins type, number, timestep and variable, so type "Channel", number "12" and
                // timestep "daily" give "Channel 12 daily " followed by the variable.
                mainWindow.selected_observations.Add(new observation
                {
                    file = ui_observations_file_selection_path.Text,
                    id = 1,
                    number = Int32.Parse(ui_observations_add_obs_object.Text),
                    object_type = selectedObjectType,
                    observed_variable = selectedObservedVariable,
                    timestep = selectedTimeStep,
                    chart_name = $"{selectedObjectType} {ui_observations_add_obs_object.Text} {selectedTimeStep} {selectedObservedVariable}",
                    nse = double.NaN,
                    pbias = double.NaN,
                    kge = double.NaN,
                    mse = double.NaN,
                    rmse = double.NaN,
                    weight = 1
                });

                ui_observations_add_obs_spatial_level.Text = null;
                ui_observations_add_obs_object.Text = null;
                ui_observations_add_obs_timestep.Text = null;
                ui_observations_file_selection_path.Text = "Click to select an observation file";
                // The project's list is set to the main window's list before anything reads it, so
                // the markers, the save and the "last item" lookup below all see the new
                // observation.
                mainWindow.current_project.current_observations = mainWindow.selected_observations;
                show_selected_channel_observations();

                update_project(mainWindow.current_project);
                // The new observation is the last element because Add appends, which is why the
                // last index is used to show it.
                display_observation_info(mainWindow.current_project.current_observations[mainWindow.current_project.current_observations.Count - 1], "Just added...");
                bindObservationsPage(true);

            });
        }

        /// <summary>
        /// Opens the map panel. It points the main window's shapefile paths at the QSWAT+ Shapes
        /// folder three levels above the scenario's TxtInOut directory, converts missing EPSG:4326
        /// copies with ogr2ogr, loads the layers and sorts observations by type.
        /// </summary>
        private void obs_map_view_activate(object sender, RoutedEventArgs e)
        {
            // The program constants are read before dispatching; they supply the ogr2ogr
            // executable used by the conversions below.
            programConstants _constants = currentConstants;
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;

                ui_selected_observations.SelectedItem = null;
                obs_map_container.Visibility = Visibility.Visible;

                mainWindow.rivs1_4326_shapefile = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1_4326.shp");
                mainWindow.lsus2_4326_shapefile = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2_4326.shp");
                mainWindow.subs1_4326_shapefile = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\subs1_4326.shp");
                mainWindow.hrus2_4326_shapefile = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\hrus2_4326.shp");

                mainWindow.channel_outlets_shapefile = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.shp");
                mainWindow.channel_outlets_json = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.geojson");

                // The reprojected rivers file serves as the signal that conversion has already
                // run. When it is absent, the rivers, LSUs and lakes are converted and the channel
                // outlets GeoJSON and shapefile are created in one pass.
                if (!File.Exists(mainWindow.rivs1_4326_shapefile))
                {
                    map_obs_text.Visibility = Visibility.Visible;
                    map_obs_text.Text = "Checking Shapefiles Please Wait...";
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mainWindow.rivs1_4326_shapefile, Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"));
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mainWindow.lsus2_4326_shapefile, Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2.shp"));
                    // This conversion uses the lakes path the main window held before this call;
                    // lakes_4326_shapefile is only rebuilt from the current scenario further down.
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mainWindow.lakes_4326_shapefile, Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes.shp"));

                    toolboxFunctions.create_channel_dbf(_constants.executable_ogr2ogr, "GeoJSON", "EPSG:4326", Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"), mainWindow.channel_outlets_json, mainWindow.channel_outlets_shapefile);
                    map_obs_text.Text = "Click the map to see details";
                }

                // The LSU layer is required: without it the map switch is unchecked and the method
                // stops before any other layer is loaded.
                if (File.Exists(mainWindow.lsus2_4326_shapefile))
                {
                    // Setting the map with the 4326 projection
                    obs_shapefile_lsus_layer.Uri = mainWindow.lsus2_4326_shapefile;
                    obs_shapefile_lsus_layer.DataContext = this;
                    obs_shapefile_lsus_layer.Refresh();
                }
                else
                {
                    toolboxFunctions.showInfoDialog("TxtInOut directory is not inside a valid QSWAT+ project structure" + Environment.NewLine + "Land Scape Unit shapefile was not found", "Information", "information");
                    ui_obs_map_switch.IsChecked = false;
                    return;
                }

                // Rivers (no reach options).
                // LSUS as a child... because this will let you click IN the bounds of the LSU
                // and let you see the river.
                if (File.Exists(mainWindow.rivs1_4326_shapefile))
                {
                    obs_shapefile_rivs_layer.Uri = mainWindow.rivs1_4326_shapefile;
                    obs_shapefile_rivs_layer.DataContext = this;
                    obs_shapefile_rivs_layer.Refresh();
                }
                else
                {
                    // The rivers layer is required in the same way; leaving early also skips the
                    // observation split and marker refresh below.
                    toolboxFunctions.showInfoDialog("TxtInOut directory is not inside a valid QSWAT+ project structure" + Environment.NewLine + "Channel shapefile was not found", "Information", "information");
                    ui_obs_map_switch.IsChecked = false;
                    return;
                }

                // Lakes
                mainWindow.lakes_4326_shapefile = Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes_4326.shp");
                // Lakes are optional: a missing copy is converted here, and any exception while
                // loading the layer is swallowed, so a watershed without lakes still opens the
                // map.
                if (!File.Exists(mainWindow.lakes_4326_shapefile))
                {
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mainWindow.lakes_4326_shapefile, Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes.shp"));
                }
                try
                {
                    uiParShapefileArealLakesObs.Uri = mainWindow.lakes_4326_shapefile;
                    uiParShapefileArealLakesObs.LabelPath = "";
                    uiParShapefileArealLakesObs.Refresh();
                }
                catch (Exception ex)
                {

                }

                // Both lists are cleared before refilling, so repeated activations do not
                // duplicate entries.
                map_river_observations.Clear();
                map_lsu_observations.Clear();

                foreach (var river in mainWindow.current_project.current_observations)
                {
                    if (river.object_type == "Channel")
                    {
                        map_river_observations.Add(river);
                    }
                    if (river.object_type == "Landscape Unit")
                    {
                        map_lsu_observations.Add(river);
                    }
                }
                obs_shapefile_rivs_layer.DataContext = this;

                show_selected_channel_observations();

                observation_map_col.Width = new GridLength(1.5, GridUnitType.Star);
                String s_s = "s";
                // Singular for exactly one: 1 gives "1 Observation added", while 0 or 3 gives "0
                // Observations added" or "3 Observations added".
                if (mainWindow.current_project.current_observations.Count == 1)
                {
                    s_s = "";
                }
                ui_number_of_observations.Text = $"{mainWindow.current_project.current_observations.Count} Observation{s_s} added";

                // In map mode the details panel and chart give way to the count text until a shape
                // or row is selected.
                ui_observation_dtails_grid.Visibility = Visibility.Collapsed;
                obs_quick_plot.Visibility = Visibility.Collapsed;
                obs_type_navigation.Visibility = Visibility.Collapsed;
                ui_number_of_observations.Visibility = Visibility.Visible;

                if (mainWindow.uiObservations != null)
                {
                    // This page's list is loaded only once, but the layer's source comes from the
                    // main window's observations page, which may be a different instance.
                    if (Item_shapefile_list.Count == 0)
                    {
                        Item_shapefile_list = toolboxFunctions.GetShapefileItems(false);
                    }
                    obs_shapefile_lsus_layer.ItemsSource = mainWindow.uiObservations.Item_shapefile_list;
                    // Links each item's lsu_id value to the LSUID field of the shapefile's
                    // attribute table, so items and shapes pair up by that ID.
                    obs_shapefile_lsus_layer.ShapeIDPath = "lsu_id";
                    obs_shapefile_lsus_layer.ShapeIDTableField = "LSUID";

                }
                


                if (mainWindow.current_project.project_name is not null)
                {
                    // Converts the LSU file again if it is missing once a named project is loaded.
                    if (!File.Exists(mainWindow.lsus2_4326_shapefile))
                    {
                        toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", mainWindow.lsus2_4326_shapefile, Path.GetFullPath(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2.shp"));
                    }
                }
            });
        }

        /// <summary>
        /// Hides the map by collapsing its column to zero width and shows the observation count
        /// with the same singular rule as activation.
        /// </summary>
        private void obs_map_view_deactivate(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                ui_selected_observations.SelectedItem = null;
                observation_map_col.Width = new GridLength(0, GridUnitType.Star);
                obs_map_container.Visibility = Visibility.Collapsed;
                String s_s = "s";
                if (mainWindow.current_project.current_observations.Count == 1)
                {
                    s_s = "";
                }
                ui_number_of_observations.Text = $"{mainWindow.current_project.current_observations.Count} Observation{s_s} added";

                ui_observation_dtails_grid.Visibility = Visibility.Collapsed;
                obs_quick_plot.Visibility = Visibility.Collapsed;
                obs_type_navigation.Visibility = Visibility.Collapsed;
                ui_number_of_observations.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Shows details for the selected row after a cell-selection change. The other two
        /// overloads with the same name do the same for a mouse click and a selection change.
        /// </summary>
        private void show_obs_details_for_selected_row(object? sender, SelectedCellsChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
                if (selectedObservation == null) { return; }
                // The relative file path is joined to the base path. A missing file lets the user
                // drop the observation and save the project, and the details are not shown either
                // way.
                if (!File.Exists(mainWindow.current_project.base_path + "/" + selectedObservation.file))
                {
                    if (showInfoDialog("The observation file does not exist or was removed. Do you want to remove this observation?", "File not found!", "question", "yesno") == "yes")
                    {
                        mainWindow.current_project.current_observations.Remove(selectedObservation);
                        update_project(mainWindow.current_project);
                    }
                    return;
                }
                string indicator = "Selected Observation...";
                display_observation_info(selectedObservation, indicator);
            });
        }

        /// <summary>
        /// Same steps as the cell-selection handler, for a mouse-button event.
        /// </summary>
        private void show_obs_details_for_selected_row(object? sender, MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
                if (selectedObservation == null) { return; }
                if (!File.Exists(mainWindow.current_project.base_path + "/" + selectedObservation.file))
                {
                    if (showInfoDialog("The observation file does not exist or was removed. Do you want to remove this observation?", "File not found!", "question", "yesno") == "yes")
                    {
                        mainWindow.current_project.current_observations.Remove(selectedObservation);
                        update_project(mainWindow.current_project);
                    }
                    return;
                }
                string indicator = "Selected Observation...";
                display_observation_info(selectedObservation, indicator);
            });
        }

        /// <summary>
        /// Same steps for a selection change. A removal here changes the list but does not call
        /// update_project.
        /// </summary>
        private void show_obs_details_for_selected_row(object sender, SelectionChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;
                observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
                if (selectedObservation == null) { return; }
                if (!File.Exists(mainWindow.current_project.base_path + "/" + selectedObservation.file))
                {
                    if (showInfoDialog("The observation file does not exist or was removed. Do you want to remove this observation?", "File not found!", "question", "yesno") == "yes")
                    {
                        mainWindow.current_project.current_observations.Remove(selectedObservation);
                    }
                    return;
                }

                string indicator = "Selected Observation...";
                display_observation_info(selectedObservation, indicator);
            });
        }

        /// <summary>
        /// Switches to the dated line chart and redraws the selected observation. With no selection
        /// only the mode changes, and it applies to the next observation shown.
        /// </summary>
        private void show_graphs_obs(object sender, RoutedEventArgs e)
        {
            chartViewMode = "graph";
            observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
            if (selectedObservation != null)
            {
                bind_quick_obs_chart_data(selectedObservation);
            }
        }

        /// <summary>
        /// Switches to the exceedance-probability chart in the same way; the flow-duration points
        /// are reloaded by bind_quick_obs_chart_data, not cached.
        /// </summary>
        private void show_fdc_ldc_obs(object sender, RoutedEventArgs e)
        {
            chartViewMode = "fdcOrLdc";
            observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
            if (selectedObservation != null)
            {
                bind_quick_obs_chart_data(selectedObservation);
            }
        }

        /// <summary>
        /// Replaces the value axis with a base-10 log axis. The positive minimum of 0.0001 is
        /// needed because a log axis cannot show zero or negative values, and an interval of 1 puts
        /// one label per decade.
        /// </summary>
        private void obs_use_log_scale(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
                LogarithmicAxis chartAxis = new LogarithmicAxis();
                chartAxis.LogarithmicBase = 10;
                chartAxis.Header = selectedObservation?.observed_variable;
                chartAxis.Minimum = 0.0001;
                chartAxis.Interval = 1;
                obs_quick_plot.SecondaryAxis = chartAxis;
                if (selectedObservation != null)
                {
                    // The series is rebound so it is drawn against the newly assigned axis.
                    bind_quick_obs_chart_data(selectedObservation);
                }
            });
        }
        /// <summary>
        /// Restores a linear value axis starting at zero, then rebinds the selected observation if
        /// there is one.
        /// </summary>
        private void obs_use_normal_scale(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                observation? selectedObservation = (observation)ui_selected_observations.SelectedItem;
                NumericalAxis chartAxis = new NumericalAxis();
                chartAxis.Header = selectedObservation?.observed_variable;
                chartAxis.Minimum = 0;
                obs_quick_plot.SecondaryAxis = chartAxis;
                if (selectedObservation != null)
                {
                    bind_quick_obs_chart_data(selectedObservation);
                }
            });
        }


        /// <summary>
        /// Removes the observation whose delete button was pressed; the button's DataContext is
        /// that row's observation. Nothing changes while canChangeSettings reports a sensitivity
        /// run, a model run or a calibration.
        /// </summary>
        private void remove_observation(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
                observation obsToKill = (observation)((Button)e.Source).DataContext;
                if (!toolboxFunctions.canChangeSettings(mainWindow.is_sensitivity_run, mainWindow.is_swat_running, mainWindow.is_calibration_auto, mainWindow.is_calibration_manual)) { return; }
                for (int i = 0; i < mainWindow.current_project.current_observations.Count; i++)
                {
                    // Matching uses chart name, file, number, object type and variable, but not
                    // timestep or weight. Only the first match is removed, and the project is
                    // saved right away.
                    if (mainWindow.current_project.current_observations[i].chart_name == obsToKill.chart_name 
                        && mainWindow.current_project.current_observations[i].file == obsToKill.file 
                        && mainWindow.current_project.current_observations[i].number == obsToKill.number 
                        && mainWindow.current_project.current_observations[i].object_type == obsToKill.object_type 
                        && mainWindow.current_project.current_observations[i].observed_variable == obsToKill.observed_variable)
                    {
                        mainWindow.current_project.current_observations.RemoveAt(i);
                        update_project(mainWindow.current_project);
                        break;
                    }
                }
                // The channel markers are rebuilt so a removed channel observation also disappears
                // from the map.
                show_selected_channel_observations();
                String s_s = "s";
                String observations = "";
                // Both suffixes flip together: one left gives "1 Observation remains", any other
                // count gives "2 Observations remain".
                if (mainWindow.current_project.current_observations.Count == 1)
                {
                    s_s = "";
                    observations = "s";
                }
                ui_number_of_observations.Text = $"{mainWindow.current_project.current_observations.Count} Observation{s_s} remain{observations}";
                ui_observation_dtails_grid.Visibility = Visibility.Collapsed;
                obs_quick_plot.Visibility = Visibility.Collapsed;
                obs_type_navigation.Visibility = Visibility.Collapsed;
                ui_number_of_observations.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Rebuilds the channel markers from the channel outlets attribute table: each table row
        /// whose first column matches the number of a "Channel" observation adds one marker. The
        /// result is shared with the parameters page.
        /// </summary>
        public void show_selected_channel_observations()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                // Cleared first, so when the table file is missing the markers end up empty; the
                // empty collection is still passed to the parameters page.
                Obs_Models.Clear();

                // Records flagged as deleted in the DBF are skipped while reading.
                var dbfOptions = new DbfDataReader.DbfDataReaderOptions
                {
                    SkipDeletedRecords = true
                };
                if (File.Exists(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.dbf"))
                {
                    using (var dbfReader = new DbfDataReader.DbfDataReader(((mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.dbf")), dbfOptions))
                    {
                        while (dbfReader.Read())
                        {
                            // Every observation is checked against every table row, so a channel
                            // with two observations, for example different variables, gets two
                            // markers at the same point.
                            for (int i = 0; i < mainWindow.current_project.current_observations.Count; i++)
                            {
                                if (mainWindow.current_project.current_observations[i].object_type == "Channel")
                                {
                                    // Column 0 of the table is parsed as the channel number; a
                                    // value that is not an integer makes Int32.Parse throw.
                                    if (mainWindow.current_project.current_observations[i].number == Int32.Parse(dbfReader.GetString(0)))
                                    {
                                        Console.WriteLine($"Channel Details: {dbfReader.GetString(0)} {dbfReader.GetString(1)} {dbfReader.GetString(2)}");
                                        // Columns 1 and 2 supply the latitude and longitude as
                                        // text, and the label is "Channel " plus column 0.
                                        Obs_Models.Add(new obs_river_model
                                        {
                                            Label = "Channel "+dbfReader.GetString(0),
                                            Latitude = dbfReader.GetString(1) ?? "",
                                            Longitude = dbfReader.GetString(2) ?? ""
                                        });
                                    }
                                }
                            }
                        }
                    };
                }
                // The parameters page receives the same instance, so later Clear/Add calls here
                // also change what it shows.
                mainWindow.uiParameters.obsModels = Obs_Models;
            });
        }

        /// <summary>
        /// Handles a click on a map shape: it clears the table selection, shows the shape's value
        /// in the map caption and refreshes the channel markers.
        /// </summary>
        private void selected_obs_shape(object sender, SelectionEventArgs args)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;

                ui_selected_observations.SelectedItem = null;

                ShapeFileLayer shapeFileLayer = sender as ShapeFileLayer;
                // Only the first selected shape is read; a shape without a value leaves the
                // caption unchanged.
                if (shapeFileLayer.SelectedMapShapes[0].ShapeValue is not null)
                {
                    // The value is cast to long and integer-divided by 10 for the channel figure:
                    // a value of 1234 shows "Channel: 123; LSUID 1234".
                    map_obs_text.Text = $"Channel: {((long)shapeFileLayer.SelectedMapShapes[0].ShapeValue) / 10}; LSUID {shapeFileLayer.SelectedMapShapes[0].ShapeValue} ";
                }
                show_selected_channel_observations();
            });
        }
    }
}
