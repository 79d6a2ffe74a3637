using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// Dynamically dimensioned search (DDS). The start is the best of initialSearchBatch Latin
    /// hypercube sets (plus the current parameters when startWithCurrentPars). Each of the
    /// iterations then perturbs the best set once per process: each parameter is perturbed with
    /// a probability that falls from initialSolutionProbability to finalSolutionProbability as
    /// ln(iteration) / ln(iterations) grows (at least one parameter always is), by a normal step
    /// of 0.2 times its range, mirrored back into the bounds. A better set becomes the best.
    /// </summary>
    public class ddsSearch : searchAlgorithm
    {
        /// <summary>The neighbourhood size: the step's standard deviation over the range.</summary>
        public const double perturbation = 0.2;

        public dds_options options { get; }

        public ddsSearch(ObservableCollection<parameter> parameters, dds_options options, bool maximise, int processes, int? seed = null)
            : base(parameters, maximise, processes, seed)
        {
            this.options = options;
        }

        public override int totalIterations => Math.Max(0, options.iterations);

        public override void run(batchEvaluator evaluate, CancellationToken token = default)
        {
            if (resuming)
            {
                // resuming: the best set of the stopped run is the start
                setBest(startValues, startScore);
            }
            else
            {
                startIteration = 0;
                List<double[]> initial = latinHypercube(Math.Max(1, options.initialSearchBatch), false);
                if (startValues != null)
                {
                    initial.Insert(0, (double[])startValues.Clone());
                }
                evaluateBatch(evaluate, 0, initial);
            }

            for (int iteration = startIteration + 1; iteration <= totalIterations; iteration++)
            {
                if (token.IsCancellationRequested) return;

                double probability = perturbationProbability(iteration);
                var candidates = new List<double[]>();
                for (int p = 0; p < processes; p++)
                {
                    candidates.Add(perturb(bestValues ?? latinHypercube(1, false)[0], probability));
                }
                evaluateBatch(evaluate, iteration, candidates);
            }
        }

        /// <summary>
        /// The chance that a parameter is perturbed in an iteration: initialSolutionProbability
        /// at the first, finalSolutionProbability at the last, falling with the logarithm of the
        /// iteration in between.
        /// </summary>
        public double perturbationProbability(int iteration)
        {
            double fraction = totalIterations > 1 ? Math.Log(iteration) / Math.Log(totalIterations) : 1.0;
            fraction = Math.Min(1.0, Math.Max(0.0, fraction));
            return options.initialSolutionProbability + (options.finalSolutionProbability - options.initialSolutionProbability) * fraction;
        }

        private double[] perturb(double[] best, double probability)
        {
            double[] candidate = (double[])best.Clone();
            bool perturbed = false;
            for (int j = 0; j < candidate.Length; j++)
            {
                if (random.NextDouble() < probability)
                {
                    candidate[j] = reflect(best[j] + perturbation * (upper[j] - lower[j]) * normal(), j);
                    perturbed = true;
                }
            }
            if (!perturbed && candidate.Length > 0)
            {
                int j = random.Next(candidate.Length);
                candidate[j] = reflect(best[j] + perturbation * (upper[j] - lower[j]) * normal(), j);
            }
            return candidate;
        }
    }
}
