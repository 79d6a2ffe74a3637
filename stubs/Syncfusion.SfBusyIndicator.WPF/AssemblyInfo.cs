// Stand-in for the Syncfusion SfBusyIndicator WPF library, which NuGet does not serve here: only what this program uses.
using System.Windows.Markup;

// Most of the program's XAML maps its syncfusion prefix to this URI; home.xaml names the
// namespace and this assembly directly.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.Windows.Controls.Notification")]
