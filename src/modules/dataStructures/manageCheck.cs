/*
 * Hold the average annual results that the model check pages read and show. model_check maps a
 * land use code, or "Overall", to a landuseData that gathers water, aquifer, plant, nutrient,
 * ratio, loss and sediment figures, with a warning list per topic. hru_data,
 * water_balance_results, nutrient_balance_results and plant_results carry subsets of those figures
 * under the same names. The remaining types feed the overview charts, the object counts, the
 * events list and the HRU grid. Every type here has only auto properties and no logic: numbers
 * default to 0, strings to null, and the dictionaries start empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// The model check results of a scenario: one landuseData per land use code, plus "Overall"
    /// for the whole basin.
    /// </summary>
    public class model_check
    {
        /// <summary>
        /// Keys use the default ordinal, case-sensitive comparer, so "Overall" and "overall" are
        /// two entries. Add with a key that is already present throws, while the indexer replaces
        /// the earlier landuseData.
        /// </summary>
        public Dictionary<string, landuseData> landuse { get; set; } = new Dictionary<string, landuseData>();
    }

    /// <summary>
    /// Average annual water, nutrient, plant and sediment figures of one land use (or of the basin)
    /// as the model check pages draw them, with the warnings raised per topic ("wb", "nb",
    /// "plants", "sed"). area weighs the land use when several are averaged.
    /// </summary>
    public class landuseData
    {
        /// <summary>
        /// Nothing here keeps code equal to the model_check key that this landuseData is stored
        /// under.
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// Like every figure here, area defaults to 0, so a land use whose area was never set
        /// weighs nothing.
        /// </summary>
        public double area { get; set; }
        /// <summary>
        /// Starts empty, so reading a topic before a list was added for it throws
        /// KeyNotFoundException; TryGetValue or ContainsKey avoids that. Each list is an
        /// ObservableCollection, so a view bound to it sees warnings that are added later.
        /// </summary>
        public Dictionary<string, ObservableCollection<string>> warnings { get; set; } = new Dictionary<string, ObservableCollection<string>>();

        // water balance
        public double precip { get; set; }
        /// <summary>
        /// These water fields match water_balance_results by name. sw_init and sw_final exist only
        /// here. No code here copies one type into the other, so a field added to one is not
        /// carried into the other.
        /// </summary>
        public double snofall { get; set; }
        public double surq_gen { get; set; }
        public double latq { get; set; }
        public double wateryld { get; set; }
        public double perc { get; set; }
        public double sw_init { get; set; }
        public double sw_final { get; set; }
        public double et { get; set; }
        public double eplant { get; set; }
        public double esoil { get; set; }
        public double cn { get; set; }
        public double pet { get; set; }
        public double qtile { get; set; }
        public double irr { get; set; }
        public double surq_cha { get; set; }
        public double surq_res { get; set; }
        public double latq_cha { get; set; }
        public double latq_res { get; set; }

        // aquifer
        public double aqu_flo { get; set; }
        /// <summary>
        /// These are the same nine aquifer fields that water_balance_results carries.
        /// </summary>
        public double aqu_dep_wt { get; set; }
        public double aqu_stor { get; set; }
        public double aqu_rchrg { get; set; }
        public double aqu_seep { get; set; }
        public double aqu_revap { get; set; }
        public double aqu_flo_cha { get; set; }
        public double aqu_flo_res { get; set; }
        public double aqu_flo_ls { get; set; }

        // plants
        public double lai { get; set; }
        /// <summary>
        /// The plant fields share twelve names with plant_results. nuptake and puptake exist only
        /// here, and this type has no counterpart for sol_tmp, the tmx to rhum fields, or phubas0
        /// of plant_results.
        /// </summary>
        public double bioms { get; set; }
        public double yield { get; set; }
        public double residue { get; set; }
        public double pplnt { get; set; }
        public double nplt { get; set; }
        public double strsw { get; set; }
        public double strsa { get; set; }
        public double strstmp { get; set; }
        public double strsn { get; set; }
        public double strsp { get; set; }
        public double percn { get; set; }
        public double nuptake { get; set; }
        public double puptake { get; set; }

        // nutrient balance
        public double grzn { get; set; }
        /// <summary>
        /// The fields from grzn to nh4atmo are the fifteen of nutrient_balance_results; those from
        /// lat3no3 on exist only on this type.
        /// </summary>
        public double grzp { get; set; }
        public double lab_min_p { get; set; }
        public double act_sta_p { get; set; }
        public double fertn { get; set; }
        public double fertp { get; set; }
        public double fixn { get; set; }
        public double denit { get; set; }
        public double act_nit_n { get; set; }
        public double act_sta_n { get; set; }
        public double org_lab_p { get; set; }
        public double rsd_nitorg_n { get; set; }
        public double rsd_laborg_p { get; set; }
        public double no3atmo { get; set; }
        public double nh4atmo { get; set; }
        public double lat3no3 { get; set; }
        public double surqno3 { get; set; }
        public double surqsolp { get; set; }
        /// <summary>
        /// initialNO3/finalNO3 and initialOrgN/finalOrgN are stored as separate values, and no
        /// field holds their difference.
        /// </summary>
        public double initialNO3 { get; set; }
        public double finalNO3 { get; set; }
        public double initialOrgN { get; set; }
        public double finalOrgN { get; set; }
        public double volatilization { get; set; }
        public double nitrification { get; set; }
        public double mineralization { get; set; }
        public double sedorgn { get; set; }
        public double sedorgp { get; set; }

        // ratios
        public double baseflowToTotal { get; set; }
        /// <summary>
        /// The ratios are stored, not computed. Setting the flows or precip afterwards does not
        /// change them, so each ratio holds whatever was assigned to it last.
        /// </summary>
        public double surfaceflowToTotal { get; set; }
        public double totalFlowToPrecip { get; set; }
        public double etToPrecip { get; set; }
        public double percoToPrecip { get; set; }
        public double seepToPrecip { get; set; }

        // nutrient losses
        public double nLossesTotalLoss { get; set; }
        /// <summary>
        /// Like the ratios, the loss totals and solubility ratios are plain values.
        /// nLossesTotalLoss is not kept equal to any sum of the other nLosses fields.
        /// </summary>
        public double nLossesOrgN { get; set; }
        public double nLossesSurfaceRunoff { get; set; }
        public double nLossesLateralFlow { get; set; }
        public double nLossesSolubilityRatio { get; set; }
        public double pLossesTotalLoss { get; set; }
        public double pLossesOrgP { get; set; }
        public double pLossesSurfaceRunoff { get; set; }
        public double pLossesSolubilityRatio { get; set; }

        // sediments
        public double sedyld { get; set; }
        /// <summary>
        /// maxUplandSedYield is one stored number, not a maximum taken here over other objects.
        /// </summary>
        public double sed_in { get; set; }
        public double sed_out { get; set; }
        public double maxUplandSedYield { get; set; }
        public double chaErosion { get; set; }
        public double chaDeposition { get; set; }
    }

    /// <summary>
    /// A point of the model check Overview's charts: a land use or soil and its value.
    /// </summary>
    public class overviewPoint
    {
        public string name { get; set; }
        /// <summary>
        /// value defaults to 0, so a point whose value was never set draws at 0.
        /// </summary>
        public double value { get; set; }
    }

    /// <summary>
    /// Average annual water balance of one HRU, with its land use and soil.
    /// </summary>
    public class hru_data
    {
        /// <summary>
        /// hru_data is a separate type from landuseData, though it shares many water names with it.
        /// It adds fields such as snomlt, tloss, sw_ave, the runon terms and the _ls terms. landuse
        /// and soil are text and stay null until they are set.
        /// </summary>
        public double area { get; set; }
        public string landuse { get; set; }
        public string soil { get; set; }
        public double precip { get; set; }
        public double snofall { get; set; }
        public double snomlt { get; set; }
        public double surq_gen { get; set; }
        public double latq { get; set; }
        public double wateryld { get; set; }
        public double perc { get; set; }
        public double et { get; set; }
        public double tloss { get; set; }
        public double eplant { get; set; }
        public double esoil { get; set; }
        public double surq_cont { get; set; }
        public double cn { get; set; }
        public double sw_init { get; set; }
        public double sw_final { get; set; }
        public double sw_ave { get; set; }
        public double sw_300 { get; set; }
        public double sno_init { get; set; }
        public double sno_final { get; set; }
        public double snopack { get; set; }
        public double pet { get; set; }
        public double qtile { get; set; }
        public double irr { get; set; }
        public double surq_runon { get; set; }
        public double latq_runon { get; set; }
        public double overbank { get; set; }
        public double surq_cha { get; set; }
        public double surq_res { get; set; }
        public double surq_ls { get; set; }
        public double latq_cha { get; set; }
        public double latq_res { get; set; }
        public double latq_ls { get; set; }
    }

    /// <summary>
    /// Average annual water balance figures, with the aquifer terms.
    /// </summary>
    public class water_balance_results
    {
        /// <summary>
        /// Holds the water and aquifer fields of landuseData except sw_init and sw_final. It has no
        /// code or area, so on its own it does not say which land use it belongs to.
        /// </summary>
        public double precip { get; set; }
        public double snofall { get; set; }
        public double surq_gen { get; set; }
        public double latq { get; set; }
        public double wateryld { get; set; }
        public double perc { get; set; }
        public double et { get; set; }
        public double eplant { get; set; }
        public double esoil { get; set; }
        public double cn { get; set; }
        public double pet { get; set; }
        public double qtile { get; set; }
        public double irr { get; set; }
        public double surq_cha { get; set; }
        public double surq_res { get; set; }
        public double latq_cha { get; set; }
        public double latq_res { get; set; }
        public double aqu_flo { get; set; }
        public double aqu_dep_wt { get; set; }
        public double aqu_stor { get; set; }
        public double aqu_rchrg { get; set; }
        public double aqu_seep { get; set; }
        public double aqu_revap { get; set; }
        public double aqu_flo_cha { get; set; }
        public double aqu_flo_res { get; set; }
        public double aqu_flo_ls { get; set; }
    }

    /// <summary>
    /// Average annual nutrient balance figures.
    /// </summary>
    public class nutrient_balance_results
    {
        /// <summary>
        /// Like water_balance_results, this type has no code or area field.
        /// </summary>
        public double grzn { get; set; }
        public double grzp { get; set; }
        public double lab_min_p { get; set; }
        public double act_sta_p { get; set; }
        public double fertn { get; set; }
        public double fertp { get; set; }
        public double fixn { get; set; }
        public double denit { get; set; }
        public double act_nit_n { get; set; }
        public double act_sta_n { get; set; }
        public double org_lab_p { get; set; }
        public double rsd_nitorg_n { get; set; }
        public double rsd_laborg_p { get; set; }
        public double no3atmo { get; set; }
        public double nh4atmo { get; set; }
    }

    /// <summary>
    /// Average annual plant growth, stress and weather figures.
    /// </summary>
    public class plant_results
    {
        /// <summary>
        /// sol_tmp and the fields from tmx to phubas0 have no counterpart on landuseData.
        /// </summary>
        public double lai { get; set; }
        public double bioms { get; set; }
        public double yield { get; set; }
        public double residue { get; set; }
        public double sol_tmp { get; set; }
        public double strsw { get; set; }
        public double strsa { get; set; }
        public double strstmp { get; set; }
        public double strsn { get; set; }
        public double strsp { get; set; }
        public double nplt { get; set; }
        public double percn { get; set; }
        public double pplnt { get; set; }
        public double tmx { get; set; }
        public double tmn { get; set; }
        public double tmpav { get; set; }
        public double solarad { get; set; }
        public double wndspd { get; set; }
        public double rhum { get; set; }
        public double phubas0 { get; set; }
    }

    /// <summary>
    /// Areas (km2) and object counts of a model, from object.cnt.
    /// </summary>
    public class model_overview_data
    {
        /// <summary>
        /// totalArea is stored on its own; nothing here keeps it equal to landSurfaceArea plus
        /// waterSurfaceArea.
        /// </summary>
        public double totalArea { get; set; }
        public double landSurfaceArea { get; set; }
        public double waterSurfaceArea { get; set; }
        /// <summary>
        /// The counts are int and default to 0, which looks the same as a count that was never
        /// read.
        /// </summary>
        public int hruCount { get; set; }
        public int lsusCount { get; set; }
        public int subbasinsCount { get; set; }
        public int reservoirsCount { get; set; }
        public int channelsCount { get; set; }
        public int pmpCount { get; set; }
        public int recCount { get; set; }
        public int excoCount { get; set; }
    }

    /// <summary>
    /// One management event of an HRU from mgt_out.txt, worded for the events list.
    /// </summary>
    public class managementEvent
    {
        /// <summary>
        /// year, month and day are held as given and default to 0. Nothing here checks that month
        /// is 1 to 12 or that the date exists.
        /// </summary>
        public int year { get; set; }
        public int month { get; set; }
        public int day { get; set; }
        public string comment { get; set; }
    }

    /// <summary>
    /// A row of the HRU grid of the plants check: up to five HRU numbers, one per column.
    /// </summary>
    public class tmpHRUKeys
    {
        /// <summary>
        /// The HRU numbers are held as strings, and a column stays null when the row has fewer than
        /// five of them. If 12 numbers are laid out five per row, the third row fills only Col1 and
        /// Col2.
        /// </summary>
        public string Col1 { get; set; }
        public string Col2 { get; set; }
        public string Col3 { get; set; }
        public string Col4 { get; set; }
        public string Col5 { get; set; }
    }

    /// <summary>
    /// An entry of the month list that GetMonthsAndYearsWithLabels builds; it reads no member.
    /// </summary>
    public class MonthlyData
    {
    }
}
