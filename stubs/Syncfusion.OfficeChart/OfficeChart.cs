// Stand-in for the Syncfusion OfficeChart library, which NuGet does not serve here: only what this program uses.
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.OfficeChart
{
    /// <summary>The kind of a chart; the report only draws scatter charts with markers.</summary>
    public enum OfficeChartType
    {
        Scatter_Markers
    }

    /// <summary>The marker drawn at each point of a series.</summary>
    public enum OfficeChartMarkerType
    {
        Circle
    }

    /// <summary>The font of a chart's or an axis's title.</summary>
    public interface IOfficeChartTextArea
    {
        string FontName { get; set; }
        double Size { get; set; }
        bool Bold { get; set; }
    }

    /// <summary>A block of cells of a chart's data sheet, from (first row, first column) to (last row, last column).</summary>
    public interface IOfficeChartRange
    {
    }

    /// <summary>The data sheet behind a chart: values by 1-based row and column, and ranges of them.</summary>
    public interface IOfficeChartData
    {
        void SetValue(int row, int column, object value);

        IOfficeChartRange this[int firstRow, int firstColumn, int lastRow, int lastColumn] { get; }
    }

    /// <summary>How a series is drawn.</summary>
    public interface IOfficeChartSerieDataFormat
    {
        OfficeChartMarkerType MarkerStyle { get; set; }
    }

    /// <summary>One series: its x values (CategoryLabels) and y values (Values) as ranges of the data sheet.</summary>
    public interface IOfficeChartSerie
    {
        IOfficeChartRange CategoryLabels { get; set; }
        IOfficeChartRange Values { get; set; }
        IOfficeChartSerieDataFormat SerieFormat { get; }
    }

    /// <summary>The series of a chart, in the order they were added.</summary>
    public interface IOfficeChartSeries : IEnumerable<IOfficeChartSerie>
    {
        IOfficeChartSerie Add(string name);
    }

    /// <summary>An axis: its title, the title's font and its grid lines.</summary>
    public interface IOfficeChartAxis
    {
        string Title { get; set; }
        IOfficeChartTextArea TitleArea { get; }
        bool HasMajorGridLines { get; set; }
        bool HasMinorGridLines { get; set; }
    }

    /// <summary>An axis of values, with its bounds.</summary>
    public interface IOfficeChartValueAxis : IOfficeChartAxis
    {
        double MinimumValue { get; set; }
        double MaximumValue { get; set; }
    }

    /// <summary>The horizontal axis; in a scatter chart it also holds values, so it casts to IOfficeChartValueAxis.</summary>
    public interface IOfficeChartCategoryAxis : IOfficeChartAxis
    {
    }

    /// <summary>Holds a title font.</summary>
    internal class ChartTextArea : IOfficeChartTextArea
    {
        public string FontName { get; set; }
        public double Size { get; set; } = 11;
        public bool Bold { get; set; }
    }

    /// <summary>A range: the sheet it belongs to and its corners.</summary>
    internal class ChartRange : IOfficeChartRange
    {
        internal ChartData Data;
        internal int FirstRow, FirstColumn, LastRow, LastColumn;

        /// <summary>The range's values, row by row and column by column; a cell never set gives null.</summary>
        internal List<object> Cells()
        {
            var cells = new List<object>();
            for (int row = FirstRow; row <= LastRow; row++)
            {
                for (int column = FirstColumn; column <= LastColumn; column++)
                {
                    cells.Add(Data.GetValue(row, column));
                }
            }
            return cells;
        }
    }

    /// <summary>A sparse sheet of values.</summary>
    internal class ChartData : IOfficeChartData
    {
        private readonly Dictionary<(int, int), object> values = new Dictionary<(int, int), object>();

        public void SetValue(int row, int column, object value) => values[(row, column)] = value;

        internal object GetValue(int row, int column) => values.TryGetValue((row, column), out object value) ? value : null;

        public IOfficeChartRange this[int firstRow, int firstColumn, int lastRow, int lastColumn] =>
            new ChartRange { Data = this, FirstRow = firstRow, FirstColumn = firstColumn, LastRow = lastRow, LastColumn = lastColumn };
    }

    internal class ChartSerieFormat : IOfficeChartSerieDataFormat
    {
        public OfficeChartMarkerType MarkerStyle { get; set; }
    }

    internal class ChartSerie : IOfficeChartSerie
    {
        internal string Name;
        public IOfficeChartRange CategoryLabels { get; set; }
        public IOfficeChartRange Values { get; set; }
        public IOfficeChartSerieDataFormat SerieFormat { get; } = new ChartSerieFormat();
    }

    internal class ChartSeries : IOfficeChartSeries
    {
        internal readonly List<ChartSerie> Items = new List<ChartSerie>();

        public IOfficeChartSerie Add(string name)
        {
            var serie = new ChartSerie { Name = name };
            Items.Add(serie);
            return serie;
        }

        public IEnumerator<IOfficeChartSerie> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Either axis of a chart.</summary>
    internal class ChartAxis : IOfficeChartCategoryAxis, IOfficeChartValueAxis
    {
        public string Title { get; set; }
        public IOfficeChartTextArea TitleArea { get; } = new ChartTextArea();
        public bool HasMajorGridLines { get; set; } = true;
        public bool HasMinorGridLines { get; set; }
        public double MinimumValue { get; set; } = double.NaN;
        public double MaximumValue { get; set; } = double.NaN;
    }
}
