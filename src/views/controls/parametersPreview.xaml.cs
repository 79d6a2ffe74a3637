/*
 * Shows the parameter sets saved for a project in a themed window. The caller passes the saved
 * collection to showParametersPreview, which fills a list of sets and a grid with the chosen set's
 * parameters. Clicking a set's button in the list runs showParametersPreview again with the list's
 * own collection. The confirm button asks the user first, then copies the selected set's
 * parameters into the main window's current scenario and rebinds the manual calibration page.
 * Colours come from the light or dark settings, depending on the main window's toggle.
 */
using System;
using System.Collections.ObjectModel;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using System.Windows.Threading;
using ICSharpCode.SharpZipLib.Zip;
namespace SWATPlusToolbox.views.controls
{
    public partial class parametersPreview : Window
    {
        public parametersPreview()
        {
            InitializeComponent();
            var chrome = new WindowChrome();
            WindowChrome.SetWindowChrome(this, chrome);
            paint();
        }

        public bool paint()
        {
            bool isPainted = false;
            Application.Current.Dispatcher.Invoke(new Func<bool>(() =>
           {
               MainWindow? mw = (MainWindow?)Application.Current.MainWindow;
               // With no main window to read the theme toggle from, no colours are applied and the
               // window keeps its XAML defaults.
               if (mw == null) return false;

               string PrimaryTextColour = modules.settings.lightBlackText;
               string SecondaryTextColour = modules.settings.lightPrimaryText;
               string backgroundAccentColour = modules.settings.lightAccentColour;

               string windowBackground = modules.settings.lightFullBackground;
               string NowModePriamry1 = modules.settings.lightPrimaryHueDarkBrush;

               // A checked toggle selects the dark palette. Otherwise the light values assigned
               // above stay in use.
               if (mw.uiNavigationArea.uiToggleButton.IsChecked.Value)
               {
                   SecondaryTextColour = modules.settings.darkPrimaryText;
                   PrimaryTextColour = modules.settings.darkBlackText;
                   backgroundAccentColour = modules.settings.darkTopGridVariation;

                   windowBackground = modules.settings.darkFullBackground;
                   NowModePriamry1 = modules.settings.darkPrimaryHueDarkBrush;
               }

               // Each settings value must be a string that ColorConverter can parse, otherwise the
               // cast or the conversion throws.
               uiFullBackGroundDialog.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(windowBackground));
               uiAccentRegion.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(backgroundAccentColour));
               uiBottomPrimaryColourBar.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(NowModePriamry1));

               uiCaption.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(SecondaryTextColour));

               return true;
           }));





            return isPainted;
        }

        public bool? Cancel { get; set; }
        public bool? setPreviewParameters { get; set; }
        public void showParametersPreview(
             ObservableCollection<modules.dataStructures.savedParameterSet> savedCollection,
             int selectedIndex = 0)
        {
            // selectedIndex must be a valid index into savedCollection. A set named base holding
            // 12 parameters gives the caption "Preview of parameter set: base (12)".
            uiCaption.Text = "Preview of parameter set: " + savedCollection[selectedIndex].name + " (" + savedCollection[selectedIndex].parameters.Count + ")";

            uiCalibrationParameterPreview.ItemsSource = savedCollection[selectedIndex].parameters;
            // Refresh makes the grid re-read its items even when the same list is assigned again.
            uiCalibrationParameterPreview.Items.Refresh();

            uiPreviewSetsList.ItemsSource = savedCollection;
            uiPreviewSetsList.SelectedIndex = selectedIndex;

            // Scrolls the list so a selection far down the list is visible when the window opens.
            uiPreviewSetsList.ScrollIntoView(uiPreviewSetsList.SelectedItem);

        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel records that the window was closed through this button.
            Cancel = true;
            Close();
        }


        private void setParameters_Click(object sender, RoutedEventArgs e)
        {

            // The flag is set before the confirmation, so it stays true even when nothing is
            // selected or the user answers no.
            setPreviewParameters = true;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MainWindow? mw = (MainWindow?)Application.Current.MainWindow;
                modules.dataStructures.savedParameterSet selected = (modules.dataStructures.savedParameterSet)uiPreviewSetsList.SelectedItem;

                // With no set selected, no dialog appears and the window stays open.
                if (selected == null) return;

                var choice = modules.toolboxFunctions.showInfoDialog("Loading the selected parameter set will overwrite the current parameters in the scenario. Do you want to proceed?",
                    "Confirm Parameter Set Load", "warning", "yesno", 300);

                if (choice == "yes")
                {
                    // The scenario receives the result of DeepClone rather than the saved set's
                    // own list. The page is then rebound and the window closes, but only on a yes
                    // answer.
                    mw.current_project.scenario[mw.current_project.current_scenario].current_parameters = modules.toolboxFunctions.DeepClone(selected.parameters);
                    modules.bindToGUI.bindCalibrationManualPage(false);
                    Close();
                }
            }));


        }
        private void switchParameterView(object sender, RoutedEventArgs e)
        {
            // Each list button's DataContext is the saved set it is drawn for. Its position in the
            // list becomes the index passed to showParametersPreview.
            modules.dataStructures.savedParameterSet selected = (modules.dataStructures.savedParameterSet)((Button)sender).DataContext;
            int selectedIndex = uiPreviewSetsList.Items.IndexOf(selected);

            showParametersPreview((ObservableCollection<modules.dataStructures.savedParameterSet>)uiPreviewSetsList.ItemsSource, selectedIndex);
        }


    }
}
