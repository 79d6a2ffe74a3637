/*
 * Writes the current scenario's calibration parameters into a SWAT+ project SQLite database. The
 * user first picks a database, which is accepted only if it has a project_config table; its path
 * is stored in the path text box, and exportParameters later reads it back from there, treating
 * the placeholder text as "nothing selected". The export maps parameter names to ids using
 * cal_parms_cal and stops if any parameter name is missing there. It then empties calibration_cal
 * and calibration_cal_elem and refills them: one calibration_cal row per parameter, and one
 * calibration_cal_elem row per attached object number, with ranges expanded. If writing fails, a
 * message is shown and the export stops, leaving any rows already written in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using SWATPlusToolbox.modules;

namespace SWATPlusToolbox.views.controls.export
{
    /// <summary>
    /// Interaction logic for uiExportParameters.xaml
    /// </summary>
    public partial class uiExportParameters : UserControl
    {
        /// <summary>
        /// Maps each parameter name to its id text from cal_parms_cal; rebuilt on every export.
        /// </summary>
        public Dictionary<string, string> parameterIDLookUp = [];
        /// <summary>
        /// Holds the last path returned by the file picker; it is empty when nothing was chosen.
        /// </summary>
        string file_name = "";
        public uiExportParameters()
        {
            InitializeComponent();
        }

        private void clearDatabaseSelection(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                uiDatabaseSelectionPath.Text = "Click here to select SQLite Database";
                // Disabling the button keeps export unavailable until a valid database is picked
                // again.
                exportParametersButton.IsEnabled = false;
            }));
        }

        private void pickDatabase(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                file_name = toolboxFunctions.pickFile("SQLite Database|*.sqlite", "Select an SQLite Database to Save Database", "Select");
                // An empty path means the picker returned nothing, so the form goes back to its
                // placeholder text and the button is disabled.
                if (file_name == "")
                {
                    uiDatabaseSelectionPath.Text = "Click here to select SQLite Database";
                    exportParametersButton.IsEnabled = false;
                    return;
                }

                // A database without a project_config table is rejected, and the path text and
                // button keep whatever state an earlier pick gave them.
                if (!sqliteDatabaseFX.sqliteTableExists(file_name, "project_config"))
                {
                    toolboxFunctions.showInfoDialog("The selected SQLite Database is not a valid SWAT+ Project Database",
                                                    "Invalid Database Selected");
                    return;
                }

                uiDatabaseSelectionPath.Text = file_name ?? "";
                exportParametersButton.IsEnabled = true;
            }));
        }

        /// <summary>
        /// Turns the UI change-type name into the code stored in calibration_cal: Replace gives
        /// absval, Percent gives pctchg, Relative gives abschg, and any other text, including null,
        /// falls back to absval.
        /// </summary>
        private string getChangetype(string changeType)
        {
            if (changeType == "Replace")
            {
                return "absval";
            }
            else if (changeType == "Percent")
            {
                return "pctchg";
            }
            else if (changeType == "Relative")
            {
                return "abschg";
            }
            else
            {
                return "absval";
            }
        }

        private void exportParameters(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow windowReference = (MainWindow)Application.Current.MainWindow;

                // The placeholder string is the same one set by clearDatabaseSelection and
                // pickDatabase, and it marks that no database is selected.
                if (uiDatabaseSelectionPath.Text == "Click here to select SQLite Database")
                {
                    toolboxFunctions.showInfoDialog("Please select a valid SQLite Database to export parameters to.", "No Database Selected");
                    return;
                }

                string database_path = uiDatabaseSelectionPath.Text;
                // The file may have been removed after it was picked, so the path is reset and the
                // user has to pick again.
                if (!File.Exists(database_path))
                {
                    toolboxFunctions.showInfoDialog("The selected SQLite Database does not exist. Please select a valid SQLite Database to export parameters to.", "No Database Selected");
                    uiDatabaseSelectionPath.Text = "Click here to select SQLite Database";
                    return;
                }

                ObservableCollection<string> cal_parm_cal = sqliteDatabaseFX.sqliteReadTable(database_path, "cal_parms_cal");
                // Cleared before refilling so that ids from an earlier export do not linger; Add
                // throws if the same name appears twice in the table.
                parameterIDLookUp.Clear();
                foreach (string row in cal_parm_cal)
                {
                    // Each row is comma-separated text with the id in column 0 and the name in
                    // column 1; for example, "12,p1" maps "p1" to "12".
                    string[] columns = row.Split(',');
                    string id = columns[0];
                    string name = columns[1];
                    parameterIDLookUp.Add(name, id);
                }

                // Every parameter is checked before any table is touched, so a missing name leaves
                // the database unchanged.
                foreach (modules.dataStructures.parameter parameter in windowReference.current_project.scenario[windowReference.current_project.current_scenario].current_parameters)
                {
                    if (!parameterIDLookUp.ContainsKey(parameter.name))
                    {
                        toolboxFunctions.showInfoDialog("Parameter '" + parameter.name + "' could not be exported to the selected SQLite Database. Please ensure that the parameter exists in the selected SWAT+ Project Database.",
                                                        "Parameter Export Failed");
                        return;
                    }
                }

                //Clear calibration_cal table and calibration_cal_elem table
                sqliteDatabaseFX.sqliteRemoveAllRows(database_path, "calibration_cal");
                // Emptying both tables makes the export replace the earlier calibration instead of
                // adding to it.
                sqliteDatabaseFX.sqliteRemoveAllRows(database_path, "calibration_cal_elem");
                // Numbers the calibration_cal_elem rows from 1 and keeps counting across all
                // parameters, not per parameter.
                int rowNum = 1;

                //Write parameters to SQLite Database
                //Write calibration_cal table
                foreach (modules.dataStructures.parameter parameter in windowReference.current_project.scenario[windowReference.current_project.current_scenario].current_parameters)
                {


                    try
                    {
                        // The row holds the parameter's own id, the id found through the
                        // cal_parms_cal lookup, the change code, the value, and six fields fixed
                        // at "0".
                        sqliteDatabaseFX.sqliteAddRow(database_path, "calibration_cal", new ObservableCollection<string>
                        {
                            parameter.id.ToString(),
                            parameterIDLookUp[parameter.name],
                            getChangetype(parameter.change_type),
                            parameter.value.ToString(),
                            "0","0","0","0","0","0"
                        });

                        // Write calibration_cal_elem table
                        if (parameter.attached_objects.Count > 0)
                        {
                            foreach (var assignment in parameter.attached_objects)
                            {
                                if (assignment.is_range)
                                {
                                    // The range is inclusive: from 3 to 5 writes objects 3, 4 and
                                    // 5, with rowNum going up for each row, and nothing is written
                                    // when from is greater than to.
                                    for (int rangeVal = assignment.from; rangeVal <= assignment.to; rangeVal++)
                                    {
                                        // Each element row holds the running row number, the
                                        // parameter id, the object type in lower case, and one
                                        // object number from the range.
                                        sqliteDatabaseFX.sqliteAddRow(database_path, "calibration_cal_elem", new ObservableCollection<string>
                                        {
                                            rowNum.ToString(),
                                            parameter.id.ToString(),
                                            parameter.object_type.ToLower(),
                                            rangeVal.ToString(),

                                        });
                                        rowNum += 1;
                                    }
                                }
                                else
                                {
                                    // A single-number assignment writes one element row for its
                                    // number and uses the same column order as the range rows.
                                    sqliteDatabaseFX.sqliteAddRow(database_path, "calibration_cal_elem", new ObservableCollection<string>
                                    {
                                        rowNum.ToString(),
                                        parameter.id.ToString(),
                                        parameter.object_type.ToLower(),
                                        assignment.number.ToString(),

                                    });
                                    rowNum += 1;
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception ends the whole export here; both tables were already
                        // cleared, and rows for earlier parameters stay written.
                        toolboxFunctions.showInfoDialog("Parameter '" + parameter.name + "' could not be exported to the selected SQLite Database. Please ensure that the parameter exists in the selected SWAT+ Project Database.",
                                                        "Parameter Export Failed");
                        return;
                    }
                }

                // Reached only when every parameter and all of its element rows were written
                // without an exception.
                toolboxFunctions.showInfoDialog("Parameters have been successfully exported to the selected SQLite Database.",
                                                "Parameters Exported");
            }));
        }
    }
}
