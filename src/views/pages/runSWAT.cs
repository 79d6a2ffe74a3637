/*
 * Code-behind for the page that edits the current scenario's run settings, creates and removes
 * scenarios, and starts or stops a model run. Each handler reaches the project through the main
 * window, reads one or more controls, and writes the result into
 * main.current_project.scenario[main.current_project.current_scenario]. Most handlers then persist
 * the project through toolboxFunctions.update_project or save_project and refresh the page through
 * bindToGUI. Creating a scenario copies the source scenario's txt files off the UI thread,
 * reporting progress, and then adds a new dictionary entry keyed by the trimmed name. The run
 * button starts or stops a run depending on the shared main.is_swat_running flag, and it checks
 * the calibration and sensitivity flags first. Every write assumes current_scenario is an existing
 * key in the scenario dictionary.
 */
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.views.controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SWATPlusToolbox.modules.dataStructures;
using dataStructures = SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for runSWAT.xaml
    /// </summary>
    public partial class runSWAT : UserControl
    {
        /// <summary>
        /// Holds the last state of the subdaily switch as read by update_print_settings, which
        /// copies it into run_options.enable_subdaily straight away; no other code here reads it.
        /// </summary>
        bool enable_subdaily;
        /// <summary>
        /// Holds the last state of the CSV print switch; update_print_settings sets it and copies
        /// it into run_options.print_csv in the same call.
        /// </summary>
        bool print_csv;

        public runSWAT()
        {
            // Builds the named controls from the XAML, so it must run before any handler touches
            // ui_* fields.
            InitializeComponent();
        }

        /// <summary>
        /// Only re-binds this page through bindToGUI.bindRunSWATPage; unlike some handlers, it does
        /// not call update_project itself.
        /// </summary>
        private void updateUI()
        {
            // Callers invoke this after a change, and also after rejecting an input, so the page
            // shows the project values again.
            bindToGUI.bindRunSWATPage();
        }

        /// <summary>
        /// Maps a checkbox Tag of the form "&lt;object&gt;_&lt;period&gt;" onto one flag of the
        /// current scenario's print_settings, then saves the project with save_project. For
        /// example, "wbLsu_month" sets print_settings.wb_lsu.monthly and "channel_aa" sets
        /// channel.annual_average. A null or empty tag returns before anything is saved. A tag
        /// whose parts match none of the names leaves every flag unchanged, but the project is
        /// still saved. Only the first two underscore-separated parts are read, so extra parts are
        /// ignored.
        /// </summary>
        private void setPrintStatus(string tagValue, bool newCheckState)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);

            //Set the print status of the object to true or false
            if (tagValue == null)
            {
                // Null is checked separately from "" because Split would throw on a null
                // reference.
                return;
            }
            if (tagValue == "")
            {
                return;
            }
            // The text before the first underscore picks the output object; "pltHru_year" gives
            // "pltHru".
            string item1 = tagValue.Split('_')[0];
            // The second part picks the period: "subday", "day", "month", "year" or "aa"; any
            // other text matches no branch.
            string item2 = tagValue.Split('_')[1];
            // The object checks are separate ifs rather than else-ifs, but the names are all
            // different, so at most one block runs for a given tag.
            if (item1 == "channel")
            {
                // Each object block maps the same five period words onto subdaily, daily, monthly,
                // yearly and annual_average, in that order.
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.annual_average = newCheckState;
                }
            }
            // Same five-way period mapping as the channel block, written to
            // print_settings.reservoir.
            if (item1 == "reservoir")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.annual_average = newCheckState;
                }
            }
            // Same mapping, written to print_settings.aquifer.
            if (item1 == "aquifer")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.annual_average = newCheckState;
                }
            }
            // The tag word "pltHru" writes to the plt_hru settings; the tag prefixes are
            // camel-case while the settings members use underscores.
            if (item1 == "pltHru")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.annual_average = newCheckState;
                }
            }
            // "pltLsu" maps to print_settings.plt_lsu.
            if (item1 == "pltLsu")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.annual_average = newCheckState;
                }
            }
            // "pltBasin" maps to print_settings.plt_basin.
            if (item1 == "pltBasin")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.annual_average = newCheckState;
                }
            }
            // "nutHru" maps to print_settings.nut_hru; the nut, wb and plt groups each come in
            // hru, lsu and basin forms.
            if (item1 == "nutHru")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.annual_average = newCheckState;
                }
            }
            // "nutLsu" maps to print_settings.nut_lsu.
            if (item1 == "nutLsu")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.annual_average = newCheckState;
                }
            }
            // "nutBasin" maps to print_settings.nut_basin.
            if (item1 == "nutBasin")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.annual_average = newCheckState;
                }
            }
            // "wbHru" maps to print_settings.wb_hru.
            if (item1 == "wbHru")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.annual_average = newCheckState;
                }
            }
            // "wbLsu" maps to print_settings.wb_lsu.
            if (item1 == "wbLsu")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.annual_average = newCheckState;
                }
            }
            // "wbBasin" is the last object checked; after it, the project is saved whether or not
            // any flag changed.
            if (item1 == "wbBasin")
            {
                if (item2 == "subday")
                {
                    //set subday to true or false
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.subdaily = newCheckState;
                }
                else if (item2 == "day")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.daily = newCheckState;
                }
                else if (item2 == "month")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.monthly = newCheckState;
                }
                else if (item2 == "year")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.yearly = newCheckState;
                }
                else if (item2 == "aa")
                {
                    main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.annual_average = newCheckState;
                }
            }
            //Save this as the current_project
            toolboxFunctions.save_project(main.current_project);
        }

        //event handlers
        private async void create_new_scenario(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);

            // Validation runs in a fixed order: name present, name unused, parent directory
            // present, TxtInOut name present, reserved path, reserved name. Each failure shows a
            // dialog and returns before the button changes or any file is copied. Replace only
            // strips spaces, so a name made only of spaces counts as empty.
            if(ui_scenario_create_new_name.Text.Replace(" ", string.Empty) == "")
            {
                toolboxFunctions.showInfoDialog("Enter a name for this scenario", "Information", "information", "ok", -1, -1);
                return;
            }

            //check if name is already taken
            ObservableCollection<string> scenario_names = new ObservableCollection<string>(main.current_project.scenario.Keys);
            // The check uses the trimmed text, and the key added further down uses the same
            // trimmed text. The comparison is also case-sensitive, so "Run1" and
            // "run1" can both exist.
            if (scenario_names.Contains(ui_scenario_create_new_name.Text.Trim()))
            {
                // No folder or entry has been created at this point, so returning leaves the
                // project untouched.
                toolboxFunctions.showInfoDialog("This scenario Name is already in use", "Information", "information", "ok", -1, -1);
                return;
            }

            // The parent directory becomes one folder level under base_path\scenarios.
            if (ui_scenario_parent_directory.Text.Replace(" ", string.Empty) == "")
            {
                toolboxFunctions.showInfoDialog("Enter a parent directory name for this scenario", "Information", "information", "ok", -1, -1);
                return;
            }

            // The TxtInOut name becomes the folder level below the parent directory, and that
            // folder receives the copied files.
            if (ui_scenario_create_txtinout_name.Text.Replace(" ", string.Empty) == "")
            {
                toolboxFunctions.showInfoDialog("Enter a TxtInOut directory name for this scenario", "Information", "information", "ok", -1, -1);
                return;
            }

            // Both parts are trimmed and lower-cased, so " default " with "TXTINOUT" is refused,
            // which blocks the destination scenarios\Default\TxtInOut. Either word on its own is
            // accepted.
            if (ui_scenario_parent_directory.Text.Trim().ToLower() == "default" && ui_scenario_create_txtinout_name.Text.Trim().ToLower() == "txtinout")
            {
                toolboxFunctions.showInfoDialog("Cannot use 'Default' as parent directory and 'TxtInOut' as TxtInOut directory", "Scenario path not allowed!", "information", "ok", -1, -1);
                return;
            }

            // This check ignores case, unlike the uniqueness check above, so "DEFAULT" and
            // "Default" are both refused here even if no such key exists.
            if (ui_scenario_create_new_name.Text.Trim().ToLower() == "default")
            {
                toolboxFunctions.showInfoDialog("Cannot use 'Default' as a scenario name", "Scenario name not allowed!", "information", "ok", -1, -1);
                return;
            }

            //Display progress bar
            ui_indeterminate_create_scenario_button_progress.Visibility = Visibility.Visible;
            // The upper label is hidden and the lower label reads "Wait..." while the copy runs;
            // both are restored after the new scenario is added.
            ui_create_scenario_btn_text_upper.Visibility = Visibility.Collapsed;
            ui_create_scenario_btn_text_lower.Text = "Wait...";

            //Get the source_scenario key from the combobox
            string source_scenario_key = (string)main.uiRunSWAT.cloneScenarioSRC.SelectedItem;
            // This read does not affect the rest of the method; the clone source comes from
            // cloneScenarioSRC.
            string current_scenario = (string)main.uiRunSWAT.ui_selected_scenario.SelectedItem;

            // Base source and destination paths
            string sourcePath = Path.GetFullPath(Path.Combine(main.current_project.base_path, main.current_project.scenario[source_scenario_key].scenario_txtinout)) ?? "";
            // The destination is base_path\scenarios\<parent>\<txtinout>. For example, base_path
            // C:\proj with parent "Dry" and TxtInOut name "TxtInOut" gives
            // C:\proj\scenarios\Dry\TxtInOut. GetFullPath normalises any ".." or mixed separators.
            string descPath = Path.GetFullPath(Path.Combine(main.current_project.base_path, "scenarios\\" + ui_scenario_parent_directory.Text.Trim() + "\\" + ui_scenario_create_txtinout_name.Text.Trim())) ?? "";

            // Run the directory creation off the UI thread
            await Task.Run(() =>
            {
                // The copy runs on a thread-pool thread with a "txt" filter argument. The await
                // returns to the UI thread, so the steps after it can touch controls directly.
                toolboxFunctions.copyDirectoryFiles(sourcePath, descPath, "txt", (counter, total) =>
                {
                    // A zero total skips the progress update, which also avoids a division by
                    // zero. For example, 3 of 12 files gives 25.
                    if (total != 0)
                    {
                        double progressValue = (counter / (double)total) * 100;

                        // The callback runs on the worker thread, so the progress value must be
                        // applied through the page's Dispatcher. Invoke blocks the copy until the
                        // UI has taken the value.
                        this.Dispatcher.Invoke(() =>
                        {
                            ui_indeterminate_create_scenario_button_progress.Value = progressValue; // update UI-bound property here
                        });

                        // This progress line goes to the console only; the dialog-free UI feedback
                        // is the progress value set just above.
                        Console.WriteLine($"Progress: {counter} of {total} files copied.");
                    }
                });
            });

            //init a default scenario
            dataStructures.scenario_properties testScenario = toolboxFunctions.init_scenario(ui_scenario_create_new_name.Text.Trim(), Path.GetFullPath(descPath), ui_scenario_parent_directory.Text.Trim(), ui_scenario_create_txtinout_name.Text.Trim());

            //if the scenario is not default, clone the source scenario
            if (source_scenario_key.ToLower() != "default")
            {
                // When the source is not "default", the fresh scenario from init_scenario is
                // discarded. It is replaced by a deep copy of the source, so run and print
                // settings carry over, and only the path and name are overwritten. A source named
                // "Default" in any case keeps the init_scenario result.
                testScenario = toolboxFunctions.DeepClone(main.current_project.scenario[source_scenario_key]);
                // The clone stores the path relative to base_path, which is the same form
                // sourcePath resolves above; init_scenario, by contrast, received the full
                // descPath.
                testScenario.scenario_txtinout = "scenarios\\" + ui_scenario_parent_directory.Text.Trim() + "\\" + ui_scenario_create_txtinout_name.Text.Trim();
                // The clone's name is set to the same trimmed text used as the dictionary key.
                // removeScenario later removes by scenario_name, so the two must stay equal.
                testScenario.scenario_name = ui_scenario_create_new_name.Text.Trim() ?? "";
            }
            //add the default scenario to the current project
            main.current_project.scenario.Add(ui_scenario_create_new_name.Text.Trim(), testScenario);

            //reset the text boxes
            ui_scenario_create_new_name.Text = "";
            // All three boxes are cleared only after the entry has been added, so a later click
            // cannot reuse the same name.
            ui_scenario_parent_directory.Text = "";
            ui_scenario_create_txtinout_name.Text = "";

            //update the UI
            toolboxFunctions.update_project(main.current_project);

            //Hide the progress bar
            ui_indeterminate_create_scenario_button_progress.Visibility = Visibility.Collapsed;
            // The button returns to its idle look only after the project has been updated.
            ui_create_scenario_btn_text_upper.Visibility = Visibility.Visible;
            ui_create_scenario_btn_text_lower.Text = "Scenario";

            //rebind all
            main.currentScenarios = new ObservableCollection<dataStructures.scenario_properties>(main.current_project.scenario.Values);
            // currentScenarios is replaced with a new collection rather than changed in place, and
            // bindAll then rebinds every page to the new list.
            bindToGUI.bindAll();
        }

        /// <summary>
        /// A cleared date picker leaves run_date_start as it was and only refreshes the page.
        /// Otherwise the picked date is stored. This handler does not call update_project.
        /// </summary>
        private void update_project_start_date(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            if (ui_run_model_start_date.SelectedDate == null)
            {
                updateUI();
                return;
            }
            // The cast from DateTime? cannot fail here, because the null case returned above.
            main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start = (DateTime)ui_run_model_start_date.SelectedDate;
            updateUI();
        }

        /// <summary>
        /// Mirrors update_project_start_date for the end date. Whether start comes after end is
        /// checked only when a run begins.
        /// </summary>
        private void update_project_end_date(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            if (ui_run_model_end_date.SelectedDate == null)
            {
                updateUI();
                return;
            }
            // The end date is stored as picked, with no check against the start date here.
            main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end = (DateTime)ui_run_model_end_date.SelectedDate;
            updateUI();
        }

        /// <summary>
        /// int.TryParse accepts surrounding whitespace and a sign, so " 2 " stores 2 and "-1"
        /// stores -1. Empty or non-numeric text such as "abc" leaves run_warmup unchanged and only
        /// refreshes the page.
        /// </summary>
        private void update_project_warmup(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            if (!int.TryParse(ui_run_model_warmup_period.Text, out int run_warmup))
            {
                updateUI();
                return;
            }
            // The parsed value is stored without a range check.
            main.current_project.scenario[main.current_project.current_scenario].run_options.run_warmup = run_warmup;
            updateUI();
        }

        private void update_run_timestep(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            // This handler fires on DropDownClosed even when nothing is selected. In that case
            // feSource is null and the handler returns without changes.
            var comboBox = sender as ComboBox;
            // The selected item is read as a ComboBoxItem so its Tag can be used.
            FrameworkElement feSource = comboBox.SelectedItem as ComboBoxItem;
            if (feSource == null)
            {
                return;
            }
            // The tag holds an interval and its units separated by a space. For example, a tag "30
            // minute" gives a subdaily_timestep of 30 and time_units of "minute".
            var selectItemTag = feSource.Tag.ToString();
            // Split the selectItemTag into timeInterval and timeUnits
            int timeInterval = int.Parse(toolboxFunctions.splitStringBySpace(selectItemTag)[0]);
            string timeUnits = toolboxFunctions.splitStringBySpace(selectItemTag)[1];

            // Both values are written together, so the step and its units always come from the
            // same tag.
            main.current_project.scenario[main.current_project.current_scenario].run_options.subdaily_timestep = timeInterval;
            main.current_project.scenario[main.current_project.current_scenario].run_options.time_units = timeUnits;
            updateUI();
        }

        /// <summary>
        /// Both combo boxes are read on every call, whichever one raised the event. A combo with no
        /// ComboBoxItem selected leaves its stored method unchanged. The stored value is the item's
        /// Content text.
        /// </summary>
        private void update_run_options(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            ComboBoxItem routingMethod = ui_run_model_routing_method.SelectedItem as ComboBoxItem;
            ComboBoxItem petMethod = ui_run_model_pet_method.SelectedItem as ComboBoxItem;
            // The null checks use the as-casts above, which also give null when the selected item
            // is not a ComboBoxItem.
            if (routingMethod != null)
            {
                main.current_project.scenario[main.current_project.current_scenario].run_options.routing_method = ((ComboBoxItem)ui_run_model_routing_method.SelectedItem).Content.ToString();
            }
            if (petMethod != null)
            {
                main.current_project.scenario[main.current_project.current_scenario].run_options.pet_method = ((ComboBoxItem)ui_run_model_pet_method.SelectedItem).Content.ToString();
            }
            // The project is saved before the page refresh, so the page is rebuilt from what was
            // just stored.
            toolboxFunctions.update_project(main.current_project);
            updateUI();
        }

        /// <summary>
        /// Every call re-reads the subdaily switch and the CSV switch, whatever control raised it,
        /// and stores both in run_options. Only when the sender is a CheckBox (or derives from one)
        /// is its Tag passed to setPrintStatus to change a single print_settings flag.
        /// </summary>
        private void update_print_settings(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);

            //Set the subdaily to true or false
            if (ui_run_model_subdaily_switch.IsChecked == true)
            {
                //set subday to true or false
                enable_subdaily = true;
            }
            else
            {
                // IsChecked is a nullable bool, so both false and the indeterminate null state
                // count as off.
                enable_subdaily = false;
            }
            // The field is written to the current scenario at once, so switching scenarios never
            // carries it over unsaved.
            main.current_project.scenario[main.current_project.current_scenario].run_options.enable_subdaily = enable_subdaily;

            //Set the print_table to true or false
            if (ui_run_model_print_csv.IsChecked == true)
            {
                //set print_table to true or false
                print_csv = true;
            }
            else
            {
                // As with subdaily, a null IsChecked stores false.
                print_csv = false;
            }
            // print_csv is stored even when the event came from an unrelated print checkbox, so it
            // stays in step with its switch.
            main.current_project.scenario[main.current_project.current_scenario].run_options.print_csv = print_csv;

            //If this is a checkbox, get the tag

            if (sender as CheckBox != null)
            {
                // The CheckBox is the one that fired the event, not necessarily one of the two
                // switches read above.
                CheckBox cb = sender as CheckBox;
                //Set the print_table to true or false
                bool newCheckState = false;
                // A null IsChecked maps to false, as for the switches.
                if (cb.IsChecked == true)
                {
                    //set print_table to true or false
                    newCheckState = true;
                }
                else
                {
                    newCheckState = false;
                }
                //Set the variable in the project file
                var selectItemTag = cb.Tag.ToString();
                // setPrintStatus saves the project with save_project, and update_project runs
                // right after, so this path persists the project twice.
                setPrintStatus(selectItemTag, newCheckState);
            }

            //Save the project and rebind
            toolboxFunctions.update_project(main.current_project);

            //update the UI
            bindToGUI.bindRunSWATPage();
        }

        /// <summary>
        /// Switching the scenario follows a set order. It stores the new key, copies that
        /// scenario's scenario_txtinout into current_txtinout, saves, re-initialises, loads results
        /// and refreshes. current_txtinout must change with current_scenario, because
        /// open_txtinout_dir resolves from it.
        /// </summary>
        private void update_current_scenario(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            // The list also closes with nothing selected; the current scenario then stays.
            if (ui_selected_scenario.SelectedItem == null)
            {
                // The existing key stays, so current_txtinout stays in step with it.
                return;
            }
            //Get the selected value in the combobox
            main.current_project.current_scenario = (string)ui_selected_scenario.SelectedItem;
            //set the txtinout path
            main.current_project.current_txtinout = main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout;
            //save the project and bind
            toolboxFunctions.update_project(main.current_project);
            // This runs only after the project already holds the new current_scenario and
            // current_txtinout and has been saved.
            toolboxFunctions.reInitScenario();
            // the model check pages show the new current scenario's output, if it has been run
            toolboxFunctions.loadModelCheckResults();
            // The refresh comes last so the page reflects every value set above.
            this.updateUI();
        }

        //open the txtinout directory
        private void open_txtinout_dir(object sender, RoutedEventArgs e)
        {
            //open the select txtinout with the default file explorer app
            // Get access to the MainWindow
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            try
            {
                // Explorer receives the absolute folder built from base_path and current_txtinout.
                // Only an exception from path resolution or from starting the process reaches the
                // catch.
                System.Diagnostics.Process.Start("explorer.exe", Path.GetFullPath(Path.Combine(main.current_project.base_path, main.current_project.current_txtinout)) ?? "");
            }
            catch (Exception)
            {
                // The message shows the current scenario's stored relative path, which
                // current_txtinout mirrors after update_current_scenario.
                toolboxFunctions.showInfoDialog("Failed to open TxtInOut" + System.Environment.NewLine + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout, "Information", "information", "ok", -1, -1);
            }
        }

        //change the SWAT+ executable version to run
        private void update_executable_selection(object sender, EventArgs e)
        {
            //main window
            MainWindow main = ((MainWindow)Application.Current.MainWindow);

            //retrieve the selected version from the combobox
            string version_string = (string)ui_run_model_rev_selection.SelectedItem;
            // A null selection and the "None" entry both store an empty exe_version; any other
            // entry is stored as shown. Because of this, the run label built later shows "()" when
            // no version is chosen.
            if (version_string != "None" && version_string != null)
            {
                main.current_project.exe_version = version_string;
            }
            else
            {
                // The empty string is the value the rest of the code sees for "no executable
                // chosen".
                main.current_project.exe_version = "";
            }
            //save the project and bind (needed even if rebind will happen later as the version is also set for previews)
            toolboxFunctions.update_project(main.current_project);
        }

        //toolbar button event handlers
        //run the SWAT+ model using the run button
        public void beginStopSwatPlusRun(object sender, RoutedEventArgs e)
        {
            // The main window's is_swat_running flag decides whether this click stops the active
            // run or tries to start a new one.
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            // When a run is active but this page's icon is not the stop icon, the click does
            // nothing at all.
            if (main.is_swat_running == true)
            {
                //Stop the SWAT+ run
                if (ui_run_model_run_icon.Kind == PackIconKind.StopCircleOutline)
                {
                    try
                    {
                        // Kill can throw, for example when the process has already exited. That
                        // exception is swallowed so the button and flags below still reset.
                        main.swatRunProcess.Kill();
                    }
                    catch (Exception)
                    {
                    }

                    // set button tool tip to original text
                    main.uiRunSWAT.ui_run_model_run_swat_plus.ToolTip = "Run SWAT+ with current settings";
                    // The manual calibration page's run button text and tooltip are reset too,
                    // because a stop here ends the shared run.
                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_button_text.Text = "Run SWAT+";
                    // set button tool tip to original text
                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_plus.ToolTip = "Run SWAT+ with current parameters";

                    // set icon back to play
                    ui_run_model_run_icon.Kind = PackIconKind.Play;
                    // set button properties back to indeterminate state=false
                    ButtonProgressAssist.SetIsIndeterminate(ui_run_model_run_swat_plus, false);

                    // The progress value is zeroed along with the indeterminate flag, so the next
                    // run starts from an empty bar.
                    ButtonProgressAssist.SetValue(ui_run_model_run_swat_plus, 0.0); // desired value

                    // change logical state
                    main.is_swat_running = false;
                    // Settings are enabled again only after the running flag has been cleared.
                    setSettingsState.enableSettings(true);
                }
            }
            else
            {
                //prevent calibration from running
                if (main.is_calibration_auto == true)
                {
                    // Start requests are refused, in this order, while automatic calibration,
                    // manual calibration or a sensitivity run is active; none of these refusals
                    // changes any state.
                    toolboxFunctions.showInfoDialog("Cannot run SWAT+ because" + System.Environment.NewLine + "calibration is running.", "Information", "information", "ok", -1, -1);
                    return;
                }
                if (main.is_calibration_manual == true)
                {
                    toolboxFunctions.showInfoDialog("Cannot Stop SWAT+ here because" + System.Environment.NewLine + "it is run from manual calibration.", "Information", "information", "ok", -1, -1);
                    return;
                }
                if (main.is_sensitivity_run == true)
                {
                    toolboxFunctions.showInfoDialog("Cannot run SWAT+ because" + System.Environment.NewLine + "sensitivity analysis is running.", "Information", "information", "ok", -1, -1);
                    return;
                }
                // Only a start date strictly after the end date is refused. Equal dates pass, for
                // example a one-day run from a date to itself.
                if (main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start > main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end)
                {
                    toolboxFunctions.showInfoDialog("Start Date cannot be in" + System.Environment.NewLine + "the future of the End Date", "Information", "information", "ok", -1, -1);

                    // Returning here leaves the button and settings untouched, because they are
                    // only changed after all checks pass.
                    return;
                }

                //disable settings while model is running
                setSettingsState.enableSettings(false);

                //Change the run play button for the SWAT model
                ui_run_model_run_icon.Kind = PackIconKind.StopCircleOutline;
                // set button properties to indeterminate
                ButtonProgressAssist.SetIsIndeterminate(ui_run_model_run_swat_plus, true);
                //set the progress bar to zero
                ButtonProgressAssist.SetValue(ui_run_model_run_swat_plus, 0.0); // desired value
                // set button tool tip to stop execute text
                main.uiRunSWAT.ui_run_model_run_swat_plus.ToolTip = "Stop SWAT+ run";
                // The label shows exe_version in parentheses; with no version chosen it reads
                // "Running SWAT+ () - Warming Up".
                main.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Running SWAT+ (" + main.current_project.exe_version + ") - Warming Up";


                // The flag is set before the run call, so a second click meanwhile takes the stop
                // path. The try block resets the progress readout, starts the run under the name
                // "swat_run_process" and rebinds. If any of that throws, the catch clears the
                // flag, re-enables settings, rebinds and shows an error dialog.
                main.is_swat_running = true;
                //Run a swat plus model
                try
                {
                    //resetting the run progress bar readout values
                    toolboxFunctions.set_run_progress_bar();
                    //start the model run
                    toolboxFunctions.runSWATPlus(main.current_project, main.current_project.current_scenario, "swat_run_process");

                    //rebind
                    bindToGUI.bindAll();

                }
                catch (Exception)
                {
                    //Set the params when model is done
                    main.is_swat_running = false;
                    //enable the settings
                    setSettingsState.enableSettings(true);
                    //rebind
                    bindToGUI.bindAll();
                    //show error message
                    toolboxFunctions.showInfoDialog("The SWAT+ Run encountered an error" + System.Environment.NewLine + "Try running your project in Terminal", "SWAT+ Run Failed", "error", "ok", -1, -1);
                }
            }
        }

        //Remove a scenario
        private void removeScenario(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The body runs through the application dispatcher; on the UI thread, Invoke runs
                // it at once.
                MainWindow main = ((MainWindow)Application.Current.MainWindow);

                // The selection is read from the scenarios datagrid, and a row that is not a
                // scenario_properties is treated as no selection.
                dataStructures.scenario_properties selected_scenario = main.uiRunSWAT.ui_run_available_scenarios_datagrid.SelectedItem as dataStructures.scenario_properties;
                if (selected_scenario == null)
                {
                    // Nothing is removed when no row is selected.
                    toolboxFunctions.showInfoDialog("Select a scenario to remove", "No Scenario Selected", "information", "ok", -1, -1);
                    return;
                }
                //prevent removal of the current scenario
                if (selected_scenario.scenario_name == main.current_project.current_scenario)
                {
                    // The active scenario cannot be removed, because every run-option handler
                    // indexes the dictionary by current_scenario.
                    toolboxFunctions.showInfoDialog("Cannot remove the current scenario", "Current Scenario", "information", "ok", -1, -1);
                    return;
                }
                //prevent removal of the default scenario
                if (selected_scenario.scenario_name.ToLower() == "default")
                {
                    // The check ignores case, so "DEFAULT" is protected too.
                    toolboxFunctions.showInfoDialog("Cannot remove the default scenario", "Default Scenario", "information", "ok", -1, -1);
                    return;
                }

                // Only the "yes" reply removes the entry. Removal is by scenario_name, which
                // matches the dictionary key for scenarios made by create_new_scenario. Only the
                // entry is removed here; this handler makes no call that deletes directories.
                if (toolboxFunctions.showInfoDialog("Are you sure you want to remove the scenario" + System.Environment.NewLine + selected_scenario.scenario_name + "?", "Remove Scenario", "question", "yesno", -1, -1) == "yes")
                {
                    //remove the scenario
                    main.current_project.scenario.Remove(selected_scenario.scenario_name);

                    //update and save the project
                    toolboxFunctions.update_project(main.current_project);

                    //force a rebind on the list
                    main.currentScenarios = new ObservableCollection<dataStructures.scenario_properties>(main.current_project.scenario.Values);
                    // As in create_new_scenario, a fresh collection replaces currentScenarios
                    // before bindAll, so the datagrid drops the row.
                    bindToGUI.bindAll();
                }
            });
        }

        //Extra Settings Events
        private void updateExtraSettingsEventCode(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Each extra-settings handler returns without change when no project is loaded or
                // its project_name is null; otherwise it writes one run option and saves.
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // SelectedIndex is stored as a plain number, so the combo's item order defines the
                // meaning, and no selection stores -1.
                main.current_project.scenario[main.current_project.current_scenario].run_options.eventCode = main.uiRunSWAT.uiEventCode.SelectedIndex;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsStressCode(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Same pattern as the event code: the stress combo's SelectedIndex, or -1 with
                // nothing selected.
                main.current_project.scenario[main.current_project.current_scenario].run_options.stressCode = main.uiRunSWAT.uiStressCode.SelectedIndex;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsSedimentCode(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Instream sediment choice stored by index, so reordering the combo's items
                // changes the stored meaning.
                main.current_project.scenario[main.current_project.current_scenario].run_options.instreamSedimentCode = main.uiRunSWAT.uiInstreamSedimentCode.SelectedIndex;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsHydrographCode(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Unit hydrograph choice stored by index.
                main.current_project.scenario[main.current_project.current_scenario].run_options.unitHydrographCode = main.uiRunSWAT.uiUnitHydrographCode.SelectedIndex;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsFloodplainCalculation(object sender, EventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Floodplain calculation choice stored by index.
                main.current_project.scenario[main.current_project.current_scenario].run_options.floodplainCalculation = main.uiRunSWAT.uiFloodplainCalculation.SelectedIndex;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsSwiftCode(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // The checkbox states below are nullable; only true counts as on, and unchecked or
                // indeterminate stores false.
                bool tmpVal = false;
                if (main.uiRunSWAT.uiSwiftCode.IsChecked == true)
                {
                    tmpVal = true;
                }
                // The value is written and then saved at once through update_project.
                main.current_project.scenario[main.current_project.current_scenario].run_options.swiftOutputCode = tmpVal;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsSoilCrack(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Same nullable-to-false mapping for the soil crack checkbox.
                bool tmpVal = false;
                if (main.uiRunSWAT.uiSoilCrack.IsChecked == true)
                {
                    tmpVal = true;
                }
                main.current_project.scenario[main.current_project.current_scenario].run_options.modelSoilCrackFlow = tmpVal;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsChannelDegradation(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Same mapping for channel degradation.
                bool tmpVal = false;
                if (main.uiRunSWAT.uiChannelDegradation.IsChecked == true)
                {
                    tmpVal = true;
                }
                main.current_project.scenario[main.current_project.current_scenario].run_options.channelDegradation = tmpVal;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsInstreamChemicals(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // The instream chemicals checkbox sets instreamNutrientTransformation.
                bool tmpVal = false;
                if (main.uiRunSWAT.uiModelInstreamChemicals.IsChecked == true)
                {
                    tmpVal = true;
                }
                main.current_project.scenario[main.current_project.current_scenario].run_options.instreamNutrientTransformation = tmpVal;
                toolboxFunctions.update_project(main.current_project);
            });
        }
        private void updateExtraSettingsPhosphorusModel(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                if (main.current_project == null)
                {
                    return;
                }
                if (main.current_project.project_name == null)
                {
                    return;
                }
                // Same mapping for the soil phosphorus model checkbox.
                bool tmpVal = false;
                if (main.uiRunSWAT.uiModelSoilPhosphorusModel.IsChecked == true)
                {
                    tmpVal = true;
                }
                main.current_project.scenario[main.current_project.current_scenario].run_options.phosphorusModel = tmpVal;
                toolboxFunctions.update_project(main.current_project);
            });
        }

        //Delete all Scenario Output
        private void deleteScenarioOutput(object sender, RoutedEventArgs e)
        {
            // Get access to the MainWindow
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The current scenario's folder is resolved against base_path. If that folder does
                // not exist, nothing happens and no message is shown.
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                //Get the current scenario directory
                string scenario_directory = Path.GetFullPath(Path.Combine(main.current_project.base_path, main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout));

                //Check if there are any text files in the current scenario directory
                if (Directory.Exists(scenario_directory))
                {
                    // Only .txt files directly in the folder are listed; subfolders are not
                    // searched.
                    string[] textFiles = Directory.GetFiles(scenario_directory, "*.txt");
                    //if any text files exists, delete the files
                    if (textFiles.Length > 0)
                    {
                        //prompt the user before deleting
                        //Display the new dialog box
                        infoDialog input_dialog = new infoDialog()
                        {
                            Height = 250,
                            Width = 440
                        };
                        // The button list decides what the dialog offers; the answer is read back
                        // through dialog.Yes.
                        ObservableCollection<string> selectButtons = new ObservableCollection<string> { "No", "Yes" };
                        // Display the dialog box to the user
                        infoDialog dialog = new infoDialog()
                        {
                            Height = 250,
                            Width = 440
                        };

                        // The final false argument goes to showMessage unchanged; ShowDialog then
                        // blocks until the user answers.
                        dialog.showMessage("Delete Output Files", "", "Are you sure you want to delete all OUTPUT (only) files in '" + scenario_directory + "'? This will NOT delete other input files.", selectButtons, "question", false);
                        dialog.ShowDialog();

                        // Only Yes deletes; closing the dialog any other way leaves the files in
                        // place.
                        if (dialog.Yes == true)
                        {
                            //Delete all txt files in the current scenario directory
                            foreach (string txtFile in textFiles)
                            {
                                // Each delete has its own try, so a locked file is skipped and the
                                // rest are still deleted.
                                try
                                {
                                    File.Delete(txtFile);
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                    else
                    {
                        //Show a dialog box as a message
                        //Display the new dialog box
                        infoDialog input_dialog = new infoDialog()
                        {
                            Height = 250,
                            Width = 440
                        };
                        // With no .txt files present, a single-button notice is shown instead of
                        // the confirmation.
                        ObservableCollection<string> possibleResponseList = new ObservableCollection<string> { "Ok" };
                        // Display the dialog box to the user
                        infoDialog dialog = new infoDialog()
                        {
                            Height = 250,
                            Width = 440
                        };

                        // The message names no folder, unlike the confirmation dialog above.
                        dialog.showMessage("Delete Output Files", "", "There are no output files present in the current scenario", possibleResponseList, "information", false);
                        dialog.ShowDialog();
                    }
                }
            });
        }
    }
}
