/*
 * A user control whose three click handlers switch the uiManagementSettingsTabs tab control to its
 * first, second or third tab: plant communities, land management and reservoirs, in that order.
 * The indexes have to match the order of the tabs in the control's XAML.
 */
using SWATPlusToolbox.views.pages.managementControls;
using System.Windows;
using System.Windows.Controls;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;
using System.Windows.Media.Animation;
using Microsoft.Data.Sqlite;
using System.Windows.Media.Effects;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for managementSettings.xaml
    /// </summary>
    public partial class managementSettings : System.Windows.Controls.UserControl
    {
        public managementSettings()
        {
            InitializeComponent();
        }

        private void navigatePlantCommunities(object sender, RoutedEventArgs e)
        {
            // Tab indexes are zero-based, so 0 selects the first tab.
            uiManagementSettingsTabs.SelectedIndex = 0;
        }

        private void navigateLandManagement(object sender, RoutedEventArgs e)
        {
            uiManagementSettingsTabs.SelectedIndex = 1;
        }

        private void navigateReservoirs(object sender, RoutedEventArgs e)
        {
            uiManagementSettingsTabs.SelectedIndex = 2;
        }
    }
}
