using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// The sensitivity analysis run that the sensitivity page's Analyse button starts and stops
    /// and its resume button resumes. The design of the chosen method (sensitivityMethods) is
    /// drawn with the seed; number_of_processes workers each run the model in their own copy of
    /// the scenario's TxtInOut, taking the design's rows from one queue: each writes the row's
    /// parameter values, runs the model, reads the series (the observation when use_observations,
    /// else the variable at its level, object and time step) and scores it with the objective
    /// function (without observations: the series' mean). Each run is appended to its process's
    /// performance report under the TxtInOut's .sensitivity folder, so a stopped run resumes on
    /// the rows not yet run. When all rows are run, each parameter gets its sensitivity, and the
    /// best run its value (best_sens_parameter) and score (best_objfx). Only start and the
    /// report callback touch the window; the rest runs without it.
    /// </summary>
    public static class sensitivityRun
    {
        /// <summary>The page's SWAT+ text while the model runs go; other code compares against it.</summary>
        public const string runningText = "Stop SWAT+\n";
        public const string analyseText = "Analyse";

        /// <summary>
        /// One model run of the analysis, as its process's performance report holds it (one JSON
        /// object a line): the design row, the value analysed (the objective, or the series'
        /// mean without observations) and the scores with the parameter values (parInfo), keyed
        /// by the observation's chart name or the variable's name.
        /// </summary>
        public class sensitivityRecord
        {
            public int sample { get; set; }
            public double output { get; set; }
            public Dictionary<string, performanceMetrics> performance { get; set; } = new Dictionary<string, performanceMetrics>();
        }

        /// <summary>
        /// Stored beside the reports: the settings the run was started with and the runs it
        /// needs, which tell whether it can resume.
        /// </summary>
        public class sensitivityState
        {
            public string settings_hash { get; set; }
            public int total_runs { get; set; }
        }

        /// <summary>
        /// What each run scores: the series read from the output, and the observed series (null
        /// when the variable is analysed without observations).
        /// </summary>
        public class sensitivityTarget
        {
            public string name { get; set; }
            public extraction_object extraction { get; set; }
            public Dictionary<DateTime, double> observed { get; set; }
            public string timestep { get; set; }
        }

        /// <summary>
        /// One finished run, as the page's progress shows it: the process (from 1) and its share
        /// done in percent, how long the run took, the runs done and needed (overall and in this
        /// start) and the run's values and output.
        /// </summary>
        public class sensitivityProgress
        {
            public int process { get; set; }
            public int percent { get; set; }
            public TimeSpan duration { get; set; }
            public int done { get; set; }
            public int total { get; set; }
            public int sessionDone { get; set; }
            public int sessionTotal { get; set; }
            public double[] values { get; set; }
            public double output { get; set; }
        }

        /// <summary>
        /// What the runs give once analysed: each parameter's sensitivity, the values of the best
        /// run and its score (NaN without observations, where there is no best).
        /// </summary>
        public class sensitivityResult
        {
            public double[] sensitivity { get; set; }
            public double[] bestValues { get; set; }
            public double bestScore { get; set; } = double.NaN;
        }

        public static string reportDirectory(string txtinoutDir)
        {
            return Path.Combine(txtinoutDir, ".sensitivity");
        }

        /// <summary>The performance report of a process (numbered from 1).</summary>
        public static string reportFile(string txtinoutDir, int process)
        {
            return Path.Combine(reportDirectory(txtinoutDir), $"performance_report_{process}.json");
        }

        private static string stateFile(string txtinoutDir)
        {
            return Path.Combine(reportDirectory(txtinoutDir), "sensitivity_run.json");
        }

        /// <summary>The full path of a scenario's TxtInOut.</summary>
        public static string scenarioTxtInOut(project prj, string scenarioKey)
        {
            return Path.GetFullPath(Path.Combine(prj.base_path, prj.scenario[scenarioKey].scenario_txtinout));
        }

        /// <summary>
        /// The runs in the reports of the given processes, one per design row (the first one
        /// read), in row order. Processes without a report add nothing.
        /// </summary>
        public static List<sensitivityRecord> readReports(string txtinoutDir, IEnumerable<int> processes)
        {
            var records = new Dictionary<int, sensitivityRecord>();
            foreach (int process in processes)
            {
                string file = reportFile(txtinoutDir, process);
                if (!File.Exists(file)) continue;
                foreach (string line in File.ReadLines(file).Where(l => !string.IsNullOrWhiteSpace(l)))
                {
                    sensitivityRecord record = JsonConvert.DeserializeObject<sensitivityRecord>(line);
                    if (record != null && !records.ContainsKey(record.sample)) records[record.sample] = record;
                }
            }
            return records.Values.OrderBy(r => r.sample).ToList();
        }

        /// <summary>The processes (from 1) that have a report in the TxtInOut.</summary>
        public static List<int> reportedProcesses(string txtinoutDir)
        {
            if (!Directory.Exists(reportDirectory(txtinoutDir))) return new List<int>();
            return Directory.GetFiles(reportDirectory(txtinoutDir), "performance_report_*.json")
                .Select(f => int.TryParse(Path.GetFileNameWithoutExtension(f).Substring("performance_report_".Length), out int n) ? n : 0)
                .Where(n => n > 0).OrderBy(n => n).ToList();
        }

        /// <summary>
        /// A hash of what decides the design and the scores: method, samples, seed, what is
        /// scored and how, and each parameter with its range. The number of processes is left
        /// out, so a run may resume on another count.
        /// </summary>
        public static string settingsHash(project prj, string scenarioKey)
        {
            sensitivity_analysis_settings s = prj.scenario[scenarioKey].sensivity_settings;
            var text = new StringBuilder();
            text.Append($"{s.sensitivity_method}|{s.number_of_samples}|{s.seed}|{s.use_observations}|{s.objective_function}|");
            text.Append(s.use_observations ? s.observation_selection : $"{s.sensitivity_variable}|{s.sensitivity_level}|{s.object_number}|{s.sensitivity_timestep}");
            foreach (parameter par in prj.scenario[scenarioKey].current_parameters)
            {
                text.Append($"|{par.name},{par.id},{par.change_type},{par.object_type},{par.minimum},{par.maximum}");
            }
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text.ToString())));
        }

        /// <summary>
        /// True when a stopped run of the current settings is stored: its state matches the
        /// settings and its reports hold fewer runs than it needs.
        /// </summary>
        public static bool hasResumableRun(project prj, string scenarioKey)
        {
            string txtinoutDir = scenarioTxtInOut(prj, scenarioKey);
            if (!File.Exists(stateFile(txtinoutDir))) return false;
            sensitivityState state = JsonConvert.DeserializeObject<sensitivityState>(File.ReadAllText(stateFile(txtinoutDir)));
            return state != null && state.settings_hash == settingsHash(prj, scenarioKey)
                && readReports(txtinoutDir, reportedProcesses(txtinoutDir)).Count < state.total_runs;
        }

        /// <summary>
        /// The Analyse button: stops a running analysis, otherwise starts a new one.
        /// </summary>
        public static void runOrStop()
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            if (main.is_sensitivity_run)
            {
                main.cancel_sensitivity_token.Cancel();
                return;
            }
            start(false);
        }

        /// <summary>
        /// Starts an analysis after checking that nothing else runs and that there are parameters,
        /// something to score and an executable. With resume, a stored stopped run of the same
        /// settings goes on with the rows it has not run; otherwise its reports are cleared.
        /// </summary>
        public static async void start(bool resume)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            if (main.current_project.project_name == null || main.is_sensitivity_run) return;
            if (main.is_swat_running || main.is_calibration_manual || main.is_calibration_auto)
            {
                toolboxFunctions.showInfoDialog("Cannot start sensitivity analysis when SWAT+ or calibration is running" + Environment.NewLine + "Please, wait for the run to finish or stop it", "Cannot Start Sensitivity Analysis", "information", "ok");
                return;
            }

            string scenarioKey = main.current_project.current_scenario;
            scenario_properties scenario = main.current_project.scenario[scenarioKey];
            sensitivity_analysis_settings sens = scenario.sensivity_settings;
            ObservableCollection<parameter> parameters = scenario.current_parameters;
            if (parameters == null || parameters.Count == 0)
            {
                toolboxFunctions.showInfoDialog("There are no parameters to analyse." + Environment.NewLine + "Please, add parameters first", "Cannot Start Sensitivity Analysis", "information", "ok");
                return;
            }
            string exePath = autoCalibration.executablePath(main);
            if (exePath == null) return;
            sens.objective_function ??= "nse";

            sensitivityTarget target;
            try
            {
                target = buildTarget(main.current_project, scenarioKey, main.uiObservations.extractable);
            }
            catch (Exception)
            {
                target = null;
            }
            if (target == null)
            {
                string what = sens.use_observations ? "the observation" : "the variable, spatial level, object and time step";
                toolboxFunctions.showInfoDialog($"Please, select {what} to analyse", "Cannot Start Sensitivity Analysis", "information", "ok");
                return;
            }

            string method = toolboxFunctions.get_sensitivity_analysis_method_code(sens.sensitivity_method);
            double[] lower = parameters.Select(p => Math.Min(p.minimum, p.maximum)).ToArray();
            double[] upper = parameters.Select(p => Math.Max(p.minimum, p.maximum)).ToArray();
            double[,] design = sensitivityMethods.design(method, sens.number_of_samples, parameters.Count, sens.seed);
            int processes = Math.Max(1, sens.number_of_processes);
            string txtinoutDir = scenarioTxtInOut(main.current_project, scenarioKey);

            resume = resume && hasResumableRun(main.current_project, scenarioKey);
            if (!resume)
            {
                if (Directory.Exists(reportDirectory(txtinoutDir))) Directory.Delete(reportDirectory(txtinoutDir), true);
                Directory.CreateDirectory(reportDirectory(txtinoutDir));
                File.WriteAllText(stateFile(txtinoutDir), JsonConvert.SerializeObject(new sensitivityState { settings_hash = settingsHash(main.current_project, scenarioKey), total_runs = design.GetLength(0) }));
                sens.sensitivitySuccessProcesses.Clear();
            }
            HashSet<int> done = readReports(txtinoutDir, reportedProcesses(txtinoutDir)).Select(r => r.sample).ToHashSet();

            // the page goes into its running state
            views.pages.sensitivityAnalysis page = main.uiSensitivityAnalysis;
            main.is_sensitivity_run = true;
            main.cancel_sensitivity_token = new CancellationTokenSource();
            CancellationToken token = main.cancel_sensitivity_token.Token;
            main.number_of_sens_samples = design.GetLength(0);
            main.sensitivity_start_time = DateTime.Now;
            main.sensivity_eta_array.Clear();
            main.sensitivity_master_progress = new ObservableCollection<int>(Enumerable.Repeat(0, processes));
            try
            {
                page.showRunning(true);
                setSettingsState.enableSettings(false);
                bindToGUI.bindSensitivityAnalysisPage(false);
                bindToGUI.bindGlobalElements();
                page.showDottyPlot();
                page.showPlotArea();
                page.ui_sensitivity_eta_text.Text = "Preparing the processes...";

                project prj = main.current_project;
                bool finished = await Task.Run(() =>
                {
                    List<autoCalibration.calibrationWorker> workers = prepareWorkers(prj, scenarioKey, processes);
                    Application.Current.Dispatcher.Invoke(() => main.ui_run_model_progress_master.Progress = 5);
                    return runSamples(workers, design, lower, upper, done, target, exePath, sens.objective_function, txtinoutDir, progressUpdater.updateSensitivityProgress, token);
                });

                if (finished)
                {
                    List<int> reported = reportedProcesses(txtinoutDir);
                    List<sensitivityRecord> records = readReports(txtinoutDir, reported);
                    if (!records.Any(r => !double.IsNaN(r.output)))
                    {
                        toolboxFunctions.showInfoDialog("None of the runs gave a series to analyse." + Environment.NewLine + "Please, check the selection and the model's print settings", "Sensitivity Analysis", "information", "ok");
                    }
                    sensitivityResult result = summarise(method, design, records, sens.use_observations, sens.objective_function);
                    for (int j = 0; j < parameters.Count; j++)
                    {
                        parameters[j].sensitivity = result.sensitivity[j];
                        parameters[j].best_sens_parameter = result.bestValues == null ? double.NaN : result.bestValues[j];
                    }
                    sens.best_objfx = result.bestScore;
                    sens.sensitivitySuccessProcesses = new ObservableCollection<int>(reported);
                }
            }
            catch (Exception ex)
            {
                toolboxFunctions.showInfoDialog("The sensitivity analysis stopped with an error:" + Environment.NewLine + ex.Message, "Sensitivity Analysis Error", "error", "ok");
            }
            finally
            {
                main.is_sensitivity_run = false;
                page.showRunning(false);
                page.ui_sensitivity_eta_text.Text = "";
                main.ui_run_model_progress_master.Progress = 0;
                setSettingsState.enableSettings(true);
                bindToGUI.bindGlobalElements();
                page.ui_sensitivity_parameters.Items.Refresh();
                toolboxFunctions.update_project(main.current_project);
                page.updateSensitivityResumeVisibility();
            }
        }

        /// <summary>
        /// What the settings say to score. With observations: the observation named
        /// observation_selection, read where the observations page reads it, and its observed
        /// series. Without: the variable at sensitivity_level, object_number and
        /// sensitivity_timestep. Null when the selection is incomplete.
        /// </summary>
        public static sensitivityTarget buildTarget(project prj, string scenarioKey, Dictionary<string, extraction_selector> extractable)
        {
            sensitivity_analysis_settings s = prj.scenario[scenarioKey].sensivity_settings;
            if (s.use_observations)
            {
                observation obs = prj.current_observations.FirstOrDefault(o => o.chart_name == s.observation_selection);
                if (obs == null) return null;
                extraction_object eo = timeseriesEvaluation.extractionObject(extractable, obs);
                return new sensitivityTarget { name = obs.chart_name, extraction = eo, observed = timeseriesEvaluation.extractObserved(prj.base_path, obs.file, obs.timestep), timestep = obs.timestep };
            }

            if (string.IsNullOrEmpty(s.sensitivity_variable) || string.IsNullOrEmpty(s.sensitivity_level) || string.IsNullOrEmpty(s.sensitivity_timestep)) return null;
            extraction_object variable = timeseriesEvaluation.extractionObject(extractable, s.sensitivity_variable, s.sensitivity_variable, s.sensitivity_level, s.object_number, s.sensitivity_timestep);
            return new sensitivityTarget { name = $"{s.sensitivity_variable} ({s.sensitivity_level} {s.object_number}, {s.sensitivity_timestep})", extraction = variable, timestep = s.sensitivity_timestep };
        }

        /// <summary>
        /// Copies the scenario's TxtInOut (without the .txt and .csv outputs) to
        /// spt.data/.tmp/.sensitivity/process_N for each process, with a project clone pointing
        /// at it.
        /// </summary>
        public static List<autoCalibration.calibrationWorker> prepareWorkers(project prj, string scenarioKey, int processes)
        {
            return autoCalibration.copyTxtInOut(prj, scenarioKey, ".sensitivity", processes)
                .Select((copy, w) => new autoCalibration.calibrationWorker { number = w + 1, project = copy.clone, txtInOut = copy.txtInOut }).ToList();
        }

        /// <summary>
        /// Runs the design's rows that are not done yet on the workers, each worker on its own
        /// thread taking rows from one queue, appending each run to its performance report and
        /// handing it to report. Returns false when the token stopped it before every row ran.
        /// </summary>
        public static bool runSamples(List<autoCalibration.calibrationWorker> workers, double[,] design, double[] lower, double[] upper, HashSet<int> done,
            sensitivityTarget target, string exePath, string objective, string txtinoutDir, Action<sensitivityProgress> report, CancellationToken token)
        {
            int rows = design.GetLength(0);
            var queue = new ConcurrentQueue<int>(Enumerable.Range(0, rows).Where(r => !done.Contains(r)));
            int sessionTotal = queue.Count;
            int share = Math.Max(1, (int)Math.Ceiling((double)sessionTotal / workers.Count));
            int completed = done.Count, sessionDone = 0;
            Directory.CreateDirectory(reportDirectory(txtinoutDir));

            Task.WaitAll(workers.Select(worker => Task.Factory.StartNew(() =>
            {
                int finishedHere = 0;
                while (!token.IsCancellationRequested && queue.TryDequeue(out int row))
                {
                    DateTime started = DateTime.Now;
                    double[] values = sensitivityMethods.scaleRow(design, row, lower, upper);
                    sensitivityRecord record = evaluate(worker, row, values, target, exePath, objective, token);
                    if (token.IsCancellationRequested) break;

                    File.AppendAllText(reportFile(txtinoutDir, worker.number), JsonConvert.SerializeObject(record) + Environment.NewLine);
                    finishedHere++;
                    report?.Invoke(new sensitivityProgress
                    {
                        process = worker.number,
                        percent = Math.Min(100, 100 * finishedHere / share),
                        duration = DateTime.Now - started,
                        done = Interlocked.Increment(ref completed),
                        total = rows,
                        sessionDone = Interlocked.Increment(ref sessionDone),
                        sessionTotal = sessionTotal,
                        values = values,
                        output = record.output,
                    });
                }
            }, TaskCreationOptions.LongRunning)).ToArray());

            return !token.IsCancellationRequested;
        }

        /// <summary>
        /// One run on a worker: writes the values into its TxtInOut, runs the model there and
        /// reads the target's series. The output is the objective of the scores against the
        /// observed series, or the series' mean without observations; NaN when the run wrote no
        /// series.
        /// </summary>
        public static sensitivityRecord evaluate(autoCalibration.calibrationWorker worker, int sample, double[] values, sensitivityTarget target, string exePath, string objective, CancellationToken token)
        {
            ObservableCollection<parameter> parameters = worker.project.scenario[worker.project.current_scenario].current_parameters;
            autoCalibration.runSet(worker, values, new[] { target.extraction.full_filename }, exePath, token);
            string output = Path.Combine(worker.txtInOut, target.extraction.full_filename);

            performanceMetrics metrics = new performanceMetrics { nse = double.NaN, kge = double.NaN, pbias = double.NaN, mse = double.NaN, rmse = double.NaN, mare = double.NaN };
            double value = double.NaN;
            Dictionary<DateTime, double> simulated = File.Exists(output) ? toolboxFunctions.extract_simulated(target.extraction, worker.project) : null;
            if (simulated != null && simulated.Count > 0)
            {
                if (target.observed != null)
                {
                    metrics = timeseriesEvaluation.scoreSeries(target.observed, simulated, target.timestep);
                    value = autoCalibration.objectiveValue(metrics, objective);
                }
                else
                {
                    value = simulated.Values.Average();
                }
            }
            metrics.parInfo = parameters.Select((p, j) => new parameterShadow { id = p.id, name = p.name, change_type = p.change_type, value = values[j] }).ToList();
            return new sensitivityRecord { sample = sample, output = value, performance = new Dictionary<string, performanceMetrics> { [target.name] = metrics } };
        }

        /// <summary>
        /// Analyses the runs of a design with its method (a row without a run counts as failed)
        /// and finds the best run: the highest objective for NSE and KGE, the lowest otherwise;
        /// none without observations.
        /// </summary>
        public static sensitivityResult summarise(string method, double[,] design, List<sensitivityRecord> records, bool useObservations, string objective)
        {
            double[] y = Enumerable.Repeat(double.NaN, design.GetLength(0)).ToArray();
            foreach (sensitivityRecord record in records.Where(r => r.sample >= 0 && r.sample < y.Length))
            {
                y[record.sample] = record.output;
            }
            var result = new sensitivityResult { sensitivity = sensitivityMethods.analyse(method, design, y) };
            if (!useObservations) return result;

            bool maximise = autoCalibration.isMaximised(objective);
            sensitivityRecord best = records.Where(r => !double.IsNaN(r.output))
                .OrderBy(r => maximise ? -r.output : r.output).FirstOrDefault();
            if (best != null)
            {
                result.bestScore = best.output;
                result.bestValues = best.performance.Values.First().parInfo.Select(p => p.value).ToArray();
            }
            return result;
        }
    }
}
