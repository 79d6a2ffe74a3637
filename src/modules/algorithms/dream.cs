using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// Differential evolution adaptive Metropolis (DREAM) with one chain per process. The chains
    /// start from Latin hypercube sets (chain 0 from the current parameters when
    /// startWithCurrentPars, or from the best set when resuming). Each of max_repetitions
    /// generations, every chain proposes a jump along the sum of delta differences of other
    /// chains, on the parameters picked with a crossover probability drawn from
    /// 1/nCr, 2/nCr, ..., 1; the jump rate is gamma (2.38 / sqrt(2 delta d) when gamma is 0,
    /// and 1 every fifth generation), scaled by 1 + U(-0.1, 0.1), plus normal noise of eps times
    /// the range. A proposal is accepted with the Metropolis ratio of the errors (old / new,
    /// see toError). With a convergence_limit above 0 the run stops runs_after_convergence
    /// generations after the Gelman-Rubin R of every parameter fell below the limit.
    /// </summary>
    public class dreamSearch : searchAlgorithm
    {
        public dream_options options { get; }
        /// <summary>The current set and score of each chain.</summary>
        public double[][] chains { get; private set; }
        public double[] chainScores { get; private set; }
        /// <summary>The states each chain went through, one per generation.</summary>
        public List<double[]>[] chainHistory { get; private set; }
        /// <summary>The generation at which the chains converged, or 0.</summary>
        public int convergedAt { get; private set; }

        public dreamSearch(ObservableCollection<parameter> parameters, dream_options options, bool maximise, int chains, int? seed = null)
            : base(parameters, maximise, chains, seed)
        {
            this.options = options;
        }

        public override int totalIterations => Math.Max(0, options.max_repetitions);

        public override void run(batchEvaluator evaluate, CancellationToken token = default)
        {
            int n = processes;
            int d = parameters.Count;

            // the start: one set per chain, evaluated together
            List<double[]> start = latinHypercube(n, false);
            if (!resuming) startIteration = 0;
            if (startValues != null) start[0] = (double[])startValues.Clone();
            double[] startScores = evaluateBatch(evaluate, 0, start);
            if (resuming && isBetter(startScore, bestScore)) setBest(startValues, startScore);

            chains = start.ToArray();
            chainScores = startScores;
            chainHistory = Enumerable.Range(0, n).Select(i => new List<double[]> { chains[i] }).ToArray();
            convergedAt = 0;

            int crossoverValues = Math.Max(1, (int)Math.Round(options.nCr));
            int pairs = Math.Max(1, (int)Math.Round(options.delta));

            for (int generation = startIteration + 1; generation <= totalIterations; generation++)
            {
                if (token.IsCancellationRequested) return;

                var proposals = new List<double[]>();
                for (int i = 0; i < n; i++)
                {
                    proposals.Add(propose(i, generation, crossoverValues, pairs, d));
                }
                double[] scores = evaluateBatch(evaluate, generation, proposals);

                for (int i = 0; i < n; i++)
                {
                    // Metropolis step: a failed evaluation is never accepted, a failed chain state
                    // is always left
                    double acceptance = double.IsNaN(scores[i]) ? 0.0
                        : double.IsNaN(chainScores[i]) ? 1.0
                        : Math.Min(1.0, toError(chainScores[i]) / toError(scores[i]));
                    if (random.NextDouble() < acceptance)
                    {
                        chains[i] = proposals[i];
                        chainScores[i] = scores[i];
                    }
                    chainHistory[i].Add(chains[i]);
                }

                if (options.convergence_limit > 0 && n > 1)
                {
                    if (convergedAt == 0 && gelmanRubin().All(r => r < options.convergence_limit))
                    {
                        convergedAt = generation;
                    }
                    if (convergedAt > 0 && generation >= convergedAt + Math.Max(0, options.runs_after_convergence))
                    {
                        return;
                    }
                }
            }
        }

        private double[] propose(int i, int generation, int crossoverValues, int pairs, int d)
        {
            double[] current = chains[i];
            double crossover = (double)(random.Next(crossoverValues) + 1) / crossoverValues;

            bool[] update = new bool[d];
            int updated = 0;
            for (int j = 0; j < d; j++)
            {
                update[j] = random.NextDouble() < crossover;
                if (update[j]) updated++;
            }
            if (updated == 0 && d > 0)
            {
                update[random.Next(d)] = true;
                updated = 1;
            }

            // the pairs come from the other chains; with too few chains, from the evaluated sets
            List<double[]> others = Enumerable.Range(0, processes).Where(c => c != i).Select(c => chains[c]).ToList();
            int usablePairs = Math.Min(pairs, others.Count / 2);
            List<double[]> pool = others;
            if (usablePairs == 0)
            {
                pool = history.Where(h => !double.IsNaN(h.score)).Select(h => h.values).ToList();
                usablePairs = pool.Count >= 2 ? 1 : 0;
            }
            List<int> picks = pool.Count > 0 ? Enumerable.Range(0, pool.Count).OrderBy(x => random.Next()).Take(2 * usablePairs).ToList() : new List<int>();
            usablePairs = picks.Count / 2;

            double jumpRate = generation % 5 == 0 ? 1.0
                : options.gamma > 0 ? options.gamma
                : 2.38 / Math.Sqrt(2.0 * Math.Max(1, usablePairs) * updated);

            double[] proposal = (double[])current.Clone();
            for (int j = 0; j < d; j++)
            {
                if (!update[j]) continue;
                double difference = 0;
                for (int p = 0; p < usablePairs; p++)
                {
                    difference += pool[picks[2 * p]][j] - pool[picks[2 * p + 1]][j];
                }
                double e = (random.NextDouble() * 2 - 1) * 0.1;
                double noise = options.eps * (upper[j] - lower[j]) * normal();
                proposal[j] = reflect(current[j] + (1 + e) * jumpRate * difference + noise, j);
            }
            return proposal;
        }

        /// <summary>
        /// The Gelman-Rubin R of each parameter over the second half of every chain; 1 where the
        /// chains do not spread at all.
        /// </summary>
        public double[] gelmanRubin()
        {
            int n = chainHistory.Length;
            int length = chainHistory[0].Count / 2;
            int d = parameters.Count;
            double[] r = new double[d];
            if (length < 2)
            {
                for (int j = 0; j < d; j++) r[j] = double.PositiveInfinity;
                return r;
            }
            for (int j = 0; j < d; j++)
            {
                double[] means = new double[n];
                double within = 0;
                for (int c = 0; c < n; c++)
                {
                    var half = chainHistory[c].Skip(chainHistory[c].Count - length).Select(s => s[j]).ToList();
                    means[c] = half.Average();
                    within += half.Sum(v => (v - means[c]) * (v - means[c])) / (length - 1);
                }
                within /= n;
                double grand = means.Average();
                double between = means.Sum(m => (m - grand) * (m - grand)) / (n - 1);
                double pooled = (length - 1.0) / length * within + between;
                r[j] = within > 0 ? Math.Sqrt(pooled / within) : (between > 0 ? double.PositiveInfinity : 1.0);
            }
            return r;
        }
    }
}
