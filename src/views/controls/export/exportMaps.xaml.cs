/*
 * Turns one column of a model result table into a GeoTIFF raster for a WPF export panel. The
 * selection handlers refill the variable list from a per-category CSV, rebuild the day list for
 * the chosen year and month, and call validate_start_map_export to enable or disable the export
 * button. When export is pressed, export_selected_variable_as_map reads the UI state, picks the
 * shapefile and result table, and asks for an output path. export_map_raster then filters the
 * table to one timestamp and writes each unit's value into a GeoJSON copy of the shapes.
 * rasterise_vector burns that field into the GeoTIFF with gdal_rasterize.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Newtonsoft.Json.Linq;
using System.Windows;
using Newtonsoft.Json;
using static SWATPlusToolbox.modules.settings;
using System.Diagnostics;
using Button = System.Windows.Controls.Button;
using Label = System.Windows.Controls.Label;
using MaterialDesignThemes.Wpf;

namespace SWATPlusToolbox.views.controls.export
{
    /// <summary>
    ///     Interaction logic for exportMaps.xaml
    /// </summary>
    public partial class exportMaps
    {
        /// <summary>
        /// Static and shared by every instance of the control; update_export_variable replaces it
        /// with a new collection on each call instead of clearing it.
        /// </summary>
        public static ObservableCollection<extractable_map_object> extractable_map_objects;

        public exportMaps()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the variable list for a category by reading one CSV chosen by category alone.
        /// Each line must have at least three comma-separated fields: display name, result-table
        /// column header and an integer index. For example, "A,b,3" gives friendly_name "A",
        /// swat_variable "b" and index 3. A non-numeric third field makes int.Parse throw, and a
        /// line with fewer than three fields throws an index error.
        /// </summary>
        public static ObservableCollection<extractable_map_object>
            update_export_variable(string category, string scale)
        {
            var csvFilePath = "";

            if (category == "Water Balance")
                csvFilePath = SWATPlusToolbox.modules.settings.AppBaseDirectory +
                              "\\\\assets\\\\config\\\\extraction\\\\wb_extractable_maps.csv";
            else if (category == "Nutrients")
                csvFilePath = SWATPlusToolbox.modules.settings.AppBaseDirectory +
                              "\\\\assets\\\\config\\\\extraction\\\\nb_extractable_maps.csv";
            else if (category == "Plants")
                csvFilePath = SWATPlusToolbox.modules.settings.AppBaseDirectory +
                              "\\\\assets\\\\config\\\\extraction\\\\pw_extractable_maps.csv";

            var _db_map_vars = toolboxFunctions.read_from(csvFilePath);
            extractable_map_objects = new ObservableCollection<extractable_map_object>();
            foreach (var line in _db_map_vars)
            {
                // A plain comma split, so a field containing a comma would shift the later
                // columns.
                var line_elements = line.Split(',');
                var _map = new extractable_map_object();
                _map.friendly_name = line_elements[0];
                _map.swat_variable = line_elements[1];
                _map.index = int.Parse(line_elements[2]);
                extractable_map_objects.Add(_map);
            }

            return extractable_map_objects;
        }

        /// <summary>
        /// Starts with the button enabled, and every check after that can only disable it, so the
        /// checks can run in any order. For "Day", "Month" and "Year" the year must be exactly four
        /// characters and parse as an int: "2010" passes, while "201" and "20a0" fail. "Day" also
        /// needs a day to be picked, and "Simulation" skips all date checks. A time resolution must
        /// already be selected, because SelectedValue is dereferenced directly.
        /// </summary>
        private void validate_start_map_export()
        {
            ui_more_export_map.IsEnabled = true;

            if (ui_more_export_maps_scale.SelectedIndex < 0)
                ui_more_export_map.IsEnabled = false;

            if (ui_more_export_maps_variable.SelectedIndex < 0)
                ui_more_export_map.IsEnabled = false;

            if (ui_more_export_maps_time_resolution.SelectedValue.ToString() != "Simulation")
            {
                var year_ = ui_more_export_maps_time_year.Text;

                if (year_.Length == 4)
                {
                    if (!int.TryParse(year_, out _))
                        ui_more_export_map.IsEnabled = false;
                }
                else
                {
                    ui_more_export_map.IsEnabled = false;
                }

                if (ui_more_export_maps_time_resolution.SelectedValue.ToString() == "Day" &&
                    ui_more_export_maps_time_day.SelectedIndex < 0)
                    ui_more_export_map.IsEnabled = false;
            }
        }

        /// <summary>
        /// Returns early when the day box is not assigned yet, as can happen when a handler fires
        /// before all named elements exist.
        /// </summary>
        private void populate_map_days()
        {
            if (ui_more_export_maps_time_day == null)
                return;

            // Clearing the items also drops the current day selection, so in Day mode the
            // validation below keeps export disabled until a day is picked again.
            ui_more_export_maps_time_day.Items.Clear();
            var year_ = ui_more_export_maps_time_year.Text;
            // SelectedIndex is zero-based, so adding one gives the calendar month; a valid year
            // with no month selected gives month 0, and DaysInMonth then throws.
            var month_ = ui_more_export_maps_time_month.SelectedIndex + 1;

            if (year_.Length == 4 &&
                int.TryParse(year_, out var year_int)
               )
            {
                // The count accounts for leap years, e.g. year "2024" with the second month gives
                // 29 entries "01" to "29".
                var daysInMonth = DateTime.DaysInMonth(year_int, month_);

                for (var i = 1; i <= daysInMonth; i++) ui_more_export_maps_time_day.Items.Add(i.ToString("00"));
            }

            validate_start_map_export();
        }

        private void export_selected_variable_as_map()
        {
            // The whole body is marshalled to the UI thread, so the nested Dispatcher.Invoke calls
            // below run inline and in order. The locals declared here are shared by those lambdas
            // and carry values between them.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var main = (MainWindow)Application.Current.MainWindow;
                var constants = SWATPlusToolbox.modules.settings.currentConstants;

                var path_to_src_shape = "";
                var converted_json_file = "";
                var year_ = "";
                var month_ = "";
                var day_ = "";
                var day_int = 0;
                var resolution_ = "";
                var time_resolution_ = "";
                var selectedSwatVariable_nice = "";
                var selectedSwatVariable = "";
                var result_file_ = "";
                var time_code = "";
                var initial_name = "";
                var layer_ = "hrus2";
                var export_cancelled = false;

                Dispatcher.Invoke(() =>
                {
                    ui_more_export_maps_progress_bar.Visibility = Visibility.Visible;

                    ui_more_export_map.IsEnabled = false;

                    // Scale index 0 selects the HRU shapes and any other index selects the
                    // landscape-unit shapes. The path climbs three folders above the scenario
                    // folder, and GetFullPath removes the "..". For example, base "C:\p" with
                    // scenario folder "Scenarios\Default\TxtInOut" resolves to
                    // "C:\p\gis.data\Watershed\Shapes\hrus2.shp".
                    if (ui_more_export_maps_scale.SelectedIndex == 0)
                    {
                        path_to_src_shape = Path.GetFullPath(main.current_project.base_path + "\\" +
                                                             main.current_project.scenario[
                                                                     main.current_project.current_scenario]
                                                                 .scenario_txtinout + "\\..\\..\\..\\" +
                                                             "gis.data\\Watershed\\Shapes\\hrus2.shp");
                        converted_json_file = Path.GetFullPath(main.current_project.base_path + "\\" +
                                                               main.current_project.scenario[
                                                                       main.current_project.current_scenario]
                                                                   .scenario_txtinout + "\\..\\..\\..\\" +
                                                               "gis.data\\Watershed\\Shapes\\hrus2.geojson");
                    }
                    else
                    {
                        path_to_src_shape = Path.GetFullPath(main.current_project.base_path + "\\" +
                                                             main.current_project.scenario[
                                                                     main.current_project.current_scenario]
                                                                 .scenario_txtinout + "\\..\\..\\..\\" +
                                                             "gis.data\\Watershed\\Shapes\\lsus2.shp");
                        converted_json_file = Path.GetFullPath(main.current_project.base_path + "\\" +
                                                               main.current_project.scenario[
                                                                       main.current_project.current_scenario]
                                                                   .scenario_txtinout + "\\..\\..\\..\\" +
                                                               "gis.data\\Watershed\\Shapes\\lsus2.geojson");
                    }
                });
                Dispatcher.Invoke(() =>
                {
                    // Month and day come from zero-based indices plus one; the day items run in
                    // order from "01", so index 4 is day 5. These strings are not zero-padded,
                    // e.g. "3" rather than "03", which matters because export_map_raster compares
                    // them to the table columns as exact strings.
                    year_ = ui_more_export_maps_time_year.Text;
                    month_ = (ui_more_export_maps_time_month.SelectedIndex + 1).ToString();
                    day_ = (ui_more_export_maps_time_day.SelectedIndex + 1).ToString();
                    day_int = ui_more_export_maps_time_day.SelectedIndex + 1;
                    resolution_ = ui_extra_export_maps.SelectedValue.ToString();

                    time_resolution_ = ui_more_export_maps_time_resolution.SelectedValue.ToString();

                    selectedSwatVariable_nice = "";
                    selectedSwatVariable = "";

                    var selectedItem = ui_more_export_maps_variable.SelectedItem as extractable_map_object;
                    if (selectedItem != null)
                    {
                        selectedSwatVariable = selectedItem.swat_variable;
                        selectedSwatVariable_nice = selectedItem.friendly_name;
                    }
                    else
                    {
                        toolboxFunctions.showInfoDialog("No variable for export was selected",
                            "Cannot Export Map", "information");
                        export_cancelled = true;
                        return;
                    }

                    // export_map_raster always filters rows on month, day and year, so every
                    // resolution must supply a concrete day. Month uses the last day of the month,
                    // e.g. year "2021" and month "2" give day "28". Year and Simulation use 31
                    // December. The time code selects the table suffix, and only "aa" turns off
                    // date filtering later.
                    switch (time_resolution_)
                    {
                        case "Day":
                            time_code = "day";
                            initial_name =
                                $"{day_int:D2}-{ui_more_export_maps_time_month.SelectedValue.ToString()}-{year_} {selectedSwatVariable_nice} {ui_more_export_maps_scale.SelectedValue.ToString().ToLower()}-map {resolution_}m";
                            break;

                        case "Month":
                            time_code = "mon";
                            initial_name =
                                $"{ui_more_export_maps_time_month.SelectedValue.ToString()}-{year_} {selectedSwatVariable_nice} {ui_more_export_maps_scale.SelectedValue.ToString().ToLower()}-map {resolution_}m";
                            // year_ is safe to parse here only because validate_start_map_export
                            // kept export disabled until the year was four parseable characters.
                            day_ = DateTime.DaysInMonth(int.Parse(year_), int.Parse(month_)).ToString();
                            break;

                        case "Year":
                            time_code = "yr";
                            initial_name =
                                $"{year_} {selectedSwatVariable_nice} {ui_more_export_maps_scale.SelectedValue.ToString().ToLower()}-map {resolution_}m";
                            day_ = "31";
                            month_ = "12";
                            break;

                        case "Simulation":
                            time_code = "aa";
                            initial_name =
                                $"Annual Average {selectedSwatVariable_nice} {ui_more_export_maps_scale.SelectedValue.ToString().ToLower()}-map {resolution_}m";
                            day_ = "31";
                            month_ = "12";
                            break;
                    }

                    // The table name joins the scale prefix, the category code and the time code.
                    // For example, HRU scale with Nutrients and Month gives "<scenario
                    // folder>\\hru_nb_mon.txt". layer_ is kept in step with the shapefile picked
                    // above, because it later names both the layer to rasterise and the feature
                    // property to match on.
                    if (ui_more_export_maps_scale.SelectedIndex == 0)
                    {
                        switch (ui_more_export_maps_category.SelectedValue.ToString())
                        {
                            case "Water Balance":
                                result_file_ = $"{main.current_project.base_path}\\" +
                                               $"{main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout}\\" +
                                               $"\\hru_wb_{time_code}.txt";
                                break;

                            case "Nutrients":
                                result_file_ = $"{main.current_project.base_path}\\" +
                                               $"{main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout}\\" +
                                               $"\\hru_nb_{time_code}.txt";
                                break;

                            case "Plants":
                                result_file_ = $"{main.current_project.base_path}\\" +
                                               $"{main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout}\\" +
                                               $"\\hru_pw_{time_code}.txt";
                                break;
                        }

                        layer_ = "hrus2";
                    }
                    else
                    {
                        switch (ui_more_export_maps_category.SelectedValue.ToString())
                        {
                            case "Water Balance":
                                result_file_ = $"{main.current_project.base_path}\\" +
                                               $"{main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout}\\" +
                                               $"\\lsunit_wb_{time_code}.txt";
                                break;

                            case "Nutrients":
                                result_file_ = $"{main.current_project.base_path}\\" +
                                               $"{main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout}\\" +
                                               $"\\lsunit_nb_{time_code}.txt";
                                break;

                            case "Plants":
                                result_file_ = $"{main.current_project.base_path}\\" +
                                               $"{main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout}\\" +
                                               $"\\lsunit_pw_{time_code}.txt";
                                break;
                        }

                        layer_ = "lsus2";
                    }

                    // Checked before the save dialog, so the user is not asked for an output path
                    // when there is no table to read.
                    if (!File.Exists(result_file_))
                    {
                        // The message turns "day" into "dayly" and "month" into "monthly", and
                        // leaves "simulation" unchanged.
                        toolboxFunctions.showInfoDialog($"The selected file for {(time_resolution_.ToLower() != "simulation" ? time_resolution_.ToLower() + "ly" : time_resolution_.ToLower())} {ui_more_export_maps_category.SelectedValue.ToString()} not exist.{Environment.NewLine}Please check that the output is selected in the run page and try again."
                            , "File Not Found", "information");

                        export_cancelled = true;
                        return;
                    }
                });

                // A return inside the lambdas only leaves the lambda, so this flag is how a
                // cancellation stops the rest of the export.
                if (export_cancelled)
                {
                    unhide_progress_extre_export_map();
                    return;
                }

                var output_raster = toolboxFunctions.pick_save_path("GeoTiff (*.tif)|*.tif", "Export Raster Map", "Export",
                    initial_name);

                // annual_average is true only for the Simulation time code "aa", which keeps every
                // row instead of filtering by date.
                export_map_raster(constants.executable_ogr2ogr, path_to_src_shape, converted_json_file,
                    output_raster, result_file_, year_, month_, day_, selectedSwatVariable, time_code == "aa" ? true : false, resolution_, layer_,time_code);
                unhide_progress_extre_export_map();
            });
        }

        /// <summary>
        /// Waits two seconds on a timer without blocking, then hides the progress bar and
        /// re-enables the export button on the UI thread. It is called on both the cancel path and
        /// the success path.
        /// </summary>
        private async void unhide_progress_extre_export_map()
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2));
            Dispatcher.Invoke(() =>
            {
                ui_more_export_maps_progress_bar.Visibility = Visibility.Hidden;

                ui_more_export_map.IsEnabled = true;
            });
        }

        /// <summary>
        /// Returns false when the table has too few lines or no row matches the timestamp, and
        /// returns true after the raster is written. The GeoJSON at path_to_template is rewritten
        /// in place with the new values before it is rasterised.
        /// </summary>
        public static bool export_map_raster(string path_to_executable, string path_to_source_file,
            string path_to_template, string output_raster, string results_output_file, string export_year,
            string export_month, string export_day, string export_variable, bool annual_average,
            string spatial_resolution, string rasterise_layer, string time_code_)
        {
            // The GeoJSON copy of the shapefile is made only on first use; later exports reuse and
            // update the same file.
            if (!File.Exists(path_to_template))
            {
                toolboxFunctions.set_up_maps(path_to_executable, "GeoJSON", "",
                    path_to_template, path_to_source_file);
            }

            var geojson = JObject.Parse(File.ReadAllText(path_to_template));

            var outputs_file_contents = new List<string>();

            // A read failure only shows a dialog. The list then stays empty or partly filled, and
            // the count check below returns false when fewer than six lines remain.
            try
            {
                using (var reader = new StreamReader(results_output_file))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null) outputs_file_contents.Add(line);
                }
            }
            catch (OutOfMemoryException)
            {
                toolboxFunctions.showInfoDialog("The outputs file is too big," + Environment.NewLine +
                                                "try runing it with fewer years", "Error", "error");
            }
            catch (Exception)
            {
                toolboxFunctions.showInfoDialog("There was an error reading the output file," + Environment.NewLine +
                                                "try runing try reruning your model", "Error", "error");
            }


            if (outputs_file_contents.Count >= 3)
            {
                outputs_file_contents.RemoveAt(2);
                outputs_file_contents.RemoveAt(0);
            }

            // Requires a header plus at least five rows after the two removals, so a file of fewer
            // than eight lines is rejected.
            if (outputs_file_contents.Count < 6)
            {
                toolboxFunctions.showInfoDialog(
                    "The results file does not contain enough data to be processed." + Environment.NewLine +
                    "Make sure your model finished running", "Error", "error");
                return false;
            }

            // Collapses runs of two or more spaces into one, so that Split(' ') yields the
            // columns. A line with leading spaces keeps one, which gives an empty first field: "
            // 1   2" becomes " 1 2", which splits into "", "1" and "2". Header and data rows must
            // align the same way for the header indices to match the data columns.
            var exportLines = Regex.Replace(string.Join(Environment.NewLine, outputs_file_contents),
                @"[ ]{2,}", " ");
            outputs_file_contents = null;

            var exportRows = exportLines.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            var exportHeaders = exportRows[0].Split(' ');
            var unit_ind_Mon = Array.IndexOf(exportHeaders, "mon");
            var unit_ind_Day = Array.IndexOf(exportHeaders, "day");
            var unit_ind_Yr = Array.IndexOf(exportHeaders, "yr");
            // Only a dialog is shown here; execution continues with whatever indices were found.
            if (unit_ind_Mon == -1 || unit_ind_Day == -1 || unit_ind_Yr == -1)
                toolboxFunctions.showInfoDialog("Required headers not found", "Error", "error");


            List<string> exportRowSample;

            // For annual averages every row is used. Otherwise a row is kept only when its mon,
            // day and yr fields equal the requested strings exactly; for example, "2", "28" and
            // "2021" match the Month export for February 2021. The length check skips rows too
            // short to reach the year column.
            if (annual_average)
                exportRowSample = exportRows.ToList();
            else
                exportRowSample = exportRows.Where(row =>
                {
                    var w = row.Split(' ');
                    return w.Length > unit_ind_Yr && w[unit_ind_Mon] == export_month && w[unit_ind_Day] == export_day &&
                           w[unit_ind_Yr] == export_year;
                }).ToList();

            if (exportRowSample.Count == 0)
            {
                toolboxFunctions.showInfoDialog(
                    "The results file does not contain the specified timestamp." + Environment.NewLine +
                    "Make sure your model finished running", "Error", "error");
                return false;
            }

            var unit_ind = Array.IndexOf(exportHeaders, "unit");
            var unit_ind_export_variable = Array.IndexOf(exportHeaders, export_variable);

            // Blank lines, such as a trailing newline, are removed so that they do not become
            // dictionary entries.
            exportRowSample = exportRowSample.Where(s => !string.IsNullOrWhiteSpace(s)).ToList();

            // Maps the unit id to the raw value of the export column. Each unit may appear only
            // once in the sample, because a duplicate key makes ToDictionary throw.
            var unitToExportVariable = exportRowSample.ToDictionary(row => row.Split(' ')[unit_ind],
                row => row.Split(' ')[unit_ind_export_variable]);
            foreach (var feature in geojson["features"])
            {
                // HRU features are matched on their "HRUS" property and landscape-unit features on
                // "Channel". A feature with no row in the table is left unchanged.
                var sub_ = feature["properties"][rasterise_layer == "hrus2" ? "HRUS" : "Channel"].ToString();
                if (unitToExportVariable.ContainsKey(sub_))
                {
                    var propertyValue = unitToExportVariable[sub_];
                    // Parsing with the invariant culture reads "." as the decimal point regardless
                    // of the machine's locale; a non-numeric cell throws FormatException.
                    feature["properties"][export_variable] = double.Parse(propertyValue, System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            // The updated GeoJSON is the input that rasterise_vector reads.
            File.WriteAllText(path_to_template, geojson.ToString());

            rasterise_vector(rasterise_layer, export_variable, path_to_template, output_raster,
                spatial_resolution);
            exportRowSample = null;
            return true;
        }

        /// <summary>
        ///     This function rasterises a given vector file and saves it to a specified output file.
        /// </summary>
        /// <param name="layer">The layer from the input file to rasterise.</param>
        /// <param name="field">The field from the input layer to rasterise.</param>
        /// <param name="input_file">The path of the input file to be rasterised.</param>
        /// <param name="output_file">
        ///     The path where the rasterised output file will be saved, this needs to end with a
        ///     geotiff extension tif.
        /// </param>
        /// <param name="resolution">
        ///     The resolution of the rasterised output file.
        /// </param>
        public static void rasterise_vector(string layer, string field, string input_file, string output_file,
            string resolution)
        {
            // ArgumentList passes each argument separately and the runtime quotes them, so paths
            // containing spaces reach gdal_rasterize intact.
            var gdalPath = "\"" + SWATPlusToolbox.modules.settings.AppBaseDirectory +
                           "\\\\assets\\\\osgeo\\\\gdal_rasterize.exe\"";

            var info = new ProcessStartInfo
            {
                FileName = gdalPath,
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            // The projection is read from a .prj beside the input and named after the layer, e.g.
            // layer "hrus2" in "...\Shapes" gives "...\Shapes\\hrus2.prj".
            var prjFile = Path.GetDirectoryName(input_file) + "\\\\" + layer + ".prj";

            // The resolution is passed twice as the x and y pixel size in the units of that
            // projection. Cells that no feature covers get the nodata value -999, and the output
            // is written as GeoTIFF.
            foreach (var argument in new[]
                     {
                         "-l", layer, "-a", field, "-tr", resolution, resolution, "-a_srs", prjFile,
                         "-of", "GTiff", "-a_nodata", "-999", input_file, output_file
                     })
                info.ArgumentList.Add(argument);
            var process = new Process { StartInfo = info };
            process.Start();
            // Standard output is read to the end before WaitForExit, so a full output pipe cannot
            // stall the child process while this thread waits.
            var outputStr = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Console.WriteLine(outputStr);
        }

        /// <summary>
        /// Refreshes the variable list only once a scale is selected, then re-runs validation,
        /// because the previously selected variable is no longer in the new list.
        /// </summary>
        private void update_available_export_map_variables(object sender, EventArgs e)
        {
            var scale_ = "";

            var category_ = ui_more_export_maps_category.SelectedValue.ToString();

            if (ui_more_export_maps_scale.SelectedIndex > -1)
            {
                scale_ = ui_more_export_maps_scale.SelectedValue.ToString();

                var export_map_hrus_vars = update_export_variable(category_, scale_);

                if (export_map_hrus_vars == null)
                    export_map_hrus_vars = update_export_variable(category_, scale_);

                if (export_map_hrus_vars == null)
                    export_map_hrus_vars = update_export_variable(category_, scale_);

                ui_more_export_maps_variable.ItemsSource = export_map_hrus_vars;
                validate_start_map_export();
            }
        }

        /// <summary>
        /// Recomputes the day list before validating, because a month change can change the number
        /// of days and reset the day selection.
        /// </summary>
        private void update_available_days_in_map_extraction(object sender, EventArgs e)
        {
            populate_map_days();
            validate_start_map_export();
        }

        /// <summary>
        /// Shows only the date boxes that the chosen resolution uses and resizes them to fill the
        /// row. Simulation disables the year box, since annual-average rows are not filtered by
        /// date. The day list is rebuilt first so that validation sees the current state.
        /// </summary>
        public void update_available_export_map_time_selectrion(object sender, EventArgs e)
        {
            var time_resolution = ui_more_export_maps_time_resolution.SelectedValue.ToString();

            populate_map_days();

            if (time_resolution == "Day")
            {
                ui_more_export_maps_time_year.MinWidth = 72;
                ui_more_export_maps_time_month.MinWidth = 100;
                ui_more_export_maps_time_day.MinWidth = 70;
                ui_more_export_maps_time_year.Visibility = Visibility.Visible;
                ui_more_export_maps_time_month.Visibility = Visibility.Visible;
                ui_more_export_maps_time_day.Visibility = Visibility.Visible;

                ui_more_export_maps_time_year.IsEnabled = true;
                HintAssist.SetHelperText(ui_more_export_maps_time_year, "Year");
            }

            if (time_resolution == "Month")
            {
                ui_more_export_maps_time_year.MinWidth = 112;
                ui_more_export_maps_time_month.MinWidth = 140;
                ui_more_export_maps_time_year.Visibility = Visibility.Visible;
                ui_more_export_maps_time_month.Visibility = Visibility.Visible;
                ui_more_export_maps_time_day.Visibility = Visibility.Collapsed;

                ui_more_export_maps_time_year.IsEnabled = true;
                HintAssist.SetHelperText(ui_more_export_maps_time_year, "Year");
            }

            if (time_resolution == "Year")
            {
                ui_more_export_maps_time_year.MinWidth = 272;
                ui_more_export_maps_time_year.Visibility = Visibility.Visible;
                ui_more_export_maps_time_month.Visibility = Visibility.Collapsed;
                ui_more_export_maps_time_day.Visibility = Visibility.Collapsed;

                ui_more_export_maps_time_year.IsEnabled = true;
                HintAssist.SetHelperText(ui_more_export_maps_time_year, "Year");
            }

            if (time_resolution == "Simulation")
            {
                ui_more_export_maps_time_year.MinWidth = 272;
                ui_more_export_maps_time_year.Visibility = Visibility.Visible;
                ui_more_export_maps_time_month.Visibility = Visibility.Collapsed;
                ui_more_export_maps_time_day.Visibility = Visibility.Collapsed;

                ui_more_export_maps_time_year.IsEnabled = false;
                HintAssist.SetHelperText(ui_more_export_maps_time_year, "Not Applicable");
            }

            validate_start_map_export();
        }

        /// <summary>
        /// The overload for text edits in the year box; a changed year can move February between 28
        /// and 29 days.
        /// </summary>
        private void update_available_days_in_map_extraction(object sender, TextChangedEventArgs e)
        {
            populate_map_days();
            validate_start_map_export();
        }

        /// <summary>
        /// Validates without rebuilding the day list, so a day choice is not cleared when only the
        /// day itself changes.
        /// </summary>
        private void update_available_days_in_map_extraction_no_days_pop(object sender, EventArgs e)
        {
            validate_start_map_export();
        }

        /// <summary>
        /// Task.Run starts the export on a thread-pool thread, but the export marshals its whole
        /// body back to the UI thread. The pool thread waits on that call until the export
        /// finishes.
        /// </summary>
        private async void export_action_start(object sender, System.Windows.RoutedEventArgs e)
        {
            await System.Threading.Tasks.Task.Run(export_selected_variable_as_map);
        }
    }
}
