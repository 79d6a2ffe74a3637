/*
 * Helpers for a parameter-editing panel, a calibration process's output stream, number and version
 * parsing, and two readers that turn model output and observation arrays into date-keyed series.
 * The UI helpers run their work through Application.Current.Dispatcher.Invoke, so they can be
 * called from worker threads; they read and write controls on the main window's uiParameters view.
 * extract_simulated reads a text output file for one object, and extract_observed lays a float
 * array onto calendar dates. Both return Dictionary<DateTime, double>, with yearly values keyed on
 * 1 January. Writing through the dictionary indexer means a repeated date keeps its last value.
 */
using Syncfusion.UI.Xaml.Charts;
using DbfDataReader;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using NetTopologySuite.Features;
using NetTopologySuite.IO;
using Syncfusion.OfficeChart;
using Syncfusion.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using nrml = SWATPlusToolbox.modules.netRunMethods;
using SWATPlusToolbox.modules.dataStructures;
using static SWATPlusToolbox.modules.settings;
using Utils = SWATPlusToolbox.modules.toolboxFunctions;
using System.Diagnostics;
using System.Text.RegularExpressions;
using static SWATPlusToolbox.modules.instanceDefaults;
using System.Windows.Threading;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
       
        /// <summary>
        /// Fills the parameter details and hint panels from the current selection. The uiSetsSwitch
        /// toggle picks between a single parameter and a named parameter set; an unset (null)
        /// IsChecked also takes the set branch.
        /// </summary>
        public static void update_par_info()
        {

            Application.Current.Dispatcher.Invoke(() =>
            {
            MainWindow main = (MainWindow)Application.Current.MainWindow;

            // Runs synchronously on the UI thread, so the caller waits until every panel field
            // below has been written.
            main.uiParameters.parameter_info_source_indicator.Text = "Currently Adding...";
            if (main.uiParameters.uiSetsSwitch.IsChecked == false)
            {
                main.uiParameters.uiAddingNameText.Text = "Parameter Name";

                // Maps the zero-based combo index 0/1/2 to a label; any other index, including -1
                // for no selection, clears the text.
                if (main.uiParameters.ui_parameter_change_type.SelectedIndex == 0)
                {
                    main.uiParameters.parameter_details_pannel_change_type.Text = "Percent Change";
                }
                else if (main.uiParameters.ui_parameter_change_type.SelectedIndex == 1)
                {
                    main.uiParameters.parameter_details_pannel_change_type.Text = "Relative Change";
                }
                else if (main.uiParameters.ui_parameter_change_type.SelectedIndex == 2)
                {
                    main.uiParameters.parameter_details_pannel_change_type.Text = "Replace Value";
                }
                else
                {
                        main.uiParameters.parameter_details_pannel_change_type.Text = String.Empty;
                }

                if (main.uiParameters.ui_parameter_name.SelectedValue != null)
                {
                    main.uiParameters.parameter_details_pannel_name.Text = (string)main.uiParameters.ui_parameter_name.SelectedValue;
                }
                else
                {
                        main.uiParameters.parameter_details_pannel_name.Text = String.Empty;
                }
                main.uiParameters.parameter_details_pannel_value.Text = " - ";
                main.uiParameters.parameter_details_pannel_members.Text = "All";
                main.uiParameters.parameter_details_pannel_ramge.Text = "";

                // Takes the range from the first entry in all_parameters whose name equals the
                // selected value; if none matches, the range text stays empty from the line above.
                foreach (var parx in all_parameters("all", main.isGWFlow))
                {
                    if ((string)main.uiParameters.ui_parameter_name.SelectedValue == parx.name)
                    {
                        main.uiParameters.parameter_details_pannel_ramge.Text = $"Absolute Minimum: {parx.absolute_minimum} - Absolute Maximum: {parx.absolute_maximum}";
                        break;
                    }
                }

                main.uiParameters.ui_parameter_dtails_grid.Visibility = Visibility.Visible;
                main.uiParameters.ui_number_of_parameters.Visibility = Visibility.Hidden;

                main.uiParameters.par_info_pannel_name.Text = "";
                main.uiParameters.par_info_pannel_details.Text = "";
                main.uiParameters.par_info_icon.Visibility = Visibility.Hidden;

                // Each hint line is '~'-separated: field 0 is the parameter name and every later
                // field becomes a paragraph. For "a~b~c" the details read "b", blank line, "c",
                // blank line. The first matching line wins.
                foreach (string line in read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\accessibility\\\\zalrelor_eltator_par_hints.dll"))
                {
                    string[] var_info = line.Split('~');
                    string var_name = var_info[0];
                    if ((string)main.uiParameters.ui_parameter_name.SelectedValue == var_name)
                    {
                        string var_details = "";
                        for (int i = 1; i < var_info.Length; i++)
                        {
                            var_details = var_details + var_info[i] + Environment.NewLine + Environment.NewLine;
                        }
                        main.uiParameters.par_info_pannel_name.Text = var_name.ToUpper();
                        main.uiParameters.par_info_pannel_details.Text = var_details;
                        main.uiParameters.par_info_icon.Visibility = Visibility.Visible;
                        break;
                    }
                }
            }
            else
            {
                main.uiParameters.uiAddingNameText.Text = "Parameter Names";
                main.uiParameters.parameter_details_pannel_change_type.Text = "[Multiple Values]";

                // The `as` cast yields null when nothing is selected, which the null checks below
                // rely on.
                string selected_set = main.uiParameters.uiParameterSetGroup.SelectedItem as string;

                if (selected_set != null)
                {
                    string all_names = "";
                    // Indexing [0] needs the set to hold at least one parameter. Later names are
                    // appended with ", ", giving for example "p1, p2, p3".
                    all_names = all_names + main.parameterGroupsSets[selected_set][0].name;
                    foreach (parameter par in main.parameterGroupsSets[selected_set].Skip(1))
                    {
                        all_names = all_names + ", " + par.name;
                    }
                    main.uiParameters.parameter_details_pannel_name.Text = all_names;
                }
                else
                {
                    main.uiParameters.parameter_details_pannel_name.Text = String.Empty;
                }

                main.uiParameters.parameter_details_pannel_value.Text = "[Multiple Values]";
                main.uiParameters.parameter_details_pannel_members.Text = "All";
                main.uiParameters.parameter_details_pannel_ramge.Text = "[Multiple Values]";

                main.uiParameters.ui_parameter_dtails_grid.Visibility = Visibility.Visible;
                main.uiParameters.ui_number_of_parameters.Visibility = Visibility.Hidden;

                if (selected_set != null)
                {
                    string par_change_details = "";

                    main.uiParameters.par_info_pannel_name.Text = selected_set;
                    // Each entry reads "name (change type in lower case; min: x; max: y)", and
                    // entries are joined with ", " in set order.
                    par_change_details = par_change_details + $"{main.parameterGroupsSets[selected_set][0].name} ({main.parameterGroupsSets[selected_set][0].change_type.ToLower()}; min: {main.parameterGroupsSets[selected_set][0].minimum}; max: {main.parameterGroupsSets[selected_set][0].maximum})";

                    foreach (parameter par in main.parameterGroupsSets[selected_set].Skip(1))
                    {
                        par_change_details = par_change_details + $", {par.name} ({par.change_type.ToLower()}; min: {par.minimum}; max: {par.maximum})";
                    }
                    main.uiParameters.par_info_pannel_details.Text = $"{par_change_details}{Environment.NewLine}{Environment.NewLine}To change this list, you can modify the file at{Environment.NewLine}{settings.AppBaseDirectory}\\assets\\config\\pars\\parameterGroupSets.csv";
                    main.uiParameters.par_info_icon.Visibility = Visibility.Visible;
                }
                else
                {
                    main.uiParameters.par_info_pannel_name.Text = "";
                    main.uiParameters.par_info_icon.Visibility = Visibility.Hidden;
                }
            }
            });
        }
        /// <summary>
        /// Handler for a process's DataReceivedEventArgs, matching the ErrorDataReceived signature.
        /// It can run on a pool thread, so the main window is fetched through the dispatcher.
        /// </summary>
        public static void calibrationErrorHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            MainWindow mainwindow = Application.Current.Dispatcher.Invoke(() =>
            {
                return (MainWindow)Application.Current.MainWindow;
            });

            string cleanedString = "";
            try
            {
                // All whitespace is stripped so the prefix test below is not affected by spacing.
                // At end of stream outLine.Data is null, Regex.Replace throws
                // ArgumentNullException, the catch swallows it, and cleanedString stays "", which
                // matches no error prefix.
                cleanedString = Regex.Replace(outLine.Data, @"\s+", "");
            }
            catch (Exception)
            {

            }

            if (mainwindow != null)
            {
                if (mainwindow.cancelAutomaticCalibrationToken != null)
                {
                    if (mainwindow.cancelAutomaticCalibrationToken.IsCancellationRequested)
                    {
                        // If cancellation was requested, the sending process is killed and
                        // awaited on a separate task, and the line is not checked for errors.
                        Process process = sendingProcess as Process;

                        if (!process.HasExited)
                        {
                            process.Kill();
                            // WaitForExit runs on a separate task so this handler does not block
                            // while the killed process shuts down.
                            System.Threading.Tasks.Task.Run(() => process.WaitForExit());
                        }
                        return;
                    }
                }
            }

            // Only a line whose whitespace-free text starts with "ntdll.dll" opens the dialog;
            // every other stderr line is ignored.
            if (cleanedString.StartsWith("ntdll.dll"))
            {
                showInfoDialog("An error occurred while running SWAT+" + 
                               Environment.NewLine + "in one or more of the proccesses" + 
                               Environment.NewLine + "Calibration will continue in the other processes" + 
                               Environment.NewLine + Environment.NewLine + "If it still fails, please run SWAT+ in PowerShell to see if it runs", "Error", "error", "ok", -1, -1);
            }
        }
        
        /// <summary>
        /// Maps a one-based change type id: 1 Percent, 2 Relative, 3 Replace. Any other value, 0
        /// included, falls back to "Percent".
        /// </summary>
        public static string get_parameter_change_type(int obj_type_id)
        {
            switch (obj_type_id)
            {
                case 1: return "Percent";
                case 2: return "Relative";
                case 3: return "Replace";
                default: return "Percent";
            }
        }

        /// <summary>
        /// Decides whether the add-parameter button may be enabled, sets its IsEnabled to match,
        /// and returns the same flag. Because Dispatcher.Invoke is synchronous, status__ holds its
        /// final value by the time it is returned.
        /// </summary>
        public static bool check_status_par_addition()
        {
            bool status__ = false;

            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;

                if (main.uiParameters.uiSetsSwitch.IsChecked == false)
                {
                    // Single mode needs a group, a name and a change type selected, plus non-empty
                    // minimum and maximum text. The text is only checked for emptiness here, not
                    // parsed.
                    if (main.uiParameters.ui_parameter_group.SelectedIndex > -1 && main.uiParameters.ui_parameter_name.SelectedIndex > -1 && main.uiParameters.ui_parameter_change_type.SelectedIndex > -1 && !string.IsNullOrEmpty(main.uiParameters.ui_parameter_minimum.Text) && !string.IsNullOrEmpty(main.uiParameters.ui_parameter_maximum.Text))
                    {
                        // Both states of the objects switch give true, so the switch does not
                        // change the outcome.
                        if (main.uiParameters.ui_par_objects_switch.IsChecked == false)
                        {
                            status__ = true;
                        }
                        else
                        {
                            status__ = true;
                        }
                    }
                }
                else
                {
                    // Set mode needs IsChecked to be exactly true; an indeterminate (null) switch
                    // leaves the status false.
                    if (main.uiParameters.uiSetsSwitch.IsChecked == true)
                    {
                        if (main.uiParameters.uiParameterSetGroup.SelectedIndex > -1)
                        {
                            status__ = true;
                        }
                    }
                }

                if (status__)
                {
                    main.uiParameters.ui_parameters_add_parameter_button.IsEnabled = true;
                }
                else if (!status__)
                {
                    main.uiParameters.ui_parameters_add_parameter_button.IsEnabled = false;
                }
            });
            return status__;
        }

        /// <summary>
        /// Parses with the current culture. With both flags set, the string must parse as both int
        /// and float: "12" passes and "3.5" fails. With only isFloat set, "3.5" passes. With
        /// neither flag set, the result is always false.
        /// </summary>
        public static bool isValidNumber(string str, bool isInteger, bool isFloat)
        {
            bool isInt = int.TryParse(str, out int intResult);

            // Attempt to parse as a float
            bool isFloa = float.TryParse(str, out float floatResult);

            // Check based on the provided criteria
            if (isInteger && isFloat)
            {
                return isInt && isFloa; // Valid if both are true
            }
            else if (isInteger)
            {
                return isInt; // Valid if it's an integer
            }
            else if (isFloat)
            {
                return isFloa; // Valid if it's a float
            }

            return false; // Invalid if neither is true
        }

        /// <summary>
        /// Steps from startDate one calendar month at a time while the date is no later than
        /// endDate, collecting each year string once. For Nov 2020 to Feb 2021 it visits four
        /// months and collects "2020" and "2021". If startDate is after endDate, the loop does not
        /// run.
        /// </summary>
        public static void GetMonthsAndYearsWithLabels(DateTime startDate, DateTime endDate)
        {
            ObservableCollection<MonthlyData> monthsAndYears = new ObservableCollection<MonthlyData>();
            HashSet<string> uniqueYears = new HashSet<string>();

            // Loop from start date to end date, incrementing by 1 month
            for (DateTime date = startDate; date <= endDate; date = date.AddMonths(1))
            {
                string year = date.Year.ToString();

                string doyLabel = date.Month.ToString();

                // Add the year to the unique list if it's not already present
                if (!uniqueYears.Contains(year))
                {
                    uniqueYears.Add(year);
                }
            }
        }

        /// <summary>
        /// Converts a one-based timestep index into a time of day by splitting 24 hours evenly.
        /// With 24 steps, index 3 becomes 2 and gives 02:00. With 48 steps, index 4 becomes 3,
        /// giving 0.5 × 3 = 1.5 hours, which is 01:30. The value held in totalMinutes is in hours.
        /// </summary>
        private static TimeSpan GetTimeSpanForTimestep(int totalTimesteps, int currentTimestep)
        {
            // This will ensure the timestep starts from 0
            currentTimestep--;
            var totalMinutes = (24.0 / totalTimesteps) * currentTimestep;
            int hours = (int)totalMinutes;
            // The fractional hour is truncated to whole minutes; seconds are always zero.
            int minutes = (int)((totalMinutes - hours) * 60);
            return new TimeSpan(hours, minutes, 0);
        }

        /// <summary>
        /// Counts how many steps of the given length fit in 1440 minutes, truncating. A 60-minute
        /// step gives 24 and a 7-minute step gives 205.
        /// </summary>
        public static int GetNumberOfTimesteps(TimeSpan timestepDuration)
        {
            var totalMinutesInDay = TimeSpan.FromHours(24).TotalMinutes;
            return (int)(totalMinutesInDay / timestepDuration.TotalMinutes);
        }

        /// <summary>
        /// Reads the scenario's output file for one extraction object and returns its values keyed
        /// by date. An empty file returns null rather than an empty dictionary.
        /// </summary>
        public static Dictionary<DateTime, double> extract_simulated(extraction_object current_extr_object, project pr)
        {
            Dictionary<DateTime, double> extraction_Line = new Dictionary<DateTime, double>();

            string[] all_lines__ = read_from((System.IO.Path.GetFullPath($"{pr.base_path}\\{pr.scenario[pr.current_scenario].scenario_txtinout}\\{current_extr_object.full_filename}")));
            // The sub-daily step is taken as minutes, or as hours multiplied by 60. For any other
            // time unit it stays 0 and numberOfTimesteps is not used later.
            int time_step = 0;
            if (pr.scenario[pr.current_scenario].run_options.time_units == "Minutes")
            {
                time_step = pr.scenario[pr.current_scenario].run_options.subdaily_timestep;
            }
            else if (pr.scenario[pr.current_scenario].run_options.time_units == "Hours")
            {
                time_step = pr.scenario[pr.current_scenario].run_options.subdaily_timestep * 60;
            }

            int numberOfTimesteps = GetNumberOfTimesteps(new TimeSpan(0, 0, time_step, 0));
            if (all_lines__.Length == 0)
            {
                return null;
            }
            else
            {
                // The first three lines are skipped as header. Fields come from
                // splitStringBySpace: 1 is month, 2 is day, 3 is year, and 5 or 6 holds the object
                // identifier.
                for (int i = 3; i < all_lines__.Length; i++)
                {
                    string[] row_space_split__ = splitStringBySpace(all_lines__[i]);

                    // Add to check for the correct object
                    Tuple<int, string> numberCount;
                    // When field 5 is "0", the identifier is read from field 6 instead.
                    if (row_space_split__[5] != "0")
                    {
                        numberCount = ExtractNumberAndCountLetters(row_space_split__[5]);
                    }
                    else
                    {
                        numberCount = ExtractNumberAndCountLetters(row_space_split__[6]);
                    }

                    // A row is kept only if its identifier has at most three non-digit characters
                    // and its first digit run equals object_number. For example, "x105" gives one
                    // non-digit and number "105".
                    if (numberCount.Item1 <= 3)
                    {
                        // int.Parse throws if the identifier holds no digits, because the
                        // extracted number is then an empty string.
                        if (int.Parse(numberCount.Item2) == current_extr_object.object_number)
                        {
                            int day = int.Parse(row_space_split__[2]);
                            int month = int.Parse(row_space_split__[1]);
                            int year = int.Parse(row_space_split__[3]);
                            TimeSpan timestepDuration = TimeSpan.Zero;
                            // Build the date depending on the monitoring interval timestep
                            if (current_extr_object.timestep == "Monthly")
                            {
                                day = 1;
                            }
                            else if (current_extr_object.timestep == "Yearly" || current_extr_object.timestep == "Average")
                            {
                                // The average annual row, printed on the run's last day, is keyed
                                // on 1 January of its year as an average observation is.
                                day = 1;
                                month = 1;
                            }
                            else if (current_extr_object.timestep == "Sub Daily")
                            {
                                // For sub-daily output, field 6 is read as the one-based step
                                // within the day and turned into a time offset. For example, step
                                // 3 of 24 is added as 02:00.
                                timestepDuration = GetTimeSpanForTimestep(numberOfTimesteps, int.Parse(row_space_split__[6]));
                            }
                            DateTime dateTime = new DateTime(year, month, day);
                            dateTime = dateTime.Add(timestepDuration);
                            // The value comes from the column index stored on the extraction
                            // object and is parsed with double.Parse under the current culture.
                            extraction_Line[dateTime] = double.Parse(row_space_split__[current_extr_object.column]);
                        }
                    }
                }

                return extraction_Line;
            }
        }

        /// <summary>
        /// Lays the observed array onto dates starting from sim_st. A time_step_id of 2 returns an
        /// empty dictionary, 0 is treated as daily, and any other id as yearly.
        /// </summary>
        public static Dictionary<DateTime, double> extract_observed(time_sim current_tim, float[] observed, project pr)
        {
            Dictionary<DateTime, double> observedProcessData = new Dictionary<DateTime, double>();
            DateTime current_start = current_tim.sim_st;

            if (current_tim.time_step_id != 2)
            {
                if (current_tim.time_step_id == 0) // daily observation files
                {
                    int days_in_month = DateTime.DaysInMonth(current_start.Year, current_start.Month);
                    int day_counter = 0;
                    int month_counter = 0;
                    bool start_reset_done = false;

                    // Before assigning any value, the loop advances current_start one month eleven
                    // times while holding i in place, since i = i - 1 cancels the loop's
                    // increment. For sim_st 2000-01-01 the first value lands on 1 December 2000,
                    // with nrml.increase_year_counter added to the year.
                    for (int i = observed.GetLowerBound(0); i <= observed.GetUpperBound(0); i++)
                    {
                        if (month_counter == 11)
                        {
                            day_counter++;

                            // Days are numbered from 1 within current_start's month. When
                            // day_counter reaches the month's length, the counter resets and the
                            // month advances, so the values run on continuously across month ends.
                            observedProcessData[new DateTime(current_start.Year + nrml.increase_year_counter, current_start.Month, day_counter)] = observed[i];

                            if (day_counter >= days_in_month)
                            {
                                day_counter = 0;
                                current_start = current_start.AddMonths(1);
                                days_in_month = DateTime.DaysInMonth(current_start.Year, current_start.Month);
                            }
                            else if ((day_counter == 1 && i == 0 && !start_reset_done) && (pr.scenario[pr.current_scenario].run_options.time_units == "Days" ||
                                                                      pr.scenario[pr.current_scenario].run_options.time_units == "Hours" ||
                                                                      pr.scenario[pr.current_scenario].run_options.time_units == "Minutes") && (pr.scenario[pr.current_scenario].run_options.day_start > 0 || pr.scenario[pr.current_scenario].run_options.yrc_start > 0))
                            {
                                day_counter = 0;
                                current_start = current_start.AddMonths(1);
                                days_in_month = DateTime.DaysInMonth(current_start.Year, current_start.Month);
                                i = -1; // reset the observed list indexer to 0
                                month_counter = 0;
                                start_reset_done = true;
                            }
                        }
                        else
                        {
                            month_counter++;
                            day_counter = 0;
                            current_start = current_start.AddMonths(1);
                            days_in_month = DateTime.DaysInMonth(current_start.Year, current_start.Month);
                            i = i - 1;
                        }

                    }
                }
                else // yearly observation files
                {
                    // Yearly values are keyed on 1 January. Without the day-start condition, the
                    // year is offset by skip_years and times_no_print: start 2000, skip_years 2,
                    // times_no_print 1 puts index 0 on 2003-01-01. With the condition, index i is
                    // keyed on start year plus i.
                    if (!((pr.scenario[pr.current_scenario].run_options.time_units == "Days" ||
                                                                      pr.scenario[pr.current_scenario].run_options.time_units == "Hours" ||
                                                                      pr.scenario[pr.current_scenario].run_options.time_units == "Minutes") && (pr.scenario[pr.current_scenario].run_options.day_start > 0 || pr.scenario[pr.current_scenario].run_options.yrc_start > 0)))
                    {
                        for (int i = observed.GetLowerBound(0); i <= observed.GetUpperBound(0); i++)
                        {
                            observedProcessData[new DateTime(i + pr.scenario[pr.current_scenario].run_options.skip_years + pr.scenario[pr.current_scenario].run_options.times_no_print + current_start.Year, 1, 1)] = observed[i];
                        }
                    }
                    else
                    {
                        for (int i = observed.GetLowerBound(0); i <= observed.GetUpperBound(0); i++)
                        {
                            observedProcessData[new DateTime(i + current_start.Year, 1, 1)] = observed[i];
                        }
                    }
                }
            }
            return observedProcessData;
        }

        /// <summary>
        /// Returns the number of non-digit characters and the first run of digits. For "ab12c3"
        /// that is (3, "12"). Input with no digits gives an empty number string.
        /// </summary>
        public static Tuple<int, string> ExtractNumberAndCountLetters(string input)
        {
            // Regular expression to match number
            Regex numberRegex = new Regex(@"\d+");
            string number = numberRegex.Match(input).Value;

            // Regular expression to count letters
            Regex lettersRegex = new Regex(@"\D");
            int letterCount = lettersRegex.Matches(input).Count;

            return Tuple.Create(letterCount, number);
        }

        /// <summary>
        /// Returns the first run of digits in the input, or an empty string when there is none.
        /// </summary>
        public static string ExtractNumber(string input)
        {
            // Regular expression to match number
            Regex numberRegex = new Regex(@"\d+");
            string number = numberRegex.Match(input).Value;

            return number;
        }
        /// <summary>
        /// Static readonly lock objects, so every caller in the process that locks on one of them
        /// shares the same instance.
        /// </summary>
        private static readonly object _projectSaveLock = new object();
        private static readonly object _calibrationResumeLock = new object();


        /// <summary>
        /// Takes the text before the first comma and uses its last space-separated token as the
        /// version. For example, "Tool 1.2.3, x" gives 1.2.3. A token that is not a valid version
        /// makes the Version constructor throw.
        /// </summary>
        internal static Version ParseVersion(string input)
    {
      return new Version(input.Split(',')[0].Split(' ').Last());
    }

    }

}
