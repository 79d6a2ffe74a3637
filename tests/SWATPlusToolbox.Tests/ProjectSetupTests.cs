/*
 * Creates a project from a minimal TxtInOut, reopens it, saves it and reads it back, checking
 * scenario paths, run options and parameters after the round trip. A second test copies a folder
 * while leaving out one extension and builds a new scenario on it. Because the program joins paths
 * with backslashes, the tests copy files between the literal backslash names it writes and the
 * real folders it reads.
 */
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// Create a project from a TxtInOut folder, save it and open it again, as home.cs and prepare_project do.
/// </summary>
public class ProjectSetupTests
{
    [Fact]
    public void project_from_txtinout_is_saved_and_read_back()
    {
        string src = TestFiles.newFolder(), dst = TestFiles.newFolder();
        File.WriteAllText(Path.Combine(src, "file.cio"), "file.cio");
        // time.sim runs from day 1 of 2001 to day 365 of 2005 with step 0. print.prt's first
        // value, 2, becomes the warm-up.
        File.WriteAllLines(Path.Combine(src, "time.sim"), new[] { "time.sim", "day_start yrc_start day_end yrc_end step", "1 2001 365 2005 0" });
        File.WriteAllLines(Path.Combine(src, "print.prt"), new[] { "print.prt", "nyskip day_start yrc_start day_end yrc_end interval", "2 0 0 0 0 0" });
        // An output file that should not reach the Default scenario.
        File.WriteAllText(Path.Combine(src, "channel_sd_day.txt"), "output");
        // The doubled backslash is collapsed by TestFiles.unix when it locates the real icon file.
        TestFiles.mirror(settings.AppBaseDirectory + "\\\\assets\\icons\\dir_icon.ico");
        Directory.CreateDirectory(Path.Combine(dst, "demo-spt")); // the folder Windows would see under the same name

        Assert.True(toolboxFunctions.project_from_txtinout(src, "demo", dst));
        string defaultTxtInOut = dst + "\\demo-spt\\scenarios\\Default\\TxtInOut";
        Assert.True(File.Exists(Path.Combine(defaultTxtInOut, "file.cio")));
        // The channel output file is left out of the Default TxtInOut.
        Assert.False(File.Exists(Path.Combine(defaultTxtInOut, "channel_sd_day.txt")));

        // time.sim and print.prt written under the backslash name are copied into this real folder
        // so that instantiate_new_project can read them.
        string calibrationTxtInOut = Path.Combine(dst, "demo-spt", "scenarios\\Toolbox\\Calibration"); // the same folder on Windows
        Directory.CreateDirectory(calibrationTxtInOut);
        foreach (string name in new[] { "time.sim", "print.prt" })
            File.Copy(Path.Combine(dst + "\\demo-spt\\scenarios\\Toolbox\\Calibration", name), Path.Combine(calibrationTxtInOut, name));

        project created = toolboxFunctions.instantiate_new_project("demo", dst);
        run_options run = created.scenario["Calibration"].run_options;
        // Day 365 of 2005 becomes 31 December, and print.prt's skip of 2 years becomes run_warmup.
        Assert.Equal((new DateTime(2001, 1, 1), new DateTime(2005, 12, 31), 2), (run.run_date_start, run.run_date_end, run.run_warmup));
        // The time.sim text rebuilt from the project reproduces the source's third line.
        Assert.Equal("1 2001 365 2005 0", string.Join(" ", toolboxFunctions.splitStringBySpace(toolboxFunctions.time_sim_file(created).Split('\n')[2])));
        created.scenario["Calibration"].current_parameters.Add(new parameter { name = "cn2", change_type = "Percent", value = -5 });
        toolboxFunctions.save_project(created, $"{dst}/demo-spt/demo.spt", true);

        project opened = toolboxFunctions.readProject($"{dst}/demo-spt/demo.spt");
        Assert.Equal("demo", opened.project_name);
        Assert.Equal("Calibration", opened.current_scenario);
        Assert.Equal("scenarios\\Default\\TxtInOut", opened.scenario["Default"].scenario_txtinout);
        Assert.Equal("scenarios\\Toolbox\\Calibration", opened.scenario["Calibration"].scenario_txtinout);
        Assert.Equal(-5, opened.scenario["Calibration"].current_parameters[0].value);
        Assert.Equal("Penman-Monteith", opened.scenario["Default"].run_options.pet_method);
        Assert.Equal("nse", opened.scenario["Calibration"].sensivity_settings.objective_function); // the report's objective
    }

    [Fact]
    public void a_new_scenario_copies_the_txtinout_without_the_excluded_extension()
    {
        string src = TestFiles.newFolder(), dst = Path.Combine(TestFiles.newFolder(), "new");
        File.WriteAllText(Path.Combine(src, "file.cio"), "");
        File.WriteAllText(Path.Combine(src, "hru.con"), "");
        File.WriteAllText(Path.Combine(src, "basin_wb_day.txt"), "");
        var reports = new List<(int, int)>();

        // "txt" excludes basin_wb_day.txt, so progress counts two files: (1, 2) and then (2, 2).
        toolboxFunctions.copyDirectoryFiles(src, dst, "txt", (done, total) => reports.Add((done, total)));
        // The name is trimmed to "wet", while the folder path is built from the "Wet" argument.
        scenario_properties scenario = toolboxFunctions.init_scenario(" wet ", dst, "Wet", "TxtInOut");

        Assert.Equal(new[] { (1, 2), (2, 2) }, reports);
        Assert.False(File.Exists(Path.Combine(dst, "basin_wb_day.txt")));
        Assert.Equal("wet", scenario.scenario_name);
        Assert.Equal("scenarios\\Wet\\TxtInOut", scenario.scenario_txtinout);
        // A new scenario's DREAM options start at 50 repetitions.
        Assert.Equal(50, scenario.auto_cal_config.dream_options.max_repetitions);
    }
}
