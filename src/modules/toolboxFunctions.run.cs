/*
 * Prepares a SWAT+ TxtInOut folder from the current project's run options and runs the model
 * executable. The write steps produce print.prt, time.sim, codes.bsn, cal_parms.cal,
 * calibration.cal and the chg line of file.cio, and runSWATPlus starts the executable with
 * redirected output. Output lines are parsed on the UI thread to drive the progress bars.
 * runFinished restores the run buttons when the process ends. State is shared through MainWindow
 * fields: the two Process objects, the run flags, current_year, current_date, currentCodes and
 * isGWFlow. codes_bsn_file must run before anything reads isGWFlow, because it is the step that
 * sets that flag.
 */
using System;
using System.IO;
using SWATPlusToolbox.modules.dataStructures;
using System.Diagnostics;
using System.Threading.Tasks;
using static SWATPlusToolbox.modules.globals;    // access global vars
using System.Windows.Controls.Primitives;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using System.Windows;
using System.IO.Compression;
using MaterialDesignThemes.Wpf;
using Syncfusion.UI.Xaml.Charts;
using Newtonsoft.Json;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System.Linq;
using System.Windows.Threading;
using DbfDataReader;
using Syncfusion.UI.Xaml.Maps;
using NetTopologySuite.Noding;
using System.Net.Http;
namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Writes the scenario's control files into its TxtInOut folder, checks that an executable
        /// is listed and suitable, then starts SWAT+ and completes only when the started process
        /// raises Exited. Return codes are 0 when no executables are listed, 2 when GW-Flow needs a
        /// newer version or no version is chosen, 3 when the chosen version has no file, and 1
        /// after a finished run.
        /// </summary>
        public static async Task<int> runSWATPlus(project currentProject, string useScenario, string processID)
        {
            //Run the currently specified scenario
            MainWindow this_window = Application.Current.Dispatcher.Invoke(() => { return (MainWindow)Application.Current.MainWindow; });

            // Settings stay disabled for the whole call, and every return below re-enables them
            // before leaving.
            setSettingsState.enableSettings(false);
            // get ready for calibration output
            foreach (observation cur_obs in this_window.current_project.current_observations)
            {
                cur_obs.needsEval = !(processID == "default"); // current observations only for manual calibration
            }
            // update_project receives the window's project, whose observations were just flagged,
            // not the currentProject argument.
            update_project(this_window.current_project);

            // Set the current directory to the project's TxtInOut directory
            string fullTxtInOutPath = Path.GetFullPath(Path.Combine(currentProject.base_path, currentProject.scenario[useScenario].scenario_txtinout));
            // With UseShellExecute false and no WorkingDirectory set, the started executable
            // inherits this directory, so SWAT+ finds its input files in TxtInOut and writes its
            // output there.
            Environment.CurrentDirectory = fullTxtInOutPath;

            // write project specific print.prt, time.sim, and codes.bsn
            File.WriteAllText(fullTxtInOutPath + @"\print.prt", print_prt_file(currentProject));
            // These three files are rewritten on every run so the model sees the current run
            // options. codes_bsn_file also sets window.isGWFlow, which the cal_parms definitions
            // and the GW-Flow check below both read.
            File.WriteAllText(fullTxtInOutPath + @"\time.sim", time_sim_file(currentProject));
            File.WriteAllText(fullTxtInOutPath + @"\codes.bsn", codes_bsn_file(currentProject));

            // write cal_parms.cal file
            // the definitions follow the GW-Flow setting that codes_bsn_file has just read
            ObservableCollection<parameter> currentParameters = instanceDefaults.all_parameters("all", this_window.isGWFlow);
            // The header line stamps the toolbox version and the current time with unpadded
            // fields. It is followed by the parameter count and the column title row.
            string cal_parm_txt = $"cal_parms.cal: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}{Environment.NewLine}" +
                        $"{currentParameters.Count()}{Environment.NewLine}" +
                        $"name                       obj_typ       abs_min       abs_max                    units {Environment.NewLine}";
            // Each parameter becomes one fixed-width row: the name left-aligned in 27 characters
            // and the object type right-aligned in 7. Each limit has five decimals, right-aligned
            // in 14, and the units are right-aligned in 25. For example, an absolute_minimum of
            // 0.5 is printed as 0.50000 with seven leading spaces, and an empty units string is
            // written as null so the column is never blank.
            for (int i = 0; i < currentParameters.Count(); i++)
            {
                cal_parm_txt = cal_parm_txt + $"{string.Format("{0,-27}", currentParameters[i].name)}" +
                    $"{string.Format("{0,7}", currentParameters[i].object_type)}" +
                    $"{string.Format("{0,14}", $"{currentParameters[i].absolute_minimum:0.00000}")}" +
                    $"{string.Format("{0,14}", $"{currentParameters[i].absolute_maximum:0.00000}")}" +
                    $"{string.Format("{0,25}", currentParameters[i].units != "" ? currentParameters[i].units : "null")}" +
                    $"{Environment.NewLine}";
            }
            // Replaces any cal_parms.cal already in the folder, including the stock copy that
            // writeParameters places there.
            File.WriteAllText(fullTxtInOutPath + @"\cal_parms.cal", cal_parm_txt);


            // A fresh swatRunProcess is created on every call, so the handlers added in the run
            // branch attach to a new instance rather than piling up on an old one. It is only
            // started in that branch.
            this_window.swatRunProcess = new System.Diagnostics.Process();
            string selected_exe = "";

            // An empty executable list stops before anything is launched.
            if (this_window.availableExes.Count == 0) {
                showInfoDialog("No executable files found. You may need to reinstall the program, but first try restarting", "Error", "error");
                setSettingsState.enableSettings(true);
                return 0;
            }

            // isGWFlow was just refreshed by codes_bsn_file, so this check reflects the basin
            // codes read for this run. The chosen exe_version, passed through ms, must compare at
            // least 61.0.0, otherwise the call returns 2.
            if (this_window.isGWFlow)
            {
                Version verGWF = new Version(61, 0, 0);
                if (ms(this_window.current_project.exe_version) < verGWF)
                {
                    showInfoDialog("The current SWAT+ version does not support GW-Flow Module. Please select at least version 61.0.0.", "Executable is not supported!", "information");
                    setSettingsState.enableSettings(true);
                    return 2;
                }
            }

            // An empty version choice is rejected with code 2 before the executable lookup.
            if (this_window.current_project.exe_version == "")
            {
                showInfoDialog("No executable version selected. Please select a SWAT+ Version you want to use.", "Error", "error");
                setSettingsState.enableSettings(true);
                return 2;
            }

            // The first listed executable whose version_name equals the project's exe_version
            // supplies the file name. With no match, selected_exe stays empty.
            foreach (available_exe exe in this_window.availableExes)
            {
                if (exe.version_name == this_window.current_project.exe_version)
                {
                    selected_exe = exe.file_name;
                    break;
                }
            }

            // Both an empty result and an entry whose file name is None leave nothing to launch,
            // so the call returns 3.
            if (selected_exe == "" || selected_exe == "None")
            {
                showInfoDialog($"Executable file not found:{Environment.NewLine}{selected_exe}", "Error", "error");
                setSettingsState.enableSettings(true);
                return 3;
            }

            // Each process branch completes this source from its Exited handler, and the await at
            // the end of the method waits on it.
            var tcs = new TaskCompletionSource<bool>(); // Modern Async handler

            // The default branch parses output with the same handlers but does not attach
            // runFinished. Its exit therefore leaves the Run SWAT+ and manual calibration controls
            // unchanged.
            if (processID == "default")
            {
                // a fresh Process per run, so an earlier run's Exited handler cannot complete this one
                this_window.swatDefault = new System.Diagnostics.Process();
                // The executable is looked up under assets\executables in the application base
                // directory.
                this_window.swatDefault.StartInfo.FileName = settings.AppBaseDirectory + @"\\assets\\executables\\" + selected_exe;
                this_window.swatDefault.StartInfo.UseShellExecute = false;
                // Output is redirected so swatRunOutputHandler receives each line as the model
                // prints it.
                this_window.swatDefault.StartInfo.RedirectStandardOutput = true;
                this_window.swatDefault.StartInfo.RedirectStandardError = true;
                this_window.swatDefault.StartInfo.CreateNoWindow = true;
                // Without EnableRaisingEvents the Exited handler would never fire and the await
                // below would not complete.
                this_window.swatDefault.EnableRaisingEvents = true;
                this_window.swatDefault.OutputDataReceived += new DataReceivedEventHandler(swatRunOutputHandler);
                this_window.swatDefault.ErrorDataReceived += new DataReceivedEventHandler(swatRunErrorHandler);
                this_window.swatDefault.Exited += (object sender, EventArgs args) =>
                {
                    tcs.SetResult(true); // Signal completion                
                };
                // Start must come before BeginOutputReadLine and BeginErrorReadLine, since
                // asynchronous reads can only begin on a running process.
                this_window.swatDefault.Start();

                this_window.swatDefault.BeginOutputReadLine();
                this_window.swatDefault.BeginErrorReadLine();
            }

            // The interactive branch is taken for the swat_run_process id, or whenever the
            // plain-run or manual-calibration flag is already set.
            if (processID == "swat_run_process" || this_window.is_swat_running || this_window.is_calibration_manual)
            {
                // The button shows an indeterminate spinner and a stop icon until progress lines
                // arrive. set_run_progress_bar later switches it to a year range, and runFinished
                // restores the play state.
                ButtonProgressAssist.SetIsIndeterminate(this_window.uiRunSWAT.ui_run_model_run_swat_plus, true);
                ButtonProgressAssist.SetValue(this_window.uiRunSWAT.ui_run_model_run_swat_plus, 0);
                this_window.uiRunSWAT.ui_run_model_run_icon.Kind = PackIconKind.StopCircleOutline;
                this_window.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Running SWAT+ (" + this_window.current_project.exe_version + ") - Warming Up";
                this_window.uiRunSWAT.ui_run_model_run_swat_plus.ToolTip = "Stop SWAT+ run";

                this_window.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_icon.Kind = PackIconKind.StopCircleOutline;
                this_window.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_button_text.Text = "Stop SWAT+";
                this_window.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_plus.ToolTip = "Stop SWAT+ run";

                // Configured like the default process, with the same executable path and
                // redirected streams.
                this_window.swatRunProcess.StartInfo.FileName = settings.AppBaseDirectory + @"\\assets\\executables\\" + selected_exe;
                this_window.swatRunProcess.StartInfo.UseShellExecute = false;
                this_window.swatRunProcess.StartInfo.RedirectStandardOutput = true;
                this_window.swatRunProcess.StartInfo.RedirectStandardError = true;
                this_window.swatRunProcess.StartInfo.CreateNoWindow = true;
                this_window.swatRunProcess.EnableRaisingEvents = true;
                this_window.swatRunProcess.OutputDataReceived += new DataReceivedEventHandler(swatRunOutputHandler);
                this_window.swatRunProcess.ErrorDataReceived += new DataReceivedEventHandler(swatRunErrorHandler);
                // runFinished is attached to both Exited and Disposed, so it can run twice. It
                // clears the run flags on its first call, so a second call skips the UI reset.
                this_window.swatRunProcess.Exited += new EventHandler(runFinished);
                this_window.swatRunProcess.Disposed += new EventHandler(runFinished);
                // Handlers of one event run in the order they were added, so runFinished's
                // synchronous UI reset finishes before this one completes tcs.
                this_window.swatRunProcess.Exited += (object sender, EventArgs args) =>
                {
                    tcs.SetResult(true); // Signal completion                
                };
                this_window.swatRunProcess.Start();

                this_window.swatRunProcess.BeginOutputReadLine();
                this_window.swatRunProcess.BeginErrorReadLine();
            }

            // The caller resumes only after the model process exits, so results can be evaluated
            // before the next run starts. Settings are re-enabled only at this point.
            await tcs.Task; // wait for the finish before returning to evaluate then can run next
            setSettingsState.enableSettings(true);

            return 1;
        }


        /// <summary>
        /// Prepares the current scenario's TxtInOut for a parameter run. It replaces file.cio's chg
        /// line with chg_line, or with chg_line_disable when disablePrs is set. It then copies the
        /// stock cal_parms.cal, writes calibration.cal from the scenario's parameters and rewrites
        /// print.prt, time.sim and codes.bsn. With writeAll false, only enabled parameters are
        /// written.
        /// </summary>
        public static void writeParameters(project pj_obj, Boolean writeAll = true, Boolean disablePrs = false)
        {
            string new_chg_line = instanceDefaults.chg_line();
            string new_chg_line_disable = instanceDefaults.chg_line_disable();

            // write files
            string s = pj_obj.base_path + "\\" + pj_obj.scenario[pj_obj.current_scenario].scenario_txtinout;
            // Path.Combine with a single argument returns it unchanged. GetFullPath then turns a
            // relative path into an absolute one against the process's current directory.
            string sPathTmp = System.IO.Path.GetFullPath(Path.Combine(s));

            // change file.cio for chg definition
            string[] line_txt;
            // Every line whose lower-cased text starts with chg is replaced whole, and all other
            // lines are copied unchanged. Each line is ended with Environment.NewLine, so a
            // non-empty file always ends in a newline.
            line_txt = read_from(sPathTmp + @"\file.cio");
            string file_cio_text = "";
            for (int i = 0; i < line_txt.Count(); i++)
            {
                if (line_txt[i].ToLower().StartsWith("chg"))
                {
                    if (!disablePrs)
                    {
                        line_txt[i] = new_chg_line;
                    }
                    else
                    {
                        line_txt[i] = new_chg_line_disable;
                    }
                }
                file_cio_text = file_cio_text + line_txt[i] + Environment.NewLine;
            }
            //Write file.cio to txt
            File.WriteAllText(sPathTmp + @"\file.cio", file_cio_text);

            // copy cal_parms.cal
            if (File.Exists(settings.AppBaseDirectory + @"\\assets\\config\\status\\cal_parms.cal"))
            {
                // The old copy is deleted first because File.Copy without the overwrite flag
                // throws when the target exists. The copy only happens when the stock file exists
                // under the assets config folder.
                if (File.Exists(sPathTmp + @"\cal_parms.cal"))
                {
                    File.Delete(sPathTmp + @"\cal_parms.cal");
                }
                File.Copy(settings.AppBaseDirectory + @"\\assets\\config\\status\\cal_parms.cal", sPathTmp + @"\cal_parms.cal");
            }

            // The count in the header must equal the number of rows written below, so it uses the
            // same rule as the row loop: every parameter when writeAll is set, otherwise only the
            // enabled ones.
            int count_par = 0;
            for (int i = 0; i < pj_obj.scenario[pj_obj.current_scenario].current_parameters.Count(); i++)
            {
                if (writeAll)
                {
                    count_par = count_par + 1;
                }
                else
                {
                    if (pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].enabled)
                    {
                        count_par = count_par + 1;
                    }
                }
            }

            string calibration_text = $"calibration.cal: written by SWAT+ Toolbox" + Environment.NewLine + $"{count_par}" + Environment.NewLine +
                $"cal_parm               chg_typ       chg_val     conds  soil_lyr1  soil_lyr2       yr1       yr2      day1      day2   obj_tot" + Environment.NewLine;

            for (int i = 0; i < pj_obj.scenario[pj_obj.current_scenario].current_parameters.Count(); i++)
            {
                if (writeAll || pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].enabled)
                {
                    string Obj_NumStr = "";
                    int obj_number = 0;
                    // Each single object appends its number and counts 1. Each range appends from
                    // and to, with a minus before to, and counts 2. For example, object 5 plus
                    // range 10 to 20 gives the list 5  10  -20 and obj_tot 3. A parameter with no
                    // attached objects gets obj_tot 0 and an empty list.
                    if (pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].attached_objects.Count > 0)
                    {
                        foreach (assignment ass in pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].attached_objects)
                        {
                            if (!ass.is_range)
                            {
                                Obj_NumStr = Obj_NumStr + $"{ass.number}  ";
                                obj_number = obj_number + 1;
                            }
                            else
                            {
                                Obj_NumStr = Obj_NumStr + $"{ass.from}  -{ass.to}  ";
                                obj_number = obj_number + 2;
                            }
                        }
                    }
                    else
                    {
                        Obj_NumStr = "";
                    }

                    // The name is padded left in 17 and the change type from
                    // get_parameter_change_type_calibration is right-aligned in 13. The value has
                    // five decimals, right-aligned in 14. conds, both soil layers, both years and
                    // both days are always written as 0, followed by obj_tot and the object list.
                    calibration_text = calibration_text +
                        $"{string.Format("{0,-17}", pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].name)}" +
                        $"{string.Format("{0,13}", get_parameter_change_type_calibration(pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].change_type))}" +
                        $"{string.Format("{0,14}", $"{pj_obj.scenario[pj_obj.current_scenario].current_parameters[i].value:0.00000}")}" +
                        $"         0          0          0         0         0         0         0         {obj_number}    {Obj_NumStr}  {Environment.NewLine}";
                }
            }
            //Write to calibration.cal
            File.WriteAllText(sPathTmp + @"\calibration.cal", calibration_text);

            // write print.prt, time.sim, and codes.bsn
            File.WriteAllText(sPathTmp + @"\print.prt", print_prt_file(pj_obj));
            // Rewritten here so the folder matches the current run options even before runSWATPlus
            // writes them again. codes_bsn_file also refreshes window.isGWFlow as a side effect.
            File.WriteAllText(sPathTmp + @"\time.sim", time_sim_file(pj_obj));
            File.WriteAllText(sPathTmp + @"\codes.bsn", codes_bsn_file(pj_obj));
        }

        /// <summary>
        /// Handles both Exited and Disposed of swatRunProcess. It stops the asynchronous reads.
        /// Then, only if a plain or manual-calibration run was flagged, it clears both flags,
        /// restores the Run SWAT+ and manual calibration buttons to their play state, and loads the
        /// model check results.
        /// </summary>
        public static void runFinished(object sender, EventArgs e)
        {
            //Change UI back to Run SWAT
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Process events are raised off the UI thread, so all control changes here are
                // marshalled through the dispatcher.
                var window = (MainWindow)Application.Current.MainWindow;

                window.swatRunProcess.CancelErrorRead();
                window.swatRunProcess.CancelOutputRead();

                // Both flags are cleared first, so a repeated call finds them false and leaves the
                // UI and results untouched.
                if (window.is_swat_running || window.is_calibration_manual)
                {
                    window.is_swat_running = false;
                    window.is_calibration_manual = false;

                    // For run SWAT+ UI
                    ButtonProgressAssist.SetIsIndeterminate(window.uiRunSWAT.ui_run_model_run_swat_plus, false);
                    ButtonProgressAssist.SetValue(window.uiRunSWAT.ui_run_model_run_swat_plus, 0);
                    window.uiRunSWAT.ui_run_model_run_icon.Kind = PackIconKind.PlayCircleOutline;
                    window.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Run SWAT+";
                    window.uiRunSWAT.ui_run_model_run_swat_plus.ToolTip = "Run SWAT+ with current settings";

                    // For manual calibration UI
                    window.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_icon.Kind = PackIconKind.PlayCircleOutline;
                    window.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_button_text.Text = "Run SWAT+";
                    window.uiCalibration.uiCalibrationManual.ui_calibration_manual_run_swat_plus.ToolTip = "Run SWAT+ with current parameters";

                    // read the run's average annual output into the model check pages
                    loadModelCheckResults();
                }
            });
        }

        /// <summary>
        /// Each line the model writes to standard error arrives here and is dropped.
        /// </summary>
        public static void swatRunErrorHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
        }

        /// <summary>
        /// Sets the run page's and the window's progress bars to the share of the run period up to
        /// the reported date, and updates the Run SWAT+ button only after the reported year is past
        /// the start year. The button's progress range runs from the start year to the end year.
        /// </summary>
        public static void set_run_progress_bar()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = (MainWindow)Application.Current.MainWindow;
                run_options run = window.current_project.scenario[window.current_project.current_scenario].run_options;
                // The percentage is elapsed days over total run days. For a run spanning 3653 days
                // with current_date 1827 days past the start, it is 1827 / 3653 × 100 ≈ 50.0. When
                // start and end are equal, the divisor is zero and the double division yields NaN
                // or infinity rather than throwing.
                window.uiRunSWAT.ui_run_model_progress.Progress = window.ui_run_model_progress_master.Progress =
                    (window.current_date - run.run_date_start).TotalDays / (run.run_date_end - run.run_date_start).TotalDays * 100;

                // The button is only updated once the reported year is past the start year. During
                // the first year it keeps the indeterminate spinner set by runSWATPlus.
                if (window.current_year > window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.run_date_start.Year)
                {
                    // Both branches set the button range from the start year to the end year, with
                    // the current year as its value, so halfway through the span fills half the
                    // button. They differ only in the detail text: with load_previous_states it
                    // stays at Warming Up, otherwise it shows the current and end years.
                    if (window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.load_previous_states)
                    {
                        // set progress bar
                        ButtonProgressAssist.SetMinimum(window.uiRunSWAT.ui_run_model_run_swat_plus, window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.run_date_start.Year);
                        ButtonProgressAssist.SetMaximum(window.uiRunSWAT.ui_run_model_run_swat_plus, window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.run_date_end.Year);
                        ButtonProgressAssist.SetValue(window.uiRunSWAT.ui_run_model_run_swat_plus, window.current_year);


                        // in sensitivity, calibration auto, or uncertainty, if currently manual or running swat+ does not show anything
                        if (window.uiSensitivityAnalysis.ui_sensitivity_run_swat_button_text.Text == "Stop SWAT+\n" || window.uiCalibration.uiCalibrationAutomatic.ui_autocalibration_run_swat_button_text.Text == "Stop Optimization\n" ||
                            window.uiCalibration.uiCalibrationAutomatic.ui_autocalibration_run_swat_button_text.Text.StartsWith("Evaluation") || window.uiUncertainty.ui_uncertainty_run_swat_button_text.Text == "Stop Uncertainty\n"
                            || window.uiAutoCalibrationRun.Visibility == Visibility.Visible)
                        {
                            return;
                        }
                        else
                        {
                            window.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Running SWAT+ (" + window.current_project.exe_version + ") - Warming Up\n" +
                                    "Elapsed Time--:--:--";
                        }
                    }
                    else
                    {
                        // set progress bar
                        ButtonProgressAssist.SetMinimum(window.uiRunSWAT.ui_run_model_run_swat_plus, window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.run_date_start.Year);
                        ButtonProgressAssist.SetMaximum(window.uiRunSWAT.ui_run_model_run_swat_plus, window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.run_date_end.Year);
                        ButtonProgressAssist.SetValue(window.uiRunSWAT.ui_run_model_run_swat_plus, window.current_year);

                        // in sensitivity, calibration auto, or uncertainty, if currently manual or running swat+ does not show anything
                        if (window.uiSensitivityAnalysis.ui_sensitivity_run_swat_button_text.Text == "Stop SWAT+\n" || window.uiCalibration.uiCalibrationAutomatic.ui_autocalibration_run_swat_button_text.Text == "Stop Optimization\n" ||
                            window.uiCalibration.uiCalibrationAutomatic.ui_autocalibration_run_swat_button_text.Text.StartsWith("Evaluation") || window.uiUncertainty.ui_uncertainty_run_swat_button_text.Text == "Stop Uncertainty\n" ||
                            window.uiAutoCalibrationRun.Visibility == Visibility.Visible)
                        {
                            return;
                        }
                        else
                        {
                            // Shows the reported year against the end year of the run, plus the
                            // selected executable version.
                            window.uiRunSWAT.ui_run_model_run_swat_detail_text.Text = "Running (" + window.current_year + "- of " + window.main.current_project.scenario[window.main.current_project.current_scenario].run_options.run_date_end.Year.ToString() + ") SWAT+ (" + window.current_project.exe_version + ")\n" +
                                    "Elapsed Time--:--:--";
                        }

                    }
                }
            });
        }

        /// <summary>
        /// Called for every standard-output line on a non-UI thread, and handled on the UI thread.
        /// Whitespace is stripped only for the prefix tests; the fields are parsed from the raw
        /// line.
        /// </summary>
        public static void swatRunOutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = (MainWindow)Application.Current.MainWindow;
                int current_year = 0;
                int month = 0, day = 0;
                string t = "";

                try {
                    // At the end of the stream Data is null, so Regex.Replace throws
                    // ArgumentNullException. The catch leaves t empty, so neither prefix below
                    // matches.
                    t = Regex.Replace(outLine.Data, @"\s+", "");
                }
                catch(Exception) {

                }

                // A line starting with ntdll.dll shows the error dialog and stops parsing that
                // line. The process itself is not stopped here.
                if (t.StartsWith("ntdll.dll"))
                {
                    showInfoDialog($"An error occurred while running SWAT+{Environment.NewLine} - Make sure output files are not open{Environment.NewLine} - Try running the Model Executable in TxtInOut", "Error Running SWAT+", "error");
                    return;
                }

                if (t.StartsWith("OriginalSimulation"))
                {
                    // Original with Delimiter Char to Split
                    string[] simStatus = outLine.Data.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Format = OriginalSimulation,num_insert,month,day,year

                    current_year = int.Parse(simStatus[4]);
                    // The split removes empty entries, so repeated commas or spaces do not shift
                    // the indices. A non-numeric field makes int.Parse throw, and an impossible
                    // month or day makes the DateTime constructor throw.
                    month = int.Parse(simStatus[2]);
                    day = int.Parse(simStatus[3]);

                    DateTime current_date = new DateTime(current_year, month, day, 0, 0, 0);

                    // This already runs on the UI thread, so the Invoke executes inline. The year
                    // and date are stored even while another tool is running; only the progress
                    // display is skipped.
                    window.Dispatcher.Invoke(() =>
                    {
                        window.current_year = current_year;
                        window.current_date = current_date;

                        // if currently running sensitivity or uncertainty, do not update value for manual, auto calibration, or run swat+
                        if (window.uiSensitivityAnalysis.ui_sensitivity_run_swat_button_text.Text == "Stop SWAT+\n" || window.uiCalibration.uiCalibrationAutomatic.ui_autocalibration_run_swat_button_text.Text == "Stop Optimization\n" ||
                            window.uiCalibration.uiCalibrationAutomatic.ui_autocalibration_run_swat_button_text.Text.StartsWith("Evaluation") || window.uiUncertainty.ui_uncertainty_run_swat_button_text.Text == "Stop Uncertainty\n"
                            || window.uiAutoCalibrationRun.Visibility == Visibility.Visible)
                        {
                            return;
                        }
                        else
                        {
                            // Reads the current_date stored just above to compute the bar
                            // position.
                            set_run_progress_bar();
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Copies obj by serializing it to JSON and back with Json.NET, so only what Json.NET
        /// writes and can set back under its default settings survives the copy. Null input and any
        /// serialization failure both return default(T), so a caller cannot tell them apart.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            if (obj == null)
                return default(T);
            try
            {
                return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        // save figure boilerplate
        public static void saveFigure(string objRef, string figName = null)
        {
            MainWindow main = Application.Current.Dispatcher.Invoke(() => { return (MainWindow)Application.Current.MainWindow; });
            // objRef selects the chart: parameter_density, manual_graph or manual_fdc_ldc. Any
            // other value saves nothing. figName replaces the preset base name, and the dialog
            // suggests that name with .jpg. An empty path from pick_save_path returns without
            // saving.
            var defName = "export.jpg";

            // save parameter density
            if (objRef == "parameter_density")
            {
                defName = figName ?? "parameterDensity";

                string picked_save_path = toolboxFunctions.pick_save_path("JPEG Image|*.jpg|PNG Image|*.png|Bitmap|*.bmp", "Chose Save File Name", "Export", defName + ".jpg");
                if (picked_save_path == "")
                {
                    return;
                }
                main.uiSensitivityAnalysis.ui_sensitivity_sf_chart.Save(picked_save_path);
            }
            // save manual calibration timeseries graph
            else if (objRef == "manual_graph")
            {
                defName = figName ?? "timeseriesFigure";

                string picked_save_path = toolboxFunctions.pick_save_path("JPEG Image|*.jpg|PNG Image|*.png|Bitmap|*.bmp", "Chose Save File Name", "Export", defName + ".jpg");
                if (picked_save_path == "")
                {
                    return;
                }
                main.uiCalibration.uiCalibrationManual.sim_obs_plot_mannual.Save(picked_save_path);
            }
            else if (objRef == "manual_fdc_ldc")
            {
                defName = figName ?? "FDC_LDC";

                string picked_save_path = toolboxFunctions.pick_save_path("JPEG Image|*.jpg|PNG Image|*.png|Bitmap|*.bmp", "Chose Save File Name", "Export", defName + ".jpg");
                if (picked_save_path == "")
                {
                    return;
                }
                main.uiCalibration.uiCalibrationManual.ui_sim_obs_fdc_ldc.Save(picked_save_path);
            }
        }

        /// <summary>
        /// The button is disabled first and re-enabled only when every check passes, so any early
        /// return leaves it off. The object text must be digits only: 12 passes, while 12a, -3 or
        /// text with spaces fails.
        /// </summary>
        public static void check_button_extcactable()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = (MainWindow)Application.Current.MainWindow;

                window.uiExport.uiExportTS.extract_button.IsEnabled = false;

                //All 4 combos/textbox must have value before TS get enabled
                if (window.uiExport.uiExportTS.extract_variable.SelectedValue == null)
                {
                    return;
                }
                if (window.uiExport.uiExportTS.extract_spatial_level.SelectedValue == null)
                {
                    return;
                }
                if (window.uiExport.uiExportTS.extract_timestep.SelectedValue == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(window.uiExport.uiExportTS.extract_object.Text))
                {
                    return;
                }
                if (!Regex.IsMatch(window.uiExport.uiExportTS.extract_object.Text, @"^\d+$"))
                {
                    return;
                }

                window.uiExport.uiExportTS.extract_button.IsEnabled = true;
            });
        }

        /// <summary>
        /// Maps the scenario's PET method name to the pet code in codes.bsn. Names must match
        /// exactly, including the spelling Priestly. Any other value falls back to 1,
        /// Penman-Monteith.
        /// </summary>
        public static int get_pet_method_index(project current_project)
        {
            // Values for pet in codes.bsn
            // 0: Priestley-Taylor
            // 1: Penman-Monteith
            // 2: Hargreaves
            // 3: read in (pet.cli)
            switch (current_project.scenario[current_project.current_scenario].run_options.pet_method)
            {
                case "Priestly and Taylor": return 0;
                case "Penman-Monteith": return 1;
                case "Hargreaves": return 2;
                case "Read PET From File": return 3;
                default: return 1;
            }
        }

        /// <summary>
        /// The reverse of get_pet_method_index with the same fallback, so an index outside 0 to 3
        /// becomes Penman-Monteith and round-trips to 1.
        /// </summary>
        public static string getPETMethodFromIndex(int index)
        {
            switch (index)
            {
                case 0: return "Priestly and Taylor"; 
                case 1: return "Penman-Monteith";
                case 2: return "Hargreaves";
                case 3: return "Read PET From File";
                default: return "Penman-Monteith";
            }
        }

        /// <summary>
        /// Maps the routing method name to the rte code. Any name other than the two listed becomes
        /// 1, Muskingum.
        /// </summary>
        public static int get_routing_method_index(project current_project)
        {
            // Values for rte in codes.bsn
            // 0: Variable Storage
            // 1: Muskingum
            switch (current_project.scenario[current_project.current_scenario].run_options.routing_method)
            {
                case "Variable Storage": return 0;
                case "Muskingum": return 1;
                default: return 1;
            }
        }

        /// <summary>
        /// The reverse of get_routing_method_index; any index other than 0 or 1 becomes Muskingum.
        /// </summary>
        public static string getRoutingMethodFromIndex(int index)
        {
            switch (index)
            {
                case 0: return "Variable Storage";
                case 1: return "Muskingum";
                default: return "Muskingum";
            }
        }

        /// <summary>
        /// Builds the codes.bsn text on the UI thread because it reads and sets window fields. Its
        /// side effect makes window.isGWFlow true only when initBasinCodes succeeds and the basin's
        /// gwflow code is 1. runSWATPlus relies on that flag being refreshed here before it checks
        /// the executable version.
        /// </summary>
        public static string codes_bsn_file(project current_)
        {
            string codes_bsn = "";
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = (MainWindow)Application.Current.MainWindow;

                //Initiate window.currentCodes if this is not already initiated, and there is current_project with txtinout
                if (initSettings.initBasinCodes(false))
                {
                    window.isGWFlow = window.currentCodes.gwflow == "1" ? true : false;
                }
                else
                {
                    // When the basin codes cannot be initialised, GW-Flow is treated as off, so
                    // the last field is written as 0.
                    window.isGWFlow = false;
                }

                int event_int = 0;
                int stress_int = 0;
                int ins_sed_int = 0;
                int uhy_int = 0;
                int swift_int = 0;
                int crack_int = 0;
                int deg_int = 0;
                int wq_int = 0;
                int fpl_cal_int = 0;
                int soil_p_int = 0;
                // Codes exposed as run options come from the scenario, with booleans written as 1
                // or 0. pet_file, wq_file, sed_det, cn, c_fact, carbon, lapse, tiledrain, wtable,
                // gampt, atmo_dep and stor_max are copied unchanged from window.currentCodes.
                event_int = current_.scenario[current_.current_scenario].run_options.eventCode;
                stress_int = current_.scenario[current_.current_scenario].run_options.stressCode;
                ins_sed_int = current_.scenario[current_.current_scenario].run_options.instreamSedimentCode;
                uhy_int = current_.scenario[current_.current_scenario].run_options.unitHydrographCode;
                fpl_cal_int = current_.scenario[current_.current_scenario].run_options.floodplainCalculation;
                swift_int = current_.scenario[current_.current_scenario].run_options.swiftOutputCode != false ? 1 : 0;
                crack_int = current_.scenario[current_.current_scenario].run_options.modelSoilCrackFlow != false ? 1 : 0;
                deg_int = current_.scenario[current_.current_scenario].run_options.channelDegradation != false ? 1 : 0;
                wq_int = current_.scenario[current_.current_scenario].run_options.instreamNutrientTransformation != false ? 1 : 0;
                soil_p_int = current_.scenario[current_.current_scenario].run_options.phosphorusModel != false ? 1 : 0;

                // Values are joined by runs of spaces in the order of the title row. The last
                // value is gwflow, written as 1 or 0 from isGWFlow.
                codes_bsn = $"codes.bsn: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}" + Environment.NewLine +
                    $"pet_file           wq_file       pet     event     crack swift_out   sed_det   rte_cha   deg_cha    wq_cha  nostress        cn    c_fact    carbon     lapse      uhyd   sed_cha  tiledrain    wtable    soil_p       gampt   atmo_dep  stor_max  i_fpwet    gwflow   " + Environment.NewLine +
                    $"{window.currentCodes.pet_file}                  {window.currentCodes.wq_file}         {get_pet_method_index(current_)}         " +
                    $"{event_int}         {crack_int}         {swift_int}         {window.currentCodes.sed_det}         {get_routing_method_index(current_)}         " +
                    $"{deg_int}         {wq_int}         {stress_int}         {window.currentCodes.cn}         {window.currentCodes.c_fact}         " +
                    $"{window.currentCodes.carbon}         {window.currentCodes.lapse}         {uhy_int}         {ins_sed_int}          " +
                    $"{window.currentCodes.tiledrain}         {window.currentCodes.wtable}         {soil_p_int}           {window.currentCodes.gampt}          " +
                    $"{window.currentCodes.atmo_dep}         {window.currentCodes.stor_max}        {fpl_cal_int}         {(window.isGWFlow != false ? 1 : 0)}" + Environment.NewLine;
            });

            // Dispatcher.Invoke is synchronous, so codes_bsn is filled in before it is returned
            // here.
            return codes_bsn;
        }

        public static string time_sim_file(project current_)
        {
            int subdaily_step = 0;
            // step is the number of subdaily steps per day: 24 divided by the timestep for Hours,
            // or 1440 divided by it for Minutes. For example, 15 minutes gives 96 and 1 hour gives
            // 24. It stays 0 when subdaily is off, when the timestep is 0 (which also avoids
            // dividing by zero), or when the units are anything else.
            if (current_.scenario[current_.current_scenario].run_options.enable_subdaily && current_.scenario[current_.current_scenario].run_options.subdaily_timestep != 0)
            {
                if (current_.scenario[current_.current_scenario].run_options.time_units == "Hours")
                {
                    subdaily_step = Convert.ToInt32(24 / current_.scenario[current_.current_scenario].run_options.subdaily_timestep);
                }
                else if (current_.scenario[current_.current_scenario].run_options.time_units == "Minutes")
                {
                    subdaily_step = Convert.ToInt32(1440 / current_.scenario[current_.current_scenario].run_options.subdaily_timestep);
                }
            }

            // Start and end are written as day of year plus year. For example, the first of March
            // in a leap year is day 61, since January and February hold 31 and 29 days.
            return $"time.sim: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}" + Environment.NewLine +
                            $"day_start  yrc_start   day_end   yrc_end      step  " + Environment.NewLine +
                            $"{current_.scenario[current_.current_scenario].run_options.run_date_start.DayOfYear}      " +
                            $"{current_.scenario[current_.current_scenario].run_options.run_date_start.Year}         " +
                            $"{current_.scenario[current_.current_scenario].run_options.run_date_end.DayOfYear}      " +
                            $"{current_.scenario[current_.current_scenario].run_options.run_date_end.Year}         " +
                            $"{subdaily_step}  " + Environment.NewLine;
        }
    }
}
