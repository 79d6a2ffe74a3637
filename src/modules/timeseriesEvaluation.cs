using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// Reads observation files and turns paired observed and simulated series into the curves and
    /// scores that the observations and calibration pages show.
    /// </summary>
    public static class timeseriesEvaluation
    {
        private static readonly string[] dateFormats = { "dd/MM/yyyy HH:mm", "d/M/yyyy H:mm", "dd/MM/yyyy", "d/M/yyyy", "yyyy-MM-dd HH:mm", "yyyy-MM-dd" };

        /// <summary>
        /// Reads an observation file (a header line, then "date,value" rows with day/month/year
        /// dates, as the observations page checks and extract_time_series_and_save writes) from
        /// baseDir joined with file. Monthly dates are pinned to the 1st of the month and Yearly or
        /// Average ones to 1 January, as the written series are. Rows that do not parse are
        /// skipped; -99 style missing values are kept for the scores to skip.
        /// </summary>
        public static Dictionary<DateTime, double> extractObserved(string baseDir, string file, string timestep)
        {
            Dictionary<DateTime, double> observed = new Dictionary<DateTime, double>();

            foreach (string line in File.ReadLines(baseDir + "\\" + file).Skip(1))
            {
                string[] parts = line.Split(',');
                if (parts.Length < 2 ||
                    !DateTime.TryParseExact(parts[0].Trim(), dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ||
                    !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
                {
                    continue;
                }

                switch (timestep)
                {
                    case "Monthly":
                        date = new DateTime(date.Year, date.Month, 1);
                        break;
                    case "Yearly":
                    case "Average":
                        date = new DateTime(date.Year, 1, 1);
                        break;
                }

                observed[date] = value;
            }

            return observed;
        }

        /// <summary>
        /// The duration curve of the "observation" or "simulation" column of the paired series,
        /// built by CreateFlowDurationCurve from the pairs that hold both values (a date in one
        /// series only is NaN on the other side); both curves have one point per such pair, so
        /// their scores can be compared point by point.
        /// </summary>
        public static ObservableCollection<observation_fdc_point> createFDC_LDC(ObservableCollection<sim_obs_occurence> data, string series)
        {
            return toolboxFunctions.CreateFlowDurationCurve(new ObservableCollection<observation_occurence>(
                data.Where(p => !double.IsNaN(p.observed) && !double.IsNaN(p.simulated)).Select(p => new observation_occurence { date = p.date, value = series == "observation" ? p.observed : p.simulated })));
        }

        /// <summary>
        /// Mean of the "observation" or "simulation" column per calendar month (category "Jan" to
        /// "Dec"), skipping negative (missing) and NaN values. Yearly and average series have no
        /// monthly pattern and give an empty list.
        /// </summary>
        public static ObservableCollection<xyPoint> createMonthPlots(ObservableCollection<sim_obs_occurence> data, string series, string timestep)
        {
            ObservableCollection<xyPoint> months = new ObservableCollection<xyPoint>();
            if (timestep == "Yearly" || timestep == "Average")
            {
                return months;
            }

            foreach (var month in data
                .Select(p => (p.date.Month, value: series == "observation" ? p.observed : p.simulated))
                .Where(p => p.value >= 0)
                .GroupBy(p => p.Month)
                .OrderBy(g => g.Key))
            {
                months.Add(new xyPoint { category = CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(month.Key), x = month.Average(p => p.value) });
            }

            return months;
        }

        /// <summary>
        /// Scores each observation of the project (only the one named chartName when given)
        /// against the series the last run wrote, keyed by chart name.
        /// </summary>
        public static Dictionary<string, performanceMetrics> evaluatePerformance(string chartName, project prj)
        {
            MainWindow main = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            Dictionary<string, performanceMetrics> metrics = new Dictionary<string, performanceMetrics>();

            foreach (observation obs in prj.current_observations.Where(o => chartName == null || o.chart_name == chartName))
            {
                metrics[obs.chart_name] = scoreSeries(extractObserved(prj.base_path, obs.file, obs.timestep),
                    toolboxFunctions.extract_simulated(extractionObject(main.uiObservations.extractable, obs), prj), obs.timestep);
            }

            return metrics;
        }

        /// <summary>
        /// Where the simulated series of an observation is read, as the manual calibration page
        /// builds it from the observations page's extractable variables.
        /// </summary>
        public static extraction_object extractionObject(Dictionary<string, extraction_selector> extractable, observation obs)
        {
            return extractionObject(extractable, obs.observed_variable, obs.chart_name, obs.object_type, obs.number, obs.timestep, obs.tsteps);
        }

        /// <summary>
        /// Where the simulated series of a variable at a spatial level, object and time step is
        /// read, from the observations page's extractable variables.
        /// </summary>
        public static extraction_object extractionObject(Dictionary<string, extraction_selector> extractable, string variable, string friendlyName, string level, int number, string timestep, int tsteps = 0)
        {
            extraction_object eo = new extraction_object
            {
                variable = variable,
                friendly_name = friendlyName,
                level = level,
                filename_prefix = extractable[variable].levels[level],
                column = extractable[variable].column[level],
                object_number = number,
                timestep = timestep,
                tsteps = tsteps
            };
            eo.full_filename = eo.filename_prefix + instanceDefaults.timesteps[timestep] + ".txt";
            return eo;
        }

        /// <summary>
        /// All six scores of a simulated series against an observed one.
        /// </summary>
        public static performanceMetrics scoreSeries(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated, string timestep)
        {
            return new performanceMetrics
            {
                nse = objectiveFunctions.nash_sutcliffe(observed, simulated),
                kge = objectiveFunctions.kge(observed, simulated),
                pbias = objectiveFunctions.pbias(observed, simulated),
                mse = objectiveFunctions.mse(observed, simulated),
                rmse = objectiveFunctions.rmse(observed, simulated),
                mare = objectiveFunctions.mare(observed, simulated, timestep)
            };
        }
    }
}
