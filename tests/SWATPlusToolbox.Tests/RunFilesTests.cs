/*
 * Checks the run files that are written from a project: time.sim, print.prt, calibration.cal and
 * the chg line of file.cio. runProject gives each test a Calibration scenario whose TxtInOut is
 * basePath\TxtInOut. Its run goes from 1 February 2010 to 31 December 2012 with one warm-up year.
 * TestModel.txtinout builds on the same project.
 */
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// The model's run files that a run or a calibration writes into the scenario's TxtInOut.
/// </summary>
public class RunFilesTests
{
    internal static project runProject(string basePath)
    {
        project prj = toolboxFunctions.instantiate_new_project("run", basePath);
        // base_path and the TxtInOut name are set after creation, so every write lands in
        // basePath\TxtInOut.
        prj.base_path = basePath;
        prj.scenario["Calibration"].scenario_txtinout = "TxtInOut";
        run_options run = prj.scenario["Calibration"].run_options;
        run.run_date_start = new DateTime(2010, 2, 1);
        run.run_date_end = new DateTime(2012, 12, 31);
        run.run_warmup = 1;
        return prj;
    }

    [Fact]
    public void time_sim_and_print_prt_follow_the_run_options()
    {
        project prj = runProject(TestFiles.newFolder());
        run_options run = prj.scenario["Calibration"].run_options;
        run.enable_subdaily = true;
        run.time_units = "Hours";
        run.subdaily_timestep = 3;
        prj.scenario["Calibration"].print_settings.wb_basin.daily = true;

        string[] timeSim = toolboxFunctions.time_sim_file(prj).Split(Environment.NewLine);
        // 1 February is day 32, and 2012 is a leap year, so 31 December is day 366. Three-hour
        // steps give 24 / 3 = 8 per day.
        Assert.Equal(new[] { "32", "2010", "366", "2012", "8" }, timeSim[2].Split(' ', StringSplitOptions.RemoveEmptyEntries));

        string[] printPrt = toolboxFunctions.print_prt_file(prj).Split(Environment.NewLine);
        // The third line starts with the single warm-up year.
        Assert.StartsWith("1 ", printPrt[2]);
        Assert.Equal("n", printPrt[6].Split(' ', StringSplitOptions.RemoveEmptyEntries)[0]);
        Assert.Equal(new[] { "basin_wb", "y", "n", "y", "y" }, printPrt.First(l => l.StartsWith("basin_wb")).Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void subdaily_steps_fall_back_to_daily()
    {
        project prj = runProject(TestFiles.newFolder());
        run_options run = prj.scenario["Calibration"].run_options;
        run.time_units = "Minutes";
        run.subdaily_timestep = 30;
        // With sub-daily runs off, the step is 0 whatever the units.
        Assert.EndsWith("0", toolboxFunctions.time_sim_file(prj).Split(Environment.NewLine)[2].Trim());

        run.enable_subdaily = true;
        // Once enabled, 30-minute steps give 1440 / 30 = 48 per day.
        Assert.EndsWith("48", toolboxFunctions.time_sim_file(prj).Split(Environment.NewLine)[2].Trim());
    }

    [Fact]
    public void writeParameters_writes_calibration_cal_and_the_chg_line()
    {
        string basePath = TestFiles.newFolder();
        project prj = runProject(basePath);
        string txtinout = basePath + "\\TxtInOut";
        File.WriteAllLines(txtinout + "\\file.cio", new[] { "file.cio", "chg               cal_parms.cal     null" });
        var pars = prj.scenario["Calibration"].current_parameters;
        pars.Add(new parameter { name = "cn2", change_type = "Percent", value = -10, enabled = true });
        // alpha is disabled, leaving one written row, so the second line of calibration.cal reads
        // 1.
        pars.Add(new parameter { name = "alpha", change_type = "Replace", value = 0.5, enabled = false });
        pars[0].attached_objects.Add(new assignment { number = 3 });
        pars[0].attached_objects.Add(new assignment { is_range = true, from = 5, to = 9 });

        // codes.bsn, written last, needs the main window, which a test does not have.
        Assert.ThrowsAny<Exception>(() => toolboxFunctions.writeParameters(prj, writeAll: false));

        string[] calibration = File.ReadAllLines(txtinout + "\\calibration.cal");
        Assert.Equal("1", calibration[1]);
        string[] row = calibration[3].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Percent is written as pctchg with five decimals.
        Assert.Equal(new[] { "cn2", "pctchg", "-10.00000" }, row[..3]);
        // Object 3 and the range 5 to 9 end the row as 3, 3, 5, -9, with the range end written as
        // a negative number.
        Assert.Equal(new[] { "3", "3", "5", "-9" }, row[^4..]);
        // The chg line of file.cio is replaced by the program's default chg line.
        Assert.Equal(instanceDefaults.chg_line(), File.ReadAllLines(txtinout + "\\file.cio")[1]);
        // time.sim is rewritten as well, with the 2010 start.
        Assert.Contains("2010", File.ReadAllText(txtinout + "\\time.sim"));
    }
}
