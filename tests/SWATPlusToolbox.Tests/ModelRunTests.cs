/*
 * Runs the model executable in a generated two-year TxtInOut and reads its outputs back through
 * the program's readers. runAndExtract is the shared path. It asserts a zero exit code, copies the
 * output file from its real folder to the backslash-joined name the reader opens, and then
 * extracts the series. The tests cover the daily series after the warm-up year, an average
 * observation scored against the average annual row, a full calibration evaluation with a changed
 * cn2, and area weighting of model check results. Each test works in its own new temporary folder.
 */
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.algorithms;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// A run of the model stand-in, read back through the program's extraction and model check readers, and
/// one calibration evaluation: parameters written, model run, series scored.
/// </summary>
public class ModelRunTests
{
    /// <summary>
    /// Default output for runAndExtract: column 47 of the daily channel file, object 1.
    /// </summary>
    private static readonly extraction_object channelFlow = new extraction_object
    {
        full_filename = "channel_sd_day.txt", column = 47, object_number = 1, timestep = "Daily"
    };

    private static Dictionary<DateTime, double> runAndExtract(project prj, string txtinout, extraction_object output = null)
    {
        output ??= channelFlow;
        Assert.Equal(0, autoCalibration.runModel(TestModel.executable(), txtinout, CancellationToken.None));
        // The path is rebuilt from the base path and the current scenario's folder joined with
        // backslashes, the form extract_simulated opens, so the real output file is first mirrored
        // to that literal name.
        TestFiles.mirror(prj.base_path + "\\" + prj.scenario[prj.current_scenario].scenario_txtinout + "\\" + output.full_filename);
        return toolboxFunctions.extract_simulated(output, prj);
    }

    [Fact]
    public void simulated_series_is_read_back_after_the_warm_up_year()
    {
        string txtinout = Path.Combine(TestFiles.newFolder(), "TxtInOut");
        project prj = TestModel.txtinout(txtinout);

        var flow = runAndExtract(prj, txtinout);

        // A 2001–2002 run with one warm-up year leaves only 2002, which has 365 days and starts on
        // 1 January.
        Assert.Equal(365, flow.Count);
        Assert.Equal(new DateTime(2002, 1, 1), flow.Keys.Min());
        Assert.True(flow.Values.All(v => v >= 0) && flow.Values.Sum() > 0);
    }

    [Fact]
    public void an_average_observation_is_scored_against_the_average_annual_row()
    {
        string txtinout = Path.Combine(TestFiles.newFolder(), "TxtInOut");
        project prj = TestModel.txtinout(txtinout);
        var average = new extraction_object { full_filename = "channel_sd_aa.txt", column = 47, object_number = 1, timestep = "Average" };

        Dictionary<DateTime, double> simulated = runAndExtract(prj, txtinout, average);
        // an average observation as the time-series export writes one: 1 January of the run's last year
        File.WriteAllLines(prj.base_path + "\\obs.csv", new[] { "Date,Value", "01/01/2002," + (simulated.Single().Value * 2).ToString(System.Globalization.CultureInfo.InvariantCulture) });

        performanceMetrics metrics = timeseriesEvaluation.scoreSeries(timeseriesEvaluation.extractObserved(prj.base_path, "obs.csv", "Average"), simulated, "Average");
        // The observed value is twice the simulated one, so pbias = 100 * (2s - s) / 2s = 50.
        Assert.Equal(50, metrics.pbias, 6);
    }

    [Fact]
    public void an_evaluation_writes_the_parameters_runs_the_model_and_scores_the_series()
    {
        string root = TestFiles.newFolder();
        string reference = Path.Combine(root, "reference"), trial = Path.Combine(root, "trial");
        // An unchanged run in a separate reference folder supplies the observed series.
        Dictionary<DateTime, double> observed = runAndExtract(TestModel.txtinout(reference), reference);

        project prj = TestModel.txtinout(trial);
        // The only difference from the reference run is this enabled +20 % change to cn2.
        prj.scenario["Calibration"].current_parameters.Add(new parameter { name = "cn2", change_type = "Percent", value = 20, enabled = true });
        // writeParameters names its files with Windows separators and needs the main window for codes.bsn
        TestFiles.mirror(prj.base_path + "\\trial\\file.cio");
        // The files writeParameters writes before it throws sit under backslash-joined names, so
        // the loop copies file.cio and calibration.cal into the real trial folder that the model
        // reads.
        Assert.ThrowsAny<Exception>(() => toolboxFunctions.writeParameters(prj));
        foreach (string file in new[] { "file.cio", "calibration.cal" })
        {
            File.Copy(prj.base_path + "\\trial\\" + file, Path.Combine(trial, file), true);
        }
        Dictionary<DateTime, double> simulated = runAndExtract(prj, trial);

        performanceMetrics metrics = timeseriesEvaluation.scoreSeries(observed, simulated, "Daily");
        // A larger simulated total makes pbias = 100 * (obs - sim) / obs negative, and any
        // mismatch keeps NSE below 1. Scoring the reference against itself gives exactly 1.
        Assert.True(simulated.Values.Sum() > observed.Values.Sum());
        Assert.True(metrics.pbias < 0);
        Assert.True(autoCalibration.objectiveValue(metrics, "nse") < 1);
        Assert.Equal(1.0, timeseriesEvaluation.scoreSeries(observed, observed, "Daily").nse, 9);
    }

    [Fact]
    public void model_check_results_are_area_weighted_per_land_use()
    {
        string txtinout = Path.Combine(TestFiles.newFolder(), "TxtInOut");
        TestModel.txtinout(txtinout);
        var (results, hrus) = TestModel.checkResults(txtinout);

        // Three HRUs give two land uses plus the Overall entry. Corn covers 10 + 30 = 40 ha.
        Assert.Equal(new[] { "Overall", "corn", "frst" }, results.Keys.OrderBy(k => k, StringComparer.Ordinal));
        Assert.Equal(40, results["corn"].area);
        // Overall is the area-weighted mean: corn weighs 40 and forest 60, out of 100 ha.
        Assert.Equal((results["corn"].precip * 40 + results["frst"].precip * 60) / 100, results["Overall"].precip, 2);
        Assert.Equal(new[] { "nb", "plants", "sed", "wb" }, results["corn"].warnings.Keys.OrderBy(k => k));
        // A folder with no check outputs and null index tables gives an empty result.
        Assert.Empty(toolboxFunctions.readModelCheckResults(TestFiles.newFolder(), null, null, null, null, null, null, hrus));
    }
}
