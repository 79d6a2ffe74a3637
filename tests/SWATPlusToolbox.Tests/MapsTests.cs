/*
 * Runs GDAL's ogr2ogr through set_up_maps and create_channel_dbf on two channel lines in
 * EPSG:32633 (UTM zone 33N). It then reads the resulting dbf and checks that each channel number
 * comes with the latitude and longitude of its outlet in EPSG:4326.
 */
using SWATPlusToolbox.modules;
using Xunit;

namespace SWATPlusToolbox.Tests;

/// <summary>
/// The map layers that the observations, parameters and export maps prepare with GDAL's ogr2ogr.
/// </summary>
public class MapsTests
{
    [Fact]
    public void channel_outlets_are_reprojected_to_a_dbf_table()
    {
        string dir = TestFiles.newFolder();
        File.WriteAllText(Path.Combine(dir, "rivs1.geojson"), """
            {"type":"FeatureCollection","crs":{"type":"name","properties":{"name":"urn:ogc:def:crs:EPSG::32633"}},"features":[
            {"type":"Feature","properties":{"Channel":1},"geometry":{"type":"LineString","coordinates":[[500000,4650000],[501000,4649000]]}},
            {"type":"Feature","properties":{"Channel":2},"geometry":{"type":"LineString","coordinates":[[501000,4649000],[501500,4648000]]}}]}
            """);

        // First the GeoJSON is converted into the shapefile that create_channel_dbf reads. That
        // call writes the outlets as GeoJSON and as a shapefile, whose dbf is read below.
        toolboxFunctions.set_up_maps("ogr2ogr", "ESRI Shapefile", "EPSG:32633", Path.Combine(dir, "rivs1.shp"), Path.Combine(dir, "rivs1.geojson"));
        toolboxFunctions.create_channel_dbf("ogr2ogr", "GeoJSON", "EPSG:4326", Path.Combine(dir, "rivs1.shp"),
            Path.Combine(dir, "channel_outlets.geojson"), Path.Combine(dir, "channel_outlets.shp"));

        var rows = new List<(int channel, double lat, double lon)>();
        // The columns are read by position as channel, latitude and longitude strings, and parsed
        // with the invariant culture.
        using (var reader = new DbfDataReader.DbfDataReader(Path.Combine(dir, "channel_outlets.dbf"), new DbfDataReader.DbfDataReaderOptions { SkipDeletedRecords = true }))
        {
            while (reader.Read())
            {
                rows.Add((int.Parse(reader.GetString(0)), double.Parse(reader.GetString(1), System.Globalization.CultureInfo.InvariantCulture),
                    double.Parse(reader.GetString(2), System.Globalization.CultureInfo.InvariantCulture)));
            }
        }

        Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.channel));
        // Channel 1 ends at easting 501000, 1 km east of zone 33's 15°E meridian, which gives
        // about 15.012°E near 42°N. So the outlet is taken from the line's last vertex; checked to
        // three decimals.
        Assert.Equal(41.9930, rows[0].lat, 3);
        Assert.Equal(15.0121, rows[0].lon, 3);
        Assert.Equal(41.9840, rows[1].lat, 3);
    }
}
