using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Reads the average annual output in the current scenario's TxtInOut into check.landuse,
        /// fills the land use pickers of the check pages and draws the pages and the Overview. It
        /// runs at the end of a run, when a project is opened and when the current scenario
        /// changes. When the TxtInOut holds no basin water balance (the scenario has not been run,
        /// or no project is open), the scenario keeps no results and the pages are cleared, so
        /// no earlier project's or scenario's results stay on them.
        /// </summary>
        public static void loadModelCheckResults()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow main = (MainWindow)Application.Current.MainWindow;
                string txtInOutPath = currentTxtInOutPath(main);
                dataStructures.scenario_properties scenario = txtInOutPath == null ? null : main.current_project.scenario[main.current_project.current_scenario];

                Dictionary<string, dataStructures.landuseData> landuse = txtInOutPath == null ? new Dictionary<string, dataStructures.landuseData>() :
                    readModelCheckResults(txtInOutPath, main.wbIndexing, main.nbIndexing, main.pwIndexing, main.lsIndexing,
                        main.aquIndexing, main.chaSdIndexing, main.hruDataLookup);

                if (!landuse.ContainsKey("Overall"))
                {
                    if (scenario != null) scenario.check = null;
                    clearModelCheckPages(main);
                    main.uiModelCheck.uiOverview.drawOverview();
                    return;
                }
                scenario.check = new dataStructures.model_check { landuse = landuse };

                // "Overall" first, then each category of the land uses that have results
                List<string> categories = new List<string> { "Overall" };
                foreach (string code in landuse.Keys)
                {
                    if (code != "Overall" && main.bgCatLandUseLookup.ContainsKey(code) && !categories.Contains(main.bgCatLandUseLookup[code].category))
                    {
                        categories.Add(main.bgCatLandUseLookup[code].category);
                    }
                }
                foreach (System.Windows.Controls.ComboBox picker in new[] { main.uiModelCheck.uiHydrology.uiLandUseSelection, main.uiModelCheck.uiNutrients.uiLandUseSelection, main.uiModelCheck.uiPlants.uiLandUseSelection })
                {
                    picker.Items.Clear();
                    foreach (string category in categories) picker.Items.Add(category);
                    picker.SelectedIndex = 0;
                }
                foreach (System.Windows.Controls.ComboBox picker in new[] { main.uiModelCheck.uiHydrology.uiLandUseSubSelection, main.uiModelCheck.uiNutrients.uiLandUseSubSelection, main.uiModelCheck.uiPlants.uiLandUseSubSelection })
                {
                    picker.Items.Clear();
                    picker.IsEnabled = false;
                }

                main.uiModelCheck.uiOverview.drawOverview();
                main.uiModelCheck.uiHydrology.drawHydrologicalCycle();
                main.uiModelCheck.uiNutrients.drawNutrientCycle();
                main.uiModelCheck.uiSediments.drawSediments();
                main.uiModelCheck.uiPlants.drawPlants();
            });
        }

        /// <summary>
        /// The full path of the current scenario's TxtInOut, or null when no project is open.
        /// </summary>
        internal static string currentTxtInOutPath(MainWindow main)
        {
            dataStructures.project prj = main.current_project;
            if (prj?.project_name == null) return null;
            return algorithms.sensitivityRun.scenarioTxtInOut(prj, prj.current_scenario);
        }

        /// <summary>
        /// The model check results of the current scenario, or null when it has none (the check
        /// pages then draw nothing, whatever switch or picker is used).
        /// </summary>
        internal static Dictionary<string, dataStructures.landuseData> currentModelCheckResults(MainWindow main)
        {
            dataStructures.project prj = main.current_project;
            if (prj?.project_name == null) return null;
            Dictionary<string, dataStructures.landuseData> landuse = prj.scenario[prj.current_scenario].check?.landuse;
            return landuse != null && landuse.ContainsKey("Overall") ? landuse : null;
        }

        /// <summary>
        /// The window's land use lookup (code to category and subcategory). Kept out of the
        /// methods that use it so they compile without the window's types.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Dictionary<string, dataStructures.landuseLookups> windowLandUseLookup()
        {
            return Application.Current.Dispatcher.Invoke(() => ((MainWindow)Application.Current.MainWindow).bgCatLandUseLookup);
        }

        /// <summary>
        /// Puts the hydrology, nutrients, sediments and land use pages back as a new window shows
        /// them: the plain pictures, no figures, warnings, land use choices or HRUs.
        /// </summary>
        private static void clearModelCheckPages(MainWindow main)
        {
            views.controls.check.hydrology hydrology = main.uiModelCheck.uiHydrology;
            views.controls.check.nutrients nutrients = main.uiModelCheck.uiNutrients;
            views.controls.check.sediments sediments = main.uiModelCheck.uiSediments;
            views.controls.check.landUse plants = main.uiModelCheck.uiPlants;

            string dark = main.uiNavigationArea.uiToggleButton.IsChecked == true ? "Dark" : "";
            System.Windows.Media.ImageSource plain(string page) =>
                new System.Windows.Media.Imaging.BitmapImage(new Uri($@"{settings.AppBaseDirectory}\\assets\\check\\{page}Plain{dark}.sbg", UriKind.Absolute));
            hydrology.uiCheckHydrologyImage.ImageSource = plain("hydrology");
            nutrients.uiCheckNutrientsImage.ImageSource = plain("nutrients");
            sediments.uiCheckSedimentsImage.ImageSource = plain("sediments");
            plants.uiCheckPlantsImage.ImageSource = plain("landuse");

            foreach (System.Windows.Controls.ColumnDefinition column in new[] { hydrology.uiWarningsColumn, nutrients.uiWarningsColumn, sediments.uiWarningsColumn, plants.uiWarningsColumn })
            {
                column.Width = new GridLength(0, GridUnitType.Star);
            }
            foreach (System.Windows.Controls.ListBox warnings in new[] { hydrology.uiListBoxWarningText, nutrients.uiListBoxWarningText, sediments.uiListBoxWarningText, plants.uiListBoxWarningText })
            {
                warnings.Items.Clear();
            }
            foreach (System.Windows.Controls.ComboBox picker in new[] { hydrology.uiLandUseSelection, nutrients.uiLandUseSelection, plants.uiLandUseSelection,
                hydrology.uiLandUseSubSelection, nutrients.uiLandUseSubSelection, plants.uiLandUseSubSelection })
            {
                picker.Items.Clear();
            }
            foreach (System.Windows.Controls.ComboBox picker in new[] { hydrology.uiLandUseSubSelection, nutrients.uiLandUseSubSelection, plants.uiLandUseSubSelection })
            {
                picker.IsEnabled = false;
            }

            foreach (System.Windows.Controls.TextBlock figure in new[] { hydrology.uiEtToPrecip, hydrology.uiDeepRechargeToPrecip, hydrology.uiFlowToPrecip,
                hydrology.uiBaseflowToTotalFlow, hydrology.uiSurfaceToTotal, hydrology.uiPercolationToPrecip,
                sediments.uiUplandSedimentYield, sediments.uiInstreamSedimentChange, sediments.uiChannelErosion, sediments.uiChannelDeposition })
            {
                figure.Text = "";
            }
            foreach (System.Windows.Controls.TextBlock figure in new[] { nutrients.uiTotalNLoss, nutrients.uiOrganicN, nutrients.uiNitrateSurfaceRunoff,
                nutrients.uiNitrateLateralFlow, nutrients.uiSolubilityRatioInRunoff, nutrients.uiTotalPLoss, nutrients.uiOrganicP,
                nutrients.uiSolublePSurfaceRunoff, nutrients.uiSolubilityRatioInRunOff })
            {
                figure.Text = "0.000";
            }
            foreach (System.Windows.Controls.TextBlock figure in new[] { plants.uiTmpSTRS, plants.uiWatSTRS, plants.uiNitSTRS, plants.uiPhoSTRS, plants.uiSoiSTRS })
            {
                figure.Text = "-";
            }

            views.controls.check.landUse.HruDataList.Clear();
            plants.uiManagementEvents.Visibility = Visibility.Collapsed;
            plants.uiManagementEventsCard.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Builds the model check results from the average annual tables in txtInOutPath: one entry
        /// per land use code (the area-weighted average of its HRUs in hru_wb_aa, hru_nb_aa, hru_pw_aa
        /// and hru_ls_aa, HRU to land use and area from hruLookup) and "Overall" (basin_wb_aa,
        /// basin_nb_aa, basin_pw_aa, basin_ls_aa, basin_sd_cha_aa). Every entry carries the basin
        /// aquifer figures of basin_aqu_aa and empty "wb", "nb", "plants" and "sed" warning lists.
        /// The indexing dictionaries give the column of each name (config/check/*.sconf). Returns an
        /// empty dictionary when basin_wb_aa.txt holds no row.
        /// </summary>
        public static Dictionary<string, dataStructures.landuseData> readModelCheckResults(string txtInOutPath,
            Dictionary<string, int> wbIndexing, Dictionary<string, int> nbIndexing, Dictionary<string, int> pwIndexing,
            Dictionary<string, int> lsIndexing, Dictionary<string, int> aquIndexing, Dictionary<string, int> chaSdIndexing,
            Dictionary<int, dataStructures.hru> hruLookup)
        {
            Dictionary<string, dataStructures.landuseData> results = new Dictionary<string, dataStructures.landuseData>();

            double[] basinWb = readAverageAnnualRows(Path.Combine(txtInOutPath, "basin_wb_aa.txt")).Values.LastOrDefault();
            if (basinWb == null) return results;
            double[] basinAqu = readAverageAnnualRows(Path.Combine(txtInOutPath, "basin_aqu_aa.txt")).Values.LastOrDefault();
            double[] basinCha = readAverageAnnualRows(Path.Combine(txtInOutPath, "basin_sd_cha_aa.txt")).Values.LastOrDefault();

            // HRU rows by HRU number, one table each
            Dictionary<int, double[]>[] hruTables = new[] { "hru_wb_aa.txt", "hru_nb_aa.txt", "hru_pw_aa.txt", "hru_ls_aa.txt" }
                .Select(f => readAverageAnnualRows(Path.Combine(txtInOutPath, f))).ToArray();

            double basinArea = hruLookup.Values.Sum(h => h.area);
            dataStructures.landuseData overall = checkEntry("Overall", basinArea, basinWb,
                readAverageAnnualRows(Path.Combine(txtInOutPath, "basin_nb_aa.txt")).Values.LastOrDefault(),
                readAverageAnnualRows(Path.Combine(txtInOutPath, "basin_pw_aa.txt")).Values.LastOrDefault(),
                readAverageAnnualRows(Path.Combine(txtInOutPath, "basin_ls_aa.txt")).Values.LastOrDefault(),
                basinAqu, wbIndexing, nbIndexing, pwIndexing, lsIndexing, aquIndexing);
            overall.maxUplandSedYield = hruTables[3].Values.Select(row => checkValue(row, lsIndexing, "sedyld")).DefaultIfEmpty(0).Max();

            // in-stream sediment of the basin's channels, tons over the basin area (t/ha)
            if (basinCha != null && basinArea > 0)
            {
                overall.sed_in = checkValue(basinCha, chaSdIndexing, "sed_in") / basinArea;
                overall.sed_out = checkValue(basinCha, chaSdIndexing, "sed_out") / basinArea;
                if (overall.sed_in > 0)
                {
                    overall.chaErosion = Math.Max(overall.sed_out - overall.sed_in, 0) / overall.sed_in * 100;
                    overall.chaDeposition = Math.Max(overall.sed_in - overall.sed_out, 0) / overall.sed_in * 100;
                }
            }
            results["Overall"] = overall;

            // the HRUs of the water balance table by land use
            Dictionary<string, List<int>> landuseHrus = new Dictionary<string, List<int>>();
            foreach (int hruId in hruTables[0].Keys)
            {
                if (!hruLookup.TryGetValue(hruId, out dataStructures.hru hru) || hru.landuse == null) continue;
                if (!landuseHrus.ContainsKey(hru.landuse)) landuseHrus[hru.landuse] = new List<int>();
                landuseHrus[hru.landuse].Add(hruId);
            }

            foreach (string code in landuseHrus.Keys)
            {
                // area-weighted average row of each table over the land use's HRUs in it
                double[][] averaged = hruTables.Select(table =>
                {
                    List<int> present = landuseHrus[code].Where(table.ContainsKey).ToList();
                    double presentArea = present.Sum(id => hruLookup[id].area);
                    if (presentArea == 0) return null;
                    double[] average = new double[present.Min(id => table[id].Length)];
                    foreach (int id in present)
                    {
                        for (int k = 0; k < average.Length; k++) average[k] += table[id][k] * hruLookup[id].area / presentArea;
                    }
                    return average;
                }).ToArray();

                results[code] = checkEntry(code, landuseHrus[code].Sum(id => hruLookup[id].area), averaged[0], averaged[1], averaged[2], averaged[3], basinAqu,
                    wbIndexing, nbIndexing, pwIndexing, lsIndexing, aquIndexing);
            }

            return results;
        }

        /// <summary>
        /// One model check entry from a water balance, nutrient balance, plant/weather, losses and
        /// aquifer row (a null row leaves its figures at 0), with the ratios and nutrient losses
        /// worked out from them and empty warning lists.
        /// </summary>
        private static dataStructures.landuseData checkEntry(string code, double area, double[] wb, double[] nb, double[] pw, double[] ls, double[] aqu,
            Dictionary<string, int> wbIndexing, Dictionary<string, int> nbIndexing, Dictionary<string, int> pwIndexing,
            Dictionary<string, int> lsIndexing, Dictionary<string, int> aquIndexing)
        {
            dataStructures.landuseData entry = new dataStructures.landuseData { code = code, area = area };
            foreach (string topic in new[] { "wb", "nb", "plants", "sed" })
            {
                entry.warnings[topic] = new ObservableCollection<string>();
            }

            if (wb != null)
            {
                entry.precip = checkValue(wb, wbIndexing, "precip");
                entry.snofall = checkValue(wb, wbIndexing, "snofall");
                entry.surq_gen = checkValue(wb, wbIndexing, "surq_gen");
                entry.latq = checkValue(wb, wbIndexing, "latq");
                entry.wateryld = checkValue(wb, wbIndexing, "wateryld");
                entry.perc = checkValue(wb, wbIndexing, "perc");
                entry.sw_init = checkValue(wb, wbIndexing, "sw_init");
                entry.sw_final = checkValue(wb, wbIndexing, "sw_final");
                entry.et = checkValue(wb, wbIndexing, "et");
                entry.eplant = checkValue(wb, wbIndexing, "eplant");
                entry.esoil = checkValue(wb, wbIndexing, "esoil");
                entry.cn = checkValue(wb, wbIndexing, "cn");
                entry.pet = checkValue(wb, wbIndexing, "pet");
                entry.qtile = checkValue(wb, wbIndexing, "qtile");
                entry.irr = checkValue(wb, wbIndexing, "irr");
                entry.surq_cha = checkValue(wb, wbIndexing, "surq_cha");
                entry.surq_res = checkValue(wb, wbIndexing, "surq_res");
                entry.latq_cha = checkValue(wb, wbIndexing, "latq_cha");
                entry.latq_res = checkValue(wb, wbIndexing, "latq_res");
            }

            if (aqu != null)
            {
                entry.aqu_flo = checkValue(aqu, aquIndexing, "flo");
                entry.aqu_dep_wt = checkValue(aqu, aquIndexing, "dep_wt");
                entry.aqu_stor = checkValue(aqu, aquIndexing, "stor");
                entry.aqu_rchrg = checkValue(aqu, aquIndexing, "rchrg");
                entry.aqu_seep = checkValue(aqu, aquIndexing, "seep");
                entry.aqu_revap = checkValue(aqu, aquIndexing, "revap");
                entry.aqu_flo_cha = checkValue(aqu, aquIndexing, "flo_cha");
                entry.aqu_flo_res = checkValue(aqu, aquIndexing, "flo_res");
                entry.aqu_flo_ls = checkValue(aqu, aquIndexing, "flo_ls");
            }

            if (pw != null)
            {
                entry.lai = checkValue(pw, pwIndexing, "lai");
                entry.bioms = checkValue(pw, pwIndexing, "bioms");
                entry.yield = checkValue(pw, pwIndexing, "yield");
                entry.residue = checkValue(pw, pwIndexing, "residue");
                entry.pplnt = checkValue(pw, pwIndexing, "pplnt");
                entry.nplt = checkValue(pw, pwIndexing, "nplt");
                entry.strsw = checkValue(pw, pwIndexing, "strsw");
                entry.strsa = checkValue(pw, pwIndexing, "strsa");
                entry.strstmp = checkValue(pw, pwIndexing, "strstmp");
                entry.strsn = checkValue(pw, pwIndexing, "strsn");
                entry.strsp = checkValue(pw, pwIndexing, "strsp");
                entry.percn = checkValue(pw, pwIndexing, "percn");
            }

            if (nb != null)
            {
                entry.grzn = checkValue(nb, nbIndexing, "grzn");
                entry.grzp = checkValue(nb, nbIndexing, "grzp");
                entry.lab_min_p = checkValue(nb, nbIndexing, "lab_min_p");
                entry.act_sta_p = checkValue(nb, nbIndexing, "act_sta_p");
                entry.fertn = checkValue(nb, nbIndexing, "fertn");
                entry.fertp = checkValue(nb, nbIndexing, "fertp");
                entry.fixn = checkValue(nb, nbIndexing, "fixn");
                entry.denit = checkValue(nb, nbIndexing, "denit");
                entry.act_nit_n = checkValue(nb, nbIndexing, "act_nit_n");
                entry.act_sta_n = checkValue(nb, nbIndexing, "act_sta_n");
                entry.org_lab_p = checkValue(nb, nbIndexing, "org_lab_p");
                entry.rsd_nitorg_n = checkValue(nb, nbIndexing, "rsd_nitorg_n");
                entry.rsd_laborg_p = checkValue(nb, nbIndexing, "rsd_laborg_p");
                entry.no3atmo = checkValue(nb, nbIndexing, "no3atmo");
                entry.nh4atmo = checkValue(nb, nbIndexing, "nh4atmo");
                entry.nuptake = checkValue(nb, nbIndexing, "nuptake");
                entry.puptake = checkValue(nb, nbIndexing, "puptake");
                // active organic N to nitrate is the mineralization the nutrient cycle shows
                entry.mineralization = entry.act_nit_n;
            }

            if (ls != null)
            {
                entry.sedyld = checkValue(ls, lsIndexing, "sedyld");
                entry.sedorgn = checkValue(ls, lsIndexing, "sedorgn");
                entry.sedorgp = checkValue(ls, lsIndexing, "sedorgp");
                entry.surqno3 = checkValue(ls, lsIndexing, "surqno3");
                entry.lat3no3 = checkValue(ls, lsIndexing, "lat3no3");
                entry.surqsolp = checkValue(ls, lsIndexing, "surqsolp");
            }

            // nutrient losses from the landscape: the total is the sum of the parts listed, the
            // solubility ratio the dissolved share of it
            entry.nLossesOrgN = entry.sedorgn;
            entry.nLossesSurfaceRunoff = entry.surqno3;
            entry.nLossesLateralFlow = entry.lat3no3;
            entry.nLossesTotalLoss = entry.sedorgn + entry.surqno3 + entry.lat3no3;
            entry.nLossesSolubilityRatio = entry.nLossesTotalLoss > 0 ? (entry.surqno3 + entry.lat3no3) / entry.nLossesTotalLoss : 0;
            entry.pLossesOrgP = entry.sedorgp;
            entry.pLossesSurfaceRunoff = entry.surqsolp;
            entry.pLossesTotalLoss = entry.sedorgp + entry.surqsolp;
            entry.pLossesSolubilityRatio = entry.pLossesTotalLoss > 0 ? entry.surqsolp / entry.pLossesTotalLoss : 0;

            setWaterBalanceRatios(entry);
            return entry;
        }

        /// <summary>
        /// The water balance ratios of an entry (or of an average) from its figures.
        /// </summary>
        public static void setWaterBalanceRatios(dataStructures.landuseData entry)
        {
            entry.percoToPrecip = entry.perc / entry.precip;
            entry.seepToPrecip = entry.aqu_seep / entry.precip;
            entry.totalFlowToPrecip = (entry.surq_gen + entry.latq + entry.aqu_flo_cha) / entry.precip;
            entry.etToPrecip = entry.et / entry.precip;
            entry.baseflowToTotal = entry.aqu_flo_cha / (entry.surq_gen + entry.latq + entry.aqu_flo_cha);
            entry.surfaceflowToTotal = entry.surq_gen / (entry.surq_gen + entry.latq + entry.aqu_flo_cha);
        }

        /// <summary>
        /// The data rows of an average annual output table (a title, column names and units, then
        /// "jday mon day yr unit gis_id name values..."), keyed by the unit number, each column read
        /// as a number (the name column, and a field the model could not print such as "*****",
        /// read as 0); the last row of a unit wins. A missing file gives no rows.
        /// </summary>
        private static Dictionary<int, double[]> readAverageAnnualRows(string filePath)
        {
            Dictionary<int, double[]> rows = new Dictionary<int, double[]>();
            if (!File.Exists(filePath)) return rows;
            foreach (string line in File.ReadLines(filePath).Skip(3))
            {
                string[] values = splitStringBySpace(line);
                if (values.Length > 7 && int.TryParse(values[4], out int unit))
                {
                    rows[unit] = values.Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : 0).ToArray();
                }
            }
            return rows;
        }

        /// <summary>
        /// The variables the Overview's summary chart offers, by the name its picker shows, each
        /// read from the check results of a land use (units as the model prints them).
        /// </summary>
        public static readonly IReadOnlyList<(string name, Func<dataStructures.landuseData, double> value)> overviewChartVariables =
            new List<(string name, Func<dataStructures.landuseData, double> value)>
            {
                ("Precipitation (mm)", l => l.precip),
                ("Surface runoff (mm)", l => l.surq_gen),
                ("Lateral flow (mm)", l => l.latq),
                ("Percolation (mm)", l => l.perc),
                ("Water yield (mm)", l => l.wateryld),
                ("Evapotranspiration (mm)", l => l.et),
                ("Potential evapotranspiration (mm)", l => l.pet),
                ("Irrigation (mm)", l => l.irr),
                ("Curve number", l => l.cn),
                ("Sediment yield (t/ha)", l => l.sedyld),
                ("Nitrogen fertilizer (kg/ha)", l => l.fertn),
                ("Phosphorus fertilizer (kg/ha)", l => l.fertp),
                ("Nitrogen uptake (kg/ha)", l => l.nuptake),
                ("Phosphorus uptake (kg/ha)", l => l.puptake),
                ("Total nitrogen loss (kg/ha)", l => l.nLossesTotalLoss),
                ("Total phosphorus loss (kg/ha)", l => l.pLossesTotalLoss),
                ("Biomass (kg/ha)", l => l.bioms),
                ("Yield (kg/ha)", l => l.yield),
                ("Water stress days", l => l.strsw),
                ("Nitrogen stress days", l => l.strsn),
            };

        /// <summary>
        /// The Overview's summary chart: one point per land use of the check results (by code, in
        /// code order; "Overall" left out) with its value of the named variable of
        /// overviewChartVariables. No results or an unknown variable give no points.
        /// </summary>
        public static List<dataStructures.overviewPoint> landuseSummaryPoints(Dictionary<string, dataStructures.landuseData> results, string variable)
        {
            Func<dataStructures.landuseData, double> read = overviewChartVariables.FirstOrDefault(v => v.name == variable).value;
            if (results == null || read == null) return new List<dataStructures.overviewPoint>();
            return results.Where(r => r.Key != "Overall").OrderBy(r => r.Key, StringComparer.Ordinal)
                .Select(r => new dataStructures.overviewPoint { name = r.Key, value = read(r.Value) }).ToList();
        }

        /// <summary>
        /// The Overview's HRU composition: the HRU area (hruLookup, from hru.con) per land use, or
        /// per soil (the soil column of hru-data.hru in txtInOutPath) when bySoil is set, largest
        /// first. HRUs without a land use, or without a soil in hru-data.hru, are left out.
        /// </summary>
        public static List<dataStructures.overviewPoint> hruCompositionPoints(string txtInOutPath, Dictionary<int, dataStructures.hru> hruLookup, bool bySoil)
        {
            // hru-data.hru: a title, the column names, then "id name topo hydro soil lu_mgt ..."
            Dictionary<int, string> soils = new Dictionary<int, string>();
            string hruDataPath = txtInOutPath == null ? null : Path.Combine(txtInOutPath, "hru-data.hru");
            if (bySoil && File.Exists(hruDataPath))
            {
                foreach (string line in File.ReadLines(hruDataPath).Skip(2))
                {
                    string[] values = splitStringBySpace(line);
                    if (values.Length > 4 && int.TryParse(values[0], out int id)) soils[id] = values[4];
                }
            }

            Dictionary<string, double> areas = new Dictionary<string, double>();
            foreach (KeyValuePair<int, dataStructures.hru> hru in hruLookup ?? new Dictionary<int, dataStructures.hru>())
            {
                string group = bySoil ? (soils.TryGetValue(hru.Key, out string soil) ? soil : null) : hru.Value.landuse;
                if (group == null) continue;
                areas[group] = areas.TryGetValue(group, out double area) ? area + hru.Value.area : hru.Value.area;
            }
            return areas.OrderByDescending(a => a.Value).ThenBy(a => a.Key, StringComparer.Ordinal)
                .Select(a => new dataStructures.overviewPoint { name = a.Key, value = a.Value }).ToList();
        }

        /// <summary>
        /// The Overview's model summary, worded as the Word report words it: the executable
        /// version, the run period, the warm-up years, the weather method, the total model area
        /// (km2) and the HRU, LSU and aquifer counts, in that order. A missing count (no
        /// object.cnt) or run options read "-".
        /// </summary>
        public static string[] modelSummaryLines(dataStructures.model_overview_data counts, string weatherMethod, dataStructures.run_options run, string exeVersion)
        {
            return new[]
            {
                "SWAT+ Version: " + (string.IsNullOrEmpty(exeVersion) ? "None" : exeVersion),
                "Simulation Period: " + (run == null ? "-" : $"{run.run_date_start:yyyy-MM-dd} to {run.run_date_end:yyyy-MM-dd}"),
                "Warm-up Period: " + (run == null ? "-" : $"{run.run_warmup} Years"),
                "Weather Method: " + (string.IsNullOrEmpty(weatherMethod) ? "-" : weatherMethod),
                "Total Model Area: " + (counts == null ? "-" : $"{counts.totalArea} km2"),
                "HRUs: " + (counts == null ? "-" : $"{counts.hruCount}"),
                "LSUs: " + (counts == null ? "-" : $"{counts.lsusCount}"),
                "Aquifers: " + (counts == null ? "-" : $"{counts.subbasinsCount}"),
            };
        }

        /// <summary>
        /// The value of the named column of a row (0 past the end of the row).
        /// </summary>
        private static double checkValue(double[] row, Dictionary<string, int> indexing, string name)
        {
            return indexing[name] < row.Length ? row[indexing[name]] : 0;
        }
    }
}
