/*
 * Copies the state of the project open on the main window into the controls of each page: home,
 * run settings, parameters, observations, sensitivity analysis, manual and automatic calibration,
 * export, plant communities, reservoirs and land management, plus the window-wide progress bar.
 * Most binders fetch the window from Application.Current.MainWindow and read the current scenario
 * by the key main.current_project.current_scenario, so that scenario must exist before they run. A
 * savePRJ flag on most binders first hands the project to toolboxFunctions.update_project, and
 * bindAll calls every binder with that flag off. Some binders marshal onto the dispatcher
 * themselves, and the two calibration binders share a 15-second throttle kept in static fields.
 * Land management also loads operation, condition and action lookup trees from configuration CSVs
 * the first time each tree is empty.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Windows;
using Syncfusion.UI.Xaml.Maps;
using Syncfusion.UI.Xaml.ProgressBar;
using dataStructures = SWATPlusToolbox.modules.dataStructures;
using settings = SWATPlusToolbox.modules.settings;
using System.Windows.Controls;
using SWATPlusToolbox.modules.algorithms;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace SWATPlusToolbox.modules;

/// <summary>
/// Holds only static binders and throttle state, so every caller in the application shares one
/// _lastUpdateTimeAuto stamp and one lock.
/// </summary>
public static class bindToGUI
{
    /// <summary>
    /// Time of the last automatic-calibration bind that got past the throttle. Starting at
    /// DateTime.MinValue makes the elapsed time huge, so the first call is never throttled. Only
    /// bindCalibrationAutomaticPage writes this stamp; the manual binder only reads it.
    /// </summary>
    private static DateTime _lastUpdateTimeAuto = DateTime.MinValue;
    /// <summary>
    /// Window in which, while main.is_calibration_auto is true, both calibration binders return
    /// early. Example: an automatic bind accepted at 0 s blocks both binders at 10 s, and the
    /// automatic binder is accepted again at exactly 15 s or later because the test is a strict
    /// less-than.
    /// </summary>
    private static readonly TimeSpan ThrottleInterval = TimeSpan.FromSeconds(15);
    /// <summary>
    /// Guards the read and the stamp of _lastUpdateTimeAuto together, so two threads entering the
    /// automatic binder at once cannot both see an expired window and both proceed.
    /// </summary>
    private static readonly object _throttleLock = new();

    /// <summary>
    /// Resets the run progress, reloads the recent-projects grid and fills the project name,
    /// TxtInOut path and version text. A project without a name collapses the details panel.
    /// </summary>
    public static void bindHomePage(bool savePRJ = true)
    {
        // Application.MainWindow checks dispatcher access, and this binder does not marshal
        // through the dispatcher, so it has to be called on the UI thread.
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        if (savePRJ)
        {
            // The project goes to toolboxFunctions.update_project only when savePRJ is true;
            // bindAll passes false, so a full rebind does not call it once per page.
            toolboxFunctions.update_project(main.current_project);
        }

        // Zeroes the run progress bar on every home bind, so a value left from an earlier run is
        // not shown.
        main.uiRunSWAT.ui_run_model_progress.Progress = 0;
        // The recent list is reloaded and the grid's ItemsSource is pointed at the new collection,
        // so the grid follows the fresh list rather than the one loaded before.
        main.recent_projects = toolboxFunctions.loadRecentProjects();
        main.uiHome.ui_home_recent_listdatagrid.ItemsSource = main.recent_projects;

        var constants = settings.currentConstants;

        // A null project_name is the test for no open project; an empty name still counts as open
        // and shows the details panel with an empty title.
        if (main.current_project.project_name != null)
        {
            main.uiHome.uiCurrentProjectName.Text = main.current_project.project_name;
            main.uiNavigationArea.uiTitleBarProjectName.Text = $"{main.current_project.project_name}";
            main.uiHome.uiHomeCurrentProjectTxtinout.Text = main.current_project.current_txtinout;
            main.uiHome.projectDetailsPanel.Visibility = Visibility.Visible;
            main.uiNavigationArea.uiTitleBarProjectName.Visibility = Visibility.Visible;
            // With a project open the version follows the project name in the title bar and gets a
            // " -  " prefix; versions 1, 2 and 3 give " -  v1.2.3" here and "v1.2.3" in the branch
            // below.
            main.uiNavigationArea.uiProgramVersion.Text = $" -  v{constants.majorVersion}.{constants.minorVersion}.{constants.microVersion}";
        }
        else
        {
            main.uiHome.projectDetailsPanel.Visibility = Visibility.Collapsed;
            main.uiNavigationArea.uiTitleBarProjectName.Visibility = Visibility.Visible;
            main.uiNavigationArea.uiProgramVersion.Text = $"v{constants.majorVersion}.{constants.minorVersion}.{constants.microVersion}";
        }
    }
    
    /// <summary>
    /// Fills the run page from the current scenario's run options, print settings, scenario list
    /// and executable list. All of it runs inside Dispatcher.Invoke, which blocks the caller until
    /// the UI thread has finished, so the binder can be called from a worker thread.
    /// </summary>
    public static void bindRunSWATPage(bool savePRJ = true)
    {
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            var main = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (savePRJ)
            {
                toolboxFunctions.update_project(main.current_project);
            }

            // The progress reset and the optional update_project happen first. Everything after
            // the ContainsKey test below is skipped when current_scenario is not a key of the
            // scenario dictionary, so the page keeps its earlier values in that case.
            main.uiRunSWAT.ui_run_model_progress.Progress = 0;

            // bind scenario datagrid
            if (main.current_project.scenario.ContainsKey(main.current_project.current_scenario))
            {
                double warmUpEnd;
                // The progress segments and the warm-up split are set only when the end year is not
                // before the start year. Otherwise the bars and date pickers keep their earlier
                // values.
                if (main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end.Year - main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start.Year >= 0)
                {
                    // One progress segment per calendar year, counting both ends: a run from 2000
                    // to 2009 gives 2009 - 2000 + 1 = 10 segments.
                    main.uiRunSWAT.ui_run_model_progress.SegmentCount = main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end.Year - main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start.Year + 1;
                    // warmDays runs from the start date to 1 January of the start year plus
                    // run_warmup. Example: a start of 2000-01-01 with run_warmup 2 gives
                    // 2002-01-01 minus 2000-01-01 = 731 days, since 2000 is a leap year.
                    double warmDays = new DateTime(main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start.Year + main.current_project.scenario[main.current_project.current_scenario].run_options.run_warmup, 1, 1).Subtract(main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start).TotalDays;
                    // totalRun is the whole run in days; for the same start and an end of
                    // 2009-12-31 it is 3652 days.
                    double totalRun = main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end.Subtract(main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start).TotalDays;
                    // The warm-up share in percent of the bar: 731 / 3652 * 100 ≈ 20.02, so the
                    // warm-up part ends and the main part starts at about a fifth of the bar.
                    warmUpEnd = warmDays / totalRun * 100;
                    main.uiRunSWAT.warm_up_sim_progress.End = warmUpEnd;
                    main.uiRunSWAT.main_sim_progress.Start = warmUpEnd;
                    main.uiRunSWAT.ui_run_model_start_date.SelectedDate = main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start;
                    main.uiRunSWAT.ui_run_model_end_date.SelectedDate = main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end;
                }

                main.uiRunSWAT.ui_run_model_warmup_period.Text = main.current_project.scenario[main.current_project.current_scenario].run_options.run_warmup.ToString();
                // Selects the item whose Content text equals the stored routing method exactly,
                // case included; with no match the combo keeps whatever it had selected before.
                // The PET method loop below follows the same rule.
                foreach(var item in main.uiRunSWAT.ui_run_model_routing_method.Items){
                    if(item is ComboBoxItem comboItem && comboItem.Content.ToString() == main.current_project.scenario[main.current_project.current_scenario].run_options.routing_method){
                        main.uiRunSWAT.ui_run_model_routing_method.SelectedItem = comboItem;
                        break;
                    }
                }
                foreach(var item in main.uiRunSWAT.ui_run_model_pet_method.Items){
                    if(item is ComboBoxItem comboItem && comboItem.Content.ToString() == main.current_project.scenario[main.current_project.current_scenario].run_options.pet_method){
                        main.uiRunSWAT.ui_run_model_pet_method.SelectedItem = comboItem;
                        break;
                    }
                }
                // Both toggles are set in both branches, so a checked state from a previously
                // bound scenario never lingers.
                if(main.current_project.scenario[main.current_project.current_scenario].run_options.print_csv){
                    main.uiRunSWAT.ui_run_model_print_csv.IsChecked = true;
                }else{
                    main.uiRunSWAT.ui_run_model_print_csv.IsChecked = false;
                }
                if(main.current_project.scenario[main.current_project.current_scenario].run_options.enable_subdaily){
                    main.uiRunSWAT.ui_run_model_subdaily_switch.IsChecked = true;
                }else{
                    main.uiRunSWAT.ui_run_model_subdaily_switch.IsChecked = false;
                }
                // The subdaily timestep is matched against each item's Tag, not its Content, as
                // the text of subdaily_timestep and time_units joined by one space; a timestep of
                // 4 with units u must match a Tag of "4 u".
                foreach(var item in main.uiRunSWAT.ui_run_model_timestep_subdaily_cb.Items){
                    if(item is ComboBoxItem comboItem && comboItem.Tag.ToString() == $"{main.current_project.scenario[main.current_project.current_scenario].run_options.subdaily_timestep} {main.current_project.scenario[main.current_project.current_scenario].run_options.time_units}"){
                        main.uiRunSWAT.ui_run_model_timestep_subdaily_cb.SelectedItem = comboItem;
                        break;
                    }
                }

                // print csv settings toggle buttons
                if (main.current_project.scenario[main.current_project.current_scenario].print_settings == null) {
                    // A scenario without print settings gets
                    // instanceDefaults.default_print_settings written into the scenario itself, so
                    // the checkbox block below never reads a null print_settings and the defaults
                    // stay with the scenario afterwards.
                    main.current_project.scenario[main.current_project.current_scenario].print_settings = instanceDefaults.default_print_settings();
                }

                // print csv settings
                    main.uiRunSWAT.ui_run_model_print_channel_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.subdaily;
                    // The checkboxes mirror one flag each: twelve output groups (channel,
                    // reservoir, aquifer, and the basin, lsu and hru levels of wb, nut and plt),
                    // each with subdaily, daily, monthly, yearly and annual_average flags, sixty
                    // in all.
                    main.uiRunSWAT.ui_run_model_print_channel_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.daily;
                    main.uiRunSWAT.ui_run_model_print_channel_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.monthly;
                    main.uiRunSWAT.ui_run_model_print_channel_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.yearly;
                    main.uiRunSWAT.ui_run_model_print_channel_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.channel.annual_average;
                    main.uiRunSWAT.ui_run_model_print_reservoir_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.subdaily;
                    main.uiRunSWAT.ui_run_model_print_reservoir_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.daily;
                    main.uiRunSWAT.ui_run_model_print_reservoir_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.monthly;
                    main.uiRunSWAT.ui_run_model_print_reservoir_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.yearly;
                    main.uiRunSWAT.ui_run_model_print_reservoir_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.reservoir.annual_average;
                    main.uiRunSWAT.ui_run_model_print_aquifer_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.subdaily;
                    main.uiRunSWAT.ui_run_model_print_aquifer_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.daily;
                    main.uiRunSWAT.ui_run_model_print_aquifer_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.monthly;
                    main.uiRunSWAT.ui_run_model_print_aquifer_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.yearly;
                    main.uiRunSWAT.ui_run_model_print_aquifer_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.aquifer.annual_average;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.subdaily;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.daily;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.monthly;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.yearly;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_basin.annual_average;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.subdaily;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.daily;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.monthly;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.yearly;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_lsu.annual_average;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.subdaily;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.daily;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.monthly;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.yearly;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.wb_hru.annual_average;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.subdaily;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.daily;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.monthly;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.yearly;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_basin.annual_average;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.subdaily;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.daily;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.monthly;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.yearly;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_lsu.annual_average;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.subdaily;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.daily;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.monthly;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.yearly;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.nut_hru.annual_average;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.subdaily;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.daily;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.monthly;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.yearly;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_basin.annual_average;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.subdaily;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.daily;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.monthly;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.yearly;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_lsu.annual_average;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_subday.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.subdaily;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_day.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.daily;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_month.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.monthly;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_year.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.yearly;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_aa.IsChecked = main.current_project.scenario[main.current_project.current_scenario].print_settings.plt_hru.annual_average;
                //reset scenarios in combobox
                main.uiRunSWAT.ui_selected_scenario.Items.Clear();
                main.uiRunSWAT.cloneScenarioSRC.Items.Clear();
                // Both scenario combos were cleared just above and are refilled from the
                // dictionary keys on every bind, so scenarios added or removed since the last bind
                // appear without duplicates, in the dictionary's enumeration order.
                foreach(string scenario in main.current_project.scenario.Keys){
                    main.uiRunSWAT.ui_selected_scenario.Items.Add(scenario);
                    main.uiRunSWAT.cloneScenarioSRC.Items.Add(scenario);
                }
                // The clone source defaults to the first scenario in key order after each refill,
                // replacing any earlier choice.
                main.uiRunSWAT.cloneScenarioSRC.SelectedIndex = 0;
                foreach(var item in main.uiRunSWAT.ui_selected_scenario.Items){
                    // The selected scenario is matched by name, with a null current_scenario
                    // compared as an empty string.
                    if(item.ToString() == (main.current_project.current_scenario ?? "")){
                        main.uiRunSWAT.ui_selected_scenario.SelectedItem = item;
                        break;
                    }
                }
                // With subdaily output off, the timestep combo is disabled, the heading collapsed
                // and each subday checkbox hidden; Hidden still reserves the checkbox's layout
                // space, while Collapsed on the heading removes it.
                if(!main.current_project.scenario[main.current_project.current_scenario].run_options.enable_subdaily){
                    main.uiRunSWAT.ui_run_model_timestep_subdaily_cb.IsEnabled = false;
                    main.uiRunSWAT.ui_run_subdaily_heading.Visibility = Visibility.Collapsed;
                    main.uiRunSWAT.ui_run_model_print_channel_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_reservoir_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_aquifer_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_subday.Visibility = Visibility.Hidden;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_subday.Visibility = Visibility.Hidden;
                }else{
                    main.uiRunSWAT.ui_run_model_timestep_subdaily_cb.IsEnabled = true;
                    main.uiRunSWAT.ui_run_subdaily_heading.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_channel_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_reservoir_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_aquifer_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_wb_basin_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_wb_lsu_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_wb_hru_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_nut_basin_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_nut_lsu_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_nut_hru_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_plt_basin_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_plt_lsu_subday.Visibility = Visibility.Visible;
                    main.uiRunSWAT.ui_run_model_print_plt_hru_subday.Visibility = Visibility.Visible;
                }
                // All twelve subday checkboxes end up disabled in both branches, so their checked
                // state is visible but cannot be changed from this page.
                main.uiRunSWAT.ui_run_model_print_channel_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_reservoir_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_aquifer_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_wb_basin_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_wb_lsu_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_wb_hru_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_nut_basin_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_nut_lsu_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_nut_hru_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_plt_basin_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_plt_lsu_subday.IsEnabled = false;
                main.uiRunSWAT.ui_run_model_print_plt_hru_subday.IsEnabled = false;
                // The available-scenarios grid binds to main.currentScenarios, a collection kept
                // on the window, not to the project's scenario dictionary.
                main.uiRunSWAT.ui_run_available_scenarios_datagrid.ItemsSource = main.currentScenarios;

                // With no executables found the revision combo is left untouched and keeps any
                // items and selection it already had.
                if (main.availableExes.Count > 0)
                {
                    main.uiRunSWAT.ui_run_model_rev_selection.Items.Clear();
                    // An empty exe_version is replaced by the first executable's version_name and
                    // stored in the project, so in that case the loop below selects the first
                    // item. A null exe_version does not take this path and is matched as ""
                    // instead.
                    if (main.current_project.exe_version == "")
                    {
                        main.current_project.exe_version = main.availableExes[0].version_name;
                    }
                    foreach (dataStructures.available_exe changesetSWAT in main.availableExes)
                    {
                        main.uiRunSWAT.ui_run_model_rev_selection.Items.Add(changesetSWAT.version_name);
                    }

                    foreach (var item in main.uiRunSWAT.ui_run_model_rev_selection.Items)
                    {
                        if (item.ToString() == (main.current_project.exe_version ?? ""))
                        {
                            main.uiRunSWAT.ui_run_model_rev_selection.SelectedItem = item;
                            break;
                        }
                    }
                }

                // advanced settings
                main.uiRunSWAT.uiEventCode.SelectedIndex = main.current_project.scenario[main.current_project.current_scenario].run_options.eventCode;
                // The stored integer codes are used directly as SelectedIndex, so code n selects
                // the item at position n counting from zero and the combo items must stay in code
                // order. The five flags after them map straight onto IsChecked.
                main.uiRunSWAT.uiStressCode.SelectedIndex = main.current_project.scenario[main.current_project.current_scenario].run_options.stressCode;
                main.uiRunSWAT.uiInstreamSedimentCode.SelectedIndex = main.current_project.scenario[main.current_project.current_scenario].run_options.instreamSedimentCode;
                main.uiRunSWAT.uiUnitHydrographCode.SelectedIndex = main.current_project.scenario[main.current_project.current_scenario].run_options.unitHydrographCode;
                main.uiRunSWAT.uiFloodplainCalculation.SelectedIndex = main.current_project.scenario[main.current_project.current_scenario].run_options.floodplainCalculation;
                main.uiRunSWAT.uiSwiftCode.IsChecked = main.current_project.scenario[main.current_project.current_scenario].run_options.swiftOutputCode;
                main.uiRunSWAT.uiSoilCrack.IsChecked = main.current_project.scenario[main.current_project.current_scenario].run_options.modelSoilCrackFlow;
                main.uiRunSWAT.uiChannelDegradation.IsChecked = main.current_project.scenario[main.current_project.current_scenario].run_options.channelDegradation;
                main.uiRunSWAT.uiModelInstreamChemicals.IsChecked = main.current_project.scenario[main.current_project.current_scenario].run_options.instreamNutrientTransformation;
                main.uiRunSWAT.uiModelSoilPhosphorusModel.IsChecked = main.current_project.scenario[main.current_project.current_scenario].run_options.phosphorusModel;
            }
            });
    }
    
    /// <summary>
    /// Binds the current scenario's parameter list, the count text, the map layout and the
    /// object-add panel, then renumbers parameter ids. The scenario lookup has no ContainsKey
    /// guard, so current_scenario must be a key. recentRemoved only changes the wording of the
    /// count.
    /// </summary>
    public static void bindParametersPage(bool savePRJ = true, bool recentRemoved = false)
    {
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        if (savePRJ)
        {
            toolboxFunctions.update_project(main.current_project);
        }
        // A missing parameter list is replaced by an empty one stored on the scenario, so the
        // count, ItemsSource and renumbering below all see a list.
        if (main.current_project.scenario[main.current_project.current_scenario].current_parameters == null)
        {
            main.current_project.scenario[main.current_project.current_scenario].current_parameters = new();
        }
        int parCount = main.current_project.scenario[(main.current_project.current_scenario)].current_parameters.Count;
        // Count wording: 1 parameter gives "1 Parameter added", 0 gives "0 Parameters added", and
        // 3 with recentRemoved true gives "3 Parameters remain".
        string parSuffix = (parCount == 1) ? "" : "s";
        string addedMsg = recentRemoved ? "remain" : "added";
        main.uiParameters.ui_number_of_parameters.Text = $"{parCount} Parameter{parSuffix} {addedMsg}";
        // The details grid is hidden and the selection cleared before rebinding, so the page opens
        // on the count text rather than on a row that may have been removed.
        main.uiParameters.ui_parameter_dtails_grid.Visibility = Visibility.Hidden;
        main.uiParameters.ui_number_of_parameters.Visibility = Visibility.Visible;
        main.uiParameters.ui_selected_parameters.SelectedItem = null;

        main.uiParameters.ui_selected_parameters.ItemsSource = main.current_project.scenario[(main.current_project.current_scenario)].current_parameters;

        // IsChecked is a nullable bool; only an explicit false collapses the map, while null takes
        // the else branch and shows it.
        if (main.uiParameters.ui_par_map_switch.IsChecked == false)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Zero star widths shrink the map and toggle columns to nothing, while the group
                // and units columns are shown; the info panel text is cleared and its icon hidden.
                main.uiParameters.parameter_map_colDef.Width = new GridLength(0,GridUnitType.Star);
                main.uiParameters.parameter_map_toggle_col.Width = new GridLength(0,GridUnitType.Star);
                main.uiParameters.ui_parameter_datagrid_group_column.Visibility = Visibility.Visible;
                main.uiParameters.ui_parameter_datagrid_units_column.Visibility = Visibility.Visible;
                main.uiParameters.par_info_pannel_name.Text = "";
                main.uiParameters.par_info_pannel_details.Text = "";
                main.uiParameters.par_info_icon.Visibility = Visibility.Hidden;
            });
        }
        else
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // With the map on, both columns take a 1.5 star share beside the grid and the
                // group and units columns are hidden; the info panel text is cleared and its icon
                // shown.
                main.uiParameters.parameter_map_colDef.Width = new GridLength(1.5,GridUnitType.Star);
                main.uiParameters.parameter_map_toggle_col.Width = new GridLength(1.5,GridUnitType.Star);
                main.uiParameters.ui_parameter_datagrid_group_column.Visibility = Visibility.Hidden;
                main.uiParameters.ui_parameter_datagrid_units_column.Visibility = Visibility.Hidden;
                main.uiParameters.par_info_pannel_name.Text = "";
                main.uiParameters.par_info_pannel_details.Text = "";
                main.uiParameters.par_info_icon.Visibility = Visibility.Visible;
            });
        }

        // The two shapefile lists kept on the parameters page are assigned to the map layers and
        // each layer is refreshed so it draws from them.
        main.uiParameters.uiParShapefileArealLayerLandscapeUnits.ItemsSource = main.uiParameters.LandscapeUnitShapefileList;
        main.uiParameters.uiParShapefileArealLayerAquifers.ItemsSource = main.uiParameters.AquiferShapefileList;
        main.uiParameters.uiParShapefileArealLayerLandscapeUnits.Refresh();
        main.uiParameters.uiParShapefileArealLayerAquifers.Refresh();

        // The object-add panel shows only when the objects switch is explicitly on; false or null
        // collapses it.
        if(main.uiParameters.ui_par_objects_switch.IsChecked == true){
            main.uiParameters.advanced_par_obj_add.Visibility = Visibility.Visible;
        }else{
            main.uiParameters.advanced_par_obj_add.Visibility = Visibility.Collapsed;
        }
        // Ids are rewritten as 1..n in list order on every bind, so after a removal the ids close
        // the gap: a list with ids 1, 2, 4 becomes 1, 2, 3.
        for (int i = 0; i < main.current_project.scenario[(main.current_project.current_scenario)].current_parameters.Count; i++) {
        main.current_project.scenario[(main.current_project.current_scenario)].current_parameters[i].id = i + 1;
        }
    }
    
    /// <summary>
    /// Binds the observation list and, with the map switch on, builds reprojected shapefile paths,
    /// runs the conversion when the rivs1 output is missing, and loads the lsus2 and rivs1 layers.
    /// The outer Dispatcher.Invoke makes the binder callable from other threads; the inner Invoke
    /// calls already run on the UI thread, where Dispatcher.Invoke runs the delegate directly.
    /// </summary>
    public static void bindObservationsPage(bool savePRJ = true)
    {
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
            if (savePRJ)
            {
                toolboxFunctions.update_project(main.current_project);
            }
            // selected_observations is set from the project's current_observations and the grid is
            // bound to it after the selection is cleared, so no earlier row stays selected.
            main.selected_observations = main.current_project.current_observations;
            main.uiObservations.ui_selected_observations.SelectedItem = null;
            main.uiObservations.ui_selected_observations.ItemsSource = main.selected_observations;

            // Only an explicit true shows the map; false or null takes the branch that sets the
            // map column to zero width.
            if (main.uiObservations.ui_obs_map_switch.IsChecked == true)
            {
                var _constants = settings.currentConstants;
                
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
                    // Each path climbs three folders above the scenario's TxtInOut and goes into
                    // gis.data\Watershed\Shapes; Path.GetFullPath resolves the ".." parts.
                    // Example: base C:\p with scenario_txtinout x\y\z gives
                    // C:\p\gis.data\Watershed\Shapes\rivs1_4326.shp.
                    main.rivs1_4326_shapefile = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1_4326.shp");
                    main.lsus2_4326_shapefile = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2_4326.shp");
                    main.subs1_4326_shapefile = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\subs1_4326.shp");
                    main.lakes_4326_shapefile = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes_4326.shp");
                    main.hrus2_4326_shapefile = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\hrus2_4326.shp");
                    main.channel_outlets_shapefile = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.shp");
                    main.channel_outlets_json = Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.geojson");

                    // Only a missing rivs1_4326.shp starts the conversion; if that file exists but
                    // lsus2_4326.shp does not, nothing is converted and the lsus2 check below
                    // raises the error.
                    if (!File.Exists(main.rivs1_4326_shapefile))
                    {
                        main.uiObservations.map_obs_text.Visibility = Visibility.Visible;
                                    main.uiObservations.map_obs_text.Text = "Checking Shapefiles Please Wait...";
                        // The status text is shown first, then rivs1.shp and lsus2.shp are passed
                        // to set_up_maps with the ogr2ogr executable from the constants and
                        // EPSG:4326, rivs1.shp is passed to create_channel_dbf with the
                        // channel_outlets GeoJSON and shapefile paths, and the text then switches
                        // to the click hint.
                        toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", main.rivs1_4326_shapefile, Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"));
                        toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", main.lsus2_4326_shapefile, Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2.shp"));
                        toolboxFunctions.create_channel_dbf(_constants.executable_ogr2ogr, "GeoJSON", "EPSG:4326", Path.GetFullPath(main.current_project.base_path + "\\" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"), main.channel_outlets_json, main.channel_outlets_shapefile);
                        main.uiObservations.map_obs_text.Text = "Click the map to see details";
                    }

                    // lsus2 is checked before rivs1. When either file is absent an error dialog is
                    // shown, the map switch is turned off and the lambda returns, so the map
                    // column, card and count text are not updated by this call.
                    if (File.Exists(main.lsus2_4326_shapefile))
                    {
                        main.uiObservations.obs_shapefile_lsus_layer.Uri = main.lsus2_4326_shapefile;
                        main.uiObservations.obs_shapefile_lsus_layer.Refresh();
                    }
                    else
                    {
                        toolboxFunctions.showInfoDialog($"TxtInOut directory is not inside a valid project structure" + Environment.NewLine +
                            $"Land Scape Unit shapefile was not found", "Shapefile Not Found", "error", "ok", -1, -1);
                        main.uiObservations.ui_obs_map_switch.IsChecked = false;
                        return;
                    }

                    if (File.Exists(main.rivs1_4326_shapefile))
                    {
                        main.uiObservations.obs_shapefile_rivs_layer.Uri = main.rivs1_4326_shapefile;
                        main.uiObservations.obs_shapefile_rivs_layer.Refresh();
                    }
                    else
                    {
                        toolboxFunctions.showInfoDialog($"TxtInOut directory is not inside a valid project structure" + Environment.NewLine +
                            $"Channel shapefile was not found", "Shapefile Not Found", "error", "ok", -1, -1);
                        main.uiObservations.ui_obs_map_switch.IsChecked = false;
                        return;
                    }

                    // The map column gets a 1.5 star share and the card is shown only after both
                    // layers have been loaded.
                    main.uiObservations.observation_map_col.Width = new GridLength(1.5, GridUnitType.Star);
                    main.uiObservations.map_obs_card.Visibility = Visibility.Visible;

                    // Count wording: 1 gives "1 Observation added", while 0 and 2 give "0
                    // Observations added" and "2 Observations added". The map-off branch repeats
                    // this text and hides the same details grid, quick plot and type navigation.
                    string observation_plural = "s";
                    if(main.current_project.current_observations.Count == 1){
                        observation_plural = "";
                    }
                    main.uiObservations.ui_number_of_observations.Text = $"{main.current_project.current_observations.Count} Observation{observation_plural} added";
                    main.uiObservations.ui_observation_dtails_grid.Visibility = Visibility.Hidden;
                    main.uiObservations.obs_quick_plot.Visibility = Visibility.Hidden;
                    main.uiObservations.obs_type_navigation.Visibility = Visibility.Hidden;
                    main.uiObservations.ui_number_of_observations.Visibility = Visibility.Visible;
                });
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
                    // Without the map the column is set to a zero star share and the card hidden.
                    main.uiObservations.observation_map_col.Width = new GridLength(0, GridUnitType.Star);
                    main.uiObservations.map_obs_card.Visibility = Visibility.Hidden;
                    
                    string observation_plural = "s";
                    if(main.current_project.current_observations.Count == 1){
                        observation_plural = "";
                    }
                    main.uiObservations.ui_number_of_observations.Text = $"{main.current_project.current_observations.Count} Observation{observation_plural} added";
                    main.uiObservations.ui_observation_dtails_grid.Visibility = Visibility.Hidden;
                    main.uiObservations.obs_quick_plot.Visibility = Visibility.Hidden;
                    main.uiObservations.obs_type_navigation.Visibility = Visibility.Hidden;
                    main.uiObservations.ui_number_of_observations.Visibility = Visibility.Visible;
                });
            }
        });
    }
    
    /// <summary>
    /// Binds the current scenario's sensitivity settings: method, observation or manual-extraction
    /// mode, variable, spatial level, timestep, object number, seed, sample count, objective
    /// function, process bars and run state, all inside Dispatcher.Invoke. sensivity_settings is
    /// read from the first loop on, so the scenario must carry one.
    /// </summary>
    public static void bindSensitivityAnalysisPage(bool savePRJ = true)
    {
       System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
            if(savePRJ){
                toolboxFunctions.update_project(main.current_project);
            }

            foreach (var item in main.uiSensitivityAnalysis.ui_sensitivity_analysis_method.Items)
            {
                if (item is ComboBoxItem comboBoxItem)
                {
                    // Items that are not ComboBoxItem are skipped; the first item whose Content
                    // equals the stored method is selected, and a null method is compared as "".
                    if (comboBoxItem.Content.ToString() == (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.sensitivity_method ?? ""))
                    {
                        main.uiSensitivityAnalysis.ui_sensitivity_analysis_method.SelectedItem = item;
                        break;
                    }
                }
            }

            main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.ItemsSource = main.current_project.current_observations;

            // In observation mode the observation combo is shown and the variable, object, level
            // and timestep inputs hidden; in manual mode the visibility is reversed.
            if (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.use_observations)
            {
                main.uiSensitivityAnalysis.ui_sensitivity_use_observations_switch.IsChecked = true;
                if (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings != null)
                {
                    main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.Visibility = Visibility.Hidden;
                    main.uiSensitivityAnalysis.ui_sensitivity_select_obs_object.Visibility = Visibility.Hidden;
                    main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.Visibility = Visibility.Hidden;
                    main.uiSensitivityAnalysis.sensitivity_extract_timestep.Visibility = Visibility.Hidden;
                    main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.Visibility = Visibility.Visible;
                }
                foreach (var item in main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.Items)
                {
                    // Each item is cast to dataStructures.observation and matched by chart_name
                    // against observation_selection, a null selection comparing as "".
                    if (((dataStructures.observation)item).chart_name == (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.observation_selection ?? ""))
                    {
                        main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.SelectedItem = item;
                        break;
                    }
                }
            }
            else
            {
                main.uiSensitivityAnalysis.ui_sensitivity_use_observations_switch.IsChecked = false;
                if (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings != null)
                {
                    main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.use_observations = false;
                    main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.Visibility = Visibility.Visible;
                    main.uiSensitivityAnalysis.ui_sensitivity_select_obs_object.Visibility = Visibility.Visible;
                    main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.Visibility = Visibility.Visible;
                    main.uiSensitivityAnalysis.sensitivity_extract_timestep.Visibility = Visibility.Visible;
                    main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.Visibility = Visibility.Hidden;
                }
            }
            main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.ItemsSource = main.current_project.current_observations;
            // DisplayMemberPath and SelectedValuePath both name chart_name, so the combo shows
            // chart names and SelectedValue yields the chart name string.
            main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.DisplayMemberPath = "chart_name";
            main.uiSensitivityAnalysis.ui_sensitivity_observation_selection.SelectedValuePath = "chart_name";

            // extractable
            if (main.uiObservations.extractable.Keys.Count < 1)
            {
                initSettings.initialiseResultsExtraction();
            }
            // The extractable table on the observations page is loaded on first need: when it has
            // no keys, initSettings.initialiseResultsExtraction runs before the keys feed the
            // variable combo.
            main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.ItemsSource = main.uiObservations.extractable.Keys;
            MaterialDesignThemes.Wpf.HintAssist.SetHint(main.uiSensitivityAnalysis.ui_sensitivity_select_obs_object, "Object Number");

            if (main.uiObservations.extractable != null)
            {
                // A null or empty stored variable clears the selection with index -1; otherwise
                // the first item whose text matches is selected, and a name not in the list leaves
                // the earlier selection.
                if (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.sensitivity_variable != null && main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.sensitivity_variable != "")
                {
                    foreach (var item in main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.Items)
                    {
                        if (item.ToString() == (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.sensitivity_variable ?? ""))
                        {
                            main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.SelectedItem = item;
                            break;
                        }
                    }
                }
                else
                {
                    main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.SelectedIndex = -1;
                }

                // The spatial-level combo is rebuilt from the levels of whichever variable is now
                // selected, then the stored level is picked by exact text. With no variable
                // selected only the level selection is cleared; its items stay.
                if (main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.SelectedValue != null)
                {
                    main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.Items.Clear();
                    foreach (string spatial_level in main.uiObservations.extractable[main.uiSensitivityAnalysis.ui_sensitivity_select_obs_variable.SelectedValue.ToString()].levels.Keys)
                    {
                        main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.Items.Add(spatial_level);
                    }
                    foreach (var item in main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.Items)
                    {
                        if (item.ToString() == (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.sensitivity_level ?? ""))
                        {
                            main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.SelectedItem = item;
                            break;
                        }
                    }
                }
                else
                {
                    main.uiSensitivityAnalysis.sensitivity_extract_spatial_level.SelectedIndex = -1;
                }
            }

            foreach (var item in main.uiSensitivityAnalysis.sensitivity_extract_timestep.Items)
            {
                // Timestep items are cast to ComboBoxItem and matched by Content text against
                // sensitivity_timestep, a null value comparing as "".
                if (((ComboBoxItem)item).Content.ToString() == (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.sensitivity_timestep ?? ""))
                {
                    main.uiSensitivityAnalysis.sensitivity_extract_timestep.SelectedItem = item;
                    break;
                }
            }

            // Object number, seed and sample count are written into their boxes as plain ToString
            // text.
            main.uiSensitivityAnalysis.ui_sensitivity_select_obs_object.Text = main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.object_number.ToString();
            main.uiSensitivityAnalysis.ui_sensitivity_seed_box.Text = main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.seed.ToString();
            main.uiSensitivityAnalysis.ui_sensitivity_samples_box.Text = main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.number_of_samples.ToString();
            // A null objective_function falls back to "nse" before upper-casing, so such a
            // scenario selects the NSE item.
            foreach (ComboBoxItem item in main.uiSensitivityAnalysis.uiSensitivityObjectiveFunctionSelection.Items)
            {
                // stored in lower case, listed in upper case
                if (item.Content.ToString() == (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.objective_function ?? "nse").ToUpper())
                {
                    main.uiSensitivityAnalysis.uiSensitivityObjectiveFunctionSelection.SelectedItem = item;
                    break;
                }
            }
            // The seed box's helper text shows the sample count, for example "500 Samples" for 500
            // samples.
            MaterialDesignThemes.Wpf.HintAssist.SetHelperText(main.uiSensitivityAnalysis.ui_sensitivity_seed_box, $"{main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.number_of_samples} Samples");

            // Available CPUs
            var solidGrayBrush = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#d3d3d3"));
            var dodgerBlueBrush = new SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#d4e5f9"));
            var bars = main.uiSensitivityAnalysis.ProgressBars;
            var processCount = main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.number_of_processes;
            // Bars below number_of_processes get dodgerBlueBrush and the rest solidGrayBrush: 4
            // processes over 8 bars give bars 0 to 3 the first brush and 4 to 7 the second.
            // Progress is zeroed only when no sensitivity run is active, so a running analysis
            // keeps its bar values.
            for (int i = 0; i < bars.Count; i++)
            {
                bars[i].TrackColor = (i < processCount)
                    ? dodgerBlueBrush
                    : solidGrayBrush;

                if(!main.is_sensitivity_run){
                    bars[i].Progress = 0;
                }
            }

            // The first combo item stands for one process, so the index is number_of_processes -
            // 1; 4 processes select index 3.
            main.uiSensitivityAnalysis.ui_number_of_processes_combobox.SelectedIndex = (main.current_project.scenario[main.current_project.current_scenario].sensivity_settings.number_of_processes - 1);
            main.uiSensitivityAnalysis.ui_sensitivity_parameters.ItemsSource = main.current_project.scenario[main.current_project.current_scenario].current_parameters;

            // During a run the busy bar spins, the button reads "Stop" and the resume controls are
            // hidden; otherwise the busy bar collapses, the button reads "Analyse" and
            // updateSensitivityResumeVisibility decides whether resuming is offered.
            if(main.is_sensitivity_run){
                main.uiSensitivityAnalysis.ui_sensitivity_is_running.Visibility = Visibility.Visible;
                main.uiSensitivityAnalysis.ui_sensitivity_is_running.IsIndeterminate = true;
                main.uiSensitivityAnalysis.ui_sensitivity_run_swat_sensitivity_button_text.Text = "Stop";

                main.uiSensitivityAnalysis.ui_sensitivity_resume_swat_plus_sensitivity.Visibility = Visibility.Hidden;
                main.uiSensitivityAnalysis.ui_sensitivity_resume_separator.Visibility = Visibility.Hidden;
            }else{
                main.uiSensitivityAnalysis.ui_sensitivity_is_running.Visibility = Visibility.Collapsed;
                main.uiSensitivityAnalysis.ui_sensitivity_run_swat_sensitivity_button_text.Text = "Analyse";
                main.uiSensitivityAnalysis.updateSensitivityResumeVisibility();
            }
            
        });
    }

    /// <summary>
    /// Binds the manual calibration page. During an automatic run it is skipped inside the
    /// throttle window set by the automatic binder, but it never resets that timer itself.
    /// </summary>
    public static void bindCalibrationManualPage(bool savePRJ = false)
    {
        // Application.MainWindow may only be read on the dispatcher thread, so the window is
        // fetched through Dispatcher.Invoke; the control updates after it are not marshalled and
        // run on the caller's thread.
        MainWindow main = System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            return (MainWindow)System.Windows.Application.Current.MainWindow;
        });
        lock (_throttleLock)
        {
            // Throttled only while an automatic calibration runs. This binder reads the stamp but
            // never writes it, so frequent manual binds cannot delay the next automatic refresh.
            if (main.is_calibration_auto && (DateTime.Now - _lastUpdateTimeAuto) < ThrottleInterval)
            {
                return; 
            }
        }
        
        if (savePRJ)
        {
           toolboxFunctions.update_project(main.current_project);
        }

        if (main.current_project.scenario[main.current_project.current_scenario].current_parameters == null)
        {
            main.current_project.scenario[main.current_project.current_scenario].current_parameters = new();
        }

        // ItemsSource is cleared before Items.Clear because WPF throws InvalidOperationException
        // from Items.Clear while an ItemsSource is set; the list is then rebound to
        // savedParameters.
        main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.ItemsSource = null;
        main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.Items.Clear();
        main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.ItemsSource = main.current_project.savedParameters;
        if(main.current_project.savedParameters.Count > -2){
            // Leaves no saved parameter set selected after the rebind.
            main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.SelectedIndex = -1;
        }
        // Nulling ItemsSource and then assigning the same list, followed by Items.Refresh, makes
        // the grid rebuild its rows even when the list object has not changed, so edited values
        // appear.
        main.uiCalibration.uiCalibrationManual.ui_calibration_mannual_parameters.ItemsSource = null;
        main.uiCalibration.uiCalibrationManual.ui_calibration_mannual_parameters.ItemsSource = main.current_project.scenario[main.current_project.current_scenario].current_parameters;
        main.uiCalibration.uiCalibrationManual.ui_calibration_mannual_parameters.Items.Refresh();
        // The performance grid receives the observations both as ItemsSource and as DataContext,
        // so bindings that go through the DataContext see the same list.
        main.uiCalibration.uiCalibrationManual.ui_calibration_manual_performance.ItemsSource = main.current_project.current_observations;
        main.uiCalibration.uiCalibrationManual.ui_calibration_manual_performance.DataContext = main.current_project.current_observations;
        main.uiCalibration.uiCalibrationManual.ui_calibration_manual_performance.Items.Refresh();
    }
    
    /// <summary>
    /// Binds the automatic calibration page. During an automatic run a call is accepted at most
    /// once every 15 seconds, and each accepted call also blocks the manual binder for the same window.
    /// </summary>
    public static void bindCalibrationAutomaticPage(bool savePRJ = false)
    {
        MainWindow main = System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            return (MainWindow)System.Windows.Application.Current.MainWindow;
        });
        // The check and the stamp share one lock. An accepted call stamps DateTime.Now even when
        // no automatic run is active, so a run that starts within 15 s of such a call finds both
        // binders throttled.
        lock (_throttleLock)
        {
            if (main.is_calibration_auto && (DateTime.Now - _lastUpdateTimeAuto) < ThrottleInterval)
            {
                return; 
            }
            _lastUpdateTimeAuto = DateTime.Now;
        }
        
        if (savePRJ)
        {
           toolboxFunctions.update_project(main.current_project);
        }

        if (main.current_project.scenario[main.current_project.current_scenario].current_parameters == null)
        {
            main.current_project.scenario[main.current_project.current_scenario].current_parameters = new();
        }
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_auto_parameters.ItemsSource = main.current_project.scenario[main.current_project.current_scenario].current_parameters;
        // Set available observations
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.ItemsSource = main.current_project.current_observations;
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.ItemsSource = main.current_project.current_observations;
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.DisplayMemberPath = "chart_name";
	    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.SelectedValuePath = "chart_name";
        // The stored calibrationChart is matched by chart_name among the bound observations; with
        // no match the earlier selection stays.
        foreach (var item in main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.Items)
        {
	        if (item is dataStructures.observation observation && observation.chart_name == main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calibrationChart)
	        {
		        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.SelectedItem = observation;
                break;
	        }
        }

        // Multi-site mode disables the single-observation combo, shows the weight column and
        // checks the multi-site box; single-site mode reverses all three.
        if(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.multi_site){
            main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.IsEnabled = false;
            main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_weight.Visibility = Visibility.Visible;
            main.uiCalibration.uiCalibrationAutomatic.ui_calibration_multisite_checkbox.IsChecked = true;
        }
        else
        {
            main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_observation_selection.IsEnabled = true;
            main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_weight.Visibility = Visibility.Hidden;
            main.uiCalibration.uiCalibrationAutomatic.ui_calibration_multisite_checkbox.IsChecked = false;
        }

        // check number of processes
        progressUpdater.bindProgressBars();
        // progressUpdater.bindProgressBars runs before the process combo is set; the combo index
        // is number_of_processes - 1, so one process selects the first item.
        main.uiCalibration.uiCalibrationAutomatic.uiCalibrationAutomaticProcessCount.SelectedIndex = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.number_of_processes - 1;

        // Set available objective functions
        foreach(ComboBoxItem item in main.uiCalibration.uiCalibrationAutomatic.ui_objective_function_combo.Items)
        {
            // Objective function names are compared ignoring case, so a stored "kge" selects an
            // item whose Content is "KGE".
            if (item.Content.ToString().Equals(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.objective_function, StringComparison.OrdinalIgnoreCase))
            {
                main.uiCalibration.uiCalibrationAutomatic.ui_objective_function_combo.SelectedItem = item;
                break;
            }
        }

        // check algo options
        if(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options == null)
        {
            // Each missing options object, here for calsi and below for dds and dream, is created
            // with new() and stored in the config, so the settings boxes read real values rather
            // than null.
            main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options = new();
        }
        main.uiCalibration.uiCalibrationAutomatic.calsiSettings.iterationsCount.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.iterations.ToString();
        main.uiCalibration.uiCalibrationAutomatic.calsiSettings.batchSize.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.batchSize.ToString();
        main.uiCalibration.uiCalibrationAutomatic.calsiSettings.rangeRefineThreshold.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.rangeRefineThreshold.ToString();
        main.uiCalibration.uiCalibrationAutomatic.calsiSettings.rangeExpansionFactor.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.rangeExpansionFactor.ToString();
        main.uiCalibration.uiCalibrationAutomatic.calsiSettings.globalSearchPortion.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.globalSize.ToString();
        main.uiCalibration.uiCalibrationAutomatic.calsiSettings.includeCurrentParametersToggle.IsChecked =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.startWithCurrentPars;
        
        // Check DDS options
        if(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options == null)
        {
            main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options = new();
        }
        main.uiCalibration.uiCalibrationAutomatic.ddsSettings.iterationsCount.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.iterations.ToString();
        main.uiCalibration.uiCalibrationAutomatic.ddsSettings.initialPerturbationProbability.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.initialSolutionProbability.ToString();
        main.uiCalibration.uiCalibrationAutomatic.ddsSettings.finalPerturbationProbability.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.finalSolutionProbability.ToString();
        main.uiCalibration.uiCalibrationAutomatic.ddsSettings.initialSearchBatch.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.initialSearchBatch.ToString();
        main.uiCalibration.uiCalibrationAutomatic.ddsSettings.includeCurrentParametersToggle.IsChecked =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.startWithCurrentPars;

        // Check DREAM options
        if(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options == null)
        {
            main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options = new();
        }
        // The DREAM iteration box shows max_repetitions, and its chain box shows the calibration's
        // number_of_processes rather than a DREAM option, so the chain count follows the process
        // count.
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.iterationsCount.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions.ToString();
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.numberOfChains.Text = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.number_of_processes.ToString();
        // The "0.0######" format prints at least one and at most seven decimals: 3 shows as "3.0",
        // 0.05 as "0.05" and 0.123456789 as "0.1234568".
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.nCR.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.nCr.ToString("0.0######");
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.eps.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.eps.ToString("0.0######");
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.gamma.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.gamma.ToString("0.0######");
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.delta.Text =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.delta.ToString("0.0######");
        main.uiCalibration.uiCalibrationAutomatic.dreamSettings.includeCurrentParametersToggle.IsChecked =  main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.startWithCurrentPars;

        // When no automatic run is active the three busy indicators are switched off; during a run
        // they are left as they are.
        if (!main.is_calibration_auto)
        {
            main.uiCalibration.uiCalibrationAutomatic.uiAutoStatuses.uiSearchingSolutionsBusyDDS.IsBusy = false;
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoStatuses.uiSearchingSolutionsBusyDream.IsBusy = false;
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoStatuses.uiSearchingSolutionsBusyCalsi.IsBusy = false;
        }
        

        // available algos
        foreach(ComboBoxItem item in main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_method.Items)
        {
            // Item text is lower-cased before comparison but the stored algorithm is not, so only
            // an all-lower-case stored name such as "dynamically dimensioned search (dds)" selects
            // an item.
            if (item.Content.ToString().ToLower() == main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.algorithm)
            {
                main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_method.SelectedItem = item;
                break;
            }
        }

        // Both helpers read the scenario's auto_cal_config directly, not the combo selections made
        // above.
        bindAutoCalibrationAlgorithm(main);
        bindAutoCalibrationBestScore(main);

        // Bind Results
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_auto_parameters.ItemsSource = main.current_project.scenario[main.current_project.current_scenario].current_parameters;
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_auto_parameters.Items.Refresh();
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_performance.ItemsSource = main.current_project.current_observations;
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_performance.DataContext = main.current_project.current_observations;
        main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_performance.Items.Refresh();

        //Final bindings   
        main.uiCalibration.uiCalibrationAutomatic.updateCalibrationResumeVisibility();
    }

    /// <summary>
    /// Shows the settings and status tabs, refined-range columns and iterations bar of the
    /// current scenario's algorithm.
    /// </summary>
    public static void bindAutoCalibrationAlgorithm(MainWindow main)
    {
        // check auto cal variables
        switch ((main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.algorithm))
        {
            // Each case keys on the exact lower-case algorithm name; any other value, including
            // other casing, leaves every control unchanged.
            case "dynamically dimensioned search (dds)":
                {
                    // Calibration Results Settings
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoAdjMinimumColumn.Visibility  = Visibility.Collapsed;
                    // DDS and DREAM collapse the adjusted minimum and maximum columns; only the
                    // calsi case shows them.
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoAdjMaximumColumn.Visibility = Visibility.Collapsed;

                    // Algo Settings
                    main.uiCalibration.uiCalibrationAutomatic.uiAlgorithmSettingsTab.SelectedIndex = 0;

                    // Status
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoStatuses.uiStatusPageTabs.SelectedIndex = 0;
                    // The bar has at most 20 segments while Maximum is the full iteration count: 8
                    // iterations give 8 segments, 500 give 20 segments with a maximum of 500.
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SegmentCount = (main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.iterations <= 20)? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.iterations : 20;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Maximum = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dds_options.iterations;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Visibility = Visibility.Visible;
                    break;
                }
            case "differential evolution adaptive metropolis (dream)":
                {
                    // Calibration Results Settings
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoAdjMinimumColumn.Visibility  = Visibility.Collapsed;
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoAdjMaximumColumn.Visibility  = Visibility.Collapsed;

                    // Algo Settings
                    main.uiCalibration.uiCalibrationAutomatic.uiAlgorithmSettingsTab.SelectedIndex = 1;

                    // Status
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoStatuses.uiStatusPageTabs.SelectedIndex = 1;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SegmentCount = (main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions  <= 20)? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions  : 20;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Maximum = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions ;
                    // DREAM sets segments and maximum like the other cases but collapses the
                    // iterations bar.
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Visibility = Visibility.Collapsed;
                    break;
                }
            case "calibration by latin-hypercube sampling iterations (calsi)":
                {
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoAdjMinimumColumn.Visibility  = Visibility.Visible;
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoAdjMaximumColumn.Visibility  = Visibility.Visible;

                    // Index 2 here, with 0 for DDS and 1 for DREAM in both the settings and the
                    // status tab controls, so their tab order must stay DDS, DREAM, calsi.
                    main.uiCalibration.uiCalibrationAutomatic.uiAlgorithmSettingsTab.SelectedIndex = 2;

                    // Status
                    main.uiCalibration.uiCalibrationAutomatic.uiAutoStatuses.uiStatusPageTabs.SelectedIndex = 2;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SegmentCount = (main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.iterations <= 20)? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.iterations : 20;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Maximum = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calsi_options.iterations;
                    main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Visibility = Visibility.Visible;
                    break;
                }
        }
    }

    /// <summary>
    /// Shows the best objective value of the current objective function (the weighted one in
    /// multi-site mode) and, for a single site, only that score's column.
    /// </summary>
    public static void bindAutoCalibrationBestScore(MainWindow main)
    {
        // In single-site mode the function name is lower-cased and only the matching column is
        // shown; a name outside the six cases changes nothing.
        if(!main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.multi_site)
        {  
            switch(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.objective_function.ToLower())
            {
                case "nse":
                    // A NaN best value prints as " - ", and the value is boxed to object so both
                    // ternary branches share a type; before any result the label reads "Best NSE:
                    // - ". The other five cases follow the same pattern.
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best NSE: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestNSE))? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestNSE: (object)" - ")}";
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_nse.Visibility = Visibility.Visible;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_rmse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_pbias.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_kge.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mare.Visibility = Visibility.Hidden;
                    break;
                case "kge":
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best KGE: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestKGE))? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestKGE : (object)" - ")}";
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_nse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_rmse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_pbias.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_kge.Visibility = Visibility.Visible;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mare.Visibility = Visibility.Hidden;
                    break;
                case "mse":
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best Abs. MSE: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestMSE))? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestMSE : (object)" - ")}";
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_nse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mse.Visibility = Visibility.Visible;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_rmse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_pbias.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_kge.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mare.Visibility = Visibility.Hidden;
                    break;
                case "rmse":
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best Abs. RMSE: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestRMSE))? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestRMSE : (object)" - ")}";
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_nse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_rmse.Visibility = Visibility.Visible;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_pbias.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_kge.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mare.Visibility = Visibility.Hidden;
                    break;
                case "pbias":
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best Abs. PBias: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestPBIAS))? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestPBIAS : (object)" - ")}";
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_nse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_rmse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_pbias.Visibility = Visibility.Visible;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_kge.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mare.Visibility = Visibility.Hidden;
                    break;
                case "mare":
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best MARE: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestMARE)) ? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.bestMARE : (object)" - ")}";
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_nse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_rmse.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_pbias.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_kge.Visibility = Visibility.Hidden;
                    main.uiCalibration.uiCalibrationAutomatic.ui_auto_grid_mare.Visibility = Visibility.Visible;
                    break;
            } 
        }
        else
        {
            // Multi-site mode shows best_objective_fx_value and leaves the six per-function
            // columns as they were.
            main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_best_obj_function_label.Text = $"Best Weigthed Objective FX: {((!double.IsNaN(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.best_objective_fx_value))? main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.best_objective_fx_value : (object)" - ")}";
        }
    }

    /// <summary>
    /// Makes sure the extraction table is loaded when the export page is bound, using the same
    /// empty-keys test as the sensitivity binder.
    /// </summary>
    public static void bindExportTimeseries(bool savePRJ = false)
    {
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        if (main.uiObservations.extractable.Keys.Count < 1)
        {
            initSettings.initialiseResultsExtraction();
        }
    }
    public static void bindExportMaps(bool savePRJ = false)
    {
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
    }
    public static void bindExportProject(bool savePRJ = false)
    {
        var main = (MainWindow)System.Windows.Application.Current.MainWindow;
    }
    public static void bindExportDocuments(bool savePRJ = false)
    {
        var main = (MainWindow)System.Windows.Application.Current.MainWindow;
    }
    /// <summary>
    /// The parameter export grid binds straight to the current scenario's parameter list.
    /// </summary>
    public static void bindExportParameters(bool savePRJ = false){
        var main = (MainWindow)System.Windows.Application.Current.MainWindow;
        main.uiExport.uiExportParameters.uiExportParametersGrid.ItemsSource = main.current_project.scenario[main.current_project.current_scenario].current_parameters;
    }
    /// <summary>
    /// Fills the plant community, plant name and status lists. newProject clears the lists and the
    /// selection first, which makes the rebuild below run; otherwise the rebuild happens only while
    /// nothing is selected.
    /// </summary>
    public static void bindPlantCommunities(bool savePRJ = false, bool newProject = false){
        
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        if (savePRJ)
        {
            toolboxFunctions.update_project(main.current_project);
        }

        if(newProject){
            // Resetting SelectedIndex to -1 is what makes the rebuild condition below true for a
            // new project.
            main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.SelectedIndex = -1;
            main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.Items.Clear();
            main.uiManagementSettings.uiPlantCommunities.uiPltName.Items.Clear();
            main.uiManagementSettings.uiPlantCommunities.uiLcStatus.Items.Clear();
        }
        if (main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.SelectedIndex < 0)
        {
            main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.Items.Clear();
            main.uiManagementSettings.uiPlantCommunities.uiPltName.Items.Clear();
            main.uiManagementSettings.uiPlantCommunities.uiLcStatus.Items.Clear();
            // Community names come from the keys of main.plantCommunities and plant names from the
            // keys of main.plantsPltCodeLookup, each in dictionary order.
            foreach (string plantCommunity in main.plantCommunities.Keys)
            {
                main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.Items.Add(plantCommunity);
            }

            foreach (string plantCommunity in main.plantsPltCodeLookup.Keys)
            {
                main.uiManagementSettings.uiPlantCommunities.uiPltName.Items.Add(plantCommunity);
            }

            // The status combo offers exactly two values, "y" and "n".
            ObservableCollection<string> plantCoverCodeStatus = new ObservableCollection<string>();
            plantCoverCodeStatus.Add("y");
            plantCoverCodeStatus.Add("n");
            foreach (string plantCommunity in plantCoverCodeStatus)
            {
                main.uiManagementSettings.uiPlantCommunities.uiLcStatus.Items.Add(plantCommunity);
            }

            // The first community is selected, plantCommunitySelectionChanged is called directly
            // with placeholder arguments, and then showLandingView runs.
            main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.SelectedIndex = 0;
            main.uiManagementSettings.uiPlantCommunities.plantCommunitySelectionChanged(new object(), new EventArgs());
            main.uiManagementSettings.uiPlantCommunities.showLandingView();
        }
    }

    /// <summary>
    /// Fills the reservoir list and chooses a tab. newProject calls toolboxFunctions.reInitScenario
    /// first; the list is rebuilt only while nothing is selected.
    /// </summary>
    public static void bindReservoirs(bool savePRJ = false, bool newProject = false)
    {
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        if (savePRJ)
        {
            toolboxFunctions.update_project(main.current_project);
        }

        if(newProject){
            toolboxFunctions.reInitScenario();
        }

        if (main.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.SelectedIndex < 0)
        {
            main.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.Items.Clear();
            foreach (string reservoir in main.reservoirs.Keys)
            {
                main.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.Items.Add(reservoir);
            }
            // The first reservoir is selected, then showLandingView runs, then
            // reservoirSelectionChanged is called with placeholder arguments.
            main.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.SelectedIndex = 0;
            main.uiManagementSettings.uiReservoirs.showLandingView();
            main.uiManagementSettings.uiReservoirs.reservoirSelectionChanged(new object(), new EventArgs());
        }

        // Runs on every call, rebuilt or not: with no reservoirs the tab control shows tab 1,
        // otherwise tab 0.
        if (main.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.Items.Count == 0)
        {
            main.uiManagementSettings.uiReservoirs.uiReservoirPresenceTabControl.SelectedIndex = 1;
        }
        else
        {
            main.uiManagementSettings.uiReservoirs.uiReservoirPresenceTabControl.SelectedIndex = 0;
        }
    }
    
    /// <summary>
    /// Selects a land use, then loads three lookup trees: operations from operationsActions.csv,
    /// conditions from decisionTableConditions.csv and actions from decisionTableActions.csv, each
    /// read only while its dictionary is empty. Entries that name a TxtInOut file are filled from
    /// the current scenario's copy, so a tree reflects the scenario open when it was first loaded.
    /// Everything runs inside Dispatcher.Invoke.
    /// </summary>
    public static void bindLandManagement(bool savePRJ = false, bool newProject = false)
    {
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
        MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
        if (savePRJ)
        {
            toolboxFunctions.update_project(main.current_project);
        }

        // newProject clears the selection and reruns initSettings.runInitMethods, so the land-use
        // block below always runs for a new project.
        if(newProject){
            main.uiManagementSettings.uiLandManagement.uiAvailableLandUses.SelectedIndex = -1;
            initSettings.runInitMethods();
        }

        if (main.uiManagementSettings.uiLandManagement.uiAvailableLandUses.SelectedIndex < 0)
        {
            // Picks the first land use whose landuseDataLookup entry has mgt other than "null",
            // defaulting to index 0; the scan stops at an item with code "null" and creates an
            // empty lookup for that code if absent. Example: codes a (mgt "null") and b (mgt "x")
            // select index 1. Every other listed code must be a key of landuseDataLookup.
            int modifiedHRU = 0;
            for(int i=0; i<main.uiManagementSettings.uiLandManagement.uiAvailableLandUses.Items.Count; i++){
                dataStructures.landuseLookups HRU = (main.uiManagementSettings.uiLandManagement.uiAvailableLandUses.Items[i] as dataStructures.landuseLookups);
                if(HRU.code == "null"){
                    if(!main.landuseDataLookup.ContainsKey("null")){
                        main.landuseDataLookup["null"] = new();
                    }
                    break;
                }else{
                    if(main.landuseDataLookup[HRU.code].mgt != "null"){
                        modifiedHRU = i;
                        break;
                    }
                }
            }

            

            // After the index is set, landUseSelectionChanged runs with placeholder arguments,
            // then bindLandUseManagementInit and showLandingView.
            main.uiManagementSettings.uiLandManagement.uiAvailableLandUses.SelectedIndex = modifiedHRU;
            main.uiManagementSettings.uiLandManagement.landUseSelectionChanged(new object(), new EventArgs());
            main.uiManagementSettings.uiLandManagement.bindLandUseManagementInit();
            main.uiManagementSettings.uiLandManagement.showLandingView();
        }

        // The edit section row gets a zero star height on every call, closing it whatever was
        // open.
        main.uiManagementSettings.uiLandManagement.uiLandManagementEditSection.Height = new GridLength(0, GridUnitType.Star);

            // Reading DTL
            if (main.operationsTree.Count == 0)
            {
                // Row 0 is a header and is skipped. Each row gives a key in column 0 and the
                // sources of opdata1, opdata2 and opdata3 in columns 1 to 3; opdata3 is always the
                // raw column 3 text. A later row with the same key replaces the three lists of the
                // earlier one.
                string[] data2 = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\ops\\\\operationsActions.csv");
                for (int c = 1; c < data2.Length; c++)
                {
                    string[] line = data2[c].Split(',');

                    // The key is created when absent and recreated when present with a null value,
                    // so the indexing below always finds a dictionary.
                    if (!main.operationsTree.ContainsKey(line[0]))
                    {
                        main.operationsTree[line[0]] = new Dictionary<string,  ObservableCollection<string>>();
                    }

                    if (main.operationsTree[line[0]] == null)
                    {
                        main.operationsTree[line[0]] = new Dictionary<string, ObservableCollection<string>>();
                    }

                    main.operationsTree[line[0]]["opdata1"] = new ObservableCollection<string>();
                    main.operationsTree[line[0]]["opdata2"] = new ObservableCollection<string>();
                    main.operationsTree[line[0]]["opdata3"] = new ObservableCollection<string>();

                    // opdata1
                    if (line[1] != "null")
                    {
                        // A missing file whose name starts with "pesticide" in any case is swapped
                        // for pesticide.pes. An existing TxtInOut file contributes the first
                        // space-separated token of each line from the third on; otherwise "a;b"
                        // gives a and b, and other text gives "null".
                        if (!File.Exists(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[1]) && line[1].ToLower().StartsWith("pesticide"))
                        {
                            line[1] = "pesticide.pes";
                        }
                        if (File.Exists(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[1]))
                        {
                            var data = toolboxFunctions.read_from(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[1]);
                            for (int i = 2; i < data.Length; i++)
                            {
                                var splitted = toolboxFunctions.splitStringBySpace(data[i]);
                                main.operationsTree[line[0]]["opdata1"].Add(splitted[0]);
                            }
                        }
                        else
                        {
                            if (line[1].Contains(";"))
                            {
                                string[] semi_splitted = line[1].Split(';');
                                foreach (var val in semi_splitted)
                                {
                                    main.operationsTree[line[0]]["opdata1"].Add(val);
                                }
                            }
                            else
                            {
                                main.operationsTree[line[0]]["opdata1"].Add("null");
                            }          
                        }
                    }
                    else
                    {
                        // A "null" source stores the literal "null" as the only option.
                        main.operationsTree[line[0]]["opdata1"].Add(line[1]);
                    }

                    // opdata2
                    if (line[2] != "null")
                    {
                        // opdata2 follows opdata1 without the pesticide swap, and a file source
                        // also gets a trailing "null": a file with two header lines, then "p1 …"
                        // and "p2 …" gives p1, p2, null.
                        if (File.Exists(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[2]))
                        {
                            var data = toolboxFunctions.read_from(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[2]);
                            for (int i = 2; i < data.Length; i++)
                            {
                                var splitted = toolboxFunctions.splitStringBySpace(data[i]);
                                main.operationsTree[line[0]]["opdata2"].Add(splitted[0]);
                            }
                            main.operationsTree[line[0]]["opdata2"].Add("null");
                        }
                        else
                        {
                            if (line[2].Contains(";"))
                            {
                                string[] semi_splitted = line[2].Split(';');
                                foreach (var val in semi_splitted)
                                {
                                    main.operationsTree[line[0]]["opdata2"].Add(val);
                                }
                            }
                            else
                            {
                                main.operationsTree[line[0]]["opdata2"].Add("null");
                            }
                        }
                    }
                    else
                    {
                        main.operationsTree[line[0]]["opdata2"].Add(line[2]);
                    }

                    // opdata3
                    main.operationsTree[line[0]]["opdata3"].Add(line[3]);
                }
            }

            // The operation-type combo is refilled from the tree keys on every call, even when the
            // tree was already loaded.
            main.uiManagementSettings.uiLandManagement.uiOpTyp.Items.Clear();
            foreach (string key in main.operationsTree.Keys)
            {
                main.uiManagementSettings.uiLandManagement.uiOpTyp.Items.Add(key);
            }

            if (main.conditionsTree.Count == 0)
            {

                main.uiManagementSettings.uiLandManagement.uiCondVar.Items.Clear();
                main.uiManagementSettings.uiReservoirs.uiCondVar.Items.Clear();

                // Condition rows give the variable in column 0, then obj, obj_num, lim_var,
                // lim_op, lim_const and units in columns 1 to 6. Columns 1, 3 and 4 may name a CSV
                // in assets\config\dtl whose every line, header included, becomes an option; other
                // values split on ';', so a value without ';' becomes one option.
                string[] data2 = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\decisionTableConditions.csv");
                for (int c = 1; c < data2.Length; c++)
                {
                    string[] line = data2[c].Split(',');

                    if (!main.conditionsTree.ContainsKey(line[0]))
                    {
                        main.conditionsTree[line[0]] = new Dictionary<string, ObservableCollection<string>>();
                    }

                    if (main.conditionsTree[line[0]] == null)
                    {
                        main.conditionsTree[line[0]] = new Dictionary<string, ObservableCollection<string>>();
                    }

                    // cond_var
                    main.uiManagementSettings.uiLandManagement.uiCondVar.Items.Add(line[0]);
                    // Adding each row's key here can list a key twice; both combos are cleared and
                    // refilled from the keys after loading, so each ends with every key once.
                    main.uiManagementSettings.uiReservoirs.uiCondVar.Items.Add(line[0]);

                    // obj
                    main.conditionsTree[line[0]]["obj"] = new ObservableCollection<string>();
                    if (line[1].EndsWith(".csv"))
                    {
                        var action_file_data = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[1]);
                        foreach (var val in action_file_data)
                        {
                            main.conditionsTree[line[0]]["obj"].Add(val);
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[1].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.conditionsTree[line[0]]["obj"].Add(val);
                        }
                    }

                    // obj num 
                    main.conditionsTree[line[0]]["obj_num"] = new ObservableCollection<string>();
                    // obj_num and, below, lim_const and units are always ';' lists and never read
                    // from a file.
                    string[] semi_splitted_3 = line[2].Split(';');
                    foreach (var val in semi_splitted_3)
                    {
                        main.conditionsTree[line[0]]["obj_num"].Add(val);
                    }

                    // lim var
                    main.conditionsTree[line[0]]["lim_var"] = new ObservableCollection<string>();
                    if (line[3].EndsWith(".csv"))
                    {
                        var action_file_data = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[3]);
                        foreach (var val in action_file_data)
                        {
                            main.conditionsTree[line[0]]["lim_var"].Add(val);
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[3].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.conditionsTree[line[0]]["lim_var"].Add(val);
                        }
                    }
       
                    // lim ops
                    main.conditionsTree[line[0]]["lim_op"] = new ObservableCollection<string>();
                    if (line[4].EndsWith(".csv"))
                    {
                        var action_file_data = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[4]);
                        foreach (var val in action_file_data)
                        {
                            main.conditionsTree[line[0]]["lim_op"].Add(val);
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[4].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.conditionsTree[line[0]]["lim_op"].Add(val);
                        }
                    }
                    // lim const
                    main.conditionsTree[line[0]]["lim_const"] = new ObservableCollection<string>();
                    string[] semi_splitted_7 = line[5].Split(';');
                    foreach (var val in semi_splitted_7)
                    {
                        main.conditionsTree[line[0]]["lim_const"].Add(val);
                    }

                    // unit
                    main.conditionsTree[line[0]]["units"] = new ObservableCollection<string>();
                    string[] semi_splitted_8 = line[6].Split(';');
                    foreach (var val in semi_splitted_8)
                    {
                        main.conditionsTree[line[0]]["units"].Add(val);
                    }
                }
            }
            // Refilled on every call from the condition keys, for both the land management and the
            // reservoir condition combos, in dictionary order.
            main.uiManagementSettings.uiLandManagement.uiCondVar.Items.Clear();
            foreach (string key in main.conditionsTree.Keys)
            {
                main.uiManagementSettings.uiLandManagement.uiCondVar.Items.Add(key);
            }

            main.uiManagementSettings.uiReservoirs.uiCondVar.Items.Clear();
            foreach (string key in main.conditionsTree.Keys)
            {
                main.uiManagementSettings.uiReservoirs.uiCondVar.Items.Add(key);
            }

            // Action rows are keyed by column 0 and then column 1, with obj, obj_num, name,
            // option, const1, units, const2 and fp lists from columns 2 to 9; a repeated pair
            // replaces the earlier entry.
            if (main.actionsTree.Count == 0)
            {
                // add actions
                string[] data3 = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\decisionTableActions.csv");
                for (int c = 1; c < data3.Length; c++)
                {
                    string[] line = data3[c].Split(',');

                    if (!main.actionsTree.ContainsKey(line[0]))
                    {
                        main.actionsTree[line[0]] = new Dictionary<string,  Dictionary<string, ObservableCollection<string>>>();
                    }

                    if (main.actionsTree[line[0]] == null)
                    {
                        main.actionsTree[line[0]] = new Dictionary<string,  Dictionary<string, ObservableCollection<string>>>();
                    }

                    main.actionsTree[line[0]][line[1]] = new Dictionary<string, ObservableCollection<string>>();

                    // obj
                    main.actionsTree[line[0]][line[1]]["obj"] = new ObservableCollection<string>();
                    // A CSV obj source keeps the first space-separated token of every line, header
                    // included.
                    if (line[2].EndsWith(".csv"))
                    {
                        var action_file_data = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[2]);
                        foreach (var val in action_file_data)
                        {
                            var spaceSplitter = toolboxFunctions.splitStringBySpace(val);
                            main.actionsTree[line[0]][line[1]]["obj"].Add(spaceSplitter[0]);
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[2].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.actionsTree[line[0]][line[1]]["obj"].Add(val);
                        }
                    }
                    

                    main.actionsTree[line[0]][line[1]]["obj_num"] = new ObservableCollection<string>();
                    // A CSV source for obj_num skips the header row and keeps each row's first
                    // space-separated token; the name list below skips the header too but keeps
                    // the first comma-separated field.
                    if (line[3].EndsWith("csv"))
                    {
                        var list = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[3]);
                        for (int i = 1; i < list.Length; i++)
                        {
                            string[] row = toolboxFunctions.splitStringBySpace(list[i]);
                            main.actionsTree[line[0]][line[1]]["obj_num"].Add(row[0]);
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[3].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.actionsTree[line[0]][line[1]]["obj_num"].Add(val);
                        }
                    }
                    

                    // act
                    main.actionsTree[line[0]][line[1]]["name"] = new ObservableCollection<string>();
                    if (line[4].EndsWith("csv"))
                    {
                        var list = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[4]);
                        for (int i = 1; i < list.Length; i++)
                        {
                            string[] row = list[i].Split(',');
                            main.actionsTree[line[0]][line[1]]["name"].Add(row[0]);
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[4].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.actionsTree[line[0]][line[1]]["name"].Add(val);
                        }
                    }

                    // option
                    main.actionsTree[line[0]][line[1]]["option"] = new ObservableCollection<string>();
                    // A value with an extension is tried as a TxtInOut file first (after the
                    // pesticide swap) and read from its third line, then as a CSV in
                    // assets\config\dtl read from its second line, and otherwise gives "null". A
                    // value without an extension is split on ';'.
                    if (Path.HasExtension(line[5]))
                    {
                        if (!File.Exists(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[5]) && line[5].ToLower().StartsWith("pesticide"))
                        {
                            line[5] = "pesticide.pes";
                        }
                        if (File.Exists(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[5]))
                        {
                            var data = toolboxFunctions.read_from(main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[5]);
                            for (int i = 2; i < data.Length; i++)
                            {
                                var splitted = toolboxFunctions.splitStringBySpace(data[i]);
                                main.actionsTree[line[0]][line[1]]["option"].Add(splitted[0]);
                            }
                        }
                        else if (line[5].EndsWith(".csv"))
                        {
                            var list = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[5]);
                            for (int i = 1; i < list.Length; i++)
                            {
                                string[] row = list[i].Split(',');
                                main.actionsTree[line[0]][line[1]]["option"].Add(row[0]);
                            }
                        }
                        else
                        {
                            main.actionsTree[line[0]][line[1]]["option"].Add("null");
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[5].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.actionsTree[line[0]][line[1]]["option"].Add(val);
                        }
                    }

                    // const1
                    main.actionsTree[line[0]][line[1]]["const1"] = new ObservableCollection<string>();
                    // const1, units and const2 are always ';' lists: "0;1" gives two options and
                    // "0" gives one.
                    string[] semi_splitted_6 = line[6].Split(';');
                    foreach (var val in semi_splitted_6)
                    {
                        main.actionsTree[line[0]][line[1]]["const1"].Add(val);
                    }

                    // units
                    main.actionsTree[line[0]][line[1]]["units"] = new ObservableCollection<string>();
                    string[] semi_splitted_7 = line[7].Split(';');
                    foreach (var val in semi_splitted_7)
                    {
                        main.actionsTree[line[0]][line[1]]["units"].Add(val);
                    }

                    // const2
                    main.actionsTree[line[0]][line[1]]["const2"] = new ObservableCollection<string>();
                    string[] semi_splitted_8 = line[8].Split(';');
                    foreach (var val in semi_splitted_8)
                    {
                        main.actionsTree[line[0]][line[1]]["const2"].Add(val);
                    }

                    // fp codes
                    main.actionsTree[line[0]][line[1]]["fp"] = new ObservableCollection<string>();
                    // A CSV fp source is read from its first line, keeping each row's first
                    // space-separated token. Any other file name is read from TxtInOut from its
                    // third line, with "null" appended for the "plant" action; a missing TxtInOut
                    // file gives just "null". No extension means a ';' list.
                    if (Path.HasExtension(line[9]))
                    {
                        string[] fp_list = new string[0] {};
                        int startingRow = 0;
                        if (line[9].EndsWith(".csv"))
                        {
                            fp_list = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\dtl\\\\" + line[9]);
                            for (int i = startingRow; i < fp_list.Length; i++)
                            {
                                string[] row = toolboxFunctions.splitStringBySpace(fp_list[i]);
                                main.actionsTree[line[0]][line[1]]["fp"].Add(row[0]);
                            }
                        }
                        else
                        {
                            // The TxtInOut path is built from base_path and scenario_txtinout with
                            // '/' separators, as for the opdata and option lookups.
                            string file = main.current_project.base_path + "/" + main.current_project.scenario[main.current_project.current_scenario].scenario_txtinout + "/" + line[9];
                            if (File.Exists(file))
                            {
                                fp_list = toolboxFunctions.read_from(file);
                                startingRow = 2;
                                for (int i = startingRow; i < fp_list.Length; i++)
                                {
                                    string[] row = toolboxFunctions.splitStringBySpace(fp_list[i]);
                                    main.actionsTree[line[0]][line[1]]["fp"].Add(row[0]);
                                }
                                if (line[1] == "plant")
                                {
                                    main.actionsTree[line[0]][line[1]]["fp"].Add("null");
                                }
                            }
                            else
                            {
                                main.actionsTree[line[0]][line[1]]["fp"].Add("null");
                            }
                        }
                    }
                    else
                    {
                        string[] semi_splitted = line[9].Split(';');
                        foreach (var val in semi_splitted)
                        {
                            main.actionsTree[line[0]][line[1]]["fp"].Add(val);
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// Runs initSettings.initUiBinding on the UI thread through Dispatcher.Invoke.
    /// </summary>
    public static void bindAbout(bool savePRJ = false)
    {
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            var main = (MainWindow)System.Windows.Application.Current.MainWindow;
            initSettings.initUiBinding();
        });
    }

    /// <summary>
    /// Rebinds every page in a fixed order, each with saving off, and bindGlobalElements runs after
    /// the export binder. newPrj is passed only to bindPlantCommunities and decides whether land
    /// management and reservoirs run.
    /// </summary>
    public static void bindAll(bool? savePrj = null, bool newPrj = false)
    {
        bindHomePage(false);
        bindRunSWATPage(false);
        bindParametersPage(false,false);
        bindObservationsPage(false);
        bindSensitivityAnalysisPage(false);
        // During an automatic calibration these two may return early because of the 15-second
        // throttle, so a full rebind can leave the calibration pages as they were.
        bindCalibrationManualPage(false);
        bindCalibrationAutomaticPage(false);
        bindAbout(false);
        bindExportTimeseries(false);
        bindGlobalElements();
        bindPlantCommunities(false, newPrj);
        // For a new project land management and reservoirs are not bound here at all; otherwise
        // both run with newProject false.
        if(!newPrj){
            bindLandManagement(false,newPrj);
            bindReservoirs(false, newPrj);
        }

    }

    /// <summary>
    /// Lays out the window-wide progress bar: a fixed split during a sensitivity run, otherwise the
    /// same per-year segments and warm-up percentage as the run page.
    /// </summary>
    public static void bindGlobalElements(){
        System.Windows.Application.Current.Dispatcher.Invoke(() =>
        {
            var main = (MainWindow)System.Windows.Application.Current.MainWindow;

            if(main.is_sensitivity_run){
                // During a sensitivity run the bar has one segment, warm-up covers 0 to 5 and the
                // main part 5 to 100, whatever the scenario's dates.
                main.ui_run_model_progress_master.SegmentCount = 1;
                main.warm_up_sim_progress_master.Start = 0;
                main.warm_up_sim_progress_master.End = 5;
                main.main_sim_progress_master.Start = 5;
                main.main_sim_progress_master.End = 100;
            }else{
                double warmUpEnd;
                // update progress bars
                main.ui_run_model_progress_master.SegmentCount = main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end.Year - main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start.Year + 1;
                // Same arithmetic as the run page: 2000-01-01 to 2009-12-31 with run_warmup 2
                // gives 10 segments and a split at about 20.02.
                double warmDays = new DateTime(main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start.Year + main.current_project.scenario[main.current_project.current_scenario].run_options.run_warmup, 1, 1).Subtract(main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start).TotalDays;
                double totalRun = main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_end.Subtract(main.current_project.scenario[main.current_project.current_scenario].run_options.run_date_start).TotalDays;
                warmUpEnd = warmDays / totalRun * 100;
                main.warm_up_sim_progress_master.Start = 0;
                main.warm_up_sim_progress_master.End = warmUpEnd;
                main.main_sim_progress_master.Start = warmUpEnd;
                main.main_sim_progress_master.End = 100;
    
                // Progress is zeroed only while is_swat_running is false, so a running simulation
                // keeps its position on the bar.
                if(!main.is_swat_running){
                    main.ui_run_model_progress_master.Progress = 0;
                }
            }


        });
    }
    
}
