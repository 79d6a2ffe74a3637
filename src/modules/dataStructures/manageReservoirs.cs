using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SWATPlusToolbox.modules.dataStructures
{
    /// <summary>
    /// A reservoir as merged from reservoir.res (id, name and the init/hyd/rel/sed/nut names),
    /// hydrology.res (operation start and the principal/emergency areas and volumes) and
    /// reservoir.con (location, connections and outflows). rel names its release decision table.
    /// </summary>
    public class reservoir
    {
        // reservoir.res
        public int id { get; set; }
        public string name { get; set; }
        public string init { get; set; }
        public string hyd { get; set; }
        public string rel { get; set; }
        public string sed { get; set; }
        public string nut { get; set; }

        // hydrology.res
        public int yr_op { get; set; }
        public int mon_op { get; set; }
        public double area_ps { get; set; }
        public double vol_ps { get; set; }
        public double area_es { get; set; }
        public double vol_es { get; set; }
        public double k { get; set; }
        public double evap_co { get; set; }
        public double shp_co1 { get; set; }
        public double shp_co2 { get; set; }

        // reservoir.con
        public int gis_id { get; set; }
        public double area { get; set; }
        public double lat { get; set; }
        public double lon { get; set; }
        public double elev { get; set; }
        public int res { get; set; }
        public string wst { get; set; }
        public int cst { get; set; }
        public int ovfl { get; set; }
        public int rule { get; set; }
        public int out_tot { get; set; }
        public List<outObj> outObj { get; set; } = new List<outObj>();
    }

    /// <summary>
    /// A plant community of plant.ini. plt_cnt is set from plants when the file is written.
    /// </summary>
    public class plantCommunity
    {
        public string pcom_name { get; set; }
        public int plt_cnt { get; set; }
        public int rot_yr_ini { get; set; }
        public ObservableCollection<plantCommunityMember> plants { get; set; } = new ObservableCollection<plantCommunityMember>();
    }

    /// <summary>
    /// One plant row of a plant.ini community. lc_status is "y" while the plant is growing.
    /// </summary>
    public class plantCommunityMember
    {
        public string plt_name { get; set; }
        public string lc_status { get; set; }
        public double lai_init { get; set; }
        public double bm_init { get; set; }
        public double phu_init { get; set; }
        public double plnt_pop { get; set; }
        public double yrs_init { get; set; }
        public double rsd_init { get; set; }
    }
}
