using System;
using System.Collections.Generic;
using System.Linq;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// The maths of the sensitivity analysis, apart from any model run or window: the sample
    /// design of each method (rows of parameter values in the unit cube, one row per model run)
    /// and each method's indices from that design and the outputs of its rows. The methods are
    /// named by the codes of get_sensitivity_analysis_method_code: "lhofat" (Latin hypercube one
    /// factor at a time), "sobol", "FAST", "RBD_FAST" and "DMIM" (delta moment-independent
    /// measure). A larger index means a more sensitive parameter.
    /// </summary>
    public static class sensitivityMethods
    {
        /// <summary>The step of a one-factor-at-a-time change, as a fraction of the range.</summary>
        public const double oatFraction = 0.05;
        /// <summary>The interference factor M of FAST (harmonics counted per frequency).</summary>
        public const int fastHarmonics = 4;
        /// <summary>The harmonics RBD-FAST counts as a parameter's first-order variance.</summary>
        public const int rbdHarmonics = 10;

        /// <summary>
        /// The design of a method for n base samples and p parameters, drawn with the seed, in
        /// the unit cube. Rows per method: lhofat n(p+1) (each point, then the point with one
        /// parameter moved at a time); sobol n(p+2) (A, B, then A with column i from B for each
        /// i); FAST p*max(n, 65) (one search curve per parameter); RBD_FAST max(n, 21) and DMIM n
        /// (a Latin hypercube). The same seed gives the same design, so a stopped run resumes on
        /// it.
        /// </summary>
        public static double[,] design(string method, int n, int p, int seed)
        {
            Random random = new Random(seed);
            n = Math.Max(1, n);
            switch (method)
            {
                case "lhofat":
                    return oatDesign(latinHypercube(n, p, random));
                case "FAST":
                    return fastDesign(Math.Max(n, 4 * fastHarmonics * fastHarmonics + 1), p, random);
                case "RBD_FAST":
                    return latinHypercube(Math.Max(n, 2 * rbdHarmonics + 1), p, random);
                case "DMIM":
                    return latinHypercube(n, p, random);
                default:
                    return sobolDesign(n, p, random);
            }
        }

        /// <summary>
        /// Each parameter's sensitivity from a method's design (as design returns it) and the
        /// output of each of its rows. A NaN output (a failed run) counts as the mean of the
        /// others. lhofat: mean absolute one-at-a-time effect; sobol and FAST: total-order index;
        /// RBD_FAST: first-order index; DMIM: delta.
        /// </summary>
        public static double[] analyse(string method, double[,] x, double[] y)
        {
            int p = x.GetLength(1);
            double[] finite = y.Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToArray();
            double fill = finite.Length > 0 ? finite.Average() : 0;
            y = y.Select(v => double.IsNaN(v) || double.IsInfinity(v) ? fill : v).ToArray();
            switch (method)
            {
                case "lhofat":
                    return lhOat(x, y);
                case "FAST":
                    return fast(y, p);
                case "RBD_FAST":
                    return rbdFast(x, y);
                case "DMIM":
                    return delta(x, y);
                default:
                    return sobol(y, p);
            }
        }

        /// <summary>
        /// Row r of a unit-cube design as parameter values between lower and upper.
        /// </summary>
        public static double[] scaleRow(double[,] x, int r, double[] lower, double[] upper)
        {
            double[] values = new double[lower.Length];
            for (int j = 0; j < values.Length; j++)
            {
                values[j] = lower[j] + x[r, j] * (upper[j] - lower[j]);
            }
            return values;
        }

        /// <summary>
        /// n points in the unit cube, one in each of the n equal strata of every parameter, the
        /// strata paired at random.
        /// </summary>
        public static double[,] latinHypercube(int n, int p, Random random)
        {
            double[,] x = new double[n, p];
            for (int j = 0; j < p; j++)
            {
                int[] strata = Enumerable.Range(0, n).ToArray();
                for (int i = n - 1; i > 0; i--)
                {
                    int k = random.Next(i + 1);
                    (strata[i], strata[k]) = (strata[k], strata[i]);
                }
                for (int i = 0; i < n; i++)
                {
                    x[i, j] = (strata[i] + random.NextDouble()) / n;
                }
            }
            return x;
        }

        /// <summary>
        /// Each Latin hypercube point, followed by p copies with parameter i moved by oatFraction
        /// of its range (downwards when upwards would leave the range).
        /// </summary>
        private static double[,] oatDesign(double[,] points)
        {
            int n = points.GetLength(0), p = points.GetLength(1);
            double[,] x = new double[n * (p + 1), p];
            for (int k = 0; k < n; k++)
            {
                for (int i = 0; i <= p; i++)
                {
                    for (int j = 0; j < p; j++)
                    {
                        x[k * (p + 1) + i, j] = points[k, j];
                    }
                    if (i > 0)
                    {
                        double moved = points[k, i - 1] + oatFraction;
                        x[k * (p + 1) + i, i - 1] = moved <= 1 ? moved : points[k, i - 1] - oatFraction;
                    }
                }
            }
            return x;
        }

        /// <summary>
        /// Latin hypercube one-factor-at-a-time: for each parameter, the mean over the points of
        /// the output change per unit change of the parameter (in the unit cube), relative to the
        /// mean absolute output of the whole sample, so that an output near zero at one point
        /// does not swamp the rest.
        /// </summary>
        public static double[] lhOat(double[,] x, double[] y)
        {
            int p = x.GetLength(1), n = y.Length / (p + 1);
            double scale = y.Average(v => Math.Abs(v));
            double[] s = new double[p];
            for (int i = 0; i < p; i++)
            {
                double sum = 0;
                for (int k = 0; k < n; k++)
                {
                    int b = k * (p + 1);
                    double step = Math.Abs(x[b + i + 1, i] - x[b, i]);
                    sum += Math.Abs(y[b + i + 1] - y[b]) / step;
                }
                s[i] = scale > 0 ? sum / n / scale : 0;
            }
            return s;
        }

        /// <summary>
        /// A and B, two independent n-point samples (one Latin hypercube of 2p columns split in
        /// two), then AB_i: A with column i taken from B, for each i.
        /// </summary>
        private static double[,] sobolDesign(int n, int p, Random random)
        {
            double[,] ab = latinHypercube(n, 2 * p, random);
            double[,] x = new double[n * (p + 2), p];
            for (int k = 0; k < n; k++)
            {
                for (int j = 0; j < p; j++)
                {
                    x[k, j] = ab[k, j];
                    x[n + k, j] = ab[k, p + j];
                    for (int i = 0; i < p; i++)
                    {
                        x[(2 + i) * n + k, j] = j == i ? ab[k, p + j] : ab[k, j];
                    }
                }
            }
            return x;
        }

        /// <summary>
        /// Sobol' total-order (Jansen) indices from the outputs of a sobol design: y holds the n
        /// outputs of A, of B, then of each AB_i.
        /// </summary>
        public static double[] sobol(double[] y, int p)
        {
            int n = y.Length / (p + 2);
            double[] yA = y.Take(n).ToArray();
            double[] yB = y.Skip(n).Take(n).ToArray();
            double variance = variancePopulation(yA.Concat(yB).ToArray());
            double[] total = new double[p];
            for (int i = 0; i < p; i++)
            {
                double[] yAB = y.Skip((2 + i) * n).Take(n).ToArray();
                double st = 0;
                for (int k = 0; k < n; k++)
                {
                    st += (yA[k] - yAB[k]) * (yA[k] - yAB[k]);
                }
                total[i] = variance > 0 ? 0.5 * st / n / variance : 0;
            }
            return total;
        }

        /// <summary>
        /// The frequencies of extended FAST for n points: the parameter studied gets the highest,
        /// (n - 1) / 2M, the others low ones that stay apart from its harmonics.
        /// </summary>
        private static (int studied, int[] others) fastFrequencies(int n, int p)
        {
            int studied = (n - 1) / (2 * fastHarmonics);
            int m = Math.Max(1, studied / (2 * fastHarmonics));
            int[] others = new int[Math.Max(0, p - 1)];
            for (int j = 0; j < others.Length; j++)
            {
                others[j] = m >= p - 1
                    ? (int)Math.Floor(1 + (p - 1 > 1 ? (m - 1.0) * j / (p - 2) : 0))
                    : j % m + 1;
            }
            return (studied, others);
        }

        /// <summary>
        /// One search curve of n points per parameter: in block i, parameter i runs at the
        /// studied frequency and the others at the low ones, each from a random phase.
        /// </summary>
        private static double[,] fastDesign(int n, int p, Random random)
        {
            (int studied, int[] others) = fastFrequencies(n, p);
            double[,] x = new double[n * p, p];
            for (int i = 0; i < p; i++)
            {
                for (int j = 0; j < p; j++)
                {
                    int omega = j == i ? studied : others[j < i ? j : j - 1];
                    double phase = 2 * Math.PI * random.NextDouble();
                    for (int k = 0; k < n; k++)
                    {
                        double s = 2 * Math.PI * k / n;
                        x[i * n + k, j] = 0.5 + Math.Asin(Math.Sin(omega * s + phase)) / Math.PI;
                    }
                }
            }
            return x;
        }

        /// <summary>
        /// Extended FAST total-order indices from the outputs of a FAST design (block i, of n runs,
        /// studies parameter i): one minus the share of the output's spectrum below half of the
        /// studied frequency.
        /// </summary>
        public static double[] fast(double[] y, int p)
        {
            int n = y.Length / p;
            (int studied, _) = fastFrequencies(n, p);
            double[] total = new double[p];
            for (int i = 0; i < p; i++)
            {
                double[] spectrum = power(y.Skip(i * n).Take(n).ToArray(), (n + 1) / 2 - 1);
                double v = 2 * spectrum.Skip(1).Sum();
                double dt = 0;
                for (int f = 1; f <= studied / 2 && f < spectrum.Length; f++)
                {
                    dt += 2 * spectrum[f];
                }
                total[i] = v > 0 ? 1 - dt / v : 0;
            }
            return total;
        }

        /// <summary>
        /// Random balance design FAST first-order indices from any sample (a Latin hypercube
        /// here): the outputs ordered along each parameter (up on the even ranks, back down on the
        /// odd ones) and the share of their spectrum in the first rbdHarmonics frequencies,
        /// corrected for the bias of a finite sample.
        /// </summary>
        public static double[] rbdFast(double[,] x, double[] y)
        {
            int n = y.Length, p = x.GetLength(1);
            double lambda = 2.0 * rbdHarmonics / n;
            double[] s = new double[p];
            for (int i = 0; i < p; i++)
            {
                int[] byValue = Enumerable.Range(0, n).OrderBy(k => x[k, i]).ToArray();
                int[] order = byValue.Where((k, r) => r % 2 == 0).Concat(byValue.Where((k, r) => r % 2 == 1).Reverse()).ToArray();
                double[] spectrum = power(order.Select(k => y[k]).ToArray(), n / 2);
                // one-sided spectrum: every frequency below the Nyquist one counts twice
                for (int f = 1; f < spectrum.Length; f++)
                {
                    if (2 * f != n) spectrum[f] *= 2;
                }
                double v = spectrum.Skip(1).Sum();
                double d1 = spectrum.Skip(1).Take(rbdHarmonics).Sum();
                double s1 = v > 0 ? d1 / v : 0;
                s[i] = s1 - lambda / (1 - lambda) * (1 - s1);
            }
            return s;
        }

        /// <summary>
        /// Borgonovo's delta, estimated as Plischke et al. (2013) do: the outputs are split into
        /// classes by the ranks of each parameter, and delta is the mean distance between the
        /// output density and the density within each class (Gaussian kernels, Silverman's
        /// bandwidth, on 100 points between the smallest and largest output).
        /// </summary>
        public static double[] delta(double[,] x, double[] y)
        {
            int n = y.Length, p = x.GetLength(1);
            int classes = (int)Math.Min(Math.Ceiling(Math.Pow(n, 2.0 / (7 + Math.Tanh((1500.0 - n) / 500)))), 48);
            double min = y.Min(), max = y.Max();
            double[] grid = Enumerable.Range(0, 100).Select(g => min + (max - min) * g / 99.0).ToArray();
            double[] s = new double[p];
            if (max <= min) return s;
            double[] density = kernelDensity(y, grid);
            for (int i = 0; i < p; i++)
            {
                int[] byValue = Enumerable.Range(0, n).OrderBy(k => x[k, i]).ToArray();
                double d = 0;
                for (int c = 0; c < classes; c++)
                {
                    int from = (int)Math.Floor((double)n * c / classes), to = (int)Math.Floor((double)n * (c + 1) / classes);
                    double[] inClass = byValue.Skip(from).Take(to - from).Select(k => y[k]).ToArray();
                    if (inClass.Length == 0) continue;
                    double[] conditional = inClass.Length > 1 && inClass.Any(v => v != inClass[0]) ? kernelDensity(inClass, grid) : new double[grid.Length];
                    double[] gap = density.Select((f, g) => Math.Abs(f - conditional[g])).ToArray();
                    d += inClass.Length / (2.0 * n) * trapezoid(gap, grid);
                }
                s[i] = d;
            }
            return s;
        }

        /// <summary>
        /// |F_f / n|^2 of the discrete Fourier transform of the series for f = 0..highest.
        /// </summary>
        private static double[] power(double[] series, int highest)
        {
            int n = series.Length;
            double mean = series.Average();
            double[] spectrum = new double[Math.Max(0, highest) + 1];
            for (int f = 0; f < spectrum.Length; f++)
            {
                double re = 0, im = 0;
                for (int t = 0; t < n; t++)
                {
                    double angle = 2 * Math.PI * f * t / n;
                    re += (series[t] - mean) * Math.Cos(angle);
                    im -= (series[t] - mean) * Math.Sin(angle);
                }
                spectrum[f] = (re * re + im * im) / ((double)n * n);
            }
            return spectrum;
        }

        /// <summary>
        /// A Gaussian kernel density of the values on the grid, with Silverman's bandwidth.
        /// </summary>
        private static double[] kernelDensity(double[] values, double[] grid)
        {
            int n = values.Length;
            double mean = values.Average();
            double sd = Math.Sqrt(values.Sum(v => (v - mean) * (v - mean)) / (n - 1));
            double h = sd * Math.Pow(n * 3.0 / 4.0, -1.0 / 5.0);
            return grid.Select(g => values.Sum(v => Math.Exp(-0.5 * (g - v) * (g - v) / (h * h))) / (n * h * Math.Sqrt(2 * Math.PI))).ToArray();
        }

        private static double trapezoid(double[] f, double[] grid)
        {
            double area = 0;
            for (int g = 1; g < grid.Length; g++)
            {
                area += (f[g] + f[g - 1]) / 2 * (grid[g] - grid[g - 1]);
            }
            return area;
        }

        private static double variancePopulation(double[] values)
        {
            double mean = values.Average();
            return values.Sum(v => (v - mean) * (v - mean)) / values.Length;
        }
    }
}
