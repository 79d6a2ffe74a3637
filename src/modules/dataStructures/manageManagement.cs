using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// One decision table from lum.dtl or res_rel.dtl. type is the file it belongs to ("lum",
    /// "scen_lu" or "res_rel"), and the table's columns are the alternatives that its conditions
    /// and actions carry in their alts.
    /// </summary>
    public class decisionTable
    {
        public string name { get; set; }
        public string type { get; set; }
        public ObservableCollection<condition> conditions { get; set; } = new ObservableCollection<condition>();
        public ObservableCollection<action> actions { get; set; } = new ObservableCollection<action>();
        public string crop { get; set; }
        public string crop2 { get; set; }
    }

    /// <summary>
    /// A condition or action row of a decision table. alts holds one entry per alternative, keyed
    /// from 1. The grids bind a column per alternative as alt1, alt2, ..., which this type exposes
    /// to WPF binding through its type descriptor.
    /// </summary>
    public abstract class decisionTableRow : ICustomTypeDescriptor
    {
        public Dictionary<int, string> alts { get; set; } = new Dictionary<int, string>();

        public int numberOfAlts => alts.Count;

        /// <summary>
        /// Renumbers the alternatives 1..n in their key order, so a removed alternative leaves no
        /// gap: removing alt 2 of 4 turns alts 3 and 4 into 2 and 3.
        /// </summary>
        public void cascadeAlts()
        {
            List<string> values = alts.OrderBy(pair => pair.Key).Select(pair => pair.Value).ToList();
            alts.Clear();
            for (int i = 0; i < values.Count; i++)
            {
                alts[i + 1] = values[i];
            }
        }

        /// <summary>
        /// Brings the alt1..altN columns in line with alts before the row is shown.
        /// </summary>
        public void UpdateAltProperties()
        {
            cascadeAlts();
        }

        /// <summary>
        /// Reads one alternative as the altN column does: "" when the row has no such alternative.
        /// </summary>
        private class altPropertyDescriptor : PropertyDescriptor
        {
            private readonly int altNumber;

            public altPropertyDescriptor(int altNumber) : base($"alt{altNumber}", null)
            {
                this.altNumber = altNumber;
            }

            public override Type ComponentType => typeof(decisionTableRow);
            public override bool IsReadOnly => true;
            public override Type PropertyType => typeof(string);
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
            public override void SetValue(object component, object value) => throw new NotSupportedException();

            public override object GetValue(object component)
            {
                return ((decisionTableRow)component).alts.TryGetValue(altNumber, out string value) ? value : "";
            }
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> properties = TypeDescriptor.GetProperties(this, attributes, true).Cast<PropertyDescriptor>().ToList();
            foreach (int altNumber in alts.Keys.OrderBy(key => key))
            {
                properties.Add(new altPropertyDescriptor(altNumber));
            }
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        AttributeCollection ICustomTypeDescriptor.GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        string ICustomTypeDescriptor.GetClassName() => TypeDescriptor.GetClassName(this, true);
        string ICustomTypeDescriptor.GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        TypeConverter ICustomTypeDescriptor.GetConverter() => TypeDescriptor.GetConverter(this, true);
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this, true);
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() => TypeDescriptor.GetEvents(this, true);
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    /// <summary>
    /// A condition row: var of obj number obj_num compared with lim_const times lim_var. Its alts
    /// hold "-" (not tested) or a comparison operator per alternative.
    /// </summary>
    public partial class condition : decisionTableRow
    {
        public string var { get; set; }
        public string obj { get; set; }
        public int obj_num { get; set; }
        public string lim_var { get; set; }
        public string lim_op { get; set; }
        public double lim_const { get; set; }
    }

    /// <summary>
    /// An action row. Its alts hold "y" or "n" per alternative: whether the action is taken.
    /// </summary>
    public partial class action : decisionTableRow
    {
        public string act_typ { get; set; }
        public string obj { get; set; }
        public int obj_num { get; set; }
        public string name { get; set; }
        public string option { get; set; }
        public double const1 { get; set; }
        public double const2 { get; set; }
        public string fp { get; set; }
    }

    /// <summary>
    /// One schedule of management.sch: its operations and the decision tables it runs, with the
    /// two arguments each table is given there (keyed by table name).
    /// </summary>
    public class managementEntry : INotifyPropertyChanged
    {
        public string name { get; set; }
        public ObservableCollection<decisionTable> decisionTables { get; set; } = new ObservableCollection<decisionTable>();
        public ObservableCollection<scheduleAction> scheduleActions { get; set; } = new ObservableCollection<scheduleAction>();
        public Dictionary<string, ObservableCollection<string>> decisionTableArguments { get; set; } = new Dictionary<string, ObservableCollection<string>>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Tells bound views that the operations and tables were replaced or changed, so their
        /// lists and counts are read again.
        /// </summary>
        public void updateCounts()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(scheduleActions)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(decisionTables)));
        }
    }

    /// <summary>
    /// One operation row of a management schedule. The op_* names are the management.sch column
    /// names that the schedule grid binds to.
    /// </summary>
    public class scheduleAction
    {
        public string operation { get; set; }
        public double mon { get; set; }
        public double day { get; set; }
        public double heatUnits { get; set; }
        public string opObject { get; set; }
        public string opMethod { get; set; }
        public double opAmount { get; set; }

        public string op_typ => operation;
        public double hu_sch => heatUnits;
        public string op_data1 => opObject;
        public string op_data2 => opMethod;
        public double op_data3 => opAmount;
    }

    /// <summary>
    /// A row of assets/config/ops/operationsActions.csv: the files the three op_data columns of an
    /// operation take their choices from (null when a column has none).
    /// </summary>
    public class operationsActionLookup
    {
        public string action { get; set; }
        public string opdata1Src { get; set; }
        public string opdata2Src { get; set; }
        public string opdata3Src { get; set; }
    }

    /// <summary>
    /// One row of landuse.lum, all columns kept as the text the file holds.
    /// </summary>
    public class landuseLum
    {
        public string name { get; set; }
        public string cal_group { get; set; }
        public string plnt_com { get; set; }
        public string mgt { get; set; }
        public string cn2 { get; set; }
        public string cons_prac { get; set; }
        public string urban { get; set; }
        public string urb_ro { get; set; }
        public string ov_mann { get; set; }
        public string tile { get; set; }
        public string sep { get; set; }
        public string vfs { get; set; }
        public string grww { get; set; }
        public string bmp { get; set; }
    }

    /// <summary>
    /// How a land use code is shown: its category, subcategory ("-" for none) and the background
    /// picture of the check diagrams.
    /// </summary>
    public class landuseLookups
    {
        public string code { get; set; }
        public string category { get; set; }
        public string subcategory { get; set; }
        public string background { get; set; }
    }

    /// <summary>
    /// An HRU's land use (from hru-data.hru, without "_lum") and area (from hru.con).
    /// </summary>
    public class hru
    {
        public string landuse { get; set; }
        public double area { get; set; }
    }
}
