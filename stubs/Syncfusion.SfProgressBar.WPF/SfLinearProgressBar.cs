// Stand-in for the Syncfusion SfProgressBar WPF library, which NuGet does not serve here: only what this program uses.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.ProgressBar
{
    /// <summary>
    /// A horizontal progress bar: Progress (and SecondaryProgress) out of Maximum, shown in
    /// SegmentCount segments over a track of TrackColor, with the ranges of RangeColors in their
    /// own colours. It only holds the values; nothing is drawn.
    /// </summary>
    public class SfLinearProgressBar : Control
    {
        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register(nameof(Progress), typeof(double), typeof(SfLinearProgressBar), new PropertyMetadata(0d));

        public static readonly DependencyProperty SecondaryProgressProperty =
            DependencyProperty.Register(nameof(SecondaryProgress), typeof(double), typeof(SfLinearProgressBar), new PropertyMetadata(0d));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(SfLinearProgressBar), new PropertyMetadata(100d));

        public static readonly DependencyProperty SegmentCountProperty =
            DependencyProperty.Register(nameof(SegmentCount), typeof(int), typeof(SfLinearProgressBar), new PropertyMetadata(1));

        public static readonly DependencyProperty TrackColorProperty =
            DependencyProperty.Register(nameof(TrackColor), typeof(Brush), typeof(SfLinearProgressBar), new PropertyMetadata(null));

        public static readonly DependencyProperty RangeColorsProperty =
            DependencyProperty.Register(nameof(RangeColors), typeof(RangeColorCollection), typeof(SfLinearProgressBar), new PropertyMetadata(null));

        public SfLinearProgressBar()
        {
            SetValue(RangeColorsProperty, new RangeColorCollection());
        }

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public double SecondaryProgress
        {
            get => (double)GetValue(SecondaryProgressProperty);
            set => SetValue(SecondaryProgressProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>The number of segments the bar is split into (one per iteration or year).</summary>
        public int SegmentCount
        {
            get => (int)GetValue(SegmentCountProperty);
            set => SetValue(SegmentCountProperty, value);
        }

        /// <summary>The fill of the part of the bar not yet reached.</summary>
        public Brush TrackColor
        {
            get => (Brush)GetValue(TrackColorProperty);
            set => SetValue(TrackColorProperty, value);
        }

        /// <summary>Colours for parts of the bar (the warm-up and the main run).</summary>
        public RangeColorCollection RangeColors
        {
            get => (RangeColorCollection)GetValue(RangeColorsProperty);
            set => SetValue(RangeColorsProperty, value);
        }
    }

    /// <summary>The colour ranges of a progress bar.</summary>
    public class RangeColorCollection : ObservableCollection<RangeColor>
    {
    }

    /// <summary>A part of a progress bar, from Start to End (in percent), shown in Color.</summary>
    public class RangeColor : DependencyObject
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(Color), typeof(RangeColor), new PropertyMetadata(Colors.Transparent));

        public static readonly DependencyProperty StartProperty =
            DependencyProperty.Register(nameof(Start), typeof(double), typeof(RangeColor), new PropertyMetadata(0d));

        public static readonly DependencyProperty EndProperty =
            DependencyProperty.Register(nameof(End), typeof(double), typeof(RangeColor), new PropertyMetadata(0d));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public double Start
        {
            get => (double)GetValue(StartProperty);
            set => SetValue(StartProperty, value);
        }

        public double End
        {
            get => (double)GetValue(EndProperty);
            set => SetValue(EndProperty, value);
        }
    }
}
