using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using UserControl = System.Windows.Controls.UserControl;
using static SWATPlusToolbox.modules.settings;
using SWATPlusToolbox.modules.dataStructures;
using Syncfusion.UI.Xaml.Charts;
using Label = System.Windows.Controls.Label;
using static SWATPlusToolbox.modules.toolboxFunctions;

namespace SWATPlusToolbox.views.controls.check
{
    public partial class overview : UserControl
    {
        public overview()
        {
            // Builds the named elements declared in overview.xaml; the empty handlers below are
            // wired to them there.
            InitializeComponent();
        }

        /// <summary>
        /// Raised when the variable drop-down closes; the body is empty, so picking a variable does
        /// not redraw the chart.
        /// </summary>
        private void aggregated_chart(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checked and Unchecked on the plot switch map to soil and landuse; both bodies are empty.
        /// </summary>
        private void show_soil_summary(object sender, RoutedEventArgs e)
        {
        }

        private void show_landuse_summary(object sender, RoutedEventArgs e)
        {
        }
    }
}
