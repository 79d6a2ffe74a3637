/*
 * Drives the DDS, DREAM and CALSI searches on a two-parameter function computed here. Each must
 * beat its first score, pass 0.9 and keep its best values within [-10, 10]. run hands the callback
 * a batch of candidate vectors and takes back one score per candidate, and history and the best
 * values are read once it returns. A final test checks that the progress bars of the automatic
 * calibration control sit in the same grid cells as those of the sensitivity page.
 */
using System.Collections.ObjectModel;
using SWATPlusToolbox.modules.algorithms;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// The automatic calibration's searches, driven on an objective computed here: an NSE-like score that is
/// 1 at (3, -2) within bounds [-10, 10].
/// </summary>
public class SearchAlgorithmTests
{
    private static ObservableCollection<parameter> parameters() => new()
    {
        new parameter { name = "a", minimum = -10, maximum = 10 },
        new parameter { name = "b", minimum = -10, maximum = 10 },
    };

    /// <summary>
    /// The peak of 1 is at (3, -2). At the corner (-10, 10) the score is 1 - (169 + 144) / 50 =
    /// -5.26, so scores have no lower bound of 0.
    /// </summary>
    private static double score(double[] x) => 1 - (Math.Pow(x[0] - 3, 2) + Math.Pow(x[1] + 2, 2)) / 50;

    private static void improves(searchAlgorithm search)
    {
        // The iteration number is ignored, and candidates are scored in the order given.
        search.run((iteration, candidates) => candidates.Select(score).ToArray());
        double first = search.history.First().score;
        Assert.True(search.bestScore > first, $"{search.GetType().Name}: {first} -> {search.bestScore}");
        Assert.True(search.bestScore > 0.9, $"{search.GetType().Name}: {search.bestScore}");
        Assert.All(search.bestValues, v => Assert.InRange(v, -10, 10));
    }

    [Fact]
    public void dds_improves_the_score() =>
        improves(new ddsSearch(parameters(), new dds_options { iterations = 60, initialSearchBatch = 2, initialSolutionProbability = 1, finalSolutionProbability = 0.2 }, true, 2, 7));

    [Fact]
    public void dream_improves_the_score() =>
        improves(new dreamSearch(parameters(), new dream_options { max_repetitions = 60, nCr = 3, delta = 1, eps = 0.01, convergence_limit = 1.2, runs_after_convergence = 10 }, true, 4, 7));

    [Fact]
    public void calsi_improves_the_score_and_narrows_the_ranges()
    {
        var pars = parameters();
        improves(new calsiSearch(pars, new calsi_options { iterations = 6, batchSize = 20, rangeRefineThreshold = 5, rangeExpansionFactor = 0.1, globalSize = 4 }, true, 2, 7));
        // CALSI narrows a's adjusted range below its full width of 20.
        Assert.True(pars[0].adj_maximum - pars[0].adj_minimum < 20);
    }

    [Fact]
    public void a_minimised_objective_is_searched_downwards()
    {
        // With false the search minimises. The distance to (3, -2) is 0 at its minimum.
        var search = new ddsSearch(parameters(), new dds_options { iterations = 40, initialSearchBatch = 2, initialSolutionProbability = 1, finalSolutionProbability = 0.2 }, false, 1, 3);
        search.run((iteration, candidates) => candidates.Select(x => Math.Abs(x[0] - 3) + Math.Abs(x[1] + 2)).ToArray());
        Assert.True(search.bestScore < search.history.First().score);
    }

    [Fact]
    public void each_process_bar_stands_where_the_sensitivity_page_opens_its_own()
    {
        // Returns the "Grid.Row=… Grid.Column=…" text of each element whose x:Name is the given
        // prefix plus a number, ordered by that number.
        string[] places(string xaml, string name) => System.Text.RegularExpressions.Regex
            .Matches(File.ReadAllText(Path.Combine(TestFiles.repoRoot(), "src", "views", xaml)), "x:Name=\"" + name + "(\\d+)\" (Grid.Row=\"\\d+\" Grid.Column=\"\\d+\")")
            .OrderBy(m => int.Parse(m.Groups[1].Value)).Select(m => m.Groups[2].Value).ToArray();
        string[] automatic = places(Path.Combine("controls", "parallelProgress.xaml"), "ui_progress_process_");
        // 192 bars, each placed exactly as on the sensitivity page.
        Assert.Equal(192, automatic.Length);
        Assert.Equal(places(Path.Combine("pages", "sensitivityAnalysis.xaml"), "ui_sensitivity_progress_"), automatic);
    }
}
