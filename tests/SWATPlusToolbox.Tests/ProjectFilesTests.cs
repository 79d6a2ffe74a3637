/*
 * Tests the recent-project list, the portable project zip, version comparison and the run ETA
 * through toolboxFunctions, each on fresh temporary folders from TestFiles.newFolder so no test
 * sees another's files.
 */
using System.Collections.ObjectModel;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// Recent projects, the portable project zip, the update check's version rules and the run ETA.
/// </summary>
public class ProjectFilesTests
{
    [Fact]
    public void recent_projects_are_saved_loaded_newest_first_and_removed()
    {
        // Points the per-user config folder at an empty temporary folder, so the saved list starts
        // empty and the user's own list is left alone.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TestFiles.newFolder());
        var older = new recent_project { project_name = "a", last_modified = new DateTime(2020, 1, 1) };
        var newer = new recent_project { project_name = "b", last_modified = new DateTime(2021, 1, 1) };

        // Saved oldest first, so loading "b" first shows that the list is ordered by last_modified
        // rather than kept in saved order.
        toolboxFunctions.saveRecentProjects(new ObservableCollection<recent_project> { older, newer });
        var loaded = toolboxFunctions.loadRecentProjects();
        Assert.Equal(new[] { "b", "a" }, loaded.Select(p => p.project_name));

        // Reading the list back from disk shows that removeRecent also rewrites the saved list,
        // not just the collection passed in.
        toolboxFunctions.removeRecent(loaded, loaded[0], new project());
        Assert.Equal(new[] { "a" }, toolboxFunctions.loadRecentProjects().Select(p => p.project_name));
    }

    [Fact]
    public void portable_zip_leaves_out_outputs_and_temporary_files()
    {
        string project = TestFiles.newFolder(), zip = Path.Combine(TestFiles.newFolder(), "p.sptp");
        // The .tmp folder holds scratch files that must not reach the archive.
        Directory.CreateDirectory(Path.Combine(project, "scenarios", ".tmp"));
        File.WriteAllText(Path.Combine(project, "p.spt"), "project");
        File.WriteAllText(Path.Combine(project, "scenarios", "file.cio"), "cio");
        // A model output file, which the archive must leave out while keeping file.cio beside it.
        File.WriteAllText(Path.Combine(project, "scenarios", "channel_sd_day.txt"), "output");
        File.WriteAllText(Path.Combine(project, "scenarios", ".tmp", "run.cio"), "scratch");

        toolboxFunctions.CreateZip(zip, project);
        string restored = Path.Combine(TestFiles.newFolder(), "p-spt");
        // Unzip returns the folder it extracted into.
        Assert.Equal(restored, toolboxFunctions.Unzip(zip, restored));

        // Relative paths are sorted so the check does not depend on the order of entries in the
        // archive.
        var files = Directory.GetFiles(restored, "*", SearchOption.AllDirectories).Select(f => Path.GetRelativePath(restored, f)).OrderBy(f => f);
        Assert.Equal(new[] { "p.spt", Path.Combine("scenarios", "file.cio") }, files);
        Assert.Equal("cio", File.ReadAllText(Path.Combine(restored, "scenarios", "file.cio")));

        // Saved inside the project folder, the archive leaves itself out.
        toolboxFunctions.CreateZip(Path.Combine(project, "p.sptp"), project);
        string again = Path.Combine(TestFiles.newFolder(), "p-spt");
        toolboxFunctions.Unzip(Path.Combine(project, "p.sptp"), again);
        // Two files, p.spt and file.cio; a third would mean the archive had packed itself.
        Assert.Equal(2, Directory.GetFiles(again, "*", SearchOption.AllDirectories).Length);
    }

    [Fact]
    public void version_rules_of_the_update_check()
    {
        // Parts compare as numbers, so 1.10 is newer than 1.9, unlike a string comparison.
        Assert.True(toolboxFunctions.IsVersionMoreRecent("1.10", "1.9"));
        Assert.False(toolboxFunctions.IsVersionMoreRecent("3.0.0", "3.0.0"));
        // A one-part version is rejected with ArgumentException rather than answered with false.
        Assert.Throws<ArgumentException>(() => toolboxFunctions.IsVersionMoreRecent("1", "1.0"));
        Assert.Equal(new Version(1, 2, 3), toolboxFunctions.ParseVersion("Tool 1.2.3, build 7"));
    }

    [Fact]
    public void eta_scales_elapsed_time_by_the_share_done()
    {
        // 25 % done after about 60 s: 4 x that in all, counted from the start, so 3 x that remains;
        // 60 % done: 100 / 60 x that in all (100 s), so 40 / 60 x that remains (40 s)
        foreach (double percent in new[] { 25.0, 60.0 })
        {
            // Elapsed time is read before and after the call, since get_eta reads the clock
            // itself; the expected totals are bounded by both.
            DateTime start = DateTime.Now.AddSeconds(-60);
            double before = (DateTime.Now - start).TotalSeconds;
            var (finish, remaining) = toolboxFunctions.get_eta(new ObservableCollection<TimeSpan> { TimeSpan.FromSeconds(1) }, percent, 100, start);
            double after = (DateTime.Now - start).TotalSeconds, all = 100 / percent;

            Assert.InRange((finish - start).TotalSeconds, all * before - 0.001, all * after + 0.001);
            Assert.InRange(remaining.TotalSeconds, (all - 1) * before - 0.001, (all - 1) * after + 0.001);
        }
    }
}
