/*
 * Gathers static helpers for calibration resume state, modal message dialogs, file and folder
 * pickers, project loading and reset, parameter import from a calibration file, update
 * housekeeping and HRU land-use lookups. Most helpers run their work through the WPF dispatcher
 * and read or replace state held on the application's MainWindow, so they can be called from
 * worker threads. The resume helpers share one lock and all stamp the scenario's auto_cal_config
 * with a settings hash, which ComputeCalibrationSettingsHash recomputes so a later run can tell
 * whether the saved progress still matches the current settings. getAvailableLandUses depends on
 * initHruDataLookup filling MainWindow.hruDataLookup first, and resetProjectVariables ends by
 * starting the delayed update check and update cleanup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Data.Sqlite;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.UI.Xaml.Charts;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;
using System.Security.Cryptography;
using System.Text;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Builds a SHA-256 fingerprint of the calibration settings of one scenario, so that stored
        /// resume progress can be compared against the settings now in effect. It returns an empty
        /// string when the project has no scenarios, the key is blank or unknown, or the scenario
        /// has no auto_cal_config. Otherwise the result is 64 uppercase hex characters, because
        /// BitConverter.ToString writes each byte as two uppercase hex digits joined by dashes,
        /// which are then removed.
        /// </summary>
        public static string ComputeCalibrationSettingsHash(dataStructures.project prjObj, string scenarioKey)
        {
            if (prjObj?.scenario == null || string.IsNullOrWhiteSpace(scenarioKey))
                return string.Empty;

            if (!prjObj.scenario.TryGetValue(scenarioKey, out var scenario))
                return string.Empty;

            // The null-conditional reads also cover a key that maps to a null scenario, which then
            // ends in the empty-string return below.
            var calibration = scenario?.auto_cal_config;
            var runOptions = scenario?.run_options;

            if (calibration == null)
                return string.Empty;

            // Select settings that should invalidate a resume when changed.
            string signature =
                $"{calibration.algorithm}|" +
                $"{calibration.objective_function}|" +
                $"{calibration.number_of_processes}|" +
                $"{calibration.calsi_options?.iterations}|{calibration.calsi_options?.batchSize}|" +
                $"{calibration.dds_options?.iterations}|{calibration.dds_options?.initialSolutionProbability}|" +
                $"{calibration.dream_options?.max_repetitions}|{calibration.dream_options?.nCr}|" +
                $"{runOptions?.run_date_start}|{runOptions?.run_date_end}|{runOptions?.run_warmup}";

            // Add parameter definitions (names/ranges) to the signature.
            if (scenario?.current_parameters != null)
            {
                // Parameters are appended in list order, so reordering the same parameters yields
                // a different hash, as does any change to a name, bound or change type.
                foreach (var p in scenario.current_parameters)
                {
                    if (p == null)
                    {
                        // A marker keeps a null entry from vanishing silently; without it, a list
                        // with a null entry and the same list without it would hash alike.
                        signature += "|<nullParam>";
                        continue;
                    }
                    signature += $"|{p.name}:{p.minimum}:{p.maximum}:{p.change_type}";
                }
            }
            else
            {
                // Distinguishes a missing parameter list from an empty one: an empty list appends
                // nothing, a null list appends this marker.
                signature += "|<noParams>";
            }

            using (var sha256 = SHA256.Create())
            {
                // UTF-8 bytes of the whole signature are hashed, so the result depends only on the
                // text built above.
                var bytes = Encoding.UTF8.GetBytes(signature);
                var hash = sha256.ComputeHash(bytes);
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }

        /// <summary>
        /// Saves calibration resume information to the project.
        /// Call this periodically during calibration to allow resuming later.
        /// </summary>
        public static void SaveCalibrationResumeInfo(dataStructures.project prjObj, string scenarioKey, int currentIteration, int totalIterations, int completedSamples = -1)
        {
            // Use lock to prevent concurrent writes from multiple calibration threads
            lock (_calibrationResumeLock)
            {
                // Every guard below returns without touching the project, so a call for an unknown
                // scenario or one without calibration settings is a no-op.
                if (prjObj?.scenario == null || string.IsNullOrWhiteSpace(scenarioKey))
                    return;

                if (!prjObj.scenario.TryGetValue(scenarioKey, out var scenario))
                    return;

                var config = scenario?.auto_cal_config;
                if (config == null)
                    return;

                config.has_resumable_run = true;
                // Records which algorithm and which settings hash the progress belongs to, so a
                // resume can be refused if either has changed since.
                config.resume_algorithm = config.algorithm;
                config.resume_settings_hash = ComputeCalibrationSettingsHash(prjObj, scenarioKey);
                config.resume_current_iteration = currentIteration;
                config.resume_total_iterations = totalIterations;
                // The default of -1 means the caller has no sample count to report, and the
                // previously stored value is kept.
                if (completedSamples >= 0)
                    config.resume_completed_samples = completedSamples;

                // Save per-process progress by reading from MainWindow
                try
                {
                    // Application.Current is null outside a running WPF application, and then the
                    // per-process snapshot is skipped.
                    var dispatcher = System.Windows.Application.Current?.Dispatcher;
                    if (dispatcher != null)
                    {
                        // Invoke blocks this worker until the UI thread has copied the list, and
                        // it runs while the resume lock is still held.
                        dispatcher.Invoke(() =>
                        {
                            var mainWindow = System.Windows.Application.Current.MainWindow as MainWindow;
                            if (mainWindow?.calibration_master_progress != null)
                            {
                                // A fresh collection is filled element by element, so later
                                // changes to MainWindow.calibration_master_progress do not alter
                                // the saved snapshot.
                                config.resume_process_progress = new ObservableCollection<int>();
                                for (int i = 0; i < mainWindow.calibration_master_progress.Count; i++)
                                {
                                    config.resume_process_progress.Add(mainWindow.calibration_master_progress[i]);
                                }
                            }
                        });
                    }
                }
                catch
                {
                    // If UI not available, process progress won't be saved - that's OK
                }

                // Hands the updated project to update_project while still inside the lock, so
                // concurrent savers cannot interleave their field updates.
                update_project(prjObj);
            }
        }

        /// <summary>
        /// Saves DREAM chain progress to the project.
        /// Call this as each chain progresses in DREAM calibration.
        /// </summary>
        public static void SaveDreamChainProgress(dataStructures.project prjObj, string scenarioKey, int chainNumber, int repetition, int totalRepetitions)
        {
            // Use lock to prevent concurrent writes from multiple DREAM chain threads
            lock (_calibrationResumeLock)
            {
                // Same guard sequence as SaveCalibrationResumeInfo; an unknown scenario or missing
                // config leaves the project untouched.
                if (prjObj?.scenario == null || string.IsNullOrWhiteSpace(scenarioKey))
                    return;

                if (!prjObj.scenario.TryGetValue(scenarioKey, out var scenario))
                    return;

                var config = scenario?.auto_cal_config;
                if (config == null)
                    return;

                config.has_resumable_run = true;
                config.resume_algorithm = config.algorithm;
                config.resume_settings_hash = ComputeCalibrationSettingsHash(prjObj, scenarioKey);
                // For DREAM the repetition count stands in for the iteration total used by the
                // other algorithms.
                config.resume_total_iterations = totalRepetitions;

                // Ensure chain progress list is large enough
                if (config.resume_chain_progress == null)
                    config.resume_chain_progress = new ObservableCollection<int>();

                // Pads with zeros up to chainNumber. Example: an empty list and chainNumber 3
                // gives [0,0,0,0] before slot 3 is set. A negative chainNumber skips padding and
                // makes the indexer below throw.
                while (config.resume_chain_progress.Count <= chainNumber)
                    config.resume_chain_progress.Add(0);

                // Each chain owns one slot, so reports from different chains overwrite only their
                // own entry.
                config.resume_chain_progress[chainNumber] = repetition;

                // Update current iteration as minimum across all chains (conservative estimate)
                config.resume_current_iteration = config.resume_chain_progress.Count > 0
                    ? config.resume_chain_progress.Min()
                    : 0;

                // Saved while the lock is held, like the other resume writers.
                update_project(prjObj);
            }
        }

        /// <summary>
        /// Clears calibration resume information from the project.
        /// Call this when calibration completes successfully or resume state is invalidated.
        /// </summary>
        public static void ClearCalibrationResumeInfo(dataStructures.project prjObj, string scenarioKey)
        {
            // Use lock to prevent concurrent writes
            lock (_calibrationResumeLock)
            {
                if (prjObj?.scenario == null || string.IsNullOrWhiteSpace(scenarioKey))
                    return;

                if (!prjObj.scenario.TryGetValue(scenarioKey, out var scenario))
                    return;

                var config = scenario?.auto_cal_config;
                if (config == null)
                    return;

                // Resets every resume field written by the two save methods, so a later check sees
                // no resumable run and no stale hash or progress.
                config.has_resumable_run = false;
                config.resume_algorithm = "";
                config.resume_settings_hash = "";
                config.resume_current_iteration = 0;
                config.resume_total_iterations = 0;
                config.resume_completed_samples = 0;
                // The progress lists are replaced with new empty collections rather than cleared
                // in place.
                config.resume_process_progress = new ObservableCollection<int>();
                config.resume_chain_progress = new ObservableCollection<int>();

                // The cleared state is passed to update_project under the lock.
                update_project(prjObj);
            }
        }

        /// <summary>
        /// Shows a modal infoDialog on the UI thread and returns which button was pressed as "yes",
        /// "no", "ok" or "cancel", or "none" when no button flag is set. Dispatcher.Invoke is
        /// synchronous, so foundButton is final before the return. Width and height of -1 ask for a
        /// size estimated from the message; a caller may fix one and let the other be estimated.
        /// </summary>
        public static string showInfoDialog(string message, string title = "Information", string icon = "information", string buttons = "ok", int width = -1, int height = -1)
        {
            string foundButton = "none";
            System.Windows.Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    views.controls.infoDialog infoDialog = new views.controls.infoDialog();

                    ObservableCollection<string> buttonsList = new ObservableCollection<string>();

                    // Matching ignores case; any value other than "yesno" or "okcancel" produces a
                    // single OK button.
                    switch (buttons.ToLower())
                    {
                        case "yesno":
                            buttonsList.Add("yes");
                            buttonsList.Add("no");
                            break;
                        case "okcancel":
                            buttonsList.Add("ok");
                            buttonsList.Add("cancel");
                            break;
                        default:
                            buttonsList.Add("ok");
                            break;
                    }

                    infoDialog.showMessage(title, title, message, buttonsList, icon, false);

                    // Calculate optimal width based on message content
                    if (width == -1 || height == -1)
                    {
                        // Estimate required width based on message length and line count
                        int messageLength = message.Length;
                        // Counts lines by splitting on the platform newline and on a bare "\n". A
                        // message with no line breaks gives 1, and an empty message gives 1 as
                        // well, since Split returns one empty element.
                        int lineCount = message.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None).Length;

                        int calculatedWidth;

                        // For multi-line messages, adjust width and height
                        int calculatedHeight;
                        // Longest line in characters drives the width; an empty message has length
                        // 0 and so falls into the narrowest band.
                        int maxLineLength = message.Split(new[] { Environment.NewLine, "\n" }, StringSplitOptions.None)
                            .Select(line => line.Length)
                            .DefaultIfEmpty(0)
                            .Max();

                        if (maxLineLength < 40)
                        {
                            calculatedWidth = 420; // Narrow messages get minimum width
                        }
                        else if (maxLineLength < 60)
                        {
                            calculatedWidth = 500;
                        }
                        else if (maxLineLength < 80)
                        {
                            calculatedWidth = 600;
                        }
                        else
                        {
                            // Grows 4 pixels per character beyond 40 and caps at 700. Example: a
                            // longest line of 100 gives 420 + 60*4 = 660; 110 or more reaches the
                            // 700 cap.
                            calculatedWidth = Math.Min(700, 420 + (maxLineLength - 40) * 4);
                        }

                        // Calculate height based on number of lines
                        if (lineCount <= 2 && messageLength < 80)
                        {
                            calculatedHeight = 180; // Single line, short message
                        }
                        else if (lineCount <= 3 && messageLength < 150)
                        {
                            calculatedHeight = 200; // Few lines, medium message
                        }
                        else if (lineCount <= 5 && messageLength < 250)
                        {
                            calculatedHeight = 230; // More lines, longer message
                        }
                        else if (lineCount <= 7)
                        {
                            calculatedHeight = 280;
                        }
                        else
                        {
                            // Example: 8 lines give 180 + 160 = 340; 9 or more lines hit the 350
                            // cap.
                            calculatedHeight = Math.Min(350, 180 + lineCount * 20);
                        }

                        // Only the dimensions left at -1 are replaced, so a caller passing width
                        // 120 and height -1 gets width 120 with the estimated height.
                        width = width == -1 ? calculatedWidth : width;
                        height = height == -1 ? calculatedHeight : height;
                    }

                    infoDialog.Height = height;
                    infoDialog.Width = width;
                    // ShowDialog blocks until the dialog closes, after which the button flags
                    // below are read.
                    infoDialog.ShowDialog();
                    infoDialog.paint();

                    // Flags are checked in a fixed order and the first one set wins.
                    if (infoDialog.Yes == true)
                    {
                        foundButton = "yes";
                    }
                    else if (infoDialog.No == true)
                    {
                        foundButton = "no";
                    }
                    else if (infoDialog.Ok == true)
                    {
                        foundButton = "ok";
                    }
                    else if (infoDialog.Cancel == true)
                    {
                        foundButton = "cancel";
                    }
                }));
            return foundButton;
        }

        /// <summary>
        /// Event handler that keeps the top buffer row and the maximise/restore button image in
        /// step with the main window state. In the Normal state the buffer collapses to 0 pixels
        /// and the maximise image is shown; in any other state, maximised or minimised, the buffer
        /// is 8 pixels and the restore image is shown.
        /// </summary>
        public static void topBufferAdjustHeight(object sender, EventArgs e)
        {
            int bufferSize = 8;
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
            if (Application.Current.MainWindow.WindowState == WindowState.Normal)
            {
                bufferSize = 0;
                var restoreButtonBrush = new ImageBrush();
                // Pack URIs load the button images from resources compiled into the application.
                restoreButtonBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/maxmiseNormal.png"));
                mainWindow.uiNavigationArea.max_restore.Background = restoreButtonBrush;
            }
            else
            {
                var minMaxButtonBrush = new ImageBrush();
                minMaxButtonBrush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/restoreNormal.png"));
                mainWindow.uiNavigationArea.max_restore.Background = minMaxButtonBrush;
            }
            // Applies the chosen height in pixels to the buffer row of the main window grid.
            mainWindow.mainWindowBuffer.Height = new GridLength(bufferSize, GridUnitType.Pixel);
        }

        /// <summary>
        /// Maps the change code of a calibration file line to the change type name used by
        /// parameter definitions. Matching is case-sensitive, and any unknown code falls back to
        /// "Percent".
        /// </summary>
        public static string getParameterChangeMethod(string changeCode)
        {
            switch (changeCode)
            {
                case "pctchg": return "Percent";
                case "absval": return "Replace";
                case "abschg": return "Relative";
                default: return "Percent";
            }
        }
        /// <summary>
        /// Replaces the current scenario's parameter list with the parameters read from a
        /// user-chosen calibration file, on the UI thread. Each line is matched by name against
        /// fresh default definitions, given its value, change type, a search range set by that
        /// change type, and its attached object numbers. The scenario list is assigned only at the
        /// end, so every early return leaves the existing parameters unchanged.
        /// </summary>
        public static void loadParsFromCalFile()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    // Confirmation is asked only when the scenario already has parameters;
                    // answering "no" returns from the dispatched action, so nothing is loaded.
                    if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters.Count > 0)
                    {
                        if (toolboxFunctions.showInfoDialog("Loading parameters from file will REMOVE all currently defined parameters in the scenario. This includes any currently CALIBRATED parameters. Please save as needed. Do you want to proceed loading?", "Information", "warning", "yesno", 200) == "no")
                            return;
                    }

                    // An empty path means the user cancelled the picker.
                    string parameterFile = toolboxFunctions.pickFile("Parameter File|calibration.cal|All Files|*.*", "Select Parameter Definition File", "Load Parameter File");
                    if (string.IsNullOrEmpty(parameterFile))
                        return;

                    //failsafe to ensure cal file not cal_parms.df was selected
                    if (Path.GetFileName(parameterFile) == "cal_parms.cal")
                    {
                        // The dialog here is given width 120 and an estimated height.
                        showInfoDialog("This is not the parameter file you are looking for. Please select a valid calibration parameter file. it is usually named 'calibration.cal'", "Invalid Parameter File", "information", "ok", 120, -1);
                        return;
                    }

                    // A fresh set of default definitions is built for each load, so values and
                    // objects set by an earlier load do not carry over.
                    ObservableCollection<dataStructures.parameter> parameterDefinitions = instanceDefaults.all_parameters("all", mainWindow.isGWFlow);
                    // The first three lines of the file are treated as header and skipped. A
                    // remaining line that splits into fewer than eleven fields is skipped, because
                    // index 10 is read as the object count and objects start at index 11.
                    string[] parameters = read_from(parameterFile).Skip(3).ToArray();
                    ObservableCollection<dataStructures.parameter> parameterCollection = new ObservableCollection<dataStructures.parameter>();


                    foreach (string parameter in parameters)
                    {
                        // Field layout used below: 0 is the parameter name, 1 the change code, 2
                        // the value, 3 the condition count, 10 the object count and 11 onward the
                        // object numbers.
                        string[] lineParts = splitStringBySpace(parameter);
                        if (lineParts.Length < 11)
                            continue;
                        //part 1 is adjustment kind; part 2 is par_value; part 3 is conind (must be zero)
                        if (int.Parse(lineParts[3]) > 0)
                        {
                            // A single line with conditions aborts the whole load, including
                            // parameters already read from earlier lines.
                            toolboxFunctions.showInfoDialog("Conditional parameters are not supported in this version.", "Unsupported Cal file", "information", "ok");
                            return;
                        }
                        //find parameter definition for each parameter in the file
                        dataStructures.parameter paramDef;
                        paramDef = parameterDefinitions.FirstOrDefault(p => p.name == lineParts[0]);

                        // An unmatched name shows an error and skips only that line; the remaining
                        // lines are still loaded.
                        if (paramDef == null)
                        {
                            //failsafe, some custom parameters may not be in the definitions
                            showInfoDialog("Parameter " + lineParts[0] + " present in calibration.cal was not found in parameter definitions (cal_parms.cal). Please ensure the parameter definitions are up to date.", "Parameter Not Found", "error", "ok", 120, -1);
                            continue;
                        }
                        paramDef.value = double.Parse(lineParts[2]);
                        // Must precede the switch, since the search range is chosen from the
                        // change type set here.
                        paramDef.change_type = getParameterChangeMethod(lineParts[1]);

                        switch (paramDef.change_type)
                        {
                            case "Percent":
                                // Percent changes get a fixed search range of -20 to 20.
                                paramDef.minimum = -20;
                                paramDef.maximum = 20;
                                break;
                            case "Relative":
                                // Rounds a twentieth of the allowed span to its nearest power of
                                // ten and takes five times it. Example: absolute bounds 0 and 1000
                                // give 1000/20 = 50, log10 1.699 rounds to 2, so the range is -500
                                // to 500. Equal bounds give Log10(0) = -Infinity, Pow yields 0,
                                // and both limits become zero.
                                double temp = 5 * Math.Pow(10, Math.Round(Math.Log10(Math.Abs(paramDef.absolute_maximum - paramDef.absolute_minimum) / 20)));
                                paramDef.minimum = -temp;
                                paramDef.maximum = temp;
                                break;
                            case "Replace":
                                // Replace uses the value directly, so the full allowed span of the
                                // parameter is searched.
                                paramDef.minimum = paramDef.absolute_minimum;
                                paramDef.maximum = paramDef.absolute_maximum;
                                break;
                            default:
                                paramDef.minimum = paramDef.absolute_minimum;
                                paramDef.maximum = paramDef.absolute_maximum;
                                break;
                        }


                        //now for the attached objects if any. Since part 10 is a count. if > 0, then there are objects.
                        if (int.Parse(lineParts[10]) > 0)
                        {
                            //read the attached objects here starting from index 11
                            try
                            {
                                // The count at index 10 only decides whether objects are read; the
                                // loop itself takes every token from index 11 to the end of the
                                // line.
                                for (int i = 11; i < lineParts.Length; i++)
                                {
                                    string assignment = lineParts[i];

                                    // Check if this is the last element
                                    if (i + 1 >= lineParts.Length)
                                    {
                                        // Last element - just process it normally
                                        if (assignment.Contains('-'))
                                        {
                                            string[] parts = assignment.Split('-');
                                            dataStructures.assignment assignmentObj = new dataStructures.assignment
                                            {
                                                is_range = true,
                                                from = int.Parse(parts[0]),
                                                to = int.Parse(parts[1])
                                            };
                                            paramDef.attached_objects.Add(assignmentObj);
                                        }
                                        else
                                        {
                                            dataStructures.assignment assignmentObj = new dataStructures.assignment
                                            {
                                                is_range = false,
                                                number = int.Parse(assignment)
                                            };
                                            paramDef.attached_objects.Add(assignmentObj);
                                        }
                                    }
                                    else
                                    {
                                        // Not last - check if next element is a negative range
                                        string nextElement = lineParts[i + 1];

                                        // A token starting with '-' after a number marks the end
                                        // of a range. Example: tokens "1 3 -7 12" give object 1,
                                        // range 3 to 7, then object 12.
                                        if (nextElement.StartsWith("-"))
                                        {
                                            // This is a range: combine current + next
                                            dataStructures.assignment assignmentObj = new dataStructures.assignment
                                            {
                                                is_range = true,
                                                from = int.Parse(assignment),
                                                to = Math.Abs(int.Parse(nextElement))
                                            };
                                            paramDef.attached_objects.Add(assignmentObj);
                                            // The extra increment consumes the range end so it is
                                            // not read again as a separate object.
                                            i++; // Skip next element
                                        }
                                        else
                                        {
                                            // Single number
                                            dataStructures.assignment assignmentObj = new dataStructures.assignment
                                            {
                                                is_range = false,
                                                number = int.Parse(assignment)
                                            };
                                            paramDef.attached_objects.Add(assignmentObj);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A malformed object token aborts the whole load, not only this
                                // parameter.
                                toolboxFunctions.showInfoDialog("Error processing assigned objects for parameter " + lineParts[0] + " in calibration file. Please check the file format.", "Error Processing Objects", "error", "ok", 120, -1);
                                return;
                            }
                        }

                        parameterCollection.Add(paramDef);

                    }

                    // A deep clone is stored, so the scenario does not share parameter objects
                    // with the default definitions built above.
                    mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters = toolboxFunctions.DeepClone(parameterCollection);
                }));
        }

        /// <summary>
        /// Opens a folder picker and returns the chosen folder path, or an empty string when the
        /// dialog is cancelled.
        /// </summary>
        public static string pickFolder(string window_heading, string action_button = "OK")
        {
            string selectedPath = "";
            var dlg = new OpenFolderDialog();
            dlg.Title = window_heading;
            if (dlg.ShowDialog() == true)
            {
                selectedPath = dlg.FolderName;
            }
            return selectedPath;
        }
        /// <summary>
        /// Deserializes a YAML project file into a project object and sets base_path to the folder
        /// containing the file, so later relative paths resolve against it. Any exception, whether
        /// reading or parsing, shows the message and stack trace in a dialog and returns null
        /// rather than an empty project.
        /// </summary>
        public static dataStructures.project readProject(string projectFilePath)
        {
            dataStructures.project project = new dataStructures.project();
            try
            {
                using (var reader = new StreamReader(projectFilePath))
                {
                    // A default DeserializerBuilder applies no naming convention, so YAML keys
                    // must match the project's property names as written.
                    var deserializer = new YamlDotNet.Serialization.DeserializerBuilder()
                        .Build();

                    project = (dataStructures.project)deserializer.Deserialize(reader, typeof(dataStructures.project));
                    project.base_path = Path.GetDirectoryName(projectFilePath);
                }
            }
            catch (Exception ex)
            {
                toolboxFunctions.showInfoDialog("Error reading project file: " + ex.Message + "\n\nStack trace:\n" + ex.StackTrace, "Debug Error", "error");
                project = null;
            }

            return project;
        }


        /// <summary>
        /// Opens a single-file picker with the given filter and title, returning the full chosen
        /// path or an empty string when cancelled.
        /// </summary>
        public static string pickFile(string filter_extension, string window_heading, string action_button)
        {
            string selectedPath = "";

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = filter_extension;
            dlg.Title = window_heading;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing does not change it.
            dlg.RestoreDirectory = true;
            dlg.DefaultExt = ".csv";
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                // Use the selected filename
                selectedPath = dlg.FileName;
            }
            return selectedPath;
        }

        /// <summary>
        /// Returns true only when the server version is strictly newer. System.Version compares
        /// component by component as numbers, so "1.2.10" beats "1.2.9", and a missing component
        /// counts lower than zero, so "1.2.0" beats "1.2". Strings that are not valid versions make
        /// the constructor throw.
        /// </summary>
        public static bool IsVersionMoreRecent(string serverV, string currentV)
        {
            Version serverVersion = new Version(serverV);
            Version currentVersion = new Version(currentV);
            return serverVersion.CompareTo(currentVersion) > 0;
        }

        /// <summary>
        /// Fire-and-forget update check: as async void, the caller returns at once and any
        /// exception escapes to the synchronization context. After a 4 second delay on a pool
        /// thread it ensures the assets\other folder exists, ignoring failures, then runs the About
        /// view's update check on the UI thread.
        /// </summary>
        public async static void checkForUpdatesSilent()
        {
            await Task.Run(async () =>
            {
                await Task.Delay(4000);
                //check if config directory exists and create if it doesnt exist
                try
                {
                    string workingDirectory = settings.AppBaseDirectory + "\\\\" + "assets" + "\\\\" + "other";
                    Directory.CreateDirectory(workingDirectory);
                }
                catch (Exception ex)
                {
                }

                System.Windows.Application.Current.Dispatcher.Invoke(
                    (Action)(() =>
                    {
                        MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                        if (mainWindow == null) return;
                        // The silent flag is raised only around this call and lowered right after
                        // it returns.
                        mainWindow.uiAbout.isSilentUpdate = true;
                        mainWindow.uiAbout.checkForUpdates(new object(), new RoutedEventArgs());
                        mainWindow.uiAbout.isSilentUpdate = false;
                    }));
            });
        }
        /// <summary>
        /// Returns the main window to a no-project state on the UI thread by replacing the current
        /// project and every lookup, collection, process and cancellation token with new empty
        /// instances. Executables and thread counts are reloaded and the observation, sensitivity
        /// and calibration pages re-initialised only after the clearing, so they start from empty
        /// state. It ends by starting the silent update check and the post-update alert, both of
        /// which return immediately and do their work later.
        /// </summary>
        public static void resetProjectVariables()
        {
            //manually run the resets and then reload the default values for the UI storages
            System.Windows.Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    mainWindow.current_project = new dataStructures.project();
                    mainWindow.is_in_qswat_structure = false;
                    mainWindow.is_sensitivity_run = false;
                    mainWindow.is_calibration_auto = false;
                    mainWindow.is_calibration_manual = false;
                    mainWindow.is_swat_running = false;
                    mainWindow.swatRunProcess = new Process();
                    mainWindow.swatDefault = new Process();
                    mainWindow.numberOfAvailableCores = 1;
                    mainWindow.number_of_sens_samples = 0;
                    mainWindow.par_set_id = 0;
                    mainWindow.selected_obs_index = 0;
                    mainWindow.progressDemarcation = 0.0001;
                    mainWindow.plot_tsData = new Dictionary<string, ObservableCollection<dataStructures.sim_obs_occurence>>();
                    mainWindow.selected_parameters = new ObservableCollection<dataStructures.parameter>();
                    mainWindow.selected_observations = new ObservableCollection<dataStructures.observation>();
                    mainWindow.availableExes = new ObservableCollection<dataStructures.available_exe>();
                    mainWindow.currentScenarios = new ObservableCollection<dataStructures.scenario_properties>();
                    // New token sources are created so a fresh run does not start with a token
                    // cancelled during a previous project.
                    mainWindow.cancel_sensitivity_token = new CancellationTokenSource();
                    mainWindow.cancelAutomaticCalibrationToken = new CancellationTokenSource();
                    mainWindow.sensitivity_master_progress = new ObservableCollection<int>();
                    mainWindow.calibration_master_progress = new ObservableCollection<int>();
                    mainWindow.sensivity_eta_array = new ObservableCollection<TimeSpan>();
                    mainWindow.sensitivity_start_time = new DateTime();
                    mainWindow.sensitivity_scatter_plot_points = new ObservableCollection<dataStructures.sensitivity_plot_point>();
                    mainWindow.calibrationDottyData = new Dictionary<string, ObservableCollection<dataStructures.sensitivity_plot_point>>();
                    mainWindow.timeseriesData = new Dictionary<string, dataStructures.evaluation_time_series>();
                    mainWindow.autocalibrationImprovementSeries = new Dictionary<int, ObservableCollection<dataStructures.autocalibrationIterReportPoint>>();
                    mainWindow.autocalibrationImprovementLines = new Dictionary<int, LineSeries>();
                    mainWindow.rivs1_4326_shapefile = string.Empty;
                    mainWindow.lsus2_4326_shapefile = string.Empty;
                    mainWindow.subs1_4326_shapefile = string.Empty;
                    mainWindow.lakes_4326_shapefile = string.Empty;
                    mainWindow.hrus2_4326_shapefile = string.Empty;
                    mainWindow.channel_outlets_shapefile = string.Empty;
                    mainWindow.channel_outlets_json = string.Empty;
                    mainWindow.uiParameters.LandscapeUnitShapefileList = new ObservableCollection<dataStructures.ShapeSelectionModel>();
                    mainWindow.uiParameters.AquiferShapefileList = new ObservableCollection<dataStructures.ShapeSelectionModel>();
                    mainWindow.uiParameters.RiverShapefileList = new ObservableCollection<dataStructures.ShapeSelectionModel>();
                    mainWindow.uiObservations.extractable = new Dictionary<string, dataStructures.extraction_selector>();
                    mainWindow.uiObservations.last_extraction_friendly_name_var = null;
                    mainWindow.uiObservations.Obs_Models = new ObservableCollection<dataStructures.obs_river_model>();
                    mainWindow.uiObservations.chartViewMode = "graph";
                    mainWindow.uiObservations.map_river_observations = new ObservableCollection<dataStructures.observation>();
                    mainWindow.uiObservations.map_lsu_observations = new ObservableCollection<dataStructures.observation>();
                    mainWindow.uiObservations.Item_shapefile_list = new ObservableCollection<dataStructures.ShapeSelectionModel>();
                    mainWindow.countIndexing = new Dictionary<string, int>();
                    mainWindow.wbIndexing = new Dictionary<string, int>();
                    mainWindow.aquIndexing = new Dictionary<string, int>();
                    mainWindow.nbIndexing = new Dictionary<string, int>();
                    mainWindow.pwIndexing = new Dictionary<string, int>();
                    mainWindow.lsIndexing = new Dictionary<string, int>();
                    mainWindow.chaSdIndexing = new Dictionary<string, int>();
                    mainWindow.hruDataLookup = new Dictionary<int, dataStructures.hru>();
                    mainWindow.bgCatLandUseLookup = new Dictionary<string, dataStructures.landuseLookups>();
                    mainWindow.opsActionLookup = new Dictionary<string, dataStructures.operationsActionLookup>();
                    mainWindow.friendlyName = new Dictionary<string, string>();
                    mainWindow.decisionTablesLookUp = new Dictionary<string, dataStructures.decisionTable>();
                    mainWindow.landuseDataLookup = new Dictionary<string, dataStructures.landuseLum>();
                    mainWindow.managementEntries = new Dictionary<string, dataStructures.managementEntry>();
                    mainWindow.operationsTree = new Dictionary<string, Dictionary<string, ObservableCollection<string>>>();
                    mainWindow.conditionsTree = new Dictionary<string, Dictionary<string, ObservableCollection<string>>>();
                    mainWindow.actionsTree = new Dictionary<string, Dictionary<string, Dictionary<string, ObservableCollection<string>>>>();
                    mainWindow.reservoirs = new Dictionary<string, dataStructures.reservoir>();
                    mainWindow.plantCommunities = new Dictionary<string, dataStructures.plantCommunity>();

                    // Loaded after the reset so the empty collection assigned above is replaced
                    // with the current list.
                    mainWindow.availableExes = loadAvailableExecutables();
                    mainWindow.numberOfAvailableCores = loadAvailableThreads();
                    initSettings.initObservationsPage();
                    initSettings.initSensitivityPage();
                    initSettings.initCalibrationPage();
                    checkForUpdatesSilent();
                    messageSuccessfulAlert();
                }));
        }
        /// <summary>
        /// Swaps every decision table held by a management entry for the instance of the same name
        /// in decisionTablesLookUp, so entries and the lookup share one object per table. A name
        /// missing from the lookup makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public static void reAdoptDecisionTables()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    foreach (string key in mainWindow.managementEntries.Keys)
                    {
                        for (int i = 0; i < mainWindow.managementEntries[key].decisionTables.Count; i++)
                        {
                            dataStructures.decisionTable dt = mainWindow.managementEntries[key].decisionTables[i];
                            // Assigning through the index replaces list elements without changing
                            // the dictionary's keys, so enumerating Keys is not disturbed.
                            mainWindow.managementEntries[key].decisionTables[i] = mainWindow.decisionTablesLookUp[dt.name];
                            // Counts are refreshed after each replacement, so they reflect the
                            // shared lookup instances.
                            mainWindow.managementEntries[key].updateCounts();
                        }
                    }
                }));
        }

        /// <summary>
        /// Fire-and-forget post-update cleanup: after 5 seconds it shows a success message if the
        /// "updated" marker file exists, then deletes the marker and any leftover updates.exe in
        /// assets\other and in the user's roaming AppData folder. All file work runs on the UI
        /// thread.
        /// </summary>
        public async static void messageSuccessfulAlert()
        {
            await Task.Run(async () =>
            {
                //delay before user is messaged and updates file deleted
                await Task.Delay(5000);

                System.Windows.Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    if (File.Exists(settings.AppBaseDirectory + "\\\\" + "assets" + "\\\\" + "other" + "\\\\" + "updated"))
                    {
                        // The modal dialog blocks until it is closed, so the marker is deleted
                        // only after the user has seen the message.
                        showInfoDialog("SWAT+ Toolbox was updated successfully!", "Update Successful!", "information", "ok");
                        File.Delete(settings.AppBaseDirectory + "\\\\" + "assets" + "\\\\" + "other" + "\\\\" + "updated");
                    }
                    if (File.Exists(settings.AppBaseDirectory + "\\\\" + "assets" + "\\\\" + "other" + "\\\\" + "updates.exe"))
                    {
                        File.Delete(settings.AppBaseDirectory + "\\\\" + "assets" + "\\\\" + "other" + "\\\\" + "updates.exe");
                    }

                    //delete temporary downloaded file if it exists
                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\" + "updates.exe"))
                    {
                        File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\" + "updates.exe");
                    }
                }));
            });
        }
        /// <summary>
        /// Fills MainWindow.hruDataLookup from the scenario's hru-data.hru and hru.con files,
        /// skipping two header lines in each and keying entries by the HRU number in the first
        /// column. Land use comes from column 5 of hru-data.hru and area from column 3 of hru.con.
        /// Entries are created on first sight and updated in place, so an HRU listed in only one
        /// file still gets an entry, and entries already in the lookup are never removed.
        /// </summary>
        public static void initHruDataLookup()
        {
            Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    //load the hru-lte data and save the list of available land uses 
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    // Both files are read relative to the project's base_path and the current
                    // scenario's scenario_txtinout folder.
                    string[] path1 = read_from(mainWindow.current_project.base_path + "/" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "/hru-data.hru");
                    string[] path2 = read_from(mainWindow.current_project.base_path + "/" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout + "/hru.con");
                    foreach (string hruData in path1.Skip(2))
                    {
                        string[] hruDataLine = splitStringBySpace(hruData);

                        if (!mainWindow.hruDataLookup.ContainsKey(int.Parse(hruDataLine[0])))
                        {
                            mainWindow.hruDataLookup[int.Parse(hruDataLine[0])] = new dataStructures.hru();
                        }
                        dataStructures.hru hru = mainWindow.hruDataLookup[int.Parse(hruDataLine[0])];
                        // Example: "agrl_lum" is stored as "agrl".
                        hru.landuse = hruDataLine[5].Replace("_lum", ""); // Remove the "_lum" suffix to get the actual land use name
                    }
                    foreach (string hru_con in path2.Skip(2))
                    {
                        string[] hruConLine = splitStringBySpace(hru_con);
                        if (!mainWindow.hruDataLookup.ContainsKey(int.Parse(hruConLine[0])))
                        {
                            mainWindow.hruDataLookup[int.Parse(hruConLine[0])] = new dataStructures.hru();
                        }
                        dataStructures.hru hru = mainWindow.hruDataLookup[int.Parse(hruConLine[0])];
                        // Parsed with the current culture, so the decimal separator follows the
                        // system settings.
                        hru.area = double.Parse(hruConLine[3]);
                    }
                }));
        }
        /// <summary>
        /// Returns each distinct land use in the order first met while walking hruDataLookup. The
        /// lookup is refreshed first, and because that call is itself synchronous on the
        /// dispatcher, it is filled before it is read here.
        /// </summary>
        public static ObservableCollection<string> getAvailableLandUses()
        {
            ObservableCollection<string> availableLandUses = new ObservableCollection<string>();
            initHruDataLookup();
            Application.Current.Dispatcher.Invoke(
                (Action)(() =>
                {
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

                    foreach (int hruId in mainWindow.hruDataLookup.Keys)
                    {
                        // Contains keeps the list free of duplicates; an HRU present only in
                        // hru.con contributes whatever default landuse value a new hru object
                        // holds.
                        if (!availableLandUses.Contains(mainWindow.hruDataLookup[hruId].landuse))
                        {
                            availableLandUses.Add(mainWindow.hruDataLookup[hruId].landuse);
                        }
                    }
                }));
            return availableLandUses;
        }
    }
}
