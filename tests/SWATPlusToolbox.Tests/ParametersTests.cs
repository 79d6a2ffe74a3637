/*
 * Reads the calibration parameter list from cal_parms.cal together with the two GW-Flow lists,
 * filtered by object type and by the GW-Flow setting. xUnit builds a new instance for each test,
 * so the constructor copies the three config files to the backslash-joined paths the reader opens
 * before every test.
 */
using System.Globalization;
using SWATPlusToolbox.modules;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// The parameter list that the parameters page offers, read from cal_parms.cal with the GW-Flow lists.
/// </summary>
public class ParametersTests
{
    public ParametersTests()
    {
        foreach (string file in new[] { "cal_parms.cal", "gwBlackList.dll", "gwSpecific.dll" })
        {
            TestFiles.mirror(settings.AppBaseDirectory + "\\assets\\config\\status\\" + file);
        }
    }

    [Fact]
    public void parameters_come_from_cal_parms_with_their_bounds()
    {
        // "all" keeps every object type. A null GW-Flow setting applies neither list, so alpha and
        // aquifer_K both appear.
        var all = instanceDefaults.all_parameters("all", null);

        var cn2 = all.Single(p => p.name == "cn2");
        Assert.Equal(("hru", 35.0, 95.0, ""), (cn2.object_type, cn2.absolute_minimum, cn2.absolute_maximum, cn2.units));
        // a machine whose decimal separator is a comma reads the file's decimal points all the same
        CultureInfo machine = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator. The finally block restores the machine
        // culture so that later tests are unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Assert.Equal(95.0, instanceDefaults.all_parameters("all", null).Single(p => p.name == "cn2").absolute_maximum); }
        finally { CultureInfo.CurrentCulture = machine; }
        Assert.Equal("m/m", all.Single(p => p.name == "slope").units);
        // Types joined by '|' select those types, and "HRU" matches the lowercase "hru".
        Assert.All(instanceDefaults.all_parameters("HRU|aqu", null), p => Assert.Contains(p.object_type, new[] { "hru", "aqu" }));
    }

    [Fact]
    public void gw_flow_hides_the_aquifer_parameters_and_the_rest_hides_gw_flow_ones()
    {
        var names = (bool? gw) => instanceDefaults.all_parameters("all", gw).Select(p => p.name).ToList();

        Assert.Contains("alpha", names(null));
        Assert.Contains("aquifer_K", names(null));
        // true hides alpha but keeps aquifer_K. false does the reverse.
        Assert.DoesNotContain("alpha", names(true));
        Assert.Contains("aquifer_K", names(true));
        Assert.DoesNotContain("aquifer_K", names(false));
        Assert.Contains("alpha", names(false));
    }
}
