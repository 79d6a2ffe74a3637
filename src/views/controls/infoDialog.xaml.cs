/*
 * A themed message window. The constructor gives it custom chrome and a fixed height, then paints
 * it with colours from settings, choosing dark variants when the main window's navigation toggle
 * is checked. The caller then calls showMessage with a caption, title, description, button names
 * and icon type. That call reveals the named buttons, picks an icon and optionally collapses the
 * sub-header row. Clicking a button sets its matching nullable flag to true and closes the window,
 * so the caller learns the answer by reading Cancel, Yes, No or Ok afterwards.
 */
using SWATPlusToolbox.modules;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for infoDialog.xaml
    /// </summary>
    public partial class infoDialog : System.Windows.Window
    {

        public infoDialog()
        {
            InitializeComponent();
            // WindowChrome replaces the standard frame. The height is fixed at 220 here so that
            // showMessage can shrink it when there is no sub-header.
            WindowChrome.SetWindowChrome(this, new WindowChrome());
            this.Height = 220;
            paint();
        }

        /// <summary>
        /// Each flag stays null until its button's click handler sets it to true just before
        /// closing. Callers read these flags after the dialog closes to learn which button ended
        /// it.
        /// </summary>
        public bool? Cancel { get; set; }
        public bool? Yes { get; set; }
        public bool? No { get; set; }
        public bool? Ok { get; set; }

        public bool paint()
        {
            bool returnValue = false;

            // Brushes are built inside Dispatcher.Invoke so they are created on the UI thread. If
            // there is no main window, the lambda stops before any brush is set.
            Application.Current.Dispatcher.Invoke((Func<bool>)(() =>
            {
                MainWindow main_dll = (MainWindow)Application.Current.MainWindow;

                if (main_dll == null)
                    return false;

                // Light-theme settings are the defaults; the dark ones replace them only when the
                // main window's navigation toggle is checked.
                String blackTextColour = modules.settings.lightBlackText;
                String whiteTextColour = modules.settings.lightPrimaryText;
                String topGridColour = modules.settings.lightAccentColour;
                String fullBackgroundColor = modules.settings.lightFullBackground;
                String backgroundOutline = modules.settings.lightPrimaryHueDarkBrush;

                if (main_dll.uiNavigationArea.uiToggleButton.IsChecked == true)
                {
                    whiteTextColour = modules.settings.darkPrimaryText;
                    blackTextColour = modules.settings.darkBlackText;
                    topGridColour = modules.settings.darkTopGridVariation; ;
                    fullBackgroundColor = modules.settings.darkFullBackground;
                    backgroundOutline = modules.settings.darkPrimaryHueDarkBrush;
                }

                // ConvertFromString throws if a setting string is not a colour it can parse, so
                // every settings value used here must be a valid colour string.
                uiFullBackGroundDialog.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(fullBackgroundColor));               
                uiAccentRegion.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(topGridColour));
                
                uiBottomPrimaryColourBar.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(backgroundOutline));
                
                // All four text elements, including the icon, use the same foreground colour.
                uiCaption.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(whiteTextColour));
                uiDialogTitle.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(whiteTextColour));
                uiIconType.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(whiteTextColour));
                uiDetails.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(whiteTextColour));
                return true;

            }));
            
            return returnValue;
        }

        public void showMessage(String caption, String title, String description, ObservableCollection<String> buttons, String iconType = "information", bool hasSubHeader=true)
        {
            uiCaption.Text = caption;
            uiDialogTitle.Text = title;
            uiDetails.Text = description;

            // Button names are compared lower-cased, so "OK" and "ok" both reveal the OK button,
            // and unknown names are ignored. Buttons are only made visible here, never hidden.
            foreach (String buttonName in buttons)
            {

                switch (buttonName.ToLower())
                {
                    case ("cancel"):
                        uiCancelButton.Visibility = Visibility.Visible;
                        break;

                    case ("yes"):
                        uiYesButton.Visibility = Visibility.Visible;
                        break;

                    case ("no"):
                        uiNoButton.Visibility = Visibility.Visible;
                        break;

                    case ("ok"):
                        uiOkButton.Visibility = Visibility.Visible;
                        break;

                }
            }

            // Unlike button names, the icon type is matched case-sensitively. "info",
            // "information" and any unrecognised value all give the Info icon.
            switch (iconType)
            {
                case ("error"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.Error;
                    break;

                case ("warning"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.Alert;
                    break;

                case ("question"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.HelpCircle;
                    break;

                case ("critical"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.DeleteAlert;
                    break;

                case ("information"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.Info;
                    break;

                case ("info"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.Info;
                    break;

                case ("success"):
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.Success;
                    break;

                default:
                    uiIconType.Kind = MaterialDesignThemes.Wpf.PackIconKind.Info;
                    break;
            }

            // Without a sub-header the row collapses to zero height, the title text is cleared and
            // the window loses 40 units, so the 220 set in the constructor becomes 180.
            if (hasSubHeader == false)
            {
                subHeaderRow.Height = new System.Windows.GridLength(0, GridUnitType.Star);
                uiDialogTitle.Text = "";
                this.Height -= 40;
            } 
            else
            {
                subHeaderRow.Height = new System.Windows.GridLength(30, GridUnitType.Pixel);
            }

        }

        /// <summary>
        /// Each click handler records its answer before calling Close, so the flag is already set
        /// when the caller regains control.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Cancel = true;
            this.Close();
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            this.Yes = true;
            this.Close();
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            this.No = true;
            this.Close();
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.Ok = true;
            this.Close();
        }
    }
}
