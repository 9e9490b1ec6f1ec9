/*
 * Gives a fixed set of dataset and field names as public string constants, so other code can refer
 * to each name by identifier and not by a repeated literal. Every member is a const string: it
 * holds no state, needs no setup and has no call order. Most identifiers match their text exactly,
 * but a few do not, and several names differ only in letter case. Many names come in numbered
 * series, including five n_1 to n_5 groups with 30 names each and a shorter n_6 group.
 */
using System;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Defines all of the Aero ZalteLio Production DDL input dataset and field names..
    /// 
    /// </summary>

    public class AeroZalteLioFieldNames
    {
        /// <summary>
        /// The class has no instance members, and C# rejects reading a const through an instance,
        /// so callers reach every name as AeroZalteLioFieldNames.X. An object built with this
        /// constructor exposes nothing of its own.
        /// </summary>
        public AeroZalteLioFieldNames()
        { }

        /// <summary>
        /// Because these are const, the compiler copies each value into every assembly that reads
        /// it. Changing a value here takes effect elsewhere only after those assemblies are
        /// rebuilt, and renaming an identifier breaks every caller at compile time.
        /// </summary>
        public const string ATS_OID = "ATS_OID";
        /// <summary>
        /// AbbrIt and Abbrit, two lines down, differ only in the case of one letter. C# string
        /// equality is ordinal and case-sensitive by default, so the two are different values, and
        /// swapping one for the other yields a different name. dme_abbrit, NR_Abbrit and the Wpt
        /// AnnoAbbrIt names use other spellings again.
        /// </summary>
        public const string AbbrIt = "AbbrIt";
        public const string advisory_flag = "advisory_flag";
        public const string Abbrit = "Abbrit";
        /// <summary>
        /// The aero_ triple of db_connection, user and version matches the reviewer_ triple further
        /// down, one name for each of the same three suffixes.
        /// </summary>
        public const string aero_db_connection = "aero_db_connection";
        public const string aero_user = "aero_user";
        public const string aero_version = "aero_version";
        public const string ag_call = "ag_call";
        /// <summary>
        /// These lowercase names resemble the table names in AeroTranspecTableNames but are not the
        /// same strings. For example, airports is "airports" while Airports_fc is "Airports_fc",
        /// and holdingpatterns is plural while HoldingPattern_fc is not. The two sets cannot stand
        /// in for each other.
        /// </summary>
        public const string airboundaryarea = "airboundaryarea";
        public const string airports = "airports";
        /// <summary>
        /// alt and the numbered Alt_1 and Alt_2 differ in case as well as suffix. Likewise angle
        /// and Angle are two distinct values that differ only by their first letter.
        /// </summary>
        public const string alt = "alt";
        public const string angle = "angle";
        public const string Alt_1 = "Alt_1";
        public const string Alt_2  = "Alt_2";
        public const string Angle =  "Angle";
        public const string arpt_ident = "arpt_ident";
        /// <summary>
        /// The atis_freq names run from 1 to 5 with no separator before the digit, the same pattern
        /// com_freq and s_opr_h use.
        /// </summary>
        public const string atis_freq1 = "atis_freq1";
        public const string atis_freq2 = "atis_freq2";
        public const string atis_freq3 = "atis_freq3";
        public const string atis_freq4 = "atis_freq4";
        public const string atis_freq5 = "atis_freq5";
        public const string ats_ident = "ats_ident";
        public const string atsroutes = "atsroutes";
        public const string Arrow_Dir =  "Arrow_Dir";
        /// <summary>
        /// Its text is the same as AeroTranspecTableNames.Avoidance, so either constant gives the
        /// string "Avoidance". They only stay equal while both literals are kept in step.
        /// </summary>
        public const string Avoidance =  "Avoidance";
        public const string bdry_class = "bdry_class";
        public const string bdry_level = "bdry_level";
        public const string bdry_sector = "bdry_sector";
        public const string bearing = "bearing";
        public const string box_type = "box_type";
        public const string boxed = "boxed";
        public const string cdr = "cdr";
        public const string changeover = "changeover";
        public const string channel = "channel";
        /// <summary>
        /// char1 to char3 form a numbered series of three, shorter than the five-entry frequency
        /// series.
        /// </summary>
        public const string char1 = "char1";
        public const string char2 = "char2";
        public const string char3 = "char3";
        public const string chart_ident = "chart_ident";
        public const string chart_note = "chart_note";
        public const string chart_series = "chart_series";
        public const string chartnotes = "chartnotes";
        public const string client_key = "client_key";
        public const string cnf = "cnf";
        public const string color = "color";
        /// <summary>
        /// Each n_k_com_freqj name below is this text with "n_k_" in front. For example, "n_3_" +
        /// com_freq2 gives "n_3_com_freq2", the value of n_3_com_freq2.
        /// </summary>
        public const string com_freq1 = "com_freq1";
        public const string com_freq2 = "com_freq2";
        public const string com_freq3 = "com_freq3";
        public const string com_freq4 = "com_freq4";
        public const string com_freq5 = "com_freq5";
        public const string com_name = "com_name";
        public const string comments = "comments";
        public const string compass_rotate = "compass_rotate";
        /// <summary>
        /// country and Country differ only by the first letter, so under ordinal comparison they
        /// are two separate values.
        /// </summary>
        public const string country = "country";
        public const string Country = "Country";
        public const string course_grid = "course_grid";
        public const string cruise_level = "cruise_level";
        public const string CruiseLevel_Flipped = "CruiseLevel_Flipped";
        public const string CartoWidth =  "CartoWidth";
        public const string Carto_Route_Offset =  "Carto_Route_Offset";
        public const string ChartLeadShowIt =  "ChartLeadShowIt";
        public const string ChartType =  "ChartType";
        public const string ClassName =  "ClassName";
        public const string Classification =  "Classification";
        public const string COLOCATEDFSS = "COLOCATEDFSS";
        /// <summary>
        /// direction and Direction are another case-only pair. Picking the wrong one produces a
        /// name that differs from the other in its first character.
        /// </summary>
        public const string direction = "direction";
        public const string Direction =  "Direction";
        public const string distance = "distance";
        public const string dme_abbrit = "dme_abbrit";
        public const string dme_dist = "dme_dist";
        public const string DegreeSpacing =  "DegreeSpacing";
        public const string Description =  "Description";
        public const string DictionaryOID =  "DictionaryOID";
        public const string ECN_EFFECTIVE = "ECN_EFFECTIVE";
        public const string eff_altitude = "eff_altitude";
        public const string eff_times = "eff_times";
        /// <summary>
        /// EFFECTIVE_FROM, EFFECTIVE_TO, eff_times, eff_altitude and Effect_Time are five unrelated
        /// spellings. None of them can be built from another by changing case or adding a suffix.
        /// </summary>
        public const string EFFECTIVE_FROM =  "EFFECTIVE_FROM";
        public const string EFFECTIVE_TO =  "EFFECTIVE_TO";
        public const string Effect_Time =  "Effect_Time";
        public const string elev = "elev";
        public const string elev_max = "elev_max";
        public const string elev_min = "elev_min";
        public const string facilitylocator = "facilitylocator";
        public const string fc_subtype = "fc_subtype";
        public const string file_name = "file_name";
        public const string file_path = "file_path";
        public const string flag_angle = "flag_angle";
        public const string flag_color = "flag_color";
        public const string flag_type = "flag_type";
        public const string flt_level = "flt_level";
        public const string freq = "freq";
        public const string freq_class = "freq_class";
        public const string freq_prot = "freq_prot";
        public const string FeatureClassName =  "FeatureClassName";
        public const string FromText =  "FromText";
        public const string HasADIZ =  "HasADIZ";
        public const string hgt = "hgt";
        public const string holdingpatterns = "holdingpatterns";
        public const string icao = "icao";
        /// <summary>
        /// ident, Ident, ident_concat and Ident_Concat are two case-only pairs. The lowercase pair
        /// and the capitalized pair hold separate values.
        /// </summary>
        public const string ident = "ident";
        public const string ident_concat = "ident_concat";
        public const string Ident =  "Ident";
        public const string IdentStacking =  "IdentStacking";
        public const string Ident_Concat =  "Ident_Concat";
        public const string inclusion_note = "inclusion_note";
        public const string IsMult =  "IsMult";
        public const string IsTemporary =  "IsTemporary";
        public const string label = "label";
        public const string landboundaryarea = "landboundaryarea";
        public const string latitude = "latitude";
        /// <summary>
        /// left_label and Left_Label differ only in case, and right_label and Right_Label further
        /// down repeat the same pattern.
        /// </summary>
        public const string left_label = "left_label";
        public const string LRA =  "LRA";
        /// <summary>
        /// MAPID and MapID, three lines below, are a case-only pair with different texts. MAPSHEET
        /// and MapSeries each have no partner.
        /// </summary>
        public const string MAPID =  "MAPID";
        public const string MAPSHEET =  "MAPSHEET";
        /// <summary>
        /// Mag_var and mag_var, further down, differ only by the case of the first letter.
        /// </summary>
        public const string Mag_var =  "Mag_var";
        public const string MapID =  "MapID";
        public const string MapSeries =  "MapSeries";
        public const string MasterOID =  "MasterOID";
        public const string MidSegLabelStatus =  "MidSegLabelStatus";
        public const string LastCycleUpdate =  "LastCycleUpdate";
        public const string LastUpdate =  "LastUpdate";
        public const string Layer =  "Layer";
        public const string Left_Label =  "Left_Label";
        public const string length = "length";
        public const string lighting = "lighting";
        public const string longitude = "longitude";
        public const string lower_alt = "lower_alt";
        public const string lower_limit = "lower_limit";
        public const string maa = "maa";
        public const string mag_var = "mag_var";
        public const string mca = "mca";
        /// <summary>
        /// The mca and mra names come in pairs numbered 1 and 2 with the digit before "_alt". This
        /// is unlike com_freq, where the digit ends the name.
        /// </summary>
        public const string mca1_alt = "mca1_alt";
        public const string mca2_alt = "mca2_alt";
        /// <summary>
        /// Its text is the same as AeroTranspecTableNames.MTR. The two constants give equal strings
        /// only while both stay "MTR".
        /// </summary>
        public const string MTR =  "MTR";
        public const string mileage_breakdown = "mileage_breakdown";
        public const string min_alt_east = "min_alt_east";
        public const string min_alt_west = "min_alt_west";
        public const string mra1_alt = "mra1_alt";
        public const string mra2_alt = "mra2_alt";
        public const string mult_prot = "mult_prot";
        /// <summary>
        /// The n_1 group holds 30 names. Where an unprefixed constant exists, each name equals
        /// "n_1_" plus that constant; for example, "n_1_" + freq gives "n_1_freq". That rule does
        /// not hold for every suffix: "n_1_" + OBJECTID gives "n_1_OBJECTID", not the value of
        /// n_1_objectid. There is also no unprefixed bdry_ident, oid or lower-case rnav constant to
        /// build from.
        /// </summary>
        public const string n_1_bdry_class = "n_1_bdry_class";
        public const string n_1_bdry_ident = "n_1_bdry_ident";
        public const string n_1_bdry_level = "n_1_bdry_level";
        public const string n_1_bdry_sector = "n_1_bdry_sector";
        public const string n_1_channel = "n_1_channel";
        public const string n_1_com_freq1 = "n_1_com_freq1";
        public const string n_1_com_freq2 = "n_1_com_freq2";
        public const string n_1_com_freq3 = "n_1_com_freq3";
        public const string n_1_com_freq4 = "n_1_com_freq4";
        public const string n_1_com_freq5 = "n_1_com_freq5";
        public const string n_1_com_name = "n_1_com_name";
        public const string n_1_fc_subtype = "n_1_fc_subtype";
        public const string n_1_freq = "n_1_freq";
        public const string n_1_freq_prot = "n_1_freq_prot";
        public const string n_1_icao = "n_1_icao";
        public const string n_1_lower_alt = "n_1_lower_alt";
        public const string n_1_mult_prot = "n_1_mult_prot";
        public const string n_1_name = "n_1_name";
        public const string n_1_nav_ident = "n_1_nav_ident";
        /// <summary>
        /// objectid and oid are two separate suffixes, each with its own constant in every group
        /// from n_1 to n_5. They are not two spellings of one value.
        /// </summary>
        public const string n_1_objectid = "n_1_objectid";
        public const string n_1_oid      = "n_1_oid";
        public const string n_1_opr_hours = "n_1_opr_hours";
        public const string n_1_out_of_srvc = "n_1_out_of_srvc";
        public const string n_1_paired_freq = "n_1_paired_freq";
        public const string n_1_remarks = "n_1_remarks";
        public const string n_1_rnav = "n_1_rnav";
        public const string n_1_tacan_dme_mode = "n_1_tacan_dme_mode";
        public const string n_1_upper_alt = "n_1_upper_alt";
        public const string n_1_voice = "n_1_voice";
        public const string n_1_wpt_nav_flg = "n_1_wpt_nav_flg";
        /// <summary>
        /// The n_2 group uses the same 30 suffixes in the same order as n_1, with only the "n_2_"
        /// prefix changed.
        /// </summary>
        public const string n_2_bdry_class = "n_2_bdry_class";
        public const string n_2_bdry_ident = "n_2_bdry_ident";
        public const string n_2_bdry_level = "n_2_bdry_level";
        public const string n_2_bdry_sector = "n_2_bdry_sector";
        public const string n_2_channel = "n_2_channel";
        public const string n_2_com_freq1 = "n_2_com_freq1";
        public const string n_2_com_freq2 = "n_2_com_freq2";
        public const string n_2_com_freq3 = "n_2_com_freq3";
        public const string n_2_com_freq4 = "n_2_com_freq4";
        public const string n_2_com_freq5 = "n_2_com_freq5";
        public const string n_2_com_name = "n_2_com_name";
        public const string n_2_fc_subtype = "n_2_fc_subtype";
        public const string n_2_freq = "n_2_freq";
        public const string n_2_freq_prot = "n_2_freq_prot";
        public const string n_2_icao = "n_2_icao";
        public const string n_2_lower_alt = "n_2_lower_alt";
        public const string n_2_mult_prot = "n_2_mult_prot";
        public const string n_2_name = "n_2_name";
        public const string n_2_nav_ident = "n_2_nav_ident";
        public const string n_2_objectid = "n_2_objectid";
        public const string n_2_oid      = "n_2_oid";
        public const string n_2_opr_hours = "n_2_opr_hours";
        public const string n_2_out_of_srvc = "n_2_out_of_srvc";
        public const string n_2_paired_freq = "n_2_paired_freq";
        public const string n_2_remarks = "n_2_remarks";
        public const string n_2_rnav = "n_2_rnav";
        public const string n_2_tacan_dme_mode = "n_2_tacan_dme_mode";
        public const string n_2_upper_alt = "n_2_upper_alt";
        public const string n_2_voice = "n_2_voice";
        public const string n_2_wpt_nav_flg = "n_2_wpt_nav_flg";
        /// <summary>
        /// The n_3 group repeats the 30 suffixes of n_1 under the "n_3_" prefix.
        /// </summary>
        public const string n_3_bdry_class = "n_3_bdry_class";
        public const string n_3_bdry_ident = "n_3_bdry_ident";
        public const string n_3_bdry_level = "n_3_bdry_level";
        public const string n_3_bdry_sector = "n_3_bdry_sector";
        public const string n_3_channel = "n_3_channel";
        public const string n_3_com_freq1 = "n_3_com_freq1";
        public const string n_3_com_freq2 = "n_3_com_freq2";
        public const string n_3_com_freq3 = "n_3_com_freq3";
        public const string n_3_com_freq4 = "n_3_com_freq4";
        public const string n_3_com_freq5 = "n_3_com_freq5";
        public const string n_3_com_name = "n_3_com_name";
        public const string n_3_fc_subtype = "n_3_fc_subtype";
        public const string n_3_freq = "n_3_freq";
        public const string n_3_freq_prot = "n_3_freq_prot";
        public const string n_3_icao = "n_3_icao";
        public const string n_3_lower_alt = "n_3_lower_alt";
        public const string n_3_mult_prot = "n_3_mult_prot";
        public const string n_3_name = "n_3_name";
        public const string n_3_nav_ident = "n_3_nav_ident";
        public const string n_3_objectid = "n_3_objectid";
        public const string n_3_oid      = "n_3_oid";
        public const string n_3_opr_hours = "n_3_opr_hours";
        public const string n_3_out_of_srvc = "n_3_out_of_srvc";
        public const string n_3_paired_freq = "n_3_paired_freq";
        public const string n_3_remarks = "n_3_remarks";
        public const string n_3_rnav = "n_3_rnav";
        public const string n_3_tacan_dme_mode = "n_3_tacan_dme_mode";
        public const string n_3_upper_alt = "n_3_upper_alt";
        public const string n_3_voice = "n_3_voice";
        public const string n_3_wpt_nav_flg = "n_3_wpt_nav_flg";
        /// <summary>
        /// The n_4 group repeats the same 30 suffixes under the "n_4_" prefix.
        /// </summary>
        public const string n_4_bdry_class = "n_4_bdry_class";
        public const string n_4_bdry_ident = "n_4_bdry_ident";
        public const string n_4_bdry_level = "n_4_bdry_level";
        public const string n_4_bdry_sector = "n_4_bdry_sector";
        public const string n_4_channel = "n_4_channel";
        public const string n_4_com_freq1 = "n_4_com_freq1";
        public const string n_4_com_freq2 = "n_4_com_freq2";
        public const string n_4_com_freq3 = "n_4_com_freq3";
        public const string n_4_com_freq4 = "n_4_com_freq4";
        public const string n_4_com_freq5 = "n_4_com_freq5";
        public const string n_4_com_name = "n_4_com_name";
        public const string n_4_fc_subtype = "n_4_fc_subtype";
        public const string n_4_freq = "n_4_freq";
        public const string n_4_freq_prot = "n_4_freq_prot";
        public const string n_4_icao = "n_4_icao";
        public const string n_4_lower_alt = "n_4_lower_alt";
        public const string n_4_mult_prot = "n_4_mult_prot";
        public const string n_4_name = "n_4_name";
        public const string n_4_nav_ident = "n_4_nav_ident";
        public const string n_4_objectid = "n_4_objectid";
        public const string n_4_oid     = "n_4_oid";
        public const string n_4_opr_hours = "n_4_opr_hours";
        public const string n_4_out_of_srvc = "n_4_out_of_srvc";
        public const string n_4_paired_freq = "n_4_paired_freq";
        public const string n_4_remarks = "n_4_remarks";
        public const string n_4_rnav = "n_4_rnav";
        public const string n_4_tacan_dme_mode = "n_4_tacan_dme_mode";
        public const string n_4_upper_alt = "n_4_upper_alt";
        public const string n_4_voice = "n_4_voice";
        public const string n_4_wpt_nav_flg = "n_4_wpt_nav_flg";
        /// <summary>
        /// The n_5 group is the last one with all 30 suffixes of n_1.
        /// </summary>
        public const string n_5_bdry_class = "n_5_bdry_class";
        public const string n_5_bdry_ident = "n_5_bdry_ident";
        public const string n_5_bdry_level = "n_5_bdry_level";
        public const string n_5_bdry_sector = "n_5_bdry_sector";
        public const string n_5_channel = "n_5_channel";
        public const string n_5_com_freq1 = "n_5_com_freq1";
        public const string n_5_com_freq2 = "n_5_com_freq2";
        public const string n_5_com_freq3 = "n_5_com_freq3";
        public const string n_5_com_freq4 = "n_5_com_freq4";
        public const string n_5_com_freq5 = "n_5_com_freq5";
        public const string n_5_com_name = "n_5_com_name";
        public const string n_5_fc_subtype = "n_5_fc_subtype";
        public const string n_5_freq = "n_5_freq";
        public const string n_5_freq_prot = "n_5_freq_prot";
        public const string n_5_icao = "n_5_icao";
        public const string n_5_lower_alt = "n_5_lower_alt";
        public const string n_5_mult_prot = "n_5_mult_prot";
        public const string n_5_name = "n_5_name";
        public const string n_5_nav_ident = "n_5_nav_ident";
        public const string n_5_objectid = "n_5_objectid";
        public const string n_5_oid      = "n_5_oid";
        public const string n_5_opr_hours = "n_5_opr_hours";
        public const string n_5_out_of_srvc = "n_5_out_of_srvc";
        public const string n_5_paired_freq = "n_5_paired_freq";
        public const string n_5_remarks = "n_5_remarks";
        public const string n_5_rnav = "n_5_rnav";
        public const string n_5_tacan_dme_mode = "n_5_tacan_dme_mode";
        public const string n_5_upper_alt = "n_5_upper_alt";
        public const string n_5_voice = "n_5_voice";
        public const string n_5_wpt_nav_flg = "n_5_wpt_nav_flg";
        /// <summary>
        /// The n_6 group has 17 names, against 30 in each of groups n_1 to n_5. It has no channel,
        /// freq, freq_prot, mult_prot, nav_ident, oid, opr_hours, out_of_srvc, paired_freq, rnav,
        /// tacan_dme_mode, voice or wpt_nav_flg entry.
        /// </summary>
        public const string n_6_bdry_class = "n_6_bdry_class";
        public const string n_6_bdry_ident = "n_6_bdry_ident";
        public const string n_6_bdry_level = "n_6_bdry_level";
        public const string n_6_bdry_sector = "n_6_bdry_sector";
        public const string n_6_com_freq1 = "n_6_com_freq1";
        public const string n_6_com_freq2 = "n_6_com_freq2";
        public const string n_6_com_freq3 = "n_6_com_freq3";
        public const string n_6_com_freq4 = "n_6_com_freq4";
        public const string n_6_com_freq5 = "n_6_com_freq5";
        public const string n_6_com_name = "n_6_com_name";
        public const string n_6_fc_subtype = "n_6_fc_subtype";
        public const string n_6_icao = "n_6_icao";
        public const string n_6_lower_alt = "n_6_lower_alt";
        public const string n_6_name = "n_6_name";
        public const string n_6_objectid = "n_6_objectid";
        public const string n_6_remarks = "n_6_remarks";
        public const string n_6_upper_alt = "n_6_upper_alt";
        /// <summary>
        /// name and Name, three lines down, are a case-only pair, and their values differ in the
        /// first character.
        /// </summary>
        public const string name = "name";
        public const string nav_coflag = "nav_coflag";
        public const string nav_ident = "nav_ident";
        public const string Name =  "Name";
        public const string navaids = "navaids";
        public const string NavFlagKey =  "NavFlagKey";
        public const string Next_PT =  "Next_PT";
        public const string no_rpt = "no_rpt";
        public const string no_svfr = "no_svfr";
        public const string note_date = "note_date";
        public const string note_type = "note_type";
        public const string notes = "notes";
        public const string NR_Abbrit =  "NR_Abbrit";
        public const string NSN =  "NSN";
        public const string num_identifier = "num_identifier";
        public const string offset = "offset";
        public const string on_terminals = "on_terminals";
        /// <summary>
        /// The identifier carries a suffix because operator is a C# keyword and cannot be a plain
        /// identifier. The stored text is just "operator", so searching the code for the identifier
        /// and searching for the value give different results.
        /// </summary>
        public const string operator_fieldName = "operator";
        public const string opr_hours = "opr_hours";
        public const string original_note = "original_note";
        /// <summary>
        /// OBJECTID is all upper case, while the n_k groups use the lowercase suffix objectid. No
        /// case-only partner exists for it here.
        /// </summary>
        public const string OBJECTID =  "OBJECTID";
        public const string ortca = "ortca";
        public const string ortca_ident = "ortca_ident";
        public const string out_of_srvc = "out_of_srvc";
        public const string paired_freq = "paired_freq";
        public const string panel_loc = "panel_loc";
        public const string PA =  "PA";
        public const string place_name = "place_name";
        /// <summary>
        /// PROCID and ProcID are a case-only pair, and so are PRODUCT and Product. PROC_CLSID and
        /// ProcIndex have no partner.
        /// </summary>
        public const string PROCID =  "PROCID";
        public const string PROC_CLSID =  "PROC_CLSID";
        public const string PRODUCT =  "PRODUCT";
        public const string Point_ID =  "Point_ID";
        public const string ProcID =  "ProcID";
        public const string ProcIndex =  "ProcIndex";
        public const string Product =  "Product";
        public const string Province =  "Province";
        public const string range = "range";
        public const string ras_key = "ras_key";
        public const string ras_number = "ras_number";
        public const string ras_time = "ras_time";
        public const string ras_weather = "ras_weather";
        public const string record_number = "record_number";
        public const string RNAV =  "RNAV";
        /// <summary>
        /// Its text is the same as AeroTranspecTableNames.Refueling, so both give the string
        /// "Refueling".
        /// </summary>
        public const string Refueling =  "Refueling";
        public const string RelFeatKey =  "RelFeatKey";
        public const string Replacement_Text =  "Replacement_Text";
        public const string Right_Label =  "Right_Label";
        public const string Route_ID =  "Route_ID";
        public const string Route_type =  "Route_type";
        /// <summary>
        /// The identifier is mixed case but the value is all upper case, "RULEID". Code must use
        /// this constant, not a literal built from its identifier.
        /// </summary>
        public const string RuleID = "RULEID";
        public const string remarks = "remarks";
        /// <summary>
        /// The reviewer_ triple uses the same three suffixes as the aero_ triple near the top of
        /// the class.
        /// </summary>
        public const string reviewer_db_connection = "reviewer_db_connection";
        public const string reviewer_user = "reviewer_user";
        public const string reviewer_version = "reviewer_version";
        public const string right_label = "right_label";
        public const string rose_status = "rose_status";
        public const string rotation = "rotation";
        public const string run_date = "run_date";
        /// <summary>
        /// s_opr_h1 to s_opr_h5 form a five-entry series. Its stem is not opr_hours, so these names
        /// cannot be built from that constant.
        /// </summary>
        public const string s_opr_h1 = "s_opr_h1";
        public const string s_opr_h2 = "s_opr_h2";
        public const string s_opr_h3 = "s_opr_h3";
        public const string s_opr_h4 = "s_opr_h4";
        public const string s_opr_h5 = "s_opr_h5";
        public const string screen = "screen";
        public const string SERIES =  "SERIES";
        public const string SETID =  "SETID";
        public const string secondary_nav_bearing = "secondary_nav_bearing";
        public const string secondary_nav_distance = "secondary_nav_distance";
        public const string secondary_nav_ident = "secondary_nav_ident";
        public const string secondary_nav_key = "secondary_nav_key";
        public const string special_exclusion = "special_exclusion";
        public const string specialuseairspace = "specialuseairspace";
        public const string STACKAP1BANNO =  "STACKAP1BANNO";
        public const string start_time = "start_time";
        /// <summary>
        /// status and Status are a case-only pair. The lowercase one appears here and the
        /// capitalized one appears with the other capitalized names.
        /// </summary>
        public const string status = "status";
        public const string stop_time = "stop_time";
        public const string str_identifier = "str_identifier";
        public const string suas_level = "suas_level";
        public const string surface = "surface";
        public const string symbol_angle = "symbol_angle";
        public const string SYMBOL_SIZE =  "SYMBOL_SIZE";
        public const string Search_Text =  "Search_Text";
        public const string Seq_Num =  "Seq_Num";
        public const string SetName =  "SetName";
        /// <summary>
        /// Shape, Shape_Area and Shape_Length share the Shape prefix with an underscore, unlike
        /// ShowIt, which follows them.
        /// </summary>
        public const string Shape =  "Shape";
        public const string Shape_Area =  "Shape_Area";
        public const string Shape_Length =  "Shape_Length";
        public const string ShowIt =  "ShowIt";
        public const string StackAltAnno =  "StackAltAnno";
        public const string Status =  "Status";
        public const string Subtype =  "Subtype";

        public const string t_flag = "t_flag";
        public const string tacan_dme_mode = "tacan_dme_mode";
        public const string termproc = "termproc";
        public const string total_dist = "total_dist";
        public const string ToText =  "ToText";
        public const string Toggle =  "Toggle";
        public const string Type =  "Type";
        public const string upper_alt = "upper_alt";
        public const string upper_limit = "upper_limit";
        public const string usage_code = "usage_code";
        public const string voice = "voice";
        public const string waypoints = "waypoints";
        public const string weather = "weather";
        /// <summary>
        /// wgs_lat and wgs_long are separate values from latitude and longitude, not shorter
        /// spellings of them.
        /// </summary>
        public const string wgs_lat = "wgs_lat";
        public const string wgs_long = "wgs_long";
        public const string width = "width";
        public const string Width_L =  "Width_L";
        public const string Width_R =  "Width_R";
        public const string WorkFlowID =  "WorkFlowID";
        /// <summary>
        /// The wpt1_ and wpt2_ names run in parallel over brg, desc_1, desc_3, flyover, ident and
        /// key, with a capitalized AnnoAbbrIt name closing each set. The desc series in each has
        /// entries 1 and 3 only.
        /// </summary>
        public const string wpt1_brg = "wpt1_brg";
        public const string wpt1_desc_1 = "wpt1_desc_1";
        public const string wpt1_desc_3 = "wpt1_desc_3";
        public const string wpt1_flyover = "wpt1_flyover";
        public const string wpt1_ident = "wpt1_ident";
        public const string wpt1_key = "wpt1_key";
        public const string Wpt1AnnoAbbrIt =  "Wpt1AnnoAbbrIt";
        public const string wpt2_brg = "wpt2_brg";
        public const string wpt2_desc_1 = "wpt2_desc_1";
        public const string wpt2_desc_3 = "wpt2_desc_3";
        public const string wpt2_flyover = "wpt2_flyover";
        public const string wpt2_ident = "wpt2_ident";
        public const string wpt2_key = "wpt2_key";
        public const string Wpt2AnnoAbbrIt =  "Wpt2AnnoAbbrIt";
        /// <summary>
        /// wptOID, wptkey, wpt1_key and wpt2_key are four distinct spellings. Only the numbered
        /// pair shares a pattern.
        /// </summary>
        public const string wptOID = "wptOID";
        public const string wpt_country = "wpt_country";
        public const string wpt_distance_1 = "wpt_distance_1";
        public const string wpt_distance_2 = "wpt_distance_2";
        public const string wpt_ident = "wpt_ident";
        public const string wpt_mca = "wpt_mca";
        public const string wpt_mra = "wpt_mra";
        public const string wpt_nav_flg = "wpt_nav_flg";
        public const string wptkey = "wptkey";
        /// <summary>
        /// The identifier and the value are unrelated: the constant FrontPanel_Electronic holds
        /// "DistributionType". Searching for either one will not reveal the other.
        /// </summary>
        public const string FrontPanel_Electronic = "DistributionType";

    }
}
