/*
 * Builds the title bar that sits above the main window: it shows the program name, version and
 * pre-release badge from the current settings constants, and routes navigation clicks to the main
 * window's tab switcher. It also drives the borderless window's own chrome, covering drag-to-move,
 * minimise, maximise/restore, close and hover images for the control box. Closing checks the main
 * window's run flags and asks for confirmation while any simulation, sensitivity or calibration
 * job is active. Dark and light mode rebuild the MaterialDesign palette from colour strings in the
 * settings module, then restyle the remaining elements and the tab strip for the tab last chosen
 * here.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static SWATPlusToolbox.modules.settings;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for navigationArea.xaml
    /// </summary>
    public partial class navigationArea : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for versionString; only the property setter writes it, so change
        /// notifications stay in step with the value.
        /// </summary>
        private string _versionString;

        public navigationArea()
        {
            InitializeComponent();
            // The constants are read once, so the labels reflect the values current when the
            // control is created and are not refreshed later.
            programConstants constants = currentConstants;

            // define version strings.
            string size = string.Empty;

            // Only a non-zero micro version is turned into text here.
            if (constants.microVersion != 0)
                size = constants.microVersion.ToString();

            // define version strings for be used in the UI.
            uiProgramTitle.Text = $"{constants.versionName} v{constants.majorVersion}.{constants.minorVersion}";
            // The full label always includes the micro part, even when it is zero; for example
            // major 2, minor 3, micro 0 gives the title "name v2.3" and this label "  v2.3.0",
            // with two leading spaces.
            uiProgramVersion.Text = $"  v{constants.majorVersion}.{constants.minorVersion}.{constants.microVersion}";

            // check if the build is a pre-release build and adjust the UI element visibility accordingly.
            isPreReleaseIndicator.Visibility = constants.isPreRelease ? Visibility.Visible : Visibility.Collapsed;
        }

        private void windowMinimise(object sender, RoutedEventArgs e)
        {
            // This acts on the application's main window rather than on whatever window hosts this
            // control.
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Raised by OnPropertyChanged so that bindings to versionString refresh.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Bindable version text; every assignment raises PropertyChanged, even when the new value
        /// equals the old one.
        /// </summary>
        public string versionString
        {
            get { return _versionString; }
            // The name passed must match the property name exactly, or bound targets will not
            // update.
            set { _versionString = value; OnPropertyChanged("versionString"); }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so the check avoids a NullReferenceException
            // before any binding has attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The navigation menu item for changing between tabs.
        /// </summary>
        /// <param name="sender">The object that generates the event when clicked.</param>
        /// <param name="e">Additional information about the event.</param>
        private void navigationButtonClicked(object sender, RoutedEventArgs e)
        {
            // Senders that are not buttons, or buttons without a string Tag, are ignored silently.
            Button button = sender as Button;
            if (button != null)
            {
                // The button's Tag carries the tab identifier, so each navigation button in the
                // markup must set a string Tag that the main window recognises.
                string tag = button.Tag as string;
                if (tag != null)
                {
                    ((MainWindow)Application.Current.MainWindow).navigateTab(tag);
                    // The tag is recorded after navigating so the theme methods can pass it to
                    // formatTabStrip and re-highlight the same tab after a palette change.
                    activeTabName = tag;
                }
            }
        }

        /// <summary>
        /// Window can be dragged to move it around the screen
        /// </summary>
        /// <param name="sender">The object that generates the event when clicked.</param>
        /// <param name="e">Additional information about the event.</param>
        private void dragWindow(object sender, MouseButtonEventArgs e)
        {
            //Drag window when user moves their mouse while the mouse button is pressed
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // GetWindow returns null if the control is not inside a window, and the
                // null-conditional call then skips the drag.
                Window window = Window.GetWindow(this);
                // DragMove blocks until the mouse button is released, and it is only valid while a
                // button is held down, which the Pressed check ensures.
                window?.DragMove();
            }
        }

        /// <summary>
        /// Images are dynamically changed to be highlighted on hover.
        /// </summary>
        /// <param name="sender">The object that generates the event when clicked.</param>
        /// <param name="e">Additional information about the event.</param>
        private void controlBoxColouringEnter(object sender, MouseEventArgs e)
        {
            // The grid's Tag names which control-box button is under the mouse, and each tag maps
            // to its own hover image.
            Grid grid = sender as Grid;
            if (grid != null)
            {
                // A fresh brush is built on every enter; if the tag matches none of the cases it
                // has no image, so the grid's background is replaced with an empty brush.
                ImageBrush brush = new ImageBrush();

                // Tag comparisons are exact and case-sensitive, so the tags in the markup must
                // match these strings character for character.
                if (grid.Tag.ToString() == "close")
                {
                    brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/closeHover.png"));
                }
                else if (grid.Tag.ToString() == "maxmiseRestore")
                {
                    // The icon depends on the main window state: Normal shows the maximise image,
                    // while Maximized or Minimized shows the restore image.
                    if (Application.Current.MainWindow.WindowState == WindowState.Normal)
                    {
                        brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/maxmiseHover.png"));
                    }
                    else
                    {
                        brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/restoreHover.png"));
                    }
                }
                else if (grid.Tag.ToString() == "minimise")
                {
                    brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/minimizeHover.png"));
                }

                // Assigning the brush replaces whatever background the grid had, including one set
                // by windowMaxmiseRestore.
                grid.Background = brush;
            }
        }

        /// <summary>
        /// Change images back to transparent if the mouse is not hovering over the image.
        /// </summary>
        /// <param name="sender">The object that generates the event when clicked.</param>
        /// <param name="e">Additional information about the event.</param>
        private void controlBoxColouringLeave(object sender, MouseEventArgs e)
        {
            // Mirrors controlBoxColouringEnter but loads the non-hover images, so the two handlers
            // must be kept in step when tags or images change.
            Grid grid = sender as Grid;
            if (grid != null)
            {
                // As on enter, an unmatched tag leaves the brush without an image.
                ImageBrush brush = new ImageBrush();

                if (grid.Tag.ToString() == "close")
                {
                    brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/closeNormal.png"));
                }
                else if (grid.Tag.ToString() == "maxmiseRestore")
                {
                    // Rechecked on leave because the window state may have changed by clicking
                    // while the pointer was over the button.
                    if (Application.Current.MainWindow.WindowState == WindowState.Normal)
                    {
                        brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/maxmiseNormal.png"));
                    }
                    else
                    {
                        brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/restoreNormal.png"));
                    }
                }
                else if (grid.Tag.ToString() == "minimise")
                {
                    brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/minimiseNormal.png"));
                }

                // Replaces the hover brush that was set on enter.
                grid.Background = brush;
            }
        }

        /// <summary>
        /// Initialises a standard closing event when a user clicks on the close button
        /// </summary>
        /// <param name="sender">The object that generates the event when clicked.</param>
        /// <param name="e">Additional information about the event.</param>
        private void windowClose(object sender, MouseButtonEventArgs e)
        {
            // The cast assumes the application's main window is a MainWindow; any other type
            // throws InvalidCastException.
            MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;

            // Shutdown happens at once only when none of the four run flags is set.
            if (!mainWindow.is_sensitivity_run && !mainWindow.is_calibration_auto && !mainWindow.is_calibration_manual && !mainWindow.is_swat_running)
            {
                // Forcing a collection and waiting for finalizers lets pending finalizers run
                // before Shutdown ends the process.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Application.Current.Shutdown(0);
            }
            else
            {
                // Reached only when at least one run flag is set, so a confirmation is always
                // shown on this path.
                if (mainWindow.is_sensitivity_run || mainWindow.is_calibration_auto || mainWindow.is_calibration_manual || mainWindow.is_swat_running)
                {
                    // when clicked show a message to confrim the users decision
                    string dialogueMessage = "You are currently running a SWAT+ simulation.";

                    // When several flags are set, the first match in this chain wins: sensitivity,
                    // then automatic calibration, then manual calibration, then a SWAT+ run.
                    if (mainWindow.is_sensitivity_run)
                        dialogueMessage = "You are currently running sensitivity analysis.";
                    else if (mainWindow.is_calibration_auto)
                        dialogueMessage = "You are currently running calibration.";
                    else if (mainWindow.is_calibration_manual)
                        dialogueMessage = "You are currently running calibration.";
                    else if (mainWindow.is_swat_running)
                        dialogueMessage = "You are currently running a SWAT+ simulation.";

                    // show dialog box to let the user choose.
                    infoDialog infoDialog = new infoDialog() { Height = 230, Width = 400 };
                    // Called before showMessage and ShowDialog, in that order, as the dialog class
                    // expects.
                    infoDialog.paint();

                    // The button captions are passed to the dialog, which reports the choice
                    // through its Yes member.
                    ObservableCollection<string> buttons = new ObservableCollection<string>() { "Yes", "No" };
                    infoDialog.showMessage("Exit SWAT+ Toolbox?", "Do you want to Exit SWAT+ Toolbox?", $"{dialogueMessage}" + Environment.NewLine + Environment.NewLine + "Are you sure you want to exit SWAT+ Toolbox?", buttons, "question", false);
                    // ShowDialog is modal, so this handler waits here until the user answers.
                    infoDialog.ShowDialog();

                    // Comparing to true treats any answer other than Yes, including closing the
                    // dialog, as a choice to keep running.
                    if (infoDialog.Yes == true)
                    {
                        // If they answer yes then exit toolbox
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        // Exit code 0 is used here as well as on the direct shutdown path.
                        Application.Current.Shutdown(0);
                    }
                }
            }
        }

        private void windowMaxmiseRestore(object sender, MouseButtonEventArgs e)
        {
            // Normal state switches to maximised; any other state, including Minimized, falls to
            // the restore branch.
            if (Application.Current.MainWindow.WindowState == WindowState.Normal)
            {
                // The style is set to a bordered one while the state changes, and the borderless
                // style is restored straight after, so maximising uses the bordered sizing rules
                // before the custom chrome returns.
                Application.Current.MainWindow.WindowStyle = WindowStyle.SingleBorderWindow;
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
                Application.Current.MainWindow.WindowStyle = WindowStyle.None;

                // The tooltip and icon are switched so the button now offers the opposite action.
                max_restore.ToolTip = "Restore Down";
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/restoreNormal.png"));
                // The background is set directly here, so the hover handlers show the matching
                // image on the next enter or leave.
                max_restore.Background = brush;
                ((MainWindow)Application.Current.MainWindow).mainWindowBuffer.Height = new GridLength(8, GridUnitType.Pixel);
            }
            else
            {
                // Restoring needs no style toggle; the window keeps its borderless style.
                Application.Current.MainWindow.WindowState = WindowState.Normal;
                max_restore.ToolTip = "Maxmize";
                ImageBrush brush = new ImageBrush();
                brush.ImageSource = new BitmapImage(new Uri("pack://application:,,,/Resources/maxmiseNormal.png"));
                // The 8-pixel buffer row added when maximising is collapsed back to zero here.
                max_restore.Background = brush;
                ((MainWindow)Application.Current.MainWindow).mainWindowBuffer.Height = new GridLength(0, GridUnitType.Pixel);
            }
        }

        /// <summary>
        /// Dispatcher.Invoke runs the body synchronously on the UI thread, so this can be called
        /// from a background thread as well as from the toggle button.
        /// </summary>
        public void turnOnDarkMode(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MainWindow _mainWindow = (MainWindow)Application.Current.MainWindow;
                // image changes
                _mainWindow.uiNavigationArea.uiToggleButton.ToolTip = "Turn on Light Mode";
                // Both the toolbar icon and the home-page logo switch to the dark artwork, so both
                // named elements must exist on the main window.
                _mainWindow.uiNavigationArea.uiToolbarIcon.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/swat_plus_toolboxDark.png"));
                _mainWindow.uiHome.uiHomeLogoImage.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/swat_plus_toolboxDark.png"));
                //palette changes
                var paletteHelper = new MaterialDesignThemes.Wpf.PaletteHelper();
                // The current theme is read and changed in place, so only the values set here
                // change and the rest are kept.
                MaterialDesignThemes.Wpf.ITheme theme = paletteHelper.GetTheme();
                // SetBaseTheme is applied before the colours so the base surfaces switch to dark
                // before the accents are set.
                theme.SetBaseTheme(MaterialDesignThemes.Wpf.Theme.Dark);

                // ConvertFromString parses the colour strings from the settings module and throws
                // if one cannot be parsed, which would abort the whole switch.
                theme.SetPrimaryColor((Color)ColorConverter.ConvertFromString(darkPrimaryHueMidBrush)); // buttons, date pickers, busItemPill, 
                theme.SetSecondaryColor((Color)ColorConverter.ConvertFromString(darkSecondaryHueMidBrush)); // bin0

                // These assignments replace the colour pairs that SetPrimaryColor and
                // SetSecondaryColor derived just above with the exact shades from settings.
                theme.PrimaryMid = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(darkPrimaryHueMidBrush)); //prim
                // This pair is given the same colour for both the colour and its foreground.
                theme.PrimaryLight = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(darkPrimaryHueLightBrush), (Color)ColorConverter.ConvertFromString(darkPrimaryHueLightBrush));
                theme.PrimaryDark = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(darkPrimaryHueDarkBrush));
                theme.SecondaryMid = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(darkSecondaryHueMidBrush));
                theme.SecondaryLight = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(darkSecondaryHueLightBrush));
                theme.SecondaryDark = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(darkPrimaryHueDarkBrush), (Color)ColorConverter.ConvertFromString(darkPrimaryHueDarkBrush));

                // Nothing changes on screen until SetTheme applies the modified theme.
                paletteHelper.SetTheme(theme);

                // Runs after the palette is applied, so the remaining elements are restyled for
                // dark mode along with it.
                themeElements(true);
                // Reapplies tab-strip formatting for the tab last recorded by
                // navigationButtonClicked.
                SWATPlusToolbox.modules.toolboxFunctions.formatTabStrip(activeTabName);

            }));
        }

        /// <summary>
        /// Counterpart of turnOnDarkMode using the light colour strings and artwork, and it also
        /// recolours the progress indicators.
        /// </summary>
        public void turnOnLightMode(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                MainWindow _mainWindow = (MainWindow)Application.Current.MainWindow;
                // image changes
                _mainWindow.uiNavigationArea.uiToggleButton.ToolTip = "Turn on Dark Mode";
                // Light mode uses different files for the toolbar icon and the home logo, unlike
                // dark mode, which uses one image for both.
                _mainWindow.uiNavigationArea.uiToolbarIcon.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/swatplus_toolbox_title.png"));
                _mainWindow.uiHome.uiHomeLogoImage.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/swat_plus_toolbox_main.png"));
                //palette changes
                var paletteHelper = new MaterialDesignThemes.Wpf.PaletteHelper();
                MaterialDesignThemes.Wpf.ITheme theme = paletteHelper.GetTheme();
                // The base theme is switched to Light before the accent colours are applied.
                theme.SetBaseTheme(MaterialDesignThemes.Wpf.Theme.Light);

                theme.SetPrimaryColor((Color)ColorConverter.ConvertFromString(lightPrimaryHueMidBrush)); // buttons, date pickers, busItemPill, 
                theme.SetSecondaryColor((Color)ColorConverter.ConvertFromString(lightSecondaryHueMidBrush)); // bin0

                theme.PrimaryMid = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(lightPrimaryHueMidBrush)); //prim
                theme.PrimaryLight = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(lightPrimaryHueLightBrush), (Color)ColorConverter.ConvertFromString(lightPrimaryHueLightBrush));
                theme.PrimaryDark = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(lightPrimaryHueDarkBrush));
                theme.SecondaryMid = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(lightSecondaryHueMidBrush));
                theme.SecondaryLight = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(lightSecondaryHueLightBrush));
                theme.SecondaryDark = new MaterialDesignColors.ColorPair((Color)ColorConverter.ConvertFromString(lightPrimaryHueDarkBrush), (Color)ColorConverter.ConvertFromString(lightPrimaryHueDarkBrush));

                // Applies the light palette before the progress colours and other elements are
                // updated.
                paletteHelper.SetTheme(theme);

                // The warm-up progress uses its own colour string, while the main progress reuses
                // the primary mid colour.
                _mainWindow.uiRunSWAT.warm_up_sim_progress.Color = (Color)ColorConverter.ConvertFromString(lightWarmUpProgress);
                _mainWindow.uiRunSWAT.main_sim_progress.Color = (Color)ColorConverter.ConvertFromString(lightPrimaryHueMidBrush);

                // The main window holds its own copies of the two progress indicators, and they
                // are coloured the same as those on the run page.
                _mainWindow.warm_up_sim_progress_master.Color = (Color)ColorConverter.ConvertFromString(lightWarmUpProgress);
                _mainWindow.main_sim_progress_master.Color = (Color)ColorConverter.ConvertFromString(lightPrimaryHueMidBrush);

                // Passing false restyles the remaining elements for light mode.
                themeElements(false);
                // Reformats the tab strip for the tab last chosen, so its highlight matches the
                // new palette.
                SWATPlusToolbox.modules.toolboxFunctions.formatTabStrip(activeTabName);

            }));
        }
    }
}
