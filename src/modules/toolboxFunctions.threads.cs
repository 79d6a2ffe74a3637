/*
 * Works out how many parallel processes the sensitivity analysis and automatic calibration screens
 * may offer, and shapes both screens to match. The count starts from the logical processor count.
 * It is capped at 192, reduced by one or two to leave headroom and floored at 1. A positive
 * override from cpu.conf under the application base directory then replaces it; the file is
 * created with a zero override when absent. The count fills two process-count combo boxes with the
 * choices 1 through the count, and it drives two identical progress grids: each grid is first
 * collapsed to one row of four columns, then rows and columns are reopened in steps of four
 * processes. The final count is returned to the caller.
 */
using System;
using DbfDataReader;
using Microsoft.Data.Sqlite;
using NetTopologySuite.Features;
using NetTopologySuite.IO;
using Newtonsoft.Json;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Http.Headers;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using YamlDotNet.Core;
using YamlDotNet.Core.Events;
using YamlDotNet.Serialization;
using Application = System.Windows.Application;
using DataColumn = System.Data.DataColumn;
using DataRow = System.Data.DataRow;
using DataTable = System.Data.DataTable;
using FontStyle = System.Drawing.FontStyle;
using Image = System.Drawing.Image;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {

        /// <summary>
        /// Needs an existing main window, since it writes straight into that window's controls. It
        /// also depends on settings.AppBaseDirectory and this class's read_from helper, and it
        /// reads, and may create, cpu.conf on every call. Calling it again rebuilds the combo boxes
        /// and grids from scratch rather than adding to them, so repeated calls leave no stale
        /// entries or panes.
        /// </summary>
        public static int loadAvailableThreads ()
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and blocks until it returns. Main
            // is therefore obtained even when this method is entered from another thread. Only
            // this lookup is passed through the dispatcher.
            MainWindow Main = Application.Current.Dispatcher.Invoke(() => (MainWindow)Application.Current.MainWindow);
            // Environment.ProcessorCount counts logical processors visible to the process, so
            // cores with two hardware threads count twice.
            int availableThreads = Environment.ProcessorCount;
            // The ceiling of 192 equals the number of progress panes the grids below can show, 48
            // columns by 4 rows, so a capped count never asks for more panes than exist. For
            // example, 256 logical processors become 192 here and 190 after the next step.
            if (availableThreads > 192)
            {
                availableThreads = 192;
            }
            // Holds processors back for the rest of the system: machines with more than 8 lose
            // two, others lose one. Traced: 16 gives 14, 9 gives 7, 8 gives 7, 4 gives 3, and 1
            // gives 0, which the check below raises to 1. Both 9 and 8 end at 7 because of the
            // jump at the boundary.
            availableThreads = availableThreads > 8 ? availableThreads - 2 : availableThreads - 1;
            // Only a single-processor machine reaches 0 here. The floor keeps at least one
            // process, so each combo box below always has an item at index 0 for the default
            // selection made after the loop.
            if (availableThreads < 1)
            {
                availableThreads = 1;
            }
            // Writing the file with an override of 0 before reading it means the parse below finds
            // a file on first run. The config folder itself is not created here, so WriteAllText
            // throws DirectoryNotFoundException if that folder is missing.
            if (!File.Exists(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\cpu.conf"))
            {
                // The default text keeps the key=value shape the parse below expects. Its value of
                // 0 leaves the computed count in effect.
                File.WriteAllText(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\cpu.conf", "override-count=0" + Environment.NewLine);
            }
            // Takes the first entry returned by read_from, splits it on '=' and parses piece 1, so
            // only the first line matters and the key before '=' is never checked. With
            // 'override-count=12' this yields 12. An empty value, non-numeric text or a line with
            // no '=' throws here instead of falling back to the computed count. Anything after a
            // second '=' is ignored, since only piece 1 is used.
            int overrideThreads = int.Parse(read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\cpu.conf")[0].Split('=')[1]);
            // Only a positive override takes effect; 0 and negative values keep the computed
            // count. A positive override replaces the count outright and skips the 192 cap and the
            // headroom step. An override of 300 therefore gives 300 combo box choices, while the
            // grids still stop at their last threshold of 189 and show at most 192 panes.
            if (overrideThreads > 0)
            {
                availableThreads = overrideThreads;
            }
            // Both lists are cleared before refilling, so a repeated call replaces the choices
            // instead of appending a second run of numbers.
            Main.uiSensitivityAnalysis.ui_number_of_processes_combobox.Items.Clear();
            Main.uiCalibration.uiCalibrationAutomatic.uiCalibrationAutomaticProcessCount.Items.Clear();
            // Adds the same sequence, 1 through availableThreads, to both screens, so the two
            // lists always hold identical entries. With 7 threads each list holds 1 to 7. The
            // first item, 1, is then selected by index in each list as the default.
            for (int p = 1; p <= availableThreads; p++)
            {
                // Each entry is a ComboBoxItem whose Content is the number as a string, so the
                // selected value comes back as text rather than an int.
                Main.uiSensitivityAnalysis.ui_number_of_processes_combobox.Items.Add(new ComboBoxItem { Content = p.ToString() });
                Main.uiCalibration.uiCalibrationAutomatic.uiCalibrationAutomaticProcessCount.Items.Add(new ComboBoxItem { Content = p.ToString() });
            }
            ((ComboBoxItem)Main.uiSensitivityAnalysis.ui_number_of_processes_combobox.Items[0]).IsSelected = true;
            ((ComboBoxItem)Main.uiCalibration.uiCalibrationAutomatic.uiCalibrationAutomaticProcessCount.Items[0]).IsSelected = true;




            #region hide progress display by default
            // Resets the sensitivity analysis grid to its smallest layout before the thresholds
            // below reopen parts of it. Row 1 and columns 1 to 4 share the space equally as star
            // sizes, giving a block of 1 by 4 panes. The reset matters when the method runs again
            // with a smaller count, because rows or columns opened by an earlier call would
            // otherwise stay visible.
            Main.uiSensitivityAnalysis.progresses_row1.Height = new GridLength(1, GridUnitType.Star);
            Main.uiSensitivityAnalysis.progresses_col1.Width = new GridLength(1, GridUnitType.Star);
            Main.uiSensitivityAnalysis.progresses_col2.Width = new GridLength(1, GridUnitType.Star);
            Main.uiSensitivityAnalysis.progresses_col3.Width = new GridLength(1, GridUnitType.Star);
            Main.uiSensitivityAnalysis.progresses_col4.Width = new GridLength(1, GridUnitType.Star);
            // A height or width of 0 pixels collapses that row or column, so the panes in it take
            // no space. Rows 2 to 4 start hidden.
            Main.uiSensitivityAnalysis.progresses_row2.Height = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_row3.Height = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_row4.Height = new GridLength(0, GridUnitType.Pixel);
            // Columns 5 to 48 also start hidden. With four rows each column holds four panes,
            // which is how the total reaches 48 times 4, or 192.
            Main.uiSensitivityAnalysis.progresses_col5.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col6.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col7.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col8.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col9.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col10.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col11.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col12.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col13.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col14.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col15.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col16.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col17.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col18.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col19.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col20.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col21.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col22.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col23.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col24.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col25.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col26.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col27.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col28.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col29.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col30.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col31.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col32.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col33.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col34.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col35.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col36.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col37.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col38.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col39.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col40.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col41.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col42.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col43.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col44.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col45.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col46.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col47.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiSensitivityAnalysis.progresses_col48.Width = new GridLength(0, GridUnitType.Pixel);

            // The automatic calibration progress grid gets the same reset, row for row and column
            // for column, so both screens show an identical layout for the same count. A change to
            // one block needs the matching change in the other.
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row1.Height = new GridLength(1, GridUnitType.Star);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col1.Width = new GridLength(1, GridUnitType.Star);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col2.Width = new GridLength(1, GridUnitType.Star);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col3.Width = new GridLength(1, GridUnitType.Star);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col4.Width = new GridLength(1, GridUnitType.Star);
            // Rows 2 to 4 of the calibration grid start collapsed, as in the sensitivity grid.
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row2.Height = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row3.Height = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row4.Height = new GridLength(0, GridUnitType.Pixel);
            // Columns 5 to 48 of the calibration grid start collapsed, leaving only the 1 by 4
            // starting block.
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col5.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col6.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col7.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col8.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col9.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col10.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col11.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col12.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col13.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col14.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col15.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col16.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col17.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col18.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col19.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col20.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col21.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col22.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col23.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col24.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col25.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col26.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col27.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col28.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col29.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col30.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col31.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col32.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col33.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col34.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col35.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col36.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col37.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col38.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col39.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col40.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col41.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col42.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col43.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col44.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col45.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col46.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col47.Width = new GridLength(0, GridUnitType.Pixel);
            Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col48.Width = new GridLength(0, GridUnitType.Pixel);
            #endregion
            #region show progress displays based on available threads
            // These are independent ifs, not else-ifs, so every threshold at or below the count
            // fires. Each threshold is 4 times (n minus 1) plus 1, so row or column n opens once
            // the count needs more panes than are already visible. Rows open first: 5 opens row 2
            // for 8 panes, 9 opens row 3, and 13 opens row 4 for 16 panes. With 14 processes the
            // grid is therefore 4 rows by 4 columns.
            if (availableThreads >= 5) { Main.uiSensitivityAnalysis.progresses_row2.Height = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 9) { Main.uiSensitivityAnalysis.progresses_row3.Height = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 13) { Main.uiSensitivityAnalysis.progresses_row4.Height = new GridLength(1, GridUnitType.Star); }
            // Once all four rows are open, growth adds columns, each worth four panes: 17 opens
            // column 5 for 20 panes, and 21 opens column 6 for 24. With 20 processes the grid is 4
            // by 5 and every pane has a process. With 22 it is 4 by 6, leaving two panes without
            // one.
            if (availableThreads >= 17) { Main.uiSensitivityAnalysis.progresses_col5.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 21) { Main.uiSensitivityAnalysis.progresses_col6.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 25) { Main.uiSensitivityAnalysis.progresses_col7.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 29) { Main.uiSensitivityAnalysis.progresses_col8.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 33) { Main.uiSensitivityAnalysis.progresses_col9.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 37) { Main.uiSensitivityAnalysis.progresses_col10.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 41) { Main.uiSensitivityAnalysis.progresses_col11.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 45) { Main.uiSensitivityAnalysis.progresses_col12.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 49) { Main.uiSensitivityAnalysis.progresses_col13.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 53) { Main.uiSensitivityAnalysis.progresses_col14.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 57) { Main.uiSensitivityAnalysis.progresses_col15.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 61) { Main.uiSensitivityAnalysis.progresses_col16.Width = new GridLength(1, GridUnitType.Star); }
            // Column 18 opens at 69, which is 4 times 17 plus 1, following the same rule as every
            // other column.
            if (availableThreads >= 65) { Main.uiSensitivityAnalysis.progresses_col17.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 69) { Main.uiSensitivityAnalysis.progresses_col18.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 73) { Main.uiSensitivityAnalysis.progresses_col19.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 77) { Main.uiSensitivityAnalysis.progresses_col20.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 81) { Main.uiSensitivityAnalysis.progresses_col21.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 85) { Main.uiSensitivityAnalysis.progresses_col22.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 89) { Main.uiSensitivityAnalysis.progresses_col23.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 93) { Main.uiSensitivityAnalysis.progresses_col24.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 97) { Main.uiSensitivityAnalysis.progresses_col25.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 101) { Main.uiSensitivityAnalysis.progresses_col26.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 105) { Main.uiSensitivityAnalysis.progresses_col27.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 109) { Main.uiSensitivityAnalysis.progresses_col28.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 113) { Main.uiSensitivityAnalysis.progresses_col29.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 117) { Main.uiSensitivityAnalysis.progresses_col30.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 121) { Main.uiSensitivityAnalysis.progresses_col31.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 125) { Main.uiSensitivityAnalysis.progresses_col32.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 129) { Main.uiSensitivityAnalysis.progresses_col33.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 133) { Main.uiSensitivityAnalysis.progresses_col34.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 137) { Main.uiSensitivityAnalysis.progresses_col35.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 141) { Main.uiSensitivityAnalysis.progresses_col36.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 145) { Main.uiSensitivityAnalysis.progresses_col37.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 149) { Main.uiSensitivityAnalysis.progresses_col38.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 153) { Main.uiSensitivityAnalysis.progresses_col39.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 157) { Main.uiSensitivityAnalysis.progresses_col40.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 161) { Main.uiSensitivityAnalysis.progresses_col41.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 165) { Main.uiSensitivityAnalysis.progresses_col42.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 169) { Main.uiSensitivityAnalysis.progresses_col43.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 173) { Main.uiSensitivityAnalysis.progresses_col44.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 177) { Main.uiSensitivityAnalysis.progresses_col45.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 181) { Main.uiSensitivityAnalysis.progresses_col46.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 185) { Main.uiSensitivityAnalysis.progresses_col47.Width = new GridLength(1, GridUnitType.Star); }
            // The last threshold, 189, opens column 48, the final column this grid has. Any count
            // of 189 or more, including overrides above 192, shows all 192 panes.
            if (availableThreads >= 189) { Main.uiSensitivityAnalysis.progresses_col48.Width = new GridLength(1, GridUnitType.Star); }

            // The same thresholds are applied to the calibration grid. Nothing ties the two lists
            // together except that both read availableThreads, so any new threshold must go into
            // both.
            if (availableThreads >= 5) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row2.Height = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 9) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row3.Height = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 13) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_row4.Height = new GridLength(1, GridUnitType.Star); }
            // From 17 on, calibration columns open one per four processes, exactly as in the
            // sensitivity grid: 17 gives 5 columns and 25 gives 7.
            if (availableThreads >= 17) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col5.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 21) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col6.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 25) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col7.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 29) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col8.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 33) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col9.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 37) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col10.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 41) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col11.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 45) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col12.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 49) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col13.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 53) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col14.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 57) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col15.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 61) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col16.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 65) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col17.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 69) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col18.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 73) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col19.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 77) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col20.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 81) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col21.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 85) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col22.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 89) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col23.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 93) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col24.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 97) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col25.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 101) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col26.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 105) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col27.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 109) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col28.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 113) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col29.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 117) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col30.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 121) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col31.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 125) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col32.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 129) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col33.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 133) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col34.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 137) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col35.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 141) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col36.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 145) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col37.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 149) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col38.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 153) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col39.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 157) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col40.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 161) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col41.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 165) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col42.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 169) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col43.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 173) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col44.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 177) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col45.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 181) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col46.Width = new GridLength(1, GridUnitType.Star); }
            if (availableThreads >= 185) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col47.Width = new GridLength(1, GridUnitType.Star); }
            // Column 48 of the calibration grid opens at 189, matching its sensitivity
            // counterpart, so both grids top out at 192 panes.
            if (availableThreads >= 189) { Main.uiCalibration.uiCalibrationAutomatic.uiProgress.progresses_col48.Width = new GridLength(1, GridUnitType.Star); }
            #endregion

            // Returns the count after any override, which is also the number in the last combo box
            // item. It is never below 1.
            return availableThreads;
        }
    }
}
