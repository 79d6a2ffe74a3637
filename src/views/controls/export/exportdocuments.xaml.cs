/*
 * Builds a Word report of the active project scenario with Syncfusion DocIO and saves it as a
 * .docx file that the user picks. exportWordDocument creates the document and writes the export
 * stamp, the project details and a two-column block of object counts. It then calls the section
 * writers for print settings, run settings, added parameters, sensitivity and calibration, as the
 * static flags allow, and saves at the end. Each section writer runs its body through the
 * application dispatcher and reads current_project and its current scenario from the main window.
 * Each one writes through addWordParagraph, which always targets the last section of the document,
 * so the order of calls is the order of content. Every table is added to the last section as a
 * header row plus one row per item, and only its horizontal borders are kept.
 */
using Microsoft.Win32;
using SWATPlusToolbox.modules;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.OfficeChart;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using Newtonsoft.Json;
using SWATPlusToolbox.modules.dataStructures;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment;

namespace SWATPlusToolbox.views.controls.export {
    /// <summary>
    /// Interaction logic for exportDocuments.xaml
    /// </summary>
    public partial class exportDocuments : UserControl {
        /// <summary>
        /// Per-instance flags, all set to true here; exportWordDocument is static and reads only
        /// the static flags below.
        /// </summary>
        bool observationsData = true;
        bool hydrologyExport = true;
        bool nutrientsExport = true;
        bool sedimentsExport = true;

        /// <summary>
        /// Static section switches, shared by every instance and by the static export. All start
        /// true, so by default every section is written, and any change lasts for later exports in
        /// the same process.
        /// </summary>
        static bool printSettings = true;
        static bool runSettings = true;
        static bool addedParameters = true;
        static bool parameterSensitivity = true;
        static bool manualCalibration = true;
        static bool automaticCalibration = true;

        /// <summary>
        /// Loads the XAML-defined layout; the export itself keeps no instance state.
        /// </summary>
        public exportDocuments() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Button handler that runs the full static export; it does not use the sender or the event
        /// data.
        /// </summary>
        private void exportTestDocument(object sender, RoutedEventArgs e) {
            exportWordDocument();
        }

        /// <summary>
        /// Entry point for the report, callable without an instance. The whole body runs through
        /// Dispatcher.Invoke, which blocks the caller until the UI thread has finished. The
        /// document is therefore saved, or the failure dialog shown, before the method returns.
        /// </summary>
        public static void exportWordDocument() {
            Application.Current.Dispatcher.Invoke((Action)(() => {
                // The main window holds the open project; every section writer reads the same
                // current_project and current_scenario, so all sections describe one scenario.
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                // Starts the document from a header file under the application's assets folder;
                // all later content is appended after whatever this helper puts in.
                WordDocument doc = toolboxFunctions.createWordDocument(modules.settings.AppBaseDirectory + @"\assets\icons\headerData.spthd");

                // Program constants supply the version text: the name, then "v", then major and
                // minor joined by a dot, e.g. v1.2 when majorVersion is 1 and minorVersion is 2.
                modules.settings.programConstants constants = modules.settings.currentConstants;

                string thisPluginVerison = @"" + constants.versionName + @" v" + constants.majorVersion + "." + constants.minorVersion;
                // The timestamp is built by hand as year-month-day hour:minute:second, and every
                // part but the year is padded to two digits by D2, so 3 becomes 03. A null colour
                // keeps the style's text colour, and the 12 points after separate the stamp from
                // the details block.
                doc = addWordParagraph(doc, @"This report was exported by " + thisPluginVerison + @" on " + DateTime.Now.Year + "-" + DateTime.Now.Month.ToString("D2") + "-" + DateTime.Now.Day.ToString("D2") + " " + DateTime.Now.Hour.ToString("D2") + ":" + DateTime.Now.Minute.ToString("D2") +  ":" + DateTime.Now.Second.ToString("D2") + ".", textColour: null, paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);
                
                // Details Section
                doc = addWordParagraph(doc, @"Details:", isBold: true, paragraphBefore: 0, fontSize: 11);
                // A tab follows each label so the colons move to the next tab stop; labels of
                // different lengths line up only when they end before the same stop.
                doc = addWordParagraph(doc, @"Project Name" + '\t' + ": " + mainWindow.current_project.project_name, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"Project Path" + '\t' + ": " + mainWindow.current_project.base_path, textColour: null, paragraphBefore: 0, fontSize: 11);
                // The scenario line shows the scenario key followed by the current TxtInOut value
                // in brackets.
                doc = addWordParagraph(doc, @"Active Scenario" + '\t' + ": " + mainWindow.current_project.current_scenario + " (" + mainWindow.current_project.current_txtinout + ")", textColour: null, paragraphBefore: 0, fontSize: 11);

                // Areas and object counts come from one call, so the area lines and the count
                // block below report the same snapshot of the project.
                model_overview_data proj_shadow = toolboxFunctions.getModelCountData(mainWindow.current_project);

                // Areas are printed with default number formatting and a " km2" suffix; 12 points
                // before starts a new block after the details.
                doc = addWordParagraph(doc, @"Total Model Area" + '\t' + ": " + proj_shadow.totalArea + " km2", textColour: null, paragraphBefore: 12, paragraphAfter: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"Land Surface Area" + '\t' + ": " + proj_shadow.landSurfaceArea + " km2", textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"Water Surface Area" + '\t' + ": " + proj_shadow.waterSurfaceArea + " km2", textColour: null, paragraphBefore: 0, fontSize: 11);

                // The heading line for the counts is written before the column section is added,
                // so it stays in the single-column flow above both columns.
                doc = addWordParagraph(doc, @"Objects Count: ", textColour: null, paragraphBefore: 12, fontSize: 11);

                // Column layout is a property of a section, so a new section is needed. With
                // NoBreak it continues on the same page. Since addWordParagraph always writes to
                // the last section, the six count lines below fall into this two-column section.
                IWSection section = doc.AddSection();
                // Define column width and spacing
                section.AddColumn(250f, 10f); // Column 1 with width 250 and 10 points spacing
                section.AddColumn(250f, 10f); // Column 2 with width 250 and 10 points spacing
                section.BreakCode = SectionBreakCode.NoBreak;

                // Each count line starts with a tab for indentation; short labels get two tabs and
                // long ones one, so that the colons meet in one column.
                doc = addWordParagraph(doc, @"" + '\t' + "HRUs" + '\t' + '\t' + ": " + proj_shadow.hruCount, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"" + '\t' + "LSUs" + '\t' + '\t' + ": " + proj_shadow.lsusCount, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"" + '\t' + "Aquifers" + '\t' + ": " + proj_shadow.subbasinsCount, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"" + '\t' + "Pumping Sites" + '\t' + ": " + proj_shadow.pmpCount, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"" + '\t' + "Recall Points" + '\t' + ": " + proj_shadow.recCount, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc = addWordParagraph(doc, @"" + '\t' + "Exco Points" + '\t' + ": " + proj_shadow.excoCount, textColour: null, paragraphBefore: 0, fontSize: 11);
                doc.AddSection().BreakCode = SectionBreakCode.NoBreak; // IMPORTANT : THIS ENDS THE COLUMNS DATA

                // Created time comes from the project, formatted like the export stamp but without
                // seconds. The trailing space keeps it apart from the fragment appended next.
                doc = addWordParagraph(doc, @"The project was created on " + mainWindow.current_project.created.Year + "-" + mainWindow.current_project.created.Month.ToString("D2") + "-" + mainWindow.current_project.created.Day.ToString("D2") + " " + mainWindow.current_project.created.Hour.ToString("D2") + ":" + mainWindow.current_project.created.Minute.ToString("D2") + " ", textColour: null, paragraphBefore: 12, fontSize: 11);
                // With addNewParagraph false the text is appended to the previous paragraph, so
                // both dates read as one sentence and the spacing arguments are ignored.
                doc = addWordParagraph(doc, @"and modified on " + mainWindow.current_project.last_modified.Year + "-" + mainWindow.current_project.last_modified.Month.ToString("D2") + "-" + mainWindow.current_project.last_modified.Day.ToString("D2") + " " + mainWindow.current_project.last_modified.Hour.ToString("D2") + ":" + mainWindow.current_project.last_modified.Minute.ToString("D2") + " ", paragraphBefore: 0, fontSize: 11, addNewParagraph: false);

                // Whenever sensitivity is on, the added parameter table is forced on too. Because
                // addedParameters is static, the forced true stays set for later exports.
                if (parameterSensitivity) {
                    addedParameters = true;
                }

                // SECTIONS
                // append print settings
                if (printSettings) {
                    // Each writer returns the same document it was given and appends to the last
                    // section, so the order of these calls is the order of sections in the report.
                    doc = addPrintSettings(doc);
                }
                // append run settings
                if (runSettings) {
                    // Run settings follow print settings directly; the writer opens its own
                    // Heading 1 paragraph.
                    doc = addRunSettings(doc);
                }
                if (addedParameters) {
                    // The parameter table lists the scenario's parameters in their stored order.
                    doc = addParameterInfo(doc);
                }
                // parameter sensitivity
                if (parameterSensitivity) {
                    // Sensitivity writes text and a ranked table, and when observations were used
                    // it adds dotty plots in a new section. Later content then lands in that
                    // section.
                    doc = addSensitivityInfo(doc);
                }
                // autocal
                doc = addCalibrationInfo(doc, manualCalibration, automaticCalibration);

                // Save the document as docx
                string exportPath = toolboxFunctions.pick_save_path("Word Document|*.docx", "Export to Word Document", "Save", @"SWATPlus Toolbox Report.docx");
                // Any exception from Save is caught and reported in a dialog, for example when the
                // target file is open in another program; in that case nothing is written to disk.
                try {
                    doc.Save(exportPath);
                    // The success dialog appears only after Save has returned without throwing.
                    toolboxFunctions.showInfoDialog("Word file was exported successfully", "File Exported Successfully", "information", "ok");
                }
                catch (Exception) {
                    toolboxFunctions.showInfoDialog("Could not save the report to file" + Environment.NewLine + "Make sure you are not trying to replace" + Environment.NewLine + "a file that is in use.", "Export Failed", "information", "ok");
                }
            }));
        }

        /// <summary>
        /// Writes the Calibration section from the auto_cal_config of the current scenario: the
        /// algorithm, objective function, best value, observations, options and the fitted
        /// parameters. The table layout depends on the two flags. Both true gives six columns with
        /// the auto and manual fit values side by side; one true gives seven columns with min, max
        /// and one fit value. With both false the method writes nothing and returns the document
        /// unchanged.
        /// </summary>
        public static WordDocument addCalibrationInfo(WordDocument wordDoc, bool manualCal, bool autoCal) {
            Application.Current.Dispatcher.Invoke((Action)(() => {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                if (manualCal || autoCal) {
                    // The size and font are passed explicitly here; they equal the defaults that
                    // the other Heading 1 calls rely on.
                    wordDoc = addWordParagraph(wordDoc, "Calibration", "Heading 1", fontSize: 18, fontName: "Aptos Display");
                    // A NaN best objective value is read as no finished automatic run. One notice
                    // is written and the return leaves the lambda, so no table is written even
                    // when only manualCal is set. The method still returns the document.
                    if (Double.IsNaN(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.best_objective_fx_value)) {
                        wordDoc = addWordParagraph(wordDoc, "Automatic Calibration was not completed.", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);
                        return;
                    }

                    // These locals serve both the observation table and the parameter table below,
                    // and are reassigned for each one.
                    int section_count;
                    WSection section;
                    int number_of_columns;
                    IWTable table;
                    IWTextRange textRange;
                    IWParagraph paragraph;

                    // Algorithm names are matched as whole lowercase strings. Each case opens a
                    // new paragraph, then appends the bold algorithm name and the closing word to
                    // it. A name that matches no case writes no algorithm sentence.
                    switch (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.algorithm) {
                        case "calibration by latin-hypercube sampling iterations (calsi)":
                            wordDoc = addWordParagraph(wordDoc, "Automatic Calibration was done using the ", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);
                            wordDoc = addWordParagraph(wordDoc, "'Calibration by Latin-hypercube Sampling Iterations (CALSI)' ", "Normal", isBold: true, paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                            wordDoc = addWordParagraph(wordDoc, "algorithm.", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                            break;
                        case "dynamically dimensioned search (dds)":
                            wordDoc = addWordParagraph(wordDoc, "Automatic Calibration was done using the ", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);
                            wordDoc = addWordParagraph(wordDoc, "'Dynamically Dimensioned Search (DDS)' ", "Normal", isBold: true, paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                            wordDoc = addWordParagraph(wordDoc, "algorithm.", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                            break;
                        case "differential evolution adaptive metropolis (dream)":
                            wordDoc = addWordParagraph(wordDoc, "Automatic Calibration was done using the ", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);
                            wordDoc = addWordParagraph(wordDoc, "'Differential Evolution Adaptive Metropolis (DREAM)' ", "Normal", isBold: true, paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                            wordDoc = addWordParagraph(wordDoc, "algorithm. ", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                            break;
                        default: break;
                    }
                    // This continues the paragraph opened by the algorithm case and names the
                    // objective function in upper case twice. For example, an objective of nse
                    // reads "NSE was used as the objective function achieving best NSE of".
                    wordDoc = addWordParagraph(wordDoc, " " + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.objective_function.ToUpper() + " was used as the objective function achieving best " + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.objective_function.ToUpper() + " of ", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false);
                    // The best value is printed bold with four decimals and closes the sentence,
                    // e.g. 0.712345 becomes 0.7123.
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.best_objective_fx_value.ToString("F4") + ".", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11, addNewParagraph: false, isBold: true);
                    // Multi-site runs list every current observation with its file and weight in a
                    // table; single-site runs name one calibration chart instead.
                    if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.multi_site) {
                        // The table goes into the last section, after all the paragraphs written
                        // so far.
                        section_count = wordDoc.Sections.Count;
                        section = wordDoc.Sections[section_count - 1];

                        // One header row plus one row per observation, e.g. 3 observations give a
                        // table of 4 rows by 3 columns. With no observations only the header row
                        // is made.
                        int total_observations = mainWindow.current_project.current_observations.Count + 1;
                        number_of_columns = 3;

                        table = section.AddTable();
                        // ResetCells sizes the table before any cell is filled; cells are then
                        // addressed as table[row, column], counting from 0.
                        table.ResetCells(total_observations, number_of_columns);

                        // Widths are set cell by cell on every row, the header included: 140, 315
                        // and 50 points.
                        for (int i = 0; i < total_observations; i++) {
                            table[i, 0].Width = 140;
                            table[i, 1].Width = 315;
                            table[i, 2].Width = 50;
                        }

                        // Header cells get zero spacing and bold 11-point text. The first column
                        // keeps the default alignment, while the file column is left aligned and
                        // the weight column right aligned.
                        paragraph = table[0, 0].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        textRange = paragraph.AppendText("Observation");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;

                        paragraph = table[0, 1].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        textRange = paragraph.AppendText("File in Project");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;

                        // The weight header is right aligned, matching the right-aligned numbers
                        // below it.
                        paragraph = table[0, 2].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        textRange = paragraph.AppendText("Weight");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;

                        // Row i shows observation i - 1, because row 0 is the header.
                        for (int i = 1; i < total_observations; i++) {
                            observation this_obs = mainWindow.current_project.current_observations[i - 1];
                            paragraph = table[i, 0].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            // Concatenating with an empty string turns a null chart name into
                            // empty text.
                            paragraph.AppendText("" + this_obs.chart_name);

                            paragraph = table[i, 1].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                            paragraph.AppendText("" + this_obs.file);

                            paragraph = table[i, 2].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                            // The weight uses default number formatting, with no fixed number of
                            // decimals.
                            paragraph.AppendText(@"" + this_obs.weight);
                        }

                        // Left and right borders are cleared on every cell, so only the horizontal
                        // rules between rows remain.
                        foreach (WTableRow row in table.Rows) {
                            foreach (WTableCell cell in row.Cells) {
                                cell.CellFormat.Borders.Left.BorderType = BorderStyle.Cleared;
                                cell.CellFormat.Borders.Right.BorderType = BorderStyle.Cleared;
                            }
                        }
                        // An empty paragraph is written after the table so that the label lines
                        // which follow start below it.
                        wordDoc = addWordParagraph(wordDoc, "", paragraphBefore: 0, fontSize: 11);
                    }
                    else {
                        // Label-and-value pattern used from here on: the label opens a new,
                        // non-bold paragraph with no spacing. The next call appends the value to
                        // it with addNewParagraph false, so the value's spacing arguments have no
                        // effect.
                        wordDoc = addWordParagraph(wordDoc, "Observation" + '\t' + '\t' + ": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                        // The value is appended to the label's paragraph; concatenating with an
                        // empty string turns it into text.
                        wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.calibrationChart + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    }
                    // The process count is written for every algorithm, ahead of the options for
                    // that algorithm.
                    wordDoc = addWordParagraph(wordDoc, "Number of Processes"+'\t'+": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.number_of_processes+"", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    // The options list uses the same lowercase algorithm names as the earlier
                    // switch; a name that matches no case writes no options.
                    switch (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.algorithm) {
                        case "calibration by latin-hypercube sampling iterations (calsi)":
                                    // The options header opens a paragraph with 6 points before.
                                    // Each option below is a tab-indented label paragraph, with
                                    // its value appended to it.
                                    wordDoc = addWordParagraph(wordDoc, "CALSI Options : ", "Normal", null, false, false, 6, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, "\tBatch Size\t\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.calsi_options.batchSize+"", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tIterations\t\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.calsi_options.iterations+"", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tRange Refining Threshold\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.calsi_options.rangeRefineThreshold+"", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tRange Expansion Factor\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    // The expansion factor is printed as stored, followed by a
                                    // percent sign.
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.calsi_options.rangeExpansionFactor + " %", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                            break;
                        case "dynamically dimensioned search (dds)":
                                    // DDS lists the initial batch size, the iterations and the
                                    // initial and final solution probabilities, each appended
                                    // after its label.
                                    wordDoc = addWordParagraph(wordDoc, "DDS Options : ", "Normal", null, false, false, 6, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, "\tInitial Batch Size\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dds_options.initialSearchBatch + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tIterations\t\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dds_options.iterations + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tInitial Solution Probability\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dds_options.initialSolutionProbability + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tFinal Solution Probability\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dds_options.finalSolutionProbability + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    break;
                        case "differential evolution adaptive metropolis (dream)":
                                    // DREAM lists seven options; the labels are padded with tabs
                                    // so that the colons line up at a shared tab stop.
                                    wordDoc = addWordParagraph(wordDoc, "DREAM Options : ", "Normal", null, false, false, 6, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, "\tMaximum Repetitions\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.max_repetitions + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tNumber of Chains\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.nChains + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tConvergence Limit\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.convergence_limit + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tRuns after Convergence\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.runs_after_convergence + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\tnCr\t\t\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.nCr + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\t?\t\t\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.gamma + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                                    wordDoc = addWordParagraph(wordDoc, "\td\t\t\t\t: ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].auto_cal_config.dream_options.delta + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                            break;
                        default: break;
                    }

                    // The introduction to the parameter table opens a new paragraph with 12 points
                    // before.
                    wordDoc = addWordParagraph(wordDoc, "The following parameters were fitted as best for the specified run. If you are not satisfied, try again with a different configuration.", "Normal", null, paragraphBefore: 12, paragraphAfter:0, fontSize: 11);

                    // The parameter table is added to the current last section, after the text
                    // above.
                    section_count = wordDoc.Sections.Count;
                    section = wordDoc.Sections[section_count - 1];

                    // One header row plus one row per current parameter of the scenario, e.g. 5
                    // parameters give 6 rows.
                    int total_parameters = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters.Count + 1;
                    // This point is reached only when at least one flag is true. Both true gives 6
                    // columns: ID, name, group, change type, and the auto and manual fit values.
                    // One true gives 7: ID, name, group, change type, min, max and one fit value.
                    number_of_columns = manualCal && autoCal ? 6 : 7;

                    table = section.AddTable();
                    table.ResetCells(total_parameters, number_of_columns);

                    // Widths are set for the both-flags layout and for the one-flag layout.
                    for (int i = 0; i < total_parameters; i++) {
                        // The six-column widths add up to 513 points (25 + 70 + 50 + 80 + 144 +
                        // 144).
                        if (manualCal && autoCal) {
                            table[i, 0].Width = 25;
                            table[i, 1].Width = 70;
                            table[i, 2].Width = 50;
                            table[i, 3].Width = 80;
                            table[i, 4].Width = 144;
                            table[i, 5].Width = 144;
                        }
                        else if (manualCal || autoCal) {
                            // The seven-column widths add up to 505 points (25 + 70 + 50 + 80 + 55
                            // + 55 + 170), the same widths as in the added parameter table.
                            table[i, 0].Width = 25;
                            table[i, 1].Width = 70;
                            table[i, 2].Width = 50;
                            table[i, 3].Width = 80;
                            table[i, 4].Width = 55;
                            table[i, 5].Width = 55;
                            table[i, 6].Width = 170;
                        }
                    }

                    // The first four headers are shared by both layouts; the ID header keeps the
                    // default alignment, and the others are right aligned.
                    paragraph = table[0, 0].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    textRange = paragraph.AppendText("ID");
                    textRange.CharacterFormat.FontSize = 11;
                    textRange.CharacterFormat.Bold = true;

                    paragraph = table[0, 1].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    textRange = paragraph.AppendText("Name");
                    textRange.CharacterFormat.FontSize = 11;
                    textRange.CharacterFormat.Bold = true;

                    paragraph = table[0, 2].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    textRange = paragraph.AppendText("Group");
                    textRange.CharacterFormat.FontSize = 11;
                    textRange.CharacterFormat.Bold = true;

                    paragraph = table[0, 3].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    textRange = paragraph.AppendText("Change Type");
                    textRange.CharacterFormat.FontSize = 11;
                    textRange.CharacterFormat.Bold = true;

                    // The extra headers use the same flag test as the widths, so the header
                    // columns match the body columns.
                    if (manualCal && autoCal) {
                        paragraph = table[0, 4].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        textRange = paragraph.AppendText("Fit Value Auto");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;

                        paragraph = table[0, 5].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        textRange = paragraph.AppendText("Fit Value Manual");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;
                    }
                    else if (manualCal || autoCal) {
                        paragraph = table[0, 4].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        textRange = paragraph.AppendText("Set Min");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;

                        paragraph = table[0, 5].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        textRange = paragraph.AppendText("Set Max");
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;

                        paragraph = table[0, 6].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        // In the single-flag layout the last header says Manual when manualCal is
                        // set and Auto otherwise, matching the value chosen in the body.
                        textRange = paragraph.AppendText("Fit Value " + (manualCal == true ? "Manual" : "Auto"));
                        textRange.CharacterFormat.FontSize = 11;
                        textRange.CharacterFormat.Bold = true;
                    }

                    // Copies the parameters in ascending id order, with a NaN id mapped to
                    // Double.MinValue so that it sorts first. For example, ids 3, NaN and 1 are
                    // listed as NaN, 1, 3. The scenario's own list keeps its order.
                    ObservableCollection<parameter> sortedPars = new ObservableCollection<parameter>(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters.OrderBy(p => (Double.IsNaN(p.id) ? Double.MinValue : p.id)));
                    for (int i = 1; i < total_parameters; i++) {
                        // Body row i takes the (i - 1)th sorted parameter, because row 0 is the
                        // header.
                        parameter par_obj = sortedPars[i - 1];

                        paragraph = table[i, 0].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        // The ID uses default number formatting, so a whole-number double prints
                        // without decimals, e.g. 4.
                        paragraph.AppendText("" + par_obj.id);

                        paragraph = table[i, 1].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        paragraph.AppendText("" + par_obj.name);

                        paragraph = table[i, 2].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        paragraph.AppendText("" + par_obj.object_type);

                        paragraph = table[i, 3].AddParagraph();
                        paragraph.ParagraphFormat.BeforeSpacing = 0;
                        paragraph.ParagraphFormat.AfterSpacing = 0;
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        paragraph.AppendText("" + par_obj.change_type);

                        // Body cells use the same flag test as the headers.
                        if (manualCal && autoCal) {
                            paragraph = table[i, 4].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                            // Under both flags, "Fit Value Auto" shows best_cal_parameter and "Fit
                            // Value Manual" shows par_obj.value, each with four decimals.
                            paragraph.AppendText("" + par_obj.best_cal_parameter.ToString("F4"));

                            paragraph = table[i, 5].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                            paragraph.AppendText("" + par_obj.value.ToString("F4"));
                        }
                        else if (manualCal || autoCal) {
                            paragraph = table[i, 4].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                            // Min and max use default formatting, while the fit values use F4.
                            paragraph.AppendText("" + par_obj.minimum);

                            paragraph = table[i, 5].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                            paragraph.AppendText("" + par_obj.maximum);

                            paragraph = table[i, 6].AddParagraph();
                            paragraph.ParagraphFormat.BeforeSpacing = 0;
                            paragraph.ParagraphFormat.AfterSpacing = 0;
                            paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                            // In the single-flag layout the fit value is the parameter's value
                            // when manualCal is set and best_cal_parameter otherwise, both with
                            // four decimals.
                            paragraph.AppendText("" + (manualCal == true ? par_obj.value.ToString("F4") : par_obj.best_cal_parameter.ToString("F4")));
                        }
                    }

                    // Borders are cleared after the cells are filled, so every cell of the
                    // finished table is covered.
                    foreach (WTableRow row in table.Rows) {
                        foreach (WTableCell cell in row.Cells) {
                            cell.CellFormat.Borders.Left.BorderType = BorderStyle.Cleared;
                            cell.CellFormat.Borders.Right.BorderType = BorderStyle.Cleared;
                        }
                    }

                }
            }));
            return wordDoc;
        }

        /// <summary>
        /// Writes the sensitivity section: a sentence on the method, samples and processes, then
        /// the settings as label-and-value lines, then a table of parameters ranked by sensitivity.
        /// When observations were used and merged performance reports exist, it also adds one
        /// scatter chart per parameter, plotting the objective value against the parameter value.
        /// </summary>
        public static WordDocument addSensitivityInfo(WordDocument wordDoc) {
            Application.Current.Dispatcher.Invoke((Action)(() => {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                // The singular is used only for exactly one process, e.g. "1 Process" but "4
                // Processes".
                string processes = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.number_of_processes == 1 ? "Process" : "Processes";
                // The heading uses the defaults: 18-point Aptos Display with 12 points before.
                wordDoc = addWordParagraph(wordDoc, "Parameter Sensitivity Analysis", "Heading 1");
                wordDoc = addWordParagraph(wordDoc, "Sensitivity analysis was run using the ", "Normal", paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);
                // The method name is appended in bold to the opening sentence. The fragments that
                // follow continue the same paragraph, so their spacing arguments have no effect.
                wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.sensitivity_method + "", "Normal", isBold:true, paragraphBefore: 12, fontSize: 11, addNewParagraph: false);
                wordDoc = addWordParagraph(wordDoc, " method with " + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.number_of_samples + " Samples. This was done on a Windows machine using ", "Normal", paragraphBefore: 12, fontSize: 11, addNewParagraph: false);
                wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.number_of_processes + " ", "Normal", isBold: true, paragraphBefore: 12, fontSize: 11, addNewParagraph: false);
                wordDoc = addWordParagraph(wordDoc, processes + "", "Normal", paragraphBefore: 12, fontSize: 11, addNewParagraph: false);
                wordDoc = addWordParagraph(wordDoc, ".", "Normal", paragraphBefore: 12, fontSize: 11, addNewParagraph: false);
                // With observations, the variable is the selected observation chart and its file
                // is looked up. Without them, the variable, level, object number and timestep are
                // listed instead.
                if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.use_observations == true) {
                    // These label paragraphs use 12 points before, which sets the settings block
                    // apart from the opening sentence.
                    wordDoc = addWordParagraph(wordDoc, "Sensitivity Variable"+'\t'+": ", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.observation_selection + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    wordDoc = addWordParagraph(wordDoc, "Using Observations"+'\t'+": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, "Yes", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    string obs_file = "";
                    // Scans every observation: if several share the chart name, the file of the
                    // last match is kept. If none match, the file stays empty and prints as ''.
                    foreach (observation observationUnit in mainWindow.current_project.current_observations) {
                        if (observationUnit.chart_name == mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.observation_selection) {
                            obs_file = observationUnit.file;
                        }
                    }
                    wordDoc = addWordParagraph(wordDoc, "Observations File" + '\t' + ": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                    // The file name is wrapped in single quotes.
                    wordDoc = addWordParagraph(wordDoc, @"'" + obs_file + @"'", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                }
                else {
                    wordDoc = addWordParagraph(wordDoc, "Sensitivity Variable" + '\t' + ": ", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.sensitivity_variable + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    wordDoc = addWordParagraph(wordDoc, "Sensitivity Level" + '\t' + '\t' + ": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.sensitivity_level + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    wordDoc = addWordParagraph(wordDoc, "Sensitivity Object" + '\t' + ": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.object_number + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    wordDoc = addWordParagraph(wordDoc, "Sensitivity Timestep" + '\t' + ": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.sensitivity_timestep + "", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                    // "Using Observations" opens with 12 points before, which sets it apart from
                    // the four lines above it.
                    wordDoc = addWordParagraph(wordDoc, "Using Observations"+'\t'+": ", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", true);
                    wordDoc = addWordParagraph(wordDoc, "No", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);
                }
                // The best objective line is written in both branches, and its label names the
                // objective in upper case, e.g. KGE.
                wordDoc = addWordParagraph(wordDoc, "Best Obj. Fun (" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.objective_function.ToUpper() + ")" + '\t' + ": ", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", true);
                // The best value is printed with default formatting, unlike the fixed decimals
                // used in the table.
                wordDoc = addWordParagraph(wordDoc, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.best_objfx + " ", "Normal", null, false, false, 12, 0, "Left", 11, "Aptos Display", false);

                int section_count = wordDoc.Sections.Count;
                WSection section = wordDoc.Sections[section_count - 1];
                // One header row plus one row per current parameter, in 6 columns whose widths
                // total 505 points.
                int total_parameters = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters.Count + 1;
                int number_of_columns = 6;

                // The ranked table is added to the last section, after the settings lines.
                IWTable table = section.AddTable();
                table.ResetCells(total_parameters, number_of_columns);

                for (int i = 0; i < total_parameters; i++) {
                    table[i, 0].Width = 80;
                    table[i, 1].Width = 80;
                    table[i, 2].Width = 80;
                    table[i, 3].Width = 160;
                    table[i, 4].Width = 80;
                    table[i, 5].Width = 25;
                }

                IWTextRange textRange;
                IWParagraph paragraph;

                // Headers in order: ranking, sensitivity, name, best value, change type and ID.
                // All but the first are right aligned.
                paragraph = table[0, 0].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                textRange = paragraph.AppendText("Ranking");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Sensitivity");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 2].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Name");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 3].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Best Sensitivity Value");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 4].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Change Type");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 5].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("ID");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;


                // load parameter sensitivity results in a sorted manner
                ObservableCollection<parameter> sortedPars = new ObservableCollection<parameter>(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters.OrderByDescending(p => (Double.IsNaN(p.sensitivity) ? Double.MinValue : p.sensitivity)));
                // Parameters are taken in descending order of sensitivity, with NaN mapped to
                // Double.MinValue so that it ranks last. For example, 0.8, NaN and 0.3 give ranks
                // 1 to 3 as 0.8, 0.3, NaN. Because the rank is the row index, equal sensitivities
                // still get different consecutive ranks.
                for (int i = 1; i < total_parameters; i++) {
                    parameter par_obj = sortedPars[i - 1];

                    paragraph = table[i, 0].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    // The rank is the row index, starting at 1 for the most sensitive parameter.
                    paragraph.AppendText("" + i);

                    paragraph = table[i, 1].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    // Sensitivity is shown with five decimals, e.g. 0.123456 prints as 0.12346.
                    paragraph.AppendText("" + par_obj.sensitivity.ToString("F5"));

                    paragraph = table[i, 2].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.name);

                    paragraph = table[i, 3].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    // The best sensitivity value is shown with four decimals.
                    paragraph.AppendText("" + par_obj.best_sens_parameter.ToString("F4"));

                    paragraph = table[i, 4].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.change_type);

                    paragraph = table[i, 5].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    // The ID sits in the last column, with default number formatting.
                    paragraph.AppendText("" + par_obj.id);
                }

                // Same border clearing as in the other tables, leaving only the horizontal rules.
                foreach (WTableRow row in table.Rows) {
                    foreach (WTableCell cell in row.Cells) {
                        cell.CellFormat.Borders.Left.BorderType = BorderStyle.Cleared;
                        cell.CellFormat.Borders.Right.BorderType = BorderStyle.Cleared;
                    }
                }

                // now create charts showing score vs each parameter that matched
                ObservableCollection<Dictionary<string, performanceMetrics>> mergedPar = mainWindow.uiSensitivityAnalysis.MergePerformanceReports(mainWindow.current_project.base_path + "\\" + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].scenario_txtinout, mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.sensitivitySuccessProcesses);
                // Charts are made only when at least one merged entry exists and observations were
                // used; otherwise the section ends with the table.
                if (mergedPar.Count > 0 && mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.use_observations) {
                    // The caption line is bold, with 12 points before and after.
                    wordDoc = addWordParagraph(wordDoc, "Dotty plots for parameters after sensitivity analysis.", "Normal", null, false, false, 12, 12, "Left", 11, "Aptos Display", true);

                    // Series are keyed by name-id-change_type; each key collects one point from
                    // every merged entry that lists that parameter.
                    Dictionary<string, ObservableCollection<xyPoint>> plotData = new Dictionary<string, ObservableCollection<xyPoint>>();
                    // add to a new section
                    IWSection section2 = wordDoc.AddSection();
                    // NoBreak keeps the charts in the same page flow. All charts go inline into
                    // paragraph2, so this section holds a single paragraph.
                    section2.BreakCode = SectionBreakCode.NoBreak;
                    IWParagraph paragraph2 = section2.AddParagraph();
                    paragraph2.ParagraphFormat.LineSpacing = 24;

                    // The objective key is taken once, from the first key of the first dictionary,
                    // and reused for every entry. Every dictionary must therefore hold that key,
                    // or the indexer throws KeyNotFoundException.
                    string objfx_key_str = "";
                    // Each xyPoint here stores a range, with x as the minimum and y as the
                    // maximum. The x ranges are kept per parameter key, while a single "objfx"
                    // entry holds the y range shared by all charts.
                    Dictionary<string, xyPoint> xaxisRanges = new Dictionary<string, xyPoint>();
                    Dictionary<string, xyPoint> yaxisRanges = new Dictionary<string, xyPoint>();
                    // Each merged entry adds one point to every parameter listed in its parInfo
                    // under the chosen key.
                    foreach (Dictionary<string, performanceMetrics> perdic in mergedPar) {
                        if (string.IsNullOrEmpty(objfx_key_str)) {
                            foreach (string key in perdic.Keys) {
                                objfx_key_str = key;
                                break;
                            }
                        }
                        foreach (parameterShadow par in perdic[objfx_key_str].parInfo) {
                            // The chart loop later splits this key on '-' and reads parts 0, 1 and
                            // 2 as name, id and change type. That works when none of the three
                            // parts contains '-'.
                            if (!plotData.ContainsKey(par.name + "-" + par.id + "-" + par.change_type)) {
                                plotData[par.name + "-" + par.id + "-" + par.change_type] = new ObservableCollection<xyPoint>();
                            }
                            if (!xaxisRanges.ContainsKey(par.name + "-" + par.id + "-" + par.change_type)) {
                                xaxisRanges[par.name + "-" + par.id + "-" + par.change_type] = new xyPoint();
                            }
                            if (!yaxisRanges.ContainsKey("objfx")) {
                                yaxisRanges["objfx"] = new xyPoint();
                            }
                            // An objective name outside the five cases leaves objfx as NaN, so the
                            // point is stored with a NaN y.
                            double objfx = Double.NaN;
                            switch (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.objective_function) {
                                case ("nse"):
                                    objfx = perdic[objfx_key_str].nse;
                                    break;
                                case ("kge"):
                                    objfx = perdic[objfx_key_str].kge;
                                    break;
                                case ("pbias"):
                                    objfx = perdic[objfx_key_str].pbias;
                                    break;
                                case ("mse"):
                                    objfx = perdic[objfx_key_str].mse;
                                    break;
                                case ("rmse"):
                                    objfx = perdic[objfx_key_str].rmse;
                                    break;
                            }
                            // Each point pairs the parameter value used in that run with the run's
                            // objective value.
                            plotData[par.name + "-" + par.id + "-" + par.change_type].Add(new xyPoint() { x = par.value, y = objfx });
                            // check for xaxis range
                            if (Double.IsNaN(xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].x)) {
                                xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].x = par.value;
                                xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].y = par.value;
                            }
                            // The shared y range is seeded the same way. If the first objfx is
                            // itself NaN, the range stays NaN and is seeded again by the next
                            // value.
                            if (Double.IsNaN(yaxisRanges["objfx"].x)) {
                                yaxisRanges["objfx"].x = objfx;
                                yaxisRanges["objfx"].y = objfx;
                            }
                            // Widens the range. Comparisons with NaN are false, so a NaN value
                            // never moves it. For example, values 0.5, 0.2 and 0.9 leave x at 0.2
                            // and y at 0.9.
                            if (par.value < xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].x) {
                                xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].x = par.value;
                            }
                            if (par.value > xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].y) {
                                xaxisRanges[par.name + "-" + par.id + "-" + par.change_type].y = par.value;
                            }

                            // Objective values are widened the same way across all parameters, so
                            // every chart shares one y scale.
                            if (objfx < yaxisRanges["objfx"].x) {
                                yaxisRanges["objfx"].x = objfx;
                            }
                            if (objfx > yaxisRanges["objfx"].y) {
                                yaxisRanges["objfx"].y = objfx;
                            }
                        }
                    }

                    (yaxisRanges["objfx"].x, yaxisRanges["objfx"].y) = toolboxFunctions.roundRange(yaxisRanges["objfx"].x, yaxisRanges["objfx"].y);
                    // With the shared y range already passed through roundRange, each parameter's
                    // x range now gets the same treatment, and its min and max are replaced by the
                    // pair that roundRange returns.
                    foreach (string key in plotData.Keys) {
                        (xaxisRanges[key].x, xaxisRanges[key].y) = toolboxFunctions.roundRange(xaxisRanges[key].x, xaxisRanges[key].y);
                    }

                    // The counter starts at 1 and drives the layout: after every third chart a
                    // line break is appended, otherwise six spaces. Charts 1 and 2 are followed by
                    // spaces and chart 3 by a new line, so the charts sit three to a row.
                    int chart_count = 1;
                    foreach (string par_key in plotData.Keys) {
                        // Parts 0, 1 and 2 are the name, id and change type, as they were joined
                        // when the key was built.
                        string[] splitstr = par_key.Split('-');
                        // create charts
                        WChart chart = paragraph2.AppendChart(155, 155);  // Add a scatter chart to the new section
                        // Each 155 by 155 chart is appended inline to paragraph2 as a scatter
                        // chart with markers, titled with the parameter name and ID.
                        chart.ChartType = OfficeChartType.Scatter_Markers;
                        chart.ChartTitle = splitstr[0] + " (ID = " + splitstr[1] + ")";
                        chart.ChartTitleArea.FontName = "Aptos"; // Change title font
                        chart.ChartTitleArea.Size = 11; // Set title font size
                        chart.ChartTitleArea.Bold = false; // Title is not bold

                        // Set chart data
                        chart.ChartData.SetValue(1, 1, "");
                        // The loop writes point i into row i + 1, with x in column 1 and y in
                        // column 2, so the first point overwrites the blank cells written to row
                        // 1.
                        chart.ChartData.SetValue(1, 2, "");
                        for (int i = 0; i < plotData[par_key].Count; i++) {
                            chart.ChartData.SetValue(i + 1, 1, plotData[par_key][i].x);
                            chart.ChartData.SetValue(i + 1, 2, plotData[par_key][i].y);
                        }

                        // One series per chart, named like the title.
                        IOfficeChartSerie series = chart.Series.Add(splitstr[0] + " (ID = " + splitstr[1] + ")");
                        // The x values are taken from column 1 as category labels and the y values
                        // from column 2, both over rows 1 to Count + 1.
                        series.CategoryLabels = chart.ChartData[1, 1, plotData[par_key].Count + 1, 1]; // Set X-axis data
                        series.Values = chart.ChartData[1, 2, plotData[par_key].Count + 1, 2];

                        chart.HasLegend = false;

                        // Set X-axis (Category Axis) properties
                        chart.PrimaryCategoryAxis.Title = splitstr[0] + " (" + splitstr[2] + ")"; // X-axis label

                        // Set Y-axis (Value Axis) properties
                        chart.PrimaryValueAxis.Title = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].sensivity_settings.objective_function.ToUpper(); // Y-axis label
                        // Grid lines are off and both axis titles are not bold. The x-axis title
                        // gives the name and change type, and the y-axis title gives the objective
                        // in upper case.
                        chart.PrimaryValueAxis.HasMajorGridLines = false;
                        chart.PrimaryValueAxis.HasMinorGridLines = false;
                        chart.PrimaryCategoryAxis.TitleArea.Bold = false;
                        chart.PrimaryValueAxis.TitleArea.Bold = false;

                        // Set axis ranges
                        ((IOfficeChartValueAxis)chart.PrimaryCategoryAxis).MinimumValue = xaxisRanges[splitstr[0] + "-" + splitstr[1] + "-" + splitstr[2]].x;
                        ((IOfficeChartValueAxis)chart.PrimaryCategoryAxis).MaximumValue = xaxisRanges[splitstr[0] + "-" + splitstr[1] + "-" + splitstr[2]].y;
                        // The category axis is cast to a value axis so that its min and max can be
                        // set from the rounded x range of this key, which is rebuilt from the
                        // split parts. The y limits come from the shared range, so all charts use
                        // the same scale.
                        chart.PrimaryValueAxis.MinimumValue = yaxisRanges["objfx"].x;
                        chart.PrimaryValueAxis.MaximumValue = yaxisRanges["objfx"].y;
                        // Change marker style
                        foreach (IOfficeChartSerie ser in chart.Series) {
                            // Every series in the chart gets circle markers.
                            ser.SerieFormat.MarkerStyle = OfficeChartMarkerType.Circle; // Change marker type
                        }

                        // Append a break after every 3 charts
                        if (chart_count % 3 == 0) {
                            // Environment.NewLine, appended as text inside paragraph2, moves the
                            // next chart onto a new line.
                            paragraph2.AppendText(Environment.NewLine);
                        }
                        else {
                            paragraph2.AppendText("      ");
                        }

                        chart_count++;
                    }
                }
            }));
            return wordDoc;
        }

        /// <summary>
        /// Writes the Added Parameters section: a heading, one sentence, and a seven-column table
        /// of the scenario's current parameters in stored order. The columns are ID, name, group,
        /// change type, min, max and attached objects.
        /// </summary>
        public static WordDocument addParameterInfo(WordDocument wordDoc) {
            Application.Current.Dispatcher.Invoke((Action)(() => {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                wordDoc = addWordParagraph(wordDoc, "Added Parameters", "Heading 1", fontSize: 18, fontName: "Aptos Display");
                // The introductory sentence opens with no space before and 12 points after.
                wordDoc = addWordParagraph(wordDoc, "The following parameters are added within the project.", "Normal", null, paragraphBefore: 0, paragraphAfter: 12, fontSize: 11);

                int section_count = wordDoc.Sections.Count;
                WSection section = wordDoc.Sections[section_count - 1];

                // One header row plus one row per parameter; with no parameters only the header
                // row is written.
                int total_parameters = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters.Count + 1;
                int number_of_columns = 7;

                IWTable table = section.AddTable();
                table.ResetCells(total_parameters, number_of_columns);

                // Same column widths as the single-flag calibration table, 505 points in all.
                for (int i = 0; i < total_parameters; i++) {
                    table[i, 0].Width = 25;
                    table[i, 1].Width = 70;
                    table[i, 2].Width = 50;
                    table[i, 3].Width = 80;
                    table[i, 4].Width = 55;
                    table[i, 5].Width = 55;
                    table[i, 6].Width = 170;
                }

                IWTextRange textRange;
                IWParagraph paragraph;

                // The ID header and ID cells are left aligned; every other column is right
                // aligned.
                paragraph = table[0, 0].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                textRange = paragraph.AppendText("ID");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Name");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 2].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Group");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 3].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Change Type");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 4].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Set Min");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 5].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Set Max");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 6].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                textRange = paragraph.AppendText("Attached Objects");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                for (int i = 1; i < total_parameters; i++) {
                    // Unlike the calibration and sensitivity tables, the rows here follow the
                    // scenario's list order without sorting.
                    parameter par_obj = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].current_parameters[i - 1];

                    paragraph = table[i, 0].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                    paragraph.AppendText("" + par_obj.id);

                    paragraph = table[i, 1].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment =Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.name);

                    paragraph = table[i, 2].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.object_type);

                    paragraph = table[i, 3].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.change_type);

                    paragraph = table[i, 4].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.minimum);

                    paragraph = table[i, 5].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText("" + par_obj.maximum);

                    // Text for the attached objects: an empty list prints "All". Otherwise the
                    // entries are joined with ", ", a range written as from-to and a single object
                    // as its number. For example, a range from 1 to 5 followed by object 9 gives
                    // "1-5, 9".
                    string attHRU = "";
                    if(par_obj.attached_objects.Count == 0) {
                        attHRU = "All";
                    }
                    else {
                        // The first entry is written without a separator; the loop from index 1
                        // puts ", " before each of the rest.
                        if (par_obj.attached_objects[0].is_range) {
                            attHRU += (par_obj.attached_objects[0].from + "-" + par_obj.attached_objects[0].to);
                        }
                        else {
                            attHRU += (par_obj.attached_objects[0].number + "");
                        }
                        for (int j = 1; j < par_obj.attached_objects.Count; j++) {
                            if (par_obj.attached_objects[j].is_range) {
                                attHRU += (", " + par_obj.attached_objects[j].from + "-" + par_obj.attached_objects[j].to);
                            }
                            else {
                                attHRU += (", " + par_obj.attached_objects[j].number + "");
                            }
                        }
                    }

                    paragraph = table[i, 6].AddParagraph();
                    paragraph.ParagraphFormat.BeforeSpacing = 0;
                    paragraph.ParagraphFormat.AfterSpacing = 0;
                    paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                    paragraph.AppendText(attHRU + "");
                }

                // Borders are cleared after every row has been filled.
                foreach (WTableRow row in table.Rows) {
                    foreach (WTableCell cell in row.Cells) {
                        cell.CellFormat.Borders.Left.BorderType = BorderStyle.Cleared;
                        cell.CellFormat.Borders.Right.BorderType = BorderStyle.Cleared;
                    }
                }
            }));
            return wordDoc;
        }

        /// <summary>
        /// Writes the Print Settings section as a fixed table of 7 rows by 2 columns: a header row,
        /// then one row per component. Each value cell lists the enabled output timesteps as
        /// returned by getPrinted.
        /// </summary>
        public static WordDocument addPrintSettings(WordDocument wordDoc) {
            Application.Current.Dispatcher.Invoke((Action)(() => {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                wordDoc = addWordParagraph(wordDoc, "Print Settings", "Heading 1");
                wordDoc = addWordParagraph(wordDoc, "The following print objects are activated in the project.", "Normal", paragraphBefore: 0, paragraphAfter:12, fontSize: 11);

                int section_count = wordDoc.Sections.Count;
                WSection section = wordDoc.Sections[section_count - 1];
                IWTable table = section.AddTable();
                // The seven rows are the header, Channels, Reservoirs, Aquifers, Nutrients, Water
                // Balance and Plants.
                table.ResetCells(7, 2);

                // Widths are set row by row: 150 points for the component name and 350 for the
                // printed objects.
                table[0, 0].Width = 150;
                table[1, 0].Width = 150;
                table[2, 0].Width = 150;
                table[3, 0].Width = 150;
                table[4, 0].Width = 150;
                table[5, 0].Width = 150;
                table[6, 0].Width = 150;

                table[0, 1].Width = 350;
                table[1, 1].Width = 350;
                table[2, 1].Width = 350;
                table[3, 1].Width = 350;
                table[4, 1].Width = 350;
                table[5, 1].Width = 350;
                table[6, 1].Width = 350;

                // Here the borders are cleared before the cells are filled; the filling that
                // follows only adds paragraphs to the cells.
                foreach (WTableRow row in table.Rows) {
                    foreach (WTableCell cell in row.Cells) {
                        cell.CellFormat.Borders.Left.BorderType = BorderStyle.Cleared;
                        cell.CellFormat.Borders.Right.BorderType = BorderStyle.Cleared;
                    }
                }

                IWTextRange textRange;
                IWParagraph paragraph;

                paragraph = table[0, 0].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                textRange = paragraph.AppendText("Component");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                paragraph = table[0, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                textRange = paragraph.AppendText("Printed Objects");
                textRange.CharacterFormat.FontSize = 11;
                textRange.CharacterFormat.Bold = true;

                // Rows 1 to 3 hold components with a single level; both of their cells get zero
                // spacing.
                paragraph = table[1, 0].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText("Channels");
                // getPrinted turns the channel's timestep flags into a phrase such as "Daily and
                // Monthly", or "None".
                string printedValue = getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.channel);
                paragraph = table[1, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText(printedValue);

                paragraph = table[2, 0].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText("Reservoirs");
                printedValue = getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.reservoir);
                paragraph = table[2, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText(printedValue);

                paragraph = table[3, 0].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText("Aquifers");
                printedValue = getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.aquifer);
                paragraph = table[3, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText(printedValue);

                // Nutrients, water balance and plants each have three levels, joined into one cell
                // with Environment.NewLine between the HRU, LSU and basin lines. The name cell in
                // these rows keeps the default paragraph spacing, because its spacing is not set
                // to zero.
                paragraph = table[4, 0].AddParagraph();
                paragraph.AppendText("Nutrients");
                printedValue = "HRU Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.nut_hru);
                printedValue += Environment.NewLine + "LSU Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.nut_lsu);
                printedValue += Environment.NewLine + "Basin Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.nut_basin);
                paragraph = table[4, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText(printedValue);

                paragraph = table[5, 0].AddParagraph();
                paragraph.AppendText("Water Balance");
                printedValue = "HRU Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.wb_hru);
                printedValue += Environment.NewLine + "LSU Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.wb_lsu);
                printedValue += Environment.NewLine + "Basin Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.wb_basin);
                paragraph = table[5, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText(printedValue);

                paragraph = table[6, 0].AddParagraph();
                paragraph.AppendText("Plants");
                printedValue = "HRU Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.plt_hru);
                printedValue += Environment.NewLine + "LSU Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.plt_lsu);
                printedValue += Environment.NewLine + "Basin Level" + '\t' + ": ";
                printedValue += getPrinted(mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].print_settings.plt_basin);
                paragraph = table[6, 1].AddParagraph();
                paragraph.ParagraphFormat.BeforeSpacing = 0;
                paragraph.ParagraphFormat.AfterSpacing = 0;
                paragraph.AppendText(printedValue);
            }));
            return wordDoc;
        }

        /// <summary>
        /// Writes the Run Settings section as label lines drawn from the scenario's run options,
        /// the project's executable version and the weather method.
        /// </summary>
        public static WordDocument addRunSettings(WordDocument wordDoc) {
            Application.Current.Dispatcher.Invoke((Action)(() => {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                wordDoc = addWordParagraph(wordDoc, "Run Settings", "Heading 1");
                // Start and end dates come from the scenario's run options; only their year, month
                // and day are printed.
                DateTime start_date = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].run_options.run_date_start;
                DateTime end_date = mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].run_options.run_date_end;
                // print_csv equal to true maps to "Yes", and any other value to "No".
                string print_csv = "No";
                if (mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].run_options.print_csv == true) {
                    print_csv = "Yes";
                }
                // The simulation period line is built from fragments. The label opens a paragraph,
                // then each date's year is appended in bold and its "-MM-DD" in grey #bfbfbf, with
                // " to " between the two dates.
                wordDoc = addWordParagraph(wordDoc, "Simulation Period" + '\t' + ": ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                wordDoc = addWordParagraph(wordDoc, start_date.Year + "", "Normal", null, true, false, 0, 0, "Left", 11, "Aptos Display", false);
                wordDoc = addWordParagraph(wordDoc, "-" + start_date.Month.ToString("D2") + "-" + start_date.Day.ToString("D2"), "Normal", "#bfbfbf", false, false, 0, 0, "Left", 11, "Aptos Display", false);
                wordDoc = addWordParagraph(wordDoc, " to ", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", false);
                wordDoc = addWordParagraph(wordDoc, end_date.Year + "", "Normal", null, true, false, 0, 0, "Left", 11, "Aptos Display", false);
                wordDoc = addWordParagraph(wordDoc, "-" + end_date.Month.ToString("D2") + "-" + end_date.Day.ToString("D2"), "Normal", "#bfbfbf", false, false, 0, 0, "Left", 11, "Aptos Display", false);
                // Each remaining setting opens its own paragraph, with label and value in one
                // string; the warm-up value is followed by " Years".
                wordDoc = addWordParagraph(wordDoc, "Warm-up Period" +'\t'+": "+mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].run_options.run_warmup+" Years", "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                wordDoc = addWordParagraph(wordDoc, "Printing CSV" + '\t' + '\t'+": "+print_csv, "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                wordDoc = addWordParagraph(wordDoc, "PET Method" + '\t' + '\t' + ": " + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].run_options.pet_method, "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                wordDoc = addWordParagraph(wordDoc, "Routing Method" + '\t' + '\t' + ": " + mainWindow.current_project.scenario[mainWindow.current_project.current_scenario].run_options.routing_method, "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                wordDoc = addWordParagraph(wordDoc, "SWAT+ Version" + '\t' + '\t' + ": " + mainWindow.current_project.exe_version, "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
                // The weather method is worked out from the whole project by a helper, not read
                // from the run options.
                wordDoc = addWordParagraph(wordDoc, "Weather Method" + '\t' + ": " + toolboxFunctions.getWeatherMethod(mainWindow.current_project), "Normal", null, false, false, 0, 0, "Left", 11, "Aptos Display", true);
            }));
            return wordDoc;
        }

        /// <summary>
        /// Appends text to the last section of wordDoc and returns the same document. With
        /// addNewParagraph true it adds a paragraph and applies the style, the before and after
        /// spacing and the alignment. With false it reuses the last paragraph of that section and
        /// ignores those arguments. The font size, font name, bold, italic and optional colour
        /// apply only to the new text run; the default size is 18, so callers writing body text
        /// pass 11.
        /// </summary>
        public static WordDocument addWordParagraph(WordDocument wordDoc, string textString, string applyStyle = "Normal", string textColour = null, bool isBold = false, bool isItalics = false , int paragraphBefore = 12, int paragraphAfter = 0, string alignment = "Left", float fontSize = 18, string fontName = "Aptos Display", bool addNewParagraph = true) {
            int section_count = wordDoc.Sections.Count;
            // The target is always the last section, so any caller that adds a section changes
            // where all later text goes.
            WSection section = wordDoc.Sections[section_count - 1];


            IWParagraph paragraph;
            if (addNewParagraph) {
                paragraph = section.AddParagraph();
                paragraph.ApplyStyle(applyStyle);
                paragraph.ParagraphFormat.BeforeSpacing = paragraphBefore;
                paragraph.ParagraphFormat.AfterSpacing = paragraphAfter;

                // Only Center, Left, Right and Justify are recognised, and the match is case
                // sensitive; any other string leaves the style's alignment in place.
                switch (alignment) {
                    case "Center":
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Center;
                        break;
                    case "Left":
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Left;
                        break;
                    case "Right":
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Right;
                        break;
                    case "Justify":
                        paragraph.ParagraphFormat.HorizontalAlignment = Syncfusion.DocIO.DLS.HorizontalAlignment.Justify;
                        break;
                    default:
                        break;
                }
            }
            else {
                // Appending needs the last section to hold at least one paragraph; with none, num
                // - 1 is -1 and the index lookup fails.
                int num = section.Paragraphs.Count;
                paragraph = section.Paragraphs[num - 1];
            }
            // Create a TextRange for the paragraph and apply the character formatting
            WTextRange textRange = paragraph.AppendText(textString) as WTextRange;
            // Formatting is set on the returned text range, so only the appended text changes, not
            // earlier runs in a reused paragraph.
            textRange.CharacterFormat.FontSize = fontSize;
            textRange.CharacterFormat.FontName = fontName;
            // Null keeps the style's colour; a non-null value is parsed as an HTML colour string
            // such as "#bfbfbf".
            if(textColour != null) {
                textRange.CharacterFormat.TextColor = ColorTranslator.FromHtml(textColour);
            }
            // Bold and italic are set on every run, so with the default false a run is not bold
            // even inside a style that is.
            textRange.CharacterFormat.Bold = isBold;
            textRange.CharacterFormat.Italic = isItalics;
            return wordDoc;
        }

        /// <summary>
        /// Builds a readable list of the enabled timesteps in a fixed order: sub daily, daily,
        /// monthly, yearly, annual average. None enabled gives "None" and one gives its name. Two
        /// are joined with " and ", and three or more use commas with " and " before the last. For
        /// example, daily, monthly and yearly give "Daily, Monthly and Yearly".
        /// </summary>
        public static string getPrinted(print_timesteps timestepsObj) {
            ObservableCollection<string> printedObjects = new ObservableCollection<string>();
            if (timestepsObj.subdaily) { printedObjects.Add("Sub Daily"); }
            if (timestepsObj.daily) { printedObjects.Add("Daily"); }
            if (timestepsObj.monthly) { printedObjects.Add("Monthly"); }
            if (timestepsObj.yearly) { printedObjects.Add("Yearly"); }
            if (timestepsObj.annual_average) { printedObjects.Add("Annual Average"); }
            if (printedObjects.Count == 0) { return "None"; }
            if (printedObjects.Count == 1) { return printedObjects[0]; }
            if (printedObjects.Count == 2) { return printedObjects[0] + " and " + printedObjects[1]; }

            // else printedObjects.Count>2
            string printObjStr = "";
            printObjStr += printedObjects[0];
            // The loop stops before the last item, which is added after " and ".
            for (int i = 1; i < printedObjects.Count - 1; i++) {
                printObjStr += ", " + printedObjects[i];
            }
            printObjStr += " and " + printedObjects.Last();
            return printObjStr;
        }
    }
}
