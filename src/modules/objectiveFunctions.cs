/*
 * Scores a simulated series against an observed one, both keyed by date, and returns NaN when
 * simulated is null. Values are paired only on dates present in both series; NSE, PBIAS, MSE, RMSE
 * and KGE also skip dates whose observed value is negative, while MARE skips zero observations and
 * can first average both series through aggregateData. No method changes its inputs.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace SWATPlusToolbox.modules
{
    internal class objectiveFunctions
    {
        /// <summary>
        /// The first pass takes the mean of the usable observations; the second sums squared errors
        /// (top) and squared deviations from that mean (bottom). Observed {2, 4} and simulated {3,
        /// 4} give mean 3, top 1, bottom 2, NSE 0.5. With no usable pairs the mean is 0/0, so the
        /// result is NaN.
        /// </summary>
        public static double nash_sutcliffe(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated)
        {
            if (simulated == null)
            {
                return double.NaN;
            }

            double mean = 0.0;
            double n = 0.0;
            double total = 0.0;
            double top = 0.0;
            double bottom = 0.0;

            foreach (var timestep in observed.Keys)
            {
                if (observed[timestep] >= 0 && simulated.ContainsKey(timestep))
                {
                    total += observed[timestep];
                    n += 1;
                }
            }

            mean = total / n;

            foreach (var timestep in observed.Keys)
            {
                if (observed[timestep] >= 0 && simulated.ContainsKey(timestep))
                {
                    top += Math.Pow(simulated[timestep] - observed[timestep], 2);

                    bottom += Math.Pow(observed[timestep] - mean, 2);
                }
            }

            return 1.0 - (top / bottom);
        }

        /// <summary>
        /// Observed minus simulated as a percentage of the observed total, so under-simulation is
        /// positive: observed {10, 20}, simulated {12, 15} give diff 3, sum 30, PBIAS 10.
        /// </summary>
        public static double pbias(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated)
        {
            if (simulated == null)
            {
                return double.NaN;
            }

            double diff = 0.0;
            double sum = 0.0;

            foreach (var timestep in observed.Keys)
            {
                if (observed[timestep] >= 0 && simulated.ContainsKey(timestep))
                {
                    diff += observed[timestep] - simulated[timestep];

                    sum += observed[timestep];
                }
            }

            return (diff * 100) / sum;
        }

        /// <summary>
        /// Both series go through aggregateData with the same timestep so their keys line up, then
        /// each pair adds |sim - obs| / obs. Monthly pairs obs 4, sim 5 and obs 2, sim 1 add 0.25
        /// and 0.5, giving 0.375. Zero observations are skipped because they would be divisors; no
        /// usable pair returns NaN.
        /// </summary>
        public static double mare(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated, string timestep = "")
        {
            if (simulated == null || observed == null || observed.Count == 0)
            {
                return double.NaN;
            }

            Dictionary<DateTime, double> observedAgg = aggregateData(observed, timestep);
            Dictionary<DateTime, double> simulatedAgg = aggregateData(simulated, timestep);

            double totalMARE = 0;
            int count = 0;

            foreach (var time in observedAgg.Keys)
            {
                if (observedAgg[time] != 0 && simulatedAgg.ContainsKey(time))
                {
                    double obs = observedAgg[time];
                    double sim = simulatedAgg[time];

                    totalMARE += Math.Abs((sim - obs) / obs);

                    count++;
                }
            }

            if (count <= 0)
            {
                return double.NaN;
            }

            return totalMARE / count;
        }

        /// <summary>
        /// With no usable pairs this is 0/0, which is NaN.
        /// </summary>
        public static double mse(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated)
        {
            if (simulated == null)
            {
                return double.NaN;
            }

            double n = 0.0;
            double total = 0.0;

            foreach (var timestep in observed.Keys)
            {
                if (observed[timestep] >= 0 && simulated.ContainsKey(timestep))
                {
                    total += Math.Pow(observed[timestep] - simulated[timestep], 2);
                    n += 1;
                }
            }

            return total / n;
        }

        /// <summary>
        /// Inherits mse's pair filtering and is NaN whenever mse is.
        /// </summary>
        public static double rmse(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated)
        {
            if (simulated == null)
            {
                return double.NaN;
            }

            return Math.Sqrt(objectiveFunctions.mse(observed, simulated));
        }

        /// <summary>
        /// r is the correlation of the usable pairs, alpha the ratio of simulated to observed
        /// means, beta the ratio of their standard deviations (both divided by n); the result is 1
        /// minus the distance of (r, alpha, beta) from (1, 1, 1), so identical series score 1. A
        /// constant series makes a deviation sum 0 and r NaN.
        /// </summary>
        public static double kge(Dictionary<DateTime, double> observed, Dictionary<DateTime, double> simulated)
        {
            if (simulated == null)
            {
                return double.NaN;
            }

            double obs = 0.0;
            double sim = 0.0;
            double sq_diff1 = 0.0;
            double sq_diff2 = 0.0;
            double diff = 0.0;
            int n = 0;

            foreach (var timestep in observed.Keys)
            {
                if (observed[timestep] >= 0 && simulated.ContainsKey(timestep))
                {
                    double v1 = observed[timestep];
                    double v2 = simulated[timestep];

                    obs += v1;
                    sim += v2;
                    n += 1;
                }
            }

            double mean_obs = obs / n;
            double mean_sim = sim / n;

            foreach (var timestep in observed.Keys)
            {
                if (observed[timestep] >= 0 && simulated.ContainsKey(timestep))
                {
                    double v1 = observed[timestep];
                    double v2 = simulated[timestep];

                    sq_diff1 += Math.Pow(v1 - mean_obs, 2);
                    sq_diff2 += Math.Pow(v2 - mean_sim, 2);

                    diff += (v1 - mean_obs) * (v2 - mean_sim);
                }
            }

            var r = diff / Math.Sqrt(sq_diff1 * sq_diff2);
            var alpha = mean_sim / mean_obs;
            var beta = (Math.Sqrt(sq_diff2 / n) / Math.Sqrt(sq_diff1 / n));
            var kge = 1 - Math.Sqrt(Math.Pow(r - 1, 2) + Math.Pow(alpha - 1, 2) + Math.Pow(beta - 1, 2));

            return kge;
        }

        /// <summary>
        /// "aa" and "Annual Average" collapse a series to one mean keyed 1 January of year 1, so
        /// both series share that key; "Annual" averages per calendar year and "Monthly" or "mon"
        /// per month, keyed to its first day. Any other timestep, mare's default included, returns
        /// the input dictionary itself.
        /// </summary>
        private static Dictionary<DateTime, double> aggregateData(Dictionary<DateTime, double> data, string timestep)
        {
            switch (timestep)
            {
                case "aa":
                    return new Dictionary<DateTime, double> { { new DateTime(1, 1, 1), data.Values.Average() } };
                case "Annual Average":
                    return new Dictionary<DateTime, double> { { new DateTime(1, 1, 1), data.Values.Average() } };
                case "Annual":
                    return data
                        .GroupBy(d => new DateTime(d.Key.Year, 1, 1))
                        .ToDictionary(g => g.Key, g => g.Average(v => v.Value));
                case "Monthly":
                    return data
                        .GroupBy(d => new DateTime(d.Key.Year, d.Key.Month, 1))
                        .ToDictionary(g => g.Key, g => g.Average(v => v.Value));
                case "mon":
                    return data
                        .GroupBy(d => new DateTime(d.Key.Year, d.Key.Month, 1))
                        .ToDictionary(g => g.Key, g => g.Average(v => v.Value));
                default:
                    return data;
            }
        }
    }
}
