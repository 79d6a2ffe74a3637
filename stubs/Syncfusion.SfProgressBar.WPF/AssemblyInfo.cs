// Stand-in for the Syncfusion SfProgressBar WPF library, which NuGet does not serve here: only what this program uses.
using System.Windows.Markup;

// The program's XAML maps its syncfusion prefix to this URI.
[assembly: XmlnsDefinition("http://schemas.syncfusion.com/wpf", "Syncfusion.UI.Xaml.ProgressBar")]
