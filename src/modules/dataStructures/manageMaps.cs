using System.Collections.Generic;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// An output variable that can be extracted, from assets/config/extraction/extraction.csv:
    /// per spatial level, the output file prefix (levels) and the column it sits in (column).
    /// </summary>
    public class extraction_selector
    {
        public string friendly_name { get; set; }
        public string variable { get; set; }
        public Dictionary<string, string> levels { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, int> column { get; set; } = new Dictionary<string, int>();
    }

    /// <summary>
    /// One series to read from the model output: the file, the column and the object number, at
    /// a time step ("Daily", "Monthly", "Yearly" or "Sub Daily", with tsteps steps a day).
    /// </summary>
    public class extraction_object
    {
        public string friendly_name { get; set; }
        public string variable { get; set; }
        public string level { get; set; }
        public string filename_prefix { get; set; }
        public string full_filename { get; set; }
        public int column { get; set; }
        public int object_number { get; set; }
        public string timestep { get; set; }
        public int tsteps { get; set; }
    }

    /// <summary>
    /// A variable offered by the map export: its name in the output file and its column index.
    /// </summary>
    public class extractable_map_object
    {
        public string friendly_name { get; set; }
        public string swat_variable { get; set; }
        public int index { get; set; }
    }

    /// <summary>
    /// The attributes of one landscape unit or subbasin shape that the maps bind to and select by.
    /// </summary>
    public class ShapeSelectionModel
    {
        public long basin { get; set; }
        public string basin_id { get; set; }
        public long channel { get; set; }
        public string channel_id { get; set; }
        public long lsu_id { get; set; }
        public string lsu_label { get; set; }
        public double area { get; set; }
        public string hru_range { get; set; }
    }

    /// <summary>
    /// Objects a parameter is applied to: one object number, or the range from..to.
    /// </summary>
    public class assignment
    {
        public bool is_range { get; set; }
        public int number { get; set; }
        public int from { get; set; }
        public int to { get; set; }
    }
}
