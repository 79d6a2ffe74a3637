/*
 * Holds, as public fields, the project and run state that the pages and modules share. The modules
 * reach the window through Application.Current.MainWindow and read, set or replace these fields,
 * as autoCalibration does with the run flags, the cancellation token and the progress collections.
 * The constructor builds the controls, applies the theme and loads the executables and the core
 * count. It then binds the home page and runs the start-up init steps that need no open project.
 * navigateTab switches pages by tab tag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Syncfusion.UI.Xaml.Charts;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the one window, holding the navigation strip, one tab
    /// per page and the state that the pages and modules share while a project is open.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The window itself, as the modules reach it through a MainWindow variable.
        /// </summary>
        public MainWindow main => this;

        // project and run state
        public project current_project = new project();
        public ObservableCollection<scenario_properties> currentScenarios = new ObservableCollection<scenario_properties>();
        public ObservableCollection<recent_project> recent_projects = new ObservableCollection<recent_project>();
        /// <summary>
        /// Replaced in the constructor. autoCalibration.executablePath takes the entry whose
        /// version_name equals the project's exe_version, and treats no match, or a file name of
        /// "None", as no version selected.
        /// </summary>
        public ObservableCollection<available_exe> availableExes = new ObservableCollection<available_exe>();
        public codesBsn currentCodes = new codesBsn();
        public bool is_in_qswat_structure = false;
        public bool isGWFlow = false;
        /// <summary>
        /// autoCalibration.start shows a dialog and refuses to start while this is set.
        /// </summary>
        public bool is_sensitivity_run = false;
        /// <summary>
        /// Set by autoCalibration.start just before the search and cleared in its finally block.
        /// While it is set, runOrStop cancels instead of starting, and start returns at once.
        /// </summary>
        public bool is_calibration_auto = false;
        /// <summary>
        /// Like is_swat_running, this makes autoCalibration.start show a dialog and return without
        /// starting.
        /// </summary>
        public bool is_calibration_manual = false;
        public bool is_swat_running = false;
        public Process swatRunProcess = new Process();
        public Process swatDefault = new Process();
        public int current_year = 0;
        public DateTime current_date = new DateTime();
        /// <summary>
        /// Starts at one and is replaced in the constructor by the count from loadAvailableThreads.
        /// </summary>
        public int numberOfAvailableCores = 1;
        public int number_of_sens_samples = 0;
        public int par_set_id = 0;
        public int selected_obs_index = 0;
        public double progressDemarcation = 0.0001;

        // observations, parameters and evaluation
        public ObservableCollection<parameter> selected_parameters = new ObservableCollection<parameter>();
        public ObservableCollection<observation> selected_observations = new ObservableCollection<observation>();
        public Dictionary<string, string> parameterGrouping = new Dictionary<string, string>();
        public Dictionary<string, ObservableCollection<parameter>> parameterGroupsSets = new Dictionary<string, ObservableCollection<parameter>>();
        public Dictionary<string, ObservableCollection<sim_obs_occurence>> plot_tsData = new Dictionary<string, ObservableCollection<sim_obs_occurence>>();
        public Dictionary<string, evaluation_time_series> timeseriesData = new Dictionary<string, evaluation_time_series>();
        public Dictionary<string, string> friendlyName = new Dictionary<string, string>();

        // sensitivity and calibration runs
        public CancellationTokenSource cancel_sensitivity_token = new CancellationTokenSource();
        /// <summary>
        /// autoCalibration.start replaces this with a new source at each run, since a cancelled
        /// source stays cancelled. Cancelling it stops the search, and runModel's registration on
        /// the token kills any model process still running.
        /// </summary>
        public CancellationTokenSource cancelAutomaticCalibrationToken = new CancellationTokenSource();
        public ObservableCollection<int> sensitivity_master_progress = new ObservableCollection<int>();
        /// <summary>
        /// Rebuilt at each start with one entry per process. A resumed run takes the stored resume
        /// progress when its count equals the number of processes, for example 4 stored entries for
        /// 4 processes; otherwise every entry starts at zero.
        /// </summary>
        public ObservableCollection<int> calibration_master_progress = new ObservableCollection<int>();
        public ObservableCollection<TimeSpan> sensivity_eta_array = new ObservableCollection<TimeSpan>();
        public DateTime sensitivity_start_time = new DateTime();
        public ObservableCollection<sensitivity_plot_point> sensitivity_scatter_plot_points = new ObservableCollection<sensitivity_plot_point>();
        public Dictionary<string, ObservableCollection<sensitivity_plot_point>> calibrationDottyData = new Dictionary<string, ObservableCollection<sensitivity_plot_point>>();
        /// <summary>
        /// Both improvement dictionaries are cleared at each start, together with the series of the
        /// progress chart, so a new run draws its lines anew.
        /// </summary>
        public Dictionary<int, ObservableCollection<autocalibrationIterReportPoint>> autocalibrationImprovementSeries = new Dictionary<int, ObservableCollection<autocalibrationIterReportPoint>>();
        public Dictionary<int, LineSeries> autocalibrationImprovementLines = new Dictionary<int, LineSeries>();

        // map layers
        public string rivs1_4326_shapefile = string.Empty;
        public string lsus2_4326_shapefile = string.Empty;
        public string subs1_4326_shapefile = string.Empty;
        public string lakes_4326_shapefile = string.Empty;
        public string hrus2_4326_shapefile = string.Empty;
        public string channel_outlets_shapefile = string.Empty;
        public string channel_outlets_json = string.Empty;

        // column indexing of the model's output tables (config/check)
        public Dictionary<string, int> countIndexing = new Dictionary<string, int>();
        public Dictionary<string, int> wbIndexing = new Dictionary<string, int>();
        public Dictionary<string, int> aquIndexing = new Dictionary<string, int>();
        public Dictionary<string, int> nbIndexing = new Dictionary<string, int>();
        public Dictionary<string, int> pwIndexing = new Dictionary<string, int>();
        public Dictionary<string, int> lsIndexing = new Dictionary<string, int>();
        public Dictionary<string, int> chaSdIndexing = new Dictionary<string, int>();

        // land use and management lookups
        public Dictionary<int, hru> hruDataLookup = new Dictionary<int, hru>();
        public Dictionary<string, landuseLookups> bgCatLandUseLookup = new Dictionary<string, landuseLookups>();
        public Dictionary<string, landuseLookups> plantsPltCodeLookup = new Dictionary<string, landuseLookups>();
        public Dictionary<string, operationsActionLookup> opsActionLookup = new Dictionary<string, operationsActionLookup>();
        public Dictionary<string, decisionTable> decisionTablesLookUp = new Dictionary<string, decisionTable>();
        public Dictionary<string, landuseLum> landuseDataLookup = new Dictionary<string, landuseLum>();
        public Dictionary<string, managementEntry> managementEntries = new Dictionary<string, managementEntry>();
        public Dictionary<string, Dictionary<string, ObservableCollection<string>>> operationsTree = new Dictionary<string, Dictionary<string, ObservableCollection<string>>>();
        public Dictionary<string, Dictionary<string, ObservableCollection<string>>> conditionsTree = new Dictionary<string, Dictionary<string, ObservableCollection<string>>>();
        public Dictionary<string, Dictionary<string, Dictionary<string, ObservableCollection<string>>>> actionsTree = new Dictionary<string, Dictionary<string, Dictionary<string, ObservableCollection<string>>>>();
        public Dictionary<string, reservoir> reservoirs = new Dictionary<string, reservoir>();
        public Dictionary<string, plantCommunity> plantCommunities = new Dictionary<string, plantCommunity>();

        public MainWindow()
        {
            // Builds the controls declared in XAML, such as uiMainTabs, which navigateTab reaches
            // by name.
            InitializeComponent();

            // start-up: theme, executables and cores, then the home page with the recent projects
            toolboxFunctions.setThemeFromSettingsFile();
            // Replaces the empty collection created with the field.
            availableExes = toolboxFunctions.loadAvailableExecutables();
            numberOfAvailableCores = toolboxFunctions.loadAvailableThreads();
            // the part of runInitMethods that needs no open project; the rest runs when one opens
            bindToGUI.bindHomePage(false);
            // These init steps run once, when the window is built, before any project opens.
            initSettings.initParameters();
            initSettings.initialiseResultsExtraction();
            initSettings.initModelChecks();
            initSettings.initFriendlyNaming();
            initSettings.initUiBinding();
        }

        /// <summary>
        /// Shows the page whose tab carries the tag of the navigation button that was clicked, and
        /// highlights that button in the tab strip.
        /// </summary>
        public void navigateTab(string tag)
        {
            // A tab's Tag is compared as a string, so a tab whose Tag is not a string never
            // matches a non-null tag. A null tag matches the first tab whose Tag is missing or not
            // a string.
            TabItem tab = uiMainTabs.Items.OfType<TabItem>().FirstOrDefault(t => (t.Tag as string) == tag);
            // For a tag with no tab, neither the selected page nor the strip changes.
            if (tab != null)
            {
                // Selecting the item shows the page. The strip is then formatted for the same tag,
                // so the highlighted button matches the page shown.
                uiMainTabs.SelectedItem = tab;
                toolboxFunctions.formatTabStrip(tag);
            }
        }
    }
}
