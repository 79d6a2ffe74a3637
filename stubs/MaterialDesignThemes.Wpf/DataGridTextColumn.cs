// Stand-in for the MaterialDesignThemes.Wpf library, which NuGet does not serve here: only what this program uses.
namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// A text column for the decision table grids; it is a WPF DataGridTextColumn, so code that
    /// takes or tests for the WPF type accepts it.
    /// </summary>
    public class DataGridTextColumn : System.Windows.Controls.DataGridTextColumn
    {
    }
}
