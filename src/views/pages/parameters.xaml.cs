/*
 * Drives a WPF page where the user builds the parameter list of the current scenario. A parameter
 * is picked from a group, or a whole named set is taken, and given a change type and a minimum and
 * maximum. It can be tied to specific objects, then appended to the scenario's current_parameters,
 * after which the project is saved through toolboxFunctions.update_project and the page is
 * rebound. Target objects accumulate in current_parameter_objects through
 * attach_objects_to_parameter, either typed in or picked as shapes on a Syncfusion map.
 * add_parameter hands that collection to the new parameter and starts a fresh one. The map
 * handlers depend on shapefile paths that par_map_view_activate stores on the main window, so it
 * must run before the landscape-unit and aquifer loaders.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;
using Syncfusion.UI.Xaml.Maps;
using SWATPlusToolbox.modules;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for parameters.xaml
    /// </summary>
    public partial class parameters : UserControl
    {


        /// <summary>
        /// Objects collected for the parameter being built. An empty collection means the parameter
        /// applies to all objects, which display_parameter_info shows as "All". add_parameter
        /// stores this very instance in the new parameter's attached_objects. For that reason every
        /// reset assigns a new collection instead of calling Clear, which would also empty the list
        /// held by the parameter just added.
        /// </summary>
        public ObservableCollection<assignment> current_parameter_objects = new ObservableCollection<assignment>();


        /// <summary>
        /// Filled lazily by loadShapeDatabases and used as the ItemsSource of the landscape-unit
        /// map layer. The same instance is also handed to the observations page.
        /// </summary>
        public ObservableCollection<ShapeSelectionModel> LandscapeUnitShapefileList { get; set; } = new ObservableCollection<ShapeSelectionModel>();
        /// <summary>
        /// Filled lazily by loadShapeDatabases with GetShapefileItems(true) and bound to the
        /// aquifer map layer.
        /// </summary>
        public ObservableCollection<ShapeSelectionModel> AquiferShapefileList { get; set; } = new ObservableCollection<ShapeSelectionModel>();
        public ObservableCollection<ShapeSelectionModel> RiverShapefileList { get; set; } = new ObservableCollection<ShapeSelectionModel>();

        /// <summary>
        /// Assigned as the marker source of the landscape-unit layer when the map view is switched
        /// on.
        /// </summary>
        public ObservableCollection<obs_river_model> obsModels { get; set; } = new ObservableCollection<obs_river_model>();

        /// <summary>
        /// Maps a landscape-unit id, as text, to the element numbers it covers. It is reloaded on
        /// every call to attach_objects_to_parameter. A value holding "-" is read as a range: a
        /// value like "12 -15" gives from 12 and to 15. Otherwise only the first space-separated
        /// token is used, as a single number.
        /// </summary>
        Dictionary<string, string> ls_unit_def = new Dictionary<string, string>();

        public parameters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets window.isGWFlow from codes.bsn in the current scenario's TxtInOut folder. The third
        /// line of the file is split on spaces, and the flag is true only when the 25th token
        /// (index 24) is exactly "1". A line with 24 tokens or fewer counts as false.
        /// </summary>
        void checkIsGWFlow()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                // The path is base_path joined with the scenario's scenario_txtinout folder, so a
                // scenario switch changes which codes.bsn is read.
                var codesSubs = toolboxFunctions.read_from(window.current_project.base_path + "/" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "/codes.bsn");
                var codes = toolboxFunctions.splitStringBySpace(codesSubs[2]);
                // Guards the index 24 access. A short line falls through to false instead of
                // throwing.
                if(codes.Length > 24)
                {
                    var apply = codes[24];
                    if (apply == "1")
                    {
                        window.isGWFlow = true;
                    }
                    else
                    {
                        window.isGWFlow = false;
                    }
                }
                else
                {
                    window.isGWFlow = false;
                }
            });
        }

        /// <summary>
        /// Removes from every group in window.parameterGroupsSets each parameter whose name appears
        /// in a name list read line by line. With groundwater flow on, the first list file is used,
        /// otherwise the second. The removal changes the shared sets in place, so a later call with
        /// the other flag value does not bring removed entries back.
        /// </summary>
        public void filterBlackListedFromSets(bool isGwFlow)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                //read the blacklist and make as observablecollection
                ObservableCollection<string> BlackLister = new ObservableCollection <string> ();
                if (isGwFlow)
                {
                    foreach (var item in toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\status\\\\gwBlackList.dll"))
                    {
                        BlackLister.Add(item);
                    }
                }
                else if (!isGwFlow)
                {
                    foreach (var item in toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\status\\\\gwSpecific.dll"))
                    {
                        BlackLister.Add(item);
                    }
                }
                // Every group key is visited, so a name on the list is dropped from every set that
                // contains it.
                foreach (var groupKey in window.parameterGroupsSets.Keys)
                {
                    // Walks the list from the end so that RemoveAt does not shift the
                    // not-yet-checked items. A forward loop would skip the element right after
                    // each removal.
                    for(var n = window.parameterGroupsSets[groupKey].Count-1; n >= 0; n--)
                    {
                        if (BlackLister.Contains(window.parameterGroupsSets[groupKey][n].name))
                        {
                            window.parameterGroupsSets[groupKey].RemoveAt(n);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Runs when the parameter group changes. It resets the name combo box and the object
        /// selection to "All", refreshes the groundwater flag and set filter, and then offers only
        /// the parameters of the selected group that fit that flag.
        /// </summary>
        private void list_available_parameters(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // add available parameter names

                ui_parameter_name.ItemsSource = null;
                // ItemsSource is set to null first, because WPF throws when Items is modified
                // while an ItemsSource is in use.
                ui_parameter_name.Items.Clear();
                // Both the display and the selected value use the parameter's name, which
                // add_parameter later reads back through SelectedValue.
                ui_parameter_name.DisplayMemberPath = "name";
                ui_parameter_name.SelectedValuePath = "name";

                parameter_details_pannel_members.Text = "All";
                // A new, empty collection, so any objects picked for a previous parameter are not
                // carried over.
                current_parameter_objects = new ObservableCollection<assignment>();
                parameter_info_source_indicator.Text = "Currently adding...";
                
                //adjust the list to match what is available as inputs for gw_flow
                checkIsGWFlow();
                filterBlackListedFromSets(window.isGWFlow);



                toolboxFunctions.update_par_info();
                // When no group is selected yet, the first group is selected. If the combo box is
                // empty, selectedGroup stays null and the method returns, leaving the name list
                // empty.
                if (ui_parameter_group.SelectedItem is not string selectedGroup)
                {
                    ui_parameter_group.SelectedIndex = 0;
                    selectedGroup = ui_parameter_group.SelectedItem as string;
                }
                if (selectedGroup == null)
                {
                    return;
                }
                // parameterGrouping turns the displayed group name into the key passed to
                // all_parameters. The same key, or "-" for "all", is shown in the details panel.
                ui_parameter_name.ItemsSource = instanceDefaults.all_parameters(window.parameterGrouping[selectedGroup], window.isGWFlow);
                parameter_details_pannel_group.Text = window.parameterGrouping[selectedGroup] == "all" ? "-" : window.parameterGrouping[selectedGroup];
                // The add button is reset to disabled before check_status_par_addition evaluates
                // the current entries.
                ui_parameters_add_parameter_button.IsEnabled = false;
                ui_selected_parameters.SelectedItem = null;
                toolboxFunctions.check_status_par_addition();
            });

        }


        /// <summary>
        /// Each entry change refreshes the parameter info and the add-status check, and drops the
        /// grid selection. The handlers below repeat the same three steps for other events.
        /// </summary>
        private void parameter_was_selected(object sender, EventArgs e)
        {
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }


        /// <summary>
        /// Same refresh as a parameter selection, run when the change type is picked.
        /// </summary>
        private void parameter_changetype_was_selected(object sender, EventArgs e)
        {
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }

        /// <summary>
        /// Three overloads share this name so one handler name can serve key, plain and routed
        /// events. Each performs the same refresh.
        /// </summary>
        private void validate_parameter_entry(object sender, System.Windows.Input.KeyEventArgs e)
        {
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }


        private void validate_parameter_entry(object sender, EventArgs e)
        {
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }

        private void validate_parameter_entry(object sender, RoutedEventArgs e)
        {
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }


        /// <summary>
        /// Leaves "all objects" mode. It widens the object-entry column, shows the entry panel,
        /// empties the members text and starts a new object collection so that only explicitly
        /// attached objects apply.
        /// </summary>
        private void par_all_obj_deactivate(object sender, RoutedEventArgs e)
        {
            advanced_par_edit_column_1.Width = new GridLength(1, GridUnitType.Star);
            advanced_par_obj_add.Visibility = Visibility.Visible;

            parameter_details_pannel_members.Text = "";
            current_parameter_objects = new ObservableCollection<assignment>();
            ui_parameter_dtails_grid.Visibility = Visibility.Visible;
            ui_number_of_parameters.Visibility = Visibility.Hidden;
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }

        /// <summary>
        /// Returns to "all objects" mode. The entry panel is hidden and the object collection is
        /// replaced by an empty one, which means the parameter will cover all objects.
        /// </summary>
        private void par_all_obj_activate(object sender, RoutedEventArgs e)
        {
            advanced_par_obj_add.Visibility = Visibility.Hidden;

            parameter_details_pannel_members.Text = "All";
            current_parameter_objects = new ObservableCollection<assignment>();
            
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
            ui_selected_parameters.SelectedItem = null;

        }

        /// <summary>
        /// Adapts the object entry boxes to the chosen mode. Index 0 is a single number, 1 a
        /// from/to range, 2 map selection (both boxes hidden, map indicator shown), and any other
        /// index a comma-separated list in a wider box.
        /// </summary>
        private void add_parameter_for_multiple_or_single(object sender, EventArgs e)
        {
            parameter_add_object_from.Visibility = Visibility.Visible;
            parameter_add_object_to.Visibility = Visibility.Visible;
            ui_parameters_map_selection_indicator.Visibility = Visibility.Visible;

            if (is_multiple_objects_add.SelectedIndex == 0)
            {
                parameter_add_object_from.Width = 100;
                HintAssist.SetHint(parameter_add_object_from, "Number");
                parameter_add_object_to.Visibility = Visibility.Hidden;
                parameter_add_object_from.Visibility = Visibility.Visible;
                ui_parameters_map_selection_indicator.Visibility = Visibility.Hidden;
            }
            else if (is_multiple_objects_add.SelectedIndex == 1)
            {
                parameter_add_object_from.Width = 50;
                HintAssist.SetHint(parameter_add_object_from, "From");
                parameter_add_object_to.Visibility = Visibility.Visible;
                ui_parameters_map_selection_indicator.Visibility = Visibility.Hidden;

            }
            else if (is_multiple_objects_add.SelectedIndex == 2)
            {
                parameter_add_object_from.Visibility = Visibility.Hidden;
                parameter_add_object_to.Visibility = Visibility.Hidden;
                ui_parameters_map_selection_indicator.Visibility = Visibility.Visible;
            }
            else
            {
                parameter_add_object_from.Width = 150;
                HintAssist.SetHint(parameter_add_object_from, "Comma Separated List");
                parameter_add_object_to.Visibility = Visibility.Hidden;
                parameter_add_object_from.Visibility = Visibility.Visible;
                ui_parameters_map_selection_indicator.Visibility = Visibility.Hidden;
            }

            ui_parameter_dtails_grid.Visibility = Visibility.Visible;
            ui_number_of_parameters.Visibility = Visibility.Hidden;
            ui_selected_parameters.SelectedItem = null;
        }

        /// <summary>
        /// Turns the current entry into assignment objects, appends them to
        /// current_parameter_objects, removes duplicates, and writes a text summary into the
        /// members panel. Empty required boxes show a dialog and return without changes.
        /// Non-numeric text reaches int.Parse, which throws.
        /// </summary>
        private void attach_objects_to_parameter(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // Reloaded on every call so that landscape-unit lookups match the current project.
                ls_unit_def = toolboxFunctions.get_ls_unit_elements(window.current_project);

                // Summary text shown after the objects are merged.
                string tick_values = "";

                // Single mode: the number goes into number, with from and to left at 0 and
                // is_range false.
                if (is_multiple_objects_add.SelectedIndex == 0)
                {

                    if (parameter_add_object_from.Text == "")
                    {
                        toolboxFunctions.showInfoDialog("Enter A number in the 'Number' box", "Information", "information", "ok");
                        return;
                    }
                    current_parameter_objects.Add(new assignment
                    {
                        from = 0,
                        number = int.Parse(parameter_add_object_from.Text),
                        to = 0,
                        is_range = false
                    });
                }
                else if (is_multiple_objects_add.SelectedIndex == 1)
                {
                    // Range mode needs both boxes filled. The values are stored as typed, with no
                    // check that from is not larger than to.
                    if (parameter_add_object_from.Text == "")
                    {
                        toolboxFunctions.showInfoDialog("Enter A number in the 'From' box", "Information", "information", "ok");
                        return;
                    }
                    if (parameter_add_object_to.Text == "")
                    {
                        toolboxFunctions.showInfoDialog("Enter A number in the 'To' box", "Information", "information", "ok");
                        return;
                    }

                    current_parameter_objects.Add(new assignment
                    {
                        from = int.Parse(parameter_add_object_from.Text),
                        number = 0,
                        to = int.Parse(parameter_add_object_to.Text),
                        is_range = true
                    });

                }
                else if (is_multiple_objects_add.SelectedIndex == 2)
                {
                    // Map mode, landscape-unit tab. Each selected shape is resolved through its
                    // ShapeSelectionModel lsu_id into ls_unit_def, giving a range or a single
                    // number per shape.
                    if (uiParameterMapTabs.SelectedIndex == 0)
                    {
                        ShapeFileLayer parShapefileLayer = uiParShapefileArealLayerLandscapeUnits;
                        // A first shape with a null ShapeValue is treated as no selection, and
                        // nothing is added.
                        if (parShapefileLayer.SelectedMapShapes.Count > 0 && parShapefileLayer.SelectedMapShapes[0].ShapeValue != null)
                        {
                            foreach (MapShape shape in parShapefileLayer.SelectedMapShapes)
                            {
                                int tracker = 0;
                                int trackerTwo = 0;
                                foreach (string key in ls_unit_def.Keys)
                                {
                                    Console.WriteLine(ls_unit_def[key]);
                                }

                                if (shape.DataContext is ShapeSelectionModel model)
                                {
                                    // Example: a value "12 -15" splits into "12" and "-15"; the
                                    // dash is stripped, giving the range 12 to 15. A value "7"
                                    // gives the single number 7.
                                    if (ls_unit_def[$"{model.lsu_id}"].Contains("-"))
                                    {
                                        tracker = int.Parse(ls_unit_def[$"{model.lsu_id}"].Split(' ')[0]);
                                        trackerTwo = int.Parse(ls_unit_def[$"{model.lsu_id}"].Split(' ')[1].Replace("-", ""));
                                        current_parameter_objects.Add(new assignment
                                        {
                                            from = tracker,
                                            number = 0,
                                            to = trackerTwo,
                                            is_range = true
                                        });
                                    }
                                    else
                                    {
                                        tracker = int.Parse(ls_unit_def[$"{model.lsu_id}"].Split(' ')[0]);
                                        current_parameter_objects.Add(new assignment
                                        {
                                            from = 0,
                                            number = tracker,
                                            to = 0,
                                            is_range = false
                                        });
                                    }
                                }
                            }
                        }
                    }

                    // Aquifer tab: each selected shape adds its basin number as a single object.
                    // The rivers tab (index 2) adds nothing here.
                    if (uiParameterMapTabs.SelectedIndex == 1)
                    {
                        ShapeFileLayer parShapefileLayer = uiParShapefileArealLayerAquifers;
                        if (parShapefileLayer.SelectedMapShapes.Count > 0 && parShapefileLayer.SelectedMapShapes[0].ShapeValue != null)
                        {
                            foreach (MapShape shape in parShapefileLayer.SelectedMapShapes)
                            {
                                if (shape.DataContext is ShapeSelectionModel model)
                                {
                                    current_parameter_objects.Add(new assignment
                                    {
                                        from = 0,
                                        number = int.Parse($"{model.basin}"),
                                        to = 0,
                                        is_range = false
                                    });
                                }
                            }
                        }
                    }
                    parameter_add_object_from.Text = "";

                }
                else if (is_multiple_objects_add.SelectedIndex == 3)
                {
                    if (parameter_add_object_from.Text == "")
                    {
                        toolboxFunctions.showInfoDialog("Enter A comma separated list in the box", "Information", "information", "ok");
                        return;
                    }
                    // Spaces are removed before splitting on commas, so "3, 5,7" gives 3, 5 and 7.
                    // An empty part, such as one from a trailing comma, reaches int.Parse and
                    // throws.
                    foreach (string s in parameter_add_object_from.Text.Replace(" ", "").Split(','))
                    {
                        current_parameter_objects.Add(new assignment()
                        {
                            from = 0,
                            number = int.Parse(s),
                            to = 0,
                            is_range = false
                        });
                    }
                }

                // Everything collected so far, including earlier calls, is split into ranges and
                // single numbers before duplicates are removed.
                ObservableCollection<assignment> ranges = new ObservableCollection<assignment>();
                ObservableCollection<assignment> singles = new ObservableCollection<assignment>();

                foreach (var item in current_parameter_objects)
                {
                    if (item.is_range == true)
                    {
                        ranges.Add(item);
                    }
                    else if (item.is_range == false)
                    {
                        singles.Add(item);
                    }
                }
                // Ranges are kept only by their start. With 1-5 already present, a later 1-9 is
                // dropped because DistinctBy keeps the first item per key. Singles are kept once
                // per number.
                ranges = new ObservableCollection<assignment>(ranges.DistinctBy(o => o.from));
                singles = new ObservableCollection<assignment>(singles.DistinctBy(o => o.number));
                // Rebuilt as a new collection with ranges first and singles after, so the order in
                // the summary is always ranges first.
                current_parameter_objects = new ObservableCollection<assignment>();

                foreach (assignment ass in ranges)
                {
                    current_parameter_objects.Add(ass);
                }
                foreach (assignment ass in singles)
                {
                    current_parameter_objects.Add(ass);
                }

                // Example: a range 12-15 and a single 3 give the text "12  -15  3  ".
                foreach (assignment item in current_parameter_objects)
                {
                    if (item.is_range == false)
                    {
                        tick_values = tick_values + $"{item.number}  ";
                    }
                    else
                    {
                        tick_values = tick_values + $"{item.from}  -{item.to}  ";
                    }
                }

                parameter_details_pannel_members.Text = tick_values;

                parameter_add_object_from.Text = "";
                parameter_add_object_to.Text = "";
            });
            // These steps run after the dispatcher block, so they also run when the block returned
            // early because of a missing entry.
            ui_selected_parameters.SelectedItem = null;
            parMapSelectionDetailsLandscapeUnits.Text = "";
            parMapSelectionDetailsAquifers.Text = "";
        }

        /// <summary>
        /// Appends to the current scenario either one configured parameter or every parameter of a
        /// chosen set. All of them get the current object collection. The project is then saved,
        /// the object collection is replaced, and the page is rebound.
        /// </summary>
        private void add_parameter(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                //skip the set information to only deal with individual additions so prefaced by if else statement 
              
                if (window.uiParameters.uiSetsSwitch.IsChecked == false) 
                { 
                    // The value is the parameter name, as set through SelectedValuePath.
                    string selected_parameter = (string)ui_parameter_name.SelectedValue;
                    if (selected_parameter == null)
                    {
                        toolboxFunctions.showInfoDialog("You must chose a parameter first" + Environment.NewLine + "chose a parameter group and select" + Environment.NewLine + "parameter range", "Information", "information", "ok");
                        return;
                    }

                    // A negative index means no change type is chosen, and nothing is added.
                    if (ui_parameter_change_type.SelectedIndex < 0)
                    {
                        toolboxFunctions.showInfoDialog("Please select the change type" + Environment.NewLine + "for " + selected_parameter, "Information", "information", "ok");
                        return;
                    }


                    // The name is looked up across all parameters ("all") under the current
                    // groundwater flag. Each match is deep-cloned so the shared definition in
                    // instanceDefaults is not changed.
                    foreach (parameter param in instanceDefaults.all_parameters("all", window.isGWFlow))
                    {
                        if (selected_parameter == param.name)
                        {
                            parameter param_new = new parameter();
                            param_new = toolboxFunctions.DeepClone(param);
                            // The combo index is shifted by one before mapping, so the first entry
                            // maps to change type 1.
                            param_new.change_type = toolboxFunctions.get_parameter_change_type(ui_parameter_change_type.SelectedIndex + 1);

                            try
                            {
                                // A minimum or maximum that does not parse shows a dialog and
                                // returns before the clone is added. The scenario is then left
                                // unchanged.
                                param_new.minimum = double.Parse(ui_parameter_minimum.Text);
                            }
                            catch (Exception)
                            {
                                toolboxFunctions.showInfoDialog("Minimum value for " + selected_parameter + Environment.NewLine + "is not valid", "Information", "information", "ok");
                                return;
                            }

                            try
                            {
                                param_new.maximum = double.Parse(ui_parameter_maximum.Text);
                            }
                            catch (Exception)
                            {
                                toolboxFunctions.showInfoDialog("Maximum value for " + selected_parameter + Environment.NewLine + "is not valid", "Information", "information", "ok");
                                return;
                            }

                            // The same collection instance is stored. It must not be cleared
                            // later, only replaced, as is done after saving.
                            param_new.attached_objects = current_parameter_objects;

                            window.current_project.scenario[window.current_project.current_scenario].current_parameters.Add(param_new);
                            window.selected_parameters = window.current_project.scenario[window.current_project.current_scenario].current_parameters;
                        }

                    }

                    // clear content of parameter info
                    ui_parameter_maximum.Text = null;
                    ui_parameter_minimum.Text = null;
                    ui_parameter_name.Text = null;
                    ui_parameter_change_type.Text = null;
                }
                else
                {

                    // Sets mode: the chosen set group names a list in window.parameterGroupsSets,
                    // already filtered by filterBlackListedFromSets.
                    var setTarget = window.uiParameters.uiParameterSetGroup.SelectedItem as string;
                    if(setTarget == null)
                    {
                        toolboxFunctions.showInfoDialog("Please select a parameter set group", "Information", "information", "ok");
                        return;
                    }
                    else
                    {
                        foreach(var setPar in window.parameterGroupsSets[setTarget])
                        {
                            // Set parameters keep their own change type and bounds. Only the
                            // objects are taken from this page, and every parameter of the set
                            // shares that one collection.
                            parameter param_new = toolboxFunctions.DeepClone(setPar);
                            param_new.attached_objects = current_parameter_objects;
                            window.current_project.scenario[window.current_project.current_scenario].current_parameters.Add(param_new);
                            window.selected_parameters = window.current_project.scenario[window.current_project.current_scenario].current_parameters;
                        }
                        // The set group is deselected, so adding the same set again needs a new
                        // selection.
                        window.uiParameters.uiParameterSetGroup.SelectedIndex = -1;
                    }

                }

                // The project is saved before the object collection is replaced and before the
                // page is rebound from the saved scenario.
                window.selected_parameters = window.current_project.scenario[window.current_project.current_scenario].current_parameters;
                toolboxFunctions.update_project(window.current_project);
                current_parameter_objects = new ObservableCollection<assignment>();
                par_info_pannel_name.Text = "";
                par_info_pannel_details.Text = "";
                par_info_icon.Visibility = Visibility.Hidden;
                ui_parameters_add_parameter_button.IsEnabled = false;
                ui_parameters_add_parameter_button.IsEnabled = false;
                bindToGUI.bindParametersPage();
            });
        }


        /// <summary>
        /// Shows the map panel. It works out the reprojected shapefile paths, creates the missing
        /// ones, loads the landscape-unit map, and adapts the object entry controls. Without the
        /// landscape-unit shapefile, the switch is turned back off and the map stays hidden.
        /// </summary>
        private void par_map_view_activate(object sender, RoutedEventArgs e)
        {
            // Holds the ogr2ogr executable path used to reproject the shapefiles.
            settings.programConstants _constants = settings.currentConstants;

            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                // All paths are three folders above TxtInOut. For example, base path C:\p with
                // scenario folder Scenarios\Default\TxtInOut resolves through Path.GetFullPath to
                // C:\p\gis.data\Watershed\Shapes\rivs1_4326.shp. The loaders below read these
                // window fields, so this must run first.
                window.rivs1_4326_shapefile = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1_4326.shp");
                window.lsus2_4326_shapefile = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2_4326.shp");
                window.subs1_4326_shapefile = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\subs1_4326.shp");
                window.lakes_4326_shapefile = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes_4326.shp");
                window.hrus2_4326_shapefile = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\hrus2_4326.shp");
                window.channel_outlets_shapefile = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.shp");
                window.channel_outlets_json = Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\channel_outlets.geojson");

                // Only a missing river file triggers creation. The river, landscape-unit and lake
                // reprojections, plus the channel outlet GeoJSON and shapefile, are then built
                // together. If the river file exists, the others are not checked here.
                if (File.Exists(window.rivs1_4326_shapefile) == false)
                {
                    // Each call converts a source shapefile to an ESRI Shapefile in EPSG:4326, the
                    // WGS 84 latitude/longitude system, at the stored path.
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                        "ESRI Shapefile",
                        "EPSG:4326",
                        window.rivs1_4326_shapefile,
                        Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"));
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                        "ESRI Shapefile",
                        "EPSG:4326",
                        window.lsus2_4326_shapefile,
                        Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2.shp"));
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                        "ESRI Shapefile",
                        "EPSG:4326",
                        window.lakes_4326_shapefile,
                        Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes.shp"));
                    toolboxFunctions.create_channel_dbf(_constants.executable_ogr2ogr,
                        "GeoJSON",
                        "EPSG:4326",
                        Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\rivs1.shp"),
                        window.channel_outlets_json,
                        window.channel_outlets_shapefile
                        );
                    Console.WriteLine("Command to set up shapefiles");
                }
                uiParameterMapTabs.SelectedIndex = 0;
                // Loading is tied to the landscape-unit file. If it is still missing after
                // creation, an invalid project layout is reported.
                if (File.Exists(window.lsus2_4326_shapefile) == true)
                {
                    load_par_map_lsu(this, new RoutedEventArgs());
                }
                else
                {
                    toolboxFunctions.showInfoDialog("TxtInOut directory is not inside a valid project structure" + Environment.NewLine + "Land Scape Unit shapefile was not found", "Information", "information", "ok");
                    ui_par_map_switch.IsChecked = false;
                    return;
                }

                // Gives the map and its toggle column 1.5 star widths and hides the group and
                // units columns to make room.
                parameter_map_colDef.Width = new GridLength(1.5, GridUnitType.Star);
                parameter_map_toggle_col.Width = new GridLength(1.5, GridUnitType.Star);
                ui_parameter_datagrid_group_column.Visibility = Visibility.Hidden;
                ui_parameter_datagrid_units_column.Visibility = Visibility.Hidden;
                par_info_pannel_name.Text = "";
                par_info_pannel_details.Text = "";
                par_info_icon.Visibility = Visibility.Hidden;


                parameter_add_object_from.Visibility = Visibility.Visible;
                parameter_add_object_to.Visibility = Visibility.Visible;
                ui_parameters_map_selection_indicator.Visibility = Visibility.Visible;

                // Same mode handling as add_parameter_for_multiple_or_single, except that every
                // index above 1, including the comma-list index 3, is treated here as map
                // selection.
                if (is_multiple_objects_add.SelectedIndex == 0)
                {
                    parameter_add_object_from.Width = 100;
                    HintAssist.SetHint(parameter_add_object_from, "Number");
                    parameter_add_object_to.Visibility = Visibility.Hidden;
                    parameter_add_object_from.Visibility = Visibility.Visible;
                    ui_parameters_map_selection_indicator.Visibility = Visibility.Hidden;
                }
                else if (is_multiple_objects_add.SelectedIndex == 1)
                {
                    parameter_add_object_from.Width = 50;
                    HintAssist.SetHint(parameter_add_object_from, "From");
                    parameter_add_object_to.Visibility = Visibility.Visible;
                    ui_parameters_map_selection_indicator.Visibility = Visibility.Hidden;

                }
                else
                {
                    parameter_add_object_from.Visibility = Visibility.Hidden;
                    parameter_add_object_to.Visibility = Visibility.Hidden;
                    ui_parameters_map_selection_indicator.Visibility = Visibility.Visible;
                }

                // Observation models are loaded only when the observations page has none yet.
                if (window.uiObservations.Obs_Models.Count == 0)
                {
                    window.uiObservations.show_selected_channel_observations();
                }

                uiParShapefileArealLayerLandscapeUnits.Markers = obsModels;
            });
            ui_selected_parameters.SelectedItem = null;
        }

        /// <summary>
        /// Hides the map panel by collapsing both of its columns to zero width and shows the grid's
        /// group and units columns again.
        /// </summary>
        private void par_map_view_deactivate(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                parameter_map_colDef.Width = new GridLength(0, GridUnitType.Star);
                parameter_map_toggle_col.Width = new GridLength(0, GridUnitType.Star);

                ui_parameter_datagrid_group_column.Visibility = Visibility.Visible;
                ui_parameter_datagrid_units_column.Visibility = Visibility.Visible;


                int num_items = window.current_project.scenario[window.current_project.current_scenario].current_parameters.Count;

                par_info_pannel_name.Text = "";
                par_info_pannel_details.Text = "";
                par_info_icon.Visibility = Visibility.Hidden;
            });
            ui_selected_parameters.SelectedItem = null;
        }

        /// <summary>
        /// Gets ShapeFile (.shp) namesin the directory and matches the ShapeModel
        /// </summary>
        public void loadShapeDatabases(bool loadLandscapeUnits = false, bool loadAquifers = false, bool loadRivers = false)
        {
            if(loadLandscapeUnits == true)
            {
                if (this.LandscapeUnitShapefileList.Count == 0)
                {
                    this.LandscapeUnitShapefileList = toolboxFunctions.GetShapefileItems();
                    MainWindow window = (MainWindow)Application.Current.MainWindow;
                    if (window.uiObservations != null)
                    {
                        // The observations page gets the same instance, so both pages show one
                        // shared list.
                        window.uiObservations.Item_shapefile_list = this.LandscapeUnitShapefileList;
                    }
                }
            }
            if (loadAquifers == true)
            {
                if (this.AquiferShapefileList.Count == 0)
                {
                    this.AquiferShapefileList = toolboxFunctions.GetShapefileItems(true);
                }
            }
        }

        /// <summary>
        /// Binds the landscape-unit layer to LandscapeUnitShapefileList. It creates the
        /// landscape-unit and lake reprojections if missing, loads those layers and the river
        /// overlay, and enables multi-selection. The paths come from the window fields set in
        /// par_map_view_activate.
        /// </summary>
        private void load_par_map_lsu(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                settings.programConstants _constants = settings.currentConstants;
                loadShapeDatabases(loadLandscapeUnits: true);

                if (window.uiParameters != null)
                {
                    // ShapeIDPath lsu_id is matched against the LSUID field of the shapefile. That
                    // is how each selected shape gets a ShapeSelectionModel as its DataContext for
                    // attach_objects_to_parameter.
                    uiParShapefileArealLayerLandscapeUnits.ItemsSource = window.uiParameters.LandscapeUnitShapefileList;
                    uiLayerShapeSettingsLandscapeUnits.ShapeValuePath = "silentPath";
                    uiParShapefileArealLayerLandscapeUnits.ShapeIDPath = "lsu_id";
                    uiParShapefileArealLayerLandscapeUnits.ShapeIDTableField = "LSUID";
                }

                // Without a project name, the layers are not loaded and selection stays as it was.
                // Only the river overlay below may still be set.
                if (window.current_project.project_name != null)
                {
                    uiParShapefileArealLayerLandscapeUnits.MarkerLabelForeground = new SolidColorBrush(Colors.Transparent);
                    if (File.Exists(window.lsus2_4326_shapefile) == false)
                    {
                        toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                            "ESRI Shapefile",
                            "EPSG:4326",
                            window.lsus2_4326_shapefile,
                            Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lsus2.shp"));
                    }
                    if (File.Exists(window.lakes_4326_shapefile) == false)
                    {
                        toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                            "ESRI Shapefile",
                            "EPSG:4326",
                            window.lakes_4326_shapefile,
                            Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes.shp"));
                    }
                    // Old selections are dropped before the layer reloads, so stale shapes cannot
                    // be attached.
                    uiParShapefileArealLayerLandscapeUnits.SelectedMapShapes.Clear();
                    // A failure loading the layer is swallowed, and the map then simply shows no
                    // landscape units.
                    try
                    {
                        uiParShapefileArealLayerLandscapeUnits.Uri = window.lsus2_4326_shapefile;
                        uiParShapefileArealLayerLandscapeUnits.Refresh();
                    }
                    catch (Exception)
                    {

                    }

                    try
                    {
                        uiParShapefileArealLakes.Uri = window.lakes_4326_shapefile;
                        uiParShapefileArealLakes.LabelPath = "";
                        uiParShapefileArealLakes.Refresh();
                    }
                    catch (Exception)
                    {

                    }

                    // The river overlay ignores hit tests, so clicks reach the landscape-unit
                    // shapes underneath.
                    uiParShapefileRivsLayerLandscapeUnits.IsHitTestVisible = false;
                    this.uiParameterMapTabs.SelectedIndex = 0;
                    uiParShapefileArealLayerLandscapeUnits.EnableMultiSelection = true;
                    uiParShapefileArealLayerLandscapeUnits.EnableSelection = true;
                }
                // The river overlay is loaded only when its reprojected file exists. No creation
                // is attempted here.
                if (File.Exists(window.rivs1_4326_shapefile) == true)
                {

                    uiParShapefileRivsLayerLandscapeUnits.Uri = window.rivs1_4326_shapefile;
                    uiParShapefileRivsLayerLandscapeUnits.LabelPath = "";
                    uiParShapefileRivsLayerLandscapeUnits.Refresh();
                }
               
            });
        }

        /// <summary>
        /// Same pattern as the landscape-unit loader, applied to the aquifer tab. The subs1
        /// shapefile supplies the areas, and selections are read by basin number in
        /// attach_objects_to_parameter and selected_par_shape.
        /// </summary>
        private void load_par_map_aquifers(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                settings.programConstants _constants = settings.currentConstants;

                loadShapeDatabases(loadAquifers: true);

                if (window.uiParameters != null)
                {
                    uiParShapefileArealLayerAquifers.ItemsSource = window.uiParameters.AquiferShapefileList;
                    uiLayerShapeSettingsAquifers.ShapeValuePath = "silentPath";

                }

                // Unlike the landscape-unit loader, these files are created before the project
                // name check.
                if (File.Exists(window.subs1_4326_shapefile) == false)
                {
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                        "ESRI Shapefile",
                        "EPSG:4326",
                        window.subs1_4326_shapefile,
                        Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\subs1.shp"));
                }
                if (File.Exists(window.lakes_4326_shapefile) == false)
                {
                    toolboxFunctions.set_up_maps(_constants.executable_ogr2ogr,
                        "ESRI Shapefile",
                        "EPSG:4326",
                        window.lakes_4326_shapefile,
                        Path.GetFullPath(window.current_project.base_path + "\\" + window.current_project.scenario[window.current_project.current_scenario].scenario_txtinout + "\\..\\..\\..\\gis.data\\Watershed\\Shapes\\lakes.shp"));
                }
                if (window.current_project.project_name != null)
                {
                    uiParShapefileArealLayerAquifers.SelectedMapShapes.Clear();
                    try
                    {
                        uiParShapefileArealLayerAquifers.Uri = window.subs1_4326_shapefile;
                        uiParShapefileArealLayerAquifers.Refresh();
                    }
                    catch (Exception)
                    {

                    }
                    try
                    {
                        uiParShapefileAquiferLakes.Uri = window.lakes_4326_shapefile;
                        uiParShapefileAquiferLakes.LabelPath = "";
                        uiParShapefileAquiferLakes.Refresh();
                    }
                    catch (Exception)
                    {

                    }

                    uiParameterMapTabs.SelectedIndex = 1;
                    uiParShapefileArealLayerAquifers.EnableMultiSelection = true;
                    uiParShapefileArealLayerAquifers.EnableSelection = true;
                    this.uiParShapefileRivsLayerAquifers.IsHitTestVisible = false;
                }
                if (File.Exists(window.rivs1_4326_shapefile) == true)
                {

                    this.uiParShapefileRivsLayerAquifers.Uri = window.rivs1_4326_shapefile;
                    this.uiParShapefileRivsLayerAquifers.LabelPath = "";
                    this.uiParShapefileRivsLayerAquifers.Refresh();
                }
            });
            ui_selected_parameters.SelectedItem = null;
        }

        /// <summary>
        /// Saves the whole project after a cell edit in the selected-parameters grid.
        /// </summary>
        private void update_par_bounds(object sender, DataGridCellEditEndingEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                toolboxFunctions.update_project(window.current_project);
            });
            ui_selected_parameters.SelectedItem = null;
        }


        /// <summary>
        /// Shows the selected grid row in the details panel. A null selection passes through, and
        /// display_parameter_info then returns without changes.
        /// </summary>
        private void show_par_details_for_selected_row(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                parameter ui_selected_parameters_val = (parameter)ui_selected_parameters.SelectedItem;
                string p_string = "Selected Parameter...";
                display_parameter_info(ui_selected_parameters_val, p_string);
            });
        }

        /// <summary>
        /// Same as the mouse overload, for selection changes made any other way.
        /// </summary>
        private void show_par_details_for_selected_row(object sender, SelectedCellsChangedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;
                parameter ui_selected_parameters_val = (parameter)ui_selected_parameters.SelectedItem;

                string p_string = "Selected Parameter...";

                display_parameter_info(ui_selected_parameters_val, p_string);
            });
        }

        /// <summary>
        /// Removes one parameter from the current scenario and updates the remaining-count text.
        /// Nothing happens while canChangeSettings refuses, based on the sensitivity, running and
        /// calibration flags.
        /// </summary>
        private void remove_parameter(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Access the main window
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                if (!toolboxFunctions.canChangeSettings(window.is_sensitivity_run, window.is_swat_running, window.is_calibration_auto, window.is_calibration_manual))
                {
                    return;
                }

                // The parameter comes from the DataContext of the clicked button, which is the
                // grid row's item.
                parameter param = (parameter)((Button)e.Source).DataContext;
                Console.WriteLine(param.name);
                Console.WriteLine(param.minimum);

                for (int i = 0; i < window.current_project.scenario[window.current_project.current_scenario].current_parameters.Count; i++)
                {
                    // A row matches on name, minimum, maximum and change type, not on attached
                    // objects. Of two entries that differ only in objects, the first one is
                    // removed.
                    if (window.current_project.scenario[window.current_project.current_scenario].current_parameters[i].name == param.name && window.current_project.scenario[window.current_project.current_scenario].current_parameters[i].minimum == param.minimum && window.current_project.scenario[window.current_project.current_scenario].current_parameters[i].maximum == param.maximum && window.current_project.scenario[window.current_project.current_scenario].current_parameters[i].change_type == param.change_type)
                    {
                        window.current_project.scenario[window.current_project.current_scenario].current_parameters.RemoveAt(i);
                        toolboxFunctions.update_project(window.current_project);
                        // Only the first match is removed and saved. Without a match, the project
                        // is not saved.
                        break;
                    }
                }

                string _s = "s";
                string _is = "";
                // Example: one remaining gives "1 Parameter remains", while 0 or 3 give "0
                // Parameters remain" or "3 Parameters remain".
                if (window.current_project.scenario[window.current_project.current_scenario].current_parameters.Count == 1)
                {
                    _s = "";
                    _is = "s";
                }


                ui_number_of_parameters.Text = $"{window.current_project.scenario[window.current_project.current_scenario].current_parameters.Count} Parameter{_s} remain{_is}";
                ui_parameter_dtails_grid.Visibility = Visibility.Hidden;
                ui_number_of_parameters.Visibility = Visibility.Visible;
                par_info_pannel_name.Text = "";
                par_info_pannel_details.Text = "";
                par_info_icon.Visibility = Visibility.Hidden;
            });
        }


        /// <summary>
        /// Lists the selected shapes of the clicked layer in the text block of the active map tab.
        /// It uses lsu_id on tab 0 and basin otherwise, giving for example "Selection: 3 7 ". With
        /// no selection, the texts stay unchanged.
        /// </summary>
        private void selected_par_shape(object sender, SelectionEventArgs args)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ShapeFileLayer? shapeFileLayer = sender as ShapeFileLayer;


                if (shapeFileLayer != null && shapeFileLayer.SelectedMapShapes.Count > 0)
                {
                    string selection_string = "Selection: ";

                    foreach (MapShape shape in shapeFileLayer.SelectedMapShapes)
                    {
                        if (shape.DataContext is ShapeSelectionModel model)
                        {
                            selection_string += uiParameterMapTabs.SelectedIndex == 0 ? $"{model.lsu_id} " : $"{model.basin} ";
                        }
                    }

                    // LSU MAP SELECTION
                    if (uiParameterMapTabs.SelectedIndex == 0)
                    {
                        parMapSelectionDetailsLandscapeUnits.Text = selection_string;
                    }
                    //AQUIFER MAP SELECTION
                    else if (uiParameterMapTabs.SelectedIndex == 1)
                    {
                        parMapSelectionDetailsAquifers.Text = selection_string;
                    }
                }
            });
        }

        /// <summary>
        /// Fills the details panel from a parameter and then looks up a hint for it. The hint panel
        /// is cleared first, so it stays empty with its icon hidden when no hint line matches.
        /// </summary>
        public void display_parameter_info(parameter param_object, string indicator_string)
        {
            if (param_object == null) { return; }

            parameter_info_source_indicator.Text = indicator_string;
            parameter_details_pannel_name.Text = param_object.name;
            parameter_details_pannel_ramge.Text = parameter_details_pannel_ramge.Text = $"Absolute Minimum: {param_object.absolute_minimum} - Absolute Maximum: {param_object.absolute_maximum}";
            parameter_details_pannel_change_type.Text = param_object.change_type;
            parameter_details_pannel_value.Text = $"{param_object.value}";
            parameter_details_pannel_group.Text = param_object.object_type;
            string tick_values = "";
            // Objects are written in the same format as the summary built in
            // attach_objects_to_parameter. An empty list shows "All".
            if (param_object.attached_objects.Count > 0)
            {
                foreach (assignment item in param_object.attached_objects)
                {
                    if (item.is_range == false)
                    {
                        tick_values = tick_values + $"{item.number}  ";
                    }
                    else
                    {
                        tick_values = tick_values + $"{item.from}  -{item.to}  ";
                    }
                }
            }
            else
            {
                tick_values = "All";
            }

            parameter_details_pannel_members.Text = tick_values;

            ui_parameter_dtails_grid.Visibility = Visibility.Visible;
            ui_number_of_parameters.Visibility = Visibility.Hidden;
            par_info_pannel_name.Text = "";
            par_info_pannel_details.Text = "";
            par_info_icon.Visibility = Visibility.Hidden;

            // Each line of the hint file is split on "~". The first field is a parameter name, and
            // the remaining fields form the hint text.
            foreach (string line in toolboxFunctions.read_from(settings.AppBaseDirectory + "\\\\assets\\\\config\\\\accessibility\\\\zalrelor_eltator_par_hints.dll"))
            {
                string[] vals = line.Split('~');
                string par_name = vals[0];
                // Matching is exact and case-sensitive. If several lines match, the last one read
                // stays on screen.
                if (param_object.name == par_name)
                {
                    string par_hint = "";
                    for (int i = 1; i < vals.Length; i++)
                    {
                        // Example: a line "X~a~b" gives "a", a blank line, "b", a blank line, with
                        // the title shown as "X".
                        par_hint = par_hint + vals[i] + Environment.NewLine + Environment.NewLine;
                    }

                    par_info_pannel_name.Text = par_name.ToUpper();
                    par_info_pannel_details.Text = par_hint;
                    par_info_icon.Visibility = Visibility.Visible;
                }
            }
        }


        /// <summary>
        /// Switches the add-style tab to single parameters (index 0) and reruns the info and status
        /// checks.
        /// </summary>
        private void parAddStyleSetIndividual(object sender, RoutedEventArgs e)
        {
            this.uiParameterAddStyleTab.SelectedIndex = 0;
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
        }

        /// <summary>
        /// Switches the add-style tab to parameter sets (index 1) and reruns the same checks.
        /// </summary>
        private void parAddStyleSetSets(object sender, RoutedEventArgs e)
        {
            this.uiParameterAddStyleTab.SelectedIndex = 1;
            toolboxFunctions.update_par_info();
            toolboxFunctions.check_status_par_addition();
        }

        /// <summary>
        /// Only switches to the rivers tab (index 2). No layer is loaded here.
        /// </summary>
        private void load_par_map_rivers(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                MainWindow window = (MainWindow)Application.Current.MainWindow;

                this.uiParameterMapTabs.SelectedIndex = 2;
                
            });
        }

        /// <summary>
        /// Loads parameters from a calibration file. Both the parameters page and the manual
        /// calibration page are rebound so they show the result.
        /// </summary>
        private void loadParametersFromFile(object sender, RoutedEventArgs e)
        {
            toolboxFunctions.loadParsFromCalFile();
            bindToGUI.bindParametersPage();
            bindToGUI.bindCalibrationManualPage();
        }
    }
}
