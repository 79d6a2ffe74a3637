using Syncfusion.UI.Xaml.Charts;
using Syncfusion.UI.Xaml.ProgressBar;
using System.Windows;
using System.Windows.Controls;
using SWATPlusToolbox.modules;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for automaticSectionCharts.xaml
    /// </summary>
    public partial class automaticSectionCharts : UserControl
    {
        /// <summary>
        /// Holds the time-series, parameter and duration-curve charts; autoCalibration.evaluateBest
        /// fills their series through their names when a run ends.
        /// </summary>
        public automaticSectionCharts()
        {
            InitializeComponent();
        }
    }


}
