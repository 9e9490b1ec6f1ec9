using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing;
using ESRI.Production.Aeronautical.Engine.Interfaces;

namespace ESRI.Production.Aviation.WelreTo 
{
    /// <summary>
    /// Exposed to COM with a fixed GUID and no generated class interface. The class holds no
    /// fields, so all state shared between calls lives in modGlobalVars: the progressor, the cancel
    /// tracker, the enroute workspace and the map id dictionaries.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6F2C1E17-80A0-4318-BA4D-7FD6F35E9354")]
    [ComVisible(true)]
    public class modPopulateDBTables
    {
        /// <summary>
        /// Entry point for one feature class. FeatClass is matched without regard to case, so
        /// "Navaids" and "NAVAIDS" both reach PopulateNavaidsTbl; db is the import database, and
        /// sSpecDb is a file path that only the ATS route branch uses. An unrecognised name only
        /// shows and hides the progressor.
        /// </summary>
        public void ProcessTable(string FeatClass, OleDbConnection db, string sSpecDb)
        {
            try
            {                
                // OleDbConnection.Open throws on a connection that is already open, so an open
                // connection is closed first and every run starts from a fresh Open.
                if (db.State == System.Data.ConnectionState.Open) { db.Close(); }
                db.Open();

                // The progressor is one shared object in modGlobalVars; most Populate methods set
                // its range to their own row count and step it once per source row, so Position
                // and StepValue are reset here before any of them runs.
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.StepValue = 1;
                modGlobalVars.g_pProgDlg.Description = "Processing import table records for " + FeatClass;
                modGlobalVars.g_pStepProg.Show();

                // Upper-casing makes the match case-insensitive; the case labels are the feature
                // class names in capitals.
                switch (FeatClass.ToUpper())
                {
                    case "AIRBOUNDARYAREA":
                        PopulateAirBoundaryTbl(FeatClass, db);
                        break;

                    case "AIRPORTS":
                        PopulateArptsTbl(db);
                        break;

                    case "ATSROUTES":
                        PopulateATSTbl(db);
                        // ATS routes take two steps. PopulateATSTbl fills ATSRoutes_fc through db
                        // and closes it; PopulateMRA_MCALUT then reads the database at sSpecDb
                        // through ArcObjects and never touches db, so it still works after that
                        // close.
                        PopulateMRA_MCALUT(sSpecDb);
                        break;

                    case "AVOIDANCE":
                        PopulateAvoidanceTbl(db);
                        break;

                    case "CHARTNOTES":
                        PopulateChartNotesTbl(db);
                        break;

                    case "HOLDINGPATTERN":
                        PopulateHoldingTbl(db);
                        break;

                    case "LANDBOUNDARYAREA":
                        PopulateLandBoundaryTbl(db);
                        break;

                    case "MTR":
                        PopulateMTRTbl(db);
                        break;

                    case "NAVAIDS":
                        PopulateNavaidsTbl(db);
                        break;

                    case "ORTCA":
                        PopulateOrtcaTbl(db);
                        break;

                    case "REFUELING":
                        PopulateRefuelingTbl(db);
                        break;

                    case "SPECIALUSEAIRSPACE":
                        PopulateSUASTbl(db);
                        break;

                    case "WAYPOINTS":
                        PopulateWptsTbl(db);
                        break;
                    // Any other class name falls through with no table written.
                    default:
                        break;
                }
                // Reached only when nothing above threw; an exception jumps to the catch and
                // leaves the progressor shown.
                modGlobalVars.g_pStepProg.Hide();
            }
            catch (System.Exception ex)
            {
                // The exception is reported and swallowed, so the caller gets no return value or
                // exception telling it that the table failed.
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                // The state check lets this run after a Populate method has already closed the
                // connection itself.
                if (db.State == System.Data.ConnectionState.Open) { db.Close(); }
            }
        }

        /// <summary>
        /// Builds Airports_fc rows from the airports source table. Each row gets a subtype from its
        /// one-letter symbol, and a symbol outside the valid set turns the row into a delete
        /// whatever its action. The column marking private or public use is chosen at run time from
        /// the fields of the Airports table.
        /// </summary>
        private void PopulateArptsTbl(OleDbConnection db)
        {
            try
            {
                string action = string.Empty;
                // OLD rows are filtered by the query, and so are rows whose action is NULL,
                // because a comparison with NULL is not true in SQL; the OLD test inside the loop
                // therefore does not skip anything for this query.
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from airports where action <> 'OLD'");
                // An empty source ends the method before the target is loaded; the finally block
                // still closes the connection.
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                // The adapter loads every existing Airports_fc row so the command builder has the
                // table schema; those rows stay Unchanged, so Update inserts only the rows added
                // in the loop and rewrites nothing already there.
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "Airports_fc"), db);
                // cb is not referenced again, but constructing it attaches it to da, and that is
                // what lets da.Update generate the INSERT command for added rows.
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);

                string sPVT;
                // For an OLE DB connection to an Access file, DataSource is the file path, which
                // is reused here to open the same database as an ArcObjects workspace.
                string sDSrc = db.DataSource;
                IWorkspaceFactory pWF = new AccessWorkspaceFactoryClass();
                IFeatureWorkspace pPVT_FWS = pWF.OpenFromFile(sDSrc, 0) as IFeatureWorkspace;
                ITable pT = pPVT_FWS.OpenTable("Airports");
                // PVT is preferred when the Airports table has that field, then prim_opr_agcy;
                // sPVT holds the column name that is read from every source row below.
                if (pT.Fields.FindField("PVT") != -1)
                {
                    sPVT = "PVT";
                }
                else if (pT.Fields.FindField("prim_opr_agcy") != -1)
                {
                    sPVT = "prim_opr_agcy";
                }
                else
                {
                    sPVT = "";
                }

                // The range equals the filtered row count, so Position runs from 1 up to MaxRange
                // as the rows are stepped.
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + modGlobalVars.g_pStepProg.MaxRange.ToString();
                    // action lives outside the loop, so a value other than ADD, DEL or CUR keeps
                    // the code of the previous row; the very first row with such a value writes an
                    // empty string.
                    if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                    else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                    else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                    // Contains is a substring test, so besides each single letter listed, an empty
                    // symbol also counts as valid.
                    const string ValidAptSymbols = "ADBCHJKL";
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        // An invalid symbol forces D even for ADD or CUR rows; because action is
                        // not reset per row, that D also carries to the next row if its action is
                        // unrecognised.
                        if (!ValidAptSymbols.Contains(dt_row["symbol"].ToString()))
                        {
                            action = "D";
                        }
                        DataRow dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        // The same wac_innr value is both the airport identifier and the client
                        // key.
                        dr["arpt_ident"] = dt_row["wac_innr"].ToString();
                        string sClientKey = dt_row["wac_innr"].ToString();
                        dr["client_key"] = sClientKey;
                        // Delete rows carry only tran_code, arpt_ident and client_key; all other
                        // fields are left empty.
                        if (action != "D")
                        {
                            // Symbol to subtype: A civil, B joint civil/military, C military, H,
                            // J, K and L heliport, D decided from the sector text, anything else
                            // civil.
                            switch (dt_row["symbol"].ToString())
                            {
                                case "A":
                                    dr["fc_subtype"] = aeroAirportsSubtype.Civil;
                                    break;
                                case ("D"):
                                    // For symbol D a sector containing "ML" anywhere gives
                                    // Military, one containing "MIX" gives JointCivilMil, and a
                                    // blank, NULL or other sector gives Civil; for example sector
                                    // "ML3" is Military and "CIV" is Civil.
                                    if (!CheckNull(dt_row["sector"]))
                                    {
                                        if (dt_row["sector"].ToString().IndexOf("ML") >= 0)
                                        {
                                            if (dt_row["sector"].ToString().IndexOf("ML") + 2 <= dt_row["sector"].ToString().Length || dt_row["sector"].ToString().IndexOf("ML0") >= 0)
                                                dr["fc_subtype"] = aeroAirportsSubtype.Military;
                                            else
                                                dr["fc_subtype"] = aeroAirportsSubtype.Civil;
                                        }
                                        else if (dt_row["sector"].ToString().IndexOf("MIX") >= 0)
                                        {
                                            dr["fc_subtype"] = aeroAirportsSubtype.JointCivilMil;
                                        }
                                        else
                                        {
                                            dr["fc_subtype"] = aeroAirportsSubtype.Civil;
                                        }
                                    }
                                    else
                                    {
                                        dr["fc_subtype"] = aeroAirportsSubtype.Civil;
                                    }

                                    break;
                                case "B":
                                    dr["fc_subtype"] = aeroAirportsSubtype.JointCivilMil;
                                    break;
                                case "C":
                                    dr["fc_subtype"] = aeroAirportsSubtype.Military;
                                    break;
                                case ("H"):
                                case ("J"):
                                case ("K"):
                                case ("L"):
                                    dr["fc_subtype"] = aeroAirportsSubtype.Heliport;
                                    break;
                                default:
                                    dr["fc_subtype"] = aeroAirportsSubtype.Civil;
                                    break;
                            }
                            // -99999 is the marker for a missing number and "UNK" for missing text
                            // throughout these tables; CheckNull treats DBNull, blank text, "NULL"
                            // and "<NULL>" alike.
                            if (!CheckNull(dt_row["elev"]))
                            {
                                dr["elev"] = dt_row["elev"];
                            }
                            else
                            {
                                dr["elev"] = -99999;
                            }
                            if (!CheckNull(dt_row["wgs_dlong"]))
                            {
                                dr["wgs_long"] = dt_row["wgs_dlong"];
                            }
                            else
                            {
                                dr["wgs_long"] = "UNK";
                            }
                            if (!CheckNull(dt_row["wgs_dlat"]))
                            {
                                dr["wgs_lat"] = dt_row["wgs_dlat"];
                            }
                            else
                            {
                                dr["wgs_lat"] = "UNK";
                            }
                            if (!CheckNull(dt_row["arpt_name"]))
                            {
                                // ProperCase lower-cases the name and capitalises each
                                // space-separated word, then UpcaseMilAcronyms applies the
                                // abbreviation dictionary; for example "SPRING VALLEY INTL"
                                // becomes "Spring Valley Intl" before the dictionary step.
                                string Name = ProperCase(dt_row["arpt_name"].ToString().Trim());
                                dr["name"] = UpcaseMilAcronyms(Name).Trim();
                            }
                            else
                            {
                                dr["name"] = "UNK";
                            }

                            string sPVTUseThis = "";
                            // A missing marker leaves sPVTUseThis empty, which falls to the
                            // default case and sets PA to 0.
                            if (!Utilities.GetValueIsNull(dt_row[sPVT]))
                                sPVTUseThis = dt_row[sPVT].ToString();

                            // PVT appends " Pvt" to a known name, so "Spring Valley" becomes
                            // "Spring Valley Pvt", while a name of "UNK" is left as it is; only
                            // the value PA sets the PA flag to 1.
                            switch (sPVTUseThis.ToUpper().Trim())
                            {
                                case "PVT":
                                    if (dr["name"].ToString() != "UNK")
                                        dr["name"] = dr["name"].ToString() + " Pvt";
                                    dr["PA"] = 0;
                                    break;
                                case "PA":
                                    dr["PA"] = 1;
                                    break;
                                default:
                                    dr["PA"] = 0;
                                    break;
                            }

                            // icao is the region followed by the code when both are present, for
                            // example region "AB" and code "CD" give "ABCD"; a missing region
                            // gives "UNK" even when a code exists.
                            if (!CheckNull(dt_row["icao_rgn"]))
                            {
                                dr["icao"] = dt_row["icao_rgn"].ToString().Trim();
                                if (!CheckNull(dt_row["icao_code"]))
                                {
                                    dr["icao"] = dr["icao"].ToString() + dt_row["icao_code"].ToString().Trim();
                                }
                            }
                            else
                            {
                                dr["icao"] = "UNK";
                            }
                            if (!CheckNull(dt_row["freq1"]))
                            {
                                // With DropToOnes false, FreqLessTrailingZeroes keeps one to three
                                // decimals: "118.100" becomes "118.1" and "121" becomes "121.0"; a
                                // missing frequency gives "UNK".
                                dr["atis_freq1"] = FreqLessTrailingZeroes(dt_row["freq1"].ToString(), FeatClassName.Airports, false);
                            }
                            else
                            {
                                dr["atis_freq1"] = "UNK";
                            }
                            // freq2 to freq5 are trimmed before formatting, while freq1 is passed
                            // as read.
                            if (!CheckNull(dt_row["freq2"]))
                            {
                                dr["atis_freq2"] = FreqLessTrailingZeroes(dt_row["freq2"].ToString().Trim(), FeatClassName.Airports, false);
                            }
                            else
                            {
                                dr["atis_freq2"] = "UNK";
                            }
                            if (!CheckNull(dt_row["freq3"]))
                            {
                                dr["atis_freq3"] = FreqLessTrailingZeroes(dt_row["freq3"].ToString().Trim(), FeatClassName.Airports, false);
                            }
                            else
                            {
                                dr["atis_freq3"] = "UNK";
                            }
                            if (!CheckNull(dt_row["freq4"]))
                            {
                                dr["atis_freq4"] = FreqLessTrailingZeroes(dt_row["freq4"].ToString().Trim(), FeatClassName.Airports, false);
                            }
                            else
                            {
                                dr["atis_freq4"] = "UNK";
                            }
                            if (!CheckNull(dt_row["freq5"]))
                            {
                                dr["atis_freq5"] = FreqLessTrailingZeroes(dt_row["freq5"].ToString().Trim(), FeatClassName.Airports, false);
                            }
                            else
                            {
                                dr["atis_freq5"] = "UNK";
                            }
                            // no_svfr is set to 1 for every non-delete airport written here.
                            dr["no_svfr"] = 1;
                            // Operating hours are not copied: a com_opr_hrs of "*" marks all five
                            // s_opr_h fields "*", and any other value, including a missing one,
                            // marks them "UNK".
                            if (dt_row["com_opr_hrs"].ToString().Trim() == "*")
                            {
                                dr["s_opr_h1"] = "*";
                                dr["s_opr_h2"] = "*";
                                dr["s_opr_h3"] = "*";
                                dr["s_opr_h4"] = "*";
                                dr["s_opr_h5"] = "*";
                            }
                            else
                            {
                                dr["s_opr_h1"] = "UNK";
                                dr["s_opr_h2"] = "UNK";
                                dr["s_opr_h3"] = "UNK";
                                dr["s_opr_h4"] = "UNK";
                                dr["s_opr_h5"] = "UNK";
                            }
                            // termproc is 1 only when pro is exactly "Y" after trimming; a
                            // lower-case "y" gives 0.
                            if (dt_row["pro"].ToString().Trim() == "Y")
                            {
                                dr["termproc"] = 1;
                            }
                            else
                            {
                                dr["termproc"] = 0;
                            }
                            // len becomes length, with -99999 when missing.
                            if (!CheckNull(dt_row["len"]))
                            {
                                dr["length"] = dt_row["len"];
                            }
                            else
                            {
                                dr["length"] = -99999;
                            }
                            // surface is a 0/1 flag: 1 for the listed sfc codes, compared exactly
                            // and without trimming, and 0 for anything else, including NULL.
                            switch (dt_row["sfc"].ToString())
                            {
                                case ("CLA"):
                                case ("COM"):
                                case ("COR"):
                                case ("CVL"):
                                case ("GRE"):
                                case ("GRS"):
                                case ("ICE"):
                                case ("LAT"):
                                case ("MAC"):
                                case ("MEM"):
                                case ("MIX"):
                                case ("PSP"):
                                case ("SAN"):
                                case ("SNO"):
                                case ("U"):
                                case ("BIT"):
                                    dr["surface"] = 1;
                                    break;
                                default:
                                    dr["surface"] = 0;
                                    break;
                            }
                            if (dt_row["LRA"].ToString().Trim() == "Y")
                            {
                                dr["LRA"] = 1;
                            }
                            else
                            {
                                dr["LRA"] = 0;
                            }
                            // lighting is a code chosen in order. Any prior-request flag together
                            // with any pilot-control flag gives 4; pilot control without prior
                            // request gives 2; prior request without pilot control gives 3; then
                            // lgts "Y" gives 1 and anything else 0. For example lo_prior_request Y
                            // with hi_pilot_ctl Y gives 4, and hi_pilot_ctl Y alone gives 2.
                            if ((dt_row["lo_prior_request"].ToString().Trim() == "Y" || dt_row["hi_prior_request"].ToString().Trim() == "Y") &&
                                (dt_row["lo_pilot_ctl"].ToString().Trim() == "Y" || dt_row["hi_pilot_ctl"].ToString().Trim() == "Y"))
                            {
                                dr["lighting"] = 4;
                            }
                            else if ((dt_row["lo_prior_request"].ToString().Trim() != "Y" || dt_row["hi_prior_request"].ToString().Trim() != "Y") &&
                                     (dt_row["lo_pilot_ctl"].ToString().Trim() == "Y" || dt_row["hi_pilot_ctl"].ToString().Trim() == "Y"))
                            {
                                dr["lighting"] = 2;
                            }
                            else if ((dt_row["lo_prior_request"].ToString().Trim() == "Y" || dt_row["hi_prior_request"].ToString().Trim() == "Y") &&
                                     (dt_row["lo_pilot_ctl"].ToString().Trim() != "Y" || dt_row["hi_pilot_ctl"].ToString().Trim() != "Y"))
                            {
                                dr["lighting"] = 3;
                            }
                            else if (dt_row["lgts"].ToString().Trim() == "Y")
                            {
                                dr["lighting"] = 1;
                            }
                            else
                            {
                                dr["lighting"] = 0;
                            }
                        }
                        // Rows are added in the Added state; nothing reaches the database until
                        // da.Update after the loop.
                        datatable2.Rows.Add(dr);
                    }
                }
                // One Update writes all new rows; an exception anywhere before this point leaves
                // Airports_fc untouched by this call.
                da.Update(datatable2);
                datatable.Dispose();
                datatable2.Dispose();
                datatable2 = null;
                datatable = null;
                da = null;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                // Runs on every exit, including the early return for an empty source.
                db.Close();
            }
        }

        /// <summary>
        /// Builds Waypoints_fc rows from the Waypoints source table, then fills wpt_mca_fc through
        /// PopulateOffRouteMCALUT on the same connection. Rows with a NULL action are skipped
        /// entirely. The written usage code may come from a tag inside chart_text, while the RNAV
        /// subtype always comes from the source usage_code column.
        /// </summary>
        private void PopulateWptsTbl(OleDbConnection db)
        { /* Populate Waypoints */
            try
            {
                string action;
                string sClientKey;
                // This query reads every row; OLD rows and NULL actions are filtered inside the
                // loop.
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from Waypoints");
                datatable.BeginInit();
                // Returning here also skips PopulateOffRouteMCALUT, so wpt_mca is not processed
                // when the Waypoints source is empty.
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "Waypoints_fc"), db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sNavKey = string.Empty;
                action = string.Empty;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    // A NULL action skips the row entirely, though the progressor has already
                    // stepped for it.
                    if (!Utilities.GetValueIsNull(dt_row["action"]))
                    {
                        if (dt_row["action"].ToString().ToUpper() == "ADD")
                        {
                            action = "A";
                        }
                        else if (dt_row["action"].ToString().ToUpper() == "DEL")
                        {
                            action = "D";
                        }
                        else if (dt_row["action"].ToString().ToUpper() == "CUR")
                        {
                            action = "M";
                        }
                        if (dt_row["action"].ToString().ToUpper() != "OLD")
                        {
                            DataRow dr = datatable2.NewRow();
                            dr["wpt_ident"] = dt_row["wpt_ident"].ToString().Trim();
                            dr["tran_code"] = action;
                            // client_key is identifier plus country, for example "ABCDE" and "XY"
                            // give "ABCDEXY"; the ATS wpt1_key and wpt2_key and the holding wptkey
                            // use the same layout.
                            sClientKey = dt_row["wpt_ident"].ToString().Trim() + dt_row["wpt_country"].ToString().Trim();
                            dr["client_key"] = sClientKey;
                            if (action != "D")
                            {
                                // fc_subtype starts at -1 and changes only for the RNAV usage
                                // codes P, E and S further down.
                                dr["fc_subtype"] = -1;      // default
                                dr["freq_class"] = "A";     // default class
                                // if location given, use it
                                if (!Utilities.GetValueIsNull(dt_row["WGS_DLAT"]) && !Utilities.GetValueIsNull(dt_row["WGS_Dlong"]))
                                {
                                    // Both coordinates must be present; the decimal values are
                                    // then copied as text and also formatted by FormatCoord, with
                                    // true passed for latitude and false for longitude.
                                    dr["dlat"] = dt_row["WGS_DLAT"].ToString().Trim();
                                    dr["dlong"] = dt_row["WGS_Dlong"].ToString().Trim();
                                    dr["wgs_lat"] = modChoverUtils.FormatCoord(Convert.ToDouble(dt_row["WGS_DLAT"].ToString().Trim()), true);
                                    dr["wgs_long"] = modChoverUtils.FormatCoord(Convert.ToDouble(dt_row["WGS_DLONG"].ToString().Trim()), false);
                                }

                                string sUsageCd = string.Empty;
                                // A tag such as "(.wptL)" in chart_text sets the usage code
                                // through CalcUsageCode; for example chart text "FIX (.wptL)"
                                // gives "L".
                                if (!CheckNull(dt_row["chart_text"]))
                                {
                                    sUsageCd = CalcUsageCode(dt_row["chart_text"].ToString().Trim());
                                }

                                // Without a tag the usage_code column is used, and for the codes
                                // R, P, E and S a non-empty rnav_usage replaces it; for example
                                // usage_code "P" with rnav_usage "X" writes "X".
                                if (sUsageCd == string.Empty)
                                {
                                    sUsageCd = dt_row["usage_code"].ToString().ToUpper().Trim();
                                    string rnavusage = string.Empty;
                                    if (!CheckNull(dt_row["rnav_usage"]))
                                    {
                                        rnavusage = dt_row["rnav_usage"].ToString().Trim();
                                    }
                                    if ((sUsageCd == "R" || sUsageCd == "P" || sUsageCd == "E" || sUsageCd == "S") && rnavusage != "")
                                        {
                                            sUsageCd = rnavusage;
                                        }
                                }

                                dr["usage_code"] = sUsageCd;
                                
                                // if RNAV we have to set the RNAV subtype attribute
                                sUsageCd = dt_row["usage_code"].ToString().ToUpper().Trim();
                                // The subtype reads usage_code from the source again, so it
                                // ignores both the chart_text tag and rnav_usage: a row with
                                // usage_code "P" and tag "(.wptH)" gets usage_code "H" but
                                // fc_subtype 8.
                                if (sUsageCd == "P") { dr["fc_subtype"] = 8;    // flyover RNAV
                                }
                                else if (sUsageCd == "E") { dr["fc_subtype"] = 9;   // non flyover RNAV
                                }
                                else if (sUsageCd == "S") { dr["fc_subtype"] = 10;  // embedded RNAV
                                }

                                // VAR goes to mag_var, with the number 0 rather than "UNK" when
                                // missing.
                                if (!Utilities.GetValueIsNull(dt_row["VAR"]))
                                {
                                    dr["mag_var"] = dt_row["VAR"];
                                }
                                else
                                {
                                    dr["mag_var"] = 0;
                                }
                                // navflagkey joins navaid identifier, country, key code and type,
                                // the same four-part layout that PopulateNavaidsTbl uses for a
                                // navaid client_key; sNavKey is cleared after each use.
                                if (dt_row["wpt_navaid_flag"].ToString() == "Y")
                                {
                                    dr["nav_coflag"] = 1;
                                    sNavKey = dt_row["nav_ident"].ToString().Trim() + dt_row["nav_country"].ToString().Trim() + dt_row["nav_key_cd"].ToString().Trim() + dt_row["nav_type"].ToString().Trim();
                                    dr["navflagkey"] = sNavKey;
                                    sNavKey = "";
                                }
                                else
                                {
                                    dr["nav_coflag"] = 0;
                                }
                                string sOrigNote = "";
                                // In the pattern the dot matches any one character and IgnoreCase
                                // is on, so besides the literal tags "(.wptH)", "(.wptL)" and
                                // "(.wptB)" it also removes forms such as "(xwpth)".
                                Regex re = new Regex(@"\(.wptH\)|\(.wptL\)|\(.wptB\)", RegexOptions.IgnoreCase);
                                if (!CheckNull(dt_row["description"]) && !Utilities.GetValueIsNull(dt_row["description"]))
                                {
                                    sOrigNote = dt_row["description"].ToString().Trim();
                                }
                                else
                                {
                                    sOrigNote = "";
                                }
                                // original_note is the description, a space and chart_text with
                                // the usage tags removed, trimmed at the end; for example
                                // description "ON COAST" and chart text "VISIBLE (.wptH)" give "ON
                                // COAST VISIBLE".
                                if (!CheckNull(dt_row["chart_text"]) && !Utilities.GetValueIsNull(dt_row["chart_text"]))
                                {
                                    string StripUsageCodeFromData = re.Replace(dt_row["chart_text"].ToString().Trim(), "");
                                    sOrigNote = sOrigNote + " " + StripUsageCodeFromData;
                                }
                                else
                                {
                                    sOrigNote = sOrigNote;
                                }
                                dr["original_note"] = sOrigNote.Trim();
                                dr["country"] = dt_row["wpt_country"].ToString().Trim();
                                dr["AbbrIt"] = 0;
                                // lastupdate takes the local time of this run, not a value from
                                // the source.
                                dr["lastupdate"] = System.DateTime.Now;
                                // secondary_nav_key uses the same four-part navaid layout as
                                // navflagkey, built from the sec_ columns; the field is left empty
                                // when sec_nav_ident is missing.
                                if (!CheckNull(dt_row["sec_nav_ident"]))
                                {
                                    dr["secondary_nav_ident"] = dt_row["sec_nav_ident"].ToString().Trim();
                                    sNavKey = dt_row["sec_nav_ident"].ToString().Trim() + dt_row["sec_nav_country"].ToString().Trim() + dt_row["sec_nav_key_cd"].ToString().Trim() + dt_row["sec_nav_type"].ToString().Trim();
                                    if (!CheckNull(sNavKey))
                                    {
                                        dr["secondary_nav_key"] = sNavKey;
                                        sNavKey = "";
                                    }
                                    else
                                    {
                                        dr["secondary_nav_key"] = "UNK";
                                        sNavKey = "";
                                    }
                                }
                                // A drv_ident of "Y" wraps the identifier in parentheses, so
                                // "ABCDE" becomes "(ABCDE)".
                                if (dt_row["drv_ident"].ToString().Trim() == "Y")
                                {
                                    dr["wpt_ident"] = "(" + dt_row["wpt_ident"].ToString().Trim() + ")";
                                }
                                // When place_name is "Y", that flag text itself is written to
                                // place_name and the identifier is wrapped in parentheses as well,
                                // unless drv_ident already did it; IndexOf plus one equals zero
                                // only when no "(" is present, so the wrapping never doubles.
                                if (dt_row["place_name"].ToString().Trim() == "Y")
                                {
                                    dr["place_name"] = dt_row["place_name"].ToString().Trim();
                                    if (dr["wpt_ident"].ToString().IndexOf("(") + 1 == 0)
                                    {
                                        dr["wpt_ident"] = "(" + dt_row["wpt_ident"].ToString().Trim() + ")";
                                    }
                                }
                                else
                                {
                                    dr["place_name"] = "UNK";
                                }
                                // The bearing is copied whenever sec_nav_ident is present, even if
                                // sec_bearing itself is empty.
                                if (!CheckNull(dt_row["sec_nav_ident"]))
                                {
                                    dr["secondary_nav_bearing"] = dt_row["sec_bearing"].ToString().Trim();
                                }
                                // secondary_nav_distance falls back to the number -99999.
                                if (!CheckNull(dt_row["sec_dme_dist"]))
                                {
                                    dr["secondary_nav_distance"] = dt_row["sec_dme_dist"].ToString().Trim();
                                }
                                else
                                {
                                    dr["secondary_nav_distance"] = -99999;
                                }
                                sNavKey = "";
                            }
                            // Delete rows reach this line with only wpt_ident, tran_code and
                            // client_key set.
                            datatable2.Rows.Add(dr);
                        }
                    }
                }
                // Waypoints_fc is written before the MCA rows are processed;
                // PopulateOffRouteMCALUT closes the connection in its own finally and this
                // method's finally closes it again.
                da.Update(datatable2);
                PopulateOffRouteMCALUT(db);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                db.Close();
            }
        }

        /// <summary>
        /// Builds ATSRoutes_fc rows, one per route segment between two waypoints. Besides copying
        /// attributes it works out the direction of travel from the two longitudes, picks each
        /// end's bearing from four course values through GetWptBrg, and decides which minimum
        /// altitudes apply to that direction. The user can stop the loop through the shared cancel
        /// tracker, and rows built before the stop are still written.
        /// </summary>
        private void PopulateATSTbl(OleDbConnection db)
        { /* Populate ATS */
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from ATSRoutes");
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                string action;
                OleDbDataAdapter da = new OleDbDataAdapter(string.Format("select * from {0}", "ATSRoutes_fc"), db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sClientKey;
                string sVal;
                string sDir;
                string sWestInCourse;
                string sWestOutCourse;
                string sEastInCourse;
                string sEastOutCourse;
                string sEastWestDir;
                string sCourseDir;
                bool bRevCrs;
                action = string.Empty;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                // hi_alt_floor is copied only when both the source and the target have that
                // column, so either schema may lack it without an error.
                bool bColsContain = datatable.Columns.Contains("hi_alt_floor");
                bool bDestColsContain = datatable2.Columns.Contains("hi_alt_floor");

                modGlobalVars.g_pStepProg.StepValue = 1;

                foreach (DataRow dt_row in datatable.Rows)
                {
                    // g_bContinueTrack is shared global state; if it is already false when this
                    // method starts, the loop breaks on the first row and only an empty Update
                    // runs.
                    if (!modGlobalVars.g_bContinueTrack) { break; }
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                    else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                    else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        if (dt_row["action"].ToString().ToUpper() != "OLD")
                        {
                            DataRow dr = datatable2.NewRow();
                            dr["tran_code"] = action;
                            dr["ats_ident"] = dt_row["ats_ident"].ToString().Trim();
                            dr["wpt1_ident"] = dt_row["wpt1_ident"].ToString().Trim();
                            dr["wpt2_ident"] = dt_row["wpt2_ident"].ToString().Trim();
                            // client_key joins route identifier, route type and both waypoint
                            // identifiers with their countries; PopulateMRA_MCALUT builds the same
                            // key from the spec database so its rows line up with these.
                            sClientKey = dt_row["ats_ident"].ToString().Trim() + dt_row["ats_type"].ToString().Trim() + dt_row["wpt1_ident"].ToString().Trim() + dt_row["wpt1_country"].ToString().Trim() + dt_row["wpt2_ident"].ToString().Trim() + dt_row["wpt2_country"].ToString().Trim();
                            dr["client_key"] = sClientKey;
                            if (action != "D")
                            {
                                dr["client_key"] = sClientKey;
                                dr["advisory_flag"] = 0;
                                // ats_type decides the subtype, compared without trimming. A, B,
                                // T, W, C and D split by freq_class into LF ("B") or UHF (anything
                                // else); E is Direct; O splits by freq_class into UHF ("A") or LF
                                // oceanic; S is the alternate route structure; R and M write 9 and
                                // 3 directly; any other type writes 1.
                                switch (dt_row["ats_type"].ToString())
                                {
                                    case "A":
                                    case ("B"):
                                    case ("T"):
                                    case ("W"):
                                    case ("C"):
                                    case ("D"):
                                        if (dt_row["freq_class"].ToString().Trim() == "B")
                                        {
                                            dr["fc_subtype"] = aeroATSRouteSubtype.LF_ATS;
                                        }
                                        else
                                        {
                                            dr["fc_subtype"] = aeroATSRouteSubtype.UHF_ATS;
                                        }
                                        // Among these types only D and C set advisory_flag, to 1
                                        // and 2; the others keep 0.
                                        if (dt_row["ats_type"].ToString().Trim() == "D")
                                        {
                                            dr["advisory_flag"] = 1;
                                        }
                                        else if (dt_row["ats_type"].ToString().Trim() == "C")
                                        {
                                            dr["advisory_flag"] = 2;
                                        }
                                        else
                                        {
                                            dr["advisory_flag"] = 0;
                                        }
                                        break;
                                    case "E":
                                        dr["fc_subtype"] = aeroATSRouteSubtype.Direct;
                                        break;
                                    case "R":
                                        dr["fc_subtype"] = 9;
                                        break;
                                    case "M":
                                        dr["fc_subtype"] = 3;
                                        break;
                                    case "O":
                                        if (dt_row["freq_class"].ToString().Trim() == "A")
                                        {
                                            dr["fc_subtype"] = aeroATSRouteSubtype.UHF_Oceanic;
                                        }
                                        else
                                        {
                                            dr["fc_subtype"] = aeroATSRouteSubtype.LF_Oceanic;
                                        }
                                        break;
                                    case ("S"):
                                        dr["fc_subtype"] = aeroATSRouteSubtype.AltRteStructure;
                                        break;
                                    default:
                                        dr["fc_subtype"] = 1;
                                        dr["advisory_flag"] = 0;
                                        break;
                                }
                                // t_flag is written as 0 for every non-delete segment.
                                dr["t_flag"] = 0;
                                // Each course is rounded to whole degrees and kept as text, or "0"
                                // when missing; Math.Round rounds halves to even, so 87.5 gives
                                // "88" and 86.5 gives "86".
                                if (Utilities.GetValueIsNull(dt_row["west_inbnd_crs"])) { sWestInCourse = "0"; } else { sWestInCourse = Convert.ToString(Math.Round(Convert.ToDouble(dt_row["west_inbnd_crs"]), 0)); }   //West_Inbnd_Crs
                                if (Utilities.GetValueIsNull(dt_row["west_outbnd_crs"])) { sWestOutCourse = "0"; } else { sWestOutCourse = Convert.ToString(Math.Round(Convert.ToDouble(dt_row["West_Outbnd_Crs"]), 0)); }   //West_OutBnd_Crs
                                if (Utilities.GetValueIsNull(dt_row["east_inbnd_crs"])) { sEastInCourse = "0"; } else { sEastInCourse = Convert.ToString(Math.Round(Convert.ToDouble(dt_row["East_Inbnd_Crs"]), 0)); }  //East_Inbnd_Crs
                                if (Utilities.GetValueIsNull(dt_row["east_outbnd_crs"])) { sEastOutCourse = "0"; } else { sEastOutCourse = Convert.ToString(Math.Round(Convert.ToDouble(dt_row["East_OutBnd_Crs"]), 0)); }   //East_OutBnd_Crs
                                // bRevCrs is true when the segment runs west, that is when its
                                // first waypoint lies east of the second. When the longitudes are
                                // more than 180 apart the segment crosses the antimeridian and one
                                // longitude is shifted by 360: wpt1 179 and wpt2 -179 give 181 <
                                // 179, false, so east; wpt1 -179 and wpt2 179 give -181 < -179,
                                // true, so west.
                                if (DoCoordsCrossDateline(Convert.ToDouble(dt_row["wpt1_wgs_dlong"]), Convert.ToDouble(dt_row["wpt2_wgs_dlong"])))
                                {
                                    if (Convert.ToDouble(dt_row["wpt1_wgs_dlong"]) > Convert.ToDouble(dt_row["wpt2_wgs_dlong"]))
                                    {
                                        bRevCrs = (Convert.ToDouble(dt_row["wpt2_wgs_dlong"]) + 360) < Convert.ToDouble(dt_row["wpt1_wgs_dlong"]);
                                    }
                                    else
                                    {
                                        bRevCrs = (Convert.ToDouble(dt_row["wpt2_wgs_dlong"]) - 360) < Convert.ToDouble(dt_row["wpt1_wgs_dlong"]);
                                    }
                                }
                                else
                                {
                                    // Without a crossing the plain comparison decides: wpt1 at 20
                                    // and wpt2 at 10 give true (west), 10 then 20 give false
                                    // (east).
                                    bRevCrs = ((Convert.ToDouble(dt_row["wpt1_wgs_dlong"]) > Convert.ToDouble(dt_row["wpt2_wgs_dlong"])) ? true : false);
                                }

                                // A route_direction starting with "B" gives BW or BE and any other
                                // first letter gives W or E, the east/west half coming from
                                // bRevCrs; Substring(0, 1) needs at least one character after
                                // trimming.
                                if (dt_row["route_direction"].ToString().Trim().ToUpper().Substring(0, 1) == "B")
                                {
                                    if (bRevCrs)
                                    {
                                        sEastWestDir = "W";
                                        dr["direction"] = "BW";
                                        sCourseDir = "BW";
                                    }
                                    else
                                    {
                                        sEastWestDir = "E";
                                        dr["direction"] = "BE";
                                        sCourseDir = "BE";
                                    }
                                }
                                else
                                {
                                    if (bRevCrs)
                                    {
                                        sEastWestDir = "W";
                                        dr["direction"] = "W";
                                        sCourseDir = "W";
                                    }
                                    else
                                    {
                                        sEastWestDir = "E";
                                        dr["direction"] = "E";
                                        sCourseDir = "E";
                                    }
                                }
                                if ((bRevCrs && sEastWestDir == "E") || (!bRevCrs && sEastWestDir == "W"))
                                {
                                    modGlobalVars.g_Debugger.PrintDebug("What should I be printing?");
                                }
                                // maa, upper_limit and lower_limit go through FormatFltLevel, so
                                // "FL050" becomes "FL50" and "18000" becomes "18,000"; missing
                                // values become "UNK".
                                if (!CheckNull(dt_row["max_auth_alt"]))
                                {
                                    dr["maa"] = FormatFltLevel(dt_row["max_auth_alt"].ToString().Trim());
                                }
                                else
                                {
                                    dr["maa"] = "UNK";
                                }
                                if (!CheckNull(dt_row["upper_limit"]))
                                {
                                    dr["upper_limit"] = FormatFltLevel(dt_row["upper_limit"].ToString().Trim());
                                }
                                else
                                {
                                    dr["upper_limit"] = "UNK";
                                }
                                if (!CheckNull(dt_row["lower_limit"]))
                                {
                                    dr["lower_limit"] = FormatFltLevel(dt_row["lower_limit"].ToString().Trim());
                                }
                                else
                                {
                                    dr["lower_limit"] = "UNK";
                                }
                                // dme_dist falls back to the text "-99999", whereas total_dist and
                                // distance below use the number -99999.
                                if (!CheckNull(dt_row["dme_dist"]))
                                {
                                    dr["dme_dist"] = dt_row["dme_dist"].ToString().Trim();
                                }
                                else
                                {
                                    dr["dme_dist"] = "-99999";
                                }
                                // Desc codes 1 and 3 of each end are copied or set to "UNK"; code
                                // 1 of each end is also read again below for GetWptBrg.
                                if (!CheckNull(dt_row["wpt1_desc_code_1"]))
                                {
                                    dr["wpt1_desc_1"] = dt_row["wpt1_desc_code_1"].ToString().Trim();
                                }
                                else
                                {
                                    dr["wpt1_desc_1"] = "UNK";
                                }
                                if (!CheckNull(dt_row["wpt1_desc_code_3"]))
                                {
                                    dr["wpt1_desc_3"] = dt_row["wpt1_desc_code_3"].ToString().Trim();
                                }
                                else
                                {
                                    dr["wpt1_desc_3"] = "UNK";
                                }
                                if (!CheckNull(dt_row["wpt2_desc_code_1"]))
                                {
                                    dr["wpt2_desc_1"] = dt_row["wpt2_desc_code_1"].ToString().Trim();
                                }
                                else
                                {
                                    dr["wpt2_desc_1"] = "UNK";
                                }
                                if (!CheckNull(dt_row["wpt2_desc_code_3"]))
                                {
                                    dr["wpt2_desc_3"] = dt_row["wpt2_desc_code_3"].ToString().Trim();
                                }
                                else
                                {
                                    dr["wpt2_desc_3"] = "UNK";
                                }
                                if (!CheckNull(dt_row["freq_class"]))
                                {
                                    dr["freq_class"] = dt_row["freq_class"].ToString().Trim();
                                }
                                else
                                {
                                    dr["freq_class"] = "UNK";
                                }
                                if (!CheckNull(dt_row["cdr"]))
                                {
                                    dr["cdr"] = dt_row["cdr"].ToString().Trim();
                                }
                                else
                                {
                                    dr["cdr"] = "UNK";
                                }
                                // A flyover flag is 1 when its rnav_fly column holds any non-empty
                                // value, not only "Y".
                                if (!CheckNull(dt_row["wpt1_rnav_fly"]))
                                {
                                    dr["wpt1_flyover"] = 1;
                                }
                                else
                                {
                                    dr["wpt1_flyover"] = 0;
                                }
                                if (!CheckNull(dt_row["wpt2_rnav_fly"]))
                                {
                                    dr["wpt2_flyover"] = 1;
                                }
                                else
                                {
                                    dr["wpt2_flyover"] = 0;
                                }
                                // total_dist keeps mileage as trimmed text; distance further down
                                // stores the same value rounded.
                                if (!CheckNull(dt_row["mileage"]))
                                {
                                    dr["total_dist"] = dt_row["mileage"].ToString().Trim();
                                }
                                else
                                {
                                    dr["total_dist"] = -99999;
                                }
                                // Each endpoint bearing picks an inbound or outbound course,
                                // flipped by 180 where needed, from the direction and the flag in
                                // the desc code. The computed course direction is passed, which
                                // is always E, W, BW or BE.
                                dr["wpt1_brg"] = GetWptBrg(sWestOutCourse, sWestInCourse, sEastInCourse, sEastOutCourse, false, dt_row["wpt1_desc_code_1"].ToString().Trim(), sCourseDir);
                                dr["wpt2_brg"] = GetWptBrg(sWestOutCourse, sWestInCourse, sEastInCourse, sEastOutCourse, true, dt_row["wpt2_desc_code_1"].ToString().Trim(), sCourseDir);
                                // course_grid is 0 when missing, 1 for T and 2 for G; any other
                                // letter leaves the field unset.
                                if (CheckNull(dt_row["course_grid_true"]))
                                {
                                    dr["course_grid"] = 0;
                                }
                                else if ((dt_row["course_grid_true"].ToString().Trim().ToUpper() == "T"))
                                {
                                    dr["course_grid"] = 1;
                                }
                                else if ((dt_row["course_grid_true"].ToString().Trim().ToUpper() == "G"))
                                {
                                    dr["course_grid"] = 2;
                                }
                                // sVal and sDir hold the "#" prefix that marks a derived minimum
                                // altitude, taken from der_min_alt_east and der_min_alt_west.
                                sVal = "";
                                sDir = "";
                                // min_alt_east takes the east value when present, for example
                                // "FL050" with der_min_alt_east "Y" gives "#FL50". When it is
                                // missing on an eastbound route the west value is used with no
                                // prefix, and if that is missing too the field stays unset; on a
                                // westbound route (W or BW) it becomes "UNK".
                                if (!CheckNull(dt_row["east_min_flt_alt"]))
                                {
                                    if (dt_row["der_min_alt_east"].ToString().Trim() == "Y")
                                    {
                                        sVal = "#";
                                    }
                                    dr["min_alt_east"] = sVal + FormatFltLevel(dt_row["east_min_flt_alt"].ToString().Trim());
                                }
                                else if (sEastWestDir == "E")
                                {
                                    if (!CheckNull(dt_row["west_min_flt_alt"]))
                                    {
                                        dr["min_alt_east"] = sVal + FormatFltLevel(dt_row["west_min_flt_alt"].ToString().Trim());
                                    }
                                }
                                else
                                {
                                    dr["min_alt_east"] = "UNK";
                                }
                                // min_alt_west mirrors this. In its fallback the east value is
                                // copied with sVal, which still holds the east "#" marker set
                                // above, so a derived east altitude keeps its mark when it fills
                                // the west side.
                                if (!CheckNull(dt_row["west_min_flt_alt"]))
                                {
                                    if (dt_row["der_min_alt_west"].ToString().Trim() == "Y")
                                    {
                                        sDir = "#";
                                    }
                                    dr["min_alt_west"] = sDir + FormatFltLevel(dt_row["west_min_flt_alt"].ToString().Trim());
                                }
                                else if (sEastWestDir == "W")
                                {
                                    if (!CheckNull(dt_row["east_min_flt_alt"]))
                                    {
                                        dr["min_alt_west"] = sVal + FormatFltLevel(dt_row["east_min_flt_alt"].ToString().Trim());
                                    }
                                }
                                else
                                {
                                    dr["min_alt_west"] = "UNK";
                                }
                                // For one-way routes the side against the direction of travel is
                                // forced to "UNK", overriding any value set above; two-way BW and
                                // BE routes keep both sides.
                                if (sCourseDir == "W")
                                {
                                    dr["min_alt_east"] = "UNK";
                                }
                                if (sCourseDir == "E")
                                {
                                    dr["min_alt_west"] = "UNK";
                                }
                                // wpt_mca and wpt_mra are 1 when only the first flag is present, 2
                                // when only the second, 3 for both and 0 for neither.
                                if (!CheckNull(dt_row["mca1"]) && !CheckNull(dt_row["mca2"]))
                                {
                                    dr["wpt_mca"] = 3;
                                }
                                else if (!CheckNull(dt_row["mca1"]))
                                {
                                    dr["wpt_mca"] = 1;
                                }
                                else if (!CheckNull(dt_row["mca2"]))
                                {
                                    dr["wpt_mca"] = 2;
                                }
                                else
                                {
                                    dr["wpt_mca"] = 0;
                                }
                                if (!CheckNull(dt_row["mra1"]) && !CheckNull(dt_row["mra2"]))
                                {
                                    dr["wpt_mra"] = 3;
                                }
                                else if (!CheckNull(dt_row["mra1"]))
                                {
                                    dr["wpt_mra"] = 1;
                                }
                                else if (!CheckNull(dt_row["mra2"]))
                                {
                                    dr["wpt_mra"] = 2;
                                }
                                else
                                {
                                    dr["wpt_mra"] = 0;
                                }
                                // no_rpt is 4 when nr is "Y" and 0 otherwise.
                                if (dt_row["nr"].ToString().Trim() == "Y")
                                {
                                    dr["no_rpt"] = 4;
                                }
                                else
                                {
                                    dr["no_rpt"] = 0;
                                }
                                // mileage_breakdown uses the same 1, 2, 3 pattern for mbp1 and
                                // mbp2, where only the exact text "Y" counts.
                                if (dt_row["mbp1"].ToString().Trim() == "Y")
                                {
                                    if (dt_row["mbp2"].ToString().Trim() == "Y")
                                    {
                                        dr["mileage_breakdown"] = 3;
                                    }
                                    else
                                    {
                                        dr["mileage_breakdown"] = 1;
                                    }
                                }
                                else
                                {
                                    if (dt_row["mbp2"].ToString().Trim() == "Y")
                                    {
                                        dr["mileage_breakdown"] = 2;
                                    }
                                    else
                                    {
                                        dr["mileage_breakdown"] = 0;
                                    }
                                }
                                // change_over is copied as text, or the number -99999 when
                                // missing.
                                if (!CheckNull(dt_row["change_over"]))
                                {
                                    dr["changeover"] = dt_row["change_over"].ToString().Trim();
                                }
                                else
                                {
                                    dr["changeover"] = -99999;
                                }
                                // A DBNull mileage takes the -99999 branch.
                                if (!Utilities.GetValueIsNull(dt_row["mileage"]))
                                {
                                    // distance is mileage rounded to a whole number with halves to
                                    // even, so 42.5 gives 42 and 42.6 gives 43, while total_dist
                                    // above keeps the original text.
                                    dr["distance"] = Math.Round(Convert.ToDouble(dt_row["mileage"]));
                                }
                                else
                                {
                                    dr["distance"] = -99999;
                                }
                                // flt_level keeps H or L and turns anything else, including a
                                // missing value, into B.
                                if (dt_row["flt_level"].ToString().Trim() == "H")
                                {
                                    dr["flt_level"] = "H";
                                }
                                else if (dt_row["flt_level"].ToString().Trim() == "L")
                                {
                                    dr["flt_level"] = "L";
                                }
                                else
                                {
                                    dr["flt_level"] = "B";
                                }
                                // cruise_level depends on the first-end bearing computed above:
                                // type A gives 1 for bearings of 180 or more and 2 below, type B
                                // gives 3 and 4, anything else 0; for example "270" with type A
                                // gives 1. The bearing text must parse as an integer here.
                                switch (dt_row["cruise_level"].ToString().Trim())
                                {
                                    case "A":
                                        if (Convert.ToInt32(dr["wpt1_brg"].ToString().Trim()) >= 180)
                                        {
                                            dr["cruise_level"] = 1;
                                        }
                                        else
                                        {
                                            dr["cruise_level"] = 2;
                                        }
                                        break;
                                    case "B":
                                        if (Convert.ToInt32(dr["wpt1_brg"].ToString().Trim()) >= 180)
                                        {
                                            dr["cruise_level"] = 3;
                                        }
                                        else
                                        {
                                            dr["cruise_level"] = 4;
                                        }
                                        break;
                                    default:
                                        dr["cruise_level"] = 0;
                                        break;
                                }
                                // status is 1 only for C and 0 otherwise.
                                if (dt_row["status"].ToString().Trim() == "C")
                                {
                                    dr["status"] = 1;
                                }
                                else
                                {
                                    dr["status"] = 0;
                                }

                                int numVal = 0;
                                // width takes the smaller of width_left and width_right when both
                                // exist, so 4 and 8 give 4, and both must then parse as integers
                                // since Convert.ToInt32 is used without a test. With one side
                                // only, that side is used if it parses, else 0; with neither it is
                                // 0.
                                if (!CheckNull(dt_row["width_left"]) && !CheckNull(dt_row["width_right"]))
                                {
                                    if (Convert.ToInt32(dt_row["width_left"].ToString().Trim()) > Convert.ToInt32(dt_row["width_right"].ToString().Trim()))
                                    {
                                        dr["width"] = dt_row["width_right"].ToString().Trim();
                                    }
                                    else
                                    {
                                        dr["width"] = dt_row["width_left"].ToString().Trim();
                                    }
                                }
                                else if (CheckNull(dt_row["width_left"]) && !CheckNull(dt_row["width_right"]))
                                {
                                    if (Int32.TryParse(dt_row["width_right"].ToString().Trim(), out numVal))
                                        dr["width"] = numVal;
                                    else
                                        dr["width"] = 0;
                                }
                                else if (CheckNull(dt_row["width_right"]) && !CheckNull(dt_row["width_left"]))
                                {
                                    if (Int32.TryParse(dt_row["width_left"].ToString().Trim(), out numVal))
                                        dr["width"] = numVal;
                                    else
                                        dr["width"] = 0;
                                }
                                else
                                {
                                    dr["width"] = 0;
                                }
                                // The endpoint coordinates are copied as trimmed text; the
                                // longitudes were already parsed as numbers for the direction
                                // test, so they must be present for any non-delete row.
                                dr["wpt1_wgs_dlat"] = dt_row["wpt1_wgs_dlat"].ToString().Trim();
                                dr["wpt2_wgs_dlat"] = dt_row["wpt2_wgs_dlat"].ToString().Trim();
                                dr["wpt1_wgs_dlong"] = dt_row["wpt1_wgs_dlong"].ToString().Trim();
                                dr["wpt2_wgs_dlong"] = dt_row["wpt2_wgs_dlong"].ToString().Trim();
                                // wpt1_key and wpt2_key use the identifier-plus-country layout of
                                // the Waypoints_fc client_key.
                                dr["wpt1_key"] = dt_row["wpt1_ident"].ToString().Trim() + dt_row["wpt1_country"].ToString().Trim();
                                dr["wpt2_key"] = dt_row["wpt2_ident"].ToString().Trim() + dt_row["wpt2_country"].ToString().Trim();
                                if (bColsContain && bDestColsContain)
                                {
                                    dr["hi_alt_floor"] = dt_row["hi_alt_floor"].ToString().Trim();
                                }
                            }
                            datatable2.Rows.Add(dr);
                        }
                        // The cancel tracker is polled once per non-OLD row. When it reports a
                        // stop the user is asked to confirm: Yes keeps g_bContinueTrack false and
                        // the test at the top of the loop breaks out, No sets it back to true and
                        // the loop carries on. Either way da.Update below writes the rows already
                        // built.
                        modGlobalVars.g_bContinueTrack = modGlobalVars.g_pTrackCancel.Continue();
                        if (!modGlobalVars.g_bContinueTrack)
                        {
                            DialogResult result = MessageBox.Show("Confirm", "Alert", MessageBoxButtons.YesNo);
                            if (result == DialogResult.Yes)
                            {
                                modGlobalVars.g_bContinueTrack = false;
                            }
                            else if (result == DialogResult.No)
                            {
                                modGlobalVars.g_bContinueTrack = true;
                            }
                        }
                    }
                }
                // Reached after a normal end or a user stop, but not after an exception.
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                db.Close();
            }
        }

        // Off Route MCA for WPTS off enroute structure
        private void PopulateOffRouteMCALUT(OleDbConnection db)
        {
            // Copies wpt_mca rows into wpt_mca_fc without separating actions by field: delete rows
            // carry wpt_ident, country, ats_ident, direction and mca like any other. Within this
            // class it is called only from PopulateWptsTbl, after Waypoints_fc has been written.
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, string.Format("select * from {0}", "wpt_mca"));
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "wpt_mca_fc"), db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sClientKey;
                string action = string.Empty;
                // Position is reset so the progressor counts these rows from zero after the
                // waypoint loop.
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                    else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                    else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        DataRow dr = datatable2.NewRow();
                        dr["wpt_ident"] = dt_row["wpt_ident"].ToString().Trim();
                        dr["tran_code"] = action;
                        dr["wpt_country"] = dt_row["wpt_country"].ToString().Trim();
                        dr["ats_ident"] = dt_row["ats_ident"].ToString().Trim();
                        dr["direction"] = dt_row["direction"].ToString().Trim();
                        dr["mca"] = dt_row["mca"].ToString().Trim();
                        // client_key joins waypoint identifier, country, route identifier and
                        // direction, so one waypoint can hold one MCA row per route and direction.
                        sClientKey = dt_row["wpt_ident"].ToString().Trim() + dt_row["wpt_country"].ToString().Trim() + dt_row["ats_ident"].ToString().Trim() + dt_row["direction"].ToString().Trim();
                        dr["client_key"] = sClientKey;
                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                // This closes the connection PopulateWptsTbl passed in; that method reads nothing
                // from it afterwards.
                db.Close();
            }
        }

        // copy the MRA/MCA values of the spec ATSRoutes table into MRA_MCALUT
        private void PopulateMRA_MCALUT(string sSpecDb)
        {
            // This method works through ArcObjects rather than OLE DB: it reads the ATSRoutes
            // table of the database at sSpecDb and writes MRA_MCALUT in the enroute workspace held
            // in modGlobalVars, inside an edit session saved at the end. Rows are matched by the
            // same client_key that PopulateATSTbl builds.
            try
            {

                IWorkspace pDB_WS;
                // sSpecDb is opened as an Access workspace; a failed open, cast or missing table
                // throws into the catch below.
                IWorkspaceFactory pWF = new ESRI.ArcGIS.DataSourcesGDB.AccessWorkspaceFactoryClass();
                pDB_WS = pWF.OpenFromFile(sSpecDb, 0);
                IFeatureWorkspace pFWorkspace = (IFeatureWorkspace)(pDB_WS);
                ITable pTable = pFWorkspace.OpenTable("ATSRoutes");

                ICursor pRowCursor = null;
                IRow pRow = null;

                // FindField returns -1 for a field that is not in the table; the four indexes are
                // read once and reused for every row.
                int iMRA1 = pTable.Fields.FindField("mra1_alt");
                int iMRA2 = pTable.Fields.FindField("mra2_alt");
                int iMCA1 = pTable.Fields.FindField("mca1_alt");
                int iMCA2 = pTable.Fields.FindField("mca2_alt");
                
                // The target table comes from the shared enroute workspace, which must have been
                // opened before this call.
                ITable pTable2 = modGlobalVars.g_pEnrouteFWS.OpenTable("MRA_MCALUT");

                // All inserts and updates below happen between StartEditing and StopEditing(true)
                // on the enroute workspace.
                EditSessionHelper pSessionHelper = new EditSessionHelper((IWorkspaceEdit)(modGlobalVars.g_pEnrouteFWS));
                pSessionHelper.StartEditing(true);
                
                // The row count is read once before the loop. If the target starts empty every
                // matching source row is inserted without a lookup, so two source rows with the
                // same key give two target rows; otherwise each key is looked up and then updated
                // or inserted.
                int rowCount = pTable2.RowCount(null);
                bool skipToInsert = rowCount == 0;
                int iMRA1NEW = pTable2.Fields.FindField("mra1_alt");
                int iMRA2NEW = pTable2.Fields.FindField("mra2_alt");
                int iMCA1NEW = pTable2.Fields.FindField("mca1_alt");
                int iMCA2NEW = pTable2.Fields.FindField("mca2_alt");

                int iKeyNEW = pTable2.Fields.FindField("client_key");

                // iterate through the ATS_routes table
                IQueryFilter queryFilter = new QueryFilterClass();
                // Only segments with at least one of the four flags set to 'Y' are copied; the
                // values taken are the matching *_alt fields.
                queryFilter.WhereClause = "mra1 = 'Y' OR mra2 = 'Y' OR mca1 = 'Y' OR mca2 = 'Y'";
                // With recycling set to true the cursor reuses one row object, so pRow is only
                // valid until the next NextRow call.
                pRowCursor = pTable.Search(queryFilter, true);
                pRow = pRowCursor.NextRow();
                while (pRow != null)
                {
                    // The key joins ats_ident, ats_type and both waypoint identifiers and
                    // countries, as in PopulateATSTbl; here the first part is not trimmed, while
                    // PopulateATSTbl trims it.
                    string atsKey = pRow.get_Value((pRow.Fields.FindField("ats_ident")))?.ToString() +
                        pRow.get_Value((pRow.Fields.FindField("ats_type"))).ToString().Trim() +
                        pRow.get_Value((pRow.Fields.FindField("wpt1_ident"))).ToString().Trim() +
                        pRow.get_Value((pRow.Fields.FindField("wpt1_country"))).ToString().Trim() +
                        pRow.get_Value((pRow.Fields.FindField("wpt2_ident"))).ToString().Trim() +
                        pRow.get_Value((pRow.Fields.FindField("wpt2_country"))).ToString().Trim();

                    if (skipToInsert)
                    {
                        IRow row = pTable2.CreateRow();
                        row.set_Value(iKeyNEW, atsKey);
                        row.set_Value(iMRA1NEW, pRow.get_Value(iMRA1));
                        row.set_Value(iMRA2NEW, pRow.get_Value(iMRA2));
                        row.set_Value(iMCA1NEW, pRow.get_Value(iMCA1));
                        row.set_Value(iMCA2NEW, pRow.get_Value(iMCA2));
                        row.Store();
                    }
                    else
                    {
                        // Find the row in the new mra_lutc (see if it's already there)
                        IQueryFilter qfSUA = new QueryFilterClass();
                        // Single quotes in the key are doubled so the SQL literal stays intact,
                        // for example O'AB is searched as 'O''AB'.
                        qfSUA.WhereClause = "client_key ='" + atsKey.Replace("'", "''") + "'";
                        // The update cursor returns the first row with this key; only that row is
                        // changed, through UpdateRow, and any later rows with the same key are
                        // left as they are.
                        ICursor pCursor = pTable2.Update(qfSUA, false);
                        IRow pRow2 = pCursor.NextRow();

                        // A key not yet in the table gets a new row, stored directly with Store.
                        if (pRow2 == null)
                        {
                            //create a new record
                            pRow2 = pTable2.CreateRow();
                            pRow2.set_Value(iKeyNEW, atsKey);
                            pRow2.set_Value(iMRA1NEW, pRow.get_Value(iMRA1));
                            pRow2.set_Value(iMRA2NEW, pRow.get_Value(iMRA2));
                            pRow2.set_Value(iMCA1NEW, pRow.get_Value(iMCA1));
                            pRow2.set_Value(iMCA2NEW, pRow.get_Value(iMCA2));
                            pRow2.Store();
                        }
                        else
                        {
                            pRow2.set_Value(iMRA1NEW, pRow.get_Value(iMRA1));
                            pRow2.set_Value(iMRA2NEW, pRow.get_Value(iMRA2));
                            pRow2.set_Value(iMCA1NEW, pRow.get_Value(iMCA1));
                            pRow2.set_Value(iMCA2NEW, pRow.get_Value(iMCA2));
                            pCursor.UpdateRow(pRow2);
                        }
                    }

                    pRow = pRowCursor.NextRow();
                }

                // Saves all inserts and updates made in the loop.
                pSessionHelper.StopEditing(true);
                pRowCursor = null;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Builds Avoidance_fc point rows from the Avoidance table. The client key is a prefix
        /// chosen from the type text plus seq_num, so the same seq_num under a different type gives
        /// a different key.
        /// </summary>
        private void PopulateAvoidanceTbl(OleDbConnection DbName)
        { /* Populate Avoidance */
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(DbName, string.Format("select * from {0}", "Avoidance"));
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                DataRow dr;
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "Avoidance_fc"), DbName);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string action = string.Empty;
                string sType = string.Empty;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        if (dt_row["action"].ToString().ToUpper() == "ADD")
                        {
                            action = "A";
                        }
                        else if (dt_row["action"].ToString().ToUpper() == "DEL")
                        {
                            action = "D";
                        }
                        else if (dt_row["action"].ToString().ToUpper() == "CUR")
                        {
                            action = "M";
                        }
                        // The subtype and key are set before the action test, so delete rows also
                        // get fc_subtype.
                        dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        // The type text selects subtype and key prefix after trimming and
                        // upper-casing: "NUCLEAR POWER PLANTS" gives NuclearPowerPlant and
                        // "POWER", "RADIOACTIVE WASTE SITES" gives RadioActiveWasteSite and
                        // "WASTE", anything else 9999 and "OTHER". For example "Nuclear Power
                        // Plants " with seq_num 12 gives "POWER12".
                        if (!Utilities.GetValueIsNull(dt_row["type"].ToString()))
                        {
                            sType = dt_row["type"].ToString().Trim().ToUpper();
                            switch (sType)
                            {
                                case "NUCLEAR POWER PLANTS":
                                    dr["fc_subtype"] = aeroAvoidanceSubtype.NuclearPowerPlant;
                                    dr["client_key"] = "POWER" + dt_row["seq_num"].ToString();
                                    break;
                                case "RADIOACTIVE WASTE SITES":
                                    dr["fc_subtype"] = aeroAvoidanceSubtype.RadioActiveWasteSite;
                                    dr["client_key"] = "WASTE" + dt_row["seq_num"].ToString();
                                    break;
                                default:
                                    dr["fc_subtype"] = 9999;
                                    dr["client_key"] = "OTHER" + dt_row["seq_num"].ToString();
                                    break;
                            }
                        }
                        // For non-delete rows country and province are copied as text, and
                        // latstring and lonstring become dlat and dlong, or "UNK".
                        if (action != "D")
                        {
                            dr["country"] = dt_row["country"].ToString();
                            dr["province"] = dt_row["province"].ToString();
                            if (!Utilities.GetValueIsNull(dt_row["latstring"].ToString()))
                            {
                                dr["dlat"] = dt_row["latstring"].ToString();
                            }
                            else
                            {
                                dr["dlat"] = "UNK";
                            }
                            if (!Utilities.GetValueIsNull(dt_row["lonstring"].ToString()))
                            {
                                dr["dlong"] = dt_row["lonstring"].ToString();
                            }
                            else
                            {
                                dr["dlong"] = "UNK";
                            }
                        }
                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                DbName.Close();
            }
        }

        /// <summary>
        /// Builds Refueling_fc rows, one per point of a refueling track, keyed by track identifier,
        /// direction and point sequence.
        /// </summary>
        private void PopulateRefuelingTbl(OleDbConnection DbName)
        {/* Populate Refueling */
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(DbName, string.Format("select * from {0}", "Refueling"));
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                DataRow dr;
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "Refueling_fc"), DbName);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string action = string.Empty;
                string sDirec = string.Empty;
                string sAirRefIdent = string.Empty;

                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    // The progressor is stepped only for non-OLD rows, so when OLD rows exist
                    // Position ends below MaxRange.
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        modGlobalVars.g_pStepProg.Step();
                        modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                        if (dt_row["action"].ToString().ToUpper() != "OLD")
                        {
                            if (dt_row["action"].ToString().ToUpper() == "ADD")
                            {
                                action = "A";
                            }
                            else if (dt_row["action"].ToString().ToUpper() == "DEL")
                            {
                                action = "D";
                            }
                            else if (dt_row["action"].ToString().ToUpper() == "CUR")
                            {
                                action = "M";
                            }
                            dr = datatable2.NewRow();
                            dr["tran_code"] = action;
                            // client_key joins air_ref_ident, direc and point_seq, for example
                            // "AR1", "N" and "3" give "AR1N3"; the same values also fill ident,
                            // direction and seq_num.
                            sAirRefIdent = dt_row["air_ref_ident"].ToString().Trim();
                            dr["ident"] = sAirRefIdent;
                            sDirec = dt_row["direc"].ToString().Trim();
                            dr["direction"] = sDirec;
                            sAirRefIdent = sAirRefIdent + sDirec;
                            sDirec = dt_row["point_seq"].ToString().Trim();
                            dr["seq_num"] = sDirec;
                            sAirRefIdent = sAirRefIdent + sDirec;
                            dr["client_key"] = sAirRefIdent;
                            if (action != "D")
                            {
                                // refuel_trk_type T, A and B give ARTTrack, ARCAP and ARBE after
                                // trimming and upper-casing; any other value leaves fc_subtype
                                // unset.
                                if (dt_row["refuel_trk_type"].ToString().Trim().ToUpper() == "T")
                                {
                                    dr["fc_subtype"] = aeroRefuelingSubtype.ARTTrack;
                                }
                                else if (dt_row["refuel_trk_type"].ToString().Trim().ToUpper() == "A")
                                {
                                    dr["fc_subtype"] = aeroRefuelingSubtype.ARCAP;
                                }
                                else if (dt_row["refuel_trk_type"].ToString().Trim().ToUpper() == "B")
                                {
                                    dr["fc_subtype"] = aeroRefuelingSubtype.ARBE;
                                }
                                dr["country"] = dt_row["country"].ToString().Trim();
                                dr["usage_cd"] = dt_row["usage"].ToString().Trim();
                                if (!Utilities.GetValueIsNull(dt_row["wgs_lat"]))
                                {
                                    dr["dlat"] = Convert.ToDouble(dt_row["wgs_lat"]);
                                }
                                else
                                {
                                    dr["dlat"] = "UNK";
                                }
                                if (!Utilities.GetValueIsNull(dt_row["wgs_long"].ToString()))
                                {
                                    dr["dlong"] = Convert.ToDouble(dt_row["wgs_long"]);
                                }
                                else
                                {
                                    dr["dlong"] = "UNK";
                                }
                            }
                            datatable2.Rows.Add(dr);
                        }
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                DbName.Close();
            }
        }

        /// <summary>
        /// True when chart_note, trimmed and upper-cased, starts with "SEE SUPP"; empty text gives
        /// false, and an error is reported and also gives false.
        /// </summary>
        private bool IsIslandSketchPt(DataRow dtRow)
        {
            try
            {
                string sNoteType = dtRow["chart_note"].ToString();
                if (!String.IsNullOrEmpty(sNoteType))
                    return (sNoteType.Trim().ToUpper().StartsWith("SEE SUPP"));
                else
                    return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Maps the exact note type text to a code from 0 for GENERAL to 10 for FSS; the match is
        /// case-sensitive and untrimmed, so "general" or "GENERAL " give -1 like any unknown text.
        /// </summary>
        private long? CNoteType(string sNoteType)
        {
            try
            {
                switch (sNoteType)
                {
                    case "GENERAL":
                        return 0;
                    case "WARNING":
                        return 1;
                    case "CAUTION":
                        return 2;
                    case "CLARIFICATION":
                        return 3;
                    case "FLIGHT PLANNING":
                        return 4;
                    case "COMMUNICATION":
                        return 5;
                    case "WEATHER":
                        return 6;
                    case "ALTITUDE":
                        return 7;
                    case "OVERLAP":
                        return 8;
                    case "RESTRICTION":
                        return 9;
                    case "FSS":
                        return 10;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return -1;
        }
        /// <summary>
        /// Keeps the note text of the row before the first ';'.
        /// </summary>
        private void ParseIslandSketchChartNote(DataRow dtRow, ref string sChartNote)
        {
            try
            {
                String sFullNote = String.Empty;
                sFullNote = dtRow["chart_note"].ToString();
                int irecID = Convert.ToInt32(dtRow["rec_id"]);
                // IndexOf plus one is zero when there is no ';', so the whole note is kept;
                // otherwise iStartPos - 1 is the index of the ';', so "SEE SUPP A;MORE" gives "SEE
                // SUPP A".
                int iStartPos = ((sFullNote.IndexOf(";") + 1));
                if (iStartPos == 0)
                    sChartNote = sFullNote;
                else
                {
                    sChartNote = sFullNote.Substring(0, iStartPos - 1);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Builds ChartNotes_fc rows and assigns each note to one or more maps. A note whose
        /// chart_ident matches a known short map id uses that map; otherwise its lon/lat point is
        /// tested against every map geometry in modGlobalVars. Notes that end up with several maps
        /// have the full list stored in g_DictClientKeyWithMutiMapID under their client key.
        /// </summary>
        private void PopulateChartNotesTbl(OleDbConnection DbName)
        {
            try
            {
                // Runs first because the loop below reads the map id dictionaries in
                // modGlobalVars.
                modGlobalVars.BuildMapIdDictionary();

                DataTable notestable = AeronauticalUpdateUtilities.OpenRecordSet(DbName, string.Format("select * from {0}", "ChartNotes"));

                // Note locations are built as WGS 1984 geographic points so Disjoint below can
                // compare them with the map geometries.
                SpatialReferenceEnvironment arcEnviron = new SpatialReferenceEnvironmentClass();
                IGeographicCoordinateSystem geoCoordSys = arcEnviron.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
                ISpatialReference DD_SPREF = geoCoordSys;

                if (notestable.Rows.Count == 0) { return; }
                DataTable datatable = new DataTable();

                var da = new OleDbDataAdapter(string.Format("select * from {0}", "ChartNotes_fc"), DbName);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable);
                string sClientKey = string.Empty;
                string action = string.Empty;

                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = notestable.Rows.Count;
                foreach (DataRow dt_row in notestable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + notestable.Rows.Count.ToString();
                    if (dt_row["action"].ToString().ToUpper().Trim() == "ADD")
                    {
                        action = "A";
                    }
                    else if (dt_row["action"].ToString().ToUpper().Trim() == "DEL")
                    {
                        action = "D";
                    }
                    else if (dt_row["action"].ToString().ToUpper().Trim() == "CUR")
                    {
                        action = "M";
                    }
                    if (dt_row["action"].ToString().ToUpper().Trim() != "OLD")
                    {
                        DataRow dr = datatable.NewRow();
                        dr["tran_code"] = action;
                        // client_key is the trimmed source rec_id.
                        sClientKey = dt_row["rec_id"].ToString().Trim();
                        dr["client_key"] = sClientKey;
                        string sMapID = String.Empty;
                        // Delete rows are added at once with only tran_code and client_key; map
                        // lookup and the other fields are skipped for them.
                        if (action == "D")
                            datatable.Rows.Add(dr);
                        else
                        {
                            int sCountforClientID = 0;
                            List<String> MapIDS = new List<string>();

                            // IsIslandSketchPt reads chart_note from the source row.
                            bool SKET = IsIslandSketchPt(dt_row);
                            // Subtype order: an island sketch note (2) wins over a boxed note with
                            // box_type SPECIAL (1), and all others are standard (0); boxed must
                            // hold an integer, and any non-zero value counts as boxed.
                            if (SKET)
                            {
                                dr["fc_subtype".ToUpper()] = 2; //Island Sketch Note
                            }
                            else if (Convert.ToBoolean(Convert.ToInt32(dt_row["boxed"])) == true && dt_row["box_type"].ToString().ToUpper().Trim() == "SPECIAL")
                            {
                                dr["fc_subtype".ToUpper()] = 1; //Special Chart Notation
                            }
                            else
                            {
                                dr["fc_subtype".ToUpper()] = 0; //Standard Note
                            }

                            // The short-to-full dictionary is keyed by trimmed, upper-cased
                            // chart_ident. A hit gives one map id, and only if that map is in
                            // g_pPCatMaintainedInstances; a hit on a map that is not maintained
                            // gives none and does not go on to the spatial test.
                            if (modGlobalVars.g_pPCatShortToFullMapIdDict.ContainsKey(dt_row["chart_ident"].ToString().Trim().ToUpper()))
                            {
                                sMapID = modGlobalVars.g_pPCatShortToFullMapIdDict[dt_row["chart_ident"].ToString().Trim().ToUpper()];
                                if (modGlobalVars.g_pPCatMaintainedInstances.ContainsKey(sMapID))
                                {
                                    MapIDS.Add(sMapID);
                                    sCountforClientID++;
                                }
                            }
                            else
                            {
                                double x = Convert.ToDouble(dt_row["lon"]);
                                double y = Convert.ToDouble(dt_row["lat"]);
                                IPoint locPoint = new ESRI.ArcGIS.Geometry.Point();
                                locPoint.X = x;
                                locPoint.Y = y;
                                locPoint.SpatialReference = DD_SPREF;

                                // Each map geometry is cloned and given the source geometry's
                                // spatial reference before the Disjoint test; every map whose
                                // geometry is not disjoint from the point is added, so a point on
                                // a shared edge counts for both maps.
                                foreach (KeyValuePair<IPCatInstance, IGeometry> kvp in modGlobalVars.g_pPCatInstanceGeometryDictionary)
                                {
                                    IGeometry pTempGeom = kvp.Value;
                                    IGeometry pNewGeom = ((IClone)(pTempGeom)).Clone() as IGeometry;
                                    pNewGeom.SpatialReference = pTempGeom.SpatialReference;
                                    IRelationalOperator relop = pNewGeom as IRelationalOperator;
                                    if (!relop.Disjoint(locPoint))
                                    {
                                        MapIDS.Add(kvp.Key.PCatID.Path);
                                        sCountforClientID++;
                                    }
                                }

                                if (sCountforClientID == 0)
                                {
                                    modGlobalVars.g_Debugger.PrintDebug("Could not find Full Map Id in PL for " + dt_row["chart_ident"].ToString());
                                    dr["MapID"] = dt_row["chart_ident"];
                                }
                            }

                            dr["CHART_SERIES"] = dt_row["series"].ToString();
                            // NOTE_TYPE is 0 for a missing note_type and the CNoteType code
                            // otherwise, which is -1 for unknown text.
                            dr["NOTE_TYPE"] = (Utilities.GetValueIsNull(dt_row["note_type"]) ? 0 : CNoteType(dt_row["note_type"].ToString()));
                            // LONGITUDE and LATITUDE hold FormatCoord text, while dlong and dlat
                            // keep the decimal values.
                            dr["LONGITUDE"] = modChoverUtils.FormatCoord(Convert.ToDouble(dt_row["lon"]), false);
                            dr["dlong"] = dt_row["lon"];

                            string sShape = string.Empty;
                            if (SKET)
                            {
                                ParseIslandSketchChartNote(dt_row, ref sShape);
                                dr["CHART_NOTE"] = sShape;
                            }
                            else
                            {
                                // The quoted token "RCO SYM&LABEL", including its double quotes,
                                // is removed from the note text; notes without it are copied as
                                // they are.
                                if (dt_row["chart_note"].ToString().IndexOf("\"RCO SYM&LABEL\"") + 1 == 0)
                                {
                                    dr["CHART_NOTE"] = dt_row["chart_note"];
                                }
                                else
                                {
                                    dr["CHART_NOTE"] = dt_row["chart_note"].ToString().Replace("\"RCO SYM&LABEL\"", "");
                                }
                            }
                            // BOXED keeps the raw text of boxed, while the subtype above used its
                            // integer value.
                            dr["BOXED"] = dt_row["boxed"].ToString().Trim();
                            dr["COUNTRY"] = dt_row["country"].ToString().Trim();
                            dr["BOX_TYPE"] = dt_row["box_type"].ToString().Trim();
                            dr["NOTE_DATE"] = dt_row["mod_date"].ToString().Trim();
                            dr["COLOR"] = dt_row["color"].ToString().Trim();
                            // SCREEN keeps the trimmed value without its last character, so a
                            // one-character value becomes empty and a blank one leaves the field
                            // unset.
                            if (dt_row["screen"].ToString().Trim().Length > 0)
                            {
                                dr["SCREEN"] = dt_row["screen"].ToString().Trim().Substring(0, dt_row["screen"].ToString().Trim().Length - 1);
                            }
                            dr["LATITUDE"] = modChoverUtils.FormatCoord(Convert.ToDouble(dt_row["lat"]), true);
                            dr["dlat"] = dt_row["lat"].ToString().Trim();
                            // A row is added only when at least one map id was found, and
                            // MapIDS[0] becomes MapID; rows with none are not added to
                            // ChartNotes_fc.
                            if (sCountforClientID > 0)
                            {
                                String StringPCATID = MapIDS[0];
                                dr["MapID"] = StringPCATID;
                                datatable.Rows.Add(dr);

                                if (sCountforClientID > 1)
                                {
                                    // For two or more maps the whole list is stored in the shared
                                    // dictionary, replacing any earlier entry under the same key.
                                    modGlobalVars.g_DictClientKeyWithMutiMapID[sClientKey] = MapIDS;
                                }
                            }
                        }
                    }
                }
                da.Update(datatable);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                DbName.Close();
            }
        }


        /// <summary>
        /// Builds rows for TableName plus "_fc" from TableName. BDRY_TYPE and, for type 14,
        /// subgroup decide the subtype, and records whose codes have no mapping are skipped with a
        /// debug message. Several fields are forced to the text "NULL" for certain subtypes.
        /// </summary>
        private void PopulateAirBoundaryTbl(string TableName, OleDbConnection DbName)
        {
            try
            {
                // The table name is concatenated into the SQL as the caller passed it, so
                // "AirBoundaryArea" reads AirBoundaryArea and writes AirBoundaryArea_fc.
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(DbName, "select * from " + TableName);
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();

                var da = new OleDbDataAdapter(string.Format("select * from {0}_fc", TableName), DbName);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sClientKey = string.Empty;
                string action = string.Empty;
                // sIcaoRegion and sIcaoCode live outside the loop and are only overwritten when
                // the source has a value, so a row with a missing region or code reuses the one
                // from the last row that had it.
                string sIcaoRegion = string.Empty;
                string sIcaoCode = string.Empty;

                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    // action holds the raw upper-cased text, so a value other than ADD, DEL, CUR
                    // or OLD, including an empty one, is written to tran_code as is.
                    action = dt_row["action"].ToString().ToUpper();

                    if (action == "ADD") { action = "A"; }
                    else if (action == "DEL") { action = "D"; }
                    else if (action == "CUR") { action = "M"; }
                    if (action != "OLD")
                    {
                        DataRow dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        // client_key joins icao_rgn and bdry_ident; PopulateLandBoundaryTbl uses
                        // the same layout.
                        sClientKey = (dt_row["icao_rgn"].ToString().Trim() + dt_row["bdry_ident"].ToString().Trim());
                        dr["client_key"] = sClientKey;
                        if (action != "D")
                        {
                            // BDRY_TYPE must convert to an integer; types 3 and 4 both give ARTCC,
                            // and type 9 gives CTA.
                            switch (Convert.ToInt32(dt_row["BDRY_TYPE"]))
                            {
                                case 1:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.AA);
                                    break;
                                case 2:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.ADIZ);
                                    break;
                                case 3:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.ARTCC);
                                    break;
                                case 4:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.ARTCC);
                                    break;
                                case 5:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.BufferZone);
                                    break;
                                case 6:
                                    // Type 6: uta "Y" gives UTA; cta "Y" gives CTASector or CTA
                                    // depending on sector; with neither flag, sector "Y" still
                                    // gives CTASector and otherwise CTA, and both of these
                                    // fallbacks are logged.
                                    if (dt_row["uta"].ToString().Trim().ToUpper() == "Y")
                                        dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.UTA);
                                    else if (dt_row["cta"].ToString().Trim().ToUpper() == "Y")
                                    {
                                        if (dt_row["sector"].ToString().Trim().ToUpper() == "Y")
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.CTASector);
                                        else
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.CTA);
                                    }
                                    else if (dt_row["sector"].ToString().Trim().ToUpper() == "Y")
                                    {
                                        dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.CTASector);
                                        modGlobalVars.g_Debugger.PrintDebug("client_key: " + sClientKey + " : Found BDRY_TYPE of 6 w/o cta or uta having 'Y'. Using CTA Sector.");
                                    }
                                    else
                                    {
                                        dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.CTA);
                                        modGlobalVars.g_Debugger.PrintDebug("client_key: " + sClientKey + " : Found BDRY_TYPE of 6 w/o cta or uta having 'Y'. Using CTA.");
                                    }
                                    break;
                                case 7:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.ControlZone);
                                    break;
                                case 8:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.FIR);
                                    break;
                                case 9:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.CTA);
                                    break;
                                case 10:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.RADAR);
                                    break;
                                case 11:
                                    // Type 11 gives TCASector only when sector is "Y", and TCA
                                    // otherwise, including a missing sector.
                                    if (CheckNull(dt_row["sector"]))
                                    {
                                        dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.TCA);
                                    }
                                    else if (dt_row["sector"].ToString().Trim().ToUpper() == "Y")
                                    {
                                        dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.TCASector);
                                    }
                                    else
                                    {
                                        dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.TCA);
                                    }
                                    break;
                                case 12:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.UIR);
                                    break;
                                case 13:
                                    dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.ModeC);
                                    break;
                                case 14:
                                    // Type 14 maps subgroups 4 to 9; any other subgroup leaves
                                    // fc_subtype unset and the record is skipped below.
                                    switch (Convert.ToInt32(dt_row["subgroup"]))
                                    {
                                        case 4:
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.Altimeter);
                                            break;
                                        case 5:
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.Corridor);
                                            break;
                                        case 6:
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.RVSM);
                                            break;
                                        case 7:
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.LTA);
                                            break;
                                        case 8:
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.SRA);
                                            break;
                                        case 9:
                                            dr["fc_subtype"] = Convert.ToInt32(aeroAirBoundaryAreasSubtype.Disputed);
                                            break;
                                    }
                                    break;
                            }
                            // A boundary type or subgroup with no case leaves fc_subtype unset;
                            // that record is skipped and the rest of the table goes on.
                            if (CheckNull(dr["fc_subtype"]))
                            {
                                modGlobalVars.g_Debugger.PrintDebug("client_key: " + sClientKey + " : Found BDRY_TYPE " + dt_row["BDRY_TYPE"].ToString() + " with no subtype. Record skipped.");
                                continue;
                            }
                            // subtype is the numeric code just written; the tests below use the
                            // values 0, 4 and 6 as they stand.
                            int subtype = Convert.ToInt32(dr["fc_subtype"].ToString());
                            if (!CheckNull(dt_row["icao_rgn"]))
                            {
                                sIcaoRegion = dt_row["icao_rgn"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["icao_code"]))
                            {
                                sIcaoCode = dt_row["icao_code"].ToString().Trim();
                            }
                            // icao is region plus code, for example "AB" and "CD" give "ABCD", and
                            // "UNK" only when both are empty.
                            if (sIcaoRegion != "" || sIcaoCode != "")
                            {
                                dr["icao"] = sIcaoRegion + sIcaoCode;
                            }
                            else
                            {
                                dr["icao"] = "UNK";
                            }
                            // For subtypes 0 and 6 the name is the literal text "NULL", not a
                            // database null; 0, 4 and 6 do the same for the altitudes and
                            // communication fields below.
                            if (subtype == 0 || subtype == 6)
                            {
                                dr["name"] = "NULL";
                            }
                            else if (!CheckNull(dt_row["bdry_name"]))
                            {
                                dr["name"] = dt_row["bdry_name"].ToString().Trim();
                            }
                            else
                            {
                                dr["name"] = "UNK";
                            }
                            if (subtype == 0 || subtype == 4 || subtype == 6)
                            {
                                dr["lower_alt"] = "NULL";
                            }
                            else if (!CheckNull(dt_row["lo_eff_alt"]))
                            {
                                // lo_eff_alt is trimmed before FormatFltLevel, while up_eff_alt
                                // below is passed untrimmed.
                                dr["lower_alt"] = FormatFltLevel(dt_row["lo_eff_alt"].ToString().Trim());
                            }
                            else { dr["lower_alt"] = "UNK"; }
                            if (subtype == 0 || subtype == 4 || subtype == 6)
                            {
                                dr["upper_alt"] = "NULL";
                            }
                            else if (!CheckNull(dt_row["up_eff_alt"]))
                            {
                                dr["upper_alt"] = FormatFltLevel(dt_row["up_eff_alt"].ToString());
                            }
                            else
                            {
                                dr["upper_alt"] = "UNK";
                            }
                            if (subtype == 0 || subtype == 4 || subtype == 6)
                            {
                                dr["com_name"] = "NULL";
                            }
                            else if (!CheckNull(dt_row["com_name"]))
                            {
                                dr["com_name"] = dt_row["com_name"].ToString().Trim();
                            }
                            else
                            {
                                dr["com_name"] = "UNK";
                            }
                            if (subtype == 0 || subtype == 4 || subtype == 6)
                            {
                                dr["com_freq1"] = "NULL";
                            }
                            else if (!CheckNull(dt_row["com_freq1"]))
                            {
                                // FormatFrequency for AirBoundaryArea runs RemoveAlphabeticChars
                                // and, when a '.' follows the first character, shows one to three
                                // decimals, so "127.850" becomes "127.85".
                                dr["com_freq1"] = FormatFrequency(dt_row["com_freq1"].ToString().Trim(), FeatClassName.AirBoundaryArea);
                            }
                            else
                            {
                                dr["com_freq1"] = "UNK";
                            }
                            if (subtype == 0 || subtype == 4 || subtype == 6)
                            {
                                dr["com_freq2"] = "NULL";
                            }
                            else if (!CheckNull(dt_row["com_freq2"]))
                            {
                                dr["com_freq2"] = FormatFrequency(dt_row["com_freq2"].ToString().Trim(), FeatClassName.AirBoundaryArea);
                            }
                            else
                            {
                                dr["com_freq2"] = "UNK";
                            }
                            if (!CheckNull(dt_row["class"]))
                            {
                                dr["bdry_class"] = dt_row["class"].ToString().Trim();
                            }
                            else
                            {
                                dr["bdry_class"] = "UNK";
                            }
                            if (!CheckNull(dt_row["bdry_sector"]))
                            {
                                dr["bdry_sector"] = dt_row["bdry_sector"].ToString().Trim();
                            }
                            else
                            {
                                dr["bdry_sector"] = "UNK";
                            }
                            if (!CheckNull(dt_row["footnote"]))
                            {
                                dr["remarks"] = dt_row["footnote"].ToString().Trim();
                            }
                            else
                            {
                                dr["remarks"] = "UNK";
                            }
                            // inclusion_note starts with "@", adds H, L or "H,L", then T and A,
                            // joined by commas. Examples: high, low and tchart give "@H,L,T"; only
                            // tchart and aacdtdchart give "@T,A"; only aacdtdchart gives "@A";
                            // none of the four gives "UNK". termchart does not count here and only
                            // sets on_terminals.
                            bool bhighc = false;
                            bool blowc = false;
                            bool bTc = false;
                            bool baatc = false;
                            bool bterm = false;
                            bool notboth = true;
                            bool noterms = true;
                            if (dt_row["highchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                bhighc = true;
                                noterms = false;
                            }
                            if (dt_row["lowchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                blowc = true;
                                noterms = false;
                            }
                            if (dt_row["tchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                bTc = true;
                                noterms = false;
                            }
                            if (dt_row["aacdtdchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                baatc = true;
                                noterms = false;
                            }
                            if (dt_row["termchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                bterm = true;
                            }

                            string sHiLoDepNotes;
                            if (noterms == true)
                            {
                                sHiLoDepNotes = "UNK";
                            }
                            else
                            {
                                sHiLoDepNotes = "@";
                                if (bhighc == true)
                                {
                                    if (blowc == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + "H,L";
                                    }
                                    else
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + "H";
                                    }
                                }
                                else if (blowc == true)
                                {
                                    sHiLoDepNotes = sHiLoDepNotes + "L";
                                }
                                else
                                {
                                    // notboth false means nothing has been written after "@" yet,
                                    // so the next code gets no leading comma; writing T sets it
                                    // back to true, so a following A gets one.
                                    notboth = false;
                                }
                                if (bTc == true)
                                {
                                    if (notboth == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + ",";
                                    }
                                    sHiLoDepNotes = sHiLoDepNotes + "T";
                                    notboth = true;
                                }
                                if (baatc == true)
                                {
                                    if (notboth == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + ",";
                                    }
                                    sHiLoDepNotes = sHiLoDepNotes + "A";
                                }
                            }
                            dr["inclusion_note"] = sHiLoDepNotes;
                            if (bterm == true)
                            {
                                dr["on_terminals"] = 1;
                            }
                            else
                            {
                                dr["on_terminals"] = 0;
                            }
                            // bdry_level falls back to the text "NULL" rather than "UNK".
                            if (!CheckNull(dt_row["bdry_level"]))
                            {
                                dr["bdry_level"] = dt_row["bdry_level"].ToString().Trim();
                            }
                            else
                            {
                                dr["bdry_level"] = "NULL";
                            }
                            // The geometry fields from wgs_dlat0 to bdry_seg are copied as trimmed
                            // text only when present; missing ones stay empty rather than getting
                            // a marker.
                            if (!CheckNull(dt_row["wgs_dlat0"]))
                            {
                                dr["wgs_dlat0"] = dt_row["wgs_dlat0"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlong0"]))
                            {
                                dr["wgs_dlong0"] = dt_row["wgs_dlong0"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlat1"]))
                            {
                                dr["wgs_dlat1"] = dt_row["wgs_dlat1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlong1"]))
                            {
                                dr["wgs_dlong1"] = dt_row["wgs_dlong1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlat2"]))
                            {
                                dr["wgs_dlat2"] = dt_row["wgs_dlat2"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlong2"]))
                            {
                                dr["wgs_dlong2"] = dt_row["wgs_dlong2"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["shape"]))
                            {
                                dr["shape"] = dt_row["shape"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["derivation"]))
                            {
                                dr["derivation"] = dt_row["derivation"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["bearing1"]))
                            {
                                dr["bearing1"] = dt_row["bearing1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["radius1"]))
                            {
                                dr["radius1"] = dt_row["radius1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["bdry_seg"]))
                            {
                                dr["bdry_seg"] = dt_row["bdry_seg"].ToString().Trim();
                            }
                        }
                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                DbName.Close();
            }
        }

        /// <summary>
        /// Builds holdingpattern_fc rows, one per hold, keyed by waypoint identifier, country and
        /// the dup value.
        /// </summary>
        private void PopulateHoldingTbl(OleDbConnection DbConnection)
        {
            try
            {
                string sClientKey;
                string action;
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(DbConnection, string.Format("select * from {0}", "holdingpattern"));
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "holdingpattern_fc"), DbConnection);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                action = string.Empty;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                    else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                    else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        DataRow dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        // The key is wpt_ident, wpt_country and dup joined, so one waypoint can
                        // carry several holds that differ in dup.
                        sClientKey = dt_row["wpt_ident"].ToString().Trim() + dt_row["wpt_country"].ToString().Trim() + dt_row["dup"].ToString().Trim();
                        dr["client_key"] = sClientKey;
                        if (action != "D")
                        {
                            // fc_subtype is 1 for turn_dir "L" and 0 for anything else, so a
                            // missing direction counts as 0.
                            if (dt_row["turn_dir"].ToString().Trim().ToUpper() == "L")
                            {
                                dr["fc_subtype"] = 1;
                            }
                            else
                            {
                                dr["fc_subtype"] = 0;
                            }

                            // The first character of dup picks usage_code: "0" gives B, "1" gives
                            // H, "2" gives L, others an empty string; dup must not be empty after
                            // trimming, as Substring(0, 1) is taken unconditionally.
                            switch (dt_row["dup"].ToString().Trim().Substring(0, 1))
                            {
                                case "0":
                                    dr["usage_code"] = "B";
                                    break;
                                case "1":
                                    dr["usage_code"] = "H";
                                    break;
                                case "2":
                                    dr["usage_code"] = "L";
                                    break;
                                default:
                                    dr["usage_code"] =  "";
                                    break;
                            }

                            // wptkey has the identifier-plus-country layout used for Waypoints_fc
                            // client keys.
                            dr["wptkey"] = dt_row["wpt_ident"].ToString().Trim() + dt_row["wpt_country"].ToString().Trim();
                            // mag_crs must convert to a number; it is multiplied by 0.1 and the
                            // text of that product is written.
                            dr["bearing"] = String.Format((Convert.ToDouble(dt_row["mag_crs"]) * 0.1).ToString(), "#.0");
                            dr["wgs_long"] = dt_row["wgs_dlong"].ToString().Trim();
                            dr["wgs_lat"] = dt_row["wgs_dlat"].ToString().Trim();

                        }
                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            finally
            {
                DbConnection.Close();
            }
        }
        /// <summary>
        /// Builds LandBoundaryArea_fc rows with the same key, action handling and inclusion_note
        /// rules as the air boundary table, but fewer attributes. Only BDRY_TYPE 14 sets a subtype,
        /// from subgroups 1, 2, 3, 10 and 11; any other type or subgroup leaves fc_subtype empty
        /// and, unlike the air boundaries, the row is still added.
        /// </summary>
        private void PopulateLandBoundaryTbl(OleDbConnection DbConnection)
        {
            /* Populate Land Boundary */
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(DbConnection, string.Format("select * from {0}", "LandBoundaryArea"));
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "LandBoundaryArea_fc"), DbConnection);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sClientKey = string.Empty;
                string action = string.Empty;
                string sIcaoRegion = string.Empty;
                string sIcaoCode = string.Empty;
                string sType = string.Empty;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    action = dt_row["action"].ToString().ToUpper();
                    if (action == "ADD") { action = "A"; }
                    else if (action == "DEL") { action = "D"; }
                    else if (action == "CUR") { action = "M"; }
                    if (action != "OLD")
                    {
                        DataRow dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        sClientKey = dt_row["icao_rgn"].ToString().Trim() + dt_row["bdry_ident"].ToString().Trim();
                        dr["client_key"] = sClientKey;
                        if (action != "D")
                        {
                            // BDRY_TYPE must convert to an integer for every non-delete row, and
                            // subgroup must as well when the type is 14.
                            if (Convert.ToInt32(dt_row["BDRY_TYPE"]) == 14)
                            {
                                switch (Convert.ToInt32(dt_row["subgroup"]))
                                {
                                    case 1:
                                        dr["fc_subtype"] = aeroLandBoundaryAreasSubtype.NonFreeFlyZone;
                                        break;
                                    case 2:
                                        dr["fc_subtype"] = aeroLandBoundaryAreasSubtype.FrenchBndLine;
                                        break;
                                    case 3:
                                        dr["fc_subtype"] = aeroLandBoundaryAreasSubtype.DefactoBdry;
                                        break;
                                    case 10:
                                        dr["fc_subtype"] = aeroLandBoundaryAreasSubtype.RussianUSMaritime;
                                        break;
                                    case 11:
                                        dr["fc_subtype"] = aeroLandBoundaryAreasSubtype.GermanDeconfliction;
                                        break;
                                }
                            }
                            // inclusion_note is built exactly as in PopulateAirBoundaryTbl; here
                            // bterm is the tchart flag and btrm the termchart flag.
                            bool bhighc = false;
                            bool blowc = false;
                            bool bterm = false;
                            bool bacatd = false;
                            bool btrm = false;
                            bool notboth = true;
                            bool noterms = true;
                            if (dt_row["highchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                bhighc = true;
                                noterms = false;
                            }
                            if (dt_row["lowchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                blowc = true;
                                noterms = false;
                            }
                            if (dt_row["tchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                bterm = true;
                                noterms = false;
                            }
                            if (dt_row["aacdtdchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                bacatd = true;
                                noterms = false;
                            }
                            if (dt_row["termchart"].ToString().Trim().ToUpper() == "Y")
                            {
                                btrm = true;
                            }
                            string sHiLoDepNotes;

                            if (noterms == true)
                            {
                                sHiLoDepNotes = "UNK";
                            }
                            else
                            {
                                sHiLoDepNotes = "@";
                                if (bhighc == true)
                                {
                                    if (blowc == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + "H,L";
                                    }
                                    else
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + "H";
                                    }
                                }
                                else if (blowc == true)
                                {
                                    sHiLoDepNotes = sHiLoDepNotes + "L";
                                }
                                else
                                {
                                    notboth = false;
                                }
                                if (bterm == true)
                                {
                                    if (notboth == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + ",";
                                    }
                                    sHiLoDepNotes = sHiLoDepNotes + "T";
                                    notboth = true;
                                }
                                if (bacatd == true)
                                {
                                    if (notboth == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + ",";
                                    }
                                    sHiLoDepNotes = sHiLoDepNotes + "A";
                                }
                            }
                            dr["inclusion_note"] = sHiLoDepNotes;
                            if (btrm == true)
                            {
                                dr["on_terminals"] = 1;
                            }
                            else
                            {
                                dr["on_terminals"] = 0;
                            }

                            // Coordinates and geometry attributes are copied only when present;
                            // wgs_dlong2 and shape are not trimmed.
                            if (!CheckNull(dt_row["wgs_dlat0"]))
                            {
                                dr["wgs_dlat0"] = dt_row["wgs_dlat0"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlong0"]))
                            {
                                dr["wgs_dlong0"] = dt_row["wgs_dlong0"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlat1"]))
                            {
                                dr["wgs_dlat1"] = dt_row["wgs_dlat1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlong1"]))
                            {
                                dr["wgs_dlong1"] = dt_row["wgs_dlong1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlat2"]))
                            {
                                dr["wgs_dlat2"] = dt_row["wgs_dlat2"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["wgs_dlong2"]))
                            {
                                dr["wgs_dlong2"] = dt_row["wgs_dlong2"].ToString();
                            }
                            if (!CheckNull(dt_row["shape"]))
                            {
                                dr["shape"] = dt_row["shape"].ToString();
                            }
                            if (!CheckNull(dt_row["derivation"]))
                            {
                                dr["derivation"] = dt_row["derivation"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["bearing1"]))
                            {
                                dr["bearing1"] = dt_row["bearing1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["radius1"]))
                            {
                                dr["radius1"] = dt_row["radius1"].ToString().Trim();
                            }
                            if (!CheckNull(dt_row["bdry_seg"]))
                            {
                                dr["bdry_seg"] = dt_row["bdry_seg"].ToString().Trim();
                            }

                        }
                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                DbConnection.Close();
            }
        }

        /// <summary>
        /// Builds ORTCA_fc rows, one per cell, from the ORTCA table. The connection is not closed
        /// here and is left to the finally block in ProcessTable.
        /// </summary>
        private void PopulateOrtcaTbl(OleDbConnection db)
        {
            /* Populate ORTCA */
            DataTable ortcatable = null;
            DataTable ortcatable2 = null;
            try
            {
                ortcatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from ORTCA");
                ortcatable.BeginInit();
                ortcatable2 = new DataTable();
                
                // Both tables exist before this return, so the finally block can dispose them on
                // the early exit too.
                if (ortcatable.Rows.Count == 0) { return; }
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "ORTCA_fc"), db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(ortcatable2);
                ortcatable2.BeginInit();
                string sClientKey;
                string action = string.Empty;

                // Only Position and StepValue are reset; the range keeps whatever an earlier call
                // set on the shared progressor.
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.StepValue = 1;

                foreach (DataRow dt_row in ortcatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + ortcatable.Rows.Count.ToString();

                    // A NULL action skips the row entirely.
                    if (!Utilities.GetValueIsNull(dt_row["action"]))
                    {
                        if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                        else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                        else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                        // OLD rows are skipped.
                        if (dt_row["action"].ToString().ToUpper() != "OLD")
                        {
                            // client_key joins wac_cell and wac as given, while ortca_ident pads
                            // wac_cell to two characters: wac_cell "5" and wac "123" give
                            // client_key "5123" and ortca_ident "05123". Both fields are set only
                            // when both parts are present, so a row missing either gets neither.
                            sClientKey = dt_row["wac_cell"].ToString().Trim() + dt_row["wac"].ToString().Trim();
                            ortcatable2.BeginLoadData();
                            DataRow dr = ortcatable2.NewRow();
                            dr["tran_code"] = action;
                            if (!CheckNull(dt_row["wac_cell"]) && !CheckNull(dt_row["wac"]))
                            {
                                dr["ortca_ident"] = dt_row["wac_cell"].ToString().Trim().PadLeft(2, '0') + dt_row["wac"].ToString().Trim();
                                dr["client_key"] = sClientKey;
                            }
                            if (action != "D")
                            {
                                // Every non-delete ORTCA row gets subtype 0 and the current local
                                // time as lastupdate.
                                dr["fc_subtype"] = 0;
                                if (!CheckNull(dt_row["altitude"]))
                                {
                                    dr["alt"] = dt_row["altitude"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["sw_lat"]))
                                {
                                    dr["sw_lat"] = dt_row["sw_lat"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["sw_lon"]))
                                {
                                    dr["sw_long"] = dt_row["sw_lon"].ToString().Trim();
                                }
                                dr["lastupdate"] = DateTime.Now;
                            }
                            ortcatable2.Rows.Add(dr);
                        }
                    }
                }
                da.Update(ortcatable2);
            }

            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                ortcatable.Dispose();
                ortcatable2.Dispose();
                }
        }

        /// <summary>
        /// Builds SpecialUseAirspace_fc rows, one per airspace or sector. Rows with a NULL action
        /// are skipped, altitudes go through FormatSuaAlt, and the chart inclusion note is built as
        /// in the boundary tables. Both tables are disposed in finally; the connection is left open
        /// for ProcessTable to close.
        /// </summary>
        private void PopulateSUASTbl(OleDbConnection db)
        {
            DataTable datatable = null;
            DataTable datatable2 = null;
            try
            {
                datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from SpecialUseAirspace");
                datatable.BeginInit();
                if (datatable.Rows.Count == 0)
                {
                    return;
                }
                datatable2 = new System.Data.DataTable();
                var da = new OleDbDataAdapter(string.Format("select * from {0}", "SpecialUseAirspace_fc"), db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                datatable2.BeginInit();
                string sClientKey;
                string action = string.Empty;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;

                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    if (!Utilities.GetValueIsNull(dt_row["action"]))
                    {
                        if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                        else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                        else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                        if (dt_row["action"].ToString().ToUpper() != "OLD")
                        {
                            DataRow dr = datatable2.NewRow();
                            // client_key is suas_ident plus suas_sctr when a sector exists and
                            // suas_ident alone otherwise, for example "R1234" and "A" give
                            // "R1234A".
                            if (!CheckNull(dt_row["suas_sctr"]))
                            {
                                sClientKey = dt_row["suas_ident"].ToString().Trim() + dt_row["suas_sctr"].ToString().Trim();
                            }
                            else
                            {
                                sClientKey = dt_row["suas_ident"].ToString().Trim();
                            }
                            dr["tran_code"] = action;
                            // ident is set here for every row, deletes included, then replaced
                            // below for non-delete rows by the trimmed value or "UNK".
                            dr["ident"] = dt_row["suas_ident"];
                            dr["client_key"] = sClientKey;
                            if (action != "D")
                            {
                                // suas_TYPE "M" gives subtype 1 and all others 0, and "T" marks
                                // the row temporary; both tests upper-case the type but do not
                                // trim it.
                                if (dt_row["suas_TYPE"].ToString().ToUpper() == "M")
                                {
                                    dr["fc_subtype"] = 1;
                                }
                                else
                                {
                                    dr["fc_subtype"] = 0;
                                }
                                dr["suas_type"] = dt_row["suas_TYPE"].ToString().ToUpper();
                                if (dt_row["suas_TYPE"].ToString().ToUpper() == "T")
                                {
                                    dr["istemporary"] = 1;
                                }
                                else
                                {
                                    dr["istemporary"] = 0;
                                }
                                if (!CheckNull(dt_row["suas_ident"]))
                                {
                                    dr["ident"] = dt_row["suas_ident"].ToString().Trim();
                                }
                                else
                                {
                                    dr["ident"] = "UNK";
                                }
                                if (!CheckNull(dt_row["suas_level"]))
                                {
                                    dr["suas_level"] = dt_row["suas_level"].ToString().Trim();
                                }
                                else
                                {
                                    dr["suas_level"] = "UNK";
                                }
                                // FormatSuaAlt keeps plain numbers without thousands separators
                                // and splits flight levels from their suffix, so "18000" stays
                                // "18000" and "FL180B" becomes "FL180 B".
                                if (!CheckNull(dt_row["up_eff_alt"]))
                                {
                                    dr["upper_alt"] = FormatSuaAlt(dt_row["up_eff_alt"].ToString().Trim());
                                }
                                else
                                {
                                    dr["upper_alt"] = "UNK";
                                }
                                // lo_eff_alt is trimmed before formatting, the same as up_eff_alt
                                // above.
                                if (!CheckNull(dt_row["lo_eff_alt"]))
                                {
                                    // Substring uses the trimmed length, so the whole trimmed
                                    // value is kept.
                                    dr["lower_alt"] = FormatSuaAlt(dt_row["lo_eff_alt"].ToString().Trim().Substring(0, dt_row["lo_eff_alt"].ToString().Trim().Length));
                                }
                                else
                                {
                                    dr["lower_alt"] = "UNK";
                                }
                                if (!CheckNull(dt_row["eff_times"]))
                                {
                                    dr["eff_times"] = dt_row["eff_times"].ToString().ToUpper().Trim();
                                }
                                else
                                {
                                    dr["eff_times"] = "UNK";
                                }
                                if (!CheckNull(dt_row["weather"]))
                                {
                                    dr["weather"] = dt_row["weather"].ToString().Trim();
                                }
                                else
                                {
                                    dr["weather"] = "UNK";
                                }
                                if (!CheckNull(dt_row["ctl_agcy"]))
                                {
                                    dr["ctl_agcy"] = dt_row["ctl_agcy"].ToString().Trim();
                                }
                                else
                                {
                                    dr["ctl_agcy"] = "UNK";
                                }
                                if (!CheckNull(dt_row["suas_name"]))
                                {
                                    dr["name"] = dt_row["suas_name"].ToString().Trim();
                                }
                                else
                                {
                                    dr["name"] = "UNK";
                                }
                                if (!CheckNull(dt_row["com_name"]))
                                {
                                    dr["com_name"] = dt_row["com_name"].ToString().ToUpper().Trim();
                                }
                                else
                                {
                                    dr["com_name"] = "UNK";
                                }
                                if (!CheckNull(dt_row["wgs_dlat1"]))
                                {
                                    dr["wgs_dlat1"] = dt_row["wgs_dlat1"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["wgs_dlong1"]))
                                {
                                    dr["wgs_dlong1"] = dt_row["wgs_dlong1"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["wgs_dlong2"]))
                                {
                                    dr["wgs_dlong2"] = dt_row["wgs_dlong2"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["wgs_dlat2"]))
                                {
                                    dr["wgs_dlat2"] = dt_row["wgs_dlat2"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["wgs_dlat0"]))
                                {
                                    dr["wgs_dlat0"] = dt_row["wgs_dlat0"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["wgs_dlong0"]))
                                {
                                    dr["wgs_dlong0"] = dt_row["wgs_dlong0"].ToString().Trim();
                                }
                                if (!CheckNull(dt_row["shape"]))
                                {
                                    dr["shape"] = dt_row["shape"].ToString().Trim();
                                }
                                else
                                {
                                    dr["shape"] = "UNK";
                                }
                                if (!CheckNull(dt_row["radius1"]))
                                {
                                    dr["radius1"] = dt_row["radius1"].ToString().Trim();
                                }
                                else
                                {
                                    // radius1 falls back to the text "-99999"; shape and
                                    // derivation fall back to "UNK", while seg_nr is left empty
                                    // when missing.
                                    dr["radius1"] = "-99999";
                                }
                                if (!CheckNull(dt_row["derivation"]))
                                {
                                    dr["derivation"] = dt_row["derivation"].ToString().Trim();
                                }
                                else
                                {
                                    dr["derivation"] = "UNK";
                                }
                                if (!CheckNull(dt_row["seg_nr"]))
                                {
                                    dr["seg_nr"] = dt_row["seg_nr"].ToString().Trim();
                                }
                                // inclusion_note follows the PopulateAirBoundaryTbl rules, and
                                // termchart sets ON_TERMINALS.
                                bool bhighc = false;
                                bool blowc = false;
                                bool btc = false;
                                bool baatc = false;
                                bool bterm = false;
                                bool notboth = true;
                                bool noterms = true;
                                if (dt_row["highchart"].ToString().ToUpper().Trim() == "Y")
                                {
                                    bhighc = true;
                                    noterms = false;
                                }
                                if (dt_row["lowchart"].ToString().ToUpper().Trim() == "Y")
                                {
                                    blowc = true;
                                    noterms = false;
                                }
                                if (dt_row["tchart"].ToString().ToUpper().Trim() == "Y")
                                {
                                    btc = true;
                                    noterms = false;
                                }
                                if (dt_row["aacdtdchart"].ToString().ToUpper().Trim() == "Y")
                                {
                                    baatc = true;
                                    noterms = false;
                                }
                                if (dt_row["termchart"].ToString().ToUpper().Trim() == "Y")
                                {
                                    bterm = true;
                                }
                                string sHiLoDepNotes;
                                if (noterms == true)
                                {
                                    sHiLoDepNotes = "UNK";
                                }
                                else
                                {
                                    sHiLoDepNotes = "@";
                                    if (bhighc == true)
                                    {
                                        if (blowc == true)
                                        {
                                            sHiLoDepNotes = sHiLoDepNotes + "H,L";
                                        }
                                        else
                                        {
                                            sHiLoDepNotes = sHiLoDepNotes + "H";
                                        }
                                    }
                                    else if (blowc == true)
                                    {
                                        sHiLoDepNotes = sHiLoDepNotes + "L";
                                    }
                                    else
                                    {
                                        notboth = false;
                                    }
                                    if (btc == true)
                                    {
                                        if (notboth == true)
                                        {
                                            sHiLoDepNotes = sHiLoDepNotes + ",";
                                        }
                                        sHiLoDepNotes = sHiLoDepNotes + "T";
                                        notboth = true;
                                    }
                                    if (baatc == true)
                                    {
                                        if (notboth == true)
                                        {
                                            sHiLoDepNotes = sHiLoDepNotes + ",";
                                        }
                                        sHiLoDepNotes = sHiLoDepNotes + "A";
                                    }
                                }
                                dr["inclusion_note"] = sHiLoDepNotes;
                                if (bterm == true)
                                {
                                    dr["ON_TERMINALS"] = 1;
                                }
                                else
                                {
                                    dr["ON_TERMINALS"] = 0;
                                }
                                dr["AbbrIt"] = 0;
                                // lastupdate is today's date with no time part, whereas the
                                // waypoint and ORTCA tables store the current time.
                                dr["lastupdate"] = DateTime.Today;
                                // Every non-delete row gets symbol_angle 45 and AbbrIt 0.
                                dr["symbol_angle"] = 45;
                            }
                            datatable2.Rows.Add(dr);

                        }
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);            }
            finally
            {
                if (datatable != null)
                {
                    datatable.Dispose();
                }
                if (datatable2 != null)
                {
                    datatable2.Dispose();
                }
            }
        }

        #region "Functions"
        /// <summary>
        /// Applies the BELVEDORAbbreviations dictionary from the enroute workspace to a name, then
        /// upper-cases single characters that stand between spaces or end the text. A new
        /// dictionary manager is built on every call, which here means once per airport row. Any
        /// error is reported and the input is returned as it came.
        /// </summary>
        private static string UpcaseMilAcronyms(string Name)
        {
            try
            {
                //convert things like: "Nas, Ab"  to "NAS, AB"
                //convert things like: "Afb"  to "AFB"
                //convert things like: "Ang"  to "ANG"
                string sNewName = string.Empty;
                IWorkspace walkSpace = (IWorkspace)(modGlobalVars.g_pEnrouteFWS);
                IPLTSDictionaryManagerFactory _dictmgrFactory = new PLTSDictionaryManagerFactory();
                _dictmgrFactory.Initialize(walkSpace);
                IPLTSDictionaryManager _dictMan = (IPLTSDictionaryManager)_dictmgrFactory.PLTSDictionaryManager;
                // Without a dictionary manager the name is returned as ProperCase left it.
                if (_dictMan == null){
                    return Name;
                }
                IPLTSDictionary _dict = _dictMan.GetDictionary("BELVEDORAbbreviations");
                sNewName = _dict.ApplyToString(Name);
                RegexOptions options = RegexOptions.IgnoreCase;
                // Single letters standing alone, or at the end after a space, are upper-cased once
                // the BELVEDOR abbreviation dictionary has been applied, for example "Field A" becomes
                // "Field A" with the lone letter in capitals.
                Regex r = new Regex(@"\s(.)\s|\s(.)$", options);
                // Each match is a lone character with its surrounding whitespace, such as " a " or
                // a final " b"; its text is used as a pattern and every occurrence of it in the
                // name is replaced by its upper-case form, so "Lake a Field" becomes "Lake A
                // Field".
                MatchCollection mcAcronyms = r.Matches(sNewName);
                foreach (Match mAcronyms in mcAcronyms)
                {
                    Regex rAcronyms = new Regex(mAcronyms.Value);
                    sNewName = rAcronyms.Replace(sNewName, mAcronyms.Value.ToUpper());
                    rAcronyms = null;
                }
                return sNewName;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return Name;
        }

        /// <summary>
        /// Returns H, L or B for the first of the tags "(.wptH)", "(.wptL)" and "(.wptB)" found in
        /// the note, checked in that order with a case-sensitive search, or an empty string when
        /// none is present; in each test IndexOf plus one is zero only when the tag is absent.
        /// </summary>
        private static string CalcUsageCode(string sNote)
        {
            try
            {
                if ((sNote.IndexOf("(.wptH)") + 1) != 0)
                    return "H";
                else if (Convert.ToBoolean(sNote.IndexOf("(.wptL)") + 1))
                    return "L";
                else if (Convert.ToBoolean(sNote.IndexOf("(.wptB)") + 1))
                    return "B";
                return "";
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// True when two longitudes are more than 180 degrees apart, which the callers treat as a
        /// segment crossing the antimeridian: 170 and -170 differ by 340, so true, while 10 and -10
        /// differ by 20, so false; exactly 180 apart gives false.
        /// </summary>
        private static bool DoCoordsCrossDateline(double dLongitude1, double dLongitude2)
        {
            try
            {
                if (dLongitude1 > dLongitude2)
                {
                    return (dLongitude1 - dLongitude2) > 180;
                }
                else
                {
                    return (dLongitude2 - dLongitude1) > 180;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Returns the reciprocal of a course string, keeping one trailing non-digit suffix. Values
        /// above 180 have 180 subtracted and all others have 180 added: "270" gives "90", "090"
        /// gives "270", "045T" gives "225T" and "180" gives "360". The result is not zero-padded
        /// here; GetWptBrg pads short results.
        /// </summary>
        private static string FlipCourse(string InCourse)
        {

            try
            {
                string suffix = string.Empty;
                double dblInCourse, dTst;
                // Only the last character is tested, so the input must be non-empty and, apart
                // from that one character, a number.
                if (!double.TryParse((InCourse.Substring(InCourse.Length - 1)), out dTst))
                {
                    suffix = InCourse.Substring(InCourse.Length - 1);
                    dblInCourse = double.Parse(InCourse.Substring(0, InCourse.Length - 1));
                }
                else
                {
                    dblInCourse = double.Parse(InCourse);
                }

                double dblOutCourse;
                if (dblInCourse > 180)
                {
                    dblOutCourse = Math.Round(dblInCourse - 180);
                    return String.Format(dblOutCourse.ToString(), "000") + suffix;
                }
                else
                {
                    dblOutCourse = Math.Round(dblInCourse + 180);
                    return String.Format(dblOutCourse.ToString(), "000") + suffix;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Normalises an altitude string of three shapes. "FL" values lose a zero in the third
        /// position; values ending in AGL and plain integers get a thousands comma when they have
        /// more than four digits. Anything else, and any input that causes an error, is returned
        /// unchanged.
        /// </summary>
        private static string FormatFltLevel(string sFlightLevel)
        {
            try
            {
                string sReturnValue;
                int dblAltitude = 0;
                if ((sFlightLevel.Length > 1) && (sFlightLevel.Substring(0, 2).ToUpper() == "FL"))
                {
                    // This reads the third character, so "FL050" gives "FL50", "FL05" gives "FL5"
                    // and "FL180" stays as it is.
                    if ((sFlightLevel.Substring(0, 3).Substring((sFlightLevel.Substring(0, 3).Length - 1))) == "0")
                    {
                        sFlightLevel = "FL" + sFlightLevel.Substring(3);
                    }
                    return sFlightLevel;
                }
                else if ((sFlightLevel.Length > 2) && ((sFlightLevel.Substring(sFlightLevel.Length - 3).ToUpper()) == "AGL"))
                {
                    if (Int32.TryParse(sFlightLevel.Substring(0, sFlightLevel.Length - 3), out dblAltitude))
                    {
                        sReturnValue = Convert.ToString(dblAltitude);
                        // The comma goes before the last three digits only above four digits:
                        // "12500AGL" gives "12,500 AGL" with a space, while "900AGL" gives
                        // "900AGL"; plain "18000" gives "18,000" and "4500" stays.
                        if (sReturnValue.Length > 4)
                        {
                            return sReturnValue.Substring(0, sReturnValue.Length - 3) + "," + sReturnValue.Substring(sReturnValue.Length - 3) + " AGL";
                        }
                        else
                        {
                            return sReturnValue + "AGL";
                        }
                    }
                    else
                    {
                        return sFlightLevel;
                    }
                }
                else if (Int32.TryParse(sFlightLevel, out dblAltitude))
                {
                    sReturnValue = Convert.ToString(dblAltitude);
                    if (sReturnValue.Length > 4)
                    {
                        sReturnValue = sReturnValue.Substring(0, sReturnValue.Length - 3) + "," + sReturnValue.Substring(sReturnValue.Length - 3);
                    }
                    return sReturnValue;
                }
                return sFlightLevel;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
                return sFlightLevel;
            }
        }

         /// <summary>
         /// Formats a frequency for display according to the feature class. Navaids and air
         /// boundaries have their own branches; other classes look at the last character for an M
         /// or K unit marker. On error the input is returned.
         /// </summary>
         public static string FormatFrequency(string Frequency, FeatClassName FeatureClass, bool LowFreq = false)
        {
            try
            {
                string sFreqType = Frequency.Substring(Frequency.Length - 1);
                switch (FeatureClass)
                {
                    case FeatClassName.Navaids:
                        string sNavaidFreq;
                        // The number returned by RemoveNonNumeric is scaled by 0.001 and shown
                        // with one to three decimals, so 113900 gives "113.9"; with LowFreq the
                        // raw text goes through FreqLessTrailingZeroes instead, so an LF NDB
                        // "350K" gives "0.35".
                        sNavaidFreq = String.Format("{0:0.0##}", modUpdateFeatures.RemoveNonNumeric(Frequency) * 0.001);
                        if (LowFreq)
                        {
                            sNavaidFreq = FreqLessTrailingZeroes(Frequency, FeatClassName.Navaids, true);
                        }
                        return sNavaidFreq;
                    case FeatClassName.AirBoundaryArea:
                        string sTemp = modUpdateFeatures.RemoveAlphabeticChars(Frequency);
                        // IndexOf greater than zero needs the '.' after the first character; a
                        // value without one is returned as RemoveAlphabeticChars left it.
                        if (sTemp.IndexOf(".") > 0)
                        {
                            sTemp = string.Format("{0:0.0##}", Convert.ToDouble(sTemp));
                        }
                        return sTemp;
                    default:
                        // M: the marker is cut off and, when the original text has no '.' after
                        // its first character, the number is scaled by 0.001 before being shown
                        // with one to three decimals, so "126500M" gives "126.5" and "126.5M"
                        // gives "126.5".
                        if (sFreqType == "M")
                        {
                            sTemp = Frequency.Substring(0, Frequency.Length - 1).Trim();
                            if (Frequency.IndexOf(".") < 1)
                            {
                                sTemp = String.Format("{0:0.0##}", double.Parse(sTemp) * 0.001);
                            }
                            sTemp.Replace("M", "").Trim();
                            sTemp = String.Format("{0:0.0##}", Convert.ToDouble(sTemp));
                        }
                        else if (sFreqType == "K")
                        {
                            // K: the marker is cut off and a trailing '.' is removed, so "350K"
                            // gives "350" and "350.K" gives "350".
                            sTemp = Frequency.Substring(0, Frequency.Length - 1).Trim();
                            if (FeatureClass == FeatClassName.Navaids)
                            {
                                sTemp = String.Format(Convert.ToString(double.Parse(sTemp) * 0.1), "###.###");
                            }
                            if (sTemp.Substring(sTemp.Length - 1) == ".")
                            {
                                sTemp = sTemp.Substring(0, sTemp.Length - 1);
                            }
                            sTemp.Replace("K", "").Trim();
                        }
                        else
                        {
                            // With no unit marker the text goes to FreqLessTrailingZeroes for this
                            // class without DropToOnes.
                            sTemp = FreqLessTrailingZeroes(Frequency, FeatureClass, false);
                        }
                        return sTemp;
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
                return Frequency;
            }
        }

        /// <summary>
        /// Formats a special use airspace altitude. Plain integers come back without thousands
        /// separators, text starting with "FL" is split into level and suffix, text with "FL" later
        /// on is returned as it is, and text that starts with digits is split into number and
        /// remainder and passed to FormatFltLevel. Text with no leading digit, and any input that
        /// causes an error, is returned unchanged.
        /// </summary>
        private static string FormatSuaAlt(string AltString)
        {
            try
            {
                int altVal = 0;
                string suffix = string.Empty;
                int iTst;
                // FormatFltLevel adds a comma above four digits, which is removed again: "18000"
                // gives "18,000" and then "18000", while "4500" parses straight back and is
                // returned as "4500".
                if (Int32.TryParse(AltString, out iTst))
                {
                    string sVal = FormatFltLevel(AltString);
                    if (Int32.TryParse(sVal, out iTst))
                    { 
                        altVal = int.Parse(FormatFltLevel(AltString)); 
                        return Convert.ToString(altVal);
                    }
                    else
                    {
                        sVal = sVal.Replace(",", "");
                        return sVal;
                    }
                }
                else if ((AltString.ToUpper().IndexOf("FL", 0, StringComparison.OrdinalIgnoreCase) + 1) == 1)
                {
                    // Digits after "FL" become the level and the rest the suffix, with the level
                    // reformatted by FormatFltLevel: "FL180" gives "FL180 " with a trailing space
                    // because the suffix is empty, "FL050" gives "FL50 ", and "FL180B" gives
                    // "FL180 B".
                    string sTest = AltString.Substring(2);
                    for (int i = 0; i <= (sTest.Length - 1); i++)
                    {
                        string sTemp = sTest[i].ToString();
                        if (!Int32.TryParse(sTemp, out iTst))
                        {
                            altVal = int.Parse(sTest.Substring(0, i));
                            suffix = sTest.Substring(i);
                        }
                        else if (i == (sTest.Length - 1))
                        {
                            if (Int32.TryParse(sTest, out iTst))
                            {
                                altVal = iTst;
                            }
                            else
                            { 
                                return AltString;
                            }
                        }

                    }
                    return "FL" + FormatFltLevel(Convert.ToString(altVal)) + " " + suffix.Trim();
                }
                else if ((AltString.ToUpper().IndexOf("FL", 0, StringComparison.OrdinalIgnoreCase) + 1) > 1)
                {
                    // "FL" found after the first character, for example "SFC-FL180", returns the
                    // text as it is.
                    return AltString;
                }
                else
                {
                    //If there are chars in string, assume they are the lower alt-header ("MOCA 789")
                    //I'm assuming here that there will only ever be numbers before the text, ie: "MOCA 789".
                    int i;
                    // The loop counts leading digits, since Substring(i).Substring(0, 1) is the
                    // character at i. For "5000 MSL" it stops at 4 and FormatFltLevel receives
                    // "5000 MSL", which it returns unchanged; "1200AGL" becomes "1200 AGL" and
                    // then "1200AGL", and "12500AGL" ends as "12,500 AGL".
                    for (i = 0; i <= AltString.Length; i++)
                    {
                        string sNum = AltString.Substring(AltString.Length - (AltString.Length - i)).Substring(0, 1);
                        if (!Int32.TryParse(sNum, out iTst))
                        {
                            break;
                        }
                    }
                    if (i > 0)
                    {
                        altVal = int.Parse(AltString.Substring(0, i));
                        suffix = AltString.Substring(i);
                        return FormatFltLevel(Convert.ToString(altVal) + " " + suffix.Trim());
                    }
                    else
                    {
                        return AltString;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
                return AltString;
            }
        }

        /// <summary>
        /// Converts a frequency string to a number and back with trailing zeros dropped. The text
        /// "NULL" gives "UNK". Navaids values without a '.' are divided by 1000, and an
        /// AirBoundaryArea value with suffix K is shown without forced decimals.
        /// </summary>
        public static string FreqLessTrailingZeroes(string Frequency, FeatClassName ClassName, bool DropToOnes)
        {
            try
            {
                //Drop unneeded trailing zeroes from a frequency value.  Return as string.
                if (Frequency == "NULL")
                {
                    return "UNK";
                }
                double nFreq;
                string suffix = string.Empty;

                // If the whole text is not a number its last character is taken as a unit and
                // dropped: "126.5M" gives suffix "M" and 126.5, while "ABC" gives "AB", which does
                // not parse and is returned as it is.
                if (!double.TryParse(Frequency, out nFreq))
                {//if input is string, break off the freq type char
                    suffix = Frequency.Substring(Frequency.Length - 1).Trim();
                    Frequency = Frequency.Substring(0, Frequency.Length - 1).Trim();
                    if (!double.TryParse(Frequency, out nFreq))
                    {
                        //string doesn't convert to a number, return original string
                        return Frequency;
                    }
                }
                double nFactor;

                // Navaid text with a '.' after its first character is used as is and text without
                // one is divided by 1000, so "350" becomes 0.35 and "113.9" stays; for
                // AirBoundaryArea a K suffix switches DropToOnes on, and every other class uses
                // the factor 1.
                switch (ClassName)
                {
                    case FeatClassName.Navaids:
                        if (Frequency.IndexOf(".") > 0)
                        { //Already a decimal, skip it
                            nFactor = 1;
                        }
                        else
                        {//not a decimal, kHz
                            nFactor = 0.001;
                        }
                        break;
                    case FeatClassName.AirBoundaryArea:
                        nFactor = 1;
                        if (suffix == "K") { DropToOnes = true; }
                        break;
                    default:
                        nFactor = 1;
                        break;
                }

                // DropToOnes uses "0.###", so a navaid "1090" becomes "1.09" and an air boundary
                // "350K" becomes "350"; otherwise "0.0##" keeps at least one decimal, so "118.100"
                // gives "118.1" and "121" gives "121.0". The suffix is not added back.
                Frequency = Convert.ToString(double.Parse(Frequency) * nFactor);
                if (DropToOnes)
                {
                    Frequency = string.Format("{0:0.###}", Convert.ToDouble(Frequency));
                    if (Frequency.Substring(Frequency.Length - 1) == ".")
                    {
                        return Frequency.Replace(".", "");
                    }
                    else
                    {
                        return Frequency;
                    }
                }
                else
                {
                    return string.Format("{0:0.0##}", Convert.ToDouble(Frequency));
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
                return Frequency;
            }
        }

        /// <summary>
        /// Returns the first course that Utilities.GetValueIsNull does not report as null, in the
        /// order EIn, flipped WOut, EOut, flipped WIn; flipping goes through FlipCourse.
        /// </summary>
        private static string GetEastInCrs(string EIn, string EOut, string WIn, string WOut)
        {
            try
            {                //here to be backwards compatible
                //need to simulate old calculations done in GeoTool

                //E_Inbnd_Crs 
                //W_Outbound_Crs  flip this
                //W_Inbnd_Crs
                //E_OutBnd_Crs    flip this
                if (!Utilities.GetValueIsNull(EIn))
                    return EIn;
                else if (!Utilities.GetValueIsNull(WOut))
                    return FlipCourse(WOut);
                else if (!Utilities.GetValueIsNull(EOut))
                    return EOut;
                else
                    return FlipCourse(WIn);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern in the order EOut, flipped WIn, EIn, flipped WOut.
        /// </summary>
        private static string GetEastOutCrs(string EIn, string EOut, string WIn, string WOut)
        {
            try
            {                //here to be backwards compatible
                //need to simulate old calculations done in GeoTool
                //E_Inbnd_Crs 
                //W_Outbound_Crs  flip this
                //W_Inbnd_Crs
                //E_OutBnd_Crs    flip this
                if (!Utilities.GetValueIsNull(EOut))
                    return EOut;
                else if (!Utilities.GetValueIsNull(WIn))
                    return FlipCourse(WIn);
                else if (!Utilities.GetValueIsNull(EIn))
                    return EIn;
                else
                    return FlipCourse(WOut);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern in the order WOut, flipped EIn, WIn, flipped EOut.
        /// </summary>
        private static string GetWestOutCrs(string EIn, string EOut, string WIn, string WOut)
        {
            try
            {                //here to be backwards compatible
                //need to simulate old calculations done in GeoTool
                //E_Inbnd_Crs 
                //W_Outbound_Crs  flip this
                //W_Inbnd_Crs
                //E_OutBnd_Crs    flip this
                if (!Utilities.GetValueIsNull(WOut))
                    return WOut;
                else if (!Utilities.GetValueIsNull(EIn))
                    return FlipCourse(EIn);
                else if (!Utilities.GetValueIsNull(WIn))
                    return WIn;
                else
                    return FlipCourse(EOut);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern in the order WIn, flipped EOut, WOut, flipped EIn.
        /// </summary>
        private static string GetWestInCrs(string EIn, string EOut, string WIn, string WOut)
        {
            try
            {                //here to be backwards compatible
                //need to simulate old calculations done in GeoTool
                //E_Inbnd_Crs 
                //W_Outbound_Crs  flip this
                //W_Inbnd_Crs
                //E_OutBnd_Crs    flip this
                if (!Utilities.GetValueIsNull(WIn))
                    return WIn;
                else if (!Utilities.GetValueIsNull(EOut))
                    return FlipCourse(EOut);
                else if (!Utilities.GetValueIsNull(WOut))
                    return WOut;
                else
                    return FlipCourse(EIn);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Picks one end's bearing from the four course strings by route direction and end, then
        /// pads it. E gives wpt2 the GetEastInCrs result and wpt1 the GetEastOutCrs one; W gives
        /// wpt2 GetWestInCrs and wpt1 GetWestOutCrs. For BW and BE a desc code of "N" changes the
        /// pairing, for example BE with "N" gives wpt2 GetEastInCrs and wpt1 GetWestInCrs. An
        /// unknown direction returns an empty string and an error returns "UNK".
        /// </summary>
        private static string GetWptBrg(string WestOutBndCrs,string WestInBndCrs, string EastInBndCrs, string EastOutBndCrs, bool IsWpt2, string WptCode, string RteDirection)
        {
            try
            {
                string sResult = string.Empty;
                switch (RteDirection)
                {
                    case "E":
                        if (IsWpt2)
                            sResult = GetEastInCrs(EastInBndCrs,EastOutBndCrs,WestInBndCrs,WestOutBndCrs);
                        else
                            sResult = GetEastOutCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        break;
                    case "W":
                        if (IsWpt2)
                            sResult = GetWestInCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        else
                            sResult = GetWestOutCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        break;
                    case "BW":
                        if (WptCode == "N")
                        {  //No fly zone
                            if (IsWpt2)
                                sResult = GetWestInCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                            else
                                sResult = GetEastInCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        }
                        else
                        {
                            if (IsWpt2)
                                sResult = GetEastOutCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                            else
                                sResult = GetWestOutCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        }
                        break;
                    case "BE":
                        if (WptCode.ToUpper() == "N")
                        {  //No fly zone
                            if (IsWpt2)
                                sResult = GetEastInCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                            else
                                sResult = GetWestInCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        }
                        else
                        {
                            if (IsWpt2)
                                sResult = GetWestOutCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                            else
                                sResult = GetEastOutCrs(EastInBndCrs, EastOutBndCrs, WestInBndCrs, WestOutBndCrs);
                        }
                        break;
                }
                // Padding covers one and two characters, so "5" gives "005" and "45" gives "045";
                // longer text, including a course with a suffix, is left as it is.
                if (sResult.Length == 1)
                    return "00" + sResult;
                else if (sResult.Length == 2)
                    return "0" + sResult;
                return sResult;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
                return "UNK";
            }
        }

        #endregion
        /// <summary>
        /// Builds mtr_fc rows, one per route point, from the mtr table. The identifier is split
        /// into a leading number and a trailing text part for NUM_IDENTIFIER and STR_IDENTIFIER.
        /// The connection is left open for ProcessTable to close.
        /// </summary>
        private static void PopulateMTRTbl(OleDbConnection db)
        {
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from mtr");
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                var da = new OleDbDataAdapter("select * from mtr_fc", db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sClientKey, sIdent;
                string action = string.Empty;
                int iNumIdent;
                string sStrIdent, sChkVal;
                int iTst = 0;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;

                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();

                    if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                    else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                    else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        DataRow dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        // client_key is built up piece by piece: route type, identifier, point_id,
                        // country and next_pt, with sIdent reused for each part as it is also
                        // written to its own field.
                        sClientKey = dt_row["mtr_route_type"].ToString().Trim();
                        dr["Route_type"] = sClientKey;
                        sIdent = dt_row["mtr_ident"].ToString().Trim();
                        dr["ident"] = sIdent;
                        sClientKey = sClientKey + sIdent;

                        sStrIdent = "";
                        sChkVal = sIdent;
                        iTst = 0;
                        int iParsed;
                        // Characters are cut from the end until the rest parses as an integer:
                        // "123A" gives 123 and "A", and "456" gives 456 and an empty string. The
                        // identifier has to begin with digits; otherwise the cut passes the
                        // identifier length, Substring throws and the whole table ends in the
                        // catch.
                        while (!Int32.TryParse(sChkVal, out iParsed))
                        {
                            iTst = iTst + 1;
                            sStrIdent = sIdent.Substring(sIdent.Length - iTst);
                            sChkVal = sIdent.Substring(0, sIdent.Length - iTst);
                        }
                        iNumIdent = Convert.ToInt32(sChkVal);
                        dr["NUM_IDENTIFIER"] = iNumIdent;
                        dr["STR_IDENTIFIER"] = sStrIdent;
                        sIdent = dt_row["point_id"].ToString().Trim();
                        dr["point_id"] = sIdent;
                        sClientKey = sClientKey + sIdent;
                        sIdent = dt_row["country"].ToString().Trim();
                        dr["country"] = sIdent;
                        sClientKey = sClientKey + sIdent;
                        sIdent = dt_row["next_pt"].ToString().Trim();
                        dr["next_pt"] = sIdent;
                        sClientKey = sClientKey + sIdent;
                        dr["client_key"] = sClientKey;
                        
                        if (action != "D")
                        {

                            dr["seq_num"] = dt_row["SeqNo"];
                            dr["usage_cd"] = dt_row["usage"];

                            double dLeftWidth = 0;
                            double dRightWidth = 0;
                            // Widths are stored as text in Width_L and Width_R; CARTOWIDTH is 1
                            // only when both sides are present and above 5, so 6 and 8 give 1
                            // while 6 with a missing right width gives 0.
                            if (!Utilities.GetValueIsNull(dt_row["width_left"]))
                            {
                                dLeftWidth = Convert.ToInt32(dt_row["width_left"]);
                                dr["Width_L"] = dLeftWidth.ToString().Trim();
                            }

                            if (!Utilities.GetValueIsNull(dt_row["width_right"]))
                            {
                                dRightWidth = Convert.ToInt32(dt_row["width_right"]);
                                dr["Width_R"] = dRightWidth.ToString().Trim();
                            }

                            short sCartoWidth = 0;
                            if (dLeftWidth > 5 && dRightWidth > 5)
                                sCartoWidth = 1;

                            dr["CARTOWIDTH"] = sCartoWidth;

                            // dlat and dlong are trimmed text or "UNK"; the test uses the
                            // lower-case column name and the copy the upper-case one, which
                            // DataRow treats as the same column when only one spelling exists.
                            if (!Utilities.GetValueIsNull(dt_row["wgs_lat"]))
                            {
                                dr["dlat"] = dt_row["WGS_LAT"].ToString().Trim();
                            }
                            else
                            {
                                dr["dlat"] = "UNK";
                            }
                            if (!Utilities.GetValueIsNull(dt_row["wgs_long"]))
                            {
                                dr["dlong"] = dt_row["WGS_LONG"].ToString().Trim();
                            }
                            else
                            {
                                dr["dlong"] = "UNK";
                            }
                            // ALT_1, ALT_2 and effect_time are copied as trimmed text with no
                            // marker for a missing value.
                            dr["ALT_1"] = dt_row["enroute_alt_1"].ToString().Trim();
                            dr["ALT_2"] = dt_row["enroute_alt_2"].ToString().Trim();
                            dr["effect_time"] = dt_row["effect_time"].ToString().Trim();
                        }

                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
        }

        /// <summary>
        /// Builds navaids_fc rows from the navaids table, keyed by identifier, country, key code
        /// and type. nav_type picks the subtype, and for type 5 the unit letter at the end of FREQ
        /// decides between UHF and LF NDB, which also changes how freq is formatted. The connection
        /// is left open for ProcessTable to close.
        /// </summary>
        private void PopulateNavaidsTbl(OleDbConnection db)
        {
            try
            {
                DataTable datatable = AeronauticalUpdateUtilities.OpenRecordSet(db, "select * from navaids");
                if (datatable.Rows.Count == 0) { return; }
                DataTable datatable2 = new DataTable();
                bool bLFNDB;
                var da = new OleDbDataAdapter("select * from navaids_fc", db);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
                da.Fill(datatable2);
                string sClientKey;
                string action = string.Empty;
                modGlobalVars.g_pStepProg.Position = 0;
                modGlobalVars.g_pStepProg.MinRange = 0;
                modGlobalVars.g_pStepProg.MaxRange = datatable.Rows.Count;
                foreach (DataRow dt_row in datatable.Rows)
                {
                    modGlobalVars.g_pStepProg.Step();
                    modGlobalVars.g_pStepProg.Message = "Processing record " + modGlobalVars.g_pStepProg.Position.ToString() + " of " + datatable.Rows.Count.ToString();
                    if (dt_row["action"].ToString().ToUpper() == "ADD") { action = "A"; }
                    else if (dt_row["action"].ToString().ToUpper() == "DEL") { action = "D"; }
                    else if (dt_row["action"].ToString().ToUpper() == "CUR") { action = "M"; }
                    if (dt_row["action"].ToString().ToUpper() != "OLD")
                    {
                        DataRow dr = datatable2.NewRow();
                        dr["tran_code"] = action;
                        dr["nav_ident"] = dt_row["nav_ident"].ToString().Trim();
                        dr["country"] = dt_row["ctry"].ToString().Trim();
                        dr["nav_key_cd"] = dt_row["nav_key_cd"];
                        dr["nav_type"] = dt_row["nav_type"];
                        // client_key joins nav_ident, ctry, nav_key_cd and nav_type; the waypoint
                        // navflagkey and secondary_nav_key use the same four parts.
                        sClientKey = dt_row["nav_ident"].ToString().Trim() + dt_row["ctry"].ToString().Trim() + dt_row["nav_key_cd"].ToString().Trim() + dt_row["nav_type"].ToString().Trim();
                        dr["client_key"] = sClientKey;
                        //LFNDB Adjustment HERE
                        bLFNDB = false;
                        // bLFNDB was reset just above for every row, so only a type 5 row with a
                        // non-M frequency gets the low-frequency formatting.
                        if (action != "D")
                        {
                            // nav_type must convert to an integer: 1 VOR, 2 VORTAC, 3 TACAN, 4
                            // VOR_DME, 5 NDB, 7 NDB_DME, any other DME. For type 5 the last
                            // character of trimmed FREQ is tested, so "350K" is LF and "1500M" is
                            // UHF.
                            switch (Convert.ToInt32(dt_row["nav_type"]))
                            {
                                case 1:
                                    dr["fc_subtype"] = aeroNavaidsSubtype.VOR;
                                    break;
                                case 2:
                                    dr["fc_subtype"] = aeroNavaidsSubtype.VORTAC;
                                    break;
                                case 3:
                                    dr["fc_subtype"] = aeroNavaidsSubtype.TACAN;
                                    break;
                                case 4:
                                    dr["fc_subtype"] = aeroNavaidsSubtype.VOR_DME;
                                    break;
                                case 5:
                                    if (dt_row["FREQ"].ToString().Trim().Substring(dt_row["FREQ"].ToString().Trim().Length - 1, 1) == "M")
                                    {
                                        dr["fc_subtype"] = aeroNavaidsSubtype.UHF_NDB;
                                    }
                                    else
                                    {
                                        dr["fc_subtype"] = aeroNavaidsSubtype.LF_NDB;
                                        bLFNDB = true;
                                    }
                                    break;
                                case 7:
                                    dr["fc_subtype"] = aeroNavaidsSubtype.NDB_DME;
                                    break;
                                default:
                                    dr["fc_subtype"] = aeroNavaidsSubtype.DME;
                                    break;
                            }
                            if (!CheckNull(dt_row["mag_var"]))
                            {
                                dr["mag_var"] = dt_row["mag_var"].ToString().Trim();
                            }
                            else
                            {
                                dr["mag_var"] = "UNK";
                            }
                            if (!CheckNull(dt_row["slaved_var"]))
                            {
                                dr["slaved_var"] = dt_row["slaved_var"].ToString().Trim();
                            }
                            else
                            {
                                dr["slaved_var"] = "UNK";
                            }
                            if (!CheckNull(dt_row["name"]))
                            {
                                dr["name"] = dt_row["name"].ToString().Trim();
                            }
                            else
                            {
                                dr["name"] = "UNK";
                            }
                            // freq goes through FormatFrequency for navaids, with the
                            // low-frequency path for LF NDBs.
                            if (!CheckNull(dt_row["freq"]))
                            {
                                dr["freq"] = FormatFrequency(dt_row["freq"].ToString().Trim(), FeatClassName.Navaids, bLFNDB);
                            }
                            else
                            {
                                dr["freq"] = "UNK";
                            }
                            if (!CheckNull(dt_row["freq_prot"]))
                            {
                                // One leading zero is dropped from freq_prot, so "05" becomes "5"
                                // and "005" becomes "05"; other values are copied unchanged.
                                if (dt_row["freq_prot"].ToString().Trim().Substring(0, 1) == "0")
                                {
                                    dr["freq_prot"] = dt_row["freq_prot"].ToString().Trim().Substring(1, dt_row["freq_prot"].ToString().Trim().Length - 1);
                                }
                                else
                                {
                                    dr["freq_prot"] = dt_row["freq_prot"];
                                }
                            }
                            else
                            {
                                dr["freq_prot"] = "UNK";
                            }
                            // CHANNEL is stored as an integer when CHAN parses and as trimmed text
                            // otherwise, such as "17X".
                            if (!CheckNull(dt_row["chan"]))
                            {
                                int iTrans = 0;
                                if (Int32.TryParse(dt_row["CHAN"].ToString(), out iTrans))
                                    dr["CHANNEL"] = iTrans;
                                else
                                    dr["CHANNEL"] = dt_row["CHAN"].ToString().Trim();
                            }
                            else
                            {
                                dr["CHANNEL"] = "UNK";
                            }
                            if (dt_row["mult_prot"].ToString().Trim().ToUpper() == "Y")
                            {
                                dr["mult_prot"] = 1;
                            }
                            else
                            {
                                dr["mult_prot"] = 0;
                            }
                            // tacan_dme_mode is "Y" only for an exact "Y" and "X" in every other
                            // case.
                            if (dt_row["tacan_dme_mode"].ToString().Trim() == "Y")
                            {
                                dr["tacan_dme_mode"] = "Y";
                            }
                            else
                            {
                                dr["tacan_dme_mode"] = "X";
                            }
                            // paired_freq uses FreqLessTrailingZeroes with DropToOnes, so "1090"
                            // becomes "1.09"; a missing value leaves the field empty.
                            if (!CheckNull(dt_row["paired_freq"]))
                            {
                                dr["paired_freq"] = FreqLessTrailingZeroes(dt_row["paired_freq"].ToString().Trim(), FeatClassName.Navaids, true);
                            }
                            if (!CheckNull(dt_row["wgs_dlat"]))
                            {
                                dr["wgs_lat"] = modChoverUtils.FormatCoord(Convert.ToDouble(dt_row["WGS_DLAT"].ToString().Trim()), true);
                            }
                            else
                            {
                                dr["wgs_lat"] = "UNK";
                            }
                            if (!CheckNull(dt_row["wgs_dlong"]))
                            {
                                dr["wgs_long"] = modChoverUtils.FormatCoord(Convert.ToDouble(dt_row["WGS_DLONG"].ToString().Trim()), false);
                            }
                            else
                            {
                                dr["wgs_long"] = "UNK";
                            }
                            // dlat and dlong are copied for every non-delete row, even when the
                            // formatted fields above fell back to "UNK".
                            dr["dlat"] = dt_row["WGS_DLAT"].ToString().Trim();
                            dr["dlong"] = dt_row["WGS_DLONG"].ToString().Trim();
                            // voice is 0 for "N" or a missing value and 1 for any other text.
                            if (dt_row["voice"].ToString().Trim() == "N" || CheckNull(dt_row["voice"]))
                            {
                                dr["voice"] = 0;
                            }
                            else
                            {
                                dr["voice"] = 1;
                            }
                            if (dt_row["opr_hours"].ToString().Trim() == "Y")
                            {
                                dr["opr_hours"] = 1;
                            }
                            else
                            {
                                dr["opr_hours"] = 0;
                            }
                            // os maps O to 0, T to 2, F to 3, D to 4 and anything else, including
                            // a missing value, to 1.
                            if (dt_row["os"].ToString().Trim() == "O")
                            {
                                dr["out_of_srvc"] = 0;
                            }
                            else if (dt_row["os"].ToString().Trim() == "T")
                            {
                                dr["out_of_srvc"] = 2;
                            }
                            else if (dt_row["os"].ToString().Trim() == "F")
                            {
                                dr["out_of_srvc"] = 3;
                            }
                            else if (dt_row["os"].ToString().Trim() == "D")
                            {
                                dr["out_of_srvc"] = 4;
                            }
                            else
                            {
                                dr["out_of_srvc"] = 1;
                            }
                            // RNav starts at 0 and becomes 1 only for usage code R, which is
                            // written as B; the text "NULL" or any other letter leaves usage_code
                            // empty.
                            dr["RNav"] = 0;
                            if (dt_row["usage_cd"].ToString().Trim() != "NULL")
                            {
                                if (dt_row["usage_cd"].ToString().Trim().ToUpper() == "H")
                                {
                                    dr["usage_code"] = "H";
                                }
                                else if (dt_row["usage_cd"].ToString().Trim().ToUpper() == "L")
                                {
                                    dr["usage_code"] = "L";
                                }
                                else if (dt_row["usage_cd"].ToString().Trim().ToUpper() == "B")
                                {
                                    dr["usage_code"] = "B";
                                }
                                else if (dt_row["usage_cd"].ToString().Trim().ToUpper() == "T")
                                {
                                    dr["usage_code"] = "T";
                                }
                                else if (dt_row["usage_cd"].ToString().Trim().ToUpper() == "R")
                                {
                                    dr["usage_code"] = "B";
                                    dr["RNav"] = 1;
                                }
                            }
                        }
                        datatable2.Rows.Add(dr);
                    }
                }
                da.Update(datatable2);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
        }
        /// <summary>
        /// True for anything Utilities.GetValueIsNull reports as null and for text that is empty,
        /// blank, "NULL" or "&lt;NULL&gt;" in any letter case, so wherever the Populate methods
        /// call it these placeholder texts count as missing; an error is reported and gives false.
        /// </summary>
        private bool CheckNull(object oVal)
        {
            try
            {
                if (Utilities.GetValueIsNull(oVal) ||
                    oVal.ToString().ToUpper().Trim() == "NULL" ||
                    oVal.ToString().ToUpper().Trim() == "<NULL>" ||
                    oVal.ToString().ToUpper().Trim() == "")
                {
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return false;
        }

        /// <summary>
        /// Lower-cases the text and capitalises the first letter of each space-separated word, so
        /// "LAKE A FIELD" gives "Lake A Field". Two spaces in a row make an empty word whose sub[0]
        /// throws, and the catch then returns the lower-cased text.
        /// </summary>
        private static string ProperCase(string s)
        {
            try
            {
                s = s.ToLower();  // starts everything off proper
                string rs = "";  // result string, we need to modify things
                // spaces are used as break points in the string
                char[] spaceDelimeter = new char[] { ' ' };
                foreach (String sub in s.Split(spaceDelimeter))
                {
                    rs += Char.ToUpper(sub[0]);              // uppercase first char
                    rs = rs + sub.Substring(1, sub.Length - 1) + " ";
                }
                return rs.Trim();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(MethodBase.GetCurrentMethod().ReflectedType.Namespace, ex);
            }
            return s;

        }
    }
}
