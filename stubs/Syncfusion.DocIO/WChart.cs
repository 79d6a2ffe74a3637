// Stand-in for the Syncfusion DocIO library, which NuGet does not serve here: only what this program uses.
using Syncfusion.OfficeChart;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// A chart in a paragraph: a title, a data sheet, series drawn from ranges of the sheet and two
    /// axes. A saved document shows it as its title and a table of each series' points.
    /// </summary>
    public class WChart
    {
        public OfficeChartType ChartType { get; set; }
        public string ChartTitle { get; set; }
        public IOfficeChartTextArea ChartTitleArea { get; } = new ChartTextArea();
        public IOfficeChartData ChartData { get; } = new ChartData();
        public IOfficeChartSeries Series { get; } = new ChartSeries();
        public bool HasLegend { get; set; } = true;
        public IOfficeChartCategoryAxis PrimaryCategoryAxis { get; } = new ChartAxis();
        public IOfficeChartValueAxis PrimaryValueAxis { get; } = new ChartAxis();
    }
}
