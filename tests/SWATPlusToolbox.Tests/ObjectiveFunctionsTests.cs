/*
 * Checks the objective functions against values worked out by hand on short series keyed by
 * consecutive days from 1 January 2000. The tests cover NSE, percent bias, RMSE and KGE. They also
 * check that a negative observation drops its pair, that an empty or null simulated series gives
 * NaN, and that mare averages values per timestep before comparing.
 */
using SWATPlusToolbox.modules;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// Scores of a simulated series against an observed one, worked out by hand for obs 1,2,3 and sim 1,2,4.
/// </summary>
public class ObjectiveFunctionsTests
{
    /// <summary>
    /// Each value is paired with its index, so the i-th value falls i days after 1 January 2000.
    /// </summary>
    private static Dictionary<DateTime, double> series(params double[] values) =>
        values.Select((v, i) => (v, i)).ToDictionary(p => new DateTime(2000, 1, 1).AddDays(p.i), p => p.v);

    [Fact]
    public void scores_match_hand_computed_values()
    {
        var obs = series(1, 2, 3);
        var sim = series(1, 2, 4);

        // The observed mean is 2, so squared deviations sum to 2 and squared errors sum to 1,
        // giving NSE = 1 - 1/2 = 0.5. pbias = 100 * (6 - 7) / 6, and RMSE = sqrt(1/3).
        Assert.Equal(0.5, objectiveFunctions.nash_sutcliffe(obs, sim), 9);
        Assert.Equal(-100.0 / 6.0, objectiveFunctions.pbias(obs, sim), 9);
        Assert.Equal(Math.Sqrt(1.0 / 3.0), objectiveFunctions.rmse(obs, sim), 9);
        // r = 3 / sqrt(2 * 14/3), alpha = 7/6, beta = sqrt(7/3)
        double r = 3 / Math.Sqrt(28.0 / 3.0), alpha = 7.0 / 6.0, beta = Math.Sqrt(7.0 / 3.0);
        double kge = 1 - Math.Sqrt(Math.Pow(r - 1, 2) + Math.Pow(alpha - 1, 2) + Math.Pow(beta - 1, 2));
        Assert.Equal(kge, objectiveFunctions.kge(obs, sim), 9);
        Assert.Equal(0.4465, objectiveFunctions.kge(obs, sim), 4);
    }

    [Fact]
    public void negative_observations_are_missing_and_no_match_gives_nan()
    {
        var obs = series(1, 2, 3, -99);
        var sim = series(1, 2, 4, 1000);

        // The -99 observation drops out with its pair, so the scores match the three-day case even
        // though the simulated value there is 1000.
        Assert.Equal(0.5, objectiveFunctions.nash_sutcliffe(obs, sim), 9);
        Assert.Equal(1.0 / 3.0, objectiveFunctions.mse(obs, sim), 9);
        // With no matching dates there are no pairs, and the score is NaN.
        Assert.True(double.IsNaN(objectiveFunctions.mse(obs, new Dictionary<DateTime, double>())));
        Assert.True(double.IsNaN(objectiveFunctions.kge(obs, null)));
    }

    [Fact]
    public void mare_averages_to_the_timestep_and_skips_zero_observations()
    {
        var obs = new Dictionary<DateTime, double> { [new(2000, 1, 1)] = 2, [new(2000, 1, 2)] = 4, [new(2000, 2, 1)] = 0 };
        var sim = new Dictionary<DateTime, double> { [new(2000, 1, 1)] = 3, [new(2000, 1, 2)] = 6, [new(2000, 2, 1)] = 5 };

        // January means 3 and 4.5: |4.5 - 3| / 3 = 0.5; February's zero observation is skipped.
        Assert.Equal(0.5, objectiveFunctions.mare(obs, sim, "Monthly"), 9);
        // Daily: |3-2|/2 and |6-4|/4 both 0.5.
        Assert.Equal(0.5, objectiveFunctions.mare(obs, sim), 9);
    }
}
