/*
 * Reads plain-text tables from the active scenario's TxtInOut folder and turns them into in-memory
 * objects: land-use rows and decision tables go into the main window's lookups, while management
 * schedules, reservoirs and plant communities come back as dictionaries keyed by name. Each parser
 * does its work inside a synchronous Dispatcher.Invoke on the UI thread, builds every path from
 * the current project's base path plus the active scenario's folder, and starts reading at the
 * third line of each file. Within parseManagement the decision tables are parsed before
 * management.sch, because schedule lines clone tables out of decisionTablesLookUp by name. The
 * remaining helpers remove decision tables by name, count a table's alternatives and build
 * readable condition text through the window's friendlyName map.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.IO;
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls.Primitives;
using static SWATPlusToolbox.MainWindow;
using System.Security.Cryptography;
using System.Net.Http;
using System.Text.Json;
using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Intrinsics.X86;
using System.Collections.ObjectModel;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Returns the schedules from management.sch keyed by schedule name, and as a side effect
        /// rebuilds win.landuseDataLookup and win.decisionTablesLookUp. The dictionary is filled
        /// inside the dispatched delegate, and Invoke blocks until that delegate finishes, so it is
        /// complete when returned.
        /// </summary>
        public static Dictionary<string, managementEntry> parseManagement()
        {
            Dictionary<string, managementEntry> managementEntries = new Dictionary<string, managementEntry>();
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow win = (MainWindow)System.Windows.Application.Current.MainWindow;
                // Both lookups are emptied first, so entries from a previously loaded scenario do
                // not survive a reload.
                win.landuseDataLookup.Clear();
                win.decisionTablesLookUp.Clear();
                // Keys are "lum" and "res_rel"; each key is later copied into decisionTable.type,
                // so it records which file a table came from.
                Dictionary<string, string[]> currentDtls = new Dictionary<string, string[]>();
                // landuse.lum is read without an existence check, unlike management.sch and the
                // two .dtl files below.
                string[] landuseLum = toolboxFunctions.read_from(win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/landuse.lum");
                // An empty array makes the schedule loop further down do nothing when
                // management.sch is absent.
                string[] managementSch = new string[0];
                if (File.Exists(win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/management.sch"))
                {
                    managementSch = toolboxFunctions.read_from(win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/management.sch");
                }

                string pathToLumDtl = win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/lum.dtl";
                string pathToResRelDtl = win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/res_rel.dtl";

                if (File.Exists(pathToLumDtl))
                {
                    string[] lum = toolboxFunctions.read_from(pathToLumDtl);
                    currentDtls.Add("lum", lum);
                }

                if (File.Exists(pathToResRelDtl))
                {
                    string[] res = toolboxFunctions.read_from(pathToResRelDtl);
                    currentDtls.Add("res_rel", res);
                }

                // Index 2 skips the two header lines. Each row must have at least 14
                // whitespace-separated fields, or split[13] throws. The "_lum" suffix is removed
                // to form the key, e.g. "agrl_lum" becomes "agrl", and a later row with the same
                // resulting name replaces the earlier one.
                for (int i = 2; i < landuseLum.Length; i++)
                {
                    string[] split = toolboxFunctions.splitStringBySpace(landuseLum[i]);
                    string name = split[0].Replace("_lum", "");

                    win.landuseDataLookup[name] = new();
                    win.landuseDataLookup[name].name = name;
                    win.landuseDataLookup[name].cal_group = split[1];
                    win.landuseDataLookup[name].plnt_com = split[2];
                    win.landuseDataLookup[name].mgt = split[3];
                    win.landuseDataLookup[name].cn2 = split[4];
                    win.landuseDataLookup[name].cons_prac = split[5];
                    win.landuseDataLookup[name].urban = split[6];
                    win.landuseDataLookup[name].urb_ro = split[7];
                    win.landuseDataLookup[name].ov_mann = split[8];
                    win.landuseDataLookup[name].tile = split[9];
                    win.landuseDataLookup[name].sep = split[10];
                    win.landuseDataLookup[name].vfs = split[11];
                    win.landuseDataLookup[name].grww = split[12];
                    win.landuseDataLookup[name].bmp = split[13];
                }

                // Each .dtl file is read as a small state machine: phase1 means the next line is a
                // table header, phase3 means rows are conditions, and phase4 means rows are
                // actions. Only the keyword header lines move between phases; the counts read from
                // a table header are decremented below but never end a phase.
                foreach (string section in currentDtls.Keys)
                {
                    bool phase1 = false;
                    bool phase2 = false;
                    bool phase3 = false;
                    bool phase4 = true;
                    string tableName = "";
                    double conditionCount = 0;
                    double alternativeCount = 0;
                    double actionCount = 0;

                    for (int i = 2; i < currentDtls[section].Length; i++)
                    {
                        string[] split = toolboxFunctions.splitStringBySpace(currentDtls[section][i]);
                        if (split.Length == 0)
                        {
                            continue;
                        }

                        // Keywords are matched case-insensitively, and two spellings are accepted
                        // for the variable column and for the name column.
                        bool isVar = split[0].ToLower() == "var" || split[0].ToLower() == "cond_var";
                        bool isName = split[0].ToLower() == "name" || split[0].ToLower() == "dtbl_name";
                        bool isActTyp = split[0].ToLower() == "act_typ";

                        // The condition column-heading line ("var obj ...") is skipped rather than
                        // parsed as data.
                        if (isVar && split[1].ToLower() == "obj")
                        {
                            continue;
                        }

                        // A "name conds ..." heading marks the start of a new table; all flags are
                        // reset so the next non-empty line is read as that table's header.
                        if (isName && split[1].ToLower() == "conds")
                        {
                            phase1 = true;
                            phase2 = false;
                            phase3 = false;
                            phase4 = false;
                            continue;
                        }

                        // Table header row: name, condition count, alternative count, action
                        // count. For "tbl 4 3 2" the table gets 3 alternatives, and the following
                        // rows are read as conditions until the act_typ heading. alternativeCount
                        // controls how many trailing columns each later row contributes.
                        if (phase1 && !phase2)
                        {
                            tableName = split[0];
                            phase2 = true;
                            phase1 = false;
                            phase3 = true;
                            conditionCount = double.Parse(split[1]);
                            alternativeCount = double.Parse(split[2]);
                            actionCount = double.Parse(split[3]);
                            // A table name that appears again, in the same file or in the other
                            // .dtl file, replaces the earlier entry in the lookup.
                            win.decisionTablesLookUp[tableName] = new decisionTable();
                            win.decisionTablesLookUp[tableName].name = tableName;
                            win.decisionTablesLookUp[tableName].type = section;
                            win.decisionTablesLookUp[tableName].conditions = new ObservableCollection<condition>();
                            win.decisionTablesLookUp[tableName].actions = new ObservableCollection<action>();
                            continue;
                        }

                        // The action column-heading line ("act_typ obj ...") ends the condition
                        // rows and switches to reading actions.
                        if (isActTyp && split[1].ToLower() == "obj")
                        {
                            phase4 = true;
                            phase3 = false;
                            continue;
                        }

                        // Condition row: six fixed fields, then one column per alternative
                        // starting at index 6, stored under keys starting at 1. With
                        // alternativeCount 3, split[6], split[7] and split[8] go to alts[1],
                        // alts[2] and alts[3]; a row with fewer columns throws. Numeric fields are
                        // parsed using the current culture's number format.
                        if (phase3)
                        {
                            condition cond = new condition();
                            cond.var = split[0];
                            cond.obj = split[1];
                            cond.obj_num = int.Parse(split[2]);
                            cond.lim_var = split[3];
                            cond.lim_op = split[4];
                            cond.lim_const = double.Parse(split[5]);

                            for (int a = 0; a < alternativeCount; a++)
                            {
                                cond.alts[a + 1] = split[6 + a];
                            }

                            conditionCount = conditionCount - 1;

                            win.decisionTablesLookUp[tableName].conditions.Add(cond);
                        }

                        // Action row: eight fixed fields, with the alternative columns starting at
                        // index 8 and stored under keys from 1 in the same way as for conditions.
                        // phase3 and phase4 are never both true after a heading line, so a row is
                        // read as only one kind.
                        if (phase4)
                        {
                            action act = new action();
                            act.act_typ = split[0];
                            act.obj = split[1];
                            act.obj_num = int.Parse(split[2]);
                            act.name = split[3];
                            act.option = split[4];
                            act.const1 = double.Parse(split[5]);
                            act.const2 = double.Parse(split[6]);
                            act.fp = split[7];

                            for (int a = 0; a < alternativeCount; a++)
                            {
                                act.alts[a + 1] = split[8 + a];
                            }

                            actionCount = actionCount - 1;

                            win.decisionTablesLookUp[tableName].actions.Add(act);
                        }
                    }
                }

                // management.sch is read as blocks. A header line opens a schedule and gives how
                // many operation lines and how many decision-table lines follow; manageName
                // carries that schedule to the lines after it.
                string manageName = "";
                int scheduleEntries = 0;
                int argumentEntries = 0;

                for (int i = 2; i < managementSch.Length; i++)
                {
                    string[] split = toolboxFunctions.splitStringBySpace(managementSch[i]);

                    int result;
                    // A line opens a new schedule only when it has exactly three fields and the
                    // last two parse as integers. For "mgt_01 5 1", five operation lines and one
                    // decision-table line follow. Operation lines have seven or more fields, so
                    // they never match.
                    bool shouldTreatAsValuePair = split.Length == 3 && int.TryParse(split[1], out result) && int.TryParse(split[2], out result);
                    // Both flags are computed from the counters before the line is handled.
                    // Decision-table lines are checked first, so a schedule's table references
                    // must come before its operation lines.
                    bool isArgumentEntry = argumentEntries > 0;
                    bool isScheduleEntry = scheduleEntries > 0;

                    if (shouldTreatAsValuePair)
                    {
                        string name = split[0];
                        manageName = name;
                        scheduleEntries = int.Parse(split[1]);
                        argumentEntries = int.Parse(split[2]);

                        managementEntries[name] = new managementEntry();
                        managementEntries[name].name = name;
                        managementEntries[name].decisionTables = new ObservableCollection<decisionTable>();
                        managementEntries[name].scheduleActions = new ObservableCollection<scheduleAction>();

                        continue;
                    }

                    // Decision-table line: the first field is the table name, and two optional
                    // fields default to "" when absent. The name must already exist in
                    // decisionTablesLookUp, or the indexer throws KeyNotFoundException. The
                    // schedule stores the object returned by DeepClone rather than the lookup's
                    // own instance.
                    if (isArgumentEntry)
                    {
                        string module = split[0];
                        string name = split.Length > 1 ? split[1] : null;
                        string option = split.Length > 2 ? split[2] : null;
                        ObservableCollection<string> thisArgs = new ObservableCollection<string>();

                        thisArgs.Add(name == null ? "" : name);
                        thisArgs.Add(option == null ? "" : option);

                        managementEntries[manageName].decisionTableArguments[module] = toolboxFunctions.DeepClone(thisArgs);

                        decisionTable dtl = toolboxFunctions.DeepClone(win.decisionTablesLookUp[module]);
                        managementEntries[manageName].decisionTables.Add(dtl);

                        argumentEntries = argumentEntries - 1;

                        continue;
                    }

                    // Operation line: operation, month, day, heat units, object, method and
                    // amount. Lines that match none of the three cases, such as extras after the
                    // counters reach zero, are ignored.
                    if (isScheduleEntry)
                    {
                        scheduleAction schAct = new scheduleAction();
                        schAct.operation = split[0];
                        schAct.mon = int.Parse(split[1]);
                        schAct.day = int.Parse(split[2]);
                        schAct.heatUnits = double.Parse(split[3]);
                        schAct.opObject = split[4];
                        schAct.opMethod = split[5];
                        schAct.opAmount = double.Parse(split[6]);

                        scheduleEntries = scheduleEntries - 1;

                        managementEntries[manageName].scheduleActions.Add(schAct);

                        continue;
                    }
                }
            });

            return managementEntries;
        }

        /// <summary>
        /// Builds reservoirs by joining hydrology.res, reservoir.res and reservoir.con. If any of
        /// the three files is missing, the return inside the delegate exits early and an empty
        /// dictionary is returned.
        /// </summary>
        public static Dictionary<string, reservoir> parseReservoirs()
        {
            Dictionary<string, reservoir> parsedReservoirs = new Dictionary<string, reservoir>();

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow win = (MainWindow)System.Windows.Application.Current.MainWindow;

                bool HasResParams = true;
                if (!File.Exists(win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/hydrology.res")) HasResParams = false;
                if (!File.Exists(win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/reservoir.res")) HasResParams = false;
                if (!File.Exists(win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout + "/reservoir.con")) HasResParams = false;
                if (!HasResParams) return;
                
                string pth = win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout;
                string[] resHyd = toolboxFunctions.read_from(pth + "/hydrology.res");
                string[] resRes = toolboxFunctions.read_from(pth + "/reservoir.res");
                string[] resCon = toolboxFunctions.read_from(pth + "/reservoir.con");

                Dictionary<string, reservoir> resHyd_stats = new Dictionary<string, reservoir>();
                Dictionary<string, reservoir> resRes_stats = new Dictionary<string, reservoir>();
                Dictionary<string, reservoir> resCon_stats = new Dictionary<string, reservoir>();

                // hydrology.res rows are keyed by their own name, which reservoir.res refers to
                // through its hyd field. Blank rows and rows with fewer than 11 fields are
                // skipped. Split with an empty separator array splits on any whitespace.
                for (int i = 2; i < resHyd.Length; i++)
                {
                    string line = resHyd[i].Trim();
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    string[] parts = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 11)
                        continue;

                    string name = parts[0];

                    reservoir res_entry = new reservoir
                    {
                        name = name,
                        yr_op = int.Parse(parts[1]),
                        mon_op = int.Parse(parts[2]),
                        area_ps = double.Parse(parts[3]),
                        vol_ps = double.Parse(parts[4]),
                        area_es = double.Parse(parts[5]),
                        vol_es = double.Parse(parts[6]),
                        k = double.Parse(parts[7]),
                        evap_co = double.Parse(parts[8]),
                        shp_co1 = double.Parse(parts[9]),
                        shp_co2 = double.Parse(parts[10])
                    };

                    resHyd_stats[name] = res_entry;
                }

                // reservoir.res rows give the id, the reservoir name and the names of its init,
                // hyd, rel, sed and nut records; rows with fewer than 7 fields are skipped.
                for (int i = 2; i < resRes.Length; i++)
                {
                    string line = resRes[i].Trim();
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    string[] parts = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 7)
                        continue;

                    int num = int.Parse(parts[0]);
                    string name = parts[1];

                    reservoir res_entry = new reservoir
                    {
                        id = num,
                        name = name,
                        init = parts[2],
                        hyd = parts[3],
                        rel = parts[4],
                        sed = parts[5],
                        nut = parts[6]
                    };

                    resRes_stats[name] = res_entry;
                }

                // reservoir.con rows have 13 fixed fields followed by out_tot groups of four:
                // object type, object id, hydrograph type and fraction. With out_tot 2, the groups
                // are parts 13–16 and 17–20.
                for (int i = 2; i < resCon.Length; i++)
                {
                    string line = resCon[i].Trim();
                    if (string.IsNullOrWhiteSpace(line))
                        continue;

                    string[] parts = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 13)
                        continue;

                    int num = int.Parse(parts[0]);
                    string name = parts[1];
                    int gis_id = int.Parse(parts[2]);
                    double area = double.Parse(parts[3]);
                    double lat = double.Parse(parts[4]);
                    double lon = double.Parse(parts[5]);
                    double elev = double.Parse(parts[6]);
                    int res = int.Parse(parts[7]);
                    string wst = parts[8];
                    int cst = int.Parse(parts[9]);
                    int ovfl = int.Parse(parts[10]);
                    int rule = int.Parse(parts[11]);
                    int out_tot = int.Parse(parts[12]);

                    // The connection entry has no name set; it is found later through the
                    // reservoir name used as its dictionary key.
                    reservoir res_entry = new reservoir
                    {
                        id = num,
                        gis_id = gis_id,
                        area = area,
                        lat = lat,
                        lon = lon,
                        elev = elev,
                        res = res,
                        wst = wst,
                        cst = cst,
                        ovfl = ovfl,
                        rule = rule,
                        out_tot = out_tot
                    };

                    // The loop stops at the first incomplete group. With 19 parts and out_tot 2,
                    // the second group starts at 17, and 17 + 3 >= 19 breaks, so only one outlet
                    // is kept.
                    int baseIndex = 13;
                    for (int k = 0; k < out_tot; k++)
                    {
                        int fieldIndex = baseIndex + (k * 4);
                        if (fieldIndex + 3 >= parts.Length)
                            break;

                        outObj outObj_entry = new outObj
                        {
                            obj_typ = parts[fieldIndex],
                            obj_id = int.Parse(parts[fieldIndex + 1]),
                            hyd_typ = parts[fieldIndex + 2],
                            frac = double.Parse(parts[fieldIndex + 3])
                        };
                        res_entry.outObj.Add(outObj_entry);
                    }

                    resCon_stats[name] = res_entry;
                }

                // reservoir.res decides which reservoirs are returned; rows that exist only in
                // hydrology.res or reservoir.con are dropped. Hydrology is joined through
                // target.hyd and connection data through the reservoir name, and the reservoir.res
                // objects themselves are filled in and returned.
                foreach (var kvp in resRes_stats)
                {
                    string name = kvp.Key;
                    reservoir target = kvp.Value;

                    if (resHyd_stats.TryGetValue(target.hyd, out reservoir fromHydrology))
                    {
                        target.yr_op = fromHydrology.yr_op;
                        target.mon_op = fromHydrology.mon_op;
                        target.area_ps = fromHydrology.area_ps;
                        target.vol_ps = fromHydrology.vol_ps;
                        target.area_es = fromHydrology.area_es;
                        target.vol_es = fromHydrology.vol_es;
                        target.k = fromHydrology.k;
                        target.evap_co = fromHydrology.evap_co;
                        target.shp_co1 = fromHydrology.shp_co1;
                        target.shp_co2 = fromHydrology.shp_co2;
                    }

                    if (resCon_stats.TryGetValue(name, out reservoir fromCon))
                    {
                        target.gis_id = fromCon.gis_id;
                        target.area = fromCon.area;
                        target.lat = fromCon.lat;
                        target.lon = fromCon.lon;
                        target.elev = fromCon.elev;
                        target.res = fromCon.res;
                        target.wst = fromCon.wst;
                        target.cst = fromCon.cst;
                        target.ovfl = fromCon.ovfl;
                        target.rule = fromCon.rule;
                        target.out_tot = fromCon.out_tot;
                        // Outlet objects are appended to the target's list, so the same outObj
                        // instances are shared with the connection entry.
                        foreach (outObj outObj in fromCon.outObj)
                        {
                            target.outObj.Add(outObj);
                        }
                    }

                    parsedReservoirs[name] = target;
                }
            });
            
            return parsedReservoirs;
        }

        /// <summary>
        /// The thread-pool task only marshals straight back to the UI thread, so loadShapeDatabases
        /// itself runs on the UI thread, and awaiting completes after it returns. Any option other
        /// than "mapData" does nothing.
        /// </summary>
        public async static Task asyncFire(string option = "mapData")
        {
            await Task.Run(() =>
            {
                switch (option)
                {
                    case "mapData":
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            MainWindow win = (MainWindow)System.Windows.Application.Current.MainWindow;
                            win.uiParameters.loadShapeDatabases(true, true, true);
                        });
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Reads plant.ini, where a community line (name, plant count, initial rotation year) is
        /// followed by its member lines; communities are keyed by name. No File.Exists check is
        /// made here; a null or empty result from read_from yields an empty dictionary.
        /// </summary>
        public static Dictionary<string, plantCommunity> parsePlantCommunities()
        {
            Dictionary<string, plantCommunity> parsedPlantCommunities = new Dictionary<string, plantCommunity>();

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow win = (MainWindow)System.Windows.Application.Current.MainWindow;

                string pth = win.current_project.base_path + "/" + win.current_project.scenario[win.current_project.current_scenario].scenario_txtinout;
                string path = pth + "/plant.ini";
                string[] lines = toolboxFunctions.read_from(path);

                if (lines == null || lines.Length == 0)
                    return;

                // A while loop is used instead of for because the inner loop consumes member lines
                // and moves i forward for both loops.
                int i = 2;
                while (i < lines.Length)
                {
                    string line = lines[i].Trim();
                    if (string.IsNullOrWhiteSpace(line))
                    {
                        i++;
                        continue;
                    }

                    string[] parts = line.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                    // Lines with fewer than three fields cannot be community headers and are
                    // skipped one at a time.
                    if (parts.Length < 3)
                    {
                        i++;
                        continue;
                    }

                    string pcomName = parts[0];
                    int pltCnt = int.Parse(parts[1]);
                    int rotYrIni = int.Parse(parts[2]);

                    plantCommunity pc = new plantCommunity
                    {
                        pcom_name = pcomName,
                        plt_cnt = pltCnt,
                        rot_yr_ini = rotYrIni
                    };

                    // Move to the next line for plant entries
                    i++;
                    // Blank member lines and member lines with fewer than 8 fields are consumed
                    // without being counted, so reading continues until pltCnt valid plants are
                    // found or the file ends. For "pcom1 2 0", the next two valid lines become its
                    // plants.
                    int plantsRead = 0;
                    while (plantsRead < pltCnt && i < lines.Length)
                    {
                        string plantLine = lines[i].Trim();
                        i++;

                        if (string.IsNullOrWhiteSpace(plantLine))
                            continue;

                        string[] plantParts = plantLine.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
                        if (plantParts.Length < 8)
                            continue;

                        plantCommunityMember plant = new plantCommunityMember
                        {
                            plt_name = plantParts[0],
                            lc_status = plantParts[1],
                            lai_init = double.Parse(plantParts[2]),
                            bm_init = double.Parse(plantParts[3]),
                            phu_init = double.Parse(plantParts[4]),
                            plnt_pop = double.Parse(plantParts[5]),
                            yrs_init = double.Parse(plantParts[6]),
                            rsd_init = double.Parse(plantParts[7])
                        };

                        pc.plants.Add(plant);
                        plantsRead++;
                    }

                    // A repeated community name replaces the earlier community.
                    parsedPlantCommunities[pcomName] = pc;
                }
            });

            return parsedPlantCommunities;
        }

        /// <summary>
        /// Returns a new collection holding the items of removeFrom whose name matches no item in
        /// removeItems; removeFrom itself is not changed. Matching is by name only, so every table
        /// sharing a listed name is removed.
        /// </summary>
        public static ObservableCollection<decisionTable> removeEntries(ObservableCollection<decisionTable> removeItems, ObservableCollection<decisionTable> removeFrom)
        {
            // Get the names of the items to remove
            var namesInRemove = removeItems.Select(x => x.name).ToList();

            // Filter the original collection for elements not in the remove list
            ObservableCollection<decisionTable> updatedObservableCollection =
                new ObservableCollection<decisionTable>(
                    removeFrom.Where(b => !namesInRemove.Contains(b.name))
                );

            return updatedObservableCollection;
        }

        /// <summary>
        /// Returns the largest numberOfAlts over all conditions and actions, or 0 when the table
        /// has none. cascadeAlts is called on each item before its count is read, so the items are
        /// updated as a side effect.
        /// </summary>
        public static int getNumberOfAlts(decisionTable dtl)
        {
            int altsNumber = 0;

            foreach (condition cond in dtl.conditions)
            {
                cond.cascadeAlts();

                if (cond.numberOfAlts > altsNumber)
                {
                    altsNumber = cond.numberOfAlts;
                }
            }

            foreach (action act in dtl.actions)
            {
                act.cascadeAlts();

                if (act.numberOfAlts > altsNumber)
                {
                    altsNumber = act.numberOfAlts;
                }
            }

            return altsNumber;
        }

        /// <summary>
        /// Maps a code through win.friendlyName, returning the code unchanged when it has no entry
        /// and "" when it is null. The lambda assigns to the captured parameter, and Invoke is
        /// synchronous, so the new value is in place at the return.
        /// </summary>
        public static string getFriendlyName(string code)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (code != null)
                {
                    MainWindow win = (MainWindow)System.Windows.Application.Current.MainWindow;

                    code = win.friendlyName.ContainsKey(code) ? win.friendlyName[code] : code;
                }
                else
                {
                    code = "";
                }
            });

            return code;
        }

        /// <summary>
        /// Builds the "If ..." start of a condition sentence. For a variable starting with "prob",
        /// obj_num and lim_const are shown as a day range, e.g. 120 and 150 give "between days 120
        /// and 150". Other variables use their friendly name, followed by " in &lt;object&gt;
        /// &lt;number&gt;" only when obj_num is not 0.
        /// </summary>
        public static string getCondidionPrefix(condition cond)
        {
            string prefix = "If ";

            bool isProbabilistic = cond.var.StartsWith("prob");

            if (isProbabilistic)
            {
                prefix += ($"day is selected ({getFriendlyName(cond.var)}) between days {cond.obj_num} and {cond.lim_const}");
            }
            else
            {
                prefix += getFriendlyName(cond.var);
            }

            if (cond.obj_num != 0 && !isProbabilistic)
            {
                prefix += $" in {getFriendlyName(cond.obj)} {cond.obj_num}";
            }

            return prefix;
        }

        /// <summary>
        /// Builds the comparison target of a condition sentence. The literal string "null" in
        /// lim_var means the condition compares against the constant, with units added for some
        /// variables and "True" replacing everything for "prob" variables; "y" gives "yes ".
        /// Otherwise lim_const scales lim_var: 3 gives "3 times X", 1 gives "X", and any value
        /// below 1, including 0 and negatives, becomes a percentage, so 0.75 gives "75.00% of X".
        /// </summary>
        public static string getCondidionSuffix(condition cond)
        {
            string suffix = "";

            if (cond.lim_var == "null")
            {
                suffix += $"{cond.lim_const} ";

                if (cond.var == "weirh")
                {
                    suffix += "mm ";
                }

                if (cond.var == "wet_depth")
                {
                    suffix += "mm ";
                }

                if (cond.var == "days_plant")
                {
                    // The singular "day" is used only when the constant is exactly 1; any other
                    // value, including 0, adds "s".
                    suffix += $"day{(cond.lim_const == 1 ? "" : "s")} ";
                }

                if (cond.var == "days_harv")
                {
                    suffix += $"day{(cond.lim_const == 1 ? "" : "s")} ";
                }
                
                if (cond.var == "precip_cur")
                {
                    suffix += "mm ";
                }

                if (cond.var == "precip_next")
                {
                    suffix += "mm ";
                }
                
                // This check comes after the unit checks and replaces the whole suffix, so a
                // probabilistic condition always reads "True" whatever its constant.
                if (cond.var.StartsWith("prob"))
                {
                    suffix = "True";
                }
            }

            else if (cond.lim_var == "y")
            {
                suffix += $"yes ";
            }

            else if (cond.lim_const > 1)
            {
                suffix += $"{cond.lim_const} times {getFriendlyName(cond.lim_var)}";
            }

            else if (cond.lim_const == 1)
            {
                suffix += $"{getFriendlyName(cond.lim_var)}";
            }

            else
            {
                suffix += $"{(cond.lim_const*100):F2}% of {getFriendlyName(cond.lim_var)}";
            }

            return suffix;
        }

        public static string getActionPrefix(action act)
        {
            string prefix = "";

            return prefix;
        }
    }
}
