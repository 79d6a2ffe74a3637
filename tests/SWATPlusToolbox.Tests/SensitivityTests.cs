/*
 * Runs each sensitivity method through the program's design, row scaling and analysis on functions
 * whose ranking is known. The design gives one row per sample. Each row is scaled to the bounds
 * and the function is evaluated on it, and analyse returns one sensitivity per parameter. order
 * turns those values into parameter indices, most sensitive first.
 */
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.algorithms;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// The sensitivity methods, chosen by the page's method names, on functions whose ranking is known.
/// </summary>
public class SensitivityTests
{
    private static readonly double[] lower = { 0, 0, 0 }, upper = { 1, 1, 1 };

    /// <summary>
    /// The method's design scaled to the bounds, model on each row and the outputs analysed, as a run does.
    /// </summary>
    private static double[] analyse(string method, int n, double[] lower, double[] upper, int seed, Func<double[], double> model)
    {
        double[,] x = sensitivityMethods.design(method, n, lower.Length, seed);
        // Rows are evaluated in design order, so output r belongs to row r of x.
        return sensitivityMethods.analyse(method, x, Enumerable.Range(0, x.GetLength(0)).Select(r => model(sensitivityMethods.scaleRow(x, r, lower, upper))).ToArray());
    }

    /// <summary>The parameters, most sensitive first.</summary>
    private static int[] order(double[] sensitivity) => Enumerable.Range(0, sensitivity.Length).OrderByDescending(j => sensitivity[j]).ToArray();

    [Theory]
    [InlineData("Latin Hypercube-One Factor at a Time")]
    [InlineData("Sobol")]
    [InlineData("Fourier Amplitude")]
    [InlineData("Random Balance Designs Fourier Amplitude")]
    [InlineData("Delta Moment-Independent Measure")]
    public void each_method_ranks_a_linear_function_by_its_weights(string pageMethod)
    {
        // The page's display name is mapped to the method code first.
        string method = toolboxFunctions.get_sensitivity_analysis_method_code(pageMethod);

        double[] sensitivity = analyse(method, 512, lower, upper, 100, x => 10 * x[0] + 3 * x[1] + 0.1 * x[2]);

        // With weights 10, 3 and 0.1, the ranking must be 0, 1, 2.
        Assert.Equal(new[] { 0, 1, 2 }, order(sensitivity));
    }

    [Fact]
    public void sobol_total_order_indices_of_the_ishigami_function()
    {
        // The Ishigami function over [-pi, pi] in each input, with coefficients 7 and 0.1. 4096
        // samples keep each total index within 0.06 of its reference.
        double[] total = analyse("sobol", 4096, new[] { -Math.PI, -Math.PI, -Math.PI }, new[] { Math.PI, Math.PI, Math.PI }, 1,
            x => Math.Sin(x[0]) + 7 * Math.Pow(Math.Sin(x[1]), 2) + 0.1 * Math.Pow(x[2], 4) * Math.Sin(x[0]));

        // reference values 0.56, 0.44 and 0.24
        Assert.InRange(total[0], 0.50, 0.62);
        Assert.InRange(total[1], 0.38, 0.50);
        Assert.InRange(total[2], 0.18, 0.30);
    }

    [Fact]
    public void failed_runs_count_as_the_mean()
    {
        var x = sensitivityMethods.design("DMIM", 64, 2, 5);
        // Row 3 is NaN, yet x0 (weight 5) must still rank above x1 (weight 1).
        double[] y = Enumerable.Range(0, 64).Select(r => r == 3 ? double.NaN : 5 * x[r, 0] + x[r, 1]).ToArray();

        Assert.Equal(new[] { 0, 1 }, order(sensitivityMethods.analyse("DMIM", x, y)));
        // The DMIM design has exactly the 64 rows requested.
        Assert.Equal(64, x.GetLength(0));
    }
}
