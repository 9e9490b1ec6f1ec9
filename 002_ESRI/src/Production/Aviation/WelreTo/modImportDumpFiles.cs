/*
 * Imports one change table from a dump Access database into a specification database, then prunes
 * it. ImportTable empties the table's "_fc" companion over OleDb and asks ChkTableNames which name
 * the table has in the dump: the requested name first, then the older names listed in the
 * dictionary. It then drops the spec copy through Access automation, transfers the dump table in
 * under the requested name, and deletes OLD rows plus rows specific to that table type. Errors are
 * reported through ExceptionHandler and make the result false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesGDB;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop;
using Microsoft.Office.Interop.Access;
using System.Windows.Forms;
using ESRI.Production.Engine;
using System.Data.OleDb;

namespace ESRI.Production.Aviation.WelreTo
{
    [Guid("1F4F875E-139B-4ED6-A49C-DFEFE0C7A58C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class modImportDumpFiles
    {
        #region -- Member variables --

        //This dictionary with String and List<String> key-value pairs which create a dictionary of file/table names to support backward compatibilities
        private static Dictionary<string, List<string>> m_oTableNameDictionary = new Dictionary<string, List<string>>()
            { {"AIRBOUNDARYAREA",           new List<string>(){"bdry", "dbo_chg_bdry"}},
              {"LANDBOUNDARYAREA",          new List<string>(){"bdry", "dbo_chg_bdry"}},
              {"AIRPORTS",                  new List<string>(){"arpt", "dbo_chg_arpt"}},
              {"ATSROUTES",                 new List<string>(){"ats", "dbo_chg_ats"}},
              {"AVOIDANCE",                 new List<string>(){"avoidance"}},
              {"CHARTNOTES",                new List<string>(){"chart"}},
              {"HOLDINGPATTERN",            new List<string>(){"holding", "dbo_chg_holding"}},
              {"MTR",                       new List<string>(){"mtr"}},
              {"NAVAIDS",                   new List<string>(){"nav", "dbo_chg_nav"}},
              {"ORTCA",                     new List<string>(){"ORTCA"}},
              {"REFUELING",                 new List<string>(){"refueling"}},
              {"REFUELINGPOINTS",           new List<string>(){"refueling"}},
              {"SPECIALUSEAIRSPACE",        new List<string>(){"suas", "dbo_chg_suas"}},
              {"WAYPOINTS",                 new List<string>(){"wpt", "dbo_chg_wpt"}}};

        /// <summary>
        /// Shared utility object that ChkTableNames uses for every table-existence check.
        /// </summary>
        private static IAeroUtilities m_ipAeroUtilities = new ESRI.Production.Aeronautical.Engine.Utilities.AeroUtilitiesClass();
        #endregion

        #region -- Methods --

        //------------------------------------------------------------------------------
        //Summary:  Import dump file into specification db
        //------------------------------------------------------------------------------
        public static bool ImportTable(string sDb2Import, string sSpecDb, Microsoft.Office.Interop.Access.Application acApps, string sSourceTable)
        {
            // Starts as null so the catch block can tell whether a connection was ever created
            // before closing it.
            OleDbConnection pAccConn = null;
            // Stays true unless the outer catch runs or the nested wpt_mca import returns false.
            bool bRetVal = true;

            try
            {
                modGlobalVars.g_pProgDlg.Description = "Importing table into specification DB for " + sSourceTable;

                //import sourceTable into target table
                string sAccCmd;
                // sSpecDb is passed straight to OleDbConnection, so it must be a full connection
                // string. sDb2Import, by contrast, is used as a file path.
                pAccConn = new OleDbConnection(sSpecDb);
                if (pAccConn.State == System.Data.ConnectionState.Closed)
                    pAccConn.Open();

                // The companion table is emptied before the source is checked. If it does not
                // exist, this throws into the outer catch and the method returns false. For
                // example, "Airports" becomes "[Airports_fc]".
                sAccCmd = "Delete from " + QuoteTableName(sSourceTable + "_fc");
                OleDbCommand pCommand = new OleDbCommand(sAccCmd, pAccConn);
                pCommand.ExecuteNonQuery();

                //Check both table name and backward compatible names
                string sTableInDB = ChkTableNames(sSourceTable, sDb2Import);

                //If source table is found, Delete the table in spec.mdb, so the new table can be transfered
                if (sTableInDB != null)
                {
                    try
                    {
                        // Removing the old spec table lets the transfer reuse the name. A failure
                        // here, such as the table not existing yet, is ignored.
                        acApps.DoCmd.DeleteObject(AcObjectType.acTable, sSourceTable);
                    }
                    catch
                    {
                    }
                }

                // Copies the table found in the dump, possibly a legacy name such as "arpt", into
                // the spec database under sSourceTable. This is why the later queries can use the
                // requested name.
                acApps.DoCmd.TransferDatabase(AcDataTransferType.acImport, "Microsoft Access", sDb2Import, AcObjectType.acTable, sTableInDB, sSourceTable);

                pAccConn.Close();

                // The connection is reopened after the Access transfer, before the replaced table
                // is queried.
                pAccConn.Open();

                /**  delete OLD records based on type of change  **/
                sAccCmd = "Delete from " + QuoteTableName(sSourceTable) + " where action = 'OLD'";
                // Upper-casing the name makes the switch match regardless of how the caller spells
                // the table.
                string sCase = sSourceTable.ToUpper();
                switch(sCase)
                {
                    case "AIRBOUNDARYAREA":
                        // This subgroup list is the complement of the one used for
                        // LANDBOUNDARYAREA. A subgroup '10' row is therefore deleted from the air
                        // table but kept in the land table.
                        sAccCmd += " Or subgroup In ('1','2','3','10','11')";
                        break;
                    case "LANDBOUNDARYAREA":
                        // A null subgroup fails the In test, so it is removed here explicitly. In
                        // the air table such rows survive.
                        sAccCmd += " Or (Not subgroup In ('1','2','3','10','11')) Or isNull(subgroup)";
                        break;
                    case "WAYPOINTS":
                        // Waypoints with usage code G are removed along with the OLD rows.
                        sAccCmd += " Or usage_code In ('G')";

                        // This recursion ends because wpt_mca matches no case. Its result replaces
                        // bRetVal, so a failed wpt_mca import makes the whole call return false.
                        bRetVal = ImportTable(sDb2Import, sSpecDb, acApps, "wpt_mca");

                        break;
                }

                pCommand = new OleDbCommand(sAccCmd, pAccConn);
                // A failing prune is swallowed and does not change the return value.
                try
                {
                    int iResult = pCommand.ExecuteNonQuery();
                }
                catch (Exception) { }
                pAccConn.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, ex);
                modGlobalVars.g_Debugger.PrintDebug("Could not import change table: " + sSourceTable.ToUpper());
                bRetVal = false;
                // The connection is closed on failure only if it was created.
                if (pAccConn != null)
                    pAccConn.Close();
            }
            return bRetVal;
        }

        //------------------------------------------------------------------------------
        //Summary:  Wrap a table name in brackets so it is used as a single identifier
        //------------------------------------------------------------------------------
        private static string QuoteTableName(string sTableName)
        {
            // Any closing bracket is stripped so the name cannot end the identifier early. For
            // example, "a]b" becomes "[ab]".
            return "[" + sTableName.Replace("]", "") + "]";
        }

        //------------------------------------------------------------------------------
        //Summary;  Check the table name in the spec.mdb for back-compatible purposes
        //Input: table name of which you are checking existence
        //Input: database in which you check the tables' existence within
        //Output: Table name, 'Nothing' if it can't find anything
        //------------------------------------------------------------------------------
        private static string ChkTableNames(string sTable2Chk, string sDatabase)
        {
            IWorkspaceFactory pWorkspaceFactory;
            IWorkspace pWorkspace;
            IFeatureWorkspace pFWorkspace;

            try
            {
                pWorkspaceFactory = new AccessWorkspaceFactoryClass();
                // Opens the dump file as an Access geodatabase workspace so it can be searched for
                // table names.
                pWorkspace = pWorkspaceFactory.OpenFromFile(sDatabase, 0);
                pFWorkspace = pWorkspace as IFeatureWorkspace;

                //check if the input table exists
                if (m_ipAeroUtilities.Workspace_TableExists(pFWorkspace, sTable2Chk))
                    return sTable2Chk;

                //check for any alternative names, if any
                if (m_oTableNameDictionary.ContainsKey(sTable2Chk.ToUpper()))
                {
                    // Dictionary keys are upper case, so both lookups upper-case the input.
                    // "airports" finds the "AIRPORTS" entry.
                    List<string> oTableNames = m_oTableNameDictionary[sTable2Chk.ToUpper()];

                    // Alternatives are tried in list order and the first existing one wins. So
                    // "bdry" is chosen over "dbo_chg_bdry" when both are present.
                    for (int iIndex = 0; iIndex < oTableNames.Count; iIndex++)
                    {
                        if (m_ipAeroUtilities.Workspace_TableExists(pFWorkspace, oTableNames[iIndex]))
                            return oTableNames[iIndex];
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while opening or checking is reported here, and the method falls
                // through to return null.
                ExceptionHandler.HandleException(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace, ex);
            }
            // Null means neither the requested name nor any listed alternative exists in the
            // database.
            return null;
        }

        #endregion
    }
}
