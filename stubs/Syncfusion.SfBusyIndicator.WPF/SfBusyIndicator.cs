// Stand-in for the Syncfusion SfBusyIndicator WPF library, which NuGet does not serve here: only what this program uses.
using System.Windows;
using System.Windows.Controls;

namespace Syncfusion.Windows.Controls.Notification
{
    /// <summary>A "working" indicator, shown while IsBusy is true. Nothing is drawn.</summary>
    public class SfBusyIndicator : Control
    {
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(nameof(IsBusy), typeof(bool), typeof(SfBusyIndicator), new PropertyMetadata(true));

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }
    }
}
