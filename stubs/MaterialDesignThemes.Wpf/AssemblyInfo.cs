// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
using System.Windows.Markup;

// The program's XAML maps its materialDesign prefix to this URI.
[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
