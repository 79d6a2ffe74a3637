/*
 * Drives a manual calibration page for a SWAT+ project. The user edits parameters, runs the model
 * with them and compares simulated and observed series for one observation at a time. Everything
 * goes through the MainWindow: its current_project, its plot_tsData cache of plot points keyed by
 * chart name, and the is_* run flags that stop overlapping jobs. When an observation is selected,
 * showChartsManual picks a layout, updatePlotData rebuilds or reuses that chart's cached points
 * and the average bars, and displayCurrentPlotManual binds them to the charts. A separate
 * reference run in a scratch copy of the Default scenario adds reference values to points that are
 * already cached. Named parameter sets can be saved, previewed, deleted and loaded back.
 */
using MaterialDesignThemes.Wpf;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;
using Syncfusion.DocIO.DLS;
using Syncfusion.UI.Xaml.Charts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using static System.Collections.Specialized.BitVector32;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Lógica interna para calibrationManual.xaml
    /// </summary>
    public partial class calibrationManual : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Points shown in the time-series chart. updatePlotData assigns the plot_tsData collection
        /// for the chosen chart to this property, so it refers to the same instance as the cache
        /// entry, not to a copy.
        /// </summary>
        public ObservableCollection<sim_obs_occurence> obs_sim_ts_data { get; set; } = new ObservableCollection<sim_obs_occurence>();
        /// <summary>
        /// Upper bound for the bar axis: the larger of the simulated and observed averages times
        /// 1.15. For example, averages of 10 and 20 give 23, which leaves headroom above the taller
        /// bar.
        /// </summary>
        public double barMaximum;
        /// <summary>
        /// Duration-curve points that displayCurrentPlotManual rebuilds from obs_sim_ts_data each
        /// time it runs. There is one collection for simulated values and one for observed values.
        /// </summary>
        private ObservableCollection<observation_fdc_point> simulations_fdc_series = new ObservableCollection<observation_fdc_point>();
        private ObservableCollection<observation_fdc_point> observations_fdc_series = new ObservableCollection<observation_fdc_point>();
        private ObservableCollection<observation_fdc_point> reference_fdc_series = new ObservableCollection<observation_fdc_point>();
        /// <summary>
        /// Month-plot points made by timeseriesEvaluation.createMonthPlots, using the timestep of
        /// the active observation.
        /// </summary>
        private ObservableCollection<xyPoint> simulatedMonthPlot = new ObservableCollection<xyPoint>();
        private ObservableCollection<xyPoint> observedMonthPlot = new ObservableCollection<xyPoint>();
        /// <summary>
        /// Holds two bars, "Simulated" and "Observed". updatePlotData replaces it with a new
        /// instance on every rebuild, so the bar chart shows new values only after
        /// displayCurrentPlotManual sets ItemsSource again.
        /// </summary>
        private ObservableCollection<xyPoint> averagesPlots = new ObservableCollection<xyPoint>();

        public calibrationManual()
        {
            InitializeComponent();
            // The chart's DataContext is this page, so its XAML bindings resolve against the
            // page's public members, such as barMaximum.
            sim_obs_plot_mannual.DataContext = this;
            // The charts and the export button stay hidden until showChartsManual has an
            // observation selected.
            sim_obs_plot_mannual.Visibility = Visibility.Hidden;
            ui_sim_obs_fdc_ldc.Visibility = Visibility.Hidden;
            ui_export_figure_manual.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Update the reference of the plots, it creates the default run (standard parameters without running) and uses it as reference to the plots
        /// </summary>
        public static async void updateDefaultRunTimeseries(bool upToDate = false, bool deleteAfter = false)
        {
            // Declared async void, so callers cannot await it. Every exception, including one from
            // the model run, is caught at the end and shown as a warning dialog with nothing
            // rethrown.
            try
            {
                // MainWindow is fetched through the dispatcher because WPF only allows
                // Application.MainWindow to be read on the UI thread, and this method may continue
                // after an await.
                MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
                // outputsDir keeps one reference series per observation, stored as
                // "<chart_name>.txt". tmpTXTDir receives a scratch copy of the Default scenario's
                // input folder.
                string outputsDir = main.current_project.base_path + "/spt.data/default-timeseries";
                string tmpTXTDir = main.current_project.base_path + "/spt.data/.tmp/.default";
                toolboxFunctions.create_path(outputsDir);
                toolboxFunctions.create_path(tmpTXTDir + "/");
                // Copies only the top-level files of the Default scenario folder and skips .txt
                // and .csv. With overwrite set to true, a repeated call replaces the copies from
                // the previous call.
                var files = Directory.GetFiles(Path.GetFullPath(main.current_project.base_path + "/" + main.current_project.scenario["Default"].scenario_txtinout)).Where(file => !new[] { ".txt", ".csv" }.Contains(Path.GetExtension(file))); // skip .txt and .csv files when copying to tmp dir
                foreach (var file in files)
                {
                    string tmpPath = Path.Combine(tmpTXTDir ?? "", Path.GetFileName(file));
                    File.Copy(file, tmpPath, true);
                }

                // All scenario, folder and print-setting changes below are made on tmpPrj, the
                // value returned by DeepClone, rather than on main.current_project.
                project tmpPrj = toolboxFunctions.DeepClone<project>(main.current_project);
                tmpPrj.current_scenario = "Default"; // force default copy
                // Both paths are relative to base_path and point at the scratch folder filled
                // above, so the run reads and writes there.
                tmpPrj.current_txtinout = "./spt.data/.tmp/.default";
                tmpPrj.scenario["Default"].scenario_txtinout = "./spt.data/.tmp/.default";
                // enable all print settings to speedup mannual callibration
                tmpPrj.scenario["Default"].print_settings.aquifer.daily = true;
                tmpPrj.scenario["Default"].print_settings.aquifer.monthly = true;
                tmpPrj.scenario["Default"].print_settings.aquifer.yearly = true;
                tmpPrj.scenario["Default"].print_settings.aquifer.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.channel.daily = true;
                tmpPrj.scenario["Default"].print_settings.channel.monthly = true;
                tmpPrj.scenario["Default"].print_settings.channel.yearly = true;
                tmpPrj.scenario["Default"].print_settings.channel.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.reservoir.daily = true;
                tmpPrj.scenario["Default"].print_settings.reservoir.monthly = true;
                tmpPrj.scenario["Default"].print_settings.reservoir.yearly = true;
                tmpPrj.scenario["Default"].print_settings.reservoir.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.nut_basin.daily = true;
                tmpPrj.scenario["Default"].print_settings.nut_basin.monthly = true;
                tmpPrj.scenario["Default"].print_settings.nut_basin.yearly = true;
                tmpPrj.scenario["Default"].print_settings.nut_basin.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.nut_lsu.daily = true;
                tmpPrj.scenario["Default"].print_settings.nut_lsu.monthly = true;
                tmpPrj.scenario["Default"].print_settings.nut_lsu.yearly = true;
                tmpPrj.scenario["Default"].print_settings.nut_lsu.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.nut_hru.daily = true;
                tmpPrj.scenario["Default"].print_settings.nut_hru.monthly = true;
                tmpPrj.scenario["Default"].print_settings.nut_hru.yearly = true;
                tmpPrj.scenario["Default"].print_settings.nut_hru.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.plt_basin.daily = true;
                tmpPrj.scenario["Default"].print_settings.plt_basin.monthly = true;
                tmpPrj.scenario["Default"].print_settings.plt_basin.yearly = true;
                tmpPrj.scenario["Default"].print_settings.plt_basin.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.plt_lsu.daily = true;
                tmpPrj.scenario["Default"].print_settings.plt_lsu.monthly = true;
                tmpPrj.scenario["Default"].print_settings.plt_lsu.yearly = true;
                tmpPrj.scenario["Default"].print_settings.plt_lsu.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.plt_hru.daily = true;
                tmpPrj.scenario["Default"].print_settings.plt_hru.monthly = true;
                tmpPrj.scenario["Default"].print_settings.plt_hru.yearly = true;
                tmpPrj.scenario["Default"].print_settings.plt_hru.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.wb_basin.daily = true;
                tmpPrj.scenario["Default"].print_settings.wb_basin.monthly = true;
                tmpPrj.scenario["Default"].print_settings.wb_basin.yearly = true;
                tmpPrj.scenario["Default"].print_settings.wb_basin.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.wb_lsu.daily = true;
                tmpPrj.scenario["Default"].print_settings.wb_lsu.monthly = true;
                tmpPrj.scenario["Default"].print_settings.wb_lsu.yearly = true;
                tmpPrj.scenario["Default"].print_settings.wb_lsu.annual_average = true;
                tmpPrj.scenario["Default"].print_settings.wb_hru.daily = true;
                tmpPrj.scenario["Default"].print_settings.wb_hru.monthly = true;
                tmpPrj.scenario["Default"].print_settings.wb_hru.yearly = true;
                tmpPrj.scenario["Default"].print_settings.wb_hru.annual_average = true;
                // The parameters come from the scenario that is currently active, which may not be
                // Default. The assignment shares that collection instance with the live project.
                tmpPrj.scenario["Default"].current_parameters = main.current_project.scenario[main.current_project.current_scenario].current_parameters;
                // copy current parameter values, (default if no value was changed and it is supposed to use default, or current values if user has manually changed)
                if (tmpPrj.scenario["Default"].current_parameters == null)
                {
                    // An empty collection stands in for null so writeParameters always gets a
                    // list.
                    tmpPrj.scenario["Default"].current_parameters = new ObservableCollection<parameter>();
                }
                // Writes the parameters into the scratch folder through tmpPrj before any run. The
                // run handler below calls the same method with both flags false.
                toolboxFunctions.writeParameters(tmpPrj, true, true);
                // With upToDate true, nothing is deleted and no model is run. Existing files in
                // outputsDir are reused, and missing ones are extracted from outputs already in
                // the scratch folder.
                if (!upToDate)
                {
                    foreach (observation obs in main.current_project.current_observations)
                    {
                        // remove old versions of series: necessary because SWAT+ cannot overwrite due to output.info changes
                        if (File.Exists(outputsDir + "\\" + obs.chart_name + ".txt"))
                        {
                            File.Delete(outputsDir + "\\" + obs.chart_name + ".txt");
                        }
                    }
                    // Awaited, so the extraction loop below only starts after runSWATPlus returns.
                    await toolboxFunctions.runSWATPlus(tmpPrj, "Default", "default");
                }

                Dictionary<DateTime, double> ref_observed_ts = new Dictionary<DateTime, double>();
                foreach (observation obs in main.current_project.current_observations)
                {
                    // if timeseries already exists, extract it. otherwise, create it                     
                    if (File.Exists(outputsDir + "\\" + obs.chart_name + ".txt"))
                    { 
                        ref_observed_ts = timeseriesEvaluation.extractObserved(outputsDir ?? "",obs.chart_name + ".txt", obs.timestep);
                    }
                    else
                    {
                        ref_observed_ts = toolboxFunctions.extract_time_series_and_save(obs.observed_variable, obs.object_type, obs.number.ToString(), obs.timestep, tmpPrj, outputsDir + "\\" + obs.chart_name + ".txt", saveFile: true);
                    }
                    // Reference values go only to charts that already have cached points. A point
                    // whose date is missing from the reference keeps its earlier reference value.
                    // Points that updatePlotData creates later are built without a reference, so
                    // this method has to run again after a rebuild.
                    if (main.plot_tsData.ContainsKey(obs.chart_name))
                    {
                        foreach (sim_obs_occurence point in main.plot_tsData[obs.chart_name])
                        {
                            if (ref_observed_ts.ContainsKey(point.date)) point.reference = ref_observed_ts[point.date];
                        }
                    }
                }
                // Removes the whole scratch folder recursively. The reference files in outputsDir
                // stay.
                if (deleteAfter)
                    Directory.Delete(tmpTXTDir ?? "",true);
            }
            catch(Exception e) { toolboxFunctions.showInfoDialog(e.Message, "Reference Series Not Updated", "warning", "ok"); }
        }

        /// <summary>
        /// Pass a chart name to rebuild or reuse only that chart and point obs_sim_ts_data at it.
        /// Pass null to rebuild every observation flagged needsEval. averagesPlots and barMaximum
        /// are single fields, so after the loop they hold the values of the last observation that
        /// touched them.
        /// </summary>
        public void updatePlotData(string chartName = null)
        {
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            foreach (observation obs in main.current_project.current_observations)
            {
                if (chartName == null)
                {
                    // The extraction request takes the variable, object level and object number
                    // from the observation. The file prefix and column come from the
                    // uiObservations.extractable lookup, and the timestep text completes the file
                    // name.
                    extraction_object eo = new extraction_object();
                    eo.variable = obs.observed_variable;
                    eo.friendly_name = obs.chart_name;
                    eo.level = obs.object_type;
                    eo.filename_prefix = main.uiObservations.extractable[obs.observed_variable].levels[obs.object_type];
                    eo.column = main.uiObservations.extractable[obs.observed_variable].column[obs.object_type];
                    eo.object_number = obs.number;
                    eo.full_filename = eo.filename_prefix + instanceDefaults.timesteps[obs.timestep] + ".txt";
                    eo.timestep = obs.timestep;
                    if (obs.needsEval)
                    {
                        // The sub-daily step count is copied only when the timestep maps to "Sub
                        // Daily".
                        if (instanceDefaults.timesteps[obs.timestep] == "Sub Daily") eo.tsteps = obs.tsteps;
                        Dictionary<DateTime, double> simulated_ts = toolboxFunctions.extract_simulated(eo, main.current_project);
                        Dictionary<DateTime, double> observed_ts = timeseriesEvaluation.extractObserved(main.current_project.base_path, obs.file, obs.timestep);
                        // In the all-charts mode, an observation whose simulated series cannot be
                        // read is skipped without any message. The named-chart mode shows a dialog
                        // instead.
                        if (simulated_ts == null) continue;
                        // The series is clipped to the window both series cover. For example,
                        // simulated 2000-2010 and observed 2003-2012 give 2003-2010. An observed
                        // series with no dates gives an empty window.
                        DateTime laterStartDate = simulated_ts.Keys.Min() > observed_ts.Keys.DefaultIfEmpty(DateTime.MaxValue).Min() ? simulated_ts.Keys.Min() : observed_ts.Keys.DefaultIfEmpty(DateTime.MaxValue).Min();
                        DateTime earlierEndDate = simulated_ts.Keys.Max() < observed_ts.Keys.DefaultIfEmpty(DateTime.MinValue).Max() ? simulated_ts.Keys.Max() : observed_ts.Keys.DefaultIfEmpty(DateTime.MinValue).Max();
                        // The averages use every value of each series, not only the dates in the
                        // common window. For example, simulated values 1, 2 and 3 give 2. An empty
                        // series gives NaN.
                        double average_simulated = double.NaN;
                        if (simulated_ts.Any())
                        {
                            double summ = simulated_ts.Values.Sum();
                            int count = simulated_ts.Values.Count();
                            average_simulated = summ / count;
                        }
                        double average_observed = double.NaN;
                        if (observed_ts.Any())
                        {
                            double summ = observed_ts.Values.Sum();
                            int count = observed_ts.Values.Count();
                            average_observed = summ / count;
                        }
                        // The union of both date sets is sorted and then clipped to the window. A
                        // date inside the window that only one series has gets NaN for the other
                        // series in the loop below.
                        List<DateTime> commonDates = simulated_ts.Keys.Union(observed_ts.Keys).ToList();
                        commonDates.Sort();
                        List<DateTime> commonDatesInRange = commonDates.Where(date => date >= laterStartDate && date <= earlierEndDate).ToList();
                        
                        // A new collection replaces the cache entry. Anything still bound to the
                        // old instance keeps the old points until it is rebound.
                        main.plot_tsData[obs.chart_name] = new ObservableCollection<sim_obs_occurence>();
                        averagesPlots = new ObservableCollection<xyPoint>();
                        averagesPlots.Clear();
                        averagesPlots.Add(new xyPoint { category = "Simulated", x = average_simulated });
                        averagesPlots.Add(new xyPoint { category = "Observed", x = average_observed });
                        barMaximum = new List<double>() { average_simulated, average_observed }.Max() * 1.15;

                        foreach (DateTime common_date in commonDatesInRange)
                        {
                            double observed = observed_ts.ContainsKey(common_date) ? observed_ts[common_date] : double.NaN;
                            double simulated = simulated_ts.ContainsKey(common_date) ? simulated_ts[common_date] : double.NaN;
                            main.plot_tsData[obs.chart_name].Add(new sim_obs_occurence { date = common_date, simulated = simulated, observed = observed });
                            Console.WriteLine($"{common_date}  Obs:{observed}; Sim:{simulated}");
                        }
                    }
                    else
                    {
                        
                        // The comparison ignores case. For an "average" observation that is not
                        // flagged, only the two bars are recomputed, and plot_tsData is left
                        // unchanged.
                        if (obs.timestep.ToLower() == "average")
                        {
                            Dictionary<DateTime, double> simulated_ts = toolboxFunctions.extract_simulated(eo, main.current_project);
                            Dictionary<DateTime, double> observed_ts = timeseriesEvaluation.extractObserved(main.current_project.base_path, obs.file, obs.timestep);
                            double average_simulated = double.NaN;
                            if (simulated_ts.Any())
                            {
                                double summ = simulated_ts.Values.Sum();
                                int count = simulated_ts.Values.Count();
                                average_simulated = summ / count;
                            }
                            double average_observed = double.NaN;
                            if (observed_ts.Any())
                            {
                                double summ = observed_ts.Values.Sum();
                                int count = observed_ts.Values.Count();
                                average_observed = summ / count;
                            }
                            averagesPlots = new ObservableCollection<xyPoint>();
                            averagesPlots.Clear();
                            averagesPlots.Add(new xyPoint { category = "Simulated", x = average_simulated });
                            averagesPlots.Add(new xyPoint { category = "Observed", x = average_observed });
                            barMaximum = new List<double>() { average_simulated, average_observed }.Max() * 1.15;
                        }

                    }
                }
                else
                {
                    // Observations whose chart name differs are passed over. If no observation
                    // matches, the method only saves the project.
                    if (chartName == obs.chart_name)
                    {
                        extraction_object eo = new extraction_object();
                        eo.variable = obs.observed_variable;
                        eo.friendly_name = obs.chart_name;
                        eo.level = obs.object_type;
                        eo.filename_prefix = main.uiObservations.extractable[obs.observed_variable].levels[obs.object_type];
                        eo.column = main.uiObservations.extractable[obs.observed_variable].column[obs.object_type];
                        eo.object_number = obs.number;
                        eo.full_filename = eo.filename_prefix + instanceDefaults.timesteps[obs.timestep] + ".txt";
                        eo.timestep = obs.timestep;
                        // A rebuild happens when the observation is flagged or when no points are
                        // cached yet for this chart. Otherwise the cached points are reused as
                        // they are.
                        if (obs.needsEval || !main.plot_tsData.ContainsKey(chartName))
                        {
                            if (instanceDefaults.timesteps[obs.timestep] == "Sub Daily") eo.tsteps = obs.tsteps;
                            Dictionary<DateTime, double> simulated_ts = toolboxFunctions.extract_simulated(eo, main.current_project);
                            Dictionary<DateTime, double> observed_ts = timeseriesEvaluation.extractObserved(main.current_project.base_path, obs.file, obs.timestep);
                            // Shows a modal error dialog and returns right away. obs_sim_ts_data
                            // keeps whatever it held before, and update_project is not reached.
                            if (simulated_ts == null)
                            {
                                infoDialog infoInstance = new infoDialog
                                {
                                    Height = 280,
                                    Width = 400,
                                };
                                infoInstance.paint();
                                ObservableCollection<string> options = new ObservableCollection<string>() { "Ok" };
                                infoInstance.showMessage("Simulated Time Series is Null", "The simulated time series could not be read, Please try again after a run", "The simulated time series could not be read, Please try again after a run." + Environment.NewLine + Environment.NewLine + "You can also try loading simulated data by selecting this observation within the 'Manual Callibration'", options, "error", false);
                                infoInstance.ShowDialog();
                                return;
                            }
                            // This uses the same window rule as the all-charts branch. With
                            // simulated 2000–2010 and observed 2003–2012, laterStartDate is 2003
                            // and earlierEndDate is 2010.
                            DateTime laterStartDate = simulated_ts.Keys.Min() > observed_ts.Keys.DefaultIfEmpty(DateTime.MaxValue).Min() ? simulated_ts.Keys.Min() : observed_ts.Keys.DefaultIfEmpty(DateTime.MaxValue).Min();
                            DateTime earlierEndDate = simulated_ts.Keys.Max() < observed_ts.Keys.DefaultIfEmpty(DateTime.MinValue).Max() ? simulated_ts.Keys.Max() : observed_ts.Keys.DefaultIfEmpty(DateTime.MinValue).Max();
                            double average_simulated = double.NaN;
                            if (simulated_ts.Any())
                            {
                                double summ = simulated_ts.Values.Sum();
                                int count = simulated_ts.Values.Count();
                                average_simulated = summ / count;
                            }
                            double average_observed = double.NaN;
                            if (observed_ts.Any())
                            {
                                double summ = observed_ts.Values.Sum();
                                int count = observed_ts.Values.Count();
                                average_observed = summ / count;
                            }
                            List<DateTime> commonDates = simulated_ts.Keys.Union(observed_ts.Keys).ToList();
                            commonDates.Sort();
                            List<DateTime> commonDatesInRange = commonDates.Where(date => date >= laterStartDate && date <= earlierEndDate).ToList();

                            // Only this chart's cache entry is replaced. Entries for other charts
                            // stay as they are.
                            main.plot_tsData[chartName] = new ObservableCollection<sim_obs_occurence>();
                            averagesPlots = new ObservableCollection<xyPoint>();
                            averagesPlots.Clear();
                            averagesPlots.Add(new xyPoint { category = "Simulated", x = average_simulated });
                            averagesPlots.Add(new xyPoint { category = "Observed", x = average_observed });
                            barMaximum = new List<double>() { average_simulated, average_observed }.Max() * 1.15;
                            foreach (DateTime common_date in commonDatesInRange)
                            {
                                double observed = observed_ts.ContainsKey(common_date) ? observed_ts[common_date] : double.NaN;
                                double simulated = simulated_ts.ContainsKey(common_date) ? simulated_ts[common_date] : double.NaN;
                                main.plot_tsData[chartName].Add(new sim_obs_occurence { date = common_date, simulated = simulated, observed = observed });
                                Console.WriteLine($"{common_date}  Obs:{observed}; Sim:{simulated}");
                            }
                            // Clearing the flag makes the next selection of this chart take the
                            // cached path, until something sets needsEval again.
                            obs.needsEval = false;
                        }
                        else
                        {
                            // Even on the cached path, an "average" observation recomputes its
                            // bars from the files. averagesPlots holds only one observation's
                            // bars, so it may still contain another chart's values.
                            if (obs.timestep.ToLower() == "average")
                            {
                                Dictionary<DateTime, double> simulated_ts = toolboxFunctions.extract_simulated(eo, main.current_project);
                                Dictionary<DateTime, double> observed_ts = timeseriesEvaluation.extractObserved(main.current_project.base_path, obs.file, obs.timestep);
                                double average_simulated= double.NaN;
                                if (simulated_ts.Any())
                                {
                                    double summ = simulated_ts.Values.Sum();
                                    int count = simulated_ts.Values.Count();
                                    average_simulated = summ / count;
                                }
                                double average_observed = double.NaN;
                                if (observed_ts.Any())
                                {
                                    double summ = observed_ts.Values.Sum();
                                    int count = observed_ts.Values.Count();
                                    average_observed = summ / count;
                                }
                                averagesPlots = new ObservableCollection<xyPoint>();
                                averagesPlots.Clear();
                                averagesPlots.Add(new xyPoint { category = "Simulated", x = average_simulated });
                                averagesPlots.Add(new xyPoint { category = "Observed", x = average_observed });
                                barMaximum = new List<double>() { average_simulated, average_observed }.Max() * 1.15;
                            }
                        }
                        // Reached after both the rebuild and the cached path, so the chart always
                        // binds to this observation's cache entry.
                        obs_sim_ts_data = main.plot_tsData[chartName];
                    }
                }
            }
            // Saves the project after the loop, whether or not any data changed.
            toolboxFunctions.update_project(main.current_project);
        }

        /// <summary>
        /// This function creates the plots and binds it to the system
        /// </summary>
        /// <param name="active_chart_name"></param>
        public void displayCurrentPlotManual(string active_chart_name)
        {
            

            // Reads obs_sim_ts_data, averagesPlots and barMaximum as updatePlotData left them, so
            // it has to be called after that method, as showChartsManual does. It sets control
            // properties and must run on the UI thread.
            MainWindow main = ((MainWindow)Application.Current.MainWindow);
            sim_obs_plot_mannual.DataContext = this;
            // Both series are bound to the same point collection and differ only in YBindingPath,
            // observed or simulated, with date as the shared x value.
            sim_obs_plot_mannual_series_obs.ItemsSource = obs_sim_ts_data;
            sim_obs_plot_mannual_series_sim.ItemsSource = obs_sim_ts_data;
            sim_obs_plot_mannual_series_obs.XBindingPath = "date";
            sim_obs_plot_mannual_series_sim.XBindingPath = "date";
            sim_obs_plot_mannual_series_obs.YBindingPath = "observed";
            sim_obs_plot_mannual_series_sim.YBindingPath = "simulated";
            sim_obs_plot_mannual_series_sim.Visibility = Visibility.Visible;

            // Duration curves are built from the window-clipped points, so they cover the same
            // dates as the time-series chart. The mode string selects the column.
            simulations_fdc_series = timeseriesEvaluation.createFDC_LDC(obs_sim_ts_data, "simulation");
            observations_fdc_series = timeseriesEvaluation.createFDC_LDC(obs_sim_ts_data, "observation");

            uiBarGraphs.XBindingPath = "category";
            uiBarGraphs.YBindingPath = "x";
            uiBarGraphs.ItemsSource = averagesPlots;
            uiBarsXAxis.Maximum = barMaximum;

            // Falls back to "Daily" when no observation has this chart name. If several share the
            // name, the last one in the list sets the timestep.
            string timeset = "Daily";
            foreach (observation obs in main.current_project.current_observations)
            {
                if(obs.chart_name == active_chart_name)
                { 
                    timeset = obs.timestep;
                }
            }
            simulatedMonthPlot = timeseriesEvaluation.createMonthPlots(obs_sim_ts_data, "simulation", timeset);
            observedMonthPlot = timeseriesEvaluation.createMonthPlots(obs_sim_ts_data, "observation", timeset);

            ui_simulated_fdc_curve_manual.ItemsSource = simulations_fdc_series;
            ui_observed_fdc_curve_manual.ItemsSource = observations_fdc_series;

            uiSimulatedMonthPlotManual.ItemsSource = simulatedMonthPlot;
            uiObservedMonthPlotManual.ItemsSource = observedMonthPlot;

            (string score, string tag) = toolboxFunctions.get_fdc_score(observations_fdc_series, simulations_fdc_series);
            ui_manual_score_fdc_ldc_main.Text = score;
            ui_manual_score_fdc_ldc_sub.Text = tag;
        }

        /// <summary>
        /// Button handler. It uses the defaults: upToDate false, so the model is rerun, and
        /// deleteAfter false, so the scratch folder is kept. The call is not awaited.
        /// </summary>
        private void updateDefaultRun(object sender, RoutedEventArgs e)
        {
            updateDefaultRunTimeseries();
        }


        private  void export_manual_calibration_figure(object sender, RoutedEventArgs e)
        {
            // Export works from the observation selected in the performance grid, not from the
            // chart last drawn.
            observation obs = (observation)ui_calibration_manual_performance.SelectedItem;
            if (obs == null)
            {
                toolboxFunctions.showInfoDialog("No observation was selected", "Cannot Export Figure", "information", "ok");
            }
            else
            {
                string chartName = obs.chart_name;
                // Index 0 saves the time-series graph under the chart name, and index 1 saves the
                // duration-curve panel with "-FDC_LDC" appended. Any other index does nothing.
                if (ui_calibration_manual_figure_selection.SelectedIndex == 0)
                {
                    toolboxFunctions.saveFigure("manual_graph", chartName ?? "");
                }
                else if (ui_calibration_manual_figure_selection.SelectedIndex == 1)
                {
                    toolboxFunctions.saveFigure("manual_fdc_ldc", chartName + "-FDC_LDC");
                }
            }
        }

        private async void run_swat_plus_model_with_new_pars(object sender, RoutedEventArgs e)
        {
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            // While a run is active, the same button acts as a stop control. The process is killed
            // only when the button text reads "Stop SWAT+", and in every case the handler returns
            // without starting a new run.
            if (main.is_swat_running)
            {
                if (ui_calibration_manual_run_swat_button_text.Text == "Stop SWAT+")
                {
                    // Asynchronous reading of the redirected output and error streams is cancelled
                    // before the process is killed. The buttons on the Run page and on this page
                    // are then reset to their "Run SWAT+" state.
                    main.swatRunProcess.CancelErrorRead();
                    main.swatRunProcess.CancelOutputRead();
                    main.swatRunProcess.Kill();          
                    ButtonProgressAssist.SetIsIndeterminate(main.uiRunSWAT.ui_run_model_run_swat_plus, false);
                    ButtonProgressAssist.SetValue(main.uiRunSWAT.ui_run_model_run_swat_plus, 0);
                    main.uiRunSWAT.ui_run_model_run_icon.Kind = PackIconKind.Play; // change icon to play
                    main.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Run SWAT+"; // change button text 
                    main.uiRunSWAT.ui_run_model_run_swat_plus.ToolTip = "Run SWAT+ with current settings";
                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_icon.Kind = PackIconKind.Play;
                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_button_text.Text = "Run SWAT+";
                    main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_plus.ToolTip = "Run SWAT+ with current parameters";
                }
                return;
            }
            // Sensitivity runs and automatic calibration each block a manual run, and the user is
            // told which job is in progress.
            if (main.is_sensitivity_run)
            {
                toolboxFunctions.showInfoDialog("Cannot run model when sensitivity analysis is running" + Environment.NewLine + "Please, wait for the run to finish or cancel it", "Cannot run SWAT+ Model for Manual Calibration", "information", "ok");
                return;
            }
            if (main.is_calibration_auto)
            {
                toolboxFunctions.showInfoDialog("Cannot run model when automatic calibration is running" + Environment.NewLine + "Please, wait for the run to finish or cancel it", "Cannot SWAT+ Model for Manual Calibration", "information", "ok");
                return;
            }

            // The flags are set before parameters are written and the run starts, so other pages
            // and the refresh button refuse to act while files are being changed. runFinished
            // clears them; they are cleared here only when a check of runSWATPlus stops the run
            // before it starts.
            main.is_swat_running = true;
            main.is_calibration_manual = true;
            toolboxFunctions.writeParameters(main.current_project, false, false); // write parameters with manipulations for calibration
            // A return value of 1 means the run went ahead. Any other value clears both flags and
            // re-enables the settings controls here.
            if (await toolboxFunctions.runSWATPlus(main.current_project, main.current_project.current_scenario, "swat_run_process") != 1)
            {
                main.is_swat_running = false;
                main.is_calibration_manual = false;
                setSettingsState.enableSettings(true);
            }
            
            // Runs after the awaited call returns, whatever its result. The run buttons on both
            // pages are put back to their play state.
            main.uiRunSWAT.ui_run_model_run_icon.Kind = PackIconKind.Play; // change icon to play
            main.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Run SWAT+"; // change button text 
            main.uiRunSWAT.ui_run_model_run_swat_plus.ToolTip = "Run SWAT+ with current settings";
            main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_icon.Kind = PackIconKind.Play;
            main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_button_text.Text = "Run SWAT+";
            main.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_plus.ToolTip = "Run SWAT+ with current parameters";

        }

        /// <summary>
        /// Recomputes performance metrics for all observations from the latest outputs. It is
        /// refused while any run, manual calibration, automatic calibration or sensitivity analysis
        /// is active, checked in that order.
        /// </summary>
        private void calibration_manual_refresh_indices(object sender, RoutedEventArgs e)
        {
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            if (main.is_swat_running)
            {
                toolboxFunctions.showInfoDialog("Cannot evaluate model when SWAT+ is running" + Environment.NewLine + "Please, wait for the run to finish", "Cannot Evaluate Model", "information", "ok");
                return;
            }
            if (main.is_calibration_manual)
            {
                toolboxFunctions.showInfoDialog("Cannot analyse model, manual calibration SWAT+" + Environment.NewLine + "run is in progress, please, Wait.", "Cannot Evaluate Model", "information", "ok");
                return;
            }
            if (main.is_calibration_auto)
            {
                toolboxFunctions.showInfoDialog("Cannot analyse model, automatic calibration SWAT+" + Environment.NewLine + "run is in progress, please, Wait.", "Cannot Evaluate Model", "information", "ok");
                return;
            }
            if (main.is_sensitivity_run)
            {
                toolboxFunctions.showInfoDialog("Cannot analyse model, sensitivity" + Environment.NewLine + "analysis is running. Please, Wait.", "Cannot Evaluate Model", "information", "ok");
                return;
            }
            // When the result is null, the stored metrics stay unchanged, but the grids are still
            // refreshed and the project is still saved below.
            var tmpPerfMetrics = timeseriesEvaluation.evaluatePerformance(null, main.current_project);
               
            if (tmpPerfMetrics != null)
            {
                // Each observation's six metrics are looked up in the result by its chart name.
                foreach (observation obs in main.current_project.current_observations)
                {
                    obs.nse = tmpPerfMetrics[obs.chart_name].nse;
                    obs.kge = tmpPerfMetrics[obs.chart_name].kge;
                    obs.rmse = tmpPerfMetrics[obs.chart_name].rmse;
                    obs.pbias = tmpPerfMetrics[obs.chart_name].pbias;
                    obs.mse = tmpPerfMetrics[obs.chart_name].mse;
                    obs.mare = tmpPerfMetrics[obs.chart_name].mare;
                }
            }
            // Items.Refresh makes both pages' performance grids redraw, so they show the metric
            // values just assigned.
            ui_calibration_manual_performance.Items.Refresh();
            main.uiCalibration.uiCalibrationAutomatic.ui_calibration_automatic_performance.Items.Refresh();
            toolboxFunctions.update_project(main.current_project);
        }

        /// <summary>
        /// Three overloads, for a mouse click, a selection change and a cell selection change, all
        /// lead to the same chart refresh.
        /// </summary>
        private void show_selected_graph_manual(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            showChartsManual();
        }

        private void show_selected_graph_manual(object sender, SelectionChangedEventArgs e)
        {
            showChartsManual();
        }

        private void show_selected_graph_manual(object sender, SelectedCellsChangedEventArgs e)
        {
            showChartsManual();
        }

        /// <summary>
        /// Saves the whole project when a parameter cell edit ends.
        /// </summary>
        private void update_parameter_value(object sender, DataGridCellEditEndingEventArgs e)
        {
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            toolboxFunctions.update_project(main.current_project);
        }
        private void plot_selected_mannual_chart(object sender, RoutedEventArgs e)
        {
            showChartsManual();
        }
        /// <summary>
        /// Creates and binds the updated plot (observed vs simulated timeseries, FDC and LDC)
        /// </summary>
        public void showChartsManual()
        {
            observation obs = (observation)ui_calibration_manual_performance.SelectedItem;
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            if (obs != null)
            {
                if (obs.timestep.ToLower() == "average")
                {
                    uiRightPlot.Width = new GridLength( 0,GridUnitType.Pixel);
                    showDetailsPane(true);
                    uiGraphSelection.SelectedIndex = 1;
                }
                else {
                    uiRightPlot.Width = new GridLength(390, GridUnitType.Pixel);
                    showDetailsPane(false);
                    uiGraphSelection.SelectedIndex = 0;
                }
                // Data is prepared before the charts are shown and bound, because
                // displayCurrentPlotManual reads the fields that updatePlotData sets.
                updatePlotData(obs.chart_name);
                sim_obs_plot_mannual.Visibility = Visibility.Visible;
                ui_sim_obs_fdc_ldc.Visibility = Visibility.Visible;
                ui_export_figure_manual.Visibility = Visibility.Visible;
                // The active chart name is recorded on the current scenario, so it becomes part of
                // the project state.
                main.current_project.scenario[main.current_project.current_scenario].mannual_active_chart = obs.chart_name;
                displayCurrentPlotManual(obs.chart_name);
            }
            else
            {
                sim_obs_plot_mannual.Visibility = Visibility.Hidden;
                ui_sim_obs_fdc_ldc.Visibility = Visibility.Hidden;
                ui_export_figure_manual.Visibility = Visibility.Hidden;
            }
        }

        private void enableManualParameter(object sender, RoutedEventArgs e)
        {
            // The checkbox's DataContext is the parameter row it belongs to. Its enabled value is
            // changed and the project is saved right away.
            parameter dc = ((parameter)((CheckBox)e.Source).DataContext);
            dc.enabled = true;
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            toolboxFunctions.update_project(main.current_project);
        }

        private void disableManualParameter(object sender, RoutedEventArgs e)
        {
            parameter dc = ((parameter)((CheckBox)e.Source).DataContext);
            dc.enabled = false;
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return ((MainWindow)Application.Current.MainWindow); });
            toolboxFunctions.update_project(main.current_project);
        }


        private void toggleManualPanelVisibility(object sender, RoutedEventArgs e)
        {
            // The icon kind stands for the pane's state. A collapse arrow means the pane is open,
            // so a click hides it.
            if (expandShrinkIcon.Kind == PackIconKind.ArrowCollapseDown) // currently showing
            {
                hideDetailsPane();
            }
            else // currently hidden
            {
                showDetailsPane();
            }
        }

        /// <summary>
        /// Hides the Details Panel showing the observed vs simulated plots, month duration and fdc_ldc
        /// </summary>
        public void hideDetailsPane()
        {
            sim_obs_plot_mannual.Visibility = Visibility.Hidden;
            ui_export_figure_manual.Visibility = Visibility.Hidden;
            ui_sim_obs_fdc_ldc.Visibility = Visibility.Hidden;
            uiBarGraphsMain.Visibility = Visibility.Hidden;
            this.expandShrinkIcon.Kind = PackIconKind.ArrowExpandDown;
            this.uiMonthToggleGrid.Visibility = Visibility.Hidden;
            this.uiSimObsMonthPlot.Visibility = Visibility.Hidden;
            // The details row shrinks to a 30 px strip, which leaves room for the toggle, and the
            // detail column's width drops to zero.
            this.uiDetailHeightTogle.Height = new GridLength(30, GridUnitType.Pixel);
            this.uiDetailWidthTogle.Width = new GridLength(0, GridUnitType.Pixel); ;
            this.ManualDetailsPaneToggle.ToolTip = "Show Details Panel";
        }
        /// <summary>
        /// Show the details pane with the observed vs simulated plots, month duration and fdc_ldc
        /// </summary>
        public void showDetailsPane(bool halfWay = false)
        {
            sim_obs_plot_mannual.Visibility = Visibility.Visible;
            ui_export_figure_manual.Visibility = Visibility.Visible;
            ui_sim_obs_fdc_ldc.Visibility = Visibility.Visible;
            uiBarGraphsMain.Visibility = Visibility.Visible;
            this.expandShrinkIcon.Kind = PackIconKind.ArrowCollapseDown;
            this.uiMonthToggleGrid.Visibility = Visibility.Visible;
            this.uiSimObsMonthPlot.Visibility = Visibility.Visible;
            // halfWay gives the details row a 2* share of the height instead of 5*.
            // showChartsManual uses it for "average" observations, whose view only has bars. The
            // column gets 1* in both cases.
            if (halfWay)
            {
                this.uiDetailHeightTogle.Height = new GridLength(2, GridUnitType.Star);
                this.uiDetailWidthTogle.Width = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                this.uiDetailHeightTogle.Height = new GridLength(5, GridUnitType.Star);
                this.uiDetailWidthTogle.Width = new GridLength(1, GridUnitType.Star);
            }
            this.ManualDetailsPaneToggle.ToolTip = "Hide Details Panel";
        }
        private void showDurationCUrve(object sender, RoutedEventArgs e)
        {
            // Tab 0 holds the duration curves and tab 1 holds the month plots.
            uiMonthCurveTab.SelectedIndex = 0;
        }

        private void showMonthGraph(object sender, RoutedEventArgs e)
        {
            uiMonthCurveTab.SelectedIndex = 1;
        }       
        private void loadParametersFromFile(object sender, RoutedEventArgs e)
        {
            // Parameter values are loaded before the rebinds below, so both pages show the new
            // values.
            toolboxFunctions.loadParsFromCalFile();

            // now bind the new values on both pages; the parameters page numbers them
            bindToGUI.bindParametersPage();
            bindToGUI.bindCalibrationManualPage(false);
        }
        private void calibrationSaveParametersCurrent(object sender, RoutedEventArgs e)
        {
            // Click handlers already run on the UI thread, so Dispatcher.Invoke runs the delegate
            // immediately and synchronously.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                // The set name is taken as typed and may be empty. Duplicate names are not
                // checked.
                string name = this.uiCalibrationManualParameterSetName.Text;
                savedParameterSet newOne = new savedParameterSet();
                newOne.name = name;
                newOne.parameters = toolboxFunctions.DeepClone<ObservableCollection<parameter>>(main.current_project.scenario[main.current_project.current_scenario].current_parameters);
                newOne.ToString();
                // New sets go in at index 0, so the list shows the newest first, and index 0 is
                // selected below.
                main.current_project.savedParameters.Insert(0, toolboxFunctions.DeepClone<savedParameterSet>(newOne));
                // ItemsSource is cleared before Items.Clear because WPF throws when Items is
                // changed while an ItemsSource is in use. The list is then bound to
                // savedParameters again.
                main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.ItemsSource = null;
                main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.Items.Clear();
                main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.ItemsSource = main.current_project.savedParameters;
                main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.SelectedIndex = 0; // select the saved one
                uiCalibrationManualParameterSetName.Text = string.Empty; // clean the name box
            }));
        }

        private void calibrationManualViewTheParameter(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                // A negative index means nothing is selected, and the handler does nothing.
                int selected_item = main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.SelectedIndex;
                if (selected_item > -1)
                {
                    // Opens a separate window without blocking. It gets the whole saved list plus
                    // the selected index.
                    parametersPreview pparameterWindow = new parametersPreview();
                    pparameterWindow.showParametersPreview(main.current_project.savedParameters, selected_item);

                    pparameterWindow.Show();
                }

            }));
        }
        private void calibrationManualDeleteSave(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                int selected_item = main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.SelectedIndex;
                if (selected_item > -1)
                {
                    // The list is rebound after the removal, and the selection is reset to none.
                    // This makes the list's index match savedParameters again.
                    main.current_project.savedParameters.RemoveAt(selected_item);
                    main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.ItemsSource = null;
                    main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.Items.Clear();
                    main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.ItemsSource = main.current_project.savedParameters;
                    main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.SelectedIndex = -1; // deselect the item
                }
            }));
        }
        private void calibrationManualSetParameters(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow main = ((MainWindow)Application.Current.MainWindow);
                int selected_item = main.uiCalibration.uiCalibrationManual.uiCalibrationManualSavedParameters.SelectedIndex;
                if (selected_item > -1)
                {
                    // Loading overwrites the current parameters, so it only happens after the user
                    // answers "yes" in the dialog.
                    string option = toolboxFunctions.showInfoDialog("Loading the selected parameter set will overwrite the current parameters in the scenario. Do you want to proceed?",
                        "Confirm Parameter Set Load", "warning", "yesno", width: 300);
                    if (option == "yes")
                    {
                        // The selected saved set is passed through DeepClone and stored as the
                        // current scenario's parameters. The page is then rebound so the grid
                        // shows them.
                        main.current_project.scenario[main.current_project.current_scenario].current_parameters = toolboxFunctions.DeepClone<ObservableCollection<parameter>>(main.current_project.savedParameters[selected_item].parameters);
                        bindToGUI.bindCalibrationManualPage(false);
                    }
                }
            }));
        }
    }
}
