/*
 * Gathers static helpers used across the toolbox: exporting one simulated series to CSV, saving
 * the project object as YAML, packing and unpacking a project folder as a zip archive, building a
 * new project folder from a TxtInOut directory, and reading observation, flow-duration,
 * shapefile-attribute and landscape-unit data. Several helpers reach the main window through
 * Application.Current.Dispatcher, so they need a running WPF application whose main window is a
 * MainWindow. An observed series from get_observations_ts_data is turned into a curve by
 * CreateFlowDurationCurve, and get_fdc_score compares two such curves point by point. Errors and
 * path choices go through showInfoDialog, pickFolder and pick_save_path.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Builds an extraction_object from the UI's extractable-variable table and the chosen
        /// level, object number and timestep. It reads the series with extract_simulated on the UI
        /// thread, formats it as CSV and optionally writes it to a given or user-picked path. The
        /// dictionary is returned whether or not the file is written. It is null when
        /// extract_simulated returns null.
        /// </summary>
        public static Dictionary<DateTime, double> extract_time_series_and_save(string variable, string level, string obj_number, string extr_timestep, dataStructures.project proj_item,
            string? save_path_ = null, bool saveFile = true)
        {
            var extraction_object = new dataStructures.extraction_object();
            Dictionary<DateTime, double> extracted_ts = new();
            var mainWindow = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            // extractable is keyed by the friendly variable name, and its entry maps the level to
            // both a filename prefix and a column, so an unknown variable or level throws
            // KeyNotFoundException here or just below.
            extraction_object.variable = mainWindow.uiObservations.extractable[variable].variable;
            extraction_object.friendly_name = variable;
            extraction_object.level = level;
            extraction_object.filename_prefix = mainWindow.uiObservations.extractable[variable].levels[extraction_object.level];
            extraction_object.column = mainWindow.uiObservations.extractable[variable].column[extraction_object.level];
            // obj_number must be an integer string, or int.Parse throws FormatException before
            // anything is read.
            extraction_object.object_number = int.Parse(obj_number);
            // The output file name is the level's prefix, the suffix instanceDefaults.timesteps
            // holds for this timestep, and ".txt".
            extraction_object.full_filename = extraction_object.filename_prefix + instanceDefaults.timesteps[extr_timestep] + ".txt";
            extraction_object.timestep = extr_timestep;
            // Only sub-daily extraction needs a step count: the step length in minutes comes from
            // the current scenario's run options, and any time_units other than "Minutes" or
            // "Hours" leaves it at 0.
            if (extr_timestep == "Sub Daily")
            {
                var min_to_add = 0;
                if (proj_item.scenario[proj_item.current_scenario].run_options.time_units == "Minutes")
                {
                    min_to_add = proj_item.scenario[proj_item.current_scenario].run_options.subdaily_timestep;
                }
                else if (proj_item.scenario[proj_item.current_scenario].run_options.time_units == "Hours")
                {
                    min_to_add = proj_item.scenario[proj_item.current_scenario].run_options.subdaily_timestep * 60;
                }

                // The constructor takes days, hours, minutes and seconds, so with time_units
                // "Hours" and subdaily_timestep 2 the step is 120 minutes, a span of 2 hours
                // passed to GetNumberOfTimesteps.
                var mins_each_day = new TimeSpan(0, 0, min_to_add, 0);
                extraction_object.tsteps = GetNumberOfTimesteps(mins_each_day);
            }

            // Dispatcher.Invoke blocks until the lambda finishes, so extracted_ts holds the read
            // series when the method returns below.
            Application.Current.Dispatcher.Invoke(() =>
            {
                extracted_ts = extract_simulated(extraction_object, proj_item);

                // This return leaves only the lambda; no CSV is built or saved, and the method
                // then returns the null series.
                if (extracted_ts == null)
                {
                    return;
                }

                var csv_content = "Date,Value" + Environment.NewLine;
                foreach (var one_date in extracted_ts.Keys)
                {
                    // Dates are written day first as dd/MM/yyyy. Monthly rows are pinned to day
                    // 01, and Yearly and Average rows to 01/01. A timestep string outside these
                    // five cases adds no row, leaving only the header.
                    switch (extraction_object.timestep)
                    {
                        case "Sub Daily":
                            csv_content +=
                                $"{one_date.Day.ToString("D2")}/{one_date.Month.ToString("D2")}/{one_date.Year} {one_date.Hour.ToString("D2")}:{one_date.Minute.ToString("D2")},{extracted_ts[one_date]}{Environment.NewLine}";
                            break;
                        case "Daily":
                            csv_content +=
                                $"{one_date.Day.ToString("D2")}/{one_date.Month.ToString("D2")}/{one_date.Year},{extracted_ts[one_date]}{Environment.NewLine}";
                            break;
                        case "Monthly":
                            csv_content +=
                                $"01/{one_date.Month.ToString("D2")}/{one_date.Year},{extracted_ts[one_date]}{Environment.NewLine}";
                            break;
                        case "Yearly":
                            csv_content
                                +=
                                $"01/01/{one_date.Year},{extracted_ts[one_date]}{Environment.NewLine}";
                            break;
                        case "Average":
                            csv_content
                                +=
                                $"01/01/{one_date.Year},{extracted_ts[one_date]}{Environment.NewLine}";
                            break;
                    }
                }

                // With saveFile false the CSV is built but discarded, and the caller gets just the
                // series.
                if (saveFile)
                {
                    if (save_path_ == null)
                    {
                        var default_name = "";
                        // The suggested name joins level, object number, timestep and friendly
                        // name with underscores, turning spaces into dashes; for example level
                        // "Channel", object 3, "Daily" and "Flow Out" give
                        // "Channel_3_Daily_Flow-Out". Sub-daily names leave the timestep out.
                        if (extraction_object.timestep == "Sub Daily")
                        {
                            default_name =
                                $"{extraction_object.level.Replace(' ', '-')}_{extraction_object.object_number}_{extraction_object.friendly_name.Replace(' ', '-')}";
                        }
                        else
                        {
                            default_name =
                                $"{extraction_object.level.Replace(' ', '-')}_{extraction_object.object_number}_{extraction_object.timestep}_{extraction_object.friendly_name.Replace(' ', '-')}";
                        }

                        var file_path = pick_save_path("Comma Separated|*.csv", "Export Timeseries", "Export", default_name);
                        // A cancelled save dialog skips the write without any message, and the
                        // series is still returned.
                        if (string.IsNullOrEmpty(file_path))
                        {
                            return;
                        }

                        // A failed write is reported to the user in a dialog and not rethrown.
                        try
                        {
                            File.WriteAllText(file_path, csv_content);
                        }
                        catch (Exception)
                        {
                            showInfoDialog("File not saved", "Error", "error", "ok");
                        }
                    }
                    else
                    {
                        // A caller-supplied path is written without asking; its folder must
                        // already exist, or the error dialog appears.
                        try
                        {
                            File.WriteAllText(save_path_, csv_content);
                        }
                        catch (Exception)
                        {
                            showInfoDialog("File not saved", "Error", "error", "ok");
                        }
                    }
                }
            });
            return extracted_ts;
        }

        /// <summary>
        /// Serializes the whole project object as YAML with YamlDotNet and returns the same object.
        /// A null project is returned at once without writing.
        /// </summary>
        public static dataStructures.project save_project(dataStructures.project project_object, string save_path = "", bool setPath = false)
        {
            if (project_object == null)
            {
                return project_object;
            }

            // When save_path is given and setPath is true, base_path becomes the folder of
            // save_path; the file written below is always built from base_path and project_path,
            // not from save_path.
            if (save_path != "")
            {
                if (setPath)
                {
                    project_object.base_path = Path.GetDirectoryName(save_path);
                }
            }
            else if (save_path.EndsWith(".spt"))
            {
                project_object.base_path = Path.GetDirectoryName(save_path);
            }
            else
            {
                save_path = project_object.base_path;
            }

            try
            {
                // Lock to prevent concurrent writes to the same YAML file.
                lock (_projectSaveLock)
                {
                    // The target is base_path joined to project_path and resolved to a full path.
                    // Any error while opening or serializing is swallowed, so the caller gets the
                    // object back with no sign that saving failed.
                    using (StreamWriter writer = new StreamWriter(Path.GetFullPath(project_object.base_path + "/" + project_object.project_path)))
                    {
                        var serializer = new YamlDotNet.Serialization.Serializer();
                        serializer.Serialize(writer, project_object);
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }

            return project_object;
        }

        /// <summary>
        /// Returns the projected finish time and the remaining span. current_count is used as a
        /// percentage complete, so elapsed time is scaled by 100 / current_count. For example, 60%
        /// done after 60 s gives 100 s in all, finishing 100 s after start_time with 40 s
        /// remaining. eta_array must not
        /// be empty, because Average throws on an empty sequence.
        /// </summary>
        public static (DateTime, TimeSpan) get_eta(ObservableCollection<TimeSpan> eta_array, double current_count,
            int total_count, DateTime start_time)
        {
            //take avg of times
            var now_time = DateTime.Now;
            var avg = eta_array.Average(timeSpan => timeSpan.TotalSeconds);

            //figure how longs among of time remains
            var should_take_time_span = TimeSpan.FromSeconds(100 / current_count * (now_time - start_time).TotalSeconds);

            //get the estimate time where the process will be finished, counted from its start
            var should_finish_by = start_time.Add(should_take_time_span);
            // Negative once the current time is past the projected finish. current_count must be
            // above zero: at 0 the scaling factor is infinite and TimeSpan.FromSeconds throws.
            var run_time_est = should_finish_by - now_time;

            return (should_finish_by, run_time_est);
        }

        /// <summary>
        /// Maps the display name of a sensitivity method to the short code for that method.
        /// Matching is exact and case-sensitive, and any unlisted name falls back to "sobol", the
        /// same code Sobol gets.
        /// </summary>
        public static string get_sensitivity_analysis_method_code(string sensitivityMethod)
        {
            switch (sensitivityMethod)
            {
                case "Latin Hypercube-One Factor at a Time":
                    return "lhofat";
                case "Sobol":
                    return "sobol";
                case "Fourier Amplitude":
                    return "FAST";
                case "Random Balance Designs Fourier Amplitude":
                    return "RBD_FAST";
                case "Delta Moment-Independent Measure":
                    return "DMIM";
                default:
                    return "sobol";
            }
        }

        /// <summary>
        /// Extracts a zip archive into a folder that does not exist yet and returns that folder, or
        /// an empty string when the user gives none. Directories come from entries or from file
        /// paths as needed, and files are copied in 4 KB blocks.
        /// </summary>
        public static string Unzip(string zipPath, string outFolder)
        {

            // An existing destination is never extracted into. The user picks a parent folder, and
            // "<zip name>-spt" is created inside it, and is asked again while that folder exists.
            while (Directory.Exists(outFolder))
            {
                // A cancelled folder picker returns an empty string, which ends the loop because
                // Directory.Exists("") is false, and the check below then reports the error.
                outFolder = pickFolder("Select a new Destination Directory", "Select");
                if (!string.IsNullOrEmpty(outFolder))
                {
                    outFolder = System.IO.Path.Combine(outFolder, System.IO.Path.GetFileNameWithoutExtension(zipPath) + "-spt");
                }
            }


            if (string.IsNullOrEmpty(outFolder))
            {
                showInfoDialog("No destination folder selected", "Error Opening SPT Portable File", "error", "ok");
                return outFolder;
            }

            using FileStream fsInput = File.OpenRead(zipPath);
            using var zipStream = new ZipInputStream(fsInput);

            // The trailing separator stops a sibling folder with the same prefix from passing the
            // containment test; with root C:\x\a-spt\, an entry resolving to C:\x\a-spt2\f or,
            // through "..", to C:\x\b.txt is skipped.
            string rootPath = System.IO.Path.TrimEndingDirectorySeparator(System.IO.Path.GetFullPath(outFolder)) +
                              System.IO.Path.DirectorySeparatorChar;

            while (zipStream.GetNextEntry() is { } entry)
            {
                // entry.Name may hold relative segments, so the combined path is fully resolved
                // before it is compared with the root.
                string filePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(outFolder, entry.Name));

                // Only extract entries that resolve inside the destination folder
                if (!filePath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase) &&
                    !string.Equals(filePath, rootPath.TrimEnd(System.IO.Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Directory entries only create the folder; nothing is read from the stream for
                // them.
                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(filePath);
                    continue;
                }

                // Ensure directory exists
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath)!);

                using FileStream fsOutput = File.Create(filePath);
                byte[] buffer = new byte[4096];
                // Each read returns the current entry's bytes until it hits 0 at the entry's end.
                // The using declaration above closes the output file at the end of each loop pass,
                // before the next entry is opened.
                while ((zipStream.Read(buffer, 0, buffer.Length) is var readBytes and > 0))
                {
                    fsOutput.Write(buffer, 0, readBytes);
                }
            }

            return outFolder;
        }

        /// <summary>
        /// Writes every file under folderToZip, subfolders included, into a zip at outPath at
        /// compression level 7, keeping paths relative to folderToZip. Files with excludeExtension,
        /// any path containing ".tmp", and the output archive itself are left out.
        /// </summary>
        public static void CreateZip(string outPath, string folderToZip, string? excludeExtension = "txt")
        {
            using FileStream fsOut = File.Create(outPath);
            using var zipStream = new ZipOutputStream(fsOut);

            zipStream.SetLevel(7); // 0 = store only, 9 = max compression

            foreach (var file in Directory.GetFiles(folderToZip, "*.*", SearchOption.AllDirectories))
            {
                // An archive written inside the zipped folder is not added to itself.
                if (System.IO.Path.GetFullPath(file) == System.IO.Path.GetFullPath(outPath))
                {
                    continue;
                }

                // A null excludeExtension turns this filter off; the comparison ignores case, so
                // the default "txt" also drops ".TXT" files.
                if (excludeExtension != null &&
                    System.IO.Path.GetExtension(file).Equals("." + excludeExtension, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // The match is a substring of the full path, so a file inside a folder whose name
                // contains ".tmp" is skipped too, along with a name such as "a.tmp.bak".
                if (file.Contains(".tmp", StringComparison.OrdinalIgnoreCase))
                {
                    continue; // skip temp files
                }

                // The entry name is the path relative to folderToZip, and its timestamp and size
                // come from the source file so the archive records them.
                FileInfo fileInfo = new FileInfo(file);

                // preserve folder structure
                ZipEntry entry = new ZipEntry(System.IO.Path.GetRelativePath(folderToZip, file))
                {
                    DateTime = fileInfo.LastWriteTime,
                    Size = fileInfo.Length
                };

                // PutNextEntry must come before the bytes are written, since everything written
                // after it belongs to this entry until the next one starts.
                zipStream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];
                using FileStream fsIn = File.OpenRead(file);
                int sourceBytes;
                // The last pass writes zero bytes after the final read returns 0, which adds
                // nothing to the entry.
                do
                {
                    sourceBytes = fsIn.Read(buffer, 0, buffer.Length);
                    zipStream.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }

            zipStream.Finish(); // important
        }


        /// <summary>
        /// Restyles every Button among the logical children of the main window's tab strip. The one
        /// whose Tag text equals activeTag becomes a raised button on the primary hue, and all
        /// others become flat and transparent.
        /// </summary>
        public static void formatTabStrip(string activeTag)
        {
            var mainWindow = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            foreach (var tabChild in LogicalTreeHelper.GetChildren(mainWindow.uiNavigationArea.modernTabStrip))
                if (tabChild is Button tabStripButton)
                    if (tabStripButton.Tag != null && tabStripButton.Tag.ToString() == activeTag)
                    {
                        // The highlight colour string comes from the dark or the light setting,
                        // depending on whether the theme toggle is checked; a null IsChecked
                        // counts as unchecked.
                        tabStripButton.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(mainWindow.uiNavigationArea.uiToggleButton.IsChecked == true
                            ? settings.darkPrimaryHueLightBrush
                            : settings.lightPrimaryHueLightBrush));
                        tabStripButton.BorderThickness = new Thickness(0);
                        tabStripButton.Foreground = Brushes.White;
                        // Only the button tagged "Home" gets 15 units of side padding instead of
                        // 10, in both branches, so its width matches whether it is active or not.
                        tabStripButton.Padding = tabStripButton.Tag.ToString() == "Home"
                            ? new Thickness(15, 0, 15, 0)
                            : new Thickness(10, 0, 10, 0);
                        tabStripButton.Margin = new Thickness(5, 0, 0, 0);
                        tabStripButton.Style = (Style)Application.Current.FindResource("MaterialDesignRaisedDarkButton");
                    }
                    else
                    {
                        tabStripButton.Background = Brushes.Transparent;
                        tabStripButton.BorderThickness = new Thickness(0);
                        tabStripButton.Foreground = Brushes.White;
                        // Null-conditional here because buttons with no Tag fall into this branch
                        // as well.
                        tabStripButton.Padding = tabStripButton.Tag?.ToString() == "Home"
                            ? new Thickness(15, 0, 15, 0)
                            : new Thickness(10, 0, 10, 0);
                        tabStripButton.Margin = new Thickness(5, 0, 0, 0);
                        tabStripButton.Style = (Style)Application.Current.FindResource("MaterialDesignFlatDarkButton");
                    }
        }

        /// <summary>
        /// Makes sure a folder exists. A path with an extension is taken to be a file, so only its
        /// parent folder is created; a folder whose own name contains a dot is therefore treated
        /// the same way.
        /// </summary>
        public static void create_path(string dirName)
        {
            if (System.IO.Path.HasExtension(dirName))
            {
                dirName = Path.GetDirectoryName(dirName);
            }

            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }
        }

        /// <summary>
        /// Creates "&lt;projectName&gt;-spt" under dstDirectory with two scenario folders, copies
        /// the source TxtInOut files into both, and gives the project folder a custom icon through
        /// desktop.ini. Copy and attribute errors propagate; otherwise it returns true.
        /// </summary>
        public static bool project_from_txtinout(string srcTxtinoutDir, string projectName = "", string dstDirectory = "")
        {
            // Only top-level files are taken, and the extension match is exact, so ".TXT" or
            // ".CSV" files are still copied.
            var files = Directory.GetFiles(Path.GetFullPath(srcTxtinoutDir))
                .Where(file => !new[] { ".txt", ".csv" }.Contains(Path.GetExtension(file)));

            // Both scenario folders are created first because File.Copy below does not create
            // missing folders; create_path sees no extension on these paths, so it creates them
            // whole.
            create_path(dstDirectory + "\\" + projectName + "-spt\\scenarios\\Toolbox\\Calibration");
            create_path(dstDirectory + "\\" + projectName + "-spt\\scenarios\\Default\\TxtInOut");

            // Each file goes to Default\TxtInOut and to Toolbox\Calibration, overwriting any file
            // already there with the same name.
            foreach (var file in files)
            {
                var newPath = Path.Combine(dstDirectory + "\\" + projectName + "-spt\\scenarios\\Default\\TxtInOut",
                    Path.GetFileName(file));

                File.Copy(file, newPath, true);

                newPath =
                    Path.Combine(dstDirectory + "\\" + projectName + "-spt\\scenarios\\Toolbox\\Calibration", Path.GetFileName(file));

                File.Copy(file, newPath, true);
            }

            // create_path gets the icon's file path and, finding an extension, creates only its
            // TxtInOut folder before the copy.
            string srcIconPath = settings.AppBaseDirectory + "\\\\assets\\icons\\dir_icon.ico";
            string dstIconPath = dstDirectory + "\\" + projectName + "-spt\\scenarios\\Default\\TxtInOut\\spt.ico";
            create_path(dstIconPath);

            File.Copy(srcIconPath, dstIconPath, true);

            string iconRelativePath = ".\\scenarios\\Default\\TxtInOut\\spt.ico"; // spt.ico inside the TxtinOut
            // desktop.ini points Explorer at the copied icon, with the path given relative to the
            // project folder, icon index 0.
            string iniContent = new StringBuilder().AppendLine("[.ShellClassInfo]")
                .AppendLine($"IconResource={iconRelativePath},0")
                .AppendLine($"IconFile={iconRelativePath}")
                .AppendLine("IconIndex=0").ToString();


            // Failure to write desktop.ini is ignored, but the attribute calls below still read
            // that file.
            try
            {
                File.WriteAllText(Path.Combine(dstDirectory, projectName + "-spt", "desktop.ini"), iniContent);
            }
            catch (Exception)
            {
                //ignored
            }

            // Windows Explorer reads desktop.ini only for a folder marked System or ReadOnly, so
            // the System flag is added and any other attributes are kept.
            var attributes = File.GetAttributes(Path.Combine(dstDirectory, projectName + "-spt"));
            attributes |= FileAttributes.System;
            File.SetAttributes(Path.Combine(dstDirectory, projectName + "-spt"), attributes);

            // Hidden keeps desktop.ini out of normal folder listings.
            attributes = File.GetAttributes(Path.Combine(dstDirectory, projectName + "-spt", "desktop.ini"));
            attributes |= FileAttributes.Hidden;
            File.SetAttributes(Path.Combine(dstDirectory, projectName + "-spt", "desktop.ini"), attributes);

            return true;
        }

        /// <summary>
        /// Reads the observation file, returns its points sorted by date with minimum, average,
        /// maximum, first and last date, and its flow duration curve.
        /// </summary>
        public static (ObservableCollection<dataStructures.observation_occurence>, double, double, double,
            DateTime, DateTime, ObservableCollection<dataStructures.observation_fdc_point>) get_observations_ts_data(
            dataStructures.observation observation_inst, dataStructures.project prjObject)
        {
            var observations_ts = new ObservableCollection<dataStructures.observation_occurence>();
            var simulations_fdc = new ObservableCollection<dataStructures.observation_fdc_point>();

            // Extreme start values so the first observation replaces them. An empty file keeps min
            // at 9.999999e+6 and max at -9.999999e+6, dates become DateTime.MinValue, and the
            // average is 0/0, which is NaN.
            var min_d = 9.999999e+6;
            var max_d = -9.999999e+6;
            var avg_d = -9.999999e+6;
            DateTime start_date = new DateTime(1900, 1, 1);
            DateTime end_date = new DateTime(1900, 1, 1);

            var count = 0;
            double temp_val = 0;
            var observed_ts = timeseriesEvaluation.extractObserved(prjObject.base_path, observation_inst.file,
                observation_inst.timestep);
            // Sorting the keys fixes the order of the returned series and makes the first and last
            // keys the start and end dates.
            var sortedDates = observed_ts.Keys.OrderBy(d => d).ToList();
            foreach (var _date in sortedDates)
            {
                observations_ts.Add(new dataStructures.observation_occurence
                {
                    date = _date,
                    value = observed_ts[_date]
                });
                count++;
                temp_val = temp_val + observed_ts[_date];

                if (observed_ts[_date] > max_d)
                {
                    max_d = observed_ts[_date];
                }

                if (observed_ts[_date] < min_d)
                {
                    min_d = observed_ts[_date];
                }
            }

            if (sortedDates.Count > 0)
            {
                start_date = sortedDates.First();
                end_date = sortedDates.Last();
            }
            else
            {
                start_date = DateTime.MinValue;
                end_date = DateTime.MinValue;
            }

            // temp_val is a double, so this is floating-point division; for values 2, 4 and 9 the
            // average is 15 / 3 = 5.
            avg_d = temp_val / count;

            // The curve is built from the observed points themselves, though the variable holding
            // it is named simulations_fdc.
            simulations_fdc = CreateFlowDurationCurve(observations_ts);

            return (observations_ts, min_d, avg_d, max_d, start_date, end_date, simulations_fdc);
        }

        /// <summary>
        /// Compares observed and simulated curves in four bands of q_point: below 25, 25 to below
        /// 50, 50 to below 75, and 75 and above. It returns the overall score as text with two
        /// decimals and the four band values joined by commas.
        /// </summary>
        public static (string, string)
            get_fdc_score(ObservableCollection<dataStructures.observation_fdc_point> obs_fdc_series,
                ObservableCollection<dataStructures.observation_fdc_point> sim_fdc_series)
        {
            var strippedSPU_fdc_series_string = "";
            var fdc_partial_scores_segmented = "";
            var f_h_va = "";
            var f_l_va = "";
            var f_mr_va = "";
            var f_ml_va = "";


            // Curves of unequal length are not compared, and both returned strings stay empty;
            // points are paired by index, so both curves must be in the same order.
            if (obs_fdc_series.Count == sim_fdc_series.Count)
            {
                double f_h_ar = 0, f_l_ar = 0, f_mr_ar = 0, f_ml_ar = 0, f_h_ar_cnt = 0, f_l_ar_cnt = 0,
                    f_mr_ar_cnt = 0, f_ml_ar_cnt = 0;
                double f_h_br = 0, f_l_br = 0, f_mr_br = 0, f_ml_br = 0;
                // Each point goes into the band of its observed q_point, adding the simulated
                // minus observed difference and the observed value.
                for (var i = 0; i < obs_fdc_series.Count; i++)
                {
                    if (obs_fdc_series[i].q_point < 25)
                    {
                        f_h_ar += sim_fdc_series[i].value - obs_fdc_series[i].value;
                        f_h_br = f_h_br + obs_fdc_series[i].value;
                        f_h_ar_cnt++;
                    }
                    else if (obs_fdc_series[i].q_point < 50)
                    {
                        f_l_ar += sim_fdc_series[i].value - obs_fdc_series[i].value;
                        f_l_br = f_l_br + obs_fdc_series[i].value;
                        f_l_ar_cnt++;
                    }
                    else if (obs_fdc_series[i].q_point < 75)
                    {
                        f_mr_ar += sim_fdc_series[i].value - obs_fdc_series[i].value;
                        f_mr_br = f_mr_br + obs_fdc_series[i].value;
                        f_mr_ar_cnt++;
                    }
                    else
                    {
                        f_ml_ar += sim_fdc_series[i].value - obs_fdc_series[i].value;
                        f_ml_br = f_ml_br + obs_fdc_series[i].value;
                        f_ml_ar_cnt++;
                    }
                }

                // A band's value is its summed difference over its observed sum, times 25;
                // observed sum 200 and difference 40 give 40 / 200 * 25 = 5. With observed sum 0
                // the mean difference is used.
                var f_h = f_h_br == 0 ? f_h_ar / f_h_ar_cnt : f_h_ar / f_h_br * 25;
                var f_l = f_l_br == 0 ? f_l_ar / f_l_ar_cnt : f_l_ar / f_l_br * 25;
                var f_mr = f_mr_br == 0 ? f_mr_ar / f_mr_ar_cnt : f_mr_ar / f_mr_br * 25;
                var f_ml = f_ml_br == 0 ? f_ml_ar / f_ml_ar_cnt : f_ml_ar / f_ml_br * 25;

                // Each band value is clamped to the range -25 to 25, so one band can take at most
                // 25 points off the score.
                f_h = f_h > 25 ? 25 : f_h;
                f_l = f_l > 25 ? 25 : f_l;
                f_mr = f_mr > 25 ? 25 : f_mr;
                f_ml = f_ml > 25 ? 25 : f_ml;
                f_h = f_h < -25 ? -25 : f_h;
                f_l = f_l < -25 ? -25 : f_l;
                f_mr = f_mr < -25 ? -25 : f_mr;
                f_ml = f_ml < -25 ? -25 : f_ml;


                // The cast drops the fraction toward zero, so 5.8 shows as "5" and -3.7 as "-3"; a
                // band whose observed sum is 0 shows "x".
                f_h_va = f_h_br == 0 ? "x" : $"{(int)f_h}";
                f_l_va = f_l_br == 0 ? "x" : $"{(int)f_l}";
                f_mr_va = f_mr_br == 0 ? "x" : $"{(int)f_mr}";
                f_ml_va = f_ml_br == 0 ? "x" : $"{(int)f_ml}";
                // Band values 5, -3, 10 and 25 give 100 - (5 + 3 + 10 + 25) = 57.00; the score
                // uses the unrounded values, so it can differ from what the truncated parts
                // suggest.
                strippedSPU_fdc_series_string = (100 - (Math.Abs(f_h) + Math.Abs(f_l) + Math.Abs(f_mr) + Math.Abs(f_ml)))
                    .ToString("F2");
                fdc_partial_scores_segmented = $"{f_h_va}, {f_l_va}, {f_mr_va}, {f_ml_va}";
            }

            return (strippedSPU_fdc_series_string, fdc_partial_scores_segmented);
        }

        /// <summary>
        /// Builds a flow duration curve: values sorted from highest to lowest, each paired with the
        /// percentage of points at or above its rank.
        /// </summary>
        public static ObservableCollection<dataStructures.observation_fdc_point> CreateFlowDurationCurve(
            ObservableCollection<dataStructures.observation_occurence> observations)
        {
            var sortedValues = observations.OrderByDescending(obs => obs.value).ToList();
            var N = sortedValues.Count;
            var fdcPoints = new ObservableCollection<dataStructures.observation_fdc_point>();
            for (var rank = 0; rank < N; rank++)
            {
                // Rank is zero-based, so with four values the q_points are 25, 50, 75 and 100, and
                // the largest value gets 25; an empty input gives an empty curve.
                var exceedanceProb = (double)(rank + 1) / N * 100.0;
                var flowValue = sortedValues[rank].value;
                fdcPoints.Add(new dataStructures.observation_fdc_point
                {
                    q_point = exceedanceProb,
                    value = flowValue
                });
            }

            return fdcPoints;
        }


        /// <summary>
        /// Returns true when rivs1.shp exists in gis.data\Watershed\Shapes three levels above the
        /// Default scenario's TxtInOut folder. The project must have a scenario keyed "Default", or
        /// the lookup throws KeyNotFoundException.
        /// </summary>
        public static bool checkIfInQSWATDirectoryStructure(dataStructures.project test_project)
        {
            if (File.Exists(
                    $"{test_project.base_path}\\\\{test_project.scenario["Default"].scenario_txtinout}\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows the text in an information dialog with an OK button.
        /// </summary>
        public static void print(string textToPrintt)
        {
            showInfoDialog(textToPrintt, "Information", "information", "ok");
        }

        /// <summary>
        /// Reads basin rows (subs1) or landscape-unit rows (lsus2) from the watershed shapefile's
        /// _4326 attribute table of the current scenario. The whole read runs on the UI thread, and
        /// the returned collection is empty when there is no main window, no current scenario or no
        /// table.
        /// </summary>
        public static ObservableCollection<dataStructures.ShapeSelectionModel> GetShapefileItems(bool isBasin = false)
        {
            var Items_shp = new ObservableCollection<dataStructures.ShapeSelectionModel>();

            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = (MainWindow)Application.Current.MainWindow;

                var options = new DbfDataReader.DbfDataReaderOptions
                {
                    SkipDeletedRecords = true
                };


                // A null main window makes the comparison null instead of true, so nothing is
                // read.
                if (mainWindow?.current_project.scenario.ContainsKey(mainWindow.current_project.current_scenario) ==
                    true)
                    if (
                        File.Exists(Path.GetFullPath(
                            $"{mainWindow.current_project.base_path}\\{mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout}\\..\\..\\..\\gis.data\\Watershed\\Shapes\\{(isBasin ? "subs1" : "lsus2")}_4326.dbf")))
                    {
                        try
                        {
                            // The table is copied once to a sibling "_4326s" file, and that copy
                            // is what gets read. An existing copy is kept as it is, and copy
                            // errors are ignored, leaving the read below to fail if the copy is
                            // missing.
                            if (!File.Exists(Path.GetFullPath(
                                    $"{mainWindow.current_project.base_path}\\{mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout}\\..\\..\\..\\gis.data\\Watershed\\Shapes\\{(isBasin ? "subs1" : "lsus2")}_4326s.dbf")))
                            {
                                var path = Path.GetFullPath(
                                    $"{mainWindow.current_project.base_path}\\{mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout}\\..\\..\\..\\gis.data\\Watershed\\Shapes\\{(isBasin ? "subs1" : "lsus2")}_4326.dbf");
                                var new_path = Path.GetFullPath(
                                    $"{mainWindow.current_project.base_path}\\{mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout}\\..\\..\\..\\gis.data\\Watershed\\Shapes\\{(isBasin ? "subs1" : "lsus2")}_4326s.dbf");

                                File.Copy(path, new_path);
                            }
                        }
                        catch (Exception)
                        {
                            //ignored
                        }

                        // Deleted records are skipped by the options set above, so each row read
                        // becomes one item.
                        using (var reader = new DbfDataReader.DbfDataReader(
                                   Path.GetFullPath(
                                       $"{mainWindow.current_project.base_path}\\{mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout}\\..\\..\\..\\gis.data\\Watershed\\Shapes\\{(isBasin ? "subs1" : "lsus2")}_4326s.dbf"), options))
                        {
                            while (reader.Read())
                            {
                                try
                                {

                                    double area = 0;
                                    long channel = 0;
                                    long basin = 0;
                                    long lsu = 0;
                                    var hru_range = "";
                                    var channel_id = "";
                                    var basin_id = "";
                                    var lsu_id = "";

                                    // Basin rows fill area, basin and basin_id; channel and LSU
                                    // fields stay 0 and empty. For example, Subbasin 7 gives
                                    // "Basin 7".
                                    if (isBasin)
                                    {
                                        var fldArea = reader.GetOrdinal("Area");
                                        var fldSubbasin = reader.GetOrdinal("Subbasin"); // Arbitrary result set ordinal

                                        area = (double)reader.GetDecimal(fldArea);
                                        basin = reader.GetInt64(fldSubbasin);
                                        basin_id = $"Basin {basin}";
                                    }
                                    else
                                    {

                                        var fldArea = reader.GetOrdinal("Area");
                                        var fldChannel =
                                            reader.GetOrdinal("Channel"); // Arbitrary result set ordinal for channels
                                        var fldLsu =
                                            reader.GetOrdinal("LSUID"); // Arbitrary result set ordinal for landscape units

                                        area = (double)reader.GetDecimal(fldArea);
                                        // The column may be stored as a 64-bit or a 32-bit
                                        // integer, so a failed 64-bit read is retried as 32-bit
                                        // and widened.
                                        try
                                        {
                                            channel = reader.GetInt64(fldChannel);
                                        }
                                        catch (Exception)
                                        {
                                            channel = Convert.ToInt64(reader.GetInt32(fldChannel));
                                        }

                                        try
                                        {
                                            lsu = reader.GetInt64(fldLsu);
                                        }
                                        catch (Exception)
                                        {
                                            lsu = Convert.ToInt64(reader.GetInt32(fldLsu));
                                        }

                                        channel_id = $"Channel {channel}";
                                        lsu_id = $"LSU {lsu}";
                                    }

                                    // The model's lsu_id takes the numeric LSU and lsu_label takes
                                    // text such as "LSU 12"; hru_range is always empty here.
                                    Items_shp.Add(new dataStructures.ShapeSelectionModel
                                    {
                                        basin = basin,
                                        basin_id = basin_id,
                                        channel = channel,
                                        channel_id = channel_id,
                                        lsu_id = lsu,
                                        lsu_label = lsu_id,
                                        area = area,
                                        hru_range = hru_range
                                    });
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                            }
                        }
                    }
            });

            return Items_shp;
        }

        /// <summary>
        /// Parses ls_unit.def in the current scenario's TxtInOut folder into a map from unit
        /// number, as text, to its listed element text.
        /// </summary>
        public static Dictionary<string, string> get_ls_unit_elements(dataStructures.project input_project)
        {
            var landscape_units = new Dictionary<string, string>();
            var ls_unit_file = read_from(Path.GetFullPath(input_project.base_path + "\\" +
                                                          input_project.scenario[input_project.current_scenario].scenario_txtinout + "/ls_unit.def"));

            // The first three lines of the file are skipped before parsing starts.
            var i = 3;
            foreach (var line in ls_unit_file)
            {
                if (i > 0)
                {
                    i--;
                    continue;
                }

                var this_line = splitStringBySpace(line);
                // Column 3 decides the value: "1" takes column 4, "2" joins columns 4 and 5 with a
                // space, and lines with any other value are left out.
                if (this_line[3] == "1")
                {
                    // The "rtu" prefix is stripped and the rest parsed as an integer, so "rtu012"
                    // becomes key "12"; a repeated number throws ArgumentException from Add.
                    landscape_units.Add($"{int.Parse(this_line[1].Replace("rtu", ""))}", this_line[4].ToString());
                }
                else if (this_line[3] == "2")
                {
                    landscape_units.Add($"{int.Parse(this_line[1].Replace("rtu", ""))}",
                        this_line[4] + " " + this_line[5]);
                }
            }

            return landscape_units;
        }

        /// <summary>
        /// Returns true only when nothing is running. Checks go in a fixed order (SWAT+ run,
        /// automatic calibration, manual calibration, analysis), and only the first busy state
        /// found gets a dialog.
        /// </summary>
        public static bool canChangeSettings(bool sensitivity_run, bool swat_running, bool calibration_auto,
            bool calibration_manual)
        {
            if (swat_running)
            {
                showInfoDialog($"Cannot change project settings because{Environment.NewLine}SWAT+ is running. Please, Wait.", "SWAT+ Running", "information", "ok");
                return false;
            }
            
            if (calibration_auto)
            {
                showInfoDialog($"Cannot change project settings because{Environment.NewLine}automatic calibration is running. Please, Wait.", "Calibration Running", "information", "ok");
                return false;
            }
            
            if (calibration_manual)
            {
                showInfoDialog($"Cannot change project settings because{Environment.NewLine}manual calibration is running. Please, Wait.", "Calibration Running", "information", "ok");
                return false;
            }
            
            if (sensitivity_run)
            {
                showInfoDialog($"Cannot change project settings because{Environment.NewLine}analysis is running. Please, Wait.", "Analysis Running", "information", "ok");
                return false;
            }

            return true;
        }
    }
}
