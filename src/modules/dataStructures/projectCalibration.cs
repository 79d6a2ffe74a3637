using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// A calibration parameter from cal_parms.cal: its bounds (absolute from the file, minimum and
    /// maximum as set by the user, adj_ as narrowed by calibration), change type, current value,
    /// the objects it applies to (all when empty) and the best values found.
    /// </summary>
    public class parameter
    {
        public int id { get; set; }
        public string name { get; set; }
        public string object_type { get; set; }
        public string units { get; set; }
        public string change_type { get; set; }
        public double value { get; set; }
        public double minimum { get; set; }
        public double maximum { get; set; }
        public double absolute_minimum { get; set; }
        public double absolute_maximum { get; set; }
        public double adj_minimum { get; set; }
        public double adj_maximum { get; set; }
        public bool enabled { get; set; }
        public ObservableCollection<assignment> attached_objects { get; set; } = new ObservableCollection<assignment>();
        public double sensitivity { get; set; }
        public double best_cal_parameter { get; set; }
        public double best_sens_parameter { get; set; }
        public string group { get; set; }
    }

    /// <summary>
    /// A named copy of the scenario's parameters, saved in the project.
    /// </summary>
    public class savedParameterSet
    {
        public string name { get; set; }
        public ObservableCollection<parameter> parameters { get; set; } = new ObservableCollection<parameter>();
    }

    /// <summary>
    /// The value a parameter took in one model run.
    /// </summary>
    public class parameterShadow
    {
        public int id { get; set; }
        public string name { get; set; }
        public string change_type { get; set; }
        public double value { get; set; }
    }

    /// <summary>
    /// The scores of one model run and the parameter values it ran with.
    /// </summary>
    public class performanceMetrics
    {
        public double nse { get; set; }
        public double kge { get; set; }
        public double pbias { get; set; }
        public double mse { get; set; }
        public double rmse { get; set; }
        public double mare { get; set; }
        public List<parameterShadow> parInfo { get; set; } = new List<parameterShadow>();
    }

    /// <summary>
    /// Automatic calibration settings of a scenario, the best scores found, the dotty plot data
    /// (algorithm -> runs -> calibration chart -> scores) and what a stopped run needs to resume.
    /// </summary>
    public class autocalibration
    {
        public string algorithm { get; set; }
        public string objective_function { get; set; }
        public string function_direction { get; set; }
        public bool multi_site { get; set; }
        public int number_of_processes { get; set; }
        public int maximum_iterations { get; set; }
        public string active_chart { get; set; }
        public string calibrationChart { get; set; }
        public double best_objective_fx_value { get; set; }
        public double nse { get; set; }
        public double mse { get; set; }
        public double rmse { get; set; }
        public double bestNSE { get; set; }
        public double bestKGE { get; set; }
        public double bestPBIAS { get; set; }
        public double bestMSE { get; set; }
        public double bestRMSE { get; set; }
        public double bestMARE { get; set; }
        public dds_options dds_options { get; set; } = new dds_options();
        public dream_options dream_options { get; set; } = new dream_options();
        public calsi_options calsi_options { get; set; } = new calsi_options();
        public Dictionary<string, ObservableCollection<Dictionary<string, performanceMetrics>>> autoDottyPlots { get; set; } = new Dictionary<string, ObservableCollection<Dictionary<string, performanceMetrics>>>();
        public bool has_resumable_run { get; set; }
        public string resume_algorithm { get; set; }
        public string resume_settings_hash { get; set; }
        public int resume_current_iteration { get; set; }
        public int resume_total_iterations { get; set; }
        public int resume_completed_samples { get; set; }
        public ObservableCollection<int> resume_process_progress { get; set; } = new ObservableCollection<int>();
        public ObservableCollection<int> resume_chain_progress { get; set; } = new ObservableCollection<int>();
    }

    /// <summary>
    /// Dynamically dimensioned search settings.
    /// </summary>
    public class dds_options
    {
        public int iterations { get; set; }
        public int initialSearchBatch { get; set; }
        public double initialSolutionProbability { get; set; }
        public double finalSolutionProbability { get; set; }
        public bool startWithCurrentPars { get; set; }
    }

    /// <summary>
    /// DREAM (Markov chain Monte Carlo) settings.
    /// </summary>
    public class dream_options
    {
        public int max_repetitions { get; set; }
        public int nChains { get; set; }
        public double convergence_limit { get; set; }
        public int runs_after_convergence { get; set; }
        public double nCr { get; set; }
        public double eps { get; set; }
        public double gamma { get; set; }
        public double delta { get; set; }
        public bool startWithCurrentPars { get; set; }
    }

    /// <summary>
    /// Calibration by latin-hypercube sampling iterations (CALSI) settings.
    /// </summary>
    public class calsi_options
    {
        public int iterations { get; set; }
        public int batchSize { get; set; }
        public int rangeRefineThreshold { get; set; }
        public double rangeExpansionFactor { get; set; }
        public int globalSize { get; set; }
        public bool startWithCurrentPars { get; set; }
    }

    /// <summary>
    /// Sensitivity analysis settings of a scenario: method, samples, seed and processes, and what
    /// is scored (an observation by chart name, or a variable at a level and object).
    /// </summary>
    public class sensitivity_analysis_settings
    {
        public string sensitivity_method { get; set; }
        public int number_of_samples { get; set; }
        public int seed { get; set; }
        public int number_of_processes { get; set; }
        public bool use_observations { get; set; }
        public string observation_selection { get; set; }
        public string sensitivity_variable { get; set; }
        public string sensitivity_level { get; set; }
        public int object_number { get; set; }
        public string sensitivity_timestep { get; set; }
        public string objective_function { get; set; }
        public double best_objfx { get; set; }
        public ObservableCollection<int> sensitivitySuccessProcesses { get; set; } = new ObservableCollection<int>();
    }

    /// <summary>
    /// A dotty plot point: a parameter value and the score of the run.
    /// </summary>
    public class sensitivity_plot_point
    {
        public double value { get; set; }
        public double evaluation { get; set; }
    }

    /// <summary>
    /// The best score of a calibration process after an iteration.
    /// </summary>
    public class autocalibrationIterReportPoint
    {
        public int iteration { get; set; }
        public double value { get; set; }
    }
}
