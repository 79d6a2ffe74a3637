/*
 * Four separate facts run toolboxFunctions and sqliteDatabaseFX helpers: decision-table
 * alternatives, the wording of conditions and actions, SQLite table round trips, and the Word
 * report document. Each fact builds its own inputs, and the database and Word facts work in a
 * fresh folder from TestFiles.newFolder, so no fact depends on another or on run order.
 */
using System.Collections.ObjectModel;
using System.IO.Compression;
using Microsoft.Data.Sqlite;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// Decision tables of the management pages, the project database that the parameters export writes to,
/// and the Word report's document.
/// </summary>
public class ManagementExportTests
{
    [Fact]
    public void decision_table_alternatives_are_renumbered_and_counted_and_survive_a_clone()
    {
        var cond = new condition { var = "days_plant", alts = new Dictionary<int, string> { [1] = "y", [3] = "n" } };
        var act = new action { act_typ = "rot_reset", alts = new Dictionary<int, string> { [1] = "y", [2] = "n", [3] = "y" } };
        var table = new decisionTable { name = "pl_hv", conditions = new ObservableCollection<condition> { cond }, actions = new ObservableCollection<action> { act } };

        // The table reports 3 alternatives. The same call renumbers the condition's keys 1 and 3
        // in place to 1 and 2, which the next assertion checks.
        Assert.Equal(3, toolboxFunctions.getNumberOfAlts(table));
        Assert.Equal(new[] { 1, 2 }, cond.alts.Keys.OrderBy(k => k));

        decisionTable clone = toolboxFunctions.DeepClone(table);
        // The clone keeps the renumbered key 2 with the value that key 3 held, and the action's
        // numberOfAlts of 3 set by the count.
        Assert.Equal("n", clone.conditions[0].alts[2]);
        Assert.Equal(3, clone.actions[0].numberOfAlts);

        // The pl_hv entry passed as the first collection is a new object, so removal matches on
        // name rather than on instance; only irr stays.
        var kept = toolboxFunctions.removeEntries(new ObservableCollection<decisionTable> { new() { name = "pl_hv" } },
            new ObservableCollection<decisionTable> { table, new() { name = "irr" } });
        Assert.Equal(new[] { "irr" }, kept.Select(t => t.name));
    }

    [Fact]
    public void condition_and_action_sentences()
    {
        // With lim_var "null" the days_plant wording comes from lim_const, plural for 5 and
        // singular for 1. The tile and prob cases give "yes " and "True" instead.
        Assert.Equal("5 days ", toolboxFunctions.getCondidionSuffix(new condition { var = "days_plant", lim_var = "null", lim_const = 5 }));
        Assert.Equal("1 day ", toolboxFunctions.getCondidionSuffix(new condition { var = "days_plant", lim_var = "null", lim_const = 1 }));
        Assert.Equal("yes ", toolboxFunctions.getCondidionSuffix(new condition { var = "tile", lim_var = "y" }));
        Assert.Equal("True", toolboxFunctions.getCondidionSuffix(new condition { var = "prob", lim_var = "null", lim_const = 0.3 }));
        Assert.Equal("reset rotation to year 2", toolboxFunctions.getActionSuffix(new action { act_typ = "rot_reset", const1 = 2 }));
        Assert.Equal("puddle (1 maximum repetition)", toolboxFunctions.getActionSuffix(new action { act_typ = "puddle", const2 = 1 }));
    }

    [Fact]
    public void parameters_database_rows_are_written_read_and_cleared()
    {
        string db = Path.Combine(TestFiles.newFolder(), "project.sqlite");
        sqliteDatabaseFX.sqliteTableCreate(db, "cal_parms_cal", new[] { "id INTEGER", "name TEXT" });
        sqliteDatabaseFX.sqliteAddRow(db, "cal_parms_cal", new[] { "7", "cn2" });
        // This value holds an apostrophe and a comma. The read below returns each row as its
        // columns joined by commas, with the comma inside the name left as it is.
        sqliteDatabaseFX.sqliteAddRow(db, "cal_parms_cal", new[] { "8", "o'brien, esco" });

        Assert.True(sqliteDatabaseFX.sqliteTableExists(db, "cal_parms_cal"));
        Assert.False(sqliteDatabaseFX.sqliteTableExists(db, "calibration_cal"));
        Assert.Equal(new[] { "7,cn2", "8,o'brien, esco" }, sqliteDatabaseFX.sqliteReadTable(db, "cal_parms_cal"));

        // Sets name to cn2_new in the row whose id is 7. The trailing false is passed as shown.
        sqliteDatabaseFX.sqliteModifyRow(db, "cal_parms_cal", "name", "7", "cn2_new", "id", false);
        Assert.Equal("cn2_new", sqliteDatabaseFX.sqliteReadSpecificValue(db, "cal_parms_cal", "name", "7", "id"));

        sqliteDatabaseFX.sqliteRemoveAllRows(db, "cal_parms_cal");
        Assert.Empty(sqliteDatabaseFX.sqliteReadTable(db, "cal_parms_cal"));
        // Microsoft.Data.Sqlite pools connections, and a pooled connection can keep the database
        // file open after the fact ends.
        SqliteConnection.ClearAllPools();
    }

    [Fact]
    public void word_report_starts_from_the_header_document_or_a_new_one()
    {
        string dir = TestFiles.newFolder();
        // The path does not exist, so a new document with a single section comes back.
        var fresh = toolboxFunctions.createWordDocument(Path.Combine(dir, "missing.spthd"));
        Assert.Equal(1, fresh.Sections.Count);

        fresh.Sections[0].AddParagraph().AppendText("Model report");
        string saved = Path.Combine(dir, "header.docx");
        fresh.Save(saved);
        // A .docx is a zip archive, and its body text is stored in word/document.xml.
        using (var docx = ZipFile.OpenRead(saved))
        {
            using var reader = new StreamReader(docx.GetEntry("word/document.xml")!.Open());
            Assert.Contains("Model report", reader.ReadToEnd());
        }

        // Opening the saved file as the header gives back its one section and the one paragraph
        // written above.
        var header = toolboxFunctions.createWordDocument(saved);
        Assert.Equal(1, header.Sections.Count);
        Assert.Single(header.Sections[0].Paragraphs);
    }
}
