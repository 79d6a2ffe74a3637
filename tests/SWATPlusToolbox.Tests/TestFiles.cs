using System.Text.RegularExpressions;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// The program builds its paths with Windows separators ("dir\\file"). On Linux a backslash is part of a
/// file name, so these helpers move files between such literal names and the real folders.
/// </summary>
internal static class TestFiles
{
    public static string newFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "spt-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>The folder of SWATPlusToolbox.sln.</summary>
    public static string repoRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "SWATPlusToolbox.sln"))) dir = Path.GetDirectoryName(dir)!;
        return dir;
    }

    /// <summary>The same path with '/' separators.</summary>
    public static string unix(string windowsPath) => Regex.Replace(windowsPath.Replace('\\', '/'), "/+", "/").Replace("/./", "/");

    /// <summary>Copies the real file to the literal name the program opens.</summary>
    public static void mirror(string windowsPath) => File.Copy(unix(windowsPath), windowsPath, true);
}

internal static class TestModel
{
    /// <summary>The model stand-in as the program's build places it under assets\executables.</summary>
    public static string executable()
    {
        string configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        return Path.Combine(TestFiles.repoRoot(), "src", "bin", configuration, "net10.0-windows", "assets", "executables", "swatplus_standin.exe");
    }

    /// <summary>
    /// A two-year TxtInOut (one warm-up year) of three HRUs (corn 10 and 30 ha, forest 60 ha), one
    /// aquifer and one channel, with the run files the program writes for its project.
    /// </summary>
    public static SWATPlusToolbox.modules.dataStructures.project txtinout(string txtinoutDir)
    {
        var prj = RunFilesTests.runProject(Path.GetDirectoryName(txtinoutDir)!);
        prj.scenario["Calibration"].scenario_txtinout = Path.GetFileName(txtinoutDir);
        prj.scenario["Calibration"].run_options.run_date_start = new DateTime(2001, 1, 1);
        prj.scenario["Calibration"].run_options.run_date_end = new DateTime(2002, 12, 31);
        prj.scenario["Calibration"].print_settings.channel.daily = true;
        Directory.CreateDirectory(txtinoutDir);
        File.WriteAllText(Path.Combine(txtinoutDir, "time.sim"), SWATPlusToolbox.modules.toolboxFunctions.time_sim_file(prj));
        File.WriteAllText(Path.Combine(txtinoutDir, "print.prt"), SWATPlusToolbox.modules.toolboxFunctions.print_prt_file(prj));
        File.WriteAllLines(Path.Combine(txtinoutDir, "file.cio"), new[] { "file.cio", "chg               null              null" });
        string con = "id name gis_id area lat lon elev obj wst";
        File.WriteAllLines(Path.Combine(txtinoutDir, "hru.con"), new[] { "hru.con", con, "1 hru1 1 10 0 0 0 1 s1", "2 hru2 2 30 0 0 0 2 s1", "3 hru3 3 60 0 0 0 3 s1" });
        File.WriteAllLines(Path.Combine(txtinoutDir, "hru-data.hru"), new[] { "hru-data.hru", "id name topo hydro soil lu_mgt",
            "1 hru1 t h s corn_lum", "2 hru2 t h s corn_lum", "3 hru3 t h s frst_lum" });
        File.WriteAllLines(Path.Combine(txtinoutDir, "aquifer.con"), new[] { "aquifer.con", con, "1 aqu1 1 100 0 0 0 1 s1" });
        File.WriteAllLines(Path.Combine(txtinoutDir, "chandeg.con"), new[] { "chandeg.con", con, "1 cha1 1 100 0 0 0 1 s1" });
        return prj;
    }

    /// <summary>
    /// Runs the model stand-in in a TxtInOut made by txtinout and reads its model check results with
    /// the HRUs (by land use and area) that the program's HRU lookup would hold.
    /// </summary>
    public static (Dictionary<string, SWATPlusToolbox.modules.dataStructures.landuseData>, Dictionary<int, SWATPlusToolbox.modules.dataStructures.hru>) checkResults(string txtinoutDir)
    {
        Xunit.Assert.Equal(0, SWATPlusToolbox.modules.algorithms.autoCalibration.runModel(executable(), txtinoutDir, CancellationToken.None));
        var hrus = new Dictionary<int, SWATPlusToolbox.modules.dataStructures.hru>
        {
            [1] = new() { landuse = "corn", area = 10 }, [2] = new() { landuse = "corn", area = 30 }, [3] = new() { landuse = "frst", area = 60 }
        };
        return (SWATPlusToolbox.modules.toolboxFunctions.readModelCheckResults(txtinoutDir, indexing("wbCheckIndexing.sconf"), indexing("nbCheckIndexing.sconf"),
            indexing("pwCheckIndexing.sconf"), indexing("lsCheckIndexing.sconf"), indexing("aquCheckIndexing.sconf"), indexing("chaSdCheckIndexing.sconf"), hrus), hrus);
    }

    /// <summary>A name,index file of assets/config/check.</summary>
    public static Dictionary<string, int> indexing(string name) =>
        File.ReadLines(Path.Combine(AppContext.BaseDirectory, "assets", "config", "check", name))
            .Select(l => l.Split(',')).ToDictionary(p => p[0], p => int.Parse(p[1]));
}
