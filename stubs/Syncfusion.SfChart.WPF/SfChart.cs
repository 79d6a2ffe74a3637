// Stand-in for the Syncfusion SfChart WPF library, which NuGet does not serve here: only what this program uses.
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Syncfusion.UI.Xaml.Charts
{
    /// <summary>
    /// A chart: a header, a primary (X) and a secondary (Y) axis, a legend and the series put
    /// inside it in XAML or added from code. It only holds them; nothing is drawn.
    /// </summary>
    [ContentProperty(nameof(Series))]
    public class SfChart : Control
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register(nameof(Header), typeof(object), typeof(SfChart), new PropertyMetadata(null));

        public static readonly DependencyProperty PrimaryAxisProperty =
            DependencyProperty.Register(nameof(PrimaryAxis), typeof(ChartAxis), typeof(SfChart), new PropertyMetadata(null));

        public static readonly DependencyProperty SecondaryAxisProperty =
            DependencyProperty.Register(nameof(SecondaryAxis), typeof(ChartAxis), typeof(SfChart), new PropertyMetadata(null));

        public static readonly DependencyProperty LegendProperty =
            DependencyProperty.Register(nameof(Legend), typeof(object), typeof(SfChart), new PropertyMetadata(null));

        public static readonly DependencyProperty SeriesProperty =
            DependencyProperty.Register(nameof(Series), typeof(ChartSeriesCollection), typeof(SfChart), new PropertyMetadata(null));

        public SfChart()
        {
            SetValue(SeriesProperty, new ChartSeriesCollection());
        }

        /// <summary>The chart's title (the observation or chart name).</summary>
        public object Header
        {
            get => GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>The horizontal axis (category, date or numerical).</summary>
        public ChartAxis PrimaryAxis
        {
            get => (ChartAxis)GetValue(PrimaryAxisProperty);
            set => SetValue(PrimaryAxisProperty, value);
        }

        /// <summary>The vertical axis (numerical or logarithmic).</summary>
        public ChartAxis SecondaryAxis
        {
            get => (ChartAxis)GetValue(SecondaryAxisProperty);
            set => SetValue(SecondaryAxisProperty, value);
        }

        /// <summary>The legend, a ChartLegend in the program's XAML.</summary>
        public object Legend
        {
            get => GetValue(LegendProperty);
            set => SetValue(LegendProperty, value);
        }

        /// <summary>The series shown in the chart.</summary>
        public ChartSeriesCollection Series
        {
            get => (ChartSeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

        /// <summary>
        /// Writes the chart as it is laid out on screen to an image file; the extension picks
        /// the format (.jpg/.jpeg, .bmp, anything else PNG).
        /// </summary>
        public void Save(string fileName)
        {
            int width = (int)System.Math.Max(1, System.Math.Ceiling(ActualWidth));
            int height = (int)System.Math.Max(1, System.Math.Ceiling(ActualHeight));
            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this);

            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            BitmapEncoder encoder = extension == ".jpg" || extension == ".jpeg" ? new JpegBitmapEncoder()
                : extension == ".bmp" ? new BmpBitmapEncoder()
                : new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using FileStream stream = File.Create(fileName);
            encoder.Save(stream);
        }
    }

    /// <summary>The series of a chart.</summary>
    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }
}
