using System;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// An observation file attached to an object of the model (object_type and number), with the
    /// variable it observes, its time step and the scores of its last evaluation (NaN until then).
    /// </summary>
    public class observation
    {
        public int id { get; set; }
        public string file { get; set; }
        public int number { get; set; }
        public string object_type { get; set; }
        public string observed_variable { get; set; }
        public string timestep { get; set; }
        public int tsteps { get; set; }
        public string chart_name { get; set; }
        public double weight { get; set; }
        public bool needsEval { get; set; }
        public double nse { get; set; }
        public double kge { get; set; }
        public double pbias { get; set; }
        public double mse { get; set; }
        public double rmse { get; set; }
        public double mare { get; set; }
    }

    /// <summary>
    /// One dated value of an observed series.
    /// </summary>
    public class observation_occurence
    {
        public DateTime date { get; set; }
        public double value { get; set; }
    }

    /// <summary>
    /// A point of a duration curve: exceedance probability in percent (q_point, which charts also
    /// bind as probability) and the value.
    /// </summary>
    public class observation_fdc_point
    {
        public double q_point { get; set; }
        public double value { get; set; }
        public double probability => q_point;
    }

    /// <summary>
    /// Simulated, observed and reference values on one date (NaN where a series has no value).
    /// </summary>
    public class sim_obs_occurence
    {
        public DateTime date { get; set; }
        public double simulated { get; set; }
        public double observed { get; set; }
        public double reference { get; set; }
    }

    /// <summary>
    /// A chart point (x, y) or a category bar (category, x); NaN until set.
    /// </summary>
    public class xyPoint
    {
        public string category { get; set; }
        public double x { get; set; } = double.NaN;
        public double y { get; set; } = double.NaN;
    }

    /// <summary>
    /// A channel with an observation, as listed next to the map.
    /// </summary>
    public class obs_river_model
    {
        public string Label { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }

    /// <summary>
    /// An evaluated series, kept per chart name while a project is open; no member is read yet.
    /// </summary>
    public class evaluation_time_series
    {
    }
}
