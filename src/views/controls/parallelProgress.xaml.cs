/*
 * Code-behind for a WPF user control whose constructor just loads its layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for ParallelProgress.xaml
    /// </summary>
    public partial class parallelProgress : UserControl
    {
        public parallelProgress()
        {
            // Builds the control's content from its XAML; without this call the control stays
            // empty.
            InitializeComponent();
        }
    }
}
