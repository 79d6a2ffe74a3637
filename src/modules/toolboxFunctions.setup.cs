using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SWATPlusToolbox.views.controls;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Stamps the project as modified now and saves it where it was opened (base_path and
        /// project_path); save_project ignores a project that has no file yet.
        /// </summary>
        public static void update_project(dataStructures.project prj)
        {
            prj.last_modified = DateTime.Now;
            save_project(prj);
        }

        /// <summary>
        /// The new project object for the folders that project_from_txtinout and project_from_sqlite
        /// lay out under dstProjectPath\&lt;name&gt;-spt: the "Default" scenario in
        /// scenarios\Default\TxtInOut and the current "Calibration" scenario in
        /// scenarios\Toolbox\Calibration, each with the default settings.
        /// </summary>
        public static dataStructures.project instantiate_new_project(string projectName, string dstProjectPath)
        {
            string basePath = Path.Combine(dstProjectPath, projectName + "-spt");
            dataStructures.project newProject = new dataStructures.project
            {
                project_name = projectName,
                project_path = projectName + ".spt",
                base_path = basePath,
                current_scenario = "Calibration",
                created = DateTime.Now,
                last_modified = DateTime.Now,
            };
            newProject.scenario["Default"] = init_scenario("Default", Path.Combine(basePath, "scenarios\\Default\\TxtInOut"), "Default", "TxtInOut");
            newProject.scenario["Calibration"] = init_scenario("Calibration", Path.Combine(basePath, "scenarios\\Toolbox\\Calibration"), "Toolbox", "Calibration");
            newProject.current_txtinout = newProject.scenario[newProject.current_scenario].scenario_txtinout;
            return newProject;
        }

        /// <summary>
        /// A new scenario whose TxtInOut is scenarios\&lt;parentDirectory&gt;\&lt;txtinoutName&gt;
        /// relative to the project folder (fullPath is that folder in full), with the default run,
        /// print, calibration (with the DREAM defaults) and sensitivity settings and no parameters.
        /// Where the folder holds time.sim and print.prt, the run period, sub-daily step and
        /// warm-up years are taken from them (the layout time_sim_file and print_prt_file write).
        /// </summary>
        public static dataStructures.scenario_properties init_scenario(string scenarioName, string fullPath, string parentDirectory, string txtinoutName)
        {
            dataStructures.scenario_properties scenario = new dataStructures.scenario_properties
            {
                scenario_name = scenarioName.Trim(),
                scenario_txtinout = "scenarios\\" + parentDirectory + "\\" + txtinoutName,
                run_options = instanceDefaults.default_run_options(),
                print_settings = instanceDefaults.default_print_settings(),
                auto_cal_config = instanceDefaults.autocalibration_run_options(),
                sensivity_settings = instanceDefaults.default_sensitivity_analysis_settings(),
            };
            scenario.auto_cal_config.dream_options = instanceDefaults.default_dream_options();

            if (File.Exists(Path.Combine(fullPath, "time.sim")))
            {
                // day_start yrc_start day_end yrc_end step; a day of 0 is the year's first or last day
                int[] time = splitStringBySpace(File.ReadAllLines(Path.Combine(fullPath, "time.sim"))[2]).Select(int.Parse).ToArray();
                scenario.run_options.run_date_start = new DateTime(time[1], 1, 1).AddDays(Math.Max(time[0], 1) - 1);
                scenario.run_options.run_date_end = time[2] == 0 ? new DateTime(time[3], 12, 31) : new DateTime(time[3], 1, 1).AddDays(time[2] - 1);
                scenario.run_options.enable_subdaily = time[4] > 0;
                if (time[4] > 0)
                {
                    scenario.run_options.time_units = 24 % time[4] == 0 ? "Hours" : "Minutes";
                    scenario.run_options.subdaily_timestep = (24 % time[4] == 0 ? 24 : 1440) / time[4];
                }
            }

            if (File.Exists(Path.Combine(fullPath, "print.prt")))
            {
                scenario.run_options.run_warmup = int.Parse(splitStringBySpace(File.ReadAllLines(Path.Combine(fullPath, "print.prt"))[2])[0]);
            }

            return scenario;
        }

        /// <summary>
        /// Copies every file of sourcePath into destinationPath (created if missing), except the
        /// files with the extension excludeExtension (given without the dot), reporting
        /// (copied, total) after each file.
        /// </summary>
        public static void copyDirectoryFiles(string sourcePath, string destinationPath, string excludeExtension, Action<int, int> progress)
        {
            Directory.CreateDirectory(destinationPath);
            string[] files = Directory.GetFiles(sourcePath)
                .Where(f => !Path.GetExtension(f).Equals("." + excludeExtension, StringComparison.OrdinalIgnoreCase)).ToArray();

            for (int i = 0; i < files.Length; i++)
            {
                File.Copy(files[i], Path.Combine(destinationPath, Path.GetFileName(files[i])), true);
                progress(i + 1, files.Length);
            }
        }

        /// <summary>
        /// True when a file can be created (and removed again) in the folder.
        /// </summary>
        public static bool hasWritePermission(string directory)
        {
            try
            {
                string probe = Path.Combine(directory, Path.GetRandomFileName());
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Drops the entry of the selected project (matched by name, as updateRecentProjects
        /// matches) and saves the list. The open project (currentProject) is dropped like any
        /// other; it returns to the list when it is next opened.
        /// </summary>
        public static ObservableCollection<dataStructures.recent_project> removeRecent(ObservableCollection<dataStructures.recent_project> recentProjects,
            dataStructures.recent_project selected, dataStructures.project currentProject)
        {
            ObservableCollection<dataStructures.recent_project> remaining = new ObservableCollection<dataStructures.recent_project>(
                recentProjects.Where(p => selected == null || p.project_name != selected.project_name));
            saveRecentProjects(remaining);
            return remaining;
        }

        /// <summary>
        /// Asks for the project name with the input dialog; cancel gives an empty name.
        /// </summary>
        public static string getInputString()
        {
            return Application.Current.Dispatcher.Invoke(() =>
            {
                inputDialog dialog = new inputDialog();
                return dialog.ShowDialog() == true ? dialog.ResponseText.Trim() : "";
            });
        }

        /// <summary>
        /// The nearest ancestor of child in the visual tree that is a T, or null.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : class
        {
            while (child != null && child is not T)
            {
                child = VisualTreeHelper.GetParent(child);
            }

            return child as T;
        }

        /// <summary>
        /// The first descendant of parent in the visual tree (depth first) that is a T, or null.
        /// </summary>
        public static T findVisualChild<T>(DependencyObject parent) where T : class
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? findVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// The chg_typ code of calibration.cal for a parameter's change type: pctchg for
        /// "Percent", abschg for "Relative", absval for "Replace"; anything else is a percent change,
        /// as get_parameter_change_type falls back.
        /// </summary>
        public static string get_parameter_change_type_calibration(string changeType)
        {
            switch (changeType)
            {
                case "Relative": return "abschg";
                case "Replace": return "absval";
                default: return "pctchg";
            }
        }
    }
}
