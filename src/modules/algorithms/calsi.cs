using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.modules.algorithms
{
    /// <summary>
    /// Calibration by Latin hypercube sampling iterations (CALSI). Each of the iterations draws
    /// batchSize sets: globalSize of them over the whole ranges (minimum to maximum) and the rest
    /// over the refined ranges (adj_minimum to adj_maximum), with the current parameters as one
    /// of the first batch when startWithCurrentPars. After each iteration the refined range of
    /// every parameter becomes the span of the rangeRefineThreshold best sets so far, widened on
    /// each side by rangeExpansionFactor times half the previous refined range and kept inside
    /// the whole range. The refined ranges live in the parameters, so a stopped run resumes from
    /// them.
    /// </summary>
    public class calsiSearch : searchAlgorithm
    {
        public calsi_options options { get; }

        public calsiSearch(ObservableCollection<parameter> parameters, calsi_options options, bool maximise, int processes, int? seed = null)
            : base(parameters, maximise, processes, seed)
        {
            this.options = options;
        }

        public override int totalIterations => Math.Max(0, options.iterations);

        public override void run(batchEvaluator evaluate, CancellationToken token = default)
        {
            if (resuming)
            {
                setBest(startValues, startScore);
            }
            else
            {
                startIteration = 0;
                // a new run searches the whole ranges first
                for (int j = 0; j < parameters.Count; j++)
                {
                    parameters[j].adj_minimum = lower[j];
                    parameters[j].adj_maximum = upper[j];
                }
            }

            int batch = Math.Max(1, options.batchSize);
            int global = Math.Min(batch, Math.Max(0, options.globalSize));

            for (int iteration = startIteration + 1; iteration <= totalIterations; iteration++)
            {
                if (token.IsCancellationRequested) return;

                var candidates = new List<double[]>();
                if (iteration == 1 && startValues != null && !resuming)
                {
                    candidates.Add((double[])startValues.Clone());
                }
                candidates.AddRange(latinHypercube(Math.Min(global, batch - candidates.Count), false));
                candidates.AddRange(latinHypercube(batch - candidates.Count, true));
                evaluateBatch(evaluate, iteration, candidates);

                refineRanges();
            }
        }

        /// <summary>
        /// Narrows adj_minimum and adj_maximum around the best sets so far.
        /// </summary>
        public void refineRanges()
        {
            var ranked = history.Where(h => !double.IsNaN(h.score))
                .OrderBy(h => maximise ? -h.score : h.score)
                .Take(Math.Max(1, options.rangeRefineThreshold))
                .ToList();
            // the best set of a stopped run is not among the sets evaluated since the resume
            if (bestValues != null && !ranked.Any(h => h.values.SequenceEqual(bestValues)))
            {
                ranked.Add(new searchPoint { values = bestValues, score = bestScore });
            }
            if (ranked.Count == 0) return;

            for (int j = 0; j < parameters.Count; j++)
            {
                double low = ranked.Min(h => h.values[j]);
                double high = ranked.Max(h => h.values[j]);
                double margin = options.rangeExpansionFactor * (parameters[j].adj_maximum - parameters[j].adj_minimum) / 2.0;
                parameters[j].adj_minimum = clamp(low - margin, j);
                parameters[j].adj_maximum = clamp(high + margin, j);
            }
        }
    }
}
