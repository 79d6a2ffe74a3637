// Stand-in for the Syncfusion SfChart WPF library, which NuGet does not serve here: only what this program uses.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>
    /// A series of a chart: the items it plots and the names of the item properties that give
    /// each point's X and Y values.
    /// </summary>
    public abstract class ChartSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty XBindingPathProperty =
            DependencyProperty.Register(nameof(XBindingPath), typeof(string), typeof(ChartSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty YBindingPathProperty =
            DependencyProperty.Register(nameof(YBindingPath), typeof(string), typeof(ChartSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register(nameof(Label), typeof(string), typeof(ChartSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty InteriorProperty =
            DependencyProperty.Register(nameof(Interior), typeof(Brush), typeof(ChartSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty EnableAnimationProperty =
            DependencyProperty.Register(nameof(EnableAnimation), typeof(bool), typeof(ChartSeries), new PropertyMetadata(false));

        public static readonly DependencyProperty AnimationDurationProperty =
            DependencyProperty.Register(nameof(AnimationDuration), typeof(TimeSpan), typeof(ChartSeries), new PropertyMetadata(TimeSpan.Zero));

        public static readonly DependencyProperty ShowTooltipProperty =
            DependencyProperty.Register(nameof(ShowTooltip), typeof(bool), typeof(ChartSeries), new PropertyMetadata(false));

        /// <summary>The items plotted, one point each.</summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The item property that gives a point's X value.</summary>
        public string XBindingPath
        {
            get => (string)GetValue(XBindingPathProperty);
            set => SetValue(XBindingPathProperty, value);
        }

        /// <summary>The item property that gives a point's Y value.</summary>
        public string YBindingPath
        {
            get => (string)GetValue(YBindingPathProperty);
            set => SetValue(YBindingPathProperty, value);
        }

        /// <summary>The series' name in the legend.</summary>
        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        /// <summary>The fill of the series' points or shapes.</summary>
        public Brush Interior
        {
            get => (Brush)GetValue(InteriorProperty);
            set => SetValue(InteriorProperty, value);
        }

        public bool EnableAnimation
        {
            get => (bool)GetValue(EnableAnimationProperty);
            set => SetValue(EnableAnimationProperty, value);
        }

        public TimeSpan AnimationDuration
        {
            get => (TimeSpan)GetValue(AnimationDurationProperty);
            set => SetValue(AnimationDurationProperty, value);
        }

        /// <summary>Whether a point's values show when the pointer is over it.</summary>
        public bool ShowTooltip
        {
            get => (bool)GetValue(ShowTooltipProperty);
            set => SetValue(ShowTooltipProperty, value);
        }
    }

    /// <summary>Points joined by straight lines.</summary>
    public class LineSeries : ChartSeries
    {
    }

    /// <summary>A line series meant for many points.</summary>
    public class FastLineSeries : ChartSeries
    {
    }

    /// <summary>Horizontal bars, one per item.</summary>
    public class BarSeries : ChartSeries
    {
    }

    /// <summary>Vertical columns, one per item.</summary>
    public class ColumnSeries : ChartSeries
    {
    }

    /// <summary>A line with the area below it filled.</summary>
    public class AreaSeries : ChartSeries
    {
    }

    /// <summary>A filled band between a low and a high line (the 95PPU band).</summary>
    public class RangeAreaSeries : ChartSeries
    {
    }

    /// <summary>Unjoined points (the dotty plots).</summary>
    public class ScatterSeries : ChartSeries
    {
        public static readonly DependencyProperty ScatterHeightProperty =
            DependencyProperty.Register(nameof(ScatterHeight), typeof(double), typeof(ScatterSeries), new PropertyMetadata(20d));

        public static readonly DependencyProperty ScatterWidthProperty =
            DependencyProperty.Register(nameof(ScatterWidth), typeof(double), typeof(ScatterSeries), new PropertyMetadata(20d));

        /// <summary>The height of each point's mark.</summary>
        public double ScatterHeight
        {
            get => (double)GetValue(ScatterHeightProperty);
            set => SetValue(ScatterHeightProperty, value);
        }

        /// <summary>The width of each point's mark.</summary>
        public double ScatterWidth
        {
            get => (double)GetValue(ScatterWidthProperty);
            set => SetValue(ScatterWidthProperty, value);
        }
    }

    /// <summary>A ring split into one segment per item; a segment can be pulled out.</summary>
    public class DoughnutSeries : ChartSeries
    {
        public static readonly DependencyProperty DoughnutCoefficientProperty =
            DependencyProperty.Register(nameof(DoughnutCoefficient), typeof(double), typeof(DoughnutSeries), new PropertyMetadata(0.8));

        public static readonly DependencyProperty ExplodeIndexProperty =
            DependencyProperty.Register(nameof(ExplodeIndex), typeof(int), typeof(DoughnutSeries), new PropertyMetadata(-1));

        public static readonly DependencyProperty ExplodeOnMouseClickProperty =
            DependencyProperty.Register(nameof(ExplodeOnMouseClick), typeof(bool), typeof(DoughnutSeries), new PropertyMetadata(false));

        public static readonly DependencyProperty ExplodeRadiusProperty =
            DependencyProperty.Register(nameof(ExplodeRadius), typeof(double), typeof(DoughnutSeries), new PropertyMetadata(30d));

        /// <summary>The inner radius as a share of the outer one.</summary>
        public double DoughnutCoefficient
        {
            get => (double)GetValue(DoughnutCoefficientProperty);
            set => SetValue(DoughnutCoefficientProperty, value);
        }

        /// <summary>The index of the segment pulled out; -1 for none.</summary>
        public int ExplodeIndex
        {
            get => (int)GetValue(ExplodeIndexProperty);
            set => SetValue(ExplodeIndexProperty, value);
        }

        /// <summary>Whether a click pulls the clicked segment out.</summary>
        public bool ExplodeOnMouseClick
        {
            get => (bool)GetValue(ExplodeOnMouseClickProperty);
            set => SetValue(ExplodeOnMouseClickProperty, value);
        }

        /// <summary>How far a pulled-out segment moves.</summary>
        public double ExplodeRadius
        {
            get => (double)GetValue(ExplodeRadiusProperty);
            set => SetValue(ExplodeRadiusProperty, value);
        }
    }
}
