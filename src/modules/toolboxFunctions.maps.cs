using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using Path = System.IO.Path;

namespace SWATPlusToolbox.modules
{
    public static partial class toolboxFunctions
    {
        /// <summary>
        /// Converts sourcePath to outputPath in outputFormat with ogr2ogr. A non-empty targetSrs
        /// (for example "EPSG:4326") reprojects the features; an empty one keeps the source
        /// coordinates. Like convertGpkgToShp, ogr2ogr takes its destination before its source.
        /// </summary>
        public static void set_up_maps(string ogr2ogrPath, string outputFormat, string targetSrs, string outputPath, string sourcePath)
        {
            List<string> arguments = ogrArguments(outputFormat, targetSrs);
            arguments.Add(outputPath);
            arguments.Add(sourcePath);
            run_ogr2ogr(ogr2ogrPath, arguments);
        }

        /// <summary>
        /// Builds the channel outlet files from the channel lines (rivs1.shp). The outlet of each
        /// channel is the last point of its line, as the lines run from the upstream to the
        /// downstream end. The outlets are first written in outputFormat (GeoJSON) to outletsJson,
        /// reprojected to targetSrs, with only the Channel attribute. They are then written as a
        /// point shapefile to outletsShapefile; its .dbf holds Channel, lat and lon in that order,
        /// which is how the observations map reads channel_outlets.dbf (column 0 the channel
        /// number, 1 the latitude, 2 the longitude).
        /// </summary>
        public static void create_channel_dbf(string ogr2ogrPath, string outputFormat, string targetSrs, string channelsShapefile, string outletsJson, string outletsShapefile)
        {
            // The end points are taken in the source coordinates; -t_srs reprojects the result.
            List<string> jsonArguments = ogrArguments(outputFormat, targetSrs);
            jsonArguments.AddRange(new[]
            {
                "-dialect", "sqlite",
                "-sql", $"SELECT \"Channel\", ST_EndPoint(geometry) AS geometry FROM {sqlIdentifier(Path.GetFileNameWithoutExtension(channelsShapefile))}",
                // The GeoJSON layer is named after its file so the second step can select from it.
                "-nln", Path.GetFileNameWithoutExtension(outletsJson),
                outletsJson, channelsShapefile
            });
            run_ogr2ogr(ogr2ogrPath, jsonArguments);

            // The coordinates are read from the reprojected points, so lat and lon are in
            // targetSrs.
            run_ogr2ogr(ogr2ogrPath, new List<string>
            {
                "-f", "ESRI Shapefile",
                "-dialect", "sqlite",
                "-sql", $"SELECT \"Channel\", ST_Y(geometry) AS lat, ST_X(geometry) AS lon, geometry FROM {sqlIdentifier(Path.GetFileNameWithoutExtension(outletsJson))}",
                outletsShapefile, outletsJson
            });
        }

        /// <summary>
        /// Writes the features of sourcePath whose filterField equals filterValue as one dissolved
        /// feature (ST_Union of their geometries) to outputPath in outputFormat, reprojected to
        /// targetSrs when it is not empty. The output keeps only filterField. When no feature
        /// matches, no geometry file is written.
        /// </summary>
        public static void filterAndDissolve(string ogr2ogrPath, string outputFormat, string targetSrs, string outputPath, string sourcePath, string filterField, string filterValue)
        {
            List<string> arguments = ogrArguments(outputFormat, targetSrs);
            string field = sqlIdentifier(filterField);
            arguments.AddRange(new[]
            {
                "-dialect", "sqlite",
                "-sql", $"SELECT {field}, ST_Union(geometry) AS geometry FROM {sqlIdentifier(Path.GetFileNameWithoutExtension(sourcePath))} WHERE {field} = {sqlLiteral(filterValue)} GROUP BY {field}",
                outputPath, sourcePath
            });
            run_ogr2ogr(ogr2ogrPath, arguments);
        }

        /// <summary>
        /// Writes the reservoir channels of channelsShapefile (those whose Reservoir field is
        /// above 0) to outputPath in outputFormat as polygons: each line is buffered by threshold,
        /// in the channels' units (degrees for the EPSG:4326 channels), so the channel reservoirs
        /// can be drawn and merged with the lake polygons. Channel and Reservoir are kept.
        /// </summary>
        public static void filterReservoirChannels(string ogr2ogrPath, string outputFormat, string outputPath, string channelsShapefile, string threshold)
        {
            // The threshold is written back as a number, so only a numeric value reaches the SQL.
            string distance = double.Parse(threshold, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            run_ogr2ogr(ogr2ogrPath, new List<string>
            {
                "-f", outputFormat,
                "-dialect", "sqlite",
                "-sql", $"SELECT \"Channel\", \"Reservoir\", ST_Buffer(geometry, {distance}) AS geometry FROM {sqlIdentifier(Path.GetFileNameWithoutExtension(channelsShapefile))} WHERE \"Reservoir\" > 0",
                outputPath, channelsShapefile
            });
        }

        /// <summary>
        /// Writes the reservoir lakes (RES = 1) of lakesShapefile and the buffered reservoir
        /// channels of reservoirChannelsShapefile into one layer at outputPath, each feature with
        /// its reservoir id in the field resID (LakeId for a lake, Reservoir for a channel).
        /// Both inputs are appended, so a missing one leaves the other's features. Returns whether
        /// outputPath exists afterwards.
        /// </summary>
        public static bool mergeLakesAndReservoirs(string ogr2ogrPath, string outputFormat, string outputPath, string lakesShapefile, string reservoirChannelsShapefile)
        {
            string layerName = Path.GetFileNameWithoutExtension(outputPath);

            // -append creates the output when it does not exist yet.
            run_ogr2ogr(ogr2ogrPath, new List<string>
            {
                "-f", outputFormat, "-append", "-nln", layerName,
                "-dialect", "sqlite",
                "-sql", $"SELECT \"LakeId\" AS resID, geometry FROM {sqlIdentifier(Path.GetFileNameWithoutExtension(lakesShapefile))} WHERE \"RES\" = 1",
                outputPath, lakesShapefile
            });
            run_ogr2ogr(ogr2ogrPath, new List<string>
            {
                "-f", outputFormat, "-append", "-nln", layerName,
                "-dialect", "sqlite",
                "-sql", $"SELECT \"Reservoir\" AS resID, geometry FROM {sqlIdentifier(Path.GetFileNameWithoutExtension(reservoirChannelsShapefile))}",
                outputPath, reservoirChannelsShapefile
            });

            return File.Exists(outputPath);
        }

        /// <summary>
        /// Writes the features of reservoirsShapefile whose resID equals reservoirId to
        /// outputShapefile (ESRI Shapefile).
        /// </summary>
        public static void saveFeatureByReservoirId(string ogr2ogrPath, string reservoirsShapefile, string outputShapefile, string reservoirId)
        {
            run_ogr2ogr(ogr2ogrPath, new List<string>
            {
                "-f", "ESRI Shapefile",
                "-where", $"\"resID\" = {sqlLiteral(reservoirId)}",
                outputShapefile, reservoirsShapefile
            });
        }

        /// <summary>
        /// The start of an ogr2ogr command line: the output format, then the target reference
        /// system when targetSrs is not empty.
        /// </summary>
        private static List<string> ogrArguments(string outputFormat, string targetSrs)
        {
            List<string> arguments = new List<string> { "-f", outputFormat };
            if (!string.IsNullOrEmpty(targetSrs))
            {
                arguments.Add("-t_srs");
                arguments.Add(targetSrs);
            }
            return arguments;
        }

        /// <summary>
        /// Runs ogr2ogr with the given arguments and waits for it to exit. As in convertGpkgToShp,
        /// only standard output is redirected and written to the console; a failure to start is
        /// written to the console too.
        /// </summary>
        private static void run_ogr2ogr(string ogr2ogrPath, List<string> arguments)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = ogr2ogrPath,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                foreach (string argument in arguments)
                {
                    startInfo.ArgumentList.Add(argument);
                }

                using (Process process = new Process { StartInfo = startInfo })
                {
                    process.Start();
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Console.WriteLine(output);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error: {ex.Message}");
            }
        }

        /// <summary>
        /// A field or layer name as an SQL identifier in double quotes.
        /// </summary>
        private static string sqlIdentifier(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// A value as an SQL string literal in single quotes; ogr2ogr takes no bound parameters.
        /// </summary>
        private static string sqlLiteral(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
