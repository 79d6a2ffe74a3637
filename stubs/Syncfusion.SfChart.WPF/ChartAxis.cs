// Stand-in for the Syncfusion SfChart WPF library, which NuGet does not serve here: only what this program uses.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>How far a numerical axis's range reaches past the plotted values.</summary>
    public enum NumericalPadding
    {
        Auto,
        Additional
    }

    /// <summary>A chart axis: its header; the axis labels take the control's Foreground.</summary>
    public abstract class ChartAxis : Control
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(ChartAxis), new PropertyMetadata(null));

        /// <summary>The axis title.</summary>
        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }
    }

    /// <summary>An axis of named categories, in the order of the data.</summary>
    public class CategoryAxis : ChartAxis
    {
    }

    /// <summary>An axis of dates.</summary>
    public class DateTimeAxis : ChartAxis
    {
        public static readonly DependencyProperty LabelFormatProperty =
            DependencyProperty.Register(nameof(LabelFormat), typeof(string), typeof(DateTimeAxis), new PropertyMetadata(null));

        /// <summary>The date format of the labels (e.g. "dd/MM/yyyy").</summary>
        public string LabelFormat
        {
            get => (string)GetValue(LabelFormatProperty);
            set => SetValue(LabelFormatProperty, value);
        }
    }

    /// <summary>A linear numerical axis; Minimum and Maximum are null when taken from the data.</summary>
    public class NumericalAxis : ChartAxis
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double?), typeof(NumericalAxis), new PropertyMetadata(null));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(double?), typeof(NumericalAxis), new PropertyMetadata(null));

        public static readonly DependencyProperty RangePaddingProperty =
            DependencyProperty.Register(nameof(RangePadding), typeof(NumericalPadding), typeof(NumericalAxis), new PropertyMetadata(NumericalPadding.Auto));

        public double? Minimum
        {
            get => (double?)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public double? Maximum
        {
            get => (double?)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>How far the range reaches past the data when it is taken from the data.</summary>
        public NumericalPadding RangePadding
        {
            get => (NumericalPadding)GetValue(RangePaddingProperty);
            set => SetValue(RangePaddingProperty, value);
        }
    }

    /// <summary>A logarithmic axis; Minimum and Interval are null when taken from the data.</summary>
    public class LogarithmicAxis : ChartAxis
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double?), typeof(LogarithmicAxis), new PropertyMetadata(null));

        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register(nameof(Interval), typeof(double?), typeof(LogarithmicAxis), new PropertyMetadata(null));

        public static readonly DependencyProperty LogarithmicBaseProperty =
            DependencyProperty.Register(nameof(LogarithmicBase), typeof(double), typeof(LogarithmicAxis), new PropertyMetadata(10d));

        public double? Minimum
        {
            get => (double?)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        /// <summary>The step between labels, in powers of LogarithmicBase.</summary>
        public double? Interval
        {
            get => (double?)GetValue(IntervalProperty);
            set => SetValue(IntervalProperty, value);
        }

        public double LogarithmicBase
        {
            get => (double)GetValue(LogarithmicBaseProperty);
            set => SetValue(LogarithmicBaseProperty, value);
        }
    }
}
