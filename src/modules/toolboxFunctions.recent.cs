/*
 * Keeps the main window's recent-projects list, its theme setting and its auto-calibration dotty
 * plots in step with files under the user's application data folder, and merges per-land-use
 * results into one area-weighted record. updateRecentProjects edits the MainWindow's
 * recent_projects, sorts it newest first, keeps five entries and hands the list to
 * saveRecentProjects. saveRecentProjects writes the list as YAML, which loadRecentProjects reads
 * back in the same newest-first order. setThemeFromSettingsFile reads a one-word theme file,
 * creating it with "light" on first run, and sets the navigation toggle before applying the
 * matching mode. updateAutoCalDottyPlots rebuilds calibrationDottyData from the current scenario's
 * stored runs and redraws one scatter chart per parameter on the UI thread, while
 * calculateWeightedAverage stands alone except for fetching the window's land use lookup when it
 * must label merged warnings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using Syncfusion.UI.Xaml.Charts;
using YamlDotNet.Serialization;

namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// This module contains all functions that are utilized throughout SWAT+ Toolbox
    /// </summary>
    public static partial class toolboxFunctions
    {
        #region Updating Recent Projects Module

        /// <summary>
        /// Updates the list of recent projects in the user interface.
        /// </summary>
        /// <param name="passedPRJ">The project that was opened or new project that was created/setup.</param>
        /// <param name="noNew">Indicates that nothing new was opened/created, but the timestamps need updating.</param>
        /// <returns>Returns available recent projects.</returns>
        public static ObservableCollection<dataStructures.recent_project> updateRecentProjects(dataStructures.project passedPRJ, bool noNew = false)
        {
            // The window is fetched through the dispatcher so this method can be called from a
            // worker thread; only the fetch is marshalled, and the list edits below run on the
            // calling thread.
            MainWindow main = Application.Current.Dispatcher.Invoke(() =>
            {
                return (MainWindow)Application.Current.MainWindow;
            });

            // Stays true only when a new entry must be appended; a name match or noNew clears it.
            bool notFound = true;

            // With noNew, passedPRJ is never read: the existing list is only re-sorted, trimmed to
            // five and saved again.
            if (!noNew)
            {
                if (!(main.recent_projects.Count == 0))
                {
                    // Loop through the current list of recent projects
                    for (int i = 0; i < main.recent_projects.Count; i++)
                    {
                        // If the project already exists in the list, update it's contents and don't add an extra entry to the list
                        if (main.recent_projects[i].project_name == passedPRJ.project_name)
                        {
                            // Entries match on project_name alone, and every matching entry is
                            // overwritten, so duplicates sharing a name all get the new paths.
                            // Path.Combine returns project_path unchanged when it is already
                            // rooted, so relative and absolute project paths both resolve, and
                            // GetFullPath then normalises segments such as "..".
                            main.recent_projects[i].project_path = Path.GetFullPath(Path.Combine(passedPRJ.base_path, passedPRJ.project_path));
                            // txtinout comes from the scenario selected by current_scenario, so
                            // reopening a project under another scenario repoints the stored
                            // folder.
                            main.recent_projects[i].txtinout = Path.GetFullPath(Path.Combine(passedPRJ.base_path, passedPRJ.scenario[passedPRJ.current_scenario].scenario_txtinout));
                            main.recent_projects[i].last_modified = passedPRJ.last_modified;
                            // GetDirectoryName yields the parent of base_path, e.g. C:\work\proj
                            // gives C:\work; with a trailing separator, C:\work\proj\ would give
                            // C:\work\proj itself.
                            main.recent_projects[i].projectDirectory = Path.GetDirectoryName(passedPRJ.base_path);
                            notFound = false;
                        }
                    }
                }
            }
            else
            {
                // A refresh with noNew never appends an entry.
                notFound = false;
            }

            // If the new project wasn't found in the list, add a new entry to the list
            if (notFound)
            {

                // A failure while building the entry, such as a scenario index outside the list or
                // an invalid path, is swallowed: the project is not added, but the existing list
                // is still sorted and saved.
                try
                {
                    main.recent_projects.Add(new dataStructures.recent_project
                    {
                        project_name = passedPRJ.project_name,
                        project_path = Path.GetFullPath(Path.Combine(passedPRJ.base_path, passedPRJ.project_path)),
                        txtinout = Path.GetFullPath(Path.Combine(passedPRJ.base_path, passedPRJ.scenario[passedPRJ.current_scenario].scenario_txtinout)),
                        last_modified = passedPRJ.last_modified,
                        projectDirectory = Path.GetDirectoryName(passedPRJ.base_path)
                    });
                }
                catch (Exception)
                {
                }
            }

            // Update the recent_projects in the UI class and save it to where it was found before
            main.recent_projects = new ObservableCollection<dataStructures.recent_project>(main.recent_projects.OrderByDescending(i => i.last_modified));

            // The property was just replaced by a new sorted collection, so anything still holding
            // the old instance sees neither the order nor the trim; callers should use the
            // returned collection. Trimming after sorting keeps the five most recent: with six
            // entries, the one with the oldest last_modified is dropped.
            if (main.recent_projects.Count > 5)
            {
                main.recent_projects = new ObservableCollection<dataStructures.recent_project>(main.recent_projects.Take(5));
            }


            // Every call rewrites the recents file, and a save error is not caught here, so it
            // reaches the caller after the in-memory list has already changed.
            saveRecentProjects(main.recent_projects);
            return main.recent_projects;

        }

        #endregion Updating Recent Projects Module

        #region Region Settings Module

        /// <summary>
        /// Calculates the weighted average of landuse data based on areas.
        /// </summary>
        /// <param name="data">A list of landuse data to calculate a weighted average for.</param>
        /// <returns>A weighted average of the data provided.</returns>
        public static dataStructures.landuseData? calculateWeightedAverage(List<dataStructures.landuseData> data)
        {
            // The result starts as a fresh record whose fields are zeroed below, so the weighted
            // sums accumulate from 0.
            dataStructures.landuseData averagedLanduseData = new dataStructures.landuseData();

            averagedLanduseData.precip = 0;
            averagedLanduseData.snofall = 0;
            averagedLanduseData.surq_gen = 0;
            averagedLanduseData.latq = 0;
            averagedLanduseData.wateryld = 0;
            averagedLanduseData.perc = 0;
            averagedLanduseData.sw_init = 0;
            averagedLanduseData.sw_final = 0;
            averagedLanduseData.et = 0;
            averagedLanduseData.eplant = 0;
            averagedLanduseData.esoil = 0;
            averagedLanduseData.cn = 0;
            averagedLanduseData.pet = 0;
            averagedLanduseData.qtile = 0;
            averagedLanduseData.irr = 0;
            averagedLanduseData.surq_cha = 0;
            averagedLanduseData.surq_res = 0;
            averagedLanduseData.latq_cha = 0;
            averagedLanduseData.latq_res = 0;
            averagedLanduseData.aqu_flo = 0;
            averagedLanduseData.aqu_dep_wt = 0;
            averagedLanduseData.aqu_stor = 0;
            averagedLanduseData.aqu_rchrg = 0;
            averagedLanduseData.aqu_seep = 0;
            averagedLanduseData.aqu_revap = 0;
            averagedLanduseData.aqu_flo_cha = 0;
            averagedLanduseData.aqu_flo_res = 0;
            averagedLanduseData.aqu_flo_ls = 0;
            averagedLanduseData.lai = 0;
            averagedLanduseData.bioms = 0;
            averagedLanduseData.yield = 0;
            averagedLanduseData.residue = 0;
            averagedLanduseData.pplnt = 0;
            averagedLanduseData.nplt = 0;
            averagedLanduseData.strsw = 0;
            averagedLanduseData.strsa = 0;
            averagedLanduseData.strstmp = 0;
            averagedLanduseData.strsn = 0;
            averagedLanduseData.strsp = 0;
            averagedLanduseData.percn = 0;
            averagedLanduseData.grzn = 0;
            averagedLanduseData.grzp = 0;
            averagedLanduseData.lab_min_p = 0;
            averagedLanduseData.act_sta_p = 0;
            averagedLanduseData.fertn = 0;
            averagedLanduseData.fertp = 0;
            averagedLanduseData.fixn = 0;
            averagedLanduseData.denit = 0;
            averagedLanduseData.act_nit_n = 0;
            averagedLanduseData.act_sta_n = 0;
            averagedLanduseData.org_lab_p = 0;
            averagedLanduseData.rsd_nitorg_n = 0;
            averagedLanduseData.rsd_laborg_p = 0;
            averagedLanduseData.no3atmo = 0;
            averagedLanduseData.nh4atmo = 0;
            averagedLanduseData.nuptake = 0;
            averagedLanduseData.puptake = 0;
            averagedLanduseData.lat3no3 = 0;
            averagedLanduseData.surqno3 = 0;
            averagedLanduseData.surqsolp = 0;
            averagedLanduseData.initialNO3 = 0;
            averagedLanduseData.finalNO3 = 0;
            averagedLanduseData.initialOrgN = 0;
            averagedLanduseData.finalOrgN = 0;
            averagedLanduseData.volatilization = 0;
            averagedLanduseData.nitrification = 0;
            averagedLanduseData.mineralization = 0;
            averagedLanduseData.sedorgn = 0;
            averagedLanduseData.sedorgp = 0;
            averagedLanduseData.baseflowToTotal = 0;
            averagedLanduseData.surfaceflowToTotal = 0;
            averagedLanduseData.totalFlowToPrecip = 0;
            averagedLanduseData.etToPrecip = 0;
            averagedLanduseData.percoToPrecip = 0;
            averagedLanduseData.seepToPrecip = 0;
            averagedLanduseData.nLossesTotalLoss = 0;
            averagedLanduseData.nLossesOrgN = 0;
            averagedLanduseData.nLossesSurfaceRunoff = 0;
            averagedLanduseData.nLossesLateralFlow = 0;
            averagedLanduseData.nLossesTotalLoss = 0;
            averagedLanduseData.nLossesSolubilityRatio = 0;
            averagedLanduseData.pLossesTotalLoss = 0;
            averagedLanduseData.pLossesOrgP = 0;
            averagedLanduseData.pLossesSurfaceRunoff = 0;
            averagedLanduseData.pLossesSolubilityRatio = 0;
            averagedLanduseData.area = 0;
            // The dictionary is new, so the wb, nb and plants categories are always created empty;
            // the merge loop reads these same three keys from every input entry, which must also
            // hold them or the indexing throws.
            averagedLanduseData.warnings = new Dictionary<string, ObservableCollection<string>>();
            if (!averagedLanduseData.warnings.ContainsKey("wb"))
            {
                averagedLanduseData.warnings["wb"] = new ObservableCollection<string>();
            }
            if (!averagedLanduseData.warnings.ContainsKey("nb"))
            {
                averagedLanduseData.warnings["nb"] = new ObservableCollection<string>();
            }
            if (!averagedLanduseData.warnings.ContainsKey("plants"))
            {
                averagedLanduseData.warnings["plants"] = new ObservableCollection<string>();
            }

            // The window's land use lookup only names the land use of a warning merged from
            // several land uses, so it is fetched only when there is one to merge.
            Dictionary<string, dataStructures.landuseLookups> landUseLookup =
                data.Count > 1 && data.Any(d => d.warnings.Values.Any(list => list.Count > 0)) ? windowLandUseLookup() : null;

            // Only the ratio of each area to the total is used, so the unit of area does not
            // matter as long as it is the same for every entry.
            double totalArea = 0;

            foreach (var entry in data)
            {
                totalArea += entry.area;
            }

            // Covers an empty list and all-zero areas, either of which would otherwise divide by
            // zero; callers must handle the null.
            if (totalArea == 0) return null;

            foreach (var entry in data)
            {
                // For example, areas 30 and 10 give a total of 40 and multipliers 0.75 and 0.25,
                // so precip values of 800 and 400 average to 800×0.75 + 400×0.25 = 700. The
                // multipliers sum to 1, so for a single entry each averaged field equals the
                // entry's own value. Zero-area entries add nothing to the figures but still
                // contribute their warnings.
                double multiplier = entry.area / totalArea; // The fraction of the total area that the entry represents

                // Every field a check page draws is averaged (the hydrology, nutrient, land use
                // and sediment yield figures), and some water balance and plant figures besides.
                // The fields no check page reads from an average stay 0 in the result: snofall,
                // the surq_cha/res and latq_cha/res fields, aqu_flo, aqu_dep_wt, aqu_stor,
                // aqu_rchrg, aqu_flo_res, aqu_flo_ls, grzn, grzp, lab_min_p, act_nit_n, org_lab_p,
                // no3atmo, nh4atmo, the initial and final N pools, nitrification, the basin's
                // channel sediment figures (sed_in, sed_out, maxUplandSedYield, chaErosion,
                // chaDeposition) and area.
                averagedLanduseData.precip += entry.precip * multiplier;
                averagedLanduseData.surq_gen += entry.surq_gen * multiplier;
                averagedLanduseData.latq += entry.latq * multiplier;
                averagedLanduseData.wateryld += entry.wateryld * multiplier;
                averagedLanduseData.perc += entry.perc * multiplier;
                averagedLanduseData.et += entry.et * multiplier;
                averagedLanduseData.eplant += entry.eplant * multiplier;
                averagedLanduseData.esoil += entry.esoil * multiplier;
                averagedLanduseData.cn += entry.cn * multiplier;
                averagedLanduseData.sw_init += entry.sw_init * multiplier;
                averagedLanduseData.sw_final += entry.sw_final * multiplier;
                averagedLanduseData.pet += entry.pet * multiplier;
                averagedLanduseData.qtile += entry.qtile * multiplier;
                averagedLanduseData.irr += entry.irr * multiplier;
                averagedLanduseData.lai += entry.lai * multiplier;
                averagedLanduseData.bioms += entry.bioms * multiplier;
                averagedLanduseData.yield += entry.yield * multiplier;
                averagedLanduseData.residue += entry.residue * multiplier;
                averagedLanduseData.strsw += entry.strsw * multiplier;
                averagedLanduseData.strsa += entry.strsa * multiplier;
                averagedLanduseData.strstmp += entry.strstmp * multiplier;
                averagedLanduseData.strsn += entry.strsn * multiplier;
                averagedLanduseData.strsp += entry.strsp * multiplier;
                averagedLanduseData.nplt += entry.nplt * multiplier;
                averagedLanduseData.percn += entry.percn * multiplier;
                averagedLanduseData.pplnt += entry.pplnt * multiplier;
                averagedLanduseData.aqu_flo_cha += entry.aqu_flo_cha * multiplier;
                averagedLanduseData.aqu_revap += entry.aqu_revap * multiplier;
                averagedLanduseData.aqu_seep += entry.aqu_seep * multiplier;
                // The ratio fields are area-averaged like the amounts rather than recomputed from
                // the averaged amounts, so baseflowToTotal is the area-weighted mean of each
                // entry's own ratio.
                averagedLanduseData.baseflowToTotal += entry.baseflowToTotal * multiplier;
                averagedLanduseData.surfaceflowToTotal += entry.surfaceflowToTotal * multiplier;
                averagedLanduseData.totalFlowToPrecip += entry.totalFlowToPrecip * multiplier;
                averagedLanduseData.etToPrecip += entry.etToPrecip * multiplier;
                averagedLanduseData.percoToPrecip += entry.percoToPrecip * multiplier;
                averagedLanduseData.seepToPrecip += entry.seepToPrecip * multiplier;
                averagedLanduseData.lat3no3 += entry.lat3no3 * multiplier;
                averagedLanduseData.sedorgp += entry.sedorgp * multiplier;
                averagedLanduseData.sedorgn += entry.sedorgn * multiplier;
                averagedLanduseData.surqno3 += entry.surqno3 * multiplier;
                averagedLanduseData.surqsolp += entry.surqsolp * multiplier;
                averagedLanduseData.nLossesTotalLoss += entry.nLossesTotalLoss * multiplier;
                averagedLanduseData.nLossesOrgN += entry.nLossesOrgN * multiplier;
                averagedLanduseData.nLossesSurfaceRunoff += entry.nLossesSurfaceRunoff * multiplier;
                averagedLanduseData.nLossesLateralFlow += entry.nLossesLateralFlow * multiplier;
                averagedLanduseData.nLossesSolubilityRatio += entry.nLossesSolubilityRatio * multiplier;
                averagedLanduseData.pLossesTotalLoss += entry.pLossesTotalLoss * multiplier;
                averagedLanduseData.pLossesOrgP += entry.pLossesOrgP * multiplier;
                averagedLanduseData.pLossesSurfaceRunoff += entry.pLossesSurfaceRunoff * multiplier;
                averagedLanduseData.pLossesSolubilityRatio += entry.pLossesSolubilityRatio * multiplier;
                averagedLanduseData.fertn += entry.fertn * multiplier;
                averagedLanduseData.fixn += entry.fixn * multiplier;
                averagedLanduseData.denit += entry.denit * multiplier;
                averagedLanduseData.mineralization += entry.mineralization * multiplier;
                averagedLanduseData.volatilization += entry.volatilization * multiplier;
                averagedLanduseData.act_sta_n += entry.act_sta_n * multiplier;
                averagedLanduseData.rsd_nitorg_n += entry.rsd_nitorg_n * multiplier;
                averagedLanduseData.fertp += entry.fertp * multiplier;
                averagedLanduseData.act_sta_p += entry.act_sta_p * multiplier;
                averagedLanduseData.rsd_laborg_p += entry.rsd_laborg_p * multiplier;
                averagedLanduseData.nuptake += entry.nuptake * multiplier;
                averagedLanduseData.puptake += entry.puptake * multiplier;
                averagedLanduseData.sedyld += entry.sedyld * multiplier;
                // With several land uses, each warning is prefixed with its land use, e.g.
                // category Forest with subcategory "-" gives "Forest : text", while subcategory
                // Deciduous gives "Forest - Deciduous : text". landUseLookup is null only when no
                // entry has any warning, so these loops never index it then; each entry.code that
                // carries warnings must be a key of the lookup.
                if (data.Count > 1)
                {
                    foreach (string warning in entry.warnings["wb"])
                    {
                        string subCat = landUseLookup[entry.code].subcategory == "-" ? "" : " - " + landUseLookup[entry.code].subcategory;
                        averagedLanduseData.warnings["wb"].Add(landUseLookup[entry.code].category + subCat + " : " + warning);
                    }
                    foreach (string warning in entry.warnings["nb"])
                    {
                        string subCat = landUseLookup[entry.code].subcategory == "-" ? "" : " - " + landUseLookup[entry.code].subcategory;
                        averagedLanduseData.warnings["nb"].Add(landUseLookup[entry.code].category + subCat + " : " + warning);
                    }
                    foreach (string warning in entry.warnings["plants"])
                    {
                        string subCat = landUseLookup[entry.code].subcategory == "-" ? "" : " - " + landUseLookup[entry.code].subcategory;
                        averagedLanduseData.warnings["plants"].Add(landUseLookup[entry.code].category + subCat + " : " + warning);
                    }
                }
                else
                {
                    // A single entry's warnings are copied without a label, since there is no
                    // other land use to tell them apart from.
                    foreach (string warning in entry.warnings["wb"])
                    {
                        averagedLanduseData.warnings["wb"].Add(warning);
                    }
                    foreach (string warning in entry.warnings["nb"])
                    {
                        averagedLanduseData.warnings["nb"].Add(warning);
                    }
                    foreach (string warning in entry.warnings["plants"])
                    {
                        averagedLanduseData.warnings["plants"].Add(warning);
                    }
                }
            }

            // The returned record is new; the input entries and their warning collections are left
            // unmodified.
            return averagedLanduseData;

        }

        #endregion Region Settings Module

        #region Automatic Calibration Dotty Plots Load Module

        /// <summary>
        /// Updates the automatic calibration dotty plots in the application.
        /// </summary>
        public static void updateAutoCalDottyPlots()
        {
            // Load in the dotty plot data on a new thread to avoid slowing down app performance
            Task.Run(() =>
            {
                // Get the auto dotty plot data for the current scenario
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Everything below runs inside the outer Dispatcher.Invoke, so the cloning,
                    // the data rebuild and the chart building all execute on the UI thread;
                    // Task.Run only keeps the caller from waiting, and the inner Invoke, already
                    // on that thread, runs inline.
                    MainWindow main = (MainWindow)Application.Current.MainWindow;

                    // Returns before touching calibrationDottyData when no window or no project is
                    // loaded, leaving the previous plots in place.
                    if (main == null || main.current_project.project_name == null) { return; }

                    // Get the auto dotty plots and clone them
                    var autoDottyPlots = toolboxFunctions.DeepClone(main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.autoDottyPlots);

                    // These settings choose what is plotted: algorithm picks the list of runs,
                    // calibrationChart picks the result stored in each run, and the objective
                    // function picks which score becomes the y value. The objective is lower-cased
                    // so the switch below matches however it was stored.
                    string calibrationType = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.calibrationChart;
                    string algorithm = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.algorithm;
                    string objectiveFX = main.current_project.scenario[main.current_project.current_scenario].auto_cal_config.objective_function.ToLower();

                    // Clear the existing dotty plot data
                    main.calibrationDottyData.Clear();

                    // The data was cleared before this check, so a scenario with no stored runs
                    // for the selected algorithm ends with empty data and, after the redraw below,
                    // an empty panel.
                    if (autoDottyPlots != null && autoDottyPlots.ContainsKey(algorithm))
                    {
                        foreach (var run in autoDottyPlots[algorithm])
                        {
                            // Runs that did not record the selected chart type are skipped rather
                            // than failing.
                            if (run.ContainsKey(calibrationType))
                            {
                                var data = run[calibrationType];
                                foreach (var parameter in data.parInfo)
                                {
                                    // Joins name and id with ';', e.g. name cn2 and id 3 give
                                    // "cn2;3", and the chart code splits it back apart. Each run
                                    // that has this chart type adds one point per parameter it
                                    // lists, so n such runs give n dots on that parameter's chart.
                                    var parName = $"{parameter.name};{parameter.id}";

                                    if (!main.calibrationDottyData.ContainsKey(parName))
                                    {
                                        main.calibrationDottyData[parName] = new ObservableCollection<dataStructures.sensitivity_plot_point>();
                                    }
                                    var dataPoint = new dataStructures.sensitivity_plot_point { value = parameter.value };

                                    // Set the evaluation value based on the objective function
                                    switch (objectiveFX)
                                    {
                                        // An objective not listed in this switch leaves evaluation
                                        // at the value a new sensitivity_plot_point holds, and the
                                        // point is still added.
                                        case "nse":
                                            dataPoint.evaluation = data.nse;
                                            break;
                                        case "kge":
                                            dataPoint.evaluation = data.kge;
                                            break;
                                        case "pbias":
                                            dataPoint.evaluation = data.pbias;
                                            break;
                                        case "rmse":
                                            dataPoint.evaluation = data.rmse;
                                            break;
                                        case "mse":
                                            dataPoint.evaluation = data.mse;
                                            break;
                                        case "mare":
                                            dataPoint.evaluation = data.mare;
                                            break;
                                    }
                                    main.calibrationDottyData[parName].Add(dataPoint);
                                }
                            }
                        }
                    }




                    // Update the UI
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Clear existing UI elements
                        main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyStackPannel.Children.Clear();
                        // Charts are built into this list first and attached to the panel in one
                        // pass afterwards.
                        ObservableCollection<SfChart> plots = new();
                        bool first = true;
                        foreach (string keyData in main.calibrationDottyData.Keys)
                        {
                            // Create a new chart and add it to the UI
                            var chart = new SfChart();

                            // Width and height both use the scroll view's current height minus 25,
                            // so each chart is square and fits the strip. Before layout,
                            // ActualHeight is 0, so 0 − 25 fails the test and 200 is used.
                            chart.Width = main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyScrollView.ActualHeight - 25 > 0 ? main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyScrollView.ActualHeight - 25 : 200; chart.Height = main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyScrollView.ActualHeight - 25 > 0 ? main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyScrollView.ActualHeight - 25 : 200;

                            var valueAxis = new NumericalAxis();
                            valueAxis.RangePadding = NumericalPadding.Additional;
                            try
                            {
                                // The id after ';' is parsed back to an int to find the
                                // parameter's configured range; both lookups return the same item,
                                // which supplies the minimum and the maximum. When no parameter
                                // has that id, the axis keeps its automatic range, and a parse
                                // failure is caught with the same result.
                                var parMin = main.current_project.scenario[main.current_project.current_scenario].current_parameters.FirstOrDefault(item => item.id == int.Parse(keyData.Split(';')[1]));
                                var parMax = main.current_project.scenario[main.current_project.current_scenario].current_parameters.FirstOrDefault(item => item.id == int.Parse(keyData.Split(';')[1]));
                                if (parMin != null && parMax != null)
                                {
                                    valueAxis.Minimum = parMin.minimum;
                                    valueAxis.Maximum = parMax.maximum;
                                }
                            }
                            catch (Exception)
                            {

                            }

                            // The axis header shows the name and the id, e.g. "cn2 - ID = 3".
                            valueAxis.Header = keyData.Split(';')[0] + " - ID = " + keyData.Split(';')[1];
                            chart.PrimaryAxis = valueAxis;

                            var valueAxis2 = new NumericalAxis();
                            valueAxis2.RangePadding = NumericalPadding.Additional;
                            // Only the first chart labels its y axis, with the upper-cased
                            // objective such as "NSE"; every later chart leaves the header blank.
                            valueAxis2.Header = first ? objectiveFX.ToUpper() : "";
                            chart.SecondaryAxis = valueAxis2;


                            // The first chart gets a left margin of 10, and every later chart a
                            // right margin of 10.
                            chart.Margin = first ? new Thickness(10, 0, 0, 0) : new Thickness(0, 0, 10, 0);
                            first = false;
                            // Points bind by property name, value as x and evaluation as y, so
                            // these strings must match the members of sensitivity_plot_point.
                            var applicableData = new ScatterSeries
                            {
                                Interior = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2F5597")),
                                ScatterHeight = 5,
                                ScatterWidth = 5,
                                Padding = new Thickness(5),
                                EnableAnimation = false,
                                AnimationDuration = new TimeSpan(0, 0, 1),
                                Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FAFAFA")),
                                ShowTooltip = true,

                                ItemsSource = main.calibrationDottyData[keyData],
                                XBindingPath = "value",
                                YBindingPath = "evaluation"
                            };

                            chart.Series.Add(applicableData);

                            plots.Add(chart);

                        }

                        foreach (SfChart chart in plots)
                        {
                            main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyStackPannel.Children.Add(chart);
                        }

                        //Force update UI
                        main.uiCalibration.uiCalibrationAutomatic.uiAutomaticDottyPlots.uiDottyStackPannel.UpdateLayout();

                        // Label colours default to the light-theme pair and switch to the dark
                        // pair when the navigation toggle is checked, and the chosen pair is
                        // passed to updateDottyColoursLazy once the charts are laid out.
                        // IsChecked! assumes the toggle is not in its null state, since .Value on
                        // null throws.
                        string blackLabels = settings.lightBlackText;
                        string primaryLabels = settings.lightPrimaryText;
                        if (main.uiNavigationArea.uiToggleButton.IsChecked!.Value)
                        {
                            primaryLabels = settings.darkPrimaryText;
                            blackLabels = settings.darkBlackText;
                        }
                        main.uiNavigationArea.updateDottyColoursLazy(blackLabels,primaryLabels);
                    });
                });
            });
        }

        #endregion Automatic Calibration Dotty Plots Load Module

        #region Settings File Module

        /// <summary>
        /// Gets settings saved in the spt-theme.conf file
        /// </summary>
        public static void setThemeFromSettingsFile()
        {

            // If the settings file doesnt exists, override its contents to something that allows software to start
            if (!File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\spt-theme.conf"))
            {
                // On first run the folder is created and the file is seeded with "light", so the
                // read below always finds a file.
                create_path(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox");
                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\spt-theme.conf",
                    "light");
            }

            // The file is read on the calling thread; only the control update goes through the
            // dispatcher.
            var themeFromFile = File.ReadAllText(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\spt-theme.conf");

            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;
                // This is an exact string comparison, so any content other than exactly "light",
                // including "Light" or "light" followed by a newline, checks the toggle and
                // selects dark mode.
                main.uiNavigationArea.uiToggleButton.IsChecked = themeFromFile != "light";
                if (main.uiNavigationArea.uiToggleButton.IsChecked!.Value)
                {
                    // Fresh argument objects are passed to the mode handlers; the toggle state set
                    // just above decides which handler runs.
                    main.uiNavigationArea.turnOnDarkMode(new(), new());
                }
                else
                {
                    main.uiNavigationArea.turnOnLightMode(new(), new());
                }

            });
        }

        #endregion Settings File Module

        #region Recent Projects Module

        /// <summary>
        /// Loads all recent projects in an observable collection
        /// </summary>
        /// <returns>An observable collection of the recent projects</returns>
        public static ObservableCollection<dataStructures.recent_project> loadRecentProjects()
        {
            // Starts empty so that every failure path below can return a usable empty collection.
            ObservableCollection<dataStructures.recent_project> recent = new();

            // A missing file, as on first run, means there are no recents.
            if (!File.Exists(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                    "\\SWATPlusToolbox\\spt-recents.dll"))
            {
                return recent;
            }

            // The file holds the YAML written by saveRecentProjects despite its extension; a file
            // that cannot be read or parsed yields the empty collection rather than an error.
            try
            {
                using (var reader =
                       new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                        "\\SWATPlusToolbox\\spt-recents.dll"))
                {
                    var deserializer = new DeserializerBuilder().Build();

                    // The deserializer is built with default settings, matching the default
                    // Serializer used when saving, so member names map one to one.
                    recent = (ObservableCollection<dataStructures.recent_project>)deserializer.Deserialize(reader,
                        typeof(ObservableCollection<dataStructures.recent_project>));
                }
            }
            catch (Exception)
            {
                return recent;
            }

            // A null result is replaced with an empty collection; otherwise entries are ordered
            // newest first by last_modified. No five-entry cap is applied here;
            // updateRecentProjects applies it before its next save.
            if (recent != null)
                recent = new ObservableCollection<dataStructures.recent_project>(
                    recent.OrderByDescending(i => i.last_modified));
            else recent = new ObservableCollection<dataStructures.recent_project>();

            return recent;
        }

        /// <summary>
        /// Saves the collection of recent projects to a YML file for future use.
        /// </summary>
        /// <param name="recentProjects">An observable collection of the recent projects</param>
        public static void saveRecentProjects(ObservableCollection<dataStructures.recent_project> recentProjects)
        {
            // Makes sure the folder exists before the writer opens the file inside it.
            create_path(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox");
            // Passing false for append truncates the file, so each save replaces the whole list;
            // I/O errors are not caught here.
            using (var writer =
                   new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                    "\\SWATPlusToolbox\\spt-recents.dll", false))
            {
                var serializer = new Serializer();
                serializer.Serialize(writer, recentProjects);
            }
        }

        #endregion
    }
}
