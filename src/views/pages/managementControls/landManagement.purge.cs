/*
 * Removes decision tables that nothing refers to from the main window's lookup, then refreshes the
 * land management view and reports how many were removed. Names in use are gathered from each
 * management entry's decision table list and from each reservoir's rel value. Any lookup entry
 * whose value name is missing from that list is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using static SWATPlusToolbox.modules.bindToGUI;
using SWATPlusToolbox.modules.dataStructures;
using static SWATPlusToolbox.modules.toolboxFunctions;

namespace SWATPlusToolbox.views.pages.managementControls;

public partial class landManagement : UserControl
{
    // Delegate implementation to purge decision tables
    internal void purgeDecisionTables()
    {
        // build list of decision tables in use
        MainWindow mainInstance = (MainWindow)Application.Current.MainWindow;
        // Counts removals so the view is rebuilt only when something changed, and so the message
        // can be pluralized.
        int removalCounter = 0;
        List<string> usedDecisionTables = new();
        foreach (string managementName in mainInstance.managementEntries.Keys)
        {
            for (int i = 0; i < mainInstance.managementEntries[managementName].decisionTables.Count; i++)
                usedDecisionTables.Add(mainInstance.managementEntries[managementName].decisionTables[i].name);
        }
        foreach (string reservoirannualFilterName in mainInstance.reservoirs.Keys)
            usedDecisionTables.Add(mainInstance.reservoirs[reservoirannualFilterName].rel);
        // remove unused decision tables
        foreach (string unusedKey in mainInstance.decisionTablesLookUp.Where(pair => !usedDecisionTables.Contains(pair.Value.name)).Select(pair => pair.Key).ToList())
        {
            // The keys were copied with ToList first, so removing entries does not alter the
            // sequence being enumerated.
            mainInstance.decisionTablesLookUp.Remove(unusedKey);
            removalCounter++;
        }
        // rebind decision tables
        if (removalCounter > 0)
        {
            bindLandManagement(false, false);
            reAdoptDecisionTables();
            // For example, 1 removal reads "table" and 3 removals read "tables".
            string postFix = removalCounter == 1 ? "" : "s";
            showInfoDialog($"{removalCounter} unused decision table{postFix} purged in the 'lum' category!", "Purge Complete", "information", "ok", -1, -1);
        }
        else
            showInfoDialog($"No unused decision tables found!", "No Purge Required", "information", "ok", -1, -1);
    }
}
