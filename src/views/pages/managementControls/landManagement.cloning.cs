/*
 * Drives the land-use management panel, sharing the main window's lookups of HRUs, land uses,
 * management entries and decision tables. It checks the name typed for a cloned decision table and
 * enables the save button only when the name passes. It fills the land-use summary labels and the
 * proportion chart from the per-land-use area and count dictionaries. It copies the decision table
 * whose name is in the editor header, stores the copy under the new name and loads it for editing.
 * It also shows or hides a map of the selected land use, building reprojected and filtered
 * shapefiles on first use.
 */
using System;
using MaterialDesignThemes.Wpf;
using Syncfusion.UI.Xaml.Charts;
using Syncfusion.UI.Xaml.Maps;
using SWATPlusToolbox.modules.dataStructures;
using System.Collections.ObjectModel;
using SWATPlusToolbox.views.controls;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static SWATPlusToolbox.modules.settings;
using static SWATPlusToolbox.modules.toolboxFunctions;

namespace SWATPlusToolbox.views.pages.managementControls;

/// <summary>
/// Interaction logic for landManagement.xaml
/// </summary>
public partial class landManagement : UserControl
{
    /// <summary>
    /// Runs on each text change of the clone-name box. The checks run in order and only the first
    /// failing one sets the helper text, so "abc def" (7 characters) reports "No spaces allowed!"
    /// rather than anything later. A name with punctuation passes as long as it contains an
    /// underscore somewhere, so "my_table" passes and "my-table" fails. Every exit sets the save
    /// button's enabled state from isValid.
    /// </summary>
    private void validateCloneDecisionTable(object sender, TextChangedEventArgs e)
    {
        bool isValid = true;

        if (string.IsNullOrEmpty(copyDecisionTableName.Text))
        {
            isValid = false;
            HintAssist.SetHelperText(copyDecisionTableName, "Required!");
        }
        else if (copyDecisionTableName.Text.Length < 7)
        {
            isValid = false;
            HintAssist.SetHelperText(copyDecisionTableName, "Too short!");
        }
        else if (copyDecisionTableName.Text.Contains(" "))
        {
            isValid = false;
            HintAssist.SetHelperText(copyDecisionTableName, "No spaces allowed!");
        }
        else if (copyDecisionTableName.Text.Any(char.IsPunctuation))
        {
            if (copyDecisionTableName.Text.Contains("_"))
            {
                HintAssist.SetHelperText(copyDecisionTableName, "");
            }
            else
            {
                isValid = false;
                HintAssist.SetHelperText(copyDecisionTableName, "No special characters allowed!");
            }
        }
        else
        {
            HintAssist.SetHelperText(copyDecisionTableName, "");
        }

        uiSaveDTLButton3.IsEnabled = isValid;

    }


    /// <summary>
    /// Dispatcher.Invoke runs the body on the UI thread and returns when it is done. Both branches
    /// rebuild the proportion chart from every HRU. Only the branch with a selected land use fills
    /// the count, area and management labels.
    /// </summary>
    public void showLandUseDetails()
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var main_window = (MainWindow)System.Windows.Application.Current.MainWindow;

            var item = uiAvailableLandUses.SelectedItem as landuseLookups;

            double basin_decimal_area = 0;
            double basin_ha_area = 0;
            double basin_decimal_counter = 0;
            double basin_ha_counter = 0;
            double basin_decimal_proportion;
            double basin_ha_proportion;
            // Cleared on every call so totals from an earlier selection are not added to the new
            // ones.
            landUseProportionDictCount.Clear();
            landUseProportionDictArea.Clear();

            // With no selection the labels read N/A, but the chart is still built so it shows the
            // whole basin.
            if (item == null){
                uiMgtLabel.Content = "No land use selected";
                uiCounterLabel.Content = "N/A";
                uiAreaLabel.Content = "N/A";

                foreach (var hru_id in main_window.hruDataLookup.Keys)
                {
                    basin_ha_counter += 1;
                    if (!landUseProportionDictArea.ContainsKey(main_window.hruDataLookup[hru_id].landuse))
                    {
                        landUseProportionDictArea[main_window.hruDataLookup[hru_id].landuse] = 0;
                        landUseProportionDictCount[main_window.hruDataLookup[hru_id].landuse] = 0;
                    }
                    landUseProportionDictArea[main_window.hruDataLookup[hru_id].landuse] += main_window.hruDataLookup[hru_id].area;
                    landUseProportionDictCount[main_window.hruDataLookup[hru_id].landuse]++;
                }


                landUseProportionChart.Clear();
                uiProportionalChart.DataContext = this;
                
                // Each chart point carries one land use, with x as its summed area and y as its
                // HRU count.
                foreach (string catagory in landUseProportionDictArea.Keys)
                {
                    landUseProportionChart.Add(new xyPoint { category = catagory, x = landUseProportionDictArea[catagory], y = landUseProportionDictCount[catagory] });

                }
                // Highlights the chart slice at the same position as the selected row of the
                // land-use list.
                uiProportionalChart.ExplodeIndex = uiAvailableLandUses.SelectedIndex;

                uiProportionalChart.ItemsSource = landUseProportionChart;

                return;
            }
            
            uiMgtLabel.Content = item.code;


            // A single pass over the HRUs gathers the selected land use's totals, the basin totals
            // and the per-land-use dictionaries.
            foreach (var hru_id in main_window.hruDataLookup.Keys)
            {
                if(main_window.hruDataLookup[hru_id].landuse == item.code)
                {
                    basin_decimal_area += main_window.hruDataLookup[hru_id].area;
                    basin_decimal_counter += 1;
                }

                basin_ha_area += main_window.hruDataLookup[hru_id].area;

                basin_ha_counter += 1;
                if (!landUseProportionDictArea.ContainsKey(main_window.hruDataLookup[hru_id].landuse))
                {
                    landUseProportionDictArea[main_window.hruDataLookup[hru_id].landuse] = 0;
                    landUseProportionDictCount[main_window.hruDataLookup[hru_id].landuse] = 0;
                }
                landUseProportionDictArea[main_window.hruDataLookup[hru_id].landuse] += main_window.hruDataLookup[hru_id].area;
                landUseProportionDictCount[main_window.hruDataLookup[hru_id].landuse]++;
            }
            // Worked example: 3 of 10 HRUs match, with 12.5 of 50 area units, giving "3/10
            // (30.00%)" and "12.50/50.00 (25.00%)". The count ratio and the area ratio can differ
            // because HRUs differ in size.
            basin_decimal_proportion = (basin_decimal_counter / basin_ha_counter) * 100;
            basin_ha_proportion = (basin_decimal_area/basin_ha_area) * 100;
            uiCounterLabel.Content = $"{basin_decimal_counter}/{basin_ha_counter} ({basin_decimal_proportion:F2}%)";
            uiAreaLabel.Content = $"{basin_decimal_area:F2}/{basin_ha_area:F2} ({basin_ha_proportion:F2}%)";


            landUseProportionChart.Clear();
            uiProportionalChart.DataContext = this;
            foreach (string catagory in landUseProportionDictArea.Keys)
            {
                landUseProportionChart.Add(new xyPoint { category = catagory, x = landUseProportionDictArea[catagory], y = landUseProportionDictCount[catagory] });

            }
            uiProportionalChart.ExplodeIndex = uiAvailableLandUses.SelectedIndex;

            uiProportionalChart.ItemsSource = landUseProportionChart;

            // The literal text "null", as a land-use code or as its management name, means there
            // is no management to describe.
            if (item.code == "null")
            {
                uiDecisionTablesInUse.Content = "N/A";
                uiOperationsCounts.Content = "N/A";
            }
            else if(main_window.landuseDataLookup[item.code].mgt == "null")
            {
                uiDecisionTablesInUse.Content = "N/A";
                uiOperationsCounts.Content = "N/A";
            }
            else
            {
                // selectedEntry holds the management entry linked to this land use, and its
                // decision tables and schedule actions are counted.
                selectedEntry = main_window.managementEntries[main_window.landuseDataLookup[item.code].mgt];
                uiDecisionTablesInUse.Content = selectedEntry.decisionTables.Count.ToString();
                uiOperationsCounts.Content = selectedEntry.scheduleActions.Count.ToString();
            }
            // Counts every decision table of type "lum" in the project, whatever land use is
            // selected.
            int luTableCount = main_window.decisionTablesLookUp.Count(kvp => kvp.Value.type == "lum");
            uiTotalLUMdecisionTables.Content = luTableCount.ToString();

            return;
        });

    }
    private void writeManagementDataLUM(object sender, RoutedEventArgs e)
    {
        writeManagementData();
    }
    /// <summary>
    /// The mouse handler calls the overload that takes RoutedEventArgs, so a click and a routed
    /// event edit the condition the same way.
    /// </summary>
    private void editSelectedCondition(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        editSelectedCondition(new object(), new RoutedEventArgs());
    }
    private void cloneDecisionTable(object sender,RoutedEventArgs e)
    {
        uiCopySectionTools.Visibility = Visibility.Visible;

    }
    /// <summary>
    /// Clears the name so the panel opens empty next time.
    /// </summary>
    private void closeCopySectionTools(object sender, RoutedEventArgs e)
    {
        copyDecisionTableName.Text = "";
        uiCopySectionTools.Visibility = Visibility.Collapsed;

    }
    /// <summary>
    /// The source table is whichever name the editor header shows, so a table must be loaded there
    /// first. The lookup on that name happens before the duplicate check.
    /// </summary>
    private void cloneTableAndLoadItIntoEditor(object sender, RoutedEventArgs e)
    {
        uiCopySectionTools.Visibility = Visibility.Collapsed;

        Application.Current.Dispatcher.Invoke(() =>
        {
            MainWindow main_window =
            (MainWindow)Application.Current.MainWindow;

            
            string oldTable = uiDTLNameHeader.Text;
            string newTable = copyDecisionTableName.Text;

            // A deep copy keeps later edits to the new table from changing the source table.
            decisionTable newDecisionTable = DeepClone(main_window.decisionTablesLookUp[oldTable]);

            newDecisionTable.name = newTable;
            // The copy is always marked "lum", whatever type the source had.
            newDecisionTable.type = "lum";

            // An existing name is never overwritten: the user sees a message and nothing is added.
            // The copy panel stays collapsed.
            if (main_window.decisionTablesLookUp.ContainsKey(newTable))
            {

                infoDialog dialog = new()
                {
                    Height = 250,
                    Width = 440,

                };
                dialog.paint();

                ObservableCollection<string> dialogButtons = new() { "Ok" };

                dialog.showMessage("Decision Table Already Exists!", "Cannot save decision table with this name",
                   "The decision table '" + newTable + "' already exists in the database of the current project. " +
                   "Please choose a different name.", dialogButtons, "information");

                dialog.ShowDialog();

                return;
            }

            // After the copy is stored, the save button is disabled and the land-use views are
            // refreshed. The editor then switches to the new table and opens it for editing.
            main_window.decisionTablesLookUp[newTable] = newDecisionTable;
            uiSaveDTLButton3.IsEnabled = false;
            landUseSelectionChanged(new object(), new EventArgs());
            bindLandUseManagementInit();
            loadDecisionTableIntoEditor(newTable);
            uiDTLNameHeader.Text = newTable;
            editDecisionTable(new object(), new RoutedEventArgs());
            copyDecisionTableName.Text = "";

        });
    }
    /// <summary>
    /// Needs the project to sit in a QSWAT+ folder layout. Otherwise it hides the map, tells the
    /// user and turns the map switch off.
    /// </summary>
    private void landManagementMapActivate(object sender, RoutedEventArgs e)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var main_window =
                (MainWindow)System.Windows.Application.Current.MainWindow;

            var constants = currentConstants;

            if(!main_window.is_in_qswat_structure)
            {
                this.landManagementMapDeactivate(new object(), new RoutedEventArgs());

                infoDialog info_dialog = new()
                {
                    Height = 250,
                    Width = 440
                };

                info_dialog.paint();

                ObservableCollection<string> errorStateButtons = new()
                {
                    "Ok",
                };

                info_dialog.showMessage("Cannot activate Land Management Map", "Cannot activate Land Management Map", $"The project does not have related QSWAT+ " +
                    $"Project files needed to display maps. May be it was set up from an independent TxtInOut directory.", errorStateButtons, "information");

                info_dialog.ShowDialog();

                uiMapSwitch.IsChecked = false;

                return;
            }

            // Opening the map column to a 1.35-star width hides the heat-unit and method columns
            // to make room.
            uiLandManagementMapSection.Width = new GridLength(1.35, GridUnitType.Star);

            uiHeatUnitsColumn.Visibility = Visibility.Collapsed;
            uiOpMethodColumn.Visibility = Visibility.Collapsed;
            uiManagementMapContainer.Visibility = Visibility.Visible;
            var item = uiAvailableLandUses.SelectedItem as landuseLookups;

            if(item != null)
            {
                // Each path climbs three folders up from the scenario's TxtInOut folder into
                // gis.data\Watershed\Shapes. The filtered file takes the lowercased land-use code,
                // so code "AGRL" becomes agrl.shp.
                string filteredShapePath =
                       main_window.current_project.base_path + "\\" + main_window.current_project.scenario[main_window.current_project.current_scenario].scenario_txtinout
                       + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\" + item.code.ToLower()+".shp";

                string channelShapePath =
                    main_window.current_project.base_path + "\\" + main_window.current_project.scenario[main_window.current_project.current_scenario].scenario_txtinout
                    + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1_4326.shp";

                string landuseShapePath =
                    main_window.current_project.base_path + "\\" + main_window.current_project.scenario[main_window.current_project.current_scenario].scenario_txtinout
                    + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\hrus2.shp";

                // The reprojected river shapefile stands in for all derived map files. When it is
                // missing, the rivers and lsus2 shapes are reprojected to EPSG:4326 and the
                // channel outlet files are built in one pass.
                if (!System.IO.File.Exists(main_window.rivs1_4326_shapefile))
                {
                    main_window.uiObservations.map_obs_text.Visibility = Visibility.Visible;
                    main_window.uiObservations.map_obs_text.Text = "Checking Shapefiles Please Wait...";


                    set_up_maps(constants.executable_ogr2ogr, "ESRI Shapefile",
                       "EPSG:4326", main_window.rivs1_4326_shapefile, Path.GetFullPath(main_window.current_project.base_path + "\\" + main_window.current_project.scenario[main_window.current_project.current_scenario].scenario_txtinout
                       + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"));

                    set_up_maps(constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326",
                        main_window.lsus2_4326_shapefile, Path.GetFullPath(main_window.current_project.base_path + "\\" + main_window.current_project.scenario[main_window.current_project.current_scenario].scenario_txtinout
                        + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2.shp"));


                    create_channel_dbf(constants.executable_ogr2ogr, "GeoJSON",
                        "EPSG:4326", Path.GetFullPath(main_window.current_project.base_path + "\\" + main_window.current_project.scenario[main_window.current_project.current_scenario].scenario_txtinout
                        + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"), main_window.channel_outlets_json, main_window.channel_outlets_shapefile);


                }

                // The per-land-use shapefile is built only when it is missing and hrus2.shp
                // exists. It keeps the features whose Landuse field equals the uppercased code,
                // and later activations reuse the file.
                if (!Path.Exists(filteredShapePath) && Path.Exists(landuseShapePath))
                {
                   
                    filterAndDissolve(constants.executable_ogr2ogr, "ESRI Shapefile", "EPSG:4326", filteredShapePath, 
                        landuseShapePath, "Landuse", item.code.ToUpper());
                }
                uiManagementMapLayer.Uri = filteredShapePath;
                uiShapefileRivsLayer.Uri = channelShapePath;
            }
            else
            {
                // Without a selection only the management layer is cleared, and the rivers layer
                // keeps its source.
                uiManagementMapLayer.Uri = null;
            }
          

            return;
        }); 


    }
    /// <summary>
    /// A zero-star width collapses the map column. The table columns are made visible again and
    /// both layer sources are cleared.
    /// </summary>
    private void landManagementMapDeactivate(object sender, RoutedEventArgs e)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var main_window =
                (MainWindow)System.Windows.Application.Current.MainWindow;

            uiLandManagementMapSection.Width = new GridLength(0, GridUnitType.Star);

            uiHeatUnitsColumn.Visibility = Visibility.Visible;
            uiOpObjectColumn.Visibility = Visibility.Visible;
            uiOpMethodColumn.Visibility= Visibility.Visible;
            uiOpAmountColumn.Visibility = Visibility.Visible;
            uiManagementMapContainer.Visibility = Visibility.Collapsed;

            uiManagementMapLayer.Uri = "";
            uiShapefileRivsLayer.Uri = "";
            return;
        }); 


    }   
}
