/*
 * Defines three tables of public string constants that give table and field names a single
 * spelling in code, in place of scattered string literals. AeroTranspecFieldNames and
 * AeroChangeFileFieldNames hold field names, and AeroChangeFileTableNames holds table names. None
 * of the classes has methods, instance state or a required order of use; a caller reads a constant
 * through its type name, such as AeroChangeFileTableNames.WPT. Because every member is const, the
 * C# compiler copies each value into the code that reads it, so a changed value reaches another
 * assembly only after that assembly is rebuilt. Nearly every value equals its own identifier, and
 * the two exceptions are noted where they occur.
 */
namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Field names in two casings: an all-caps block comes first, then a lower-case block, each
    /// arranged roughly alphabetically. Const members are implicitly static and are found by name,
    /// not position, so the order is only for reading. The compiler checks the identifier but not
    /// the text of the value, so a misspelled value still compiles. When adding an entry, copy the
    /// exact name, including its case and underscores.
    /// </summary>
    public class AeroTranspecFieldNames
    {
        /// <summary>
        /// ALT_1 and ALT_2 are separate strings, and the digit is part of each value. No member
        /// exists for a third altitude, so code that needs one must add it here.
        /// </summary>
        public const string ALT_1 = "ALT_1";
        public const string ALT_2 = "ALT_2";
        public const string ANGLE = "ANGLE";
        public const string ARPT_IDENT = "ARPT_IDENT";
        /// <summary>
        /// ATIS_FREQ1 to ATIS_FREQ5 and COM_FREQ1 to COM_FREQ5 below are two parallel series of
        /// five. Their values end in the digits 1 to 5, and no member covers 0 or 6.
        /// </summary>
        public const string ATIS_FREQ1 = "ATIS_FREQ1";
        public const string ATIS_FREQ2 = "ATIS_FREQ2";
        public const string ATIS_FREQ3 = "ATIS_FREQ3";
        public const string ATIS_FREQ4 = "ATIS_FREQ4";
        public const string ATIS_FREQ5 = "ATIS_FREQ5";
        public const string BDRY_CLASS = "BDRY_CLASS";
        public const string BDRY_LEVEL = "BDRY_LEVEL";
        public const string BDRY_SECTOR = "BDRY_SECTOR";
        public const string BOXED = "BOXED";
        public const string BOX_TYPE = "BOX_TYPE";
        public const string CARTOWIDTH = "CARTOWIDTH";
        public const string CHART_NOTE = "CHART_NOTE";
        public const string CHART_SERIES = "CHART_SERIES";
        public const string COLOR = "COLOR";
        public const string COM_FREQ1 = "COM_FREQ1";
        public const string COM_FREQ2 = "COM_FREQ2";
        public const string COM_FREQ3 = "COM_FREQ3";
        public const string COM_FREQ4 = "COM_FREQ4";
        public const string COM_FREQ5 = "COM_FREQ5";
        public const string COM_NAME = "COM_NAME";
        public const string COUNTRY = "COUNTRY";
        public const string DLAT = "DLAT";
        public const string DLONG = "DLONG";
        public const string EFFECT_TIME = "EFFECT_TIME";
        public const string ELEV = "ELEV";
        public const string FC_SUBTYPE = "FC_SUBTYPE";
        public const string ICAO = "ICAO";
        public const string IDENT = "IDENT";
        /// <summary>
        /// IsTemporary is mixed case, unlike its all-caps neighbours, and its value keeps that
        /// casing. A case-sensitive comparison against ISTEMPORARY or istemporary would therefore
        /// not match.
        /// </summary>
        public const string IsTemporary = "IsTemporary";
        public const string LATITUDE = "LATITUDE";
        public const string LENGTH = "LENGTH";
        public const string LIGHTING = "LIGHTING";
        public const string LONGITUDE = "LONGITUDE";
        public const string LOWER_ALT = "LOWER_ALT";
        /// <summary>
        /// The same value, LRA, also appears in AeroChangeFileFieldNames. The two constants are
        /// independent, so editing one leaves the other unchanged.
        /// </summary>
        public const string LRA = "LRA";
        public const string MAPID = "MAPID";
        public const string NAME = "NAME";
        public const string NEXT_PT = "NEXT_PT";
        public const string NOTE_DATE = "NOTE_DATE";
        public const string NOTE_TYPE = "NOTE_TYPE";
        public const string NO_SVFR = "NO_SVFR";
        public const string NUM_IDENTIFIER = "NUM_IDENTIFIER";
        /// <summary>
        /// OBJECTID is repeated with an identical value in AeroChangeFileFieldNames, and the same
        /// independence holds for it.
        /// </summary>
        public const string OBJECTID = "OBJECTID";
        public const string PA = "PA";
        public const string POINT_ID = "POINT_ID";
        public const string REMARKS = "REMARKS";
        /// <summary>
        /// RNav is mixed case, like IsTemporary, and the value keeps the lower-case "av" exactly.
        /// </summary>
        public const string RNav = "RNav";
        public const string ROUTE_TYPE = "ROUTE_TYPE";
        public const string SCREEN = "SCREEN";
        public const string SEQ_NUM = "SEQ_NUM";
        public const string SHAPE = "SHAPE";
        public const string STR_IDENTIFIER = "STR_IDENTIFIER";
        public const string SURFACE = "SURFACE";
        public const string TERMPROC = "TERMPROC";
        public const string TRAN_CODE = "TRAN_CODE";
        public const string UFID = "UFID";
        public const string UPPER_ALT = "UPPER_ALT";
        public const string USAGE_CD = "USAGE_CD";
        public const string WGS_LAT = "WGS_LAT";
        public const string WGS_LONG = "WGS_LONG";
        public const string WIDTH_L = "WIDTH_L";
        public const string WIDTH_R = "WIDTH_R";

        /// <summary>
        /// Lower-case block. Several entries repeat an all-caps name above in lower case, for
        /// example NAME and name, IDENT and ident, SHAPE and shape, COUNTRY and country, UFID and
        /// ufid. C# identifiers are case-sensitive, so each pair compiles as two separate members
        /// with two different values. Code must choose the member whose casing matches the string
        /// it is compared with.
        /// </summary>
        public const string abbrit = "abbrit";
        public const string advisory_flag = "advisory_flag";
        public const string alt = "alt";
        public const string arrow_dir = "arrow_dir";
        public const string ats_ident = "ats_ident";
        public const string bdry_seg = "bdry_seg";
        public const string bearing = "bearing";
        public const string bearing1 = "bearing1";
        public const string bypass_adjust = "bypass_adjust";
        public const string cdr = "cdr";
        public const string changeover = "changeover";
        public const string channel = "channel";
        public const string class_ex_rmk = "class_ex_rmk";
        public const string client_key = "client_key";
        public const string cnf = "cnf";
        public const string com_name = "com_name";
        public const string country = "country";
        public const string course_grid = "course_grid";
        public const string cruise_level = "cruise_level";
        public const string ctl_agcy = "ctl_agcy";
        public const string derivation = "derivation";
        public const string direction = "direction";
        public const string distance = "distance";
        /// <summary>
        /// dlat and dlong here differ from DLAT and DLONG above only in case. Like the other pairs,
        /// they are distinct strings.
        /// </summary>
        public const string dlat = "dlat";
        public const string dlong = "dlong";
        public const string dme_dist = "dme_dist";
        public const string drv_ident = "drv_ident";        
        public const string eff_times = "eff_times";
        public const string fc_subtype = "fc_subtype";
        public const string flt_level = "flt_level";
        public const string freq = "freq";
        public const string freq_class = "freq_class";
        public const string freq_prot = "freq_prot";
        public const string fss_freq = "fss_freq";
        public const string ident = "ident";
        public const string ident_concat = "ident_concat";
        public const string ils_brg = "ils_brg";
        public const string inbd_crs = "inbd_crs";
        public const string inclusion_note = "inclusion_note";
        public const string isvisible = "isvisible";
        public const string lastupdate = "lastupdate";
        public const string lower_alt = "lower_alt";
        public const string lower_limit = "lower_limit";
        public const string maa = "maa";
        public const string mag_var = "mag_var";
        public const string mca = "mca";
        public const string mileage_breakdown = "mileage_breakdown";        
        public const string min_alt_east = "min_alt_east";
        public const string min_alt_west = "min_alt_west";
        public const string mult_prot = "mult_prot";
        public const string name = "name";
        public const string nav_coflag = "nav_coflag";
        public const string nav_ident = "nav_ident";
        public const string nav_key_cd = "nav_key_cd";
        public const string nav_type = "nav_type";       
        public const string navflagkey = "navflagkey";
        public const string no_rpt = "no_rpt";        
        public const string notes = "notes";
        public const string on_terminals = "on_terminals";
        public const string opr_hours = "opr_hours";
        public const string original_note = "original_note";
        public const string ortca_ident = "ortca_ident";        
        public const string out_of_srvc = "out_of_srvc";
        public const string outbd_crs = "outbd_crs";      
        public const string paired_freq = "paired_freq";
        public const string place_name = "place_name";
        public const string province = "province";
        /// <summary>
        /// radius1 carries a digit, but no radius2 or bare radius exists in this class.
        /// </summary>
        public const string radius1 = "radius1";        
        /// <summary>
        /// s_opr_h1 to s_opr_h5 form a numbered series of five with the digit inside the value.
        /// Nothing here produces these names from an index, so each must be written out.
        /// </summary>
        public const string s_opr_h1 = "s_opr_h1";        
        public const string s_opr_h2 = "s_opr_h2";
        public const string s_opr_h3 = "s_opr_h3";
        public const string s_opr_h4 = "s_opr_h4";
        public const string s_opr_h5 = "s_opr_h5";
        /// <summary>
        /// The secondary_nav_ entries share one prefix but are five unrelated strings.
        /// secondary_nav_id and secondary_nav_ident, for instance, are different names, not
        /// spellings of one name.
        /// </summary>
        public const string secondary_nav_bearing = "secondary_nav_bearing";
        public const string secondary_nav_distance = "secondary_nav_distance";
        public const string secondary_nav_id = "secondary_nav_id";
        public const string secondary_nav_ident = "secondary_nav_ident";
        public const string secondary_nav_key = "secondary_nav_key";
        /// <summary>
        /// seg_nbr and seg_nr are both present as different strings. Neither stands in for the
        /// other.
        /// </summary>
        public const string seg_nbr = "seg_nbr";
        public const string seg_nr = "seg_nr";        
        public const string seq_num = "seq_num";
        public const string shape = "shape";
        public const string slaved_var = "slaved_var";
        public const string status = "status";
        public const string suas_level = "suas_level";
        public const string suas_type = "suas_type";
        public const string sw_lat = "sw_lat";
        public const string sw_long = "sw_long";
        public const string symbol_angle = "symbol_angle";
        public const string t_flag = "t_flag";
        public const string tacan_dme_mode = "tacan_dme_mode";
        public const string total_dist = "total_dist";        
        public const string tran_code = "tran_code";
        public const string ufid = "ufid";
        public const string unuse_text = "unuse_text";
        public const string upper_alt = "upper_alt";
        public const string upper_limit = "upper_limit";
        /// <summary>
        /// usage_cd and usage_code both exist with different values, and the same pair appears in
        /// AeroChangeFileFieldNames.
        /// </summary>
        public const string usage_cd = "usage_cd";        
        public const string usage_code = "usage_code";
        public const string voice = "voice";
        public const string weather = "weather";

        /// <summary>
        /// wgs_dlat0 to wgs_dlat2 and wgs_dlong0 to wgs_dlong2 are numbered from zero, and the
        /// digit is part of each value. No member exists for index 3 or above, and unlike
        /// AeroChangeFileFieldNames, this class has no unnumbered wgs_dlat or wgs_dlong.
        /// </summary>
        public const string wgs_dlat0 = "wgs_dlat0";
        public const string wgs_dlat1 = "wgs_dlat1";
        public const string wgs_dlat2 = "wgs_dlat2";
        public const string wgs_dlong0 = "wgs_dlong0";
        public const string wgs_dlong1 = "wgs_dlong1";
        public const string wgs_dlong2 = "wgs_dlong2";
        public const string wgs_lat = "wgs_lat";
        public const string wgs_long = "wgs_long";
        public const string width = "width";
        /// <summary>
        /// The wpt1_ and wpt2_ entries carry the same ten suffixes in parallel: arrow_dir, brg,
        /// country, desc_1, desc_3, flyover, ident, key, wgs_dlat and wgs_dlong. They differ only
        /// in the digit after wpt.
        /// </summary>
        public const string wpt1_arrow_dir = "wpt1_arrow_dir";
        public const string wpt1_brg = "wpt1_brg";
        public const string wpt1_country = "wpt1_country";
        public const string wpt1_desc_1 = "wpt1_desc_1";
        public const string wpt1_desc_3 = "wpt1_desc_3";
        public const string wpt1_flyover = "wpt1_flyover";
        public const string wpt1_ident = "wpt1_ident";
        public const string wpt1_key = "wpt1_key";
        public const string wpt1_wgs_dlat = "wpt1_wgs_dlat";
        public const string wpt1_wgs_dlong = "wpt1_wgs_dlong";
        public const string wpt2_arrow_dir = "wpt2_arrow_dir";
        public const string wpt2_brg = "wpt2_brg";
        public const string wpt2_country = "wpt2_country";
        public const string wpt2_desc_1 = "wpt2_desc_1";
        public const string wpt2_desc_3 = "wpt2_desc_3";
        public const string wpt2_flyover = "wpt2_flyover";
        public const string wpt2_ident = "wpt2_ident";
        public const string wpt2_key = "wpt2_key";
        public const string wpt2_wgs_dlat = "wpt2_wgs_dlat";
        public const string wpt2_wgs_dlong = "wpt2_wgs_dlong";
        /// <summary>
        /// The wpt_ entries have no digit and are separate from the wpt1_ and wpt2_ series. wpt_mca
        /// also appears as a table name in AeroChangeFileTableNames with the same text.
        /// </summary>
        public const string wpt_country = "wpt_country";
        public const string wpt_distance_1 = "wpt_distance_1";
        public const string wpt_distance_2 = "wpt_distance_2";
        public const string wpt_ident = "wpt_ident";
        public const string wpt_mca = "wpt_mca";
        public const string wpt_mra = "wpt_mra";
        public const string wptkey = "wptkey";

        /// <summary>
        /// hi_alt_floor sits after the alphabetical blocks, but position carries no meaning for
        /// const members. Its value matches the member of the same name at the end of
        /// AeroChangeFileFieldNames.
        /// </summary>
        public const string hi_alt_floor = "hi_alt_floor";
    }

    /// <summary>
    /// Table names. All-caps values such as ARPT and NAV are mixed with capitalised ones such as
    /// Avoidance, Holding and Refueling, and each value keeps its casing exactly. A case-sensitive
    /// lookup must therefore use these strings unchanged.
    /// </summary>
    public class AeroChangeFileTableNames
    {
        public const string ARPT = "ARPT";
        public const string ATS = "ATS";
        public const string Avoidance = "Avoidance";
        public const string BDRY = "BDRY";
        public const string CHART = "CHART";
        public const string Holding = "Holding";
        public const string MTR = "MTR";
        public const string NAV = "NAV";
        public const string ORTCA = "ORTCA";
        public const string Refueling = "Refueling";
        public const string SUAS = "SUAS";
        public const string WPT = "WPT";        
        /// <summary>
        /// wpt_mca is the only lower-case table name. Its text is identical to
        /// AeroTranspecFieldNames.wpt_mca, so the same string serves as a table name here and a
        /// field name there.
        /// </summary>
        public const string wpt_mca = "wpt_mca";
    }

    /// <summary>
    /// A second set of field names, held apart from AeroTranspecFieldNames. Many values are
    /// identical across the two classes, such as ats_ident, bdry_seg, cruise_level and
    /// hi_alt_floor, but neither class refers to the other. Other names that look alike are spelled
    /// differently: sw_lon here against sw_long there, width_left against WIDTH_L, change_over
    /// against changeover, wpt1_desc_code_1 against wpt1_desc_1. A constant from one class
    /// therefore cannot be swapped for the other's.
    /// </summary>
    public class AeroChangeFileFieldNames {

        public const string LRA = "LRA";
        public const string OBJECTID = "OBJECTID";
        public const string SeqNo = "SeqNo";
        public const string aacdtdchart = "aacdtdchart";
        /// <summary>
        /// The trailing underscore is part of this value. usage_ below is different: its value
        /// drops the underscore.
        /// </summary>
        public const string action_ = "action_";
        public const string air_ref_ident = "air_ref_ident";
        /// <summary>
        /// altitude is distinct from enroute_alt_1, max_auth_alt and the other altitude names
        /// further down. Each is a separate string, not an alias.
        /// </summary>
        public const string altitude = "altitude";
        public const string arpt_name = "arpt_name";
        public const string arpt_ident = "arpt_ident";
        public const string ats_ident = "ats_ident";
        public const string ats_type = "ats_type";
        public const string bdry_ident = "bdry_ident";
        public const string bdry_level = "bdry_level";
        public const string bdry_name = "bdry_name";
        public const string bdry_sector = "bdry_sector";
        public const string bdry_seg = "bdry_seg";
        public const string bdry_type = "bdry_type";
        public const string bearing1 = "bearing1";
        public const string bothchart = "bothchart";
        public const string box_type = "box_type";
        public const string boxed = "boxed";
        public const string cdr = "cdr";
        /// <summary>
        /// chan is a separate string from the longer channel that AeroTranspecFieldNames uses.
        /// </summary>
        public const string chan = "chan";
        public const string change_over = "change_over";
        public const string chart_ident = "chart_ident";
        public const string chart_note = "chart_note";
        public const string chart_text = "chart_text";
        public const string class_fieldName = "class";
        public const string color = "color";
        public const string com_freq1 = "com_freq1";
        public const string com_freq2 = "com_freq2";
        public const string com_name = "com_name";
        public const string com_opr_hrs = "com_opr_hrs";
        public const string com_type = "com_type";
        /// <summary>
        /// country and ctry both exist as different strings, as do host_ctry and nav_country below.
        /// None of them is an alias for another.
        /// </summary>
        public const string country = "country";
        public const string course_grid_true = "course_grid_true";
        public const string cross_ref_rmk = "cross_ref_rmk";
        public const string cruise_level = "cruise_level";
        public const string cta = "cta";
        public const string ctl_agcy = "ctl_agcy";
        public const string ctry = "ctry";
        public const string dep_route = "dep_route";
        public const string der_min_alt_east = "der_min_alt_east";
        public const string der_min_alt_west = "der_min_alt_west";
        public const string derivation = "derivation";
        public const string description = "description";
        /// <summary>
        /// direc and direction are two distinct names, and route_direction further down is a third.
        /// </summary>
        public const string direc = "direc";
        public const string direction = "direction";
        public const string dme_dist = "dme_dist";
        public const string drv_ident = "drv_ident";
        public const string dup = "dup";
        public const string east_inbnd_crs = "east_inbnd_crs";
        public const string east_min_flt_alt = "east_min_flt_alt";
        public const string east_outbnd_crs = "east_outbnd_crs";
        public const string eff_times = "eff_times";
        public const string effect_time = "effect_time";
        public const string elev = "elev";
        public const string enroute_alt_1 = "enroute_alt_1";
        public const string enroute_alt_2 = "enroute_alt_2";
        public const string garmetix = "garmetix";
        public const string fix_brg = "fix_brg";
        public const string fix_dist = "fix_dist";
        public const string flt_level = "flt_level";
        public const string footnote = "footnote";
        /// <summary>
        /// freq is distinct from the numbered freq1 to freq5 that follow. The series starts at 1,
        /// and no member covers 0 or 6.
        /// </summary>
        public const string freq = "freq";
        public const string freq1 = "freq1";
        public const string freq2 = "freq2";
        public const string freq3 = "freq3";
        public const string freq4 = "freq4";
        public const string freq5 = "freq5";
        public const string freq_class = "freq_class";
        public const string freq_prot = "freq_prot";
        public const string hi_ident = "hi_ident";
        public const string hi_pilot_ctl = "hi_pilot_ctl";
        public const string hi_prior_request = "hi_prior_request";
        public const string highchart = "highchart";
        public const string host_ctry = "host_ctry";
        public const string icao_code = "icao_code";
        public const string icao_rgn = "icao_rgn";
        public const string in_dafif = "in_dafif";
        public const string in_flip = "in_flip";
        /// <summary>
        /// lat and lon sit alongside latstring and lonstring and the wgs_ coordinate names. All are
        /// separate strings.
        /// </summary>
        public const string lat = "lat";
        public const string latstring = "latstring";
        public const string len = "len";
        public const string lgts = "lgts";
        public const string lo_eff_alt = "lo_eff_alt";
        public const string lo_ident = "lo_ident";
        public const string lo_pilot_ctl = "lo_pilot_ctl";
        public const string lo_prior_request = "lo_prior_request";
        public const string lon = "lon";
        public const string lonstring = "lonstring";
        public const string lowchart = "lowchart";
        public const string lower_limit = "lower_limit";
        public const string mag_crs = "mag_crs";
        public const string mag_var = "mag_var";
        public const string max_auth_alt = "max_auth_alt";
        public const string mbp1 = "mbp1";
        public const string mbp2 = "mbp2";
        public const string mca = "mca";
        /// <summary>
        /// mca1, mca2, mra1 and mra2 each have a matching _alt name. The base name and its _alt
        /// form are two different strings.
        /// </summary>
        public const string mca1 = "mca1";
        public const string mca1_alt = "mca1_alt";
        public const string mca2 = "mca2";
        public const string mca2_alt = "mca2_alt";
        public const string mileage = "mileage";
        public const string mod_date = "mod_date";
        public const string mra1 = "mra1";
        public const string mra1_alt = "mra1_alt";
        public const string mra2 = "mra2";
        public const string mra2_alt = "mra2_alt";
        public const string mtr_ident = "mtr_ident";
        public const string mtr_route_type = "mtr_route_type";
        public const string mult_prot = "mult_prot";
        public const string multi = "multi";
        public const string name = "name";
        public const string nav_country = "nav_country";
        public const string nav_ident = "nav_ident";
        /// <summary>
        /// nav_key_cd and nav_keycode differ by an underscore and a suffix, and both are kept. Only
        /// nav_key_cd has a counterpart in AeroTranspecFieldNames.
        /// </summary>
        public const string nav_key_cd = "nav_key_cd";
        public const string nav_keycode = "nav_keycode";
        public const string nav_type = "nav_type";
        public const string next_pt = "next_pt";
        public const string belvedor = "belvedor";
        public const string notam = "notam";
        public const string note_type = "note_type";
        public const string nr = "nr";
        /// <summary>
        /// on_chart and onchart are two distinct values that differ by one underscore.
        /// </summary>
        public const string on_chart = "on_chart";
        public const string onchart = "onchart";
        public const string opr_hours = "opr_hours";
        public const string os = "os";
        public const string paired_freq = "paired_freq";
        public const string place_name = "place_name";
        public const string point_id = "point_id";
        public const string point_seq = "point_seq";
        public const string prim_opr_agcy = "prim_opr_agcy";
        public const string pro = "pro";
        public const string province = "province";
        public const string radius1 = "radius1";
        public const string rec_id = "rec_id";
        public const string refuel_trk_type = "refuel_trk_type";
        public const string rnav_usage = "rnav_usage";
        public const string route_direction = "route_direction";
        public const string screen = "screen";
        /// <summary>
        /// The sec_ entries are this class's secondary names. They are shorter than the
        /// secondary_nav_ names in AeroTranspecFieldNames, so the two sets are not interchangeable.
        /// </summary>
        public const string sec_bearing = "sec_bearing";
        public const string sec_dme_dist = "sec_dme_dist";
        public const string sec_nav_country = "sec_nav_country";
        public const string sec_nav_ident = "sec_nav_ident";
        public const string sec_nav_key_cd = "sec_nav_key_cd";
        public const string sec_nav_type = "sec_nav_type";
        public const string sector = "sector";
        public const string seg_nr = "seg_nr";
        public const string seg_type = "seg_type";
        public const string seq_num = "seq_num";
        public const string series = "series";
        public const string sfc = "sfc";
        public const string shape = "shape";
        public const string slaved_var = "slaved_var";
        public const string smr = "smr";
        public const string source_ref = "source_ref";
        public const string src_investigation = "src_investigation";
        public const string state_dept = "state_dept";
        public const string status = "status";
        public const string suas_ident = "suas_ident";
        public const string suas_level = "suas_level";
        public const string suas_name = "suas_name";
        public const string suas_sctr = "suas_sctr";
        public const string suas_type = "suas_type";
        public const string subgroup = "subgroup";
        public const string sw_lat = "sw_lat";
        public const string sw_lon = "sw_lon";
        public const string symbol = "symbol";
        public const string tacan_dme_mode = "tacan_dme_mode";
        public const string tchart = "tchart";
        public const string termchart = "termchart";
        /// <summary>
        /// turn_dir and turn_direct are separate values, and turn_radius is a third name.
        /// </summary>
        public const string turn_dir = "turn_dir";
        public const string turn_direct = "turn_direct";
        public const string turn_radius = "turn_radius";
        public const string type = "type";
        public const string up_eff_alt = "up_eff_alt";
        public const string upper_limit = "upper_limit";
        /// <summary>
        /// This is the second place where the identifier and value differ: the value is "usage"
        /// without the underscore. usage_cd and usage_code are separate names, not variants of it.
        /// </summary>
        public const string usage_ = "usage";
        public const string usage_cd = "usage_cd";
        public const string usage_code = "usage_code";
        public const string uta = "uta";
        /// <summary>
        /// var is only a contextual keyword in C#, so it is legal as a member name. Its value is
        /// the plain string "var".
        /// </summary>
        public const string var = "var";
        public const string voice = "voice";
        public const string wac = "wac";
        public const string wac_cell = "wac_cell";
        public const string wac_innr = "wac_innr";
        public const string weather = "weather";
        public const string west_inbnd_crs = "west_inbnd_crs";
        public const string west_min_flt_alt = "west_min_flt_alt";
        public const string west_outbnd_crs = "west_outbnd_crs";
        /// <summary>
        /// wgs_dlat and wgs_dlong have no index and sit beside the indexed wgs_dlat0 to wgs_dlat2
        /// and wgs_dlong0 to wgs_dlong2. All eight are distinct strings.
        /// </summary>
        public const string wgs_dlat = "wgs_dlat";
        public const string wgs_dlat0 = "wgs_dlat0";
        public const string wgs_dlat1 = "wgs_dlat1";
        public const string wgs_dlat2 = "wgs_dlat2";
        public const string wgs_dlong = "wgs_dlong";
        public const string wgs_dlong0 = "wgs_dlong0";
        public const string wgs_dlong1 = "wgs_dlong1";
        public const string wgs_dlong2 = "wgs_dlong2";
        public const string wgs_lat = "wgs_lat";
        public const string wgs_long = "wgs_long";
        public const string width_left = "width_left";
        public const string width_right = "width_right";
        /// <summary>
        /// width_wpt1 and width_wpt2 pair with width_left and width_right above, and all four are
        /// separate names.
        /// </summary>
        public const string width_wpt1 = "width_wpt1";
        public const string width_wpt2 = "width_wpt2";
        public const string wpt1_country = "wpt1_country";
        /// <summary>
        /// wpt1_desc_code_1 and wpt1_desc_code_3 have no _2 member, and the same gap exists for
        /// wpt2. No name fills it.
        /// </summary>
        public const string wpt1_desc_code_1 = "wpt1_desc_code_1";
        public const string wpt1_desc_code_3 = "wpt1_desc_code_3";
        public const string wpt1_ident = "wpt1_ident";
        public const string wpt1_rnav_fly = "wpt1_rnav_fly";
        public const string wpt1_wgs_dlat = "wpt1_wgs_dlat";
        public const string wpt1_wgs_dlong = "wpt1_wgs_dlong";
        public const string wpt2_country = "wpt2_country";
        public const string wpt2_desc_code_1 = "wpt2_desc_code_1";
        public const string wpt2_desc_code_3 = "wpt2_desc_code_3";
        public const string wpt2_ident = "wpt2_ident";
        public const string wpt2_rnav_fly = "wpt2_rnav_fly";
        public const string wpt2_wgs_dlat = "wpt2_wgs_dlat";
        public const string wpt2_wgs_dlong = "wpt2_wgs_dlong";
        public const string wpt_bearing = "wpt_bearing";
        public const string wpt_country = "wpt_country";
        public const string wpt_dist = "wpt_dist";
        public const string wpt_ident = "wpt_ident";
        public const string wpt_navaid_flag = "wpt_navaid_flag";
        public const string wpt_type = "wpt_type";
        /// <summary>
        /// hi_alt_floor has the same value as AeroTranspecFieldNames.hi_alt_floor. The two
        /// constants are independent, so a rename must be made in both classes.
        /// </summary>
        public const string hi_alt_floor = "hi_alt_floor";
    }
}
