/*
 * Turns a QSWAT+ output folder, a loose TxtInOut folder, a packed .sptp archive or an existing
 * .spt into a Toolbox project folder named <name>-spt, and loads it into the main window.
 * prepare_project chooses the route by the passed path's extension. For a QSWAT+ database it reads
 * the sibling .qgs, collects relative layer paths with getGisFileList and copies them under
 * gis.data with copyGISFiles. It then copies model inputs with getTxtInOutFiles and copyLakesData,
 * repoints the copied database and saves the .spt. The source database keeps a toolboxConfig row
 * naming the last project built from it, so a later open can reuse or refresh that project. Folder
 * icons come from a desktop.ini plus System and Hidden attributes, and convertGpkgToShp and
 * WaitForExitOrCancel wrap external processes.
 */
using DbfDataReader;
using Microsoft.Data.Sqlite;
using NetTopologySuite.Features;
using NetTopologySuite.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SWATPlusToolbox.views.controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Path = System.IO.Path;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {

        /// <summary>
        /// Gets a list of all assosiated files with a QSWAT+ .qgs file
        /// </summary>
        public static List<string> getGisFileList(string qgsFilePath, string sqliteFilePath)
        {
            // Load the .qgs XML file
            XDocument doc = XDocument.Load(qgsFilePath);

            // Extract the file paths from the XML
            List<string> layerSources = doc.Descendants("layer-tree-layer")
                                   .Select(element => (string)element.Attribute("source"))
                                   .ToList();
            // Layer sources come from the source attribute of each layer-tree-layer node. These
            // two queries add the text content of every floodplainFile and file node, so the
            // result mixes all three kinds of path in document order.
            List<string> floodplainFiles = doc.Descendants("floodplainFile")
                                   .Select(element => (string)element)
                                   .ToList();
            List<string> auxFiles = doc.Descendants("file")
                                   .Select(element => (string)element)
                                   .ToList();

            layerSources = layerSources.Concat(floodplainFiles).ToList();
            layerSources = layerSources.Concat(auxFiles).ToList();

            // Both databases are listed as paths relative to the project root, like the layer
            // sources, so copyGISFiles resolves them against the same folder. For a database at
            // D:\qs\Demo.sqlite the second entry is ./Demo.sqlite.
            layerSources.Add("./swatplus_datasets.sqlite");
            layerSources.Add("./" + Path.GetFileName(sqliteFilePath));

            // Remove any empty or null file paths
            layerSources.RemoveAll(string.IsNullOrEmpty);
            // Only plain paths inside the project folder survive. Anything climbing out with ../,
            // web sources, provider strings containing ; and absolute paths with a drive colon are
            // dropped. For example ./Watershed/Shapes/rivs1.shp is kept, while C:/data/dem.tif and
            // ../shared/soil.tif are removed.
            layerSources.RemoveAll(item => item.Contains("../"));
            layerSources.RemoveAll(item => item.Contains("https://"));
            layerSources.RemoveAll(item => item.Contains(";"));
            layerSources.RemoveAll(item => item.Contains(":"));
            layerSources.RemoveAll(item => string.IsNullOrEmpty(item));

            // The list may hold the same path more than once; copyGISFiles then copies it again
            // with overwrite.
            return layerSources;
        }

        /// <summary>
        /// Builds a project folder from an associated .sqlite path.
        /// </summary>
        public static bool project_from_sqlite(string passed_file, string projectName = "", string dstDirectory = "")
        {
            // Returns false when the sibling .qgs is missing or the GIS copy aborts; other file
            // errors, apart from writing desktop.ini, propagate as exceptions. The project folder
            // is always <dstDirectory>\<prjName>-spt, and an empty projectName falls back to the
            // database file name, so Demo.sqlite gives Demo-spt.
            string sqliteFilePath = passed_file;
            string prjName = Path.GetFileNameWithoutExtension(passed_file);

            if (projectName != "")
            {
                prjName = projectName;
            }

            string srcRoot = Path.GetDirectoryName(sqliteFilePath);

            // The .qgs must sit beside the database with the same base name; D:\qs\Demo.sqlite
            // needs D:\qs\Demo.qgs.
            string qgsFilePath = Path.ChangeExtension(sqliteFilePath, ".qgs");
            if (!File.Exists(qgsFilePath))
            {
                showInfoDialog("Could not find a QGIS project file" + Environment.NewLine + "associated with this database", "Error preparing project!", "warning");
                return false;
            }
            List<string> gisFiles = getGisFileList(qgsFilePath, sqliteFilePath);

            // Load the .qgs XML file
            XDocument doc = XDocument.Load(qgsFilePath);
            // copyGISFiles checks every source folder before copying anything, so a false result
            // here means no GIS file has been written yet.
            var copySuccess = copyGISFiles(gisFiles, srcRoot, dstDirectory, prjName);
            if(copySuccess == false)
            {
                return copySuccess;
            }

            // Icon File
            string iconFile = settings.AppBaseDirectory + "\\\\assets\\icons\\dir_icon.ico";

            // create_path is called with the icon's full file path before the copy.
            // getTxtInOutFiles only prepares the Calibration folder and relies on the Default
            // TxtInOut folder being present by the time it runs.
            string base_iconPath = (dstDirectory + "\\" + prjName + "-spt\\scenarios\\Default\\TxtInOut\\spt.ico");
            create_path(base_iconPath);
            File.Copy(iconFile, base_iconPath, true);
            // desktop.ini refers to the icon by a path relative to the project folder, so the icon
            // still resolves if the whole -spt folder is moved.
            string relativePath = ".\\scenarios\\Default\\TxtInOut\\spt.ico"; // Relative path

            StringBuilder desktopIniBuilder = new StringBuilder();
            desktopIniBuilder.AppendLine("[.ShellClassInfo]");
            desktopIniBuilder.AppendLine($"IconResource={relativePath},0");
            desktopIniBuilder.AppendLine($"IconFile={relativePath}");
            desktopIniBuilder.AppendLine("IconIndex=0");
            string desktopIniContents = desktopIniBuilder.ToString();
            try
            {
                File.WriteAllText(Path.Combine(dstDirectory, prjName + "-spt", "desktop.ini"), desktopIniContents);

            }
            catch (Exception e)
            {
                // Ignore otherwise this will get annoying quickly
            }


            // Windows Explorer only reads a folder's desktop.ini when the folder carries the
            // System or ReadOnly attribute, and the ini itself is hidden so it stays out of
            // listings. Both flags are OR-ed into the current attributes so other flags keep their
            // values.
            FileAttributes attributes = File.GetAttributes(Path.Combine(dstDirectory, prjName + "-spt"));
            attributes |= FileAttributes.System;
            File.SetAttributes(Path.Combine(dstDirectory, prjName + "-spt"), attributes);

            attributes = File.GetAttributes(Path.Combine(dstDirectory, prjName + "-spt", "desktop.ini"));
            attributes |= FileAttributes.Hidden;
            File.SetAttributes(Path.Combine(dstDirectory, prjName + "-spt", "desktop.ini"), attributes);


            // Call getTxtInOutFiles and pass necessary arguments
            getTxtInOutFiles(Path.Combine(srcRoot, "Scenarios", "Default", "TxtInOut"), dstDirectory, prjName, new List<string> { @"scenarios\Toolbox\Calibration", @"scenarios\Default\TxtInOut" });
            // copyLakesData reads the .qgs again for its lakes entry and writes that layer under
            // the fixed name lakes.* in gis.data\Watershed\Shapes.
            copyLakesData(qgsFilePath, srcRoot, prjName, dstDirectory);

            return true;
        }

        /// <summary>
        /// Deletes derived shapes kept under the project's gis.data\Watershed\Shapes: the five
        /// *_4326 layers plus the channel outlet shapefile and GeoJSON. Each path climbs three
        /// folders from the current scenario's TxtInOut (scenarios\&lt;name&gt;\TxtInOut) back to
        /// the project folder. Absent files are skipped, so this can run on a project that never
        /// produced them.
        /// </summary>
        public static void cleanProcessedShapes(dataStructures.project prjObj)
        {
            #region  DELETE SHAPEFILES
            string rivs1_4326_shapefile = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1_4326.shp";
            string lsus2_4326_shapefile = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lsus2_4326.shp";
            string subs1_4326_shapefile = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\subs1_4326.shp";
            string lakes_4326_shapefile = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lakes_4326.shp";
            string hrus2_4326_shapefile = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\hrus2_4326.shp";
            string channel_outlets_shapefile = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.shp";
            string channel_outlets_json = prjObj.scenario[prjObj.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.geojson";

            List<string> shpPaths = new List<string>();
            shpPaths.Add(rivs1_4326_shapefile);
            shpPaths.Add(lsus2_4326_shapefile);
            shpPaths.Add(subs1_4326_shapefile);
            shpPaths.Add(lakes_4326_shapefile);
            shpPaths.Add(hrus2_4326_shapefile);
            shpPaths.Add(channel_outlets_shapefile);
            shpPaths.Add(channel_outlets_json);

            // The TxtInOut path is relative to the project folder, so each path is made full first.
            foreach (var f in shpPaths.Select(p => Path.GetFullPath(prjObj.base_path + "\\" + p)))
            {
                if (File.Exists(f))
                {
                    // Every file sharing the base name is removed, not just the listed one;
                    // rivs1_4326.shp also takes its .shx, .dbf and .prj. The .shp and .geojson
                    // entries for channel_outlets match the same files, so the second of them
                    // finds nothing left and is skipped.
                    foreach (var x in Directory.GetFiles(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f) + ".*")) { File.Delete(x); }

                }
            }
            #endregion  DELETE SHAPEFILES
        }

        /// <summary>
        /// Copies each relative source from prjSrcRoot into
        /// &lt;dstDirectory&gt;\&lt;prjName&gt;-spt\gis.data, keeping its relative folder. The
        /// first pass resolves every source and builds source/destination pairs, returning false
        /// with an error dialog as soon as a source folder is missing. The second pass creates
        /// folders and copies with overwrite. A missing folder therefore stops the run before any
        /// file is written, while an I/O error in the second pass throws with some files already
        /// copied.
        /// </summary>
        public static bool copyGISFiles(List<string> sources, string prjSrcRoot, string dstDirectory, string prjName)
        {
            bool success = true;
            var destination_files = new List<List<string>>();


            foreach (var source in sources)
            {
                // Sources are relative, like ./Watershed/Shapes/rivs1.shp. GetFullPath also folds
                // the ./ segment, so with root D:\qs\Demo this becomes
                // D:\qs\Demo\Watershed\Shapes\rivs1.shp.
                string expandedPath = Path.GetFullPath(Path.Combine(prjSrcRoot, source));
                string dirName = Path.GetDirectoryName(expandedPath);
                string baseName = Path.GetFileNameWithoutExtension(expandedPath);

                if (!Directory.Exists(dirName))
                {
                    showInfoDialog("The directory does not exist:" + Environment.NewLine + dirName, "Directory Not Found", "error");
                    return false;
                }

                string[] files = new string[] { };
                // A source whose base name is hdr pulls in every file in its folder rather than
                // only hdr.*.
                if (baseName == "hdr")
                {
                    files = Directory.GetFiles(dirName, "*");
                }
                else if (baseName == "rivs1")
                {
                    // rivs1 is copied together with any file in the same folder whose name
                    // contains subbasins or lsus2. Distinct drops names already matched, so
                    // nothing is queued twice for this source.
                    files = Directory.GetFiles(dirName, baseName + ".*");
                    files = files.Concat(Directory.GetFiles(dirName, "*subbasins*")).Distinct().ToArray();
                    files = files.Concat(Directory.GetFiles(dirName, "*lsus2*")).Distinct().ToArray();
                }
                else
                {
                    // Every file named <base>.* is taken, so a shapefile's .shx, .dbf and .prj
                    // travel with its .shp.
                    files = Directory.GetFiles(dirName, baseName + ".*");
                }

                foreach (var file in files)
                {
                    List<string> temp = new List<string>();
                    temp.Add(file);

                    // The destination folder comes from the source's relative path, not from the
                    // found file, so files picked up by a pattern land beside the main file.
                    // Source ./Watershed/Shapes/rivs1.shp with dstDirectory D:\out and prjName
                    // Demo gives D:\out\Demo-spt\gis.data\Watershed\Shapes.
                    string destinationDir = Path.GetDirectoryName(Path.GetFullPath(Path.Combine(dstDirectory, prjName + "-spt", "gis.data", source)));
                    string filename = Path.GetFileName(file);
                    string destinationFile = Path.GetFullPath(Path.Combine(destinationDir, filename));

                    temp.Add(destinationFile);
                    destination_files.Add(temp);
                }
            }

            // Create the new folder structure
            foreach (var item in destination_files)
            {
                // create_path receives the destination file path before File.Copy, which needs the
                // folder to exist. Copies overwrite, so a file queued by two sources is simply
                // copied twice.
                create_path(item[1]);
                Console.WriteLine(item[1]);
                File.Copy(item[0], item[1], true);
            }

            return success; // All operations were successful
        }

        /// <summary>
        /// Copies the top-level files of a TxtInOut folder into each listed scenario folder under
        /// &lt;dstDirectory&gt;\&lt;prjName&gt;-spt, overwriting existing files; subfolders are not
        /// visited. Files ending in .txt or .csv are left out, and the match is exact, so .TXT or
        /// .Csv still copy. Only the Calibration folder is created here; every other entry in
        /// scenarioPaths must already exist or File.Copy throws.
        /// </summary>
        public static void getTxtInOutFiles(string txtInOut_src, string dstDirectory, string prjName, List<string> scenarioPaths)
        {
            // Get the TxtInOut files at source path
            var srcFiles = Directory.GetFiles(txtInOut_src)
                .Where(file => !new[] { ".txt", ".csv" }.Contains(Path.GetExtension(file)));

            create_path(dstDirectory + "\\" + prjName + "-spt\\scenarios\\Toolbox\\Calibration");

            foreach (var src in srcFiles)
            {
                // Iterate over specified scenario paths
                foreach (var dstScenarioDir in scenarioPaths)
                {
                    // Each entry is joined as text after <prjName>-spt. With D:\out, Demo and
                    // scenarios\Default\TxtInOut, a source file.cio goes to
                    // D:\out\Demo-spt\scenarios\Default\TxtInOut\file.cio.
                    string destinationPath = Path.Combine($"{dstDirectory}\\{prjName}-spt\\{dstScenarioDir}", Path.GetFileName(src));
                    File.Copy(src, destinationPath, true);
                }
            }
        }

        /// <summary>
        /// Takes the text of the first lakes element in the .qgs as a path relative to the QSWAT+
        /// project folder and puts that layer into the new project's gis.data\Watershed\Shapes as
        /// lakes.*. With no lakes element nothing happens.
        /// </summary>
        public static void copyLakesData(string qgsFilePath, string prjSrcRoot, string prjName, string dstDirectory)
        {
            // Load the .qgs XML file
            XDocument doc = XDocument.Load(qgsFilePath);

            // Extract the file paths from the XML

            List<string> lakesGpkg = doc.Descendants("lakes")
                                   .Select(element => (string)element)
                                   .ToList();
            if (lakesGpkg.Count > 0)
            {

                string expandedPath = Path.GetFullPath(Path.Combine(prjSrcRoot, lakesGpkg[0]));
                string dirName = Path.GetDirectoryName(expandedPath);
                string baseName = Path.GetFileNameWithoutExtension(expandedPath);

                string destinationDir = Path.GetFullPath(Path.Combine(dstDirectory, prjName + "-spt", "gis.data", "Watershed", "Shapes"));

                // A shapefile is copied as its four component files under the fixed name lakes,
                // and any of the four being absent throws to the caller. The comparison is exact,
                // so a .SHP path goes down the conversion route.
                if (Path.GetExtension(expandedPath) == ".shp")
                {
                    File.Copy(Path.Combine(dirName, baseName + ".shp"), Path.Combine(destinationDir, "lakes.shp"), true);
                    File.Copy(Path.Combine(dirName, baseName + ".shx"), Path.Combine(destinationDir, "lakes.shx"), true);
                    File.Copy(Path.Combine(dirName, baseName + ".dbf"), Path.Combine(destinationDir, "lakes.dbf"), true);
                    File.Copy(Path.Combine(dirName, baseName + ".prj"), Path.Combine(destinationDir, "lakes.prj"), true);
                }
                else
                {
                    try
                    {
                        // Any other format is converted with ogr2ogr into lakes.shp. Errors from
                        // the conversion are swallowed, so a lakes problem does not stop project
                        // creation.
                        convertGpkgToShp(settings.currentConstants.executable_ogr2ogr, expandedPath, Path.Combine(destinationDir, "lakes.shp"));

                    }
                    catch (Exception e)
                    {

                    }
                }

            }
        }

        /// <summary>
        /// Gets a valid project object from a specified folder, .sqlite, .sptp or .spt file.
        /// </summary>
        public static dataStructures.project prepare_project(string passed_file, string projectName = "", string dstProjectPath = "")
        {
            // Returns a project by one of four routes chosen by passed_file: a folder (no
            // extension), a .sqlite database, a packed .sptp or a .spt. User cancels and missing
            // inputs mostly return an empty project, while a failed save, a failed unzip, an
            // unpicked .spt and an unknown extension return null, so callers must check for both.
            // Successful routes also set main window data and rebind the UI.
            dataStructures.project tempProject = new dataStructures.project();
            tempProject.scenario.Add("Default", new dataStructures.scenario_properties());
            // The main window is fetched through the dispatcher, which lets this method be called
            // off the UI thread.
            MainWindow mw = System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                return (MainWindow)System.Windows.Application.Current.MainWindow;
            });


            tempProject.current_scenario = "Calibration";
            tempProject.scenario.Add(tempProject.current_scenario, new dataStructures.scenario_properties());
            tempProject.scenario[tempProject.current_scenario].scenario_name = "Calibration";

            dataStructures.project new_project;

            // resetProjectVariables is called before any route is chosen, so it has run even when
            // a route later aborts.
            resetProjectVariables();

            // A path without an extension is treated as a folder.
            if (!Path.HasExtension(passed_file))
            {
                // No extension
                mw.selected_parameters = new System.Collections.ObjectModel.ObservableCollection<dataStructures.parameter>();
                mw.selected_observations = new System.Collections.ObjectModel.ObservableCollection<dataStructures.observation>();

                // Without a destination the folder is taken to be an existing Toolbox project
                // folder. The .spt name comes from the folder part of passed_file with -spt
                // removed: D:\out\Demo-spt\ (with trailing separator) gives Demo.spt, looked up as
                // D:\out\Demo-spt\/Demo.spt.
                if (dstProjectPath == "")
                {
                    // -spt folder
                    string finSptFile = Path.GetFileName(Path.GetDirectoryName(passed_file)).Replace("-spt", "") + ".spt";

                    if (File.Exists(passed_file + "/" + finSptFile))
                    {
                        tempProject = readProject(passed_file + "/" + finSptFile);
                        // An existing project is opened without saving or rebinding; only the
                        // QSWAT+ structure flag and the derived shape paths on the main window are
                        // refreshed.
                        mw.is_in_qswat_structure = checkIfInQSWATDirectoryStructure(tempProject);
                        // Each shape path climbs from scenarios\<scenario>\TxtInOut back to the
                        // project folder and into gis.data\Watershed\Shapes. The same seven paths
                        // are written again after the new-project routes below.
                        mw.rivs1_4326_shapefile = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1_4326.shp";
                        mw.lsus2_4326_shapefile = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lsus2_4326.shp";
                        mw.subs1_4326_shapefile = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\subs1_4326.shp";
                        mw.lakes_4326_shapefile = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lakes_4326.shp";
                        mw.hrus2_4326_shapefile = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\hrus2_4326.shp";
                        mw.channel_outlets_shapefile = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.shp";
                        mw.channel_outlets_json = tempProject.scenario[tempProject.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.geojson";
                        return tempProject;
                    }
                    else
                    {
                        showInfoDialog($"Could not find {finSptFile} at {Environment.NewLine}{passed_file}", "Invalid Project Directory!", "error");
                        mw.is_in_qswat_structure = false;
                        return new dataStructures.project();
                    }
                }

                // With a destination given, passed_file is taken as a QSWAT+ TxtInOut folder.
                // Three levels up, so D:\qs\Demo\Scenarios\Default\TxtInOut leads to D:\qs\Demo,
                // the first .qgs found decides whether the full GIS copy is possible.
                string potentialPrj = Directory.EnumerateFiles(Path.GetFullPath(Path.Combine(passed_file, "..\\..\\..")), "*.qgs", SearchOption.TopDirectoryOnly).FirstOrDefault();

                if (potentialPrj != null)
                {
                    // The database path is the .qgs path with its extension swapped, so Demo.qgs
                    // gives Demo.sqlite; project_from_sqlite then finds this same .qgs again.
                    string potentialDB = Path.ChangeExtension(potentialPrj, "sqlite");

                    if (projectName == "")
                    {
                        projectName = Path.GetFileNameWithoutExtension(potentialPrj);
                    }

                    if (!project_from_sqlite(potentialDB, projectName, dstProjectPath))
                    {
                        return new dataStructures.project();
                    }

                }
                else
                {
                    // No QGIS project file found
                    // Logic to handle a TxtInOut-only project

                    if (projectName == "")
                    {
                        // With no .qgs, the project is built from the TxtInOut folder alone, and
                        // the user is asked for a name if none was given.
                        projectName = toolboxFunctions.getInputString();
                    }

                    if (!project_from_txtinout(passed_file, projectName, dstProjectPath))
                    {
                        return new dataStructures.project();
                    }
                }

                // Instantiate new project
                new_project = instantiate_new_project(projectName, dstProjectPath);

                // The .spt sits inside the -spt folder and takes the project's name, for example
                // D:\out/Demo-spt/Demo.spt.
                string sptFile = $"{dstProjectPath}/{projectName}-spt/{projectName}.spt";

                // save_project's result replaces the instance; a null project_name on it is read
                // as a failed save.
                new_project = save_project(new_project, sptFile, true);
                mw.current_project = new_project;

                if(new_project.project_name == null)
                {
                    mw.is_in_qswat_structure = false;
                    return null;
                }

                // Update Recent Projects
                mw.recent_projects = updateRecentProjects(new_project, false);
                // The selected parameters come from the new project's current scenario, replacing
                // the empty collection set on entry to this route.
                mw.selected_parameters = new_project.scenario[new_project.current_scenario].current_parameters;

                // Add the new folder structure if not already part of the folder structure
                mw.is_in_qswat_structure = checkIfInQSWATDirectoryStructure(new_project);


                mw.rivs1_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1_4326.shp";
                mw.lsus2_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lsus2_4326.shp";
                mw.subs1_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\subs1_4326.shp";
                mw.lakes_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lakes_4326.shp";
                mw.hrus2_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\hrus2_4326.shp";
                mw.channel_outlets_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.shp";
                mw.channel_outlets_json = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.geojson";
                // bindAll runs last, after every main window field has been set.
                bindToGUI.bindAll(null, true);
                return new_project;
            }
            else
            {
                // A QSWAT+ database either leads back to a project already built from it or builds
                // a new one in a folder the user picks.
                if (Path.GetExtension(passed_file) == ".sqlite")
                {

                    try
                    {
                        // Set and Lock Directory symbol and name
                        string passedDir = Path.GetDirectoryName(passed_file);

                        // The QSWAT+ folder itself gets a folder icon, stored under
                        // Watershed\Rasters\DEM and referenced relatively from its desktop.ini.
                        // The outer catch means any failure in this icon step, including the
                        // attribute changes, is ignored.
                        string iconFile = settings.AppBaseDirectory + "\\assets\\icons\\dir_iconQ.ico";

                        string base_iconPath = passedDir + "\\Watershed\\Rasters\\DEM\\sptQ.ico";
                        create_path(base_iconPath);
                        File.Copy(iconFile, base_iconPath, true);
                        string relativePath = ".\\Watershed\\Rasters\\DEM\\sptQ.ico"; // Relative path

                        StringBuilder desktopIniBuilder = new StringBuilder();
                        desktopIniBuilder.AppendLine("[.ShellClassInfo]");
                        desktopIniBuilder.AppendLine($"IconResource={relativePath},0");
                        desktopIniBuilder.AppendLine($"IconFile={relativePath}");
                        desktopIniBuilder.AppendLine("IconIndex=0");
                        string desktopIniContents = desktopIniBuilder.ToString();

                        try
                        {
                            // Write the contents to the "desktop.ini" file
                            File.WriteAllText(Path.Combine(passedDir, "desktop.ini"), desktopIniContents);

                        }
                        catch (Exception e)
                        {
                            // Ignore otherwise this will get annoying quickly
                        }


                        FileAttributes attributes = File.GetAttributes(passedDir);
                        attributes |= FileAttributes.System;
                        File.SetAttributes(passedDir, attributes);

                        attributes = File.GetAttributes(Path.Combine(passedDir, "desktop.ini"));
                        attributes |= FileAttributes.Hidden;
                        File.SetAttributes(Path.Combine(passedDir, "desktop.ini"), attributes);

                    }
                    catch (Exception e)
                    {
                        // Ignore otherwise this will get annoying quickly
                    }



                    // toolboxConfig is a table kept inside the QSWAT+ database. Its row with id 1
                    // holds in remotePRJ the .spt of the last project built from this database,
                    // and in backLink the database path.
                    string configName = "toolboxConfig";
                    // Preliminary checks for existing remote projects to help navigate users back to their preferred projects
                    //------------------------------------------------------------------------------------------------------------
                    if (sqliteDatabaseFX.sqliteTableExists(passed_file, configName))
                    {
                        string previousProject = sqliteDatabaseFX.sqliteReadSpecificValue(passed_file, configName, "remotePRJ", "1", "id");

                        // The dialog appears only when the recorded .spt still exists. Any result
                        // other than the two handled here falls through to building a new project.
                        if (File.Exists(previousProject))
                        {
                            openExistingDialog uip = new openExistingDialog();

                            uip.uiPath.Text = previousProject;
                            uip.ShowDialog();

                            if (uip.result == "openExisting")
                            {
                                dataStructures.project existing_project = readProject(previousProject);
                                mw.uiHome.open_spt(previousProject);
                                return existing_project;
                            }
                            else if (uip.result == "updateOpenExisting")
                            {
                                // In this case check to determine if the associated .qgs is present
                                string propJsonLoc = Path.ChangeExtension(passed_file, ".qgs");
                                // Refreshes an existing project: current GIS files and model
                                // inputs are copied from the QSWAT+ folder over it, then it is
                                // reopened.
                                string src = Path.GetDirectoryName(passed_file);

                                if (!File.Exists(propJsonLoc))
                                {
                                    // No QGIS project file found
                                    showInfoDialog("Could not find a QGIS project file" + Environment.NewLine + "associated with this database", "Error preparing project!", "warning");
                                    return new dataStructures.project();
                                }

                                dataStructures.project existingPrjObj = readProject(previousProject);

                                // The copy helpers append <project_name>-spt themselves, so they
                                // are given the parent of base_path; this lines up only when
                                // base_path is that -spt folder.
                                string dstDirectory = Directory.GetParent(existingPrjObj.base_path).FullName;


                                // Copy the GIS Files to their new locations keeping the structure in the QGIS project file!
                                List<string> gisFiles = getGisFileList(propJsonLoc, passed_file);

                                if (!copyGISFiles(gisFiles, src, dstDirectory, existingPrjObj.project_name))
                                {
                                    return new dataStructures.project();
                                }

                                //update txtinout
                                string src_txtInOut = Path.Combine(src, "Scenarios", "Default", "TxtInOut");
                                List<string> scenarioPaths = new List<string>();

                                // Every scenario of the project receives the new inputs.
                                // getTxtInOutFiles joins each scenario_txtinout after
                                // <project_name>-spt, so these values must be relative to the
                                // project folder. A null becomes an empty string, which targets
                                // the project folder itself.
                                foreach (var scenario in existingPrjObj.scenario.Keys)
                                {
                                    scenarioPaths.Add(existingPrjObj.scenario[scenario].scenario_txtinout ?? "");
                                }

                                // Call getTxtInOutFiles and pass necessary arguments
                                getTxtInOutFiles(src_txtInOut, dstDirectory, existingPrjObj.project_name, scenarioPaths);
                                copyLakesData(propJsonLoc, src, existingPrjObj.project_name, dstDirectory);

                                // Processed shapes are deleted after the new GIS files are in
                                // place, so *_4326 and channel outlet files made from the old
                                // inputs do not remain.
                                cleanProcessedShapes(existingPrjObj);
                                mw.uiHome.open_spt(previousProject);
                                bindToGUI.bindAll(null, true);


                                return existingPrjObj;
                            }
                        }
                    }

                    //------------------------------------------------------------------------------------------------------------

                    // Recieve directory path
                    dstProjectPath = toolboxFunctions.pickFolder("Set Project Parent Directory", "OK");

                    // An empty path means the folder dialog was cancelled. This returns before the
                    // database records a project path.
                    if (dstProjectPath == "")
                    {
                        return new dataStructures.project();
                    }

                    // Here the project is always named after the database, overriding any
                    // projectName passed in, so Demo.sqlite gives Demo-spt.
                    projectName = Path.GetFileNameWithoutExtension(passed_file);

                    // Record remote project interaction
                    if (!sqliteDatabaseFX.sqliteTableExists(passed_file, configName))
                    {
                        // The row stores the id, the creation date as yyyy-MM-dd, the .spt path
                        // the new project will have and the database path. It is written before
                        // the overwrite question and the copy, so a later no or failed copy still
                        // leaves remotePRJ naming that .spt; on the next open the dialog is
                        // offered only if the file exists.
                        sqliteDatabaseFX.sqliteTableCreate(passed_file, configName, ["id TEXT", "created TEXT", "remotePRJ TEXT", "backLink TEXT"]);
                        sqliteDatabaseFX.sqliteAddRow(passed_file, configName, ["1", DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture), Path.Combine(dstProjectPath, projectName + "-spt", projectName + ".spt"), passed_file]);
                    }
                    else
                    {
                        // For an existing table only remotePRJ of row 1 changes; created and
                        // backLink keep their first values.
                        sqliteDatabaseFX.sqliteModifyRow(passed_file, configName, "remotePRJ", "1", Path.Combine(dstProjectPath, projectName + "-spt", projectName + ".spt"), "id", false);
                    }

                    if (Directory.Exists(dstProjectPath + "/" + projectName + "-spt"))
                    {
                        // Only an explicit no aborts; otherwise the copy proceeds over the
                        // existing folder with overwrite.
                        var overwriteOption = toolboxFunctions.showInfoDialog($"Overwite Project at{Environment.NewLine}'{dstProjectPath}/{projectName}-spt'?", "Overwrite Project?", "question", "yesno");

                        if (overwriteOption == "no")
                        {
                            return new dataStructures.project();
                        }
                    }


                    // A missing .qgs or an aborted copy stops here, before the database edits below.
                    if (!project_from_sqlite(passed_file, projectName, dstProjectPath))
                    {
                        return new dataStructures.project();
                    }


                    // Update gis.data SQLITE to point to the correct scenario directory
                    string target_db = Path.Combine(dstProjectPath, projectName + "-spt", "gis.data", Path.GetFileName(passed_file));

                    // The copy of the database in gis.data is what gets edited, not the QSWAT+
                    // original; getGisFileList lists it as ./<name>.sqlite, so it lands directly
                    // under gis.data. Row 1 of project_config is pointed at the new Default
                    // TxtInOut for both weather data and input files.
                    sqliteDatabaseFX.sqliteModifyRow(target_db, "project_config", "weather_data_dir", "1", dstProjectPath + @"\" + projectName + @"-spt\scenarios\Default\TxtInOut", "id", false);
                    sqliteDatabaseFX.sqliteModifyRow(target_db, "project_config", "input_files_dir", "1", dstProjectPath + @"\" + projectName + @"-spt\scenarios\Default\TxtInOut", "id", false);

                    // The weather generator database is looked for under the user profile first;
                    // the fallback under C:\SWAT is written without checking that it exists.
                    string wgnDB = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\SWATPlus\Databases" + @"\swatplus_wgn.sqlite";

                    if (!File.Exists(wgnDB))
                    {
                        wgnDB = @"C:\SWAT\SWATPlus\Databases" + @"\swatplus_wgn.sqlite";
                    }
                    sqliteDatabaseFX.sqliteModifyRow(target_db, "project_config", "wgn_db", "1", wgnDB, "id", false);


                    // Instantiate new project
                    new_project = instantiate_new_project(projectName, dstProjectPath);

                    string sptFile = $"{dstProjectPath}/{projectName}-spt/{projectName}.spt";

                    // A null project_name after saving ends this route with null, before
                    // current_project, recent projects and the shape paths are touched.
                    new_project = save_project(new_project, sptFile, true);

                    if(new_project.project_name == null)
                    {
                        return null;
                    }

                    // Update Recent Projects
                    mw.recent_projects = updateRecentProjects(new_project, false);
                    mw.selected_parameters = new_project.scenario[new_project.current_scenario].current_parameters;


                    mw.rivs1_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\rivs1_4326.shp";
                    mw.lsus2_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lsus2_4326.shp";
                    mw.subs1_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\subs1_4326.shp";
                    mw.lakes_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\lakes_4326.shp";
                    mw.hrus2_4326_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\hrus2_4326.shp";
                    mw.channel_outlets_shapefile = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.shp";
                    mw.channel_outlets_json = new_project.scenario[new_project.current_scenario].scenario_txtinout + @"\..\..\..\gis.data\Watershed\Shapes\channel_outlets.geojson";

                    mw.current_project = new_project;
                    bindToGUI.bindAll(null, true);

                    return new_project;
                }
                else if (Path.GetExtension(passed_file) == ".sptp")
                {
                    // A .sptp archive is unpacked next to itself into <name>-spt, so
                    // D:\in\Demo.sptp goes to D:\in\Demo-spt. Unzip's returned path is used from
                    // here on, and an empty result ends with null.
                    string dstDirectory = Path.Combine(System.IO.Path.GetDirectoryName(passed_file), Path.GetFileNameWithoutExtension(passed_file));

                    // add postfix to signify which spt+ that the unzip function is writing to         
                    dstDirectory += "-spt";

                    // unzip the sptp file
                    dstDirectory = Unzip(passed_file, dstDirectory);
                    if (string.IsNullOrEmpty(dstDirectory))
                    {
                        return null;
                    }

                    // The same folder icon attributes as in project_from_sqlite are applied to the
                    // unpacked folder. The archive may hold no desktop.ini, so only that part is
                    // guarded.
                    FileAttributes attributes = File.GetAttributes(dstDirectory);
                    attributes |= FileAttributes.System;
                    File.SetAttributes(dstDirectory, attributes);

                    try
                    {
                        attributes = File.GetAttributes(Path.Combine(dstDirectory, "desktop.ini"));
                        attributes |= FileAttributes.Hidden;
                        File.SetAttributes(Path.Combine(dstDirectory, "desktop.ini"), attributes);

                    }
                    catch (Exception e)
                    {
                    }

                    // return the path file to the new project
                    string passed_project = dstDirectory + @"\\" + Path.GetFileNameWithoutExtension(passed_file) + ".spt";
                    // verify the project still exists
                    if (!File.Exists(passed_project))
                    {
                        // When <name>.spt is not at the top of the unpacked folder the user picks
                        // the .spt; cancelling leads to the null return below.
                        passed_project = pickFile("SWAT+ Toolbox Project|*.spt", "Select the project file", "Select");
                    }

                    if (string.IsNullOrEmpty(passed_project))
                    {
                        showInfoDialog("No project file selected", "Error opening project", "information");
                        return null;
                    }

                    // Load the project in the tool
                    dataStructures.project existing_project = readProject(passed_project);
                    // open_spt receives the path while readProject's result is what gets returned;
                    // a plain .spt is handled the same way.
                    mw.uiHome.open_spt(passed_project);
                    bindToGUI.bindAll(null, true);

                    return existing_project;
                }
                else if (Path.GetExtension(passed_file) == ".spt")
                {
                    dataStructures.project existing_project = readProject(passed_file);
                    mw.uiHome.open_spt(passed_file);
                    bindToGUI.bindAll(null, true);

                    return existing_project;
                }


            }
            // Any other extension ends here with null.
            return null;
        }

        /// <summary>
        /// Runs ogr2ogr with -f "ESRI Shapefile" &lt;output&gt; &lt;input&gt;, the destination
        /// first as ogr2ogr expects, and blocks until it exits. ArgumentList quotes each item, so
        /// paths with spaces pass intact. Standard output is read to the end before WaitForExit,
        /// which keeps a full output pipe from stalling the child. Start failures and other
        /// exceptions are only written to the console and not rethrown.
        /// </summary>
        public static void convertGpkgToShp(string ogr2ogrPath, string inputGpkg, string outputShp)
        {
            try
            {

                // Set up process information
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = ogr2ogrPath,
                    ArgumentList = { "-f", "ESRI Shapefile", outputShp, inputGpkg },
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                // Start the process
                using (Process process = new Process { StartInfo = startInfo })
                {
                    process.Start();

                    // Read output
                    string output = process.StandardOutput.ReadToEnd();

                    // Wait for process to exit
                    process.WaitForExit();


                    // Print output to console
                    Console.WriteLine(output);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
            }

        }

        /// <summary>
        /// Waits for process in slices of pollMs milliseconds, checking token between slices;
        /// returns true once the process has exited and false once cancellation is seen. With the
        /// default 200 a cancel is noticed within about 200 ms. On cancel, killOnCancel kills the
        /// process, and its children when entireProcessTree is set; kill errors are ignored and
        /// false is still returned. A pollMs of -1 makes each wait unbounded, so cancellation is
        /// never acted on.
        /// </summary>
        public static bool WaitForExitOrCancel(Process process, System.Threading.CancellationToken token, int pollMs = 200, bool killOnCancel = true, bool entireProcessTree = true)
        {
            if (process == null) throw new ArgumentNullException(nameof(process));

            while (true)
            {
                try
                {
                    // An InvalidOperationException from HasExited or WaitForExit, raised when no
                    // process is associated with the object, is read as exited and returns true.
                    if (process.HasExited) return true;
                }
                catch (InvalidOperationException)
                {
                    // Process handle was likely released/closed; treat as exited
                    return true;
                }

                // Cancellation is checked only after HasExited, so a process that has already
                // ended reports true even when the token is cancelled.
                if (token.IsCancellationRequested)
                {
                    if (killOnCancel)
                    {
                        try
                        {
                            // The process can end between the two checks; this HasExited test and
                            // the surrounding catch cover that case.
                            if (!process.HasExited)
                                process.Kill(entireProcessTree); // .NET 6+ supports entireProcessTree
                        }
                        catch { /* ignore */ }
                    }
                    return false;
                }

                // WaitForExit(pollMs) returns as soon as the process ends, so a normal exit is
                // seen without waiting out the whole slice.
                try
                {
                    // Efficiently sleep while waiting for process exit, returns early if process ends
                    process.WaitForExit(pollMs);
                }
                catch (InvalidOperationException)
                {
                    return true;
                }
            }
        }

    }
}
