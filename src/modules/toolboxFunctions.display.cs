/*
 * Turns management action records into readable sentences, restyles data grid column headers,
 * converts GDI+ bitmaps into frozen WPF image sources, finds a cell inside a data grid row, and
 * reloads scenario data into the main window. getActionSuffix picks a sentence template by act_typ
 * and fills it with values passed through getFriendlyName. bitmapToImageSource accepts a Bitmap
 * such as the one openBitmap returns. getCell applies the row template when its cells presenter
 * has not been generated yet. reInitScenario does its work on the UI dispatcher because it writes
 * main window fields and resets list selections.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using MaterialDesignThemes.Wpf;
using SQLitePCL;
using Syncfusion.OfficeChart;
using MaterialDesignColors;

namespace SWATPlusToolbox.modules;

public static partial class toolboxFunctions
{
    /// <summary>
    ///     Builds a readable description of a management action. Crop names are taken from the decision table
    ///     when one is given.
    /// </summary>
    public static string getActionSuffix(dataStructures.action act, dataStructures.decisionTable dtl = null!)
    {
        // Get crop names
        string? cropName_0 = null, cropName_1 = null;
        if (dtl != null)
        {
            cropName_0 = dtl.crop;
            cropName_1 = dtl.crop2;
        }

        // actionText is still empty when a case runs, so cases that embed {actionText} in their
        // own += add only the new text.
        string actionText = "";
        switch (act.act_typ)
        {
            case "weir_height":
                // An obj_num of 0 drops the hru clause and a const2 of 0 drops the repetition
                // note. For example, obj_num 3, const1 150 and const2 0 give "set weir height for
                // hru 3 to 150mm ".
                actionText += $"set weir height {(act.obj_num == 0 ? "" : $"for hru {act.obj_num} ")}to {act.const1}mm {(act.const2 == 0.0 ? "" : $"(maximum repeatitions: {act.const2})")}";
                break;
            case "cn_update":
                // The sign of const1 picks the verb and Math.Abs gives the amount. For example,
                // const1 -5 gives "reduce curve number by 5".
                actionText += $"{(act.const1 < 0.0 ? "reduce" : "increase")} curve number by {Math.Abs(act.const1)} {(act.const2 == 0.0 ? "" : $"(maximum changes: {act.const2} times/year)")}";
                break;
            case "till":
                // As in the other object-bound cases, an obj_num of 0 leaves out the "in <object>
                // <number>" location clause.
                actionText += $"{actionText}till ({getFriendlyName(act.option)} option) {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "graze":
                actionText += $"{actionText}graze ({getFriendlyName(act.option)} option) {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "impound_on":
                actionText += $"{actionText}start wetland/paddy impoundment {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "impound_off":
                actionText += $"{actionText}stop wetland/paddy impoundment {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "drain_control":
                actionText += $"set drain depth ({act.const1}) {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "rot_reset":
                actionText += $"reset rotation to year {act.const1}";
                break;
            case "puddle":
                // The plural "s" is dropped only when const2 is exactly 1.0.
                actionText += $"puddle ({act.const2} maximum repetition{(act.const2 == 1.0 ? "" : "s")})";
                break;
            case "plant":
                // fp is compared with the literal text "null", not a null reference. That text
                // means a plain planting, and any other value is shown as the transplant source.
                actionText += $"{actionText}{(act.fp == "null" ? "plant" : "transplant (" + act.fp + ")")} {getFriendlyName(act.option)} {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "fertilize":
                actionText += $"{actionText}apply {act.const1} kg/ha of {getFriendlyName(act.option)} fertilizer {getFriendlyName(act.fp)} {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "pest_apply":
                actionText += $"{actionText}apply {act.const1} kg/ha of {getFriendlyName(act.option)} pesticide {getFriendlyName(act.fp)} {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "harvest_kill":
                actionText += $"{actionText}harvest {getFriendlyName(act.fp)} and kill {getFriendlyName(act.option)} {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "harvest":
                actionText += $"{actionText}harvest {getFriendlyName(act.fp)} from {getFriendlyName(act.option)} {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            case "kill":
                actionText += $"{actionText}kill {getFriendlyName(act.option)} {(act.obj_num == 0 ? "" : $"in {getFriendlyName(act.obj)} {act.obj_num}")}";
                break;
            
            case "irrigate":
                // Ponding irrigation is keyed by the action name rather than act_typ, and the
                // option ponding_off turns it into a stop message.
                if (act.name == "ponding")
                {
                    if (act.option == "ponding_off")
                    {
                        actionText += "stop ponding";
                    }
                    else
                    {
                        actionText += $"irrigate ({act.const1}mm maximum ponding depth and {act.const2}mm threshold ponding depth)";
                    }
                }
                else
                {
                    // With obj_num 0 the source is "unlimited source" when obj is "unlim",
                    // otherwise "current <object>". A non-zero obj_num names the numbered object
                    // instead.
                    actionText += $"irrigate {act.const1}mm from {(act.obj_num == 0 ? (act.obj == "unlim" ? "unlimited source" : ("current " + getFriendlyName(act.obj))) : $"{getFriendlyName(act.obj)} {act.obj_num}")} using {getFriendlyName(act.option)} option (maximum repetitions: {act.const2} times/year)";
                }
                break;
            case "release":
                // string defaults for release types
                var release = "release ";
                // The text "null" in fp means no release source is named, so only the bare
                // "release " prefix is used.
                if (act.fp != "null")
                {
                    release+= "(" + getFriendlyName(act.fp).Trim() + ")";
                }

                if (act.option == "rate")
                {
                    actionText += $"{release} at the rate of {act.const1} m3/s ";
                }
                else if (act.option == "days")
                {
                    actionText += $"{release} using {act.const1} drawdown days ";
                }
                else if (act.option == "rate_pct")
                {
                    actionText += $"{release} {act.const1}% of principal volume ";
                }
                else if (act.option == "inflo_rate")
                {
                    // The sign of const2 chooses minus or plus, and its magnitude is printed. For
                    // example, const2 -2 with const1 0.5 reads "at inflow rate minus 2 with
                    // minimum rate of 0.5".
                    if (act.const2 < 0)
                    {
                        actionText += $"{release} at inflow rate minus {Math.Abs(act.const2)} with minimum rate of {act.const1}";
                    }
                    else
                    {
                        actionText += $"{release} at inflow rate plus {act.const2} with minimum rate of {act.const1}";

                    }
                }
                else if (act.option == "inflo_frac")
                {
                    // const1 holds a fraction here and is printed as a percentage, so 0.25 gives
                    // "25% of inflow".
                    actionText += $"{release} {act.const1 * 100}% of inflow ";
                }
                else if (act.option == "ab_emer")
                {
                    actionText += $"{release} all volume above emergency ";
                }
                else if (act.option == "dyrt")
                {
                    actionText += $"{release} based on {act.const1} drawdown days and {act.const2}% of principal volume ";
                }
                else if (act.option == "inflo_targ")
                {
                    actionText += $"{release} inflow and all volume over target ";
                }
                else if (act.option == "irrig_dmd")
                {
                    actionText += $"{release} irrigation demand of water rights object ";
                }
                else if (act.option == "weir")
                {
                    // The weir option adds no "release" prefix. A release option outside this
                    // chain adds nothing, so the method returns an empty string.
                    actionText += "using weir equation ";
                }
                break;
            default:
                // Unlisted action types start with their friendly type name, followed by the
                // constants and product only when they are present.
                actionText = actionText + getFriendlyName(act.act_typ) + " ";
                if (act.const1 != 0)
                {
                    actionText += $"{act.const1}";
                    // Only irr_demand gets an "mm" unit. For example, const1 25, const2 3 and fp
                    // "null" give "<name> 25mm (3 times/year max)".
                    if (act.act_typ == "irr_demand")
                    {
                        actionText += "mm";
                    }
                }
                // The times-per-year note is tied to a non-zero const1, so a const2 is never shown
                // on its own.
                if (act.const1 != 0)
                {
                    actionText += " " + (act.const2 == 0 ? "" : $"({act.const2} times/year max)");
                }
                if (act.fp != "null")
                {
                    actionText = actionText + " " + getFriendlyName(act.fp) + " ";
                }
                break;
                
        }

        return actionText;
    }
    public static void resetColumnHeaderColours(DataGrid dataGrid, string hexForeground)
    {
        foreach (DataGridColumn column in dataGrid.Columns)
        {
            // The base style is read from the column at index 1 for every column, not from the
            // column itself. A grid with one column therefore cannot be processed.
            var headerStyle =
                dataGrid.Columns[1].HeaderStyle
                ?? new Style(typeof(DataGridColumnHeader)); // fallback if null
            // Basing the new style on the existing header style keeps its setters, while the added
            // foreground setter overrides the colour.
            var style = new Style(
                typeof(DataGridColumnHeader),
                headerStyle);
            // hexForeground must be a string that ColorConverter can parse, such as "#FF336699";
            // an unparsable value throws.
            style.Setters.Add(new Setter(
                Control.ForegroundProperty,
                new SolidColorBrush(
                    (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(hexForeground))));
            
            // DisplayIndex 0 is the leftmost column as shown, which may differ from its position
            // in Columns after reordering.
            if (column.DisplayIndex == 0)
            {
                style.Setters.Add(new Setter(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left));
            }

            column.HeaderStyle = style;
        }
    }

    /// <summary>
    /// Opens bitmap using the non-preferred bitmapsource class and converts it in memory to a png stream image source for
    /// wpf compliance, Bitmaps are typically used in winforms, while ImageSources are used by wpf.
    /// </summary>
    public static Bitmap openBitmap(string path)
    {
        // Image.FromFile keeps the file locked until the returned bitmap is disposed. The cast
        // fails for files that load as a metafile rather than a bitmap.
        return (Bitmap)System.Drawing.Image.FromFile(path);
    }
    public static System.Windows.Media.ImageSource bitmapToImageSource(Bitmap bitmap)
    {
        using (var memory = new System.IO.MemoryStream())
        {
            bitmap.Save(memory, ImageFormat.Png);
            // The stream is rewound so the decoder reads the PNG from its first byte.
            memory.Position = 0;

            var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memory;
            // OnLoad decodes the whole image during EndInit, so the image stays valid after the
            // using block disposes the memory stream.
            bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            // Freezing makes the image read-only, so other threads can use it.
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }
    
    /// <summary>
    /// Locates a cell object from the data grid, used for customizing trigger status cells.
    /// </summary>
    public static DataGridCell? getCell(DataGridRow row, int columnIndex)
    {
        if (row == null) return null;

        var presenter = findVisualChild<DataGridCellsPresenter>(row);
        if (presenter == null)
        {
            // A row that has not been templated yet, for example one just created, has no
            // presenter until its template is applied.
            row.ApplyTemplate();
            presenter = findVisualChild<DataGridCellsPresenter>(row);
        }

        if (presenter == null) return null;

        // The container index follows the presenter's item order. ContainerFromIndex returns null
        // for a cell that is not generated, so callers must handle a null result.
        return presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex) as DataGridCell;
    }
    
    /// <summary>
    /// Re-reads the scenario specific management, reservoir and plant community data and clears the current
    /// selections in the management settings.
    /// </summary>
    public static void reInitScenario()
    {
        // Invoke runs synchronously on the UI thread, so the caller waits until the data and
        // selections are replaced.
        Application.Current.Dispatcher.Invoke(() =>
        {
            var main = ((MainWindow)Application.Current.MainWindow);
            // Each collection is replaced with a freshly parsed copy instead of being updated in
            // place.
            main.managementEntries = parseManagement();
            main.reservoirs = parseReservoirs();
            main.plantCommunities = parsePlantCommunities();
            // A SelectedIndex of -1 clears the selection in each of the three lists of available
            // items.
            main.uiManagementSettings.uiLandManagement.uiAvailableLandUses.SelectedIndex = -1;
            main.uiManagementSettings.uiReservoirs.uiAvailableReservoirs.SelectedIndex = -1;
            main.uiManagementSettings.uiPlantCommunities.uiAvailablePlantCommunities.SelectedIndex = -1;
        });
        
    }
    
    
}
