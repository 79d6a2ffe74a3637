using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// Small shared helpers imported with using static.
    /// </summary>
    public static class globals
    {
        /// <summary>
        /// Turns an executable's version label into a Version for comparison. The first run of
        /// dot-separated numbers in the label is used, e.g. "61.0.2" and "SWAT+ rev 61.0.2" both
        /// give 61.0.2 and "60.5" gives 60.5.0. A label without numbers, including an empty one,
        /// gives 0.0.0, so it compares lower than any real version.
        /// </summary>
        public static Version ms(string versionLabel)
        {
            Match match = Regex.Match(versionLabel ?? "", @"\d+(\.\d+)*");
            if (!match.Success)
            {
                return new Version(0, 0, 0);
            }

            int[] parts = match.Value.Split('.').Take(4).Select(int.Parse).ToArray();
            int major = parts[0];
            int minor = parts.Length > 1 ? parts[1] : 0;
            int build = parts.Length > 2 ? parts[2] : 0;
            return parts.Length > 3 ? new Version(major, minor, build, parts[3]) : new Version(major, minor, build);
        }
    }
}
