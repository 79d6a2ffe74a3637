using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace SWATPlusToolbox
{
    /// <summary>
    /// Interaction logic for App.xaml: the start, which opens MainWindow. A path given on the command
    /// line (a .spt, .sptp, project folder or GIS project database) opens once the window is up.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The model's files always write decimals with a point, so numbers are read and
            // written with the invariant number format whatever the machine's regional settings.
            CultureInfo culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            culture.NumberFormat = CultureInfo.InvariantCulture.NumberFormat;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            base.OnStartup(e);
            if (e.Args.Length > 0)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => ((MainWindow)MainWindow).uiHome.open_path(Path.GetFullPath(e.Args[0]))));
            }
        }
    }
}
