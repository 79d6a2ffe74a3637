// Stand-in for the Syncfusion SfMaps WPF library, which NuGet does not serve here: only what this program uses.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Syncfusion.UI.Xaml.Maps
{
    /// <summary>
    /// A layer of shapes read from a shapefile: the file's path and how its shapes are painted.
    /// The path is only held; Refresh is where a renderer would reread it.
    /// </summary>
    public abstract class MapLayer : Control
    {
        public static readonly DependencyProperty UriProperty =
            DependencyProperty.Register(nameof(Uri), typeof(string), typeof(MapLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeSettingsProperty =
            DependencyProperty.Register(nameof(ShapeSettings), typeof(ShapeSetting), typeof(MapLayer), new PropertyMetadata(null));

        /// <summary>The path of the shapefile (.shp); null or empty for none.</summary>
        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }

        /// <summary>The fill and stroke of the shapes.</summary>
        public ShapeSetting ShapeSettings
        {
            get => (ShapeSetting)GetValue(ShapeSettingsProperty);
            set => SetValue(ShapeSettingsProperty, value);
        }

        /// <summary>Rereads the layer after Uri or its items changed; nothing to do without drawing.</summary>
        public void Refresh()
        {
        }
    }

    /// <summary>
    /// The main layer of a map: besides its shapefile, the items matched to the shapes (by
    /// ShapeIDPath on the item and ShapeIDTableField in the shapefile's table), the markers,
    /// the tooltip, the layers drawn over it and the user's shape selection.
    /// </summary>
    public class ShapeFileLayer : MapLayer
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeIDPathProperty =
            DependencyProperty.Register(nameof(ShapeIDPath), typeof(string), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty ShapeIDTableFieldProperty =
            DependencyProperty.Register(nameof(ShapeIDTableField), typeof(string), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty ToolTipSettingsProperty =
            DependencyProperty.Register(nameof(ToolTipSettings), typeof(ToolTipSetting), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty SubShapeFileLayersProperty =
            DependencyProperty.Register(nameof(SubShapeFileLayers), typeof(ObservableCollection<SubShapeFileLayer>), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty MarkersProperty =
            DependencyProperty.Register(nameof(Markers), typeof(IEnumerable), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty MarkerLabelForegroundProperty =
            DependencyProperty.Register(nameof(MarkerLabelForeground), typeof(Brush), typeof(ShapeFileLayer), new PropertyMetadata(null));

        public static readonly DependencyProperty EnableSelectionProperty =
            DependencyProperty.Register(nameof(EnableSelection), typeof(bool), typeof(ShapeFileLayer), new PropertyMetadata(false));

        public static readonly DependencyProperty EnableMultiSelectionProperty =
            DependencyProperty.Register(nameof(EnableMultiSelection), typeof(bool), typeof(ShapeFileLayer), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowMapItemsProperty =
            DependencyProperty.Register(nameof(ShowMapItems), typeof(bool), typeof(ShapeFileLayer), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowMapShapeToolTipProperty =
            DependencyProperty.Register(nameof(ShowMapShapeToolTip), typeof(bool), typeof(ShapeFileLayer), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowToolTipProperty =
            DependencyProperty.Register(nameof(ShowToolTip), typeof(bool), typeof(ShapeFileLayer), new PropertyMetadata(false));

        public ShapeFileLayer()
        {
            SetValue(SubShapeFileLayersProperty, new ObservableCollection<SubShapeFileLayer>());
        }

        /// <summary>The items matched to the shapes; a selected shape's DataContext is its item.</summary>
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>The item property that holds a shape's id.</summary>
        public string ShapeIDPath
        {
            get => (string)GetValue(ShapeIDPathProperty);
            set => SetValue(ShapeIDPathProperty, value);
        }

        /// <summary>The shapefile table field that holds a shape's id.</summary>
        public string ShapeIDTableField
        {
            get => (string)GetValue(ShapeIDTableFieldProperty);
            set => SetValue(ShapeIDTableFieldProperty, value);
        }

        /// <summary>What the tooltip of a shape shows.</summary>
        public ToolTipSetting ToolTipSettings
        {
            get => (ToolTipSetting)GetValue(ToolTipSettingsProperty);
            set => SetValue(ToolTipSettingsProperty, value);
        }

        /// <summary>The layers drawn over this one (lakes, rivers).</summary>
        public ObservableCollection<SubShapeFileLayer> SubShapeFileLayers
        {
            get => (ObservableCollection<SubShapeFileLayer>)GetValue(SubShapeFileLayersProperty);
            set => SetValue(SubShapeFileLayersProperty, value);
        }

        /// <summary>The point items marked on the map (the observation points).</summary>
        public IEnumerable Markers
        {
            get => (IEnumerable)GetValue(MarkersProperty);
            set => SetValue(MarkersProperty, value);
        }

        /// <summary>The colour of the markers' labels.</summary>
        public Brush MarkerLabelForeground
        {
            get => (Brush)GetValue(MarkerLabelForegroundProperty);
            set => SetValue(MarkerLabelForegroundProperty, value);
        }

        /// <summary>Whether a click selects a shape.</summary>
        public bool EnableSelection
        {
            get => (bool)GetValue(EnableSelectionProperty);
            set => SetValue(EnableSelectionProperty, value);
        }

        /// <summary>Whether more than one shape can be selected at a time.</summary>
        public bool EnableMultiSelection
        {
            get => (bool)GetValue(EnableMultiSelectionProperty);
            set => SetValue(EnableMultiSelectionProperty, value);
        }

        public bool ShowMapItems
        {
            get => (bool)GetValue(ShowMapItemsProperty);
            set => SetValue(ShowMapItemsProperty, value);
        }

        public bool ShowMapShapeToolTip
        {
            get => (bool)GetValue(ShowMapShapeToolTipProperty);
            set => SetValue(ShowMapShapeToolTipProperty, value);
        }

        public bool ShowToolTip
        {
            get => (bool)GetValue(ShowToolTipProperty);
            set => SetValue(ShowToolTipProperty, value);
        }

        /// <summary>The shapes the user has selected, first selected first.</summary>
        public ObservableCollection<MapShape> SelectedMapShapes { get; } = new ObservableCollection<MapShape>();

        /// <summary>
        /// Raised, with the layer as sender, when the user's selection changes. Nothing here
        /// selects shapes, so it is never raised.
        /// </summary>
#pragma warning disable CS0067
        public event EventHandler<SelectionEventArgs> ShapesSelected;
#pragma warning restore CS0067
    }

    /// <summary>A layer drawn over a ShapeFileLayer; LabelPath names the table field shown as a label.</summary>
    public class SubShapeFileLayer : MapLayer
    {
        public static readonly DependencyProperty LabelPathProperty =
            DependencyProperty.Register(nameof(LabelPath), typeof(string), typeof(SubShapeFileLayer), new PropertyMetadata(null));

        public string LabelPath
        {
            get => (string)GetValue(LabelPathProperty);
            set => SetValue(LabelPathProperty, value);
        }
    }
}
