/*
 * Copies attribute values from geodatabase rows into plain read-only objects for waypoints, ATS
 * routes and navaids, plus one mutable holder of waypoint symbology values. Each row class reads
 * every field through SummaryTableUtilities.GetValue, passing the row, the integer that the
 * caller's dictionary stores under a fixed field name, and a fallback value. The same dictionary
 * and EuroControl flag drive all three constructors. When the flag is set, extra field names must
 * be present in the dictionary and extra properties are filled. Any exception during reading is
 * passed to ExceptionHandler.HandleException and the constructor still returns a partly filled
 * object.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using System.Data;
using System.Windows.Forms;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.ArcGIS.ArcMapUI;


namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Snapshot of one waypoint row whose properties are set only by its constructor.
    /// </summary>
    public class WayPointRow
    {
        public int fcSubtype { get; private set; }
        public string freqClass { get; private set; }
        public int flagColor { get; private set; }
        public int flagType { get; private set; }
        public string repAtcStartEnd { get; private set; }
        public string MapId { get; private set; }
        public int OID { get; private set; }
        public string clientkey { get; private set; }
        public string WptIdent { get; private set; }
        public string WptOrigNote { get; private set; }
        public int AtsOld { get; private set; }
        public string navflagkey { get; private set; }

        /// <summary>
        /// A field name missing from the dictionary makes its indexer throw KeyNotFoundException,
        /// which the catch below handles. Properties assigned before the failure keep their values.
        /// Later ones stay at their defaults (0 for ints, null for strings), and the caller gets no
        /// signal that reading stopped early.
        /// </summary>
        public WayPointRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields, bool bEuroControl)
        {
            try
            {
                // Integer fields here use -1 as the GetValue fallback and text fields use an empty
                // string, so callers can test for -1 or "" rather than null.
                this.fcSubtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], -1);
                this.freqClass = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["freq_class"], "");
                this.flagColor = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["flag_color"], -1);
                this.flagType = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["flag_type"], -1);
                this.MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], "");
                // OID comes straight from the row, so it needs no dictionary entry.
                this.OID = ipRow.OID;
                this.clientkey = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], "");
                this.WptIdent = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt_ident"], "");
                this.WptOrigNote = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["original_note"], "");
                this.AtsOld = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["ATS_OID"], -1);
                this.navflagkey = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["NavFlagKey"], "");

                // Without EuroControl, "rep_atc_start_end" need not be in the dictionary and
                // repAtcStartEnd stays null.
                if (bEuroControl)
                {
                    // Unlike the other text fields, this one passes null as its fallback, so a
                    // EuroControl row can still leave it null. Callers should check for null as
                    // well as an empty string.
                    this.repAtcStartEnd = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["rep_atc_start_end"], null);
                }
            }
            catch (Exception ex)
            {
                // The namespace of the type is passed as the source label, so all three row
                // classes report errors under the same name.
                ExceptionHandler.HandleException(typeof(WayPointRow).Namespace, ex);
            }
        }
    }

    /// <summary>
    /// Snapshot of one ATS route segment row, holding keys, identifiers and descriptions for its
    /// two end waypoints plus altitude, flight level and display fields.
    /// </summary>
    public class ATSRoutesRow
    {
        public int fcSubtype { get; private set; }
        public string freqClass { get; private set; }
        public string repAtcStartEnd { get; private set; }
        public string MapId { get; private set; }
        public int OID { get; private set; }
        public string clientkey { get; private set; }
        public string RepActStart { get; private set; }
        public string RepActEnd { get; private set; }
        public int MileageBreakdown { get; private set; }
        public string wpt1_key { get; private set; }
        public string wpt2_key { get; private set; }
        public string wpt1_desc_3 { get; private set; }
        public string wpt2_desc_3 { get; private set; }
        public int wpt_mra { get; private set; }
        public int wpt_mca { get; private set; }
        public string flt_level { get; private set; }
        public int wpt1_flyover { get; private set; }
        public int wpt2_flyover { get; private set; }
        public int showit { get; private set; }
        public string product { get; private set; }
        public int special_exclusion { get; private set; }
        public string wpt1Ident { get; private set; }
        public string wpt2Ident { get; private set; }
        public string wpt1_desc_1 { get; private set; }
        public string wpt2_desc_1 { get; private set; }

        /// <summary>
        /// Follows the same pattern as WayPointRow, with the same partial-fill behaviour when a
        /// dictionary key is missing or a read throws.
        /// </summary>
        public ATSRoutesRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields, bool bEuroControl)
        {
            try
            {
                // The integer fields in this class pass null as the GetValue fallback rather than
                // the -1 used by WayPointRow. What a missing value yields here therefore depends
                // on GetValue, not on this constructor.
                this.fcSubtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
                this.freqClass = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["freq_class"], "");
                this.MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], "");
                // Read directly from the row; no dictionary entry is needed.
                this.OID = ipRow.OID;
                this.clientkey = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], "");
                this.MileageBreakdown = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["mileage_breakdown"], null);
                this.wpt1_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_key"], "");
                this.wpt2_key = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_key"], "");
                this.wpt1_desc_3 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_3"], "");
                this.wpt2_desc_3 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_3"], "");
                this.wpt_mra = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["wpt_mra"], null);
                this.wpt_mca = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["wpt_mca"], null);
                this.flt_level = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["flt_level"], "");
                this.wpt1_flyover = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["wpt1_flyover"], null);
                this.wpt2_flyover = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["wpt2_flyover"], null);
                this.showit = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["ShowIt"], null);
                this.product = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["Product"], "");
                this.special_exclusion = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["special_exclusion"], null);
                this.wpt1Ident = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_ident"], "");
                this.wpt2Ident = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_ident"], "");
                this.wpt1_desc_1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt1_desc_1"], "");
                this.wpt2_desc_1 = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["wpt2_desc_1"], "");
                // EuroControl adds three dictionary keys: "rep_atc_start_end", "rep_atc_start" and
                // "rep_atc_end". When the flag is false, all three properties stay null instead of
                // empty.
                if (bEuroControl)
                {
                    this.repAtcStartEnd = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["rep_atc_start_end"], "");
                    this.RepActStart = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["rep_atc_start"], "");
                    this.RepActEnd = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["rep_atc_end"], "");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(ATSRoutesRow).Namespace, ex);
            }
        }
    }

    /// <summary>
    /// Snapshot of one navaid row, carrying only subtype, map id, object id, client key and, for
    /// EuroControl, the nav flag key.
    /// </summary>
    public class NavaidsRow
    {
        public int fcSubtype { get; private set; }
        public string MapId { get; private set; }
        public int OID { get; private set; }
        public string clientkey { get; private set; }
        public string navflagkey { get; private set; }
        /// <summary>
        /// Requires "fc_subtype", "MapID" and "client_key" in the dictionary, plus "NavFlagKey"
        /// when bEuroControl is true.
        /// </summary>
        public NavaidsRow(IRow ipRow, Dictionary<string, int> oDicWorkFlowProcessesFields, bool bEuroControl)
        {
            try
            {
                this.fcSubtype = SummaryTableUtilities.GetValue<int>(ipRow, oDicWorkFlowProcessesFields["fc_subtype"], null);
                this.MapId = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["MapID"], "");
                this.OID = ipRow.OID;
                this.clientkey = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["client_key"], "");
                // Without EuroControl, navflagkey is left null. WayPointRow, by contrast, reads
                // "NavFlagKey" unconditionally.
                if (bEuroControl)
                {
                    this.navflagkey = SummaryTableUtilities.GetValue<string>(ipRow, oDicWorkFlowProcessesFields["NavFlagKey"], "");
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(NavaidsRow).Namespace, ex);
            }
        }
    }

    /// <summary>
    /// Mutable carrier of subtype, frequency class, flag and ATC start/end values, unlike the row
    /// classes, whose setters are private.
    /// </summary>
    public class WaypointSymbologyUpdate
    {
        public int Subtype { get; set; }
        public string freqClass { get; set; }
        public int flagColor { get; set; }
        public int flagType { get; set; }

        public string rep_atc_start_end { get; set; }
        /// <summary>
        /// Subtype starts at -1, the same value WayPointRow uses when fc_subtype cannot be read.
        /// flagColor and flagType start at 0, and the string properties start as null.
        /// </summary>
        public WaypointSymbologyUpdate()
        {
            this.Subtype = -1;
        }
    }
}
