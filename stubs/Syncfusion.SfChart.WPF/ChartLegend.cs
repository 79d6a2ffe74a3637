// Stand-in for the Syncfusion SfChart WPF library, which NuGet does not serve here: only what this program uses.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>Where a legend sits around the chart.</summary>
    public enum ChartDock
    {
        Top
    }

    /// <summary>A chart's legend, listing the series by their Label.</summary>
    public class ChartLegend : Control
    {
        public static readonly DependencyProperty DockPositionProperty =
            DependencyProperty.Register(nameof(DockPosition), typeof(ChartDock), typeof(ChartLegend), new PropertyMetadata(ChartDock.Top));

        /// <summary>The side of the chart the legend is on.</summary>
        public ChartDock DockPosition
        {
            get => (ChartDock)GetValue(DockPositionProperty);
            set => SetValue(DockPositionProperty, value);
        }
    }
}
