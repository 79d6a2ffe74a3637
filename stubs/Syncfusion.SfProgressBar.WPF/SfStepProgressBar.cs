// Stand-in for the Syncfusion SfProgressBar WPF library, which NuGet does not serve here: only what this program uses.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.UI.Xaml.ProgressBar
{
    /// <summary>A list of steps (StepViewItem), laid out along Orientation.</summary>
    public class SfStepProgressBar : ItemsControl
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(SfStepProgressBar), new PropertyMetadata(Orientation.Horizontal));

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }
    }

    /// <summary>One step of an SfStepProgressBar; its content is the step's text or panel.</summary>
    public class StepViewItem : ContentControl
    {
    }
}
