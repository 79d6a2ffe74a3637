using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using MaterialDesignThemes.Wpf;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// The automatic calibration run that the calibrationAutomatic page's run button starts and
    /// stops and its resume button resumes. number_of_processes workers each run the model in
    /// their own copy of the scenario's TxtInOut; the search (DDS, DREAM or CALSI) proposes the
    /// parameter sets and each worker writes one, runs the model, extracts the simulated series
    /// of the calibration observation(s) and scores them. Progress, dotty plot points, the best
    /// set and scores and the resume point land in the page and in auto_cal_config as the run
    /// goes. When the search ends, the best set is written to the scenario and evaluated
    /// ("Evaluation...") so the performance grid shows its scores and the Charts tab its series.
    /// </summary>
    public static class autoCalibration
    {
        /// <summary>The run button text while the search runs; other code compares against it.</summary>
        public const string runningText = "Stop Optimization\n";
        /// <summary>The run button text while the best set is evaluated; compared by its start.</summary>
        public const string evaluationText = "Evaluation...\n";
        public const string idleText = "Start Optimization";

        /// <summary>
        /// One observation the run scores: where its simulated series is read, its observed
        /// series and its weight in a multi-site objective.
        /// </summary>
        public class calibrationTarget
        {
            public string chart_name { get; set; }
            public string file { get; set; }
            public extraction_object extraction { get; set; }
            public Dictionary<DateTime, double> observed { get; set; }
            public string timestep { get; set; }
            public double weight { get; set; }
        }

        /// <summary>
        /// One process (numbered from 0 here, from 1 in a sensitivity run): a clone of the project
        /// whose scenario points at the worker's own copy of the TxtInOut, and the best objective
        /// value it found.
        /// </summary>
        public class calibrationWorker
        {
            public int number { get; set; }
            public project project { get; set; }
            public string txtInOut { get; set; }
            public double best { get; set; } = double.NaN;
        }

        /// <summary>
        /// The run button: stops a running optimisation (or its evaluation), otherwise starts a
        /// new one.
        /// </summary>
        public static void runOrStop()
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            if (main.is_calibration_auto)
            {
                main.cancelAutomaticCalibrationToken.Cancel();
                return;
            }
            start(false);
        }

        /// <summary>
        /// Starts a run after checking that nothing else runs and that there are parameters, a
        /// calibration observation and an executable. With resume, a stored resume point whose
        /// settings still match (ComputeCalibrationSettingsHash) is continued; otherwise the run
        /// starts anew and clears the old best scores, dotty plot points and resume point.
        /// </summary>
        public static async void start(bool resume)
        {
            MainWindow main = (MainWindow)Application.Current.MainWindow;
            if (main.current_project.project_name == null) return;
            if (main.is_calibration_auto) return;
            if (main.is_swat_running || main.is_calibration_manual)
            {
                toolboxFunctions.showInfoDialog("Cannot start calibration when SWAT+ is running" + Environment.NewLine + "Please, wait for the run to finish or stop it", "Cannot Start Calibration", "information", "ok");
                return;
            }
            if (main.is_sensitivity_run)
            {
                toolboxFunctions.showInfoDialog("Cannot start calibration when sensitivity analysis is running" + Environment.NewLine + "Please, wait for the run to finish or cancel it", "Cannot Start Calibration", "information", "ok");
                return;
            }

            string scenarioKey = main.current_project.current_scenario;
            scenario_properties scenario = main.current_project.scenario[scenarioKey];
            autocalibration config = scenario.auto_cal_config;
            if (scenario.current_parameters == null || scenario.current_parameters.Count == 0)
            {
                toolboxFunctions.showInfoDialog("There are no parameters to calibrate." + Environment.NewLine + "Please, add parameters first", "Cannot Start Calibration", "information", "ok");
                return;
            }

            List<observation> observations = config.multi_site
                ? main.current_project.current_observations.ToList()
                : main.current_project.current_observations.Where(o => o.chart_name == config.calibrationChart).ToList();
            if (observations.Count == 0)
            {
                toolboxFunctions.showInfoDialog("Please, select the observation to calibrate against", "Cannot Start Calibration", "information", "ok");
                return;
            }

            string exePath = executablePath(main);
            if (exePath == null) return;

            List<calibrationTarget> targets;
            try
            {
                targets = observations.Select(obs => new calibrationTarget
                {
                    chart_name = obs.chart_name,
                    file = obs.file,
                    extraction = timeseriesEvaluation.extractionObject(main.uiObservations.extractable, obs),
                    timestep = obs.timestep,
                    weight = obs.weight,
                }).ToList();
            }
            catch (Exception)
            {
                toolboxFunctions.showInfoDialog("The output of the calibration observation could not be found." + Environment.NewLine + "Please, check the observation's variable and level", "Cannot Start Calibration", "error", "ok");
                return;
            }

            resume = resume && hasResumableRun(main.current_project, scenarioKey);
            if (!resume)
            {
                config.best_objective_fx_value = double.NaN;
                config.bestNSE = double.NaN;
                config.bestKGE = double.NaN;
                config.bestPBIAS = double.NaN;
                config.bestMSE = double.NaN;
                config.bestRMSE = double.NaN;
                config.bestMARE = double.NaN;
            }
            // a new run starts the algorithm's dotty plot points anew; a resumed one adds to them
            if (config.autoDottyPlots == null) config.autoDottyPlots = new Dictionary<string, ObservableCollection<Dictionary<string, performanceMetrics>>>();
            if (!resume || !config.autoDottyPlots.ContainsKey(config.algorithm))
            {
                config.autoDottyPlots[config.algorithm] = new ObservableCollection<Dictionary<string, performanceMetrics>>();
            }

            int processes = Math.Max(1, config.number_of_processes);
            views.pages.calibrationAutomatic page = main.uiCalibration.uiCalibrationAutomatic;

            // the page goes into its running state
            main.is_calibration_auto = true;
            main.cancelAutomaticCalibrationToken = new CancellationTokenSource();
            CancellationToken token = main.cancelAutomaticCalibrationToken.Token;
            page.ui_autocalibration_run_swat_button_text.Text = runningText;
            page.ui_autocalibration_run_icon.Kind = PackIconKind.StopCircleOutline;
            page.ui_autocalibration_run_swat_plus.ToolTip = "Stop the optimization";
            page.updateCalibrationResumeVisibility();
            setSettingsState.enableSettings(false);
            setBusy(page, config.algorithm, true);
            main.calibration_master_progress = new ObservableCollection<int>(
                resume && config.resume_process_progress != null && config.resume_process_progress.Count == processes
                    ? config.resume_process_progress
                    : Enumerable.Repeat(0, processes));
            main.autocalibrationImprovementSeries.Clear();
            main.autocalibrationImprovementLines.Clear();
            page.uiAutoProgresses.uiAutoProgressCharts.Series.Clear();
            progressUpdater.bindProgressBars();
            page.uiIterationsProgress.Progress = resume ? config.resume_current_iteration : 0;
            page.uiIterationsProgress.SecondaryProgress = 0;

            try
            {
                searchAlgorithm search = await Task.Run(() => optimise(main.current_project, scenarioKey, targets, exePath, processes, resume, token));

                if (!token.IsCancellationRequested && search?.bestValues != null)
                {
                    page.ui_autocalibration_run_swat_button_text.Text = evaluationText;
                    await evaluateBest(main.current_project, scenarioKey, targets[0], search.bestValues, exePath, token);
                }
            }
            catch (Exception ex)
            {
                toolboxFunctions.showInfoDialog("The automatic calibration stopped with an error:" + Environment.NewLine + ex.Message, "Calibration Error", "error", "ok");
            }
            finally
            {
                main.is_calibration_auto = false;
                page.ui_autocalibration_run_swat_button_text.Text = idleText;
                page.ui_autocalibration_run_icon.Kind = PackIconKind.Play;
                page.ui_autocalibration_run_swat_plus.ToolTip = "Start the optimization";
                setBusy(page, config.algorithm, false);
                setSettingsState.enableSettings(true);
                page.ui_calibration_auto_parameters.Items.Refresh();
                page.ui_calibration_automatic_performance.Items.Refresh();
                bindToGUI.bindAutoCalibrationBestScore(main);
                page.updateCalibrationResumeVisibility();
                toolboxFunctions.update_project(main.current_project);
            }
        }

        /// <summary>
        /// The executable of the project's model version under assets/executables, or null after
        /// saying that no version is selected.
        /// </summary>
        public static string executablePath(MainWindow main)
        {
            string exeFile = main.availableExes.FirstOrDefault(exe => exe.version_name == main.current_project.exe_version)?.file_name ?? "";
            if (exeFile == "" || exeFile == "None")
            {
                toolboxFunctions.showInfoDialog("No executable version selected. Please select a SWAT+ Version you want to use.", "Error", "error");
                return null;
            }
            return Path.Combine(settings.AppBaseDirectory, "assets", "executables", exeFile);
        }

        /// <summary>
        /// True when a resume point is stored that was saved with the settings as they are now
        /// (the settings hash holds the algorithm).
        /// </summary>
        public static bool hasResumableRun(project prj, string scenarioKey)
        {
            autocalibration config = prj.scenario[scenarioKey].auto_cal_config;
            return config.has_resumable_run && config.resume_settings_hash == toolboxFunctions.ComputeCalibrationSettingsHash(prj, scenarioKey);
        }

        /// <summary>
        /// Runs on a worker thread: copies the TxtInOut for each process, builds the search of the
        /// chosen algorithm and runs it with the workers evaluating its sets. Returns the search,
        /// which holds the best set.
        /// </summary>
        public static searchAlgorithm optimise(project prj, string scenarioKey, List<calibrationTarget> targets, string exePath, int processes, bool resume, CancellationToken token)
        {
            scenario_properties scenario = prj.scenario[scenarioKey];
            autocalibration config = scenario.auto_cal_config;
            ObservableCollection<parameter> parameters = scenario.current_parameters;
            string objective = (config.objective_function ?? "nse").ToLower();
            bool maximise = isMaximised(objective);

            if (!resume)
            {
                toolboxFunctions.ClearCalibrationResumeInfo(prj, scenarioKey);
            }
            foreach (calibrationTarget target in targets)
            {
                target.observed = timeseriesEvaluation.extractObserved(prj.base_path, target.file, target.timestep);
            }
            if (targets.Sum(t => Math.Max(0, t.weight)) <= 0)
            {
                // no weights given: every observation counts the same
                foreach (calibrationTarget target in targets) target.weight = 1;
            }

            List<calibrationWorker> workers = prepareWorkers(prj, scenarioKey, processes);

            searchAlgorithm search;
            double[] currentValues;
            switch (config.algorithm)
            {
                case "dynamically dimensioned search (dds)":
                    search = new ddsSearch(parameters, config.dds_options, maximise, processes);
                    currentValues = config.dds_options.startWithCurrentPars ? parameters.Select(p => p.value).ToArray() : null;
                    break;
                case "differential evolution adaptive metropolis (dream)":
                    search = new dreamSearch(parameters, config.dream_options, maximise, processes);
                    currentValues = config.dream_options.startWithCurrentPars ? parameters.Select(p => p.value).ToArray() : null;
                    break;
                case "calibration by latin-hypercube sampling iterations (calsi)":
                    search = new calsiSearch(parameters, config.calsi_options, maximise, processes);
                    currentValues = config.calsi_options.startWithCurrentPars ? parameters.Select(p => p.value).ToArray() : null;
                    break;
                default:
                    throw new InvalidOperationException($"Unknown calibration algorithm: {config.algorithm}");
            }

            if (resume)
            {
                search.startIteration = config.resume_current_iteration;
                search.startValues = parameters.Select(p => p.best_cal_parameter).ToArray();
                search.startScore = config.best_objective_fx_value;
            }
            else if (currentValues != null)
            {
                search.startValues = currentValues;
            }
            if (search.startValues != null)
            {
                search.startValues = search.startValues.Select(search.clamp).ToArray();
            }

            var pool = new BlockingCollection<calibrationWorker>(new ConcurrentQueue<calibrationWorker>(workers));
            int completedSamples = resume ? config.resume_completed_samples : 0;
            bool isDream = search is dreamSearch;

            search.run((iteration, candidates) =>
            {
                double[] scores = Enumerable.Repeat(double.NaN, candidates.Count).ToArray();
                Parallel.For(0, candidates.Count, new ParallelOptions { MaxDegreeOfParallelism = processes }, i =>
                {
                    if (token.IsCancellationRequested) return;
                    calibrationWorker worker = pool.Take();
                    try
                    {
                        Dictionary<string, performanceMetrics> metrics = evaluateSet(worker, candidates[i], targets, exePath, token, toolboxFunctions.calibrationErrorHandler);
                        if (token.IsCancellationRequested) return;
                        scores[i] = objectiveValue(metrics, targets, objective);
                        Interlocked.Increment(ref completedSamples);
                        report(prj, scenarioKey, worker, iteration, search, candidates[i], metrics, targets, scores[i]);
                    }
                    finally
                    {
                        pool.Add(worker);
                    }
                });

                if (!token.IsCancellationRequested && iteration > 0)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MainWindow main = (MainWindow)Application.Current.MainWindow;
                        main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.Progress = iteration;
                        main.uiCalibration.uiCalibrationAutomatic.uiIterationsProgress.SecondaryProgress = Math.Min(iteration + 1, search.totalIterations);
                        if (main.uiCalibration.uiCalibrationAutomatic.uiAutomaticCalibrationDetailsTabPages.SelectedIndex == 3)
                        {
                            toolboxFunctions.updateAutoCalDottyPlots();
                        }
                    });
                    if (isDream)
                    {
                        for (int chain = 0; chain < candidates.Count; chain++)
                        {
                            toolboxFunctions.SaveDreamChainProgress(prj, scenarioKey, chain, iteration, search.totalIterations);
                        }
                    }
                    else
                    {
                        toolboxFunctions.SaveCalibrationResumeInfo(prj, scenarioKey, iteration, search.totalIterations, completedSamples);
                    }
                }
                return scores;
            }, token);

            if (!token.IsCancellationRequested)
            {
                foreach (calibrationWorker worker in workers)
                {
                    progressUpdater.updateProcessProgressInfo(worker.number, 100);
                }
                toolboxFunctions.ClearCalibrationResumeInfo(prj, scenarioKey);
            }
            return search;
        }

        /// <summary>
        /// One evaluation on a worker: writes the set into the worker's TxtInOut, runs the model
        /// there and scores the simulated series of every target.
        /// </summary>
        public static Dictionary<string, performanceMetrics> evaluateSet(calibrationWorker worker, double[] values, List<calibrationTarget> targets, string exePath, CancellationToken token, DataReceivedEventHandler errorHandler = null)
        {
            runSet(worker, values, targets.Select(target => target.extraction.full_filename), exePath, token, errorHandler);
            return scoreTargets(worker.project, worker.txtInOut, targets);
        }

        /// <summary>
        /// Writes a set into the worker's TxtInOut, removes the outputs named (so a failed run is
        /// not scored on the last run's) and runs the model there.
        /// </summary>
        public static void runSet(calibrationWorker worker, double[] values, IEnumerable<string> outputs, string exePath, CancellationToken token, DataReceivedEventHandler errorHandler = null)
        {
            ObservableCollection<parameter> parameters = worker.project.scenario[worker.project.current_scenario].current_parameters;
            for (int j = 0; j < parameters.Count; j++)
            {
                parameters[j].value = values[j];
            }
            toolboxFunctions.writeParameters(worker.project, true, false);

            foreach (string output in outputs.Select(file => Path.Combine(worker.txtInOut, file)))
            {
                if (File.Exists(output)) File.Delete(output);
            }

            runModel(exePath, worker.txtInOut, token, errorHandler);
        }

        /// <summary>
        /// The scores of each target against the series the last run in txtInOut wrote (all NaN
        /// for a target whose output is missing), keyed by chart name.
        /// </summary>
        public static Dictionary<string, performanceMetrics> scoreTargets(project prj, string txtInOut, List<calibrationTarget> targets)
        {
            var metrics = new Dictionary<string, performanceMetrics>();
            foreach (calibrationTarget target in targets)
            {
                performanceMetrics score = new performanceMetrics { nse = double.NaN, kge = double.NaN, pbias = double.NaN, mse = double.NaN, rmse = double.NaN, mare = double.NaN };
                if (File.Exists(Path.Combine(txtInOut, target.extraction.full_filename)))
                {
                    Dictionary<DateTime, double> simulated = toolboxFunctions.extract_simulated(target.extraction, prj);
                    if (simulated != null && simulated.Count > 0)
                    {
                        score = timeseriesEvaluation.scoreSeries(target.observed, simulated, target.timestep);
                    }
                }
                metrics[target.chart_name] = score;
            }
            return metrics;
        }

        /// <summary>
        /// Runs the model executable in txtInOut and waits for it; a cancelled token kills it.
        /// Its error lines go to errorHandler when one is given (calibrationErrorHandler in a
        /// run). Returns the exit code, or -1 when cancelled.
        /// </summary>
        public static int runModel(string exePath, string txtInOut, CancellationToken token, DataReceivedEventHandler errorHandler = null)
        {
            using Process process = new Process();
            process.StartInfo.FileName = exePath;
            process.StartInfo.WorkingDirectory = txtInOut;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
            // both streams are always read, or a full pipe would stall the model
            process.OutputDataReceived += (sender, e) => { };
            process.ErrorDataReceived += errorHandler ?? ((sender, e) => { });

            if (token.IsCancellationRequested) return -1;
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            using (token.Register(() =>
            {
                try
                {
                    if (!process.HasExited) process.Kill();
                }
                catch (Exception)
                {
                }
            }))
            {
                process.WaitForExit();
            }
            return token.IsCancellationRequested ? -1 : process.ExitCode;
        }

        /// <summary>
        /// NSE and KGE are maximised; PBIAS (as its absolute value), MSE, RMSE and MARE are
        /// minimised.
        /// </summary>
        public static bool isMaximised(string objective)
        {
            objective = (objective ?? "").ToLower();
            return objective == "nse" || objective == "kge";
        }

        /// <summary>
        /// The objective of one score set: NSE, KGE, |PBIAS|, MSE, RMSE or MARE.
        /// </summary>
        public static double objectiveValue(performanceMetrics metrics, string objective)
        {
            switch ((objective ?? "").ToLower())
            {
                case "nse": return metrics.nse;
                case "kge": return metrics.kge;
                case "pbias": return Math.Abs(metrics.pbias);
                case "mse": return metrics.mse;
                case "rmse": return metrics.rmse;
                case "mare": return metrics.mare;
                default: return double.NaN;
            }
        }

        /// <summary>
        /// The objective of a run over its targets, weighted by their weights (one target: its
        /// objective). NaN when any target could not be scored.
        /// </summary>
        public static double objectiveValue(Dictionary<string, performanceMetrics> metrics, List<calibrationTarget> targets, string objective)
        {
            return weighted(targets, target => objectiveValue(metrics[target.chart_name], objective));
        }

        private static double weighted(List<calibrationTarget> targets, Func<calibrationTarget, double> value)
        {
            double sum = 0, weights = 0;
            foreach (calibrationTarget target in targets)
            {
                double weight = targets.Count == 1 ? 1 : Math.Max(0, target.weight);
                double v = value(target);
                if (double.IsNaN(v) || double.IsInfinity(v)) return double.NaN;
                sum += weight * v;
                weights += weight;
            }
            return weights > 0 ? sum / weights : double.NaN;
        }

        /// <summary>
        /// Reports one evaluation: its dotty plot point, the process's progress and improvement
        /// line, and, when it beats the best so far, the best scores and parameter values.
        /// </summary>
        private static void report(project prj, string scenarioKey, calibrationWorker worker, int iteration, searchAlgorithm search, double[] values, Dictionary<string, performanceMetrics> metrics, List<calibrationTarget> targets, double score)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;
                autocalibration config = prj.scenario[scenarioKey].auto_cal_config;
                ObservableCollection<parameter> parameters = prj.scenario[scenarioKey].current_parameters;

                List<parameterShadow> parInfo = parameters.Select((p, j) => new parameterShadow { id = p.id, name = p.name, change_type = p.change_type, value = values[j] }).ToList();
                foreach (performanceMetrics chart in metrics.Values)
                {
                    chart.parInfo = parInfo;
                }
                config.autoDottyPlots[config.algorithm].Add(metrics);

                if (search.isBetter(score, config.best_objective_fx_value))
                {
                    config.best_objective_fx_value = score;
                    config.bestNSE = objectiveValue(metrics, targets, "nse");
                    config.bestKGE = objectiveValue(metrics, targets, "kge");
                    config.bestPBIAS = objectiveValue(metrics, targets, "pbias");
                    config.bestMSE = objectiveValue(metrics, targets, "mse");
                    config.bestRMSE = objectiveValue(metrics, targets, "rmse");
                    config.bestMARE = objectiveValue(metrics, targets, "mare");
                    for (int j = 0; j < parameters.Count; j++)
                    {
                        parameters[j].best_cal_parameter = values[j];
                    }
                    bindToGUI.bindAutoCalibrationBestScore(main);
                    main.uiCalibration.uiCalibrationAutomatic.ui_calibration_auto_parameters.Items.Refresh();
                }
            });

            int percent = search.totalIterations > 0 ? (int)(100.0 * iteration / search.totalIterations) : 100;
            progressUpdater.updateProcessProgressInfo(worker.number, percent);
            if (search.isBetter(score, worker.best))
            {
                worker.best = score;
            }
            if (!double.IsNaN(worker.best))
            {
                progressUpdater.updateAutoCalProcessImprovement(worker.number, iteration, worker.best);
            }
        }

        /// <summary>
        /// Copies the scenario's TxtInOut (without the .txt and .csv outputs) to
        /// spt.data/.tmp/.autocal/process_N for each process, with a project clone pointing at it.
        /// </summary>
        public static List<calibrationWorker> prepareWorkers(project prj, string scenarioKey, int processes)
        {
            return copyTxtInOut(prj, scenarioKey, ".autocal", processes)
                .Select((copy, w) => new calibrationWorker { number = w, project = copy.clone, txtInOut = copy.txtInOut }).ToList();
        }

        /// <summary>
        /// One copy of the scenario's TxtInOut (without the .txt and .csv outputs) per process in
        /// spt.data/.tmp/&lt;folder&gt;/process_N (N from 1), each with a project clone whose scenario
        /// points at it, for the workers of the automatic calibration and the sensitivity run.
        /// </summary>
        public static List<(project clone, string txtInOut)> copyTxtInOut(project prj, string scenarioKey, string folder, int processes)
        {
            string source = sensitivityRun.scenarioTxtInOut(prj, scenarioKey);
            var files = Directory.GetFiles(source).Where(file => !new[] { ".txt", ".csv" }.Contains(Path.GetExtension(file).ToLower())).ToList();
            var copies = new List<(project clone, string txtInOut)>();
            for (int w = 1; w <= processes; w++)
            {
                string relative = $"./spt.data/.tmp/{folder}/process_{w}";
                string txtInOut = Path.GetFullPath(Path.Combine(prj.base_path, relative));
                Directory.CreateDirectory(txtInOut);
                foreach (string file in files)
                {
                    File.Copy(file, Path.Combine(txtInOut, Path.GetFileName(file)), true);
                }

                project clone = toolboxFunctions.DeepClone(prj);
                clone.current_scenario = scenarioKey;
                clone.current_txtinout = relative;
                clone.scenario[scenarioKey].scenario_txtinout = relative;
                copies.Add((clone, txtInOut));
            }
            return copies;
        }

        /// <summary>
        /// Writes the best set as the scenario's parameter values, runs the model in the
        /// scenario's TxtInOut and puts the scores of every observation in the performance grid.
        /// The Charts tab then shows, for shown (the page's observation, the first target in
        /// multi-site mode), the observed and simulated series and their duration curves, and the
        /// best set as bars; its 95PPU band stays empty, as nothing computes it.
        /// </summary>
        private static async Task evaluateBest(project prj, string scenarioKey, calibrationTarget shown, double[] best, string exePath, CancellationToken token)
        {
            ObservableCollection<parameter> parameters = prj.scenario[scenarioKey].current_parameters;
            for (int j = 0; j < parameters.Count; j++)
            {
                parameters[j].value = best[j];
                parameters[j].best_cal_parameter = best[j];
            }
            toolboxFunctions.update_project(prj);

            Dictionary<string, performanceMetrics> metrics = await Task.Run(() =>
            {
                toolboxFunctions.writeParameters(prj, true, false);
                runModel(exePath, sensitivityRun.scenarioTxtInOut(prj, scenarioKey), token, toolboxFunctions.calibrationErrorHandler);
                return token.IsCancellationRequested ? null : timeseriesEvaluation.evaluatePerformance(null, prj);
            });
            if (metrics == null) return;

            foreach (observation obs in prj.current_observations)
            {
                if (!metrics.ContainsKey(obs.chart_name)) continue;
                obs.nse = metrics[obs.chart_name].nse;
                obs.kge = metrics[obs.chart_name].kge;
                obs.pbias = metrics[obs.chart_name].pbias;
                obs.mse = metrics[obs.chart_name].mse;
                obs.rmse = metrics[obs.chart_name].rmse;
                obs.mare = metrics[obs.chart_name].mare;
                // the manual page rebuilds its plots from the new run
                obs.needsEval = true;
            }

            views.controls.automaticSectionCharts charts = ((MainWindow)Application.Current.MainWindow).uiCalibration.uiCalibrationAutomatic.uiAutomaticSectionCharts;
            Dictionary<DateTime, double> simulated = toolboxFunctions.extract_simulated(shown.extraction, prj);
            charts.sim_obs_plot_automatic_series_obs.ItemsSource = shown.observed.OrderBy(p => p.Key).Select(p => new { X = p.Key, Y = p.Value }).ToList();
            charts.sim_obs_plot_automatic_series_sim.ItemsSource = simulated.OrderBy(p => p.Key).Select(p => new { X = p.Key, Y = p.Value }).ToList();
            charts.ui_observed_fdc_curve_automatic.ItemsSource = durationCurve(shown.observed);
            charts.ui_simulated_fdc_curve_automatic.ItemsSource = durationCurve(simulated);
            charts.uiBarGraphs.ItemsSource = parameters.Select(p => new { X = p.name, Y = p.best_cal_parameter }).ToList();
        }

        /// <summary>
        /// A series' duration curve (CreateFlowDurationCurve) as X (exceedance %) and Y points.
        /// </summary>
        private static IEnumerable<object> durationCurve(Dictionary<DateTime, double> series)
        {
            return toolboxFunctions.CreateFlowDurationCurve(new ObservableCollection<observation_occurence>(series.Select(p => new observation_occurence { date = p.Key, value = p.Value })))
                .Select(p => new { X = p.q_point, Y = p.value }).ToList();
        }

        /// <summary>
        /// Spins (or stops) the status page's busy indicator of the algorithm.
        /// </summary>
        private static void setBusy(views.pages.calibrationAutomatic page, string algorithm, bool busy)
        {
            page.uiAutoStatuses.uiSearchingSolutionsBusyDDS.IsBusy = busy && algorithm == "dynamically dimensioned search (dds)";
            page.uiAutoStatuses.uiSearchingSolutionsBusyDream.IsBusy = busy && algorithm == "differential evolution adaptive metropolis (dream)";
            page.uiAutoStatuses.uiSearchingSolutionsBusyCalsi.IsBusy = busy && algorithm == "calibration by latin-hypercube sampling iterations (calsi)";
        }
    }
}
