/*
 * Runs the home page: it shows the application's version details and the recent-project list, and
 * it opens projects into the main window. A project can be created from a TxtInOut folder, read
 * from a .spt file, handed over from a .sptp file or a path, or loaded from the recent list. State
 * is shared through the MainWindow: its current project, its recent-project list, its busy flags
 * and its operations, actions and conditions trees. A successful open passes through
 * openPreparedProject and then calls initSettings.runInitMethods, bindToGUI.bindAll and
 * toolboxFunctions.loadModelCheckResults in that order. A DispatcherTimer started by the
 * constructor writes a YAML copy of the open project every five minutes into spt.data/backups and
 * trims older copies. open_spt offers those copies when a .spt file cannot be read.
 */
using Microsoft.Data.Sqlite;
using YamlDotNet.Serialization;
using Syncfusion.Windows.Controls.Notification;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;
using SWATPlusToolbox.views.controls;
using System.ComponentModel;
using MaterialDesignThemes.Wpf;
using System.Diagnostics;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for home.xaml
    /// </summary>
    public partial class home : System.Windows.Controls.UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so every home instance reads the same settings object; the constructor copies
        /// its version fields into the bindable properties below.
        /// </summary>
        public static settings appSettings = new settings();

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Each property setter below calls this with nameof its own property, so bindings on this
        /// control refresh, because the constructor makes the control its own DataContext.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Starts empty; the constructor replaces it with the main window's list.
        /// </summary>
        private ObservableCollection<recent_project> _recentProjects = new ObservableCollection<recent_project>();

        /// <summary>
        /// Both version strings hold just the prefix until the constructor fills them in.
        /// </summary>
        private string _versionString = "Version ";
        private string _versionStringAbridged = "Version ";
        private string _versionName;
        private int _majorVersion;
        private int _minorVersion;
        private int _microVersion;
        /// <summary>
        /// Drives the periodic project backups; startBackupDaemon configures and starts it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Ordering matters here: InitializeComponent must run before the grid is touched, and the
        /// property is first replaced with the window's list, which raises PropertyChanged, then
        /// the grid is bound to that list.
        /// </summary>
        public home()
        {
            InitializeComponent();
            versionString = "Version " + appSettings.versionString;
            versionName = appSettings.versionName;
            majorVersion = appSettings.majorVersion;
            minorVersion = appSettings.minorVersion;
            microVersion = appSettings.microVersion;
            // Only the major and minor parts are used, e.g. major 2 and minor 3 give "Version
            // 2.3", leaving the micro part out.
            versionStringAbridged = $"Version {appSettings.majorVersion}.{appSettings.minorVersion}";
            // Binding the control to itself lets the XAML read the version and recent-project
            // properties declared here.
            DataContext = this;
            // The cast requires the application's main window to be a MainWindow and throws
            // otherwise; every handler below uses the same cast.
            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The collection is a reference type, so this page and the window now hold the same
            // instance, and changes made through either one show in the grid.
            recentProjects = window.recent_projects;
            ui_home_recent_listdatagrid.ItemsSource = recentProjects;
            // The timer starts as the page is built, so the first backup happens five minutes
            // later.
            startBackupDaemon();
        }

        /// <summary>
        /// The setter replaces the whole collection and notifies; callers still reassign the grid's
        /// ItemsSource themselves after each replacement.
        /// </summary>
        public ObservableCollection<recent_project> recentProjects
        {
            get { return _recentProjects; }
            set
            {
                _recentProjects = value;
                OnPropertyChanged(nameof(recentProjects));
            }
        }
        public string versionString
        {
            get { return _versionString; }
            set
            {
                _versionString = value;
                OnPropertyChanged(nameof(versionString));
            }
        }
        public string versionStringAbridged
        {
            get { return _versionStringAbridged; }
            set
            {
                _versionStringAbridged = value;
                OnPropertyChanged(nameof(versionStringAbridged));
            }
        }
        public string versionName
        {
            get { return _versionName; }
            set
            {
                _versionName = value;
                OnPropertyChanged(nameof(versionName));
            }
        }
        public int majorVersion
        {
            get { return _majorVersion; }
            set
            {
                _majorVersion = value;
                OnPropertyChanged(nameof(majorVersion));
            }
        }
        public int minorVersion
        {
            get { return _minorVersion; }
            set
            {
                _minorVersion = value;
                OnPropertyChanged(nameof(minorVersion));
            }
        }
        public int microVersion
        {
            get { return _microVersion; }
            set
            {
                _microVersion = value;
                OnPropertyChanged(nameof(microVersion));
            }
        }
        /// <summary>
        /// Create a new SWAT+ Toolbox project
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void create_new_project(object sender, RoutedEventArgs e)
        {
            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;

            // The busy flags are checked in this order and only the first one set is reported; any
            // of them stops creation before a folder is asked for.
            if (window.is_swat_running)
            {
                toolboxFunctions.showInfoDialog($"Cannot create a new project because{Environment.NewLine}" +
                                                $"SWAT+ is running. Please, Wait.",
                                                 "Information",
                                                 "information",
                                                 "ok");
                return;
            }
            else if (window.is_calibration_auto)
            {
                toolboxFunctions.showInfoDialog($"Cannot create a new project because{Environment.NewLine}" +
                                                $"auto calibration is running. Please, Wait.",
                                                 "Information",
                                                 "information",
                                                 "ok");
                return;
            }
            else if (window.is_calibration_manual)
            {
                toolboxFunctions.showInfoDialog($"Cannot create a new project because{Environment.NewLine}" +
                                                $"manual calibration is running. Please, Wait.",
                                                 "Information",
                                                 "information",
                                                 "ok");
                return;
            }
            else if (window.is_sensitivity_run)
            {
                toolboxFunctions.showInfoDialog($"Cannot create a new project, sensitivity{Environment.NewLine}" +
                                                $"analysis is running. Please, Wait.",
                                                 "Information",
                                                 "information",
                                                 "ok");
                return;
            }

            try
            {
                string directory = "";
                // The chosen folder must pass is_valid_txtinout before anything else is asked.
                directory = toolboxFunctions.pickFolder("Choose a TxtInOut Directory", "OK");

                if (!toolboxFunctions.is_valid_txtinout(directory))
                {
                    toolboxFunctions.showInfoDialog($"The Selected TxtInOut directory {Environment.NewLine}" +
                        $"does not contain valid SWAT+{Environment.NewLine}input files", "Information", "information", "ok");
                    return;
                }

                string parentDirectoryForAction = toolboxFunctions.pickFolder("Set Project Parent Directory", "OK");

                // Keeps asking for a parent folder until hasWritePermission accepts one; the
                // empty-path check only comes after this loop.
                while (!toolboxFunctions.hasWritePermission(parentDirectoryForAction))
                {
                    toolboxFunctions.showInfoDialog($"You do not have access to the selected directory:{Environment.NewLine}" +
                                                    $"{parentDirectoryForAction}{Environment.NewLine}" +
                                                    $"Please try again.", "No Write Permission for Destination Directory", "information", "ok");

                    parentDirectoryForAction = toolboxFunctions.pickFolder($"Set Project Parent Directory", "OK");
                }

                if (parentDirectoryForAction == "")
                {
                    toolboxFunctions.showInfoDialog("No parent directory for the project was set", "Project Creation is cancelled", "information", "ok");
                    return;
                }

                // An empty name asks again; choosing cancel in that dialog ends creation without
                // touching the window.
                string projectName = toolboxFunctions.getInputString();

                while (projectName == "")
                {
                    if (toolboxFunctions.showInfoDialog("Please, select a valid project name", "Invalid Project Name",
                        "information", "okcancel") == "ok")
                    {
                        projectName = toolboxFunctions.getInputString();
                    }
                    else
                    {
                        return;
                    }
                }

                // A slash is appended to the TxtInOut folder before it is passed on.
                project newProject = toolboxFunctions.prepare_project($"{directory}/", projectName, parentDirectoryForAction);

                // A null project ends creation here whichever button is chosen; the Yes branch
                // only shows a notice.
                if (newProject == null)
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 230,
                        Width = 400
                    };
                    dialog.paint();
                    ObservableCollection<string> myButtons = new ObservableCollection<string> { "Yes", "No" };
                    dialog.showMessage("Could not open selected project!", "Could not open selected project!",
                            "SWAT+ Failed to open the selected project. May be it was moved or it has become corrupted." + Environment.NewLine + Environment.NewLine +
                            "Should SWAT+ Toolbox attempt to recover from a back up?", myButtons, "information", false);
                    dialog.ShowDialog();

                    if (dialog.Yes == true)
                    {
                        toolboxFunctions.showInfoDialog("This Feature will come in update", "Feature will come soon", "information", "ok_cancel");
                        return;
                    }
                    else
                    {
                        return;
                    }
                }

                openPreparedProject(window, newProject);
            }
            catch (Exception)
            {
                // Any exception in the steps above leaves the window with a blank project holding
                // one scenario, keyed and named "calibration". Execution then falls through to the
                // shared refresh below, which the returns inside the try skip.
                window.current_project = new project();
                window.current_project.current_scenario = "calibration";
                window.current_project.scenario.Add(window.current_project.current_scenario, new scenario_properties());
                window.current_project.scenario[window.current_project.current_scenario].scenario_name = "calibration";
            }

            // Here the trees are cleared after the project is set, just before the init and
            // binding methods rebuild the GUI.
            window.operationsTree.Clear();
            window.actionsTree.Clear();
            window.conditionsTree.Clear();

            // Every opening path on this page uses this same order: init methods, then bindAll,
            // then the model check results.
            initSettings.runInitMethods();
            bindToGUI.bindAll();
            // the model check pages show the opened scenario's output, if it has been run
            toolboxFunctions.loadModelCheckResults();
        }


        /// <summary>
        /// Makes the project that prepare_project or open_spt gave the window's current project.
        /// </summary>
        private void openPreparedProject(MainWindow window, project newProject)
        {
            // Project variables are reset before the new project is assigned.
            toolboxFunctions.resetProjectVariables();
            window.current_project = newProject;

            // updateRecentProjects returns a list that is stored on both the window and this page,
            // and the grid is rebound to it, so all three refer to the same collection.
            recentProjects = toolboxFunctions.updateRecentProjects(newProject, false);
            window.recent_projects = recentProjects;
            ui_home_recent_listdatagrid.ItemsSource = recentProjects;
            window.is_in_qswat_structure = toolboxFunctions.checkIfInQSWATDirectoryStructure(window.current_project);
            projectDetailsPanel.Visibility = System.Windows.Visibility.Visible;
            // The constructor copies the scenario dictionary's values into a new collection at
            // this moment; later changes to the dictionary do not appear in it.
            window.currentScenarios = new ObservableCollection<scenario_properties>(window.current_project.scenario.Values);
        }

        /// <summary>
        /// Opens a path given on the command line as this page opens that kind of path: a .spt
        /// through open_spt, a .sptp through prepare_project; a project folder or a GIS project
        /// database (.sqlite) through prepare_project, after which its project is opened as a
        /// created one is.
        /// </summary>
        public void open_path(string path)
        {
            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The trees are cleared before the path type is checked, so they are emptied even when
            // opening stops early.
            window.operationsTree.Clear();
            window.actionsTree.Clear();
            window.conditionsTree.Clear();
            if (path.EndsWith(".spt"))
            {
                open_spt(path);
                return;
            }

            // An existing directory gets a trailing slash, as create_new_project passes folders;
            // files pass unchanged, with empty name and parent arguments.
            project newProject = toolboxFunctions.prepare_project(Directory.Exists(path) ? path + "/" : path, "", "");
            // A .sptp path stops here once prepare_project has run. A null project, or one with no
            // name, also stops here, because ?. yields null for both.
            if (path.EndsWith(".sptp") || newProject?.project_name == null)
            {
                return;
            }

            openPreparedProject(window, newProject);
            initSettings.runInitMethods();
            bindToGUI.bindAll();
            // the model check pages show the opened scenario's output, if it has been run
            toolboxFunctions.loadModelCheckResults();
        }

        /// <summary>
        /// Open an existing SWAT+ Toolbox Project
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void open_existing_project(object sender, RoutedEventArgs e)
        {
            // The filter allows both .spt and .sptp files; an empty return is treated as no
            // selection.
            string project_file_path = toolboxFunctions.pickFile("SWAT+ Toolbox Project|*.spt;*.sptp",
                "Choose Existing SWAT+ Toolbox Project", "OK");

            if (project_file_path == "")
            {
                toolboxFunctions.showInfoDialog("Please select a project file to open", "No file was opened", "information", "ok");
                return;
            }

            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
            window.operationsTree.Clear();
            window.actionsTree.Clear();
            window.conditionsTree.Clear();
            // A .sptp file goes only to prepare_project, and its result is not used in this
            // method; any other chosen file goes through open_spt.
            if (project_file_path.EndsWith(".sptp"))
            {
                toolboxFunctions.prepare_project(project_file_path, "", "");
            }
            else
            {
                open_spt(project_file_path);
            }
        }

        /// <summary>
        /// Reads a .spt project and opens it, offering a backup restore when reading fails. It
        /// returns true only when a backup was chosen and read, since selectedIndex stays at -1 on
        /// a direct open or any failure.
        /// </summary>
        public bool open_spt(string sptFilePath)
        {
            int selectedIndex = -1;

            // Dispatcher.Invoke runs the lambda synchronously on the UI thread, so the dialogs
            // below are shown there; the lambda's own return value is discarded and the result
            // comes from selectedIndex afterwards.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;

                window.uiHome.uiLoadingIndicator.Visibility = Visibility.Visible;
                project newProject = toolboxFunctions.readProject(sptFilePath);

                if (newProject == null)
                {
                    infoDialog dialog = new infoDialog
                    {
                        Height = 230,
                        Width = 400
                    };
                    dialog.paint();
                    ObservableCollection<string> myButtons = new ObservableCollection<string> { "Yes", "No" };
                    dialog.showMessage("Could not open selected project!", "Could not open selected project!",
                            $"SWAT+ Failed to open the selected project. May be it was moved or " +
                            $"it has become corrupted.{Environment.NewLine}{Environment.NewLine}" +
                            $"Should SWAT+ Toolbox attempt to recover from a back up?", myButtons, "information", false);

                    dialog.ShowDialog();

                    // Yes is a nullable bool; null becomes false so the cast below cannot throw,
                    // and it counts as No.
                    dialog.Yes ??= false;

                    if ((bool)dialog.Yes)
                    {

                        // Backups are looked for beside the .spt file; GetParent returns null for
                        // a root path, which the check below catches.
                        String directory = System.IO.Directory.GetParent(sptFilePath)?.FullName;

                        if (string.IsNullOrEmpty(directory))
                        {
                            window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;
                            infoDialog backupNotFoundDialog = new infoDialog
                            {
                                Height = 230,
                                Width = 400
                            };
                            backupNotFoundDialog.paint();
                            ObservableCollection<string> backupMessageButtons = new ObservableCollection<string> { "Ok" };
                            backupNotFoundDialog.showMessage("Could find project directory", "Could find project directory",
                                    $"SWAT+ Toolbox was not able to find the parent directory for :{Environment.NewLine}{sptFilePath}" +
                                    $"{Environment.NewLine}Please open your project manually by searching for it.", backupMessageButtons, "information", false);

                            backupNotFoundDialog.ShowDialog();
                            return false;
                        }

                        // For a file model.spt in folder D, the search below matches
                        // D/spt.data/backups/model_backup_*.sptb.
                        String backupsDirectory = Path.Combine(directory, "spt.data", "backups");

                        if (!Directory.Exists(backupsDirectory))
                        {
                            infoDialog backupNotFoundDialog = new infoDialog
                            {
                                Height = 230,
                                Width = 400
                            };
                            backupNotFoundDialog.paint();
                            ObservableCollection<string> backupMessageButtons = new ObservableCollection<string> { "Ok" };
                            backupNotFoundDialog.showMessage("No Backups Found", "No Backups Found",
                                    "SWAT+ Toolbox was not able to find any backups for :" + Environment.NewLine + sptFilePath, backupMessageButtons,
                                    "information", false);

                            backupNotFoundDialog.ShowDialog();
                            window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;
                            return false;
                        }

                        // Newest backups come first by creation time, and the combo box below is
                        // filled in the same order, so the index returned by the restore window
                        // points straight into this list.
                        List<FileInfo> files = new List<FileInfo>(Directory.GetFiles(backupsDirectory, Path.GetFileNameWithoutExtension(sptFilePath) + "_backup_*.sptb")
                            .Select(f => new FileInfo(f))
                            .OrderByDescending(f => f.CreationTime)
                            .ToList());

                        if (files.Count == 0)
                        {
                            window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;
                            infoDialog backupNotFoundDialog = new infoDialog
                            {
                                Height = 230,
                                Width = 400
                            };
                            backupNotFoundDialog.paint();
                            ObservableCollection<string> backupMessageButtons = new ObservableCollection<string> { "Ok" };
                            backupNotFoundDialog.showMessage("No Backups Found", "No Backups Found",
                               "SWAT+ Toolbox was not able to find any backups for :" + Environment.NewLine + sptFilePath, backupMessageButtons,
                               "information", false);

                            backupNotFoundDialog.ShowDialog();
                            return false; ;
                        }

                        backupRestore backupWindow = new backupRestore();
                        backupWindow.projectTimeComboBox.Items.Clear();
                        foreach (FileInfo file in files)
                        {
                            backupWindow.projectTimeComboBox.Items.Add(file.CreationTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        }

                        backupWindow.checkRestore();
                        backupWindow.ShowDialog();
                        // -1 means no backup was chosen, and the else branch below returns false.
                        selectedIndex = backupWindow.selectedProjectIndex;

                        if (selectedIndex > -1)
                        {
                            newProject = toolboxFunctions.readProject(files[selectedIndex].FullName);
                            if (newProject == null)
                            {
                                selectedIndex = -1;
                                window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;
                                return false;
                            }
                            // The restored project is pointed at the .spt file's folder, with a
                            // relative path built from the name read from the backup, e.g. project
                            // name model gives .\model.spt.
                            newProject.base_path = directory;
                            newProject.project_path = @"." + @"\" + newProject.project_name + ".spt";
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;
                        return false;
                    }
                }

                // Reached either with a project read directly from the .spt file or with one
                // restored from a backup.
                openPreparedProject(window, newProject);
                initSettings.runInitMethods();
                bindToGUI.bindAll();
                // the model check pages show the opened scenario's output, if it has been run
                toolboxFunctions.loadModelCheckResults();
                window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;

                if (selectedIndex < 0)
                {
                    return false;
                }

                return true;
            });

            // selectedIndex was captured by the lambda, so it now holds the restore window's
            // choice or -1.
            if (selectedIndex < 0)
            {
                return false;
            }

            return true;
        }

        private void loadRecentProject(object sender, RoutedEventArgs e)
        {
            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
            // The clicked element's DataContext is the grid row's recent_project.
            recent_project? selectedProject = (recent_project?)((System.Windows.FrameworkElement)e.Source).DataContext;

            string projectMessageAddon = "";
            // The name of the open project is added to the confirmation text only when a project
            // with a non-empty name is open.
            if (window.current_project != null && window.current_project.project_name != null && window.current_project.project_name != "")
            {
                projectMessageAddon = $"{Environment.NewLine}{Environment.NewLine}Currently open project: " + window.current_project.project_name;
            }

            infoDialog dialog = new infoDialog
            {
                Height = 230,
                Width = 400
            };
            dialog.paint();
            ObservableCollection<string> myButtons = new ObservableCollection<string> { "Yes", "No" };
            dialog.showMessage("Do you want to load the selected project?", "Do you want to load the selected project?",
                "This will close any open projects and open the project you have selected." + projectMessageAddon, myButtons, "question", false);
            dialog.ShowDialog();

            if (dialog.Yes == true)
            {
                // bindAll runs again only when open_spt reports true, which happens only when the
                // project came from a backup.
                bool returnResult = open_spt(selectedProject.project_path);
                if (returnResult == true)
                {
                    bindToGUI.bindAll();
                }
            }

            // The indicator is hidden here whatever the answer or outcome, including when open_spt
            // returned while it was still shown.
            window.uiHome.uiLoadingIndicator.Visibility = Visibility.Hidden;
        }

        private void removeRecentProject(object sender, RoutedEventArgs e)
        {
            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
            recent_project? selectedProject = (recent_project?)((System.Windows.FrameworkElement)e.Source).DataContext;

            // The current project is passed along too; the list removeRecent returns then replaces
            // the window's and this page's references.
            window.recent_projects = toolboxFunctions.removeRecent(window.recent_projects, selectedProject, window.current_project);

            recentProjects = window.recent_projects;
            ui_home_recent_listdatagrid.ItemsSource = recentProjects;
            bindToGUI.bindHomePage(false);

        }

        private void startBackupDaemon()
        {
            // As a DispatcherTimer, it runs Tick on the UI thread, so backupNow can read the main
            // window directly.
            dispatcherTimer.Interval = TimeSpan.FromMinutes(5);
            dispatcherTimer.Tick += (sender, args) =>
            {
                backupNow();
            };

            dispatcherTimer.Start();
        }

        private void backupNow()
        {
            MainWindow window = (MainWindow)System.Windows.Application.Current.MainWindow;
            // A backup is made only when a project with a non-empty name is open; otherwise the
            // tick does nothing.
            if (window.current_project != null && window.current_project.project_name != "" && window.current_project.project_name != null)
            {
                if (!Directory.Exists(Path.Combine(window.current_project.base_path, "spt.data", "backups")))
                {
                    Directory.CreateDirectory(Path.Combine(window.current_project.base_path, "spt.data", "backups"));
                }

                // Only files whose names start with the current project name followed by
                // "_backup_" are counted.
                List<FileInfo> files = new List<FileInfo>(Directory.GetFiles(Path.Combine(window.current_project.base_path, "spt.data", "backups"),
                    window.current_project.project_name + "_backup_*.sptb")
                    .Select(f => new FileInfo(f))
                    .OrderByDescending(f => f.CreationTime)
                    .ToList());

                // Files are newest first, so indexes 14 onward are the oldest. With 20 backups the
                // 6 oldest are deleted, leaving 14 before the new one is written and 15
                // afterwards. A failed deletion is printed to debug output and skipped.
                if (files.Count > 14)
                {
                    for (int i = 14; i < files.Count; i++)
                    {
                        try
                        {
                            File.Delete(files[i].FullName);
                        }
                        catch (Exception e)
                        {
                            Debug.Print($"{e.Message}");
                        }
                    }
                }

                // The timestamp goes down to the second and becomes part of the backup file name.
                string backupFileAddon = System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");

                // The clone, not the live project, is what YamlDotNet's Serializer writes below.
                project deepcopy = toolboxFunctions.DeepClone(window.current_project);

                // A write failure is only printed to debug output; the directory creation and the
                // listing above are outside any try.
                try
                {
                    using (StreamWriter outputFile = new StreamWriter(Path.Combine(window.current_project.base_path, "spt.data", "backups", window.current_project.project_name + "_backup_" + backupFileAddon + ".sptb")))
                    {
                        var serializer = new Serializer();
                        serializer.Serialize(outputFile, deepcopy);
                    }
                }
                catch (Exception e)
                {
                    Debug.Print($"{e.Message}");
                }
            }
        }
    }
}
