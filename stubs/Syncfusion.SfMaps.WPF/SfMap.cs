// Stand-in for the Syncfusion SfMaps WPF library, which NuGet does not serve here: only what this program uses.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.Maps
{
    /// <summary>A map: the layers it shows, and whether the user may zoom and pan. Nothing is drawn.</summary>
    public class SfMap : Control
    {
        public static readonly DependencyProperty LayersProperty =
            DependencyProperty.Register(nameof(Layers), typeof(ObservableCollection<MapLayer>), typeof(SfMap), new PropertyMetadata(null));

        public static readonly DependencyProperty EnableZoomProperty =
            DependencyProperty.Register(nameof(EnableZoom), typeof(bool), typeof(SfMap), new PropertyMetadata(false));

        public static readonly DependencyProperty EnablePanProperty =
            DependencyProperty.Register(nameof(EnablePan), typeof(bool), typeof(SfMap), new PropertyMetadata(false));

        public SfMap()
        {
            SetValue(LayersProperty, new ObservableCollection<MapLayer>());
        }

        /// <summary>The layers, drawn in order.</summary>
        public ObservableCollection<MapLayer> Layers
        {
            get => (ObservableCollection<MapLayer>)GetValue(LayersProperty);
            set => SetValue(LayersProperty, value);
        }

        public bool EnableZoom
        {
            get => (bool)GetValue(EnableZoomProperty);
            set => SetValue(EnableZoomProperty, value);
        }

        public bool EnablePan
        {
            get => (bool)GetValue(EnablePanProperty);
            set => SetValue(EnablePanProperty, value);
        }
    }
}
