// Stand-in for the hydrological model executable, which is not rebuilt here: only what this program
// uses. Started with no arguments in a scenario's TxtInOut folder, it reads the run period (time.sim),
// the warm-up years, print table and mgtout switch (print.prt), the chg line of file.cio and the
// parameter changes of the calibration file it names (calibration.cal as writeParameters writes it;
// cn2, esco, epco, awc and perco by HRU, alpha, revap_co and flo_min by aquifer are honoured),
// the objects (hru.con, hru-data.hru, ls_unit.def, aquifer.con, chandeg.con) and the weather
// (weather-sta.cli with its pcp and tmp files where present, otherwise a fixed function of the date).
// Each day it runs a small bucket water balance per HRU (curve-number runoff, percolation, lateral
// flow, ET, plant growth, nitrate, sediment), a linear aquifer and a linear channel store, and prints
// one "Original Simulation mon day year" line that the run page parses for progress. After the
// warm-up years it writes the output tables print.prt asks for (<object>_<day|mon|yr|aa>.txt: a title
// line, column names, units, then whitespace-separated rows "jday mon day yr unit gis_id name values")
// and mgt_out.txt. The column positions are those listed in config/check/*.sconf and
// config/extraction/*.csv.
using System.Globalization;

var inv = CultureInfo.InvariantCulture;
CultureInfo.CurrentCulture = inv;
string[] Lines(string f) => File.Exists(f) ? File.ReadAllLines(f) : Array.Empty<string>();
string[] Tok(string s) => s.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
double D(string s) => double.Parse(s, inv);
List<string[]> Rows(string f, int skip, int min) =>
    Lines(f).Skip(skip).Select(Tok).Where(t => t.Length >= min && int.TryParse(t[0], out _)).ToList();
List<Obj> Con(string f) => Rows(f, 2, 4).Select(t => new Obj(int.Parse(t[0]), t[1], t[2], D(t[3]), t)).ToList();
// Object lists: a negative number closes a range started by the number before it ("3 5 -9").
HashSet<int> Ids(IEnumerable<string> items)
{
    var ids = new HashSet<int>();
    int last = 0;
    foreach (int o in items.Select(int.Parse))
    {
        if (o < 0) for (int k = last + 1; k <= -o; k++) ids.Add(k); else ids.Add(o);
        last = Math.Abs(o);
    }
    return ids;
}

// time.sim: day_start yrc_start day_end yrc_end step on the third line (day 0 = whole year)
int[] sim = Tok(Lines("time.sim")[2]).Select(int.Parse).ToArray();
DateTime start = new DateTime(sim[1], 1, 1).AddDays(Math.Max(sim[0], 1) - 1);
DateTime end = sim[2] == 0 ? new DateTime(sim[3], 12, 31) : new DateTime(sim[3], 1, 1).AddDays(sim[2] - 1);

// print.prt: nyskip on the third line, mgtout on the ninth, then "objects daily monthly yearly avann" rows
string[] prt = Lines("print.prt");
DateTime printFrom = new DateTime(start.Year + int.Parse(Tok(prt[2])[0]), 1, 1);
if (printFrom < start) printFrom = start;
bool mgtOut = Tok(prt[8]).ElementAtOrDefault(1) == "y";
var print = prt.SkipWhile(l => !l.StartsWith("objects")).Skip(1).Select(Tok).Where(t => t.Length >= 5)
    .ToDictionary(t => t[0], t => t.Skip(1).Take(4).Select(v => v == "y").ToArray());

// calibration.cal (named by file.cio's chg line): name chg_typ chg_val conds lyr1 lyr2 yr1 yr2 day1 day2 obj_tot objs...
var changes = new List<(string name, string type, double value, HashSet<int> objs)>();
string[]? chg = Lines("file.cio").Select(Tok).FirstOrDefault(t => t.Length > 2 && t[0].ToLower() == "chg");
if (chg != null && chg[2] != "null")
    foreach (var t in Lines(chg[2]).Skip(3).Select(Tok).Where(t => t.Length >= 11))
        changes.Add((t[0].ToLower(), t[1], D(t[2]), Ids(t.Skip(11).Take(int.Parse(t[10])))));
double Par(string name, int id, double value)
{
    foreach (var c in changes.Where(c => c.name == name && (c.objs.Count == 0 || c.objs.Contains(id))))
        value = c.type == "absval" ? c.value : c.type == "abschg" ? value + c.value : value * (1 + c.value / 100);
    return value;
}

// objects
List<Obj> hrus = Con("hru.con"), aqus = Con("aquifer.con"), chas = Con("chandeg.con");
var landuse = Rows("hru-data.hru", 2, 6).ToDictionary(t => int.Parse(t[0]), t => t[5].Replace("_lum", ""));
// ls_unit.def: title, then (past a count line and the header) "id name area elem_tot elements"; elements are taken as HRU numbers
List<Obj> lsus = Rows("ls_unit.def", 2, 4).Select(t => new Obj(int.Parse(t[0]), t[1], t[0], D(t[2]), t)).ToList();
int[][] lsuMembers = lsus.Select(l => Ids(l.Row.Skip(4).Take(int.Parse(l.Row[3])))).Select(ids =>
    Enumerable.Range(0, hrus.Count).Where(i => ids.Contains(hrus[i].Id)).ToArray()).ToArray();
var basin = new List<Obj> { new Obj(1, "basin", "1", hrus.Sum(h => h.Area), Array.Empty<string>()) };

// weather: weather-sta.cli rows "name wgn pcp tmp ...", data files "year jday value(s)" after three lines
Dictionary<(int, int), double[]> Series(string f) => Rows(f, 3, 3).GroupBy(t => (int.Parse(t[0]), int.Parse(t[1])))
    .ToDictionary(g => g.Key, g => g.First().Skip(2).Select(D).ToArray());
var stations = Lines("weather-sta.cli").Skip(2).Select(Tok).Where(t => t.Length > 3)
    .ToDictionary(t => t[0], t => (pcp: Series(t[2]), tmp: Series(t[3])));
(double p, double tmx, double tmn) Weather(string st, DateTime d)
{
    int k = st.Sum(c => c) % 7;
    double p = (d.DayOfYear * 7 + d.Year + k) % 5 == 0 ? 3 + (d.DayOfYear * 13 + k) % 25 : 0;
    double tav = 10 - 12 * Math.Cos(2 * Math.PI * (d.DayOfYear - 15) / 365.0), tmx = tav + 6, tmn = tav - 6;
    if (stations.TryGetValue(st, out var s))
    {
        if (s.pcp.TryGetValue((d.Year, d.DayOfYear), out var v) && v[0] >= 0) p = v[0];
        if (s.tmp.TryGetValue((d.Year, d.DayOfYear), out v) && v.Length > 1 && v[0] > -90) (tmx, tmn) = (v[0], v[1]);
    }
    return (p, tmx, tmn);
}

// output tables: "name:unit" per column after "jday mon day yr unit gis_id name"; '~' marks columns
// averaged (states, rates) rather than summed over a month, year or the average annual period
const string WB = "precip:mm snofall:mm snomlt:mm surq_gen:mm latq:mm wateryld:mm perc:mm et:mm tloss:mm eplant:mm " +
    "esoil:mm surq_cont:mm cn:~--- sw_init:~mm sw_final:~mm sw_ave:~mm sw_300:~mm sno_init:~mm sno_final:~mm snopack:~mm " +
    "pet:mm qtile:mm irr:mm surq_runon:mm latq_runon:mm overbank:mm surq_cha:mm surq_res:mm surq_ls:mm latq_cha:mm latq_res:mm latq_ls:mm";
const string NB = "grzn:kgha grzp:kgha lab_min_p:kgha act_sta_p:kgha fertn:kgha fertp:kgha fixn:kgha denit:kgha act_nit_n:kgha " +
    "act_sta_n:kgha org_lab_p:kgha rsd_nitorg_n:kgha rsd_laborg_p:kgha no3atmo:kgha nh4atmo:kgha nuptake:kgha puptake:kgha gwsoiln:kgha gwsoilp:kgha";
const string LS = "sedyld:tha sedorgn:kgha sedorgp:kgha surqno3:kgha lat3no3:kgha surqsolp:kgha usle:tons sedmin:--- tileno3:--- " +
    "lchlabp:--- tilelabp:--- satexn:---";
const string PW = "lai:~m**2/m**2 bioms:~kgha yield:kgha residue:~kgha sol_tmp:~degc strsw:days strsa:days strstmp:days strsn:days " +
    "strsp:days nplt:~kgha percn:kgha pplnt:~kgha tmx:~degc tmn:~degc tmpav:~degc solarad:~mj/m^2 wndspd:~m/s rhum:~frac " +
    "phubas0:~deg_c lai_max:~m**2/m**2 bm_max:~kgha bm_grow:kgha c_gro:~kgha";
const string AQU = "flo:mm dep_wt:~m stor:~mm rchrg:mm seep:mm revap:mm no3_st:~kg/ha minp:~kg orgn:~kg/ha orgp:~kg/ha rchrgn:kg/ha " +
    "nloss:kg/ha no3gw:kg/ha seepno3:kg flo_cha:mm flo_res:mm flo_ls:mm";
string[] cons = "flo sed orgn sedp no3 solp chla nh3 no2 cbod dox san sil cla sag lag grv".Split(' ');
string CHA = "area:~ha precip:m^3 evap:m^3 seep:m^3 " + string.Join(" ", new[] { "stor", "in", "out" }.Select(s =>
    string.Join(" ", cons.Select(c => $"{c}_{s}:{(c == "flo" ? (s == "stor" ? "~m^3" : "~m^3/s") : c == "sed" ? "tons" : "kg")}")) + " null:---"))
    + " water_temp:~degc";
Table T(string name, string spec, List<Obj> objs) => new(name, spec, objs, print.GetValueOrDefault(name));
Table hruWb = T("hru_wb", WB, hrus), hruNb = T("hru_nb", NB, hrus), hruLs = T("hru_ls", LS, hrus), hruPw = T("hru_pw", PW, hrus);
Table[] hruTables = { hruWb, hruNb, hruLs, hruPw };
Table[] lsuTables = { T("lsunit_wb", WB, lsus), T("lsunit_nb", NB, lsus), T("lsunit_ls", LS, lsus), T("lsunit_pw", PW, lsus) };
Table[] bsnTables = { T("basin_wb", WB, basin), T("basin_nb", NB, basin), T("basin_ls", LS, basin), T("basin_pw", PW, basin) };
Table aquT = T("aquifer", AQU, aqus), bsnAqu = T("basin_aqu", AQU, basin), chaT = T("channel_sd", CHA, chas), bsnCha = T("basin_sd_cha", CHA, basin);
StreamWriter? mgt = null;
if (mgtOut)
{
    mgt = new StreamWriter("mgt_out.txt");
    mgt.WriteLine("mgt_out.txt: written by the model stand-in");
    mgt.WriteLine("       hru      year       mon       day  crop/fert/pest     operation   phubase   phuplant  soil_water  plant_bioms  surf_rsd  soil_no3  soil_solp");
    mgt.WriteLine("                                                                                              mm       kg/ha      kg/ha     kg/ha      kg/ha");
}
double[] WAvg(int len, IEnumerable<(double w, double[] v)> xs)
{
    var r = new double[len];
    double tw = 0;
    foreach (var (w, v) in xs) { for (int k = 0; k < len; k++) r[k] += w * v[k]; tw += w; }
    if (tw > 0) for (int k = 0; k < len; k++) r[k] /= tw;
    return r;
}

// parameters (changed by calibration.cal) and states
var hp = hrus.Select(h => (cn2: Math.Clamp(Par("cn2", h.Id, 70), 35, 98), esco: Math.Clamp(Par("esco", h.Id, 0.95), 0, 1),
    epco: Math.Clamp(Par("epco", h.Id, 1), 0, 1), fc: Math.Max(1, 1000 * Par("awc", h.Id, 0.15)),
    perco: Math.Clamp(Par("perco", h.Id, 0.5), 0, 1))).ToArray();
var hs = hp.Select(p => new HruState { sw = p.fc / 2 }).ToArray();
var ap = aqus.Select(a => (alpha: Math.Clamp(Par("alpha", a.Id, 0.05), 0, 1), revap: Math.Clamp(Par("revap_co", a.Id, 0.02), 0, 1),
    floMin: Par("flo_min", a.Id, 5))).ToArray();
double[] aqStor = aqus.Select(_ => 50.0).ToArray(), aqNo3 = aqus.Select(_ => 5.0).ToArray(), chStor = new double[chas.Count];

int nYears = end.Year - start.Year + 1;
for (DateTime d = start; d <= end; d = d.AddDays(1))
{
    Console.WriteLine($" Original Simulation {d.Month,4}{d.Day,4}{d.Year,6}   Yr {d.Year - start.Year + 1,4} of {nYears,4}");
    bool printing = d >= printFrom, last = d == end;
    int doy = d.DayOfYear;
    double ra = 0.408 * (20 + 12 * Math.Sin(2 * Math.PI * (doy - 80) / 365.0));
    var rows = hruTables.Select(_ => new double[hrus.Count][]).ToArray();
    for (int i = 0; i < hrus.Count; i++)
    {
        var (cn2, esco, epco, fc, perco) = hp[i];
        HruState s = hs[i];
        var (p, tmx, tmn) = Weather(hrus[i].Row.ElementAtOrDefault(8) ?? "", d);
        double tav = (tmx + tmn) / 2, swInit = s.sw, snoInit = s.sno;
        double pet = Math.Max(0, 0.0023 * ra * (tav + 17.8) * Math.Sqrt(Math.Max(tmx - tmn, 0)));
        // snow, curve-number runoff, percolation and lateral flow above field capacity
        double snofall = tav < 0 ? p : 0, snomlt = tav > 0 ? Math.Min(s.sno + snofall, 2 * tav) : 0;
        s.sno += snofall - snomlt;
        double water = p - snofall + snomlt, S = 25.4 * (1000 / cn2 - 10);
        double surq = water > 0.2 * S ? Math.Pow(water - 0.2 * S, 2) / (water + 0.8 * S) : 0;
        s.sw += water - surq;
        double excess = Math.Max(0, s.sw - fc), perc = excess * perco, latq = (excess - perc) * 0.3;
        s.sw -= perc + latq;
        // plant growth between planting (day 121) and harvest (day 288), transpiration and soil evaporation
        bool grow = doy >= 121 && doy < 288;
        if (doy == 121) { s.lai = 0.1; s.bioms = 0; }
        if (mgt != null && printing && (doy == 121 || doy == 288))
            mgt.WriteLine($"{hrus[i].Id,10}{d.Year,10}{d.Month,10}{d.Day,10}  {landuse.GetValueOrDefault(hrus[i].Id, "null"),14}  " +
                $"{(doy == 121 ? "PLANT" : "HARV/KILL"),12}{0,10:0.00}{0,10:0.00}{s.sw,12:0.00}{s.bioms,12:0.00}{s.residue,10:0.00}{s.no3,10:0.00}{0,10:0.00}");
        double epot = pet * Math.Min(1, s.lai / 3) * (0.5 + 0.5 * epco), eplant = Math.Min(epot, s.sw / 2);
        double esoil = Math.Min((pet - eplant) * (1 - 0.5 * esco) * Math.Min(1, s.sw / fc), s.sw - eplant);
        s.sw -= eplant + esoil;
        double strsw = grow && epot > 0 ? 1 - eplant / epot : 0, strstmp = grow && tav < 8 ? 1 : 0, stress = Math.Max(strsw, strstmp);
        double dB = grow ? 150 * (1 - Math.Exp(-0.65 * s.lai)) * (1 - stress) : 0, yield = 0;
        s.bioms += dB;
        if (grow) s.lai += 0.06 * s.lai * (1 - s.lai / 4) * (1 - stress);
        if (doy == 288) { yield = 0.45 * s.bioms; s.residue += s.bioms - yield; s.bioms = 0; s.lai = 0; }
        double decomp = s.residue * 0.01 * Math.Max(0, tav) / 20;
        s.residue -= decomp;
        // nitrate pool and losses, sediment from runoff
        double no3atmo = 0.01 * p, mineral = decomp * 0.015 + 0.05 * Math.Max(0, tav) / 20 * s.sw / fc;
        double nup = Math.Min(dB * 0.015, s.no3 / 2), denit = s.no3 * 0.02 * Math.Pow(Math.Min(1, s.sw / fc), 4);
        double surqno3 = s.no3 * surq / (s.sw + surq + 10) / 2, lat3no3 = s.no3 * latq / (s.sw + latq + 10) / 2;
        double percn = s.no3 * perc / (s.sw + perc + 10);
        s.no3 = Math.Max(0, s.no3 + no3atmo + mineral - nup - denit - surqno3 - lat3no3 - percn);
        double sedyld = 0.02 * Math.Pow(surq, 1.3) * (1 - 0.8 * Math.Min(1, s.lai / 3));
        rows[0][i] = hruWb.Row(("precip", p), ("snofall", snofall), ("snomlt", snomlt), ("surq_gen", surq), ("latq", latq),
            ("wateryld", surq + latq), ("perc", perc), ("et", eplant + esoil), ("eplant", eplant), ("esoil", esoil), ("cn", cn2),
            ("sw_init", swInit), ("sw_final", s.sw), ("sw_ave", (swInit + s.sw) / 2), ("sw_300", s.sw * 0.3), ("sno_init", snoInit),
            ("sno_final", s.sno), ("snopack", s.sno), ("pet", pet), ("surq_cha", surq), ("latq_cha", latq));
        rows[1][i] = hruNb.Row(("denit", denit), ("act_nit_n", mineral), ("rsd_nitorg_n", decomp * 0.015), ("rsd_laborg_p", decomp * 0.002),
            ("no3atmo", no3atmo), ("nuptake", nup), ("puptake", dB * 0.002));
        rows[2][i] = hruLs.Row(("sedyld", sedyld), ("sedorgn", sedyld * 1.2), ("sedorgp", sedyld * 0.25), ("surqno3", surqno3),
            ("lat3no3", lat3no3), ("surqsolp", surq * 0.002), ("usle", sedyld * 1.2));
        rows[3][i] = hruPw.Row(("lai", s.lai), ("bioms", s.bioms), ("yield", yield), ("residue", s.residue), ("sol_tmp", tav),
            ("strsw", strsw), ("strstmp", strstmp), ("nplt", s.bioms * 0.015), ("percn", percn), ("pplnt", s.bioms * 0.002),
            ("tmx", tmx), ("tmn", tmn), ("tmpav", tav), ("solarad", ra / 0.408), ("lai_max", 4), ("bm_grow", dB));
    }
    var bsnRows = rows.Select((r, t) => WAvg(hruTables[t].Cols.Length, hrus.Select((h, i) => (h.Area, r[i])))).ToArray();
    double B(int t, string col) => bsnRows[t][hruTables[t].Ix[col]];

    // aquifers: recharge from the basin's percolation, linear outflow above flo_min, revap and deep seepage
    var aquRows = new double[aqus.Count][];
    for (int a = 0; a < aqus.Count; a++)
    {
        double rch = B(0, "perc"), rchn = B(3, "percn"), seep = 0.02 * rch;
        aqStor[a] += rch - seep;
        double flo = aqStor[a] > ap[a].floMin ? (aqStor[a] - ap[a].floMin) * ap[a].alpha : 0;
        double revap = Math.Min(aqStor[a] - flo, ap[a].revap * B(0, "pet"));
        aqStor[a] -= flo + revap;
        double no3gw = aqNo3[a] * flo / (aqStor[a] + flo + 1);
        aqNo3[a] += rchn - no3gw;
        aquRows[a] = aquT.Row(("flo", flo), ("dep_wt", Math.Max(0, 10 - aqStor[a] / 50)), ("stor", aqStor[a]), ("rchrg", rch),
            ("seep", seep), ("revap", revap), ("no3_st", aqNo3[a]), ("rchrgn", rchn), ("no3gw", no3gw), ("flo_cha", flo));
    }
    double[] bsnAquRow = WAvg(aquT.Cols.Length, aqus.Select((a, i) => (a.Area, aquRows[i])));

    // channels: the basin's water yield and aquifer flow over the channel's area into a linear store
    double qmm = B(0, "wateryld") + bsnAquRow[aquT.Ix["flo"]];
    var chaRows = new double[chas.Count][];
    for (int c = 0; c < chas.Count; c++)
    {
        double area = chas[c].Area, inflow = qmm * area * 10;
        chStor[c] += inflow;
        double outflow = chStor[c] / 2;
        chStor[c] -= outflow;
        double sed = B(2, "sedyld") * area, orgn = B(2, "sedorgn") * area, sedp = B(2, "sedorgp") * area, solp = B(2, "surqsolp") * area;
        double no3 = (B(2, "surqno3") + B(2, "lat3no3") + bsnAquRow[aquT.Ix["no3gw"]]) * area;
        chaRows[c] = chaT.Row(("area", area), ("flo_stor", chStor[c]), ("flo_in", inflow / 86400), ("flo_out", outflow / 86400),
            ("sed_in", sed), ("sed_out", sed * 0.8), ("orgn_in", orgn), ("orgn_out", orgn), ("sedp_in", sedp), ("sedp_out", sedp),
            ("no3_in", no3), ("no3_out", no3), ("solp_in", solp), ("solp_out", solp), ("water_temp", 5 + 0.75 * B(3, "tmpav")));
    }
    if (!printing) continue;
    for (int t = 0; t < 4; t++)
    {
        hruTables[t].Add(d, last, rows[t]);
        lsuTables[t].Add(d, last, lsuMembers.Select(m => WAvg(bsnRows[t].Length, m.Select(i => (hrus[i].Area, rows[t][i])))).ToArray());
        bsnTables[t].Add(d, last, new[] { bsnRows[t] });
    }
    aquT.Add(d, last, aquRows);
    bsnAqu.Add(d, last, new[] { bsnAquRow });
    chaT.Add(d, last, chaRows);
    int outlet = chas.Count == 0 ? -1 : chas.IndexOf(chas.MaxBy(c => c.Area)!);
    bsnCha.Add(d, last, new[] { outlet < 0 ? new double[chaT.Cols.Length] : chaRows[outlet] });
}
foreach (var t in hruTables.Concat(lsuTables).Concat(bsnTables).Append(aquT).Append(bsnAqu).Append(chaT).Append(bsnCha)) t.Close();
mgt?.Close();
Console.WriteLine(" Execution successfully completed");

record Obj(int Id, string Name, string Gis, double Area, string[] Row);

class HruState { public double sw, sno, no3 = 20, bioms, lai, residue = 1000; }

/// <summary>
/// One output table (e.g. hru_wb) with a file per printed period: day, mon, yr and aa. Monthly rows
/// are stamped on the month's last day, yearly rows on 31 December, and the average annual rows on
/// the last simulated day; each closes early at the end of the run.
/// </summary>
class Table
{
    static readonly string[] periods = { "day", "mon", "yr", "aa" };
    public readonly string[] Cols;
    public readonly Dictionary<string, int> Ix = new();
    readonly bool[] avg;
    readonly List<Obj> objs;
    readonly StreamWriter?[] w = new StreamWriter?[4];
    readonly double[][][] sum = new double[4][][];
    readonly int[] n = new int[4];

    public Table(string name, string spec, List<Obj> objs, bool[]? print)
    {
        var parts = spec.Split(' ').Select(c => c.Split(':')).ToArray();
        Cols = parts.Select(c => c[0]).ToArray();
        avg = parts.Select(c => c[1].StartsWith('~')).ToArray();
        for (int k = 0; k < Cols.Length; k++) Ix.TryAdd(Cols[k], k);
        this.objs = objs;
        for (int p = 0; p < 4; p++)
        {
            sum[p] = objs.Select(_ => new double[Cols.Length]).ToArray();
            if (print == null || !print[p]) continue;
            string file = $"{name}_{periods[p]}.txt";
            w[p] = new StreamWriter(file);
            w[p]!.WriteLine($"{file}: written by the model stand-in");
            w[p]!.WriteLine(string.Concat("jday mon day yr unit gis_id name".Split(' ').Select(h => " " + h.PadLeft(9))) +
                string.Concat(Cols.Select(c => " " + c.PadLeft(13))));
            w[p]!.WriteLine(new string(' ', 70) + string.Concat(parts.Select(c => " " + c[1].TrimStart('~').PadLeft(13))));
        }
    }

    public double[] Row(params (string col, double v)[] vals)
    {
        var r = new double[Cols.Length];
        foreach (var (c, v) in vals) r[Ix[c]] = v;
        return r;
    }

    public void Add(DateTime d, bool last, double[][] rows)
    {
        for (int p = 0; p < 4; p++)
        {
            if (w[p] == null) continue;
            if (p == 0) { for (int i = 0; i < objs.Count; i++) Write(w[p]!, d, objs[i], rows[i]); continue; }
            for (int i = 0; i < objs.Count; i++) for (int k = 0; k < Cols.Length; k++) sum[p][i][k] += rows[i][k];
            n[p]++;
            if (!(last || (p == 1 && d.AddDays(1).Day == 1) || (p == 2 && d.Month == 12 && d.Day == 31))) continue;
            double years = p == 3 ? n[p] / 365.25 : 1;
            for (int i = 0; i < objs.Count; i++)
            {
                Write(w[p]!, d, objs[i], sum[p][i].Select((s, k) => avg[k] ? s / n[p] : s / years).ToArray());
                Array.Clear(sum[p][i]);
            }
            n[p] = 0;
        }
    }

    static void Write(StreamWriter sw, DateTime d, Obj o, double[] vals) =>
        sw.WriteLine(string.Concat(new[] { d.DayOfYear, d.Month, d.Day, d.Year, o.Id }.Select(v => " " + v.ToString().PadLeft(9))) +
            " " + o.Gis.PadLeft(9) + " " + o.Name.PadLeft(9) +
            string.Concat(vals.Select(v => " " + v.ToString("0.000###", CultureInfo.InvariantCulture).PadLeft(13))));

    public void Close() { foreach (var sw in w) sw?.Close(); }
}
