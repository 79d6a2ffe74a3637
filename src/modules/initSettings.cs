using Syncfusion.UI.Xaml.Charts;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// Static entry points that prepare screens and lookup tables when a project loads. Every
    /// method marshals its work onto the WPF UI thread with Dispatcher.Invoke, so each may be
    /// called from a background thread, and the calls block until the UI thread has finished the
    /// work.
    /// </summary>
    public static class initSettings
    {
        /// <summary>
        /// Initialises all the observations page elements
        /// </summary>
        public static void initObservationsPage()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window
                mW.uiObservations.observation_map_col.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star); // hiding the spatial availability params
                mW.uiObservations.observation_map_toggle_col.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star);
                mW.uiObservations.map_obs_card.Visibility = System.Windows.Visibility.Collapsed;
                mW.uiObservations.ui_number_of_observations.Text = "0 Observation added";
                mW.uiObservations.ui_observation_dtails_grid.Visibility = System.Windows.Visibility.Collapsed;
                mW.uiObservations.obs_quick_plot.Visibility = System.Windows.Visibility.Collapsed;
                mW.uiObservations.obs_type_navigation.Visibility = System.Windows.Visibility.Collapsed;
                mW.uiObservations.ui_number_of_observations.Visibility = System.Windows.Visibility.Visible;
            }));
        }

        /// <summary>
        /// Initialises all the sensitivity page elements
        /// </summary>
        public static void initSensitivityPage()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window
                mW.uiSensitivityAnalysis.ui_plot_area_width.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);       // hiding the settings
            }));
        }

        /// <summary>
        /// Reads in teh codes.bsn file and initialises all respective options
        /// </summary>
        /// <param name="setOptions"></param>
        /// <returns></returns>
        public static bool initBasinCodes(bool setOptions = true)
        {
            // The lambda's return values only leave the dispatched delegate. The method itself
            // returns true even when codes.bsn is missing and the error dialog was shown, so
            // callers cannot use the result to detect failure.
            System.Windows.Application.Current.Dispatcher.Invoke(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow; // getting access to main GUI window
                mW.currentCodes = new dataStructures.codesBsn();
                // Builds the path from the base path plus the current scenario's TxtInOut folder.
                // current_project and its scenario entry must already exist here; the
                // project-loaded check further down comes too late to guard this line.
                string path = mW.current_project.base_path + "/" + mW.current_project.scenario[mW.current_project.current_scenario].scenario_txtinout + "/codes.bsn";    // creating a path to the codes.bsn
                                                                                                                                                                                  // we need to check if it existis. No need to continue if it doesnt
                if (!System.IO.File.Exists(path))
                {
                    toolboxFunctions.showInfoDialog($"The file {path} does not exist! Please check your project setup.", "File Not Found", "error");
                    return false;
                }
                // Only the third line of codes.bsn (index 2) is parsed. The first two lines are
                // skipped. The line must hold at least 24 space-separated fields, or the fixed
                // indexes below throw.
                string[] codes_line = toolboxFunctions.splitStringBySpace(toolboxFunctions.read_from(path)[2]); // reading in the whole codes.bsn and splitting it

                // setting models ids and numbers
                mW.currentCodes.pet_file = codes_line[0];
                // The field order must match the column order of codes.bsn exactly. Shifting any
                // index mislabels every code after it.
                mW.currentCodes.wq_file = codes_line[1];
                mW.currentCodes.pet = codes_line[2];
                mW.currentCodes.event_ = codes_line[3];
                mW.currentCodes.crack = codes_line[4];
                mW.currentCodes.swift_out = codes_line[5];
                mW.currentCodes.sed_det = codes_line[6];
                mW.currentCodes.rte_cha = codes_line[7];
                mW.currentCodes.deg_cha = codes_line[8];
                mW.currentCodes.wq_cha = codes_line[9];
                mW.currentCodes.nostress = codes_line[10];
                mW.currentCodes.cn = codes_line[11];
                mW.currentCodes.c_fact = codes_line[12];
                mW.currentCodes.carbon = codes_line[13];
                mW.currentCodes.lapse = codes_line[14];
                mW.currentCodes.uhyd = codes_line[15];
                mW.currentCodes.sed_cha = codes_line[16];
                mW.currentCodes.tiledrain = codes_line[17];
                mW.currentCodes.wtable = codes_line[18];
                mW.currentCodes.soil_p = codes_line[19];
                mW.currentCodes.gampt = codes_line[20];
                mW.currentCodes.atmo_dep = codes_line[21];
                mW.currentCodes.stor_max = codes_line[22];
                mW.currentCodes.i_fpwet = codes_line[23];
                // to accomodate z only datasets we need to do a pc.bsn line check
                if (codes_line.Length > 24)
                {
                    // Older files have exactly 24 fields and no gwflow column. In that case gwflow
                    // keeps whatever value the new codesBsn object starts with.
                    mW.currentCodes.gwflow = codes_line[24];
                }

                // setting the UI elements
                if (setOptions == false) return true;
                if (mW.current_project != null && mW.current_project.project_name != null && mW.current_project.project_name != "") // only perform if project is loaded
                {
                    // These int.Parse calls throw on a blank or non-numeric code. Only the exact
                    // string "1" counts as enabled for the boolean flags below, so "1.0" or " 1"
                    // reads as false.
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.pet_method = toolboxFunctions.getPETMethodFromIndex(int.Parse(mW.currentCodes.pet));
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.stressCode = int.Parse(mW.currentCodes.nostress);
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.eventCode = int.Parse(mW.currentCodes.event_);
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.instreamSedimentCode = int.Parse(mW.currentCodes.sed_cha);
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.unitHydrographCode = int.Parse(mW.currentCodes.uhyd);
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.floodplainCalculation = int.Parse(mW.currentCodes.i_fpwet);
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.swiftOutputCode = mW.currentCodes.swift_out == "1" ? true : false;
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.modelSoilCrackFlow = mW.currentCodes.crack == "1" ? true : false;
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.channelDegradation = mW.currentCodes.deg_cha == "1" ? true : false;
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.instreamNutrientTransformation = mW.currentCodes.wq_cha == "1" ? true : false;
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.phosphorusModel = mW.currentCodes.soil_p == "1" ? true : false;
                    mW.current_project.scenario[mW.current_project.current_scenario].run_options.routing_method = toolboxFunctions.getRoutingMethodFromIndex(int.Parse(mW.currentCodes.rte_cha));
                }
                return true;
            });
            return true;
        }

        /// <summary>
        /// Initialises the management operation list
        /// </summary>
        public static void initManagementSettings()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window

                // data
                mW.managementEntries = toolboxFunctions.parseManagement();
                // All three parsers run before any UI reset, so lists bound to these collections
                // see the new data once the dispatched call returns.
                mW.reservoirs = toolboxFunctions.parseReservoirs();
                mW.plantCommunities = toolboxFunctions.parsePlantCommunities();

                // UI fluff
                mW.uiManagementSettings.uiLandManagement.uiOpTyp.Items.Clear();
                // Hidden, not Collapsed, keeps the space of the details panel reserved in the
                // layout.
                mW.uiManagementSettings.uiLandManagement.uiClickedCellDetailsVisibilityGroup.Visibility = System.Windows.Visibility.Hidden;    // hiding the clicked cell view
                // Cleared as reInitScenario clears them, so bindReservoirs and bindPlantCommunities
                // rebuild their lists from the newly parsed data instead of keeping the old project's.
                mW.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.SelectedIndex = -1;
                mW.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.SelectedIndex = -1;
            }));
        }

        /// <summary>
        /// Runs the different init methods that should run on project load
        /// </summary>
        public static void runInitMethods()
        {
            // binding GUI
            bindToGUI.bindHomePage(true);        // going back to home page

            // run inits (some are dependent on project data, some not)
            initParameters();
            // The order matters. initProjectDependentVariables fills bgCatLandUseLookup on top of
            // the table that initModelChecks clears and rebuilds, so running model checks
            // afterwards would wipe the land uses taken from plants.plt. That method also runs
            // initialiseResultsExtraction again, which refills the extractable dictionary and the
            // selectors.
            initialiseResultsExtraction();
            initModelChecks();
            initProjectDependentVariables();
            initFriendlyNaming();
            initUiBinding();

            // Map data loading is started without waiting, after all lookups above are populated.
            toolboxFunctions.asyncFire("mapData");
        }

        /// <summary>
        /// Initialising the parameter groups and set groups
        /// </summary>
        public static void initParameters()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window
                                                                                             // each line in this file is a parameter
                string path = settings.AppBaseDirectory + "\\\\assets\\\\config\\\\pars\\\\parameterGroupSets.csv";      // path to folder
                // The first line is a header and is skipped. Each remaining line is: set name,
                // parameter name, minimum, maximum, absolute minimum, absolute maximum, value,
                // change type, object type, units.
                string[] parameter_sets = toolboxFunctions.read_from(path);
                // iterate over the rest of the lines
                mW.parameterGroupsSets.Clear();
                foreach (string parameter_set in parameter_sets.Skip(1))
                {
                    string[] parameter = parameter_set.Split(',');   // splitting by comma
                    // Creates the set's collection the first time its name appears. Later rows
                    // with the same name are added to the same set.
                    if (!mW.parameterGroupsSets.ContainsKey(parameter[0])) mW.parameterGroupsSets[parameter[0]] = new System.Collections.ObjectModel.ObservableCollection<dataStructures.parameter>();
                    // setting up the object
                    dataStructures.parameter par = new dataStructures.parameter();
                    par.name = parameter[1];
                    // double.Parse uses the current culture, whose number format the start sets to
                    // the invariant one, so '.' decimals read the same under every locale.
                    par.minimum = double.Parse(parameter[2]);
                    par.maximum = double.Parse(parameter[3]);
                    par.absolute_minimum = double.Parse(parameter[4]);
                    par.absolute_maximum = double.Parse(parameter[5]);
                    par.value = double.Parse(parameter[6]);
                    par.change_type = parameter[7];
                    par.object_type = parameter[8];
                    par.units = parameter[9];
                    // appending
                    mW.parameterGroupsSets[parameter[0]].Add(par);
                    // adding to option list
                    if (!mW.uiParameters.uiParameterSetGroup.Items.Contains(parameter[0])) mW.uiParameters.uiParameterSetGroup.Items.Add(parameter[0]);
                }

                // wiping the groups parameterGroupBox
                string groupings_path = settings.AppBaseDirectory + "\\\\assets\\\\config\\\\pars\\\\parameterGrouping.csv";
                // "All" is added to both the lookup and the selector ahead of the file rows, so it
                // always comes first in the list.
                mW.parameterGrouping.Clear();            // wiping the list
                mW.parameterGrouping["All"] = "all";      // Adding the ALL to the list
                mW.uiParameters.ui_parameter_group.Items.Clear();     // clearing the options
                mW.uiParameters.ui_parameter_group.Items.Add("All");    // adding all to options
                // each line in this file is a parameter
                string[] groupings = toolboxFunctions.read_from(groupings_path);
                // Unlike the set file, this file has no header skip, so every line, including the
                // first, is treated as a group,value pair. The first mapping for a name wins and
                // later duplicates are ignored.
                foreach (string grouping in groupings)
                {
                    string[] parameter = grouping.Split(',');                                                                              // splitting by comma
                    if (!mW.parameterGrouping.ContainsKey(parameter[0])) mW.parameterGrouping[parameter[0]] = parameter[1];         // add it to the lookup
                    if (!mW.uiParameters.ui_parameter_group.Items.Contains(parameter[0])) mW.uiParameters.ui_parameter_group.Items.Add(parameter[0]);  // add it to the option meu
                }
            }));
        }

        public static void initUiBinding()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window

                // The plot area width is set to zero pixels, the same reset made in
                // initSensitivityPage and initCalibrationPage.
                mW.uiSensitivityAnalysis.ui_plot_area_width.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);       // hiding the settings

                mW.uiAbout.uiAboutVersionString.Text = $"SWAT+ Toolbox v{settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion}";
                mW.uiAbout.uiAboutReleaseDate.Text = settings.currentSettings.releaseDate ?? "";

                // map exports default time is year
                mW.uiExport.uiExportMaps.ui_more_export_maps_time_resolution.SelectedIndex = 2;  // setting it to year, not month as default
                mW.uiExport.uiExportMaps.update_available_export_map_time_selectrion(new object(), new System.EventArgs());   // this will update the available export map variables
            }));
        }

        public static void initCalibrationPage()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;
                // hiding the details pane by default
                mW.uiCalibration.uiCalibrationManual.hideDetailsPane();
                mW.uiCalibration.uiCalibrationAutomatic.hideDetailsPane();
                mW.uiSensitivityAnalysis.ui_plot_area_width.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Pixel);       // hiding the settings
                mW.uiManagementSettings.uiLandManagement.uiCopySectionTools.Visibility = System.Windows.Visibility.Hidden;
                mW.uiManagementSettings.uiReservoirs.uiCopySectionTools.Visibility = System.Windows.Visibility.Hidden;
            }));
        }

        public static void initProjectDependentVariables()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;
                // fetch all available land covers
                System.Collections.ObjectModel.ObservableCollection<string> availableLandUses = toolboxFunctions.getAvailableLandUses();
                // update the plants.plt lookup dictionary
                // updating the plants.plt table lookup to have all things
                string[] plants_plt = toolboxFunctions.read_from(mW.current_project.base_path + "/" + mW.current_project.scenario[mW.current_project.current_scenario].scenario_txtinout + "/plants.plt");
                // The first two lines of plants.plt are skipped. Columns from index 53 onward are
                // joined into a readable description, with underscores and hyphens turned into
                // spaces.
                for (int i = 2; i < plants_plt.Length; i++)
                {
                    string[] plant_cols = toolboxFunctions.splitStringBySpace(plants_plt[i]);
                    // The key check uses the original case, but the writes use the lowercased
                    // code. The next line overwrites the entry anyway, so a later row with the
                    // same code replaces an earlier one.
                    if (!mW.plantsPltCodeLookup.ContainsKey(plant_cols[0])) mW.plantsPltCodeLookup[plant_cols[0].ToLower()] = new();
                    mW.plantsPltCodeLookup[plant_cols[0].ToLower()] = new dataStructures.landuseLookups()
                    {
                        category = "Other",
                        subcategory = string.Join(" ", plant_cols.Skip(53)).Replace("_", " ").Replace("-", " "),
                        background = "barren",
                        code = plant_cols[0].ToLower()
                    };
                }

                // we need to make sure the dictionaries have all the land use codes we read from the land.lum
                mW.uiManagementSettings.uiLandManagement.uiAvailableLandUses.Items.Clear();
                // Codes already in bgCatLandUseLookup (from bgLookup.sconf) take priority.
                // plants.plt is used next. Anything else gets a placeholder entry in the "Other"
                // category with a "barren" background, so every land use has an entry for the
                // Items.Add below.
                foreach (string avlLU in availableLandUses)
                {
                    if (!mW.bgCatLandUseLookup.ContainsKey(avlLU))
                    {
                        // The lookup keys were lowercased above, so a land-use code containing
                        // uppercase letters never matches here and gets the placeholder entry
                        // instead.
                        if (mW.plantsPltCodeLookup.ContainsKey(avlLU))     // best case scenario when find it in the plant.plt we use all available landuse information
                        {
                            mW.bgCatLandUseLookup[avlLU] = mW.plantsPltCodeLookup[avlLU];
                        }
                        else
                        {
                            mW.bgCatLandUseLookup[avlLU] = new dataStructures.landuseLookups()  // worst case where we create a dummy object
                            {
                                category = "Other",
                                subcategory = avlLU.ToUpper(),
                                background = "barren",
                                code = avlLU,
                            };
                        }
                    }
                    mW.uiManagementSettings.uiLandManagement.uiAvailableLandUses.Items.Add(mW.bgCatLandUseLookup[avlLU]);   // add it to the land uses
                }

                // reloading the model checks if the land use lookup is still empty
                if (mW.bgCatLandUseLookup.Count == 0) initModelChecks();

                // initialising the operation lookup
                string[] opActions1 = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\ops\\\\operationsActions.csv");
                // The header line is skipped. The value "null" in columns 2–4 is stored as a real
                // null, meaning the operation data has no source. A repeated action replaces the
                // earlier entry.
                for (int i = 1; i < opActions1.Length; i++)
                {
                    string[] line = opActions1[i].Split(',');
                    mW.opsActionLookup[line[0]] = new();
                    mW.opsActionLookup[line[0]].action = line[0];
                    mW.opsActionLookup[line[0]].opdata1Src = line[1] == "null" ? null : line[1];
                    mW.opsActionLookup[line[0]].opdata2Src = line[2] == "null" ? null : line[2];
                    mW.opsActionLookup[line[0]].opdata3Src = line[3] == "null" ? null : line[3];
                }

                // init management settings
                initManagementSettings();
                initialiseResultsExtraction();
                // Basin codes are read last and change the current scenario's run options, so any
                // options set earlier are replaced by what codes.bsn holds.
                initBasinCodes(true);
            });
        }

        public static void initFriendlyNaming()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window
                string[] friendlyNaming = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\accessibility\\\\friendlyNaming.sconf");
                // The header line is skipped. Each row maps a key to a display name, and a
                // repeated key keeps the last value. The dictionary is never cleared, so keys from
                // a previous load remain.
                for (int i = 1; i < friendlyNaming.Length; i++)
                {
                    string[] line = friendlyNaming[i].Split(',');
                    mW.friendlyName[line[0]] = line[1];
                }
            }));
        }

        /// <summary>
        /// Initialises the extraction config
        /// </summary>   
        public static void initialiseResultsExtraction()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window
                mW.uiObservations.extractable.Clear();
                Console.WriteLine(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\extraction\\\\extraction.csv");
                string[] configs = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\extraction\\\\extraction.csv");
                // Row 0 is the header. A row with an empty first column continues the variable
                // named on the most recent non-empty row, adding another level and column index to
                // it.
                for (int i = 0; i < configs.Length; i++)
                {
                    if (i != 0)
                    {
                        // reading each value
                        string[] line = configs[i].Split(',');
                        Console.WriteLine("-" + line[0] + "-");
                        if (String.IsNullOrEmpty(line[0]))     // if the first col is empty this means we have multiple columns within a variable, this means we store to the last called same extraction
                        {
                            // have we called this before
                            if (mW.uiObservations.last_extraction_friendly_name_var == null)     // error where we start with a empty first part of the var
                            {
                                toolboxFunctions.showInfoDialog($"The file at {settings.AppBaseDirectory}\\\\assets\\\\config\\\\extraction\\\\extraction.csv{Environment.NewLine} is not correctly formated!", "Extraction Error", "error");
                                // This return only leaves the dispatched lambda. Variables read
                                // before the bad row stay in extractable, but the selectors below
                                // are not filled.
                                return;
                            }
                            // appending
                            if (line.Length > 4)      // only ran if we have a level AND a column for index
                            {
                                // Dictionary.Add throws if a level key repeats within one
                                // variable, and the Add on extractable below throws if a friendly
                                // name repeats.
                                mW.uiObservations.extractable[mW.uiObservations.last_extraction_friendly_name_var].levels.Add(line[2], line[3]);
                                mW.uiObservations.extractable[mW.uiObservations.last_extraction_friendly_name_var].column.Add(line[2], int.Parse(line[4]));
                            }
                        }
                        else
                        {
                            // create a new object
                            dataStructures.extraction_selector extraction = new dataStructures.extraction_selector();
                            // linking the variables
                            extraction.friendly_name = line[0];
                            extraction.variable = line[1];
                            extraction.levels.Add(line[2], line[3]);
                            extraction.column.Add(line[2], int.Parse(line[4]));
                            // updating the tracker
                            mW.uiObservations.extractable.Add(extraction.friendly_name, extraction);
                            // last_extraction_friendly_name_var is not reset at the start. A file
                            // that begins with a continuation row is only caught as malformed on
                            // the very first load.
                            mW.uiObservations.last_extraction_friendly_name_var = extraction.friendly_name;
                        }
                    }

                }
                // initialising the extract variable Selctor with a empty string
                mW.uiExport.uiExportTS.extract_variable.Items.Clear();
                mW.uiObservations.ui_observations_add_obs_variable.Items.Clear();
                foreach (string key in mW.uiObservations.extractable.Keys)
                {
                    mW.uiExport.uiExportTS.extract_variable.Items.Add(key);
                    mW.uiObservations.ui_observations_add_obs_variable.Items.Add(key);
                }
            }));
        }

        /// <summary>
        /// Initialised the model checks
        /// </summary>
        public static void initModelChecks()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {
                MainWindow mW = (MainWindow)System.Windows.Application.Current.MainWindow;   // getting access to main GUI window

                // initialising the dictionaries
#pragma warning disable CS8604, CS1717
                // overview
                string[] overview_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\overviewIndexing.sconf");
                mW.countIndexing.Clear();
                foreach (string line in overview_indexing)
                {
                    // Every line, with no header, must be a name,integer pair. Dictionary.Add
                    // throws on a repeated name, and int.Parse throws on a blank or non-numeric
                    // index. The same rules apply to each index file below.
                    mW.countIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // watershed
                string[] wb_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\wbCheckIndexing.sconf");
                mW.wbIndexing.Clear();
                foreach (string line in wb_indexing)
                {
                    mW.wbIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // nutrients
                string[] nutrients_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\nbCheckIndexing.sconf");
                mW.nbIndexing.Clear();
                foreach (string line in nutrients_indexing)
                {
                    mW.nbIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // plants and weather
                string[] pw_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\pwCheckIndexing.sconf");
                mW.pwIndexing.Clear();
                foreach (string line in pw_indexing)
                {
                    mW.pwIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // channels and reservoirs
                string[] chaSd_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\chaSdCheckIndexing.sconf");
                mW.chaSdIndexing.Clear();
                foreach (string line in chaSd_indexing)
                {
                    mW.chaSdIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // aquifers
                string[] aqu_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\aquCheckIndexing.sconf");
                mW.aquIndexing.Clear();
                foreach (string line in aqu_indexing)
                {
                    mW.aquIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // landscape
                string[] ls_indexing = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\lsCheckIndexing.sconf");
                mW.lsIndexing.Clear();
                foreach (string line in ls_indexing)
                {
                    mW.lsIndexing.Add(line.Split(',')[0], int.Parse(line.Split(',')[1]));
                }

                // subcategory lookup
                string[] bgLookup = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\check\\\\bgLookup.sconf");
                // Clearing these lookups removes the plants.plt and land-use entries added by
                // initProjectDependentVariables. Every bgLookup line needs four fields: code,
                // category, subcategory and background.
                mW.bgCatLandUseLookup.Clear();
                mW.hruDataLookup.Clear();
                foreach (string line in bgLookup)
                {
                    string[] lookupVars = line.Split(',');
                    if (!mW.bgCatLandUseLookup.ContainsKey(lookupVars[0])) mW.bgCatLandUseLookup[lookupVars[0]] = new();
                    mW.bgCatLandUseLookup[lookupVars[0]] = new dataStructures.landuseLookups()
                    {
                        category = lookupVars[1],
                        subcategory = lookupVars[2],
                        background = lookupVars[3],
                        code = lookupVars[0],
                    };
                }
#pragma warning restore CS8604, CS1717

                // setting ui elements visibilities
                mW.uiModelCheck.uiHydrology.uiWarningsColumn.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star);
                mW.uiModelCheck.uiNutrients.uiWarningsColumn.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star);
                mW.uiModelCheck.uiSediments.uiWarningsColumn.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star);
                mW.uiModelCheck.uiPlants.uiWarningsColumn.Width = new System.Windows.GridLength(0, System.Windows.GridUnitType.Star);

                // new we assign the check sketch
                // is light or dark mode selected?
                bool lightmode = true;
                // The theme is read from the navigation toggle. IsChecked.Value throws if the
                // toggle is in its indeterminate (null) state.
                if (mW.uiNavigationArea.uiToggleButton.IsChecked.Value) lightmode = false;
                string chaNetImgPath = settings.AppBaseDirectory + "\\\\assets\\\\check\\\\hydrologyPlain" + (lightmode ? "" : "Dark") + ".sbg";
                string channelSeparationPath = settings.AppBaseDirectory + "\\\\assets\\\\check\\\\nutrientsPlain" + (lightmode ? "" : "Dark") + ".sbg";
                string massBalancePath = settings.AppBaseDirectory + "\\\\assets\\\\check\\\\sedimentsPlain" + (lightmode ? "" : "Dark") + ".sbg";
                string hruDefinitionPath = settings.AppBaseDirectory + "\\\\assets\\\\check\\\\landusePlain" + (lightmode ? "" : "Dark") + ".sbg";
                // Each BitmapImage is built from an absolute path, so AppBaseDirectory must be a
                // rooted path. The "Dark" variant file must exist next to the plain one.
                mW.uiModelCheck.uiHydrology.uiCheckHydrologyImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(chaNetImgPath, UriKind.Absolute));
                mW.uiModelCheck.uiNutrients.uiCheckNutrientsImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(channelSeparationPath, UriKind.Absolute));
                mW.uiModelCheck.uiSediments.uiCheckSedimentsImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(massBalancePath, UriKind.Absolute));
                mW.uiModelCheck.uiPlants.uiCheckPlantsImage.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(hruDefinitionPath, UriKind.Absolute));

                // hiding the management event viewer
                mW.uiModelCheck.uiPlants.uiManagementEvents.Visibility = System.Windows.Visibility.Collapsed;
                mW.uiModelCheck.uiPlants.uiManagementEventsCard.Visibility = System.Windows.Visibility.Collapsed;
            }));
        }
    }
}
