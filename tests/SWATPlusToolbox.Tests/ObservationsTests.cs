/*
 * Reads observation files through the program's readers and checks the derived series, statistics
 * and duration curves. Dates are read day first, and a row that cannot be parsed is skipped. Month
 * plots and duration curves are built from simulated/observed pairs, where -99 or NaN marks a
 * missing value. fdc_score_compares_curves_band_by_band scores an observed curve against a
 * simulated one.
 */
using System.Collections.ObjectModel;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// An observation file as the observations page stores it (relative to the project folder), its series,
/// summary and duration curve, and the month plots of the manual calibration page.
/// </summary>
public class ObservationsTests
{
    [Fact]
    public void observation_series_summary_and_duration_curve()
    {
        string basePath = TestFiles.newFolder();
        // The rows are out of date order and one has no comma. Read day first, they span 1 to 4
        // January 2001.
        File.WriteAllLines(basePath + "\\obs.csv", new[] { "Date,Value", "03/01/2001,4", "01/01/2001,1", "02/01/2001,3", "bad row", "04/01/2001,2" });
        var obs = new observation { file = "obs.csv", timestep = "Daily" };

        var (series, min, avg, max, first, last, fdc) = toolboxFunctions.get_observations_ts_data(obs, new project { base_path = basePath });

        // Values come back sorted by date with the bad row dropped: 1, 3, 4, 2. Their mean is (1 +
        // 3 + 4 + 2) / 4 = 2.5.
        Assert.Equal(new[] { 1.0, 3, 4, 2 }, series.Select(p => p.value));
        Assert.Equal((1.0, 2.5, 4.0), (min, avg, max));
        Assert.Equal((new DateTime(2001, 1, 1), new DateTime(2001, 1, 4)), (first, last));
        // The curve runs in descending value order and gives the k-th of four points the
        // exceedance 100 * k / 4.
        Assert.Equal(new[] { (25.0, 4.0), (50, 3), (75, 2), (100, 1) }, fdc.Select(p => (p.q_point, p.value)));
    }

    [Fact]
    public void monthly_observations_are_pinned_to_the_first_day()
    {
        string basePath = TestFiles.newFolder();
        // 31 January, and 28 February with a time part, both map to the first of their month. The
        // -99 row still yields a key.
        File.WriteAllLines(basePath + "\\m.csv", new[] { "Date,Value", "31/01/2001,5", "28/02/2001 12:00,-99" });

        var observed = timeseriesEvaluation.extractObserved(basePath, "m.csv", "Monthly");

        Assert.Equal(new[] { new DateTime(2001, 1, 1), new DateTime(2001, 2, 1) }, observed.Keys);
    }

    [Fact]
    public void month_plots_skip_missing_values_and_yearly_series_have_none()
    {
        var pairs = new ObservableCollection<sim_obs_occurence>
        {
            new() { date = new DateTime(2001, 1, 1), observed = 2, simulated = 1 },
            new() { date = new DateTime(2002, 1, 1), observed = 4, simulated = 3 },
            new() { date = new DateTime(2001, 3, 1), observed = -99, simulated = 5 },
        };

        // On the observed side the -99 March value is skipped, so only January remains, averaged
        // over two years as (2 + 4) / 2 = 3. The simulated side averages January as (1 + 3) / 2 =
        // 2 and keeps March at 5.
        var observed = timeseriesEvaluation.createMonthPlots(pairs, "observation", "Monthly");
        var simulated = timeseriesEvaluation.createMonthPlots(pairs, "simulation", "Monthly");

        Assert.Equal(new[] { ("Jan", 3.0) }, observed.Select(p => (p.category, p.x)));
        Assert.Equal(new[] { ("Jan", 2.0), ("Mar", 5.0) }, simulated.Select(p => (p.category, p.x)));
        Assert.Empty(timeseriesEvaluation.createMonthPlots(pairs, "observation", "Yearly"));
        // The simulated curve holds all three values, highest first.
        Assert.Equal(new[] { 5.0, 3, 1 }, timeseriesEvaluation.createFDC_LDC(pairs, "simulation").Select(p => p.value));
    }

    [Fact]
    public void fdc_score_compares_curves_band_by_band()
    {
        // the manual page's pairs: the day the observed file misses holds NaN on that side
        var pairs = new ObservableCollection<sim_obs_occurence>(new[] { (10.0, 12.0), (8, 8), (double.NaN, 50), (6, 6), (4, 4), (2, 2) }
            .Select((p, i) => new sim_obs_occurence { date = new DateTime(2001, 1, 1 + i), observed = p.Item1, simulated = p.Item2 }));
        var obs = timeseriesEvaluation.createFDC_LDC(pairs, "observation");
        var sim = timeseriesEvaluation.createFDC_LDC(pairs, "simulation");

        // the high band (below 25 % exceedance) holds the first point: (12 - 10) / 10 * 25 = 5 points lost
        Assert.Equal(("95.00", "5, 0, 0, 0"), toolboxFunctions.get_fdc_score(obs, sim));
        // An empty simulated curve yields two empty strings.
        Assert.Equal(("", ""), toolboxFunctions.get_fdc_score(obs, new ObservableCollection<observation_fdc_point>()));
    }
}
