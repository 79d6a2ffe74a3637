using System.Collections.ObjectModel;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.algorithms;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// What the model check pages draw beyond the results reader: the Overview's summary, charts and
/// HRU composition from a run of the model stand-in, and the land-use average the nutrients page
/// draws when a land-use category is picked.
/// </summary>
public class ModelCheckTests
{
    [Fact]
    public void overview_charts_come_from_the_scenario_output_and_its_hru_files()
    {
        string txtinout = Path.Combine(TestFiles.newFolder(), "TxtInOut");
        project prj = TestModel.txtinout(txtinout);
        var (results, hrus) = TestModel.checkResults(txtinout);

        // the summary chart: the picked variable per land use, the basin left out
        List<overviewPoint> points = toolboxFunctions.landuseSummaryPoints(results, "Precipitation (mm)");
        Assert.Equal(new[] { ("corn", results["corn"].precip), ("frst", results["frst"].precip) }, points.Select(p => (p.name, p.value)));
        Assert.True(points[0].value > 0);

        // the HRU composition: area per land use, or per soil of hru-data.hru, largest first
        List<overviewPoint> byLanduse = toolboxFunctions.hruCompositionPoints(txtinout, hrus, false);
        Assert.Equal(new[] { ("frst", 60.0), ("corn", 40.0) }, byLanduse.Select(p => (p.name, p.value)));
        File.WriteAllLines(Path.Combine(txtinout, "hru-data.hru"), new[] { "hru-data.hru", "id name topo hydro soil lu_mgt",
            "1 hru1 t h loam corn_lum", "2 hru2 t h clay corn_lum", "3 hru3 t h loam frst_lum" });
        List<overviewPoint> bySoil = toolboxFunctions.hruCompositionPoints(txtinout, hrus, true);
        Assert.Equal(new[] { ("loam", 70.0), ("clay", 30.0) }, bySoil.Select(p => (p.name, p.value)));

        // the model summary, worded as the Word report words it
        run_options run = prj.scenario[prj.current_scenario].run_options;
        var counts = new model_overview_data { totalArea = 1, hruCount = 3, lsusCount = 2, subbasinsCount = 1 };
        Assert.Equal(new[]
        {
            "SWAT+ Version: 61.0", "Simulation Period: 2001-01-01 to 2002-12-31", "Warm-up Period: 1 Years", "Weather Method: Simulated",
            "Total Model Area: 1 km2", "HRUs: 3", "LSUs: 2", "Aquifers: 1"
        }, toolboxFunctions.modelSummaryLines(counts, "Simulated", run, "61.0"));
        Assert.Equal("HRUs: -", toolboxFunctions.modelSummaryLines(null, "Observed", run, "")[5]);
    }

    [Fact]
    public void a_land_use_average_weighs_every_figure_the_check_pages_draw_by_area()
    {
        // every figure of two land uses set apart: the nth figure is n in the first, 2n in the second
        var doubles = typeof(landuseData).GetProperties().Where(p => p.PropertyType == typeof(double) && p.Name != "area").ToList();
        landuseData landuse(string code, double area, double scale)
        {
            var entry = new landuseData { code = code, area = area };
            foreach (string topic in new[] { "wb", "nb", "plants", "sed" }) entry.warnings[topic] = new ObservableCollection<string>();
            for (int i = 0; i < doubles.Count; i++) doubles[i].SetValue(entry, (i + 1) * scale);
            return entry;
        }

        landuseData average = toolboxFunctions.calculateWeightedAverage(new List<landuseData> { landuse("corn", 30, 1), landuse("soyb", 70, 2) })!;

        // what the hydrology, nutrients, land use and sediments pages draw
        string[] drawn =
        {
            "precip", "et", "pet", "surq_gen", "latq", "irr", "aqu_revap", "perc", "aqu_flo_cha", "aqu_seep", "cn",
            "etToPrecip", "seepToPrecip", "totalFlowToPrecip", "baseflowToTotal", "surfaceflowToTotal", "percoToPrecip",
            "rsd_nitorg_n", "mineralization", "sedorgn", "nplt", "act_sta_n", "denit", "fertn", "volatilization", "fixn",
            "rsd_laborg_p", "sedorgp", "pplnt", "act_sta_p", "fertp",
            "nLossesTotalLoss", "nLossesOrgN", "nLossesSurfaceRunoff", "nLossesLateralFlow", "nLossesSolubilityRatio",
            "pLossesTotalLoss", "pLossesOrgP", "pLossesSurfaceRunoff", "pLossesSolubilityRatio",
            "yield", "bioms", "nuptake", "puptake", "strstmp", "strsw", "strsn", "strsp", "strsa", "sedyld"
        };
        foreach (string name in drawn)
        {
            int n = doubles.FindIndex(p => p.Name == name) + 1;
            Assert.True(n > 0, name);
            Assert.True(Math.Abs(n * (0.3 * 1 + 0.7 * 2) - (double)doubles[n - 1].GetValue(average)!) < 1e-9, name);
        }
        Assert.Null(toolboxFunctions.calculateWeightedAverage(new List<landuseData>()));
    }
}
