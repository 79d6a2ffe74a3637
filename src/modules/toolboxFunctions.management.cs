using System;
using System.IO;
using System.Windows;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Removes from decisionTablesLookUp every decision table that no management schedule
        /// (the schedules the land uses name in mgt) and no reservoir (rel) names any more. The
        /// land management page does the work, rebinds its views and tells the user how many
        /// tables went.
        /// </summary>
        public static void purgeDanglingDTLs()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                mainWindow.uiManagementSettings.uiLandManagement.purgeDecisionTables();
            });
        }

        /// <summary>
        /// A new report document with one section for the paragraphs to go into. When the header
        /// data file at headerPath can be opened as a Word document, the report starts from it;
        /// a missing or unreadable file gives a plain document.
        /// </summary>
        public static WordDocument createWordDocument(string headerPath)
        {
            if (File.Exists(headerPath))
            {
                try
                {
                    return new WordDocument(headerPath, FormatType.Docx);
                }
                catch (Exception)
                {
                }
            }

            WordDocument document = new WordDocument();
            document.AddSection();
            return document;
        }
    }
}
