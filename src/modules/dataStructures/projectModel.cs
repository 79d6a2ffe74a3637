using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// A toolbox project, saved as YAML in the .spt file: its scenarios (one of them current),
    /// the observations and the saved parameter sets. base_path is the folder of the .spt file;
    /// the other paths are relative to it. A null project_name means no project is loaded.
    /// </summary>
    public class project
    {
        public string project_name { get; set; }
        public string project_path { get; set; }
        public string base_path { get; set; }
        public string current_scenario { get; set; }
        public string current_txtinout { get; set; }
        public string exe_version { get; set; } = "";
        public DateTime created { get; set; }
        public DateTime last_modified { get; set; }
        public Dictionary<string, scenario_properties> scenario { get; set; } = new Dictionary<string, scenario_properties>();
        public ObservableCollection<observation> current_observations { get; set; } = new ObservableCollection<observation>();
        public ObservableCollection<savedParameterSet> savedParameters { get; set; } = new ObservableCollection<savedParameterSet>();
    }

    /// <summary>
    /// One scenario of a project: its TxtInOut folder (relative to the project's base_path), run
    /// and print settings, parameters, calibration and sensitivity settings and model check results.
    /// </summary>
    public class scenario_properties
    {
        public string scenario_name { get; set; }
        public string scenario_txtinout { get; set; }
        public run_options run_options { get; set; }
        public print_options print_settings { get; set; }
        public ObservableCollection<parameter> current_parameters { get; set; } = new ObservableCollection<parameter>();
        public autocalibration auto_cal_config { get; set; }
        public sensitivity_analysis_settings sensivity_settings { get; set; }
        public model_check check { get; set; }
        public string mannual_active_chart { get; set; }
    }

    /// <summary>
    /// Run settings of a scenario, written to time.sim, print.prt and codes.bsn before a run.
    /// The int codes are the model's codes.bsn values; subdaily_timestep counts time_units
    /// ("Hours" or "Minutes").
    /// </summary>
    public class run_options
    {
        public DateTime run_date_start { get; set; }
        public DateTime run_date_end { get; set; }
        public int run_warmup { get; set; }
        public string pet_method { get; set; }
        public string routing_method { get; set; }
        public string time_units { get; set; }
        public int subdaily_timestep { get; set; }
        public bool enable_subdaily { get; set; }
        public bool print_csv { get; set; }
        public int day_start { get; set; }
        public int yrc_start { get; set; }
        public int skip_years { get; set; }
        public int times_no_print { get; set; }
        public bool load_previous_states { get; set; }
        public int eventCode { get; set; }
        public int floodplainCalculation { get; set; }
        public int stressCode { get; set; }
        public int instreamSedimentCode { get; set; }
        public int unitHydrographCode { get; set; }
        public bool swiftOutputCode { get; set; }
        public bool modelSoilCrackFlow { get; set; }
        public bool channelDegradation { get; set; }
        public bool instreamNutrientTransformation { get; set; }
        public bool phosphorusModel { get; set; }
    }

    /// <summary>
    /// Which time steps the model prints, per output object (print.prt).
    /// </summary>
    public class print_options
    {
        public print_timesteps channel { get; set; }
        public print_timesteps reservoir { get; set; }
        public print_timesteps aquifer { get; set; }
        public print_timesteps nut_basin { get; set; }
        public print_timesteps nut_lsu { get; set; }
        public print_timesteps nut_hru { get; set; }
        public print_timesteps wb_basin { get; set; }
        public print_timesteps wb_lsu { get; set; }
        public print_timesteps wb_hru { get; set; }
        public print_timesteps plt_basin { get; set; }
        public print_timesteps plt_lsu { get; set; }
        public print_timesteps plt_hru { get; set; }
    }

    /// <summary>
    /// The time steps printed for one output object.
    /// </summary>
    public class print_timesteps
    {
        public bool subdaily { get; set; }
        public bool daily { get; set; }
        public bool monthly { get; set; }
        public bool yearly { get; set; }
        public bool annual_average { get; set; }
    }

    /// <summary>
    /// Start of the simulation and the time step of an observation file (0 daily, 1 monthly,
    /// 2 none, otherwise yearly), as extract_observed reads them.
    /// </summary>
    public class time_sim
    {
        public DateTime sim_st { get; set; }
        public int time_step_id { get; set; }
    }

    /// <summary>
    /// The codes line of the scenario's codes.bsn, each field as the text found in the file.
    /// gwflow is only present in newer files; "0" (off) until read.
    /// </summary>
    public class codesBsn
    {
        public string pet_file { get; set; }
        public string wq_file { get; set; }
        public string pet { get; set; }
        public string event_ { get; set; }
        public string crack { get; set; }
        public string swift_out { get; set; }
        public string sed_det { get; set; }
        public string rte_cha { get; set; }
        public string deg_cha { get; set; }
        public string wq_cha { get; set; }
        public string nostress { get; set; }
        public string cn { get; set; }
        public string c_fact { get; set; }
        public string carbon { get; set; }
        public string lapse { get; set; }
        public string uhyd { get; set; }
        public string sed_cha { get; set; }
        public string tiledrain { get; set; }
        public string wtable { get; set; }
        public string soil_p { get; set; }
        public string gampt { get; set; }
        public string atmo_dep { get; set; }
        public string stor_max { get; set; }
        public string i_fpwet { get; set; }
        public string gwflow { get; set; } = "0";
    }

    /// <summary>
    /// An entry of the recent projects list (saved as YAML), with full paths.
    /// </summary>
    public class recent_project
    {
        public string project_name { get; set; }
        public string project_path { get; set; }
        public string txtinout { get; set; }
        public string projectDirectory { get; set; }
        public DateTime last_modified { get; set; }
    }

    /// <summary>
    /// A model executable listed in assets/executables/exes.csv: its version label and file name.
    /// </summary>
    public class available_exe
    {
        public string version_name { get; set; }
        public string file_name { get; set; }
    }

    /// <summary>
    /// A program version as the update check reads it (JSON from the update server).
    /// </summary>
    public class AppVersion
    {
        public string version { get; set; }
        public string downloadUrl { get; set; }
        public string releaseNotesUrl { get; set; }
    }

    /// <summary>
    /// One outflow of a reservoir connection: object type and number, hydrograph type and the
    /// fraction sent.
    /// </summary>
    public class outObj
    {
        public string obj_typ { get; set; }
        public int obj_id { get; set; }
        public string hyd_typ { get; set; }
        public double frac { get; set; }
    }
}
