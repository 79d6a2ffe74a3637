/*
 * Serialises the management state held by the main window (decision tables, land uses, management
 * schedules, plant communities and reservoirs) into fixed-width text files in the current
 * scenario's input folder. It also builds readable sentences from decision-table cells and
 * schedule operations. File reads here go through read_from, which turns any read failure into an
 * error dialog plus an empty array, so callers such as getWeatherMethod and getModelCountData work
 * with whatever lines come back. Methods that touch MainWindow run their body inside
 * Application.Current.Dispatcher.Invoke, which executes it on the UI thread and blocks until it
 * finishes. The rest are standalone utilities: Latin hypercube sampling, stacking of sample
 * matrices, array dumps, a save dialog, whitespace splitting, bitmap conversion and range rounding
 * for display.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.Arm;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Rewrites the decision-table, land use, schedule, plant and reservoir files of the active
        /// scenario in one pass, then shows a success dialog. Each file is built as one string and
        /// written with File.WriteAllText, which replaces any existing file. The timestamp in each
        /// header is read fresh per file, so the seconds can differ between files.
        /// </summary>
        public static void writeManagementData()
        {
            // The whole body runs on the UI thread because it reads MainWindow collections. Invoke
            // blocks the caller until the body has finished.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindowInstance = (MainWindow)Application.Current.MainWindow;

                // until we add dtl equivalents that are not decision tables, while still using decision table editor
                // we have to walk manually through docs to produce the dtl files
                var landMgtdecisonTableTypes = new System.Collections.ObjectModel.ObservableCollection<string> { "lum", "scen_lu", "res_rel" }; // list of dtl files

                // Each type yields one dtl file. That file holds only the decision tables whose
                // type field equals the type name.
                foreach(string type_ in landMgtdecisonTableTypes)
                {
                    // wright the dtl file header

                    string landSchDlt = $"{type_}.dtl: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";

                    // write our land management schedules :)
                    int numLandMgtScheds = mainWindowInstance.decisionTablesLookUp.Count(kvp => kvp.Value.type == type_);
                    // When no table has this type, the file is not written at all, so any existing
                    // file of that name keeps its old content.
                    if(numLandMgtScheds != 0)
                    {
                        // The table count line is followed by a blank line before the first table
                        // block.
                        landSchDlt += (Environment.NewLine + numLandMgtScheds + Environment.NewLine + Environment.NewLine);

                        // Every table is visited and the type filter is applied inside the loop.
                        // The output order follows the dictionary's key enumeration.
                        foreach (string decisionTableName in mainWindowInstance.decisionTablesLookUp.Keys)
                        {
                            // numAlts sets how many alternative columns are written, for both the
                            // condition rows and the action rows of this table.
                            int numAlts = getNumberOfAlts(mainWindowInstance.decisionTablesLookUp[decisionTableName]);

                            // continue if not a land management decision table
                            if (mainWindowInstance.decisionTablesLookUp[decisionTableName].type != type_) { continue; } // skip non landMgt decision tables

                            // Each table block starts with its own heading line. Next comes a line
                            // with the name, condition count, alternative count and action count.
                            landSchDlt += "name                     conds      alts              acts " + Environment.NewLine;
                            landSchDlt += (decisionTableName.PadRight(25) + " " +
                            mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions.Count.ToString().PadLeft(4) + " " +
                            (numAlts.ToString().PadLeft(9)) + " " +
                            mainWindowInstance.decisionTablesLookUp[decisionTableName].actions.Count.ToString().PadLeft(17) + " " +
                            Environment.NewLine);

                            // The condition heading is padded with trailing spaces, then gets one
                            // right-aligned altN label per alternative. For example, three
                            // alternatives append '  alt1  alt2  alt3'.
                            landSchDlt += "var                        obj   obj_num           lim_var        lim_op     lim_const                               ";

                            // Alternatives are numbered from 1, matching the alts indices read in
                            // the rows below.
                            for (int alt_ = 1; alt_ < numAlts + 1; alt_++)
                            {
                                landSchDlt += ($"alt{alt_}".PadLeft(6));
                            }
                            landSchDlt += Environment.NewLine;
                            for (int conditionIndex = 0; conditionIndex < mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions.Count; conditionIndex++)
                            {
                                // lim_const is printed with five decimals (0.5 becomes 0.50000)
                                // and then right-aligned to 13 characters.
                                string const_ = $"{mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].lim_const:F5}";
                                landSchDlt += (mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].var.PadRight(25) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].obj.PadLeft(4) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].obj_num.ToString().PadLeft(9) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].lim_var.PadLeft(17) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].lim_op.PadLeft(13) + " " + const_.PadLeft(13) + " ");

                                // This fixed gap separates the condition fields from the
                                // alternative cells.
                                landSchDlt += "                              ";
                                // Reads alts[1] through alts[numAlts] and never writes index 0.
                                // Each condition's alts therefore needs at least numAlts + 1
                                // entries.
                                for (int alt_ = 1; alt_ < numAlts + 1; alt_++)
                                {
                                    landSchDlt += (mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].alts[alt_].PadLeft(6));
                                }
                                // Everything after '!' is a trailing note: the condition's prefix
                                // and suffix placed around an [alt] placeholder.
                                landSchDlt += "                             ! " + mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].prefix + " [alt] " + mainWindowInstance.decisionTablesLookUp[decisionTableName].conditions[conditionIndex].suffix;
                                landSchDlt += Environment.NewLine;
                            }

                            // This is the heading for the action rows. They follow the same layout
                            // as the condition rows: a left-aligned first field, then
                            // right-aligned fixed widths.
                            landSchDlt += "act_typ                    obj   obj_num              name        option         const     const2               fp  outcome ";
                            landSchDlt += Environment.NewLine;
                            for (int index = 0; index < mainWindowInstance.decisionTablesLookUp[decisionTableName].actions.Count; index++)
                            {
                                // Both constants use five decimals like lim_const. const2 is
                                // right-aligned to 10 characters instead of 13.
                                string const__ = $"{mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].const1:F5}";
                                string const2_ = $"{mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].const2:F5}";
                                landSchDlt += (mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].act_typ.PadRight(25) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].obj.PadLeft(4) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].obj_num.ToString().PadLeft(9) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].name.PadLeft(17) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].option.PadLeft(13) + " " +
                                const__.PadLeft(13) + " " +
                                const2_.PadLeft(10) + " " +
                                mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].fp.PadLeft(16) + "   ");

                                // Uses the same 1-based alternative cells as the condition rows,
                                // so each action's alts also needs numAlts + 1 entries.
                                for (int alt_ = 1; alt_ < numAlts + 1; alt_++)
                                {
                                    landSchDlt += (mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].alts[alt_].PadLeft(6));
                                }
                                // Action notes carry only the suffix after '!'.
                                landSchDlt += "                             ! " + mainWindowInstance.decisionTablesLookUp[decisionTableName].actions[index].suffix + "  ";
                                landSchDlt += Environment.NewLine;
                            }
                            // A blank line separates consecutive table blocks.
                            landSchDlt += Environment.NewLine;
                        }
                        // The path mixes a backslash and a forward slash; Windows accepts both, so
                        // the file lands in base_path, scenario_txtinout folder. Every output of
                        // this method goes to the current_scenario entry only.
                        File.WriteAllText(mainWindowInstance.current_project.base_path + $"\\{mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout}/{type_}.dtl", landSchDlt);
                    }
                }

                // landuse.lum is written unconditionally. When landuseDataLookup is empty, the
                // file holds just the two header lines.
                string newLumString = $"landuse.lum: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";
                newLumString += Environment.NewLine;
                newLumString += "name              cal_group           plnt_com               mgt             cn2          cons_prac          urban         urb_ro            ov_mann           tile             sep             vfs           grww            bmp   ";
                newLumString += Environment.NewLine;

                foreach (string lsu_name in mainWindowInstance.landuseDataLookup.Keys)
                {
                    // Entries with a null or empty name are skipped entirely.
                    if (!(String.IsNullOrEmpty(mainWindowInstance.landuseDataLookup[lsu_name].name)))
                    {
                        // The written name is the stored name plus '_lum', so 'agrl' becomes
                        // 'agrl_lum'. Every column is copied as text and aligned with PadLeft or
                        // PadRight, which never truncate. A value longer than its width shifts the
                        // rest of the line to the right.
                        newLumString += ((mainWindowInstance.landuseDataLookup[lsu_name].name + "_lum").PadRight(13) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].cal_group.PadLeft(12) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].plnt_com.PadLeft(18) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].mgt.PadLeft(17) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].cn2.PadLeft(15) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].cons_prac.PadLeft(18) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].urban.PadLeft(14) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].urb_ro.PadLeft(14) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].ov_mann.PadLeft(18) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].tile.PadLeft(14) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].sep.PadLeft(15) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].vfs.PadLeft(15) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].grww.PadLeft(14) + " " +
                        mainWindowInstance.landuseDataLookup[lsu_name].bmp.PadLeft(14) + " " + Environment.NewLine);
                    }
                }

                File.WriteAllText(mainWindowInstance.current_project.base_path + "\\" + mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout + "/landuse.lum", newLumString);

                // write management.sch
                string managemntScheduleString = $"management.sch: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";
                managemntScheduleString += Environment.NewLine;
                managemntScheduleString += "name                                 numb_ops      numb_auto            op_typ       mon       day        hu_sch          op_data1          op_data2      op_data3  ";
                managemntScheduleString += Environment.NewLine;

                // Each management entry produces one block: a summary line, then one line per
                // decision table, then one line per schedule operation, in that order.
                foreach (string managementEntryTXTName in mainWindowInstance.managementEntries.Keys)
                {
                    // The numb_ops column gets the schedule operation count and the numb_auto
                    // column the decision table count, in the order of the header.
                    string numberOfOperations = mainWindowInstance.managementEntries[managementEntryTXTName].scheduleActions.Count.ToString();
                    string numberOfDecisionTables = mainWindowInstance.managementEntries[managementEntryTXTName].decisionTables.Count.ToString();
                    managemntScheduleString += ($"{managementEntryTXTName.PadRight(30)} {numberOfOperations.PadLeft(14)} {numberOfDecisionTables.PadLeft(14)} ");
                    managemntScheduleString += Environment.NewLine;

                    if(mainWindowInstance.managementEntries[managementEntryTXTName].decisionTables.Count > 0)
                    {
                        foreach (SWATPlusToolbox.modules.dataStructures.decisionTable dtl in mainWindowInstance.managementEntries[managementEntryTXTName].decisionTables)
                        {
                            // Each decision table takes up to two arguments from
                            // decisionTableArguments, looked up by table name. A missing argument
                            // leaves a blank padded cell.
                            string dateArg1 = "";
                            string dateArg2 = "";
                            // Both checks are needed: a missing key would throw on the indexer,
                            // and an empty list would throw on [0]. A single argument fills only
                            // the first column.
                            if (mainWindowInstance.managementEntries[managementEntryTXTName].decisionTableArguments.ContainsKey(dtl.name)
                                && mainWindowInstance.managementEntries[managementEntryTXTName].decisionTableArguments[dtl.name].Count > 0)
                            {
                                dateArg1  = mainWindowInstance.managementEntries[managementEntryTXTName].decisionTableArguments[dtl.name][0];
                                if (mainWindowInstance.managementEntries[managementEntryTXTName].decisionTableArguments[dtl.name].Count > 1){
                                    dateArg2 = mainWindowInstance.managementEntries[managementEntryTXTName].decisionTableArguments[dtl.name][1];
                                }
                            }

                            // Table names are right-aligned to 60 characters, which leaves the
                            // entry-name and count columns blank on these lines.
                            managemntScheduleString += ($"{dtl.name.PadLeft(60)} {dateArg1.PadLeft(17)} {dateArg2.PadLeft(9)} ");
                            managemntScheduleString += Environment.NewLine;
                        }
                    }
                    
                    if (mainWindowInstance.managementEntries[managementEntryTXTName].scheduleActions.Count > 0)
                    {
                        foreach (SWATPlusToolbox.modules.dataStructures.scheduleAction scheduleAction in mainWindowInstance.managementEntries[managementEntryTXTName].scheduleActions)
                        {
                            // set widths of columns since we're doing this manually
                            string monthString = $"{(int)scheduleAction.mon}";
                            string dayString = $"{(int)scheduleAction.day}";
                            // Heat units and amount use four decimals (0.15 becomes 0.1500). Month
                            // and day are cast to int above, which drops any fraction.
                            string heatString = $"{scheduleAction.heatUnits:F4}";
                            string autoString = $"{scheduleAction.opAmount:F4}";

                            // Operation lines leave the leading columns blank. opObject, opMethod
                            // and opAmount fill the op_data1, op_data2 and op_data3 columns of the
                            // header.
                            managemntScheduleString += ($"{scheduleAction.operation.PadLeft(77)} {monthString.PadLeft(9)} " +
                            $"{dayString.PadLeft(9)} {heatString.PadLeft(13)} {scheduleAction.opObject.PadLeft(17)} " +
                            $"{scheduleAction.opMethod.PadLeft(17)} {autoString.PadLeft(13)} ");
                            managemntScheduleString += Environment.NewLine;
                        }
                    }
                }

                // Written even when managementEntries is empty, in which case only the header
                // lines remain.
                File.WriteAllText(mainWindowInstance.current_project.base_path + "\\" + mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout + "/management.sch", managemntScheduleString);

                // write the plant.ini
                string plant_ini = $"plant.ini: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";
                plant_ini += Environment.NewLine;
                plant_ini += "pcom_name           plt_cnt   rot_yr_ini        plt_name     lc_status      lai_init       bm_init      phu_init      plnt_pop      yrs_init      rsd_init  ";
                plant_ini += Environment.NewLine;

                foreach (string plantCommunityName in mainWindowInstance.plantCommunities.Keys)
                {
                    dataStructures.plantCommunity plantCommunity = mainWindowInstance.plantCommunities[plantCommunityName];
                    // plt_cnt is recomputed from the plant list and stored back on the in-memory
                    // community before writing. This keeps the count in the file equal to the
                    // number of member lines that follow.
                    plantCommunity.plt_cnt = plantCommunity.plants.Count;
                    plant_ini += ($"{plantCommunity.pcom_name.PadRight(18)} {plantCommunity.plt_cnt.ToString().PadLeft(8)} {plantCommunity.rot_yr_ini.ToString().PadLeft(12)} ");
                    plant_ini += Environment.NewLine;

                    // Each member line right-aligns its first field to 56 characters, leaving the
                    // community columns blank. Numeric fields use default ToString formatting,
                    // which follows the current culture.
                    foreach(SWATPlusToolbox.modules.dataStructures.plantCommunityMember plantInCommunity in plantCommunity.plants)
                    {
                        plant_ini += ($"{plantInCommunity.plt_name.PadLeft(56)} {plantInCommunity.lc_status.PadLeft(13)} {plantInCommunity.lai_init.ToString().PadLeft(13)} {plantInCommunity.bm_init.ToString().PadLeft(13)} {plantInCommunity.phu_init.ToString().PadLeft(13)} {plantInCommunity.plnt_pop.ToString().PadLeft(13)} {plantInCommunity.yrs_init.ToString().PadLeft(13)} {plantInCommunity.rsd_init.ToString().PadLeft(13)} ");
                        plant_ini += Environment.NewLine;
                    }
                }
                // Path.Combine builds the same base_path and scenario_txtinout location that the
                // other writes concatenate by hand.
                File.WriteAllText(Path.Combine(mainWindowInstance.current_project.base_path, mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout, "plant.ini"), plant_ini);

                // write reservoir.con
                if (mainWindowInstance.reservoirs.Count() > 0)
                {
                    // The three reservoir files are produced only when at least one reservoir
                    // exists. Otherwise any existing copies are left as they are.
                    string reservoir_file = $"reservoir.con: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";
                    string reservoir_res = $"reservoir.res: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";
                    string hydrology_res = $"hydrology.res: written by {settings.currentSettings.versionName} {settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion} - {DateTime.Now.Year}/{DateTime.Now.Month}/{DateTime.Now.Day} {DateTime.Now.Hour}:{DateTime.Now.Minute}:{DateTime.Now.Second}";

                    reservoir_file += Environment.NewLine;
                    reservoir_res += Environment.NewLine;
                    hydrology_res += Environment.NewLine;

                    reservoir_file += "      id  name                gis_id            area             lat             lon            elev       res               wst       cst      ovfl      rule   out_tot       obj_typ    obj_id       hyd_typ          frac  ";
                    reservoir_res += "      id  name                          init               hyd               rel               sed               nut  ";
                    hydrology_res += "name                yr_op    mon_op       area_ps        vol_ps       area_es        vol_es             k       evap_co       shp_co1       shp_co2  ";
                    reservoir_file += Environment.NewLine;
                    reservoir_res += Environment.NewLine;
                    hydrology_res += Environment.NewLine;

                    // All three files are filled in the same loop, so their rows follow the same
                    // reservoir order.
                    foreach (string key in mainWindowInstance.reservoirs.Keys)
                    {
                        dataStructures.reservoir reservoirObject = mainWindowInstance.reservoirs[key];
                        // The connection row ends with out_tot. It then grows by four fields per
                        // outflow object on the same line, so two outObj entries add eight fields.
                        reservoir_file += ($"{reservoirObject.id.ToString().PadLeft(8)}  {reservoirObject.name.PadRight(18)} {reservoirObject.gis_id.ToString().PadLeft(7)} {reservoirObject.area.ToString().PadLeft(15)} {reservoirObject.lat.ToString().PadLeft(15)} {reservoirObject.lon.ToString().PadLeft(15)} {reservoirObject.elev.ToString().PadLeft(15)} {reservoirObject.res.ToString().PadLeft(9)} {reservoirObject.wst.PadLeft(17)} {reservoirObject.cst.ToString().PadLeft(9)} {reservoirObject.ovfl.ToString().PadLeft(9)} {reservoirObject.rule.ToString().PadLeft(9)} {reservoirObject.out_tot.ToString().PadLeft(9)} ");
                        foreach (dataStructures.outObj outObj in reservoirObject.outObj)
                        {
                            reservoir_file += ($"{outObj.obj_typ.PadLeft(13)} {outObj.obj_id.ToString().PadLeft(9)} {outObj.hyd_typ.PadLeft(13)} {outObj.frac.ToString().PadLeft(13)} ");
                        }
                        reservoir_file += Environment.NewLine;
                        // The reservoir.res row starts with id and name like the connection row,
                        // followed by text columns copied from the reservoir object as stored.
                        reservoir_res += ($"{reservoirObject.id.ToString().PadLeft(8)}  {reservoirObject.name.PadRight(19)} {reservoirObject.init.PadLeft(14)} {reservoirObject.name.PadLeft(17)} {reservoirObject.rel.PadLeft(17)} {reservoirObject.sed.PadLeft(17)} {reservoirObject.nut.PadLeft(17)} ");
                        reservoir_res += Environment.NewLine;
                        // hydrology.res rows are keyed by name only, padded to 15 characters,
                        // followed by numeric fields in default formatting.
                        hydrology_res += ($"{reservoirObject.name.PadRight(15)} {reservoirObject.yr_op.ToString().PadLeft(9)} {reservoirObject.mon_op.ToString().PadLeft(9)} {reservoirObject.area_ps.ToString().PadLeft(13)} {reservoirObject.vol_ps.ToString().PadLeft(13)} {reservoirObject.area_es.ToString().PadLeft(13)} {reservoirObject.vol_es.ToString().PadLeft(13)} {reservoirObject.k.ToString().PadLeft(13)} {reservoirObject.evap_co.ToString().PadLeft(13)} {reservoirObject.shp_co1.ToString().PadLeft(13)} {reservoirObject.shp_co2.ToString().PadLeft(13)} ");
                        hydrology_res += Environment.NewLine;
                    }

                    // The three files are written one after another. If a later write throws, the
                    // earlier files have already been replaced, and the exception leaves Invoke.
                    File.WriteAllText(mainWindowInstance.current_project.base_path + "\\" + mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout + "/reservoir.con", reservoir_file);
                    File.WriteAllText(mainWindowInstance.current_project.base_path + "\\" + mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout + "/reservoir.res", reservoir_res);
                    File.WriteAllText(mainWindowInstance.current_project.base_path + "\\" + mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout + "/hydrology.res", hydrology_res);
                }

                SWATPlusToolbox.views.controls.infoDialog infoDialog = new SWATPlusToolbox.views.controls.infoDialog { Height = 250, Width = 440 };
                infoDialog.paint();

                var buttons = new System.Collections.ObjectModel.ObservableCollection<string>() { "Ok" };

                // show prompt
                SWATPlusToolbox.views.controls.infoDialog _infoDialog  = new SWATPlusToolbox.views.controls.infoDialog { Height = 250, Width = 440 };
                _infoDialog.paint();
                _infoDialog.showMessage("Management data has been written successfully", "Management data has been written successfully", "Management data including plant communities, reservoirs, land management schedules has been written for the current scenario. Other scenarios still have their old management data unchanged.",buttons,"success");
                // ShowDialog is modal, so the dispatcher call, and with it writeManagementData,
                // returns only after the user closes this message.
                _infoDialog.ShowDialog();
            });
        }

        /// <summary>
        /// Builds the readable text for one decision-table cell. In condition mode it joins the
        /// active conditions; in action mode it joins the actions that run. altIndex indexes each
        /// row's alts list directly. mgtEntry is not read.
        /// </summary>
        public static string getCellLogic(dataStructures.managementEntry mgtEntry,dataStructures.decisionTable dtl, int altIndex, bool conditionBlock)
        {
            // decide whether we need and... between sub sentences

            // generate result sentence string

            string cellSentence = "";

            // When no condition is active in this alternative, the result stays an empty string.
            if (conditionBlock) // this we are looking at conditions
            {
                // A condition counts as active in this alternative when its cell holds anything
                // other than '-'. The count is taken first so the next loop knows when it reaches
                // the last active condition.
                int numberOfConditions = 0;
                for (int i = 0; i < dtl.conditions.Count; i++)
                {
                    numberOfConditions += dtl.conditions[i].alts[altIndex] != "-" ? 1: 0 ;
                }

                for (int i = 0; i < dtl.conditions.Count; i++)
                {
                    if(dtl.conditions[i].alts[altIndex] != "-")
                    {
                        // Each clause is quoted. It joins three parts: the condition prefix with
                        // its first three characters dropped, the friendly name of the cell value,
                        // and the suffix. Substring(3) requires the prefix to be at least three
                        // characters long.
                        cellSentence += "'" + getCondidionPrefix(dtl.conditions[i]).Substring(3) + " " + getFriendlyName(dtl.conditions[i].alts[altIndex]) + " " + getCondidionSuffix(dtl.conditions[i]) + "' ";
                        // numberOfConditions counts down the active conditions still to write, so
                        // 'and...' plus a line break follows every clause except the last. With
                        // three active conditions, the first two get it.
                        if (numberOfConditions > 1)
                        {
                            cellSentence += "and..." + Environment.NewLine;
                        }
                        numberOfConditions--;
                    }
                }
            } else // this we are looking at actions
            {
                int numberOfActions = 0;
                for (int i = 0; i < dtl.actions.Count; i++)
                {
                    // For actions, 'n' in a cell means the action does not run in this
                    // alternative; any other value counts as active.
                    numberOfActions += dtl.actions[i].alts[altIndex] != "n"  ? 1 : 0;
                }

                // When no action is active, the cell reads 'do nothing' instead of staying empty.
                if (numberOfActions > 0)
                {
                    for (int i = 0; i < dtl.actions.Count; i++)
                    {
                        if(dtl.actions[i].alts[altIndex] != "n")
                        {
                            // Action text comes from getActionSuffix, which also receives the
                            // whole table. The same countdown as for conditions places 'and...'
                            // between clauses.
                            cellSentence += "'" + getActionSuffix(dtl.actions[i], dtl) + "' ";
                            if (numberOfActions > 1)
                            {
                                cellSentence += "and..." + Environment.NewLine;
                            }
                            numberOfActions--;
                        }
                    }
                    
                }
                else
                {
                    cellSentence += "do nothing";
                }
            }

                return cellSentence;
        }

        /// <summary>
        /// Builds a one-sentence description of a schedule operation: a verb phrase chosen by the
        /// operation code, then a date phrase from mon and day. Fields holding the literal text
        /// 'null' are treated as absent and left out, except where noted below.
        /// </summary>
        public static string getOperationSentence(dataStructures.scheduleAction operationEnty)
        {
            string operationSenctence = "";

            // The lambda writes into the captured local, so the sentence is complete when Invoke
            // returns on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindowInstance = (MainWindow)Application.Current.MainWindow;

                if (operationEnty.operation == "hvkl")
                {
                    // For harvest-and-kill, the harvest method's friendly name goes between
                    // 'harvest' and 'and kill the plants' when it is set.
                    operationSenctence += "This operation will harvest ";
                    if (operationEnty.opMethod != "null")
                    {
                        operationSenctence += getFriendlyName(operationEnty.opMethod) + " ";
                    }
                    operationSenctence += "and kill the plants ";

                }else if(operationEnty.operation == "fert"){
                    // opAmount is printed in default formatting as kg/ha, so 50 gives 'apply 50
                    // kg/ha ...'.
                    operationSenctence += $"This operation will apply {operationEnty.opAmount} kg/ha {getFriendlyName(operationEnty.opObject)} fertilizer ";
                    if (operationEnty.opMethod != "null")
                    {
                        operationSenctence += getFriendlyName(operationEnty.opMethod) + " ";
                    }
                }else if(operationEnty.operation == "weir"){
                    // The weir sentence shows opObject as stored, not through getFriendlyName, and
                    // opAmount as millimetres.
                    operationSenctence += $"This operation will set weir height ({operationEnty.opObject}) to {operationEnty.opAmount} mm ";
                    if (operationEnty.opMethod != "null")
                    {
                        operationSenctence += getFriendlyName(operationEnty.opMethod) + " ";
                    }
                }else if(operationEnty.operation == "pudl"){
                    // The puddling sentence always includes the method's friendly name, without
                    // the 'null' check used elsewhere.
                    operationSenctence += "This operation will puddle rice paddy (" + getFriendlyName(operationEnty.opMethod) + ") ";
                }else if(operationEnty.operation == "irrp"){
                    // The object 'ponding_off' turns the irrigation code into a stop-ponding
                    // sentence with no source text.
                    if(operationEnty.opObject == "ponding_off")
                    {
                        operationSenctence += "This operation will stop ponding ";
                    }
                    else
                    {
                        operationSenctence += "This operation will irrigate paddy (" + getFriendlyName(operationEnty.opObject) + ") ";

                        // A 'null' method means an unlimited source. Otherwise the source name and
                        // opAmount are appended.
                        if(operationEnty.opMethod == "null")
                        {
                            operationSenctence += "from unlimited source ";
                        }
                        else
                        {
                            operationSenctence += $"from {getFriendlyName(operationEnty.opMethod)} {operationEnty.opAmount} ";
                        }
                    }
                }else if(operationEnty.operation == "plnt"){
                    // opAmount equal to 1 selects 'transplant'; any other value selects 'plant'.
                    operationSenctence += $"This operation will {(operationEnty.opAmount == 1 ? "transplant" : "plant")} {getFriendlyName(operationEnty.opObject)} ";
                }
                else if(operationEnty.operation == "harv"){
                    operationSenctence += $"This operation will harvest {getFriendlyName(operationEnty.opMethod)} from {getFriendlyName(operationEnty.opObject)} ";
                }
                else if (operationEnty.operation == "kill")
                {
                    operationSenctence += "This operation will kill " + getFriendlyName(operationEnty.opMethod) + " ";
                }
                else // generic one
                {
                    // Any other code is described by its friendly name. The object in brackets, a
                    // non-zero amount and the method follow, each only when present.
                    operationSenctence += "This operation will " + getFriendlyName(operationEnty.operation) + " ";
                    if(operationEnty.opObject != "null")
                    {
                        operationSenctence += "(" + getFriendlyName(operationEnty.opObject) + ") ";
                    }

                    if(operationEnty.opAmount != 0)
                    {
                        operationSenctence += $"{operationEnty.opAmount} ";
                    }

                    if (operationEnty.opMethod != "null")
                    {
                        operationSenctence += getFriendlyName(operationEnty.opMethod) + " ";
                    }
                }

                // date part
                if(operationEnty.mon == 0 && operationEnty.day == 0)
                {
                    // When both month and day are 0, the date is unset and the sentence built so
                    // far is replaced. It becomes 'Skip' for the skip operation and a prompt to
                    // set the date otherwise.
                    if(operationEnty.operation == "skip")
                    {
                        operationSenctence = "Skip";
                    }
                    else
                    {
                        operationSenctence = "Set day and month.";
                    }

                    // This return leaves only the lambda and skips the ordinal suffixes. The
                    // method still returns the replaced sentence.
                    return;
                }

                // Ordinal suffixes default to 'th' and are chosen from the last digit of the
                // number's text.
                string dSuffix = "th";
                string MSuffix = "th";
                string dStr = operationEnty.day.ToString();
                string MStr = operationEnty.mon.ToString();

                // The day checks are separate ifs, but at most one can match because each tests
                // the same final character.
                if (dStr.EndsWith("1"))
                    dSuffix = "st";
                if (dStr.EndsWith("2"))
                    dSuffix = "nd";
                if (dStr.EndsWith("3"))
                    dSuffix = "rd";

                if (MStr.EndsWith("1"))
                    MSuffix = "st";
                else
                    if (MStr.EndsWith("2"))
                    MSuffix = "nd";
                else
                    if (MStr.EndsWith("3"))
                    MSuffix = "rd";

                // A tens digit of 1 forces 'th'. So 11, 12 and 13 read 11th, 12th and 13th, while
                // 21, 22 and 23 read 21st, 22nd and 23rd.
                if (dStr.Length > 1 && dStr[dStr.Length - 2] == '1')
                    dSuffix = "th";
                if (MStr.Length > 1 && MStr[MStr.Length - 2] == '1')
                    MSuffix = "th";

                // For example, day 3 and mon 11 give 'on the 3rd day of the 11th month of the
                // year.'
                operationSenctence += $"on the {operationEnty.day}{dSuffix} day of the {operationEnty.mon}{MSuffix} month of the year.";
            });

            return operationSenctence;
        }

        /// <summary>
        /// Converts a System.Drawing bitmap to a WPF BitmapImage by encoding it as BMP into a
        /// memory stream and decoding it from there.
        /// </summary>
        public static BitmapImage BitmapToImageSource(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // save the Bitmap to the MemoryStream
                bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
                // After Save, the stream position is at the end. Rewinding to 0 lets the decoder
                // read the image from its first byte.
                memoryStream.Position = 0;

                // create a new BitmapImage from the MemoryStream
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad; // this loads the whole image now so the memory stream can be disposed

                bitmapImage.EndInit();

                // The stream is disposed as this return leaves the using block. EndInit has
                // already read the image data by then.
                return bitmapImage;
            }
        }

        // check if txtinout model is valid simulation
        public static bool is_valid_txtinout(string txtinout_path)
        {
            // A folder passes only when both time.sim and file.cio exist in it; either missing
            // yields false. Both checks run even after the first one fails.
            bool is_valid = true;

            Console.WriteLine(txtinout_path + "\\time.sim");
            if (!File.Exists((txtinout_path + "\\time.sim")))
            {
                is_valid = false;
            }
            if (!File.Exists(txtinout_path + "/file.cio"))
            {
                is_valid = false;
            }

            return is_valid;
        }

        /// <summary>
        /// Classifies the scenario's weather source from weather-sta.cli: more than two lines
        /// counts as 'Observed', anything else as 'Simulated'.
        /// </summary>
        public static string getWeatherMethod(dataStructures.project currentProject)
        {
            string weatherGenMethod = "";
            // A missing or unreadable file makes read_from show an error and return an empty
            // array, so the result is then 'Simulated'. A file with exactly two lines also gives
            // 'Simulated'.
            if (read_from(currentProject.base_path + "\\" + currentProject.scenario[currentProject.current_scenario].scenario_txtinout + "/weather-sta.cli").Length > 2) // if not empty
            {
                weatherGenMethod = "Observed";
            }
            else
            {
                weatherGenMethod = "Simulated";
            }

            return weatherGenMethod;
        }

        /// <summary>
        /// currentProject is not read; the counts always come from the project open in MainWindow.
        /// </summary>
        public static SWATPlusToolbox.modules.dataStructures.model_overview_data getModelCountData(SWATPlusToolbox.modules.dataStructures.project currentProject)
        {
            // The result object is created outside the dispatcher call and filled inside it, so
            // its fields are set by the time Invoke returns.
            SWATPlusToolbox.modules.dataStructures.model_overview_data modelOverview = new SWATPlusToolbox.modules.dataStructures.model_overview_data();
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindowInstance = (MainWindow)Application.Current.MainWindow;
                // object.cnt is read from the active project's scenario folder, and its third line
                // (index 2) holds the count values. A file with fewer than three lines, including
                // the empty array read_from returns on failure, makes this index throw.
                string[] objectCNT = (read_from(mainWindowInstance.current_project.base_path + "\\" + mainWindowInstance.current_project.scenario[mainWindowInstance.current_project.current_scenario].scenario_txtinout + "\\object.cnt"));
                string object_cnt_values = objectCNT[2];

                // countIndexing maps column names to positions in that line. When it is still
                // empty, initModelChecks is called to fill it before any lookup.
                if (mainWindowInstance.countIndexing.Count == 0)
                {
                    SWATPlusToolbox.modules.initSettings.initModelChecks();
                }

                string[] values = toolboxFunctions.splitStringBySpace(object_cnt_values);

                // Areas are divided by 100. For example, total_area 150000 and ls_area 120000 give
                // totalArea 1500, landSurfaceArea 1200 and waterSurfaceArea 300.
                modelOverview.landSurfaceArea = double.Parse(values[mainWindowInstance.countIndexing["ls_area"]]) / 100;
                modelOverview.totalArea = double.Parse(values[mainWindowInstance.countIndexing["total_area"]]) / 100;
                modelOverview.waterSurfaceArea = modelOverview.totalArea - modelOverview.landSurfaceArea;
                modelOverview.lsusCount = int.Parse(values[mainWindowInstance.countIndexing["rtu"]]);
                modelOverview.hruCount = int.Parse(values[mainWindowInstance.countIndexing["hru"]]);
                // subbasinsCount is read from the aqu column.
                modelOverview.subbasinsCount = int.Parse(values[mainWindowInstance.countIndexing["aqu"]]);
                modelOverview.reservoirsCount = int.Parse(values[mainWindowInstance.countIndexing["res"]]);
                // The channel total adds the lcha and cha columns.
                modelOverview.channelsCount = int.Parse(values[mainWindowInstance.countIndexing["lcha"]]) + int.Parse(values[mainWindowInstance.countIndexing["cha"]]);
                modelOverview.pmpCount = int.Parse(values[mainWindowInstance.countIndexing["pmp"]]);
                modelOverview.recCount = int.Parse(values[mainWindowInstance.countIndexing["rec"]]);
                modelOverview.excoCount = int.Parse(values[mainWindowInstance.countIndexing["exco"]]);

            });
            return modelOverview;
        }

        /// <summary>
        /// Stacks samples2 under samples1 by rows. The column count comes from samples1 alone, and
        /// both arrays are read over those column indices. For example, a 3×2 and a 2×2 array give
        /// a 5×2 array whose rows 3 and 4 are rows 0 and 1 of samples2.
        /// </summary>
        public static double[,] combineSamples(double[,] samples1, double[,] samples2)
        {
            int rows1 = samples1.GetLength(0);
            int rows2 = samples2.GetLength(0);
            int cols = samples1.GetLength(1); // presumably the same for both

            double[,] combinedArray = new double[rows1 + rows2, cols];

            for (int i = 0; i < rows1; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    combinedArray[i, j] = samples1[i, j];
                }
            }

            for (int i = 0; i < rows2; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    combinedArray[i + rows1, j] = samples2[i, j];
                }
            }

            return combinedArray;
        }

        /// <summary>
        /// Draws a Latin hypercube sample. Each parameter's range is cut into sampleSize equal
        /// strata, one uniform value is drawn inside each stratum, and the values are shuffled
        /// independently per parameter. Each column therefore covers every stratum exactly once.
        /// Rows are samples, and columns follow the order of parameters.
        /// </summary>
        public static double[,] generateLHSamples(System.Collections.ObjectModel.ObservableCollection<dataStructures.parameter> parameters, int sampleSize,bool useADJ = true)
        {
            // A new unseeded Random is created per call, so results differ between calls.
            Random rand = new Random();

            int numPars = parameters.Count;
            // With sampleSize 0 the array has no rows and the inner loops do nothing.
            double[,] sample = new double[sampleSize, numPars];

            // Generate LHS
            for (int var = 0; var < numPars; var++)
            {
                // useADJ chooses between the adjusted and the plain bounds of each parameter.
                double val_min = useADJ ? parameters[var].adj_minimum : parameters[var].minimum;
                double val_max = useADJ ? parameters[var].adj_maximum : parameters[var].maximum;

                double[] x = new double[sampleSize];

                // one random value inside each of the evenly spaced intervals
                for (int i = 0; i < sampleSize; i++)
                {
                    // For example, bounds 0 to 10 with sampleSize 5 give a stratum width of 2, and
                    // i = 2 yields a value in [4, 6).
                    double val_range = (val_max - val_min) / sampleSize;
                    x[i] = val_min + val_range * i + rand.NextDouble() * val_range;
                }

                // Random shuffle
                x = x.OrderBy(i => rand.Next())
                         .ToArray();

                // The random-key ordering above pairs strata across parameters at random; without
                // it, row i would hold stratum i for every parameter. Here column var receives the
                // shuffled values row by row.
                for (int si = 0; si < sampleSize; si++)
                {
                    sample[si, var] = x[si];
                }
            }

            return sample;
        }

        /// <summary>
        /// Formats a nullable matrix as text: one line per row, cells separated by commas. Values
        /// use two decimals and missing cells print as 'null'. The text is shown in an info dialog
        /// when display_ is true and is always returned.
        /// </summary>
        public static string ShowArrayInMessageBox(double?[,] array,bool display_ = true)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < array.GetLength(0); i++)
            {
                for (int j = 0; j < array.GetLength(1); j++)
                {
                    // For example, a row {1.234, null, 5} becomes '1.23,null,5.00'.
                    string value = array[i, j].HasValue ? array[i, j].Value.ToString("F2") : "null";
                    sb.Append(value);
                    if (j < array.GetLength(1) - 1)
                        sb.Append(",");
                }
                sb.AppendLine();
            }

            if (display_)
            {
                toolboxFunctions.showInfoDialog(sb.ToString(), "Array Contents", "information", "ok");
            }
            
            return sb.ToString();
        }

        /// <summary>
        /// Shows a save dialog and returns the chosen path. It returns an empty string when the
        /// user cancels or closes the dialog.
        /// </summary>
        public static string pick_save_path(string filter_extension, string window_heading, string action_button, string filename_ = null)
        {
            string save_path = "";
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Filter = filter_extension;
            if (filename_ != null)
            {
                saveFileDialog.FileName = filename_;
            }
            saveFileDialog.Title = window_heading;
            saveFileDialog.RestoreDirectory = true;
            // DefaultExt is fixed to .spt, whatever filter is passed in.
            saveFileDialog.DefaultExt = ".spt"; // Default file extension

            // Show the dialog and get the result
            bool? result = saveFileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only an explicit true counts as a confirmed
            // choice.
            if (result == true)
            {
                // Get the selected file path
                save_path = saveFileDialog.FileName;
            } // == true

            return save_path;
        }
        public static string[] splitStringBySpace(string input_string)
        {
            // An empty separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // gaps left by repeated spaces. For example, '  12   3.5 x ' gives ['12', '3.5', 'x'].
            return input_string.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// Reads all lines of a file. Any exception while reading is caught, reported in an error
        /// dialog with the file name, and turned into an empty array, so callers must handle zero
        /// lines.
        /// </summary>
        public static string[] read_from(string file_path)
        {
            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(file_path);
            }
            catch (Exception)
            {
                toolboxFunctions.showInfoDialog("Could not read the file," + Path.GetFileName(file_path)
                + Environment.NewLine + "Make sure it exists.", "File Read Error", "error", "ok");
                return new string[0];
            }
            return lines;
        }

        /// <summary>
        /// Alias of read_from with the same error handling and empty-array result.
        /// </summary>
        public static string[] readFrom(string file_path)
        {
            return read_from(file_path);
        }

        // round a range to make it easier for display
        public static (double, double) roundRange(double A, double B)
        {
            // Round A (floor, nearest to two significant digits below actual value)
            A = roundToSecondSignificant(A, false);

            // Round B (ceiling, nearest to two significant digits above actual value)
            B = roundToSecondSignificant(B, true);

            // For example, (1234, 5678) returns (1000, 6000): the lower bound is rounded down and
            // the upper bound up at the leading digit.
            return (A, B);
        }

        /// <summary>
        /// Keeps only the leading digit. factor is 10 raised to one more than the number's decimal
        /// exponent, so number / factor * 10 lies between 1 and 10 in magnitude before floor or
        /// ceiling. For example, 0.056 gives 0.05 when rounding down and 0.06 when rounding up.
        /// </summary>
        private static double roundToSecondSignificant(double number, bool roundUp)
        {
            // Zero returns early because Log10(0) is negative infinity, which would make factor 0
            // and the scaling a division by zero.
            if (number == 0)
                return 0;

            // Calculate power of 10 for scaling
            double factor = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(number))) + 1);

            // Scale the number and round either up or down
            double scaledNumber = number / factor * 10;

            return (roundUp ? Math.Ceiling(scaledNumber) : Math.Floor(scaledNumber)) * factor / 10;
        }

    }
}
