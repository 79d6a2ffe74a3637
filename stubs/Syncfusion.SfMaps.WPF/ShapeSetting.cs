// Stand-in for the Syncfusion SfMaps WPF library, which NuGet does not serve here: only what this program uses.
using System;
using System.Windows;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Maps
{
    /// <summary>How a layer's shapes are painted.</summary>
    public class ShapeSetting : DependencyObject
    {
        public static readonly DependencyProperty ShapeFillProperty =
            DependencyProperty.Register(nameof(ShapeFill), typeof(Brush), typeof(ShapeSetting), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeStrokeProperty =
            DependencyProperty.Register(nameof(ShapeStroke), typeof(Brush), typeof(ShapeSetting), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeStrokeThicknessProperty =
            DependencyProperty.Register(nameof(ShapeStrokeThickness), typeof(double), typeof(ShapeSetting), new PropertyMetadata(1d));

        public static readonly DependencyProperty SelectedShapeColorProperty =
            DependencyProperty.Register(nameof(SelectedShapeColor), typeof(Brush), typeof(ShapeSetting), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeValuePathProperty =
            DependencyProperty.Register(nameof(ShapeValuePath), typeof(string), typeof(ShapeSetting), new PropertyMetadata(null));

        public Brush ShapeFill
        {
            get => (Brush)GetValue(ShapeFillProperty);
            set => SetValue(ShapeFillProperty, value);
        }

        public Brush ShapeStroke
        {
            get => (Brush)GetValue(ShapeStrokeProperty);
            set => SetValue(ShapeStrokeProperty, value);
        }

        public double ShapeStrokeThickness
        {
            get => (double)GetValue(ShapeStrokeThicknessProperty);
            set => SetValue(ShapeStrokeThicknessProperty, value);
        }

        /// <summary>The fill of a selected shape.</summary>
        public Brush SelectedShapeColor
        {
            get => (Brush)GetValue(SelectedShapeColorProperty);
            set => SetValue(SelectedShapeColorProperty, value);
        }

        /// <summary>The item property whose value a shape carries (MapShape.ShapeValue).</summary>
        public string ShapeValuePath
        {
            get => (string)GetValue(ShapeValuePathProperty);
            set => SetValue(ShapeValuePathProperty, value);
        }
    }

    /// <summary>What a shape's tooltip shows: the shapefile table field named by ValuePath.</summary>
    public class ToolTipSetting : DependencyObject
    {
        public static readonly DependencyProperty ValuePathProperty =
            DependencyProperty.Register(nameof(ValuePath), typeof(string), typeof(ToolTipSetting), new PropertyMetadata(null));

        public string ValuePath
        {
            get => (string)GetValue(ValuePathProperty);
            set => SetValue(ValuePathProperty, value);
        }
    }

    /// <summary>One shape of a layer; its DataContext is the item matched to it.</summary>
    public class MapShape : FrameworkElement
    {
        public static readonly DependencyProperty ShapeValueProperty =
            DependencyProperty.Register(nameof(ShapeValue), typeof(object), typeof(MapShape), new PropertyMetadata(null));

        /// <summary>The value of the item property named by ShapeSetting.ShapeValuePath.</summary>
        public object ShapeValue
        {
            get => GetValue(ShapeValueProperty);
            set => SetValue(ShapeValueProperty, value);
        }
    }

    /// <summary>The arguments of ShapeFileLayer.ShapesSelected.</summary>
    public class SelectionEventArgs : EventArgs
    {
    }
}
