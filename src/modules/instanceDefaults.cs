/*
 * Supplies fresh default objects and fixed strings: a table from display labels to short timestep
 * codes, two fixed-width calibration rows, and factory methods for print, sensitivity, run,
 * autocalibration and dream settings and for zeroed result records. The one method with real
 * logic, all_parameters, reads the cal_parms.cal table from the application's assets folder, drops
 * rows named in an optional exclusion file and filters the rest by object type. Each factory
 * builds new instances on every call, so callers can edit what they get; timesteps is the only
 * shared static object.
 */
using SWATPlusToolbox.modules.dataStructures;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SWATPlusToolbox.modules
{
    internal class instanceDefaults
    {
        /// <summary>
        /// Maps labels shown to users to short codes, e.g. "Monthly" to "mon"; "aa" and "mon" are
        /// also keys that objectiveFunctions.aggregateData recognises, while "yr", "day" and
        /// "subday" fall through to its unaggregated default.
        /// </summary>
        public static Dictionary<string, string> timesteps = new Dictionary<string, string>
        {
            { "Sub Daily", "subday" },
            { "Daily", "day" },
            { "Monthly", "mon" },
            { "Yearly", "yr" },
            { "Average", "aa" }
        };
        /// <summary>
        /// One space-padded fixed-width row: the third column names calibration.cal and every
        /// column after it reads null.
        /// </summary>
        public static string chg_line()
        {
            return "chg               cal_parms.cal     calibration.cal   null              null              null              null              null             null               null              ";
        }

        /// <summary>
        /// Identical to chg_line except that the third column reads null instead of
        /// calibration.cal, padded to the same width so the later columns keep their positions.
        /// </summary>
        public static string chg_line_disable()
        {
            return "chg               cal_parms.cal     null              null              null              null              null              null             null               null              ";
        }

        /// <summary>
        /// Builds the editable parameter list from cal_parms.cal: each kept row gives its name,
        /// object type, absolute bounds and units, while minimum, maximum and value start at 0 and
        /// change_type at "null". group is "all" or a pipe-separated list of object types; isGwFlow
        /// picks which exclusion file, if any, removes rows by name.
        /// </summary>
        public static ObservableCollection<parameter> all_parameters(string group = "all", bool? isGwFlow = false)
        {
            ObservableCollection<parameter> all_parameters = new ObservableCollection<parameter>();
            string[] lines = toolboxFunctions.read_from(settings.AppBaseDirectory + "\\assets\\config\\status\\cal_parms.cal");
            var blacklisted = new ObservableCollection<string>();

            // isGwFlow is nullable with three outcomes: true excludes names listed in
            // gwBlackList.dll, false excludes those in gwSpecific.dll, and null loads neither, so
            // every row stays eligible. Each listed line is compared whole and exactly against a
            // row's first word.
            if (isGwFlow == true)
            {
                foreach (var line in toolboxFunctions.read_from(settings.AppBaseDirectory + "\\assets\\config\\status\\gwBlackList.dll"))
                {
                    blacklisted.Add(line);
                }
            }
            else if (isGwFlow == false)
            {
                foreach (var line in toolboxFunctions.read_from(settings.AppBaseDirectory + "\\assets\\config\\status\\gwSpecific.dll"))
                {
                    blacklisted.Add(line);
                }
            }

            // Starts at index 3, so the first three lines are never turned into parameters; a file
            // with three or fewer lines gives an empty list.
            for (int i = 3; i < lines.Length; i++)
            {
                char[] delimiters = new char[] { ' ' };
                // RemoveEmptyEntries collapses the padding, so a row like "p1   hru   -1   1
                // null" gives five words: name, object type, absolute minimum, absolute maximum
                // and units.
                string[] words = lines[i].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                // Blank or all-space lines give zero words and are skipped, as are rows whose name
                // is in the exclusion list.
                if (words.Length >= 1 && !blacklisted.Contains(words[0]))
                {
                    var units = "";

                    // A units column of "null" is stored as an empty units string rather than the
                    // literal word.
                    if (words[4] != "null")
                    {
                        units = words[4];
                    }

                    // "all" is compared case-sensitively before any splitting; "ALL" falls to the
                    // next branch and only keeps rows whose object type is all.
                    if (group == "all")
                    {
                        // Bounds are parsed with the invariant culture, so "0.5" reads as one half
                        // even where the locale uses a comma decimal separator.
                        all_parameters.Add(new parameter()
                        {
                            name = words[0],
                            minimum = 0,
                            maximum = 0,
                            change_type = "null",
                            value = 0.0,
                            absolute_maximum = double.Parse(words[3], CultureInfo.InvariantCulture),
                            absolute_minimum = double.Parse(words[2], CultureInfo.InvariantCulture),
                            object_type = words[1],
                            units = units,
                        });
                    }
                    else if (group.ToLower().Split('|').Contains(words[1].ToLower()))
                    {
                        // Both sides are lower-cased and group is split on '|', so group "hru|SOL"
                        // keeps rows typed HRU or sol and drops the rest; the parameter is built
                        // exactly as in the "all" branch.
                        all_parameters.Add(new parameter()
                        {
                            name = words[0],
                            minimum = 0,
                            maximum = 0,
                            change_type = "null",
                            value = 0.0,
                            absolute_maximum = double.Parse(words[3], CultureInfo.InvariantCulture),
                            absolute_minimum = double.Parse(words[2], CultureInfo.InvariantCulture),
                            object_type = words[1],
                            units = units,
                        });
                    }
                }
            }

            return all_parameters;
        }

        /// <summary>
        /// Annual-average printing is on for all twelve objects; channel also prints sub-daily and
        /// monthly, and nut_basin, wb_basin and plt_basin also print yearly. Daily printing is off
        /// everywhere.
        /// </summary>
        public static print_options default_print_settings()
        {
            print_options defaults = new print_options()
            {
                channel = new print_timesteps()
                {
                    subdaily = true,
                    daily = false,
                    annual_average = true,
                    monthly = true,
                    yearly = false
                },
                reservoir = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                aquifer = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                nut_basin = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = true
                },
                nut_lsu = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                nut_hru = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                wb_basin = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = true
                },
                wb_lsu = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                wb_hru = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                plt_basin = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = true
                },
                plt_lsu = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                },
                plt_hru = new print_timesteps()
                {
                    subdaily = false,
                    daily = false,
                    annual_average = true,
                    monthly = false,
                    yearly = false
                }
            };

            return defaults;
        }

        /// <summary>
        /// Seed 100, 100 samples over 4 processes, a daily timestep, and nse as the objective on
        /// object 1 with observations in use; variable and level start blank.
        /// </summary>
        public static sensitivity_analysis_settings default_sensitivity_analysis_settings()
        {
            return new sensitivity_analysis_settings()
            {
                seed = 100,
                number_of_samples = 100,
                number_of_processes = 4,
                sensitivity_method = "Latin Hypercube-One Factor at a Time",
                sensitivity_variable = "",
                sensitivity_level = "",
                sensitivity_timestep = "Daily",
                use_observations = true,
                objective_function = "nse",
                object_number = 1,
            };
        }

        public static run_options default_run_options()
        {
            return new run_options()
            {
                pet_method = "Penman-Monteith",
                routing_method = "Muskingum",
                time_units = "Hours",
            };
        }

        /// <summary>
        /// The score fields start as NaN rather than 0, so every comparison with them is false and
        /// double.IsNaN can tell "no result yet" apart from a real score; maximum_iterations starts
        /// at 200.
        /// </summary>
        public static autocalibration autocalibration_run_options()
        {
            return new autocalibration()
            {
                algorithm = "calibration by latin-hypercube sampling iterations (calsi)",
                objective_function = "NSE",
                multi_site = false,
                function_direction = "maxmise",
                best_objective_fx_value = double.NaN,
                nse = double.NaN,
                mse = double.NaN,
                rmse = double.NaN,
                maximum_iterations = 200,
                active_chart = "",
            };
        }

        /// <summary>
        /// Five chains, at most 50 repetitions, a convergence limit of 1.2 with 100 runs after
        /// convergence, nCr 3 and eps 1e-5.
        /// </summary>
        public static dream_options default_dream_options()
        {
            return new dream_options()
            {
                max_repetitions = 50,
                nChains = 5,
                convergence_limit = 1.2,
                runs_after_convergence = 100,
                nCr = 3.00,
                eps = 0.00001,
            };
        }

        /// <summary>
        /// Takes every value from model_overview_data's own initialisers.
        /// </summary>
        public static model_overview_data default_model_overview_data()
        {
            return new model_overview_data();
        }

        /// <summary>
        /// Each numeric field starts at 0 and landuse and soil at "none", giving a placeholder
        /// record.
        /// </summary>
        public static hru_data default_hru_data()
        {
            return new hru_data()
            {
                area = 0,
                landuse = "none",
                soil = "none",
                precip = 0,
                snofall = 0,
                snomlt = 0,
                surq_gen = 0,
                latq = 0,
                wateryld = 0,
                perc = 0,
                et = 0,
                tloss = 0,
                eplant = 0,
                esoil = 0,
                surq_cont = 0,
                cn = 0,
                sw_init = 0,
                sw_final = 0,
                sw_ave = 0,
                sw_300 = 0,
                sno_init = 0,
                sno_final = 0,
                snopack = 0,
                pet = 0,
                qtile = 0,
                irr = 0,
                surq_runon = 0,
                latq_runon = 0,
                overbank = 0,
                surq_cha = 0,
                surq_res = 0,
                surq_ls = 0,
                latq_cha = 0,
                latq_res = 0,
                latq_ls = 0,
            };
        }

        /// <summary>
        /// Every water balance field, the aquifer ones included, starts at 0.
        /// </summary>
        public static water_balance_results default_water_balance()
        {
            return new water_balance_results()
            {
                precip = 0,
                snofall = 0,
                surq_gen = 0,
                latq = 0,
                wateryld = 0,
                perc = 0,
                et = 0,
                eplant = 0,
                esoil = 0,
                cn = 0,
                pet = 0,
                qtile = 0,
                irr = 0,
                surq_cha = 0,
                surq_res = 0,
                latq_cha = 0,
                latq_res = 0,
                aqu_flo = 0,
                aqu_dep_wt = 0,
                aqu_stor = 0,
                aqu_rchrg = 0,
                aqu_seep = 0,
                aqu_revap = 0,
                aqu_flo_cha = 0,
                aqu_flo_res = 0,
                aqu_flo_ls = 0,
            };
        }

        public static nutrient_balance_results default_nutrient_balance()
        {
            return new nutrient_balance_results() {
                grzn = 0,
                grzp = 0,
                lab_min_p = 0,
                act_sta_p = 0,
                fertn = 0,
                fertp = 0,
                fixn = 0,
                denit = 0,
                act_nit_n = 0,
                act_sta_n = 0,
                org_lab_p = 0,
                rsd_nitorg_n = 0,
                rsd_laborg_p = 0,
                no3atmo = 0,
                nh4atmo = 0,
            };
        }

        public static plant_results default_plant_results()
        {
            return new plant_results() {
                lai = 0,
                bioms = 0,
                yield = 0,
                residue = 0,
                sol_tmp = 0,
                strsw = 0,
                strsa = 0,
                strstmp = 0,
                strsn = 0,
                strsp = 0,
                nplt = 0,
                percn = 0,
                pplnt = 0,
                tmx = 0,
                tmn = 0,
                tmpav = 0,
                solarad = 0,
                wndspd = 0,
                rhum = 0,
                phubas0 = 0,
            };
        }
    }
}
