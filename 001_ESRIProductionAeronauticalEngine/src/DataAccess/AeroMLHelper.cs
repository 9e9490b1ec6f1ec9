using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.DataAccess
{
    /// <summary>
    /// Class for retrieving AERO table information from the MasterList
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
	internal class AeroMLHelper
    {
        #region Member Declaration

        /// <summary>
        /// Dictionary that stores Aero database Table names and their UIDs
        /// </summary>
        private static Dictionary<AeroPDTableNames, UIDClass> m_oTableNamesDictionary;

        /// <summary>
        /// Dictionary that stores Aero database Field names and their UIDs
        /// </summary>
        private static Dictionary<AeroPDFieldNames, UIDClass> m_oFieldNamesDictionary;

        /// <summary>
        /// Master List Mapper
        /// </summary>
        private static IMLMapper m_ipMLMapper;

        #endregion

        #region Constructor

        /// <summary>
        /// Static constructor
        /// </summary>
        static AeroMLHelper()
        {
            // Every failure during set-up is caught here, so the type never fails to load. If the
            // mapper cannot be built, it stays null and every public method below returns its
            // default (null, -1 or false) instead of throwing.
            try
            {   //Initialize
                // The mapper is created before the dictionaries on purpose. If its constructor
                // throws, both dictionaries stay null. That is still harmless, because every
                // public method tests m_ipMLMapper for null before it looks anything up.
                m_ipMLMapper = new AeroMLMapper();
                m_oTableNamesDictionary = new Dictionary<AeroPDTableNames, UIDClass>();
                // Both dictionaries must exist before SetUpDictionaries runs, because it writes
                // into them through the indexer.
                m_oFieldNamesDictionary = new Dictionary<AeroPDFieldNames, UIDClass>();

                //Set up the dictionaries
                SetUpDictionaries();
            }
            catch (Exception ex)
            {
                // An exception raised halfway through SetUpDictionaries leaves the dictionaries
                // partly filled. Enums without an entry then simply resolve to a null UID.
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Static method to return an AERO feature class. Should only
        /// be called from AeroGDBUtilities and assumes the Geodatabase
        /// workspace has been set in the utility class
        /// </summary>
        /// <param name="enumAeroGDBTableName">ENUM of table to return an IFeatureClass object to</param>
        /// <returns>IFeatureClass object or null if Table name does not exist in TableName dictionary 
        /// or error occurs</returns>
        public static IFeatureClass GetAeroPDFeatureClass(AeroPDTableNames enumAeroGDBTableName)
        {
            // This stays null when the guard fails, when the enum has no UID or when the mapper
            // throws.
            IFeatureClass pFeatureClass = null;

            try
            {
                // This guard requires the product library, the production database and both of
                // their workspaces, the environment and the mapper. If any one is missing, null is
                // returned without consulting the master list.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.ProductionDatabase != null && AeroReferenceUtilities.ProductionDatabase.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    // The "as" cast yields null rather than throwing when the UID is absent, so a
                    // table enum that was never registered ends in a null return.
                    UID ipUID = GetTableUID(enumAeroGDBTableName) as UID;

                    if (ipUID != null)
                    {
                        // The lookup goes through the production database ("CDR") side of the
                        // mapper. That is why the guard above also demands ProductionDatabase and
                        // its workspace.
                        pFeatureClass = m_ipMLMapper.GetCDRFeatureClass(ipUID);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return pFeatureClass;
        }

        /// <summary>
        /// Static method to return an AERO table. Should only
        /// be called from AeroGDBUtilities and assumes the Geodatabase
        /// workspace has been set in the utility class
        /// </summary>
        /// <param name="enumAeroGDBTableName">ENUM of table to return an ITable object to</param>
        /// <returns>ITable object or null if Table name does not exist in TableName dictionary 
        /// or error occurs</returns>
        public static ITable GetAeroPDTable(AeroPDTableNames enumAeroGDBTableName)
        {
            // This stays null when the guard fails, when the enum has no UID or when the mapper
            // throws.
            ITable pTable = null;

            try
            {
                // This is the same guard as in GetAeroPDFeatureClass. The production database must
                // be set, because the mapper resolves the table there.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.ProductionDatabase != null && AeroReferenceUtilities.ProductionDatabase.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    UID ipUID = GetTableUID(enumAeroGDBTableName) as UID;

                    if (ipUID != null)
                    {
                        // Unlike GetTable, no owner or workspace is passed. The mapper uses the
                        // production database it already knows.
                        pTable = m_ipMLMapper.GetCDRTable(ipUID);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return pTable;
        }

        /// <summary>
        /// Static method to return an AERO Feature class object. Assumes the AERO Geodatabase
        /// workspace has has been set in the utility class
        /// </summary>
        /// <param name="enumAeroGDBTableName">ENUM of table to return ITable object to</param>
        /// <param name="strOwner">Database owner</param>
        /// <param name="ipWorkspace">Database workspace</param>
        /// <returns>Feature Class object or null if Table name does not exist in TableName dictionary 
        /// or error occurs</returns>
        public static IFeatureClass GetFeatureClass(AeroPDTableNames enumAeroGDBTableName, string strOwner, IWorkspace ipWorkspace)
        {
            // This stays null on any failed check or exception. There is no separate error signal.
            IFeatureClass pFeatureClass = null;

            try
            {
                // This guard does not test ProductionDatabase, because the caller supplies the
                // workspace to read from. Only the product library, the environment and the mapper
                // are needed to turn the UID into a name.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    UID ipUID = GetTableUID(enumAeroGDBTableName) as UID;

                    if (ipUID != null)
                    {
                        // strOwner and ipWorkspace are passed through unchecked. Whatever the
                        // mapper does with a null owner or workspace, any exception it raises is
                        // caught below and turned into a null result.
                        pFeatureClass = m_ipMLMapper.GetFeatureClass(ipUID, strOwner, ipWorkspace);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return pFeatureClass;
        }

        /// <summary>
        /// Static method to return an AERO table object. Assumes the AERO Geodatabase
        /// workspace has has been set in the utility class
        /// </summary>
        /// <param name="enumAeroGDBTableName">ENUM of table to return ITable object to</param>
        /// <param name="strOwner">Database owner</param>
        /// <param name="ipWorkspace">Database workspace</param>
        /// <returns>Table object or null if Table name does not exist in TableName dictionary 
        /// or error occurs</returns>
        public static ITable GetTable(AeroPDTableNames enumAeroGDBTableName, string strOwner, IWorkspace ipWorkspace)
        {
            // This stays null on any failed check or exception.
            ITable ipTable = null;

            try
            {
                // This mirrors GetFeatureClass: the production database is not required, because
                // the workspace comes from the caller.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    UID ipUID = GetTableUID(enumAeroGDBTableName) as UID;

                    if (ipUID != null)
                    {
                        // On success this is the table in ipWorkspace under strOwner, not
                        // necessarily the one in the production database.
                        ipTable = m_ipMLMapper.GetTable(ipUID, strOwner, ipWorkspace);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return ipTable;
        }

        /// <summary>
        /// Static method to return the index of a field in an AERO table. Should only
        /// be called from AeroGDBUtilities and assumes the Geodatabase
        /// workspace has been set in the utility class. If the table or field
        /// name does not exist a -1 value is returned.
        /// </summary>
        /// <param name="enumAeroGDBFieldName">ENUM of field that index is returned for</param>
        /// <param name="ipTable">The ITable that is being evaluated for the existence 
        /// of a particular Aero field name.</param>
        /// <returns>Index of the field or -1 if the table or field names do not exist or an 
        /// error occurs</returns>
        public static int GetTableFieldIndex(AeroPDFieldNames enumAeroGDBFieldName, ITable ipTable)
        {
            // -1 is kept as the "not found" value whether the field enum is unregistered, the
            // table is null, the guard fails or an exception occurs. Callers must test for it
            // before they index into a row.
            int intIndex = -1;

            try
            {
                // Field lookups do not require the production database, because the index is read
                // from the ITable that was passed in.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    UID ipUID = GetFieldUID(enumAeroGDBFieldName) as UID;

                    // A null table is rejected here rather than passed to the mapper. That is how
                    // GetFeatureClassFieldIndex copes with a null feature class.
                    if (ipUID != null && ipTable != null)
                    {
                        // The index is whatever the mapper returns for ipTable. It is only valid
                        // for that table's field set and may differ between tables.
                        intIndex = m_ipMLMapper.GetFieldIndex(ipUID, ipTable);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return intIndex;
        }

        /// <summary>
        /// Static method to return the index of a field in an AERO feature class. Should only
        /// be called from AeroGDBUtilities and assumes the Geodatabase
        /// workspace has been set in the utility class. If the table or field
        /// name does not exist a -1 value is returned.
        /// </summary>
        /// <param name="enumAeroGDBFieldName">ENUM of field that index is returned for</param>
        /// <param name="ipFeatureClass">The Feature Class that is being evaluated for the existence 
        /// of a particular Aero field name.</param>
        /// <returns>Index of the field or -1 if the table or field names do not exist or an 
        /// error occurs</returns>
        public static int GetFeatureClassFieldIndex(AeroPDFieldNames enumAeroGDBFieldName, IFeatureClass ipFeatureClass)
        {
            // A feature class is also an ITable, so the shared lookup is reused. A null
            // ipFeatureClass becomes a null ITable and returns -1.
            return GetTableFieldIndex(enumAeroGDBFieldName, ipFeatureClass as ITable);
        }

        /// <summary>
        /// Static method to retrieve the field name in the master list given the enum
        /// </summary>
        /// <param name="enumAeroGDBFieldName">ENUM of field to retrieve a name for</param>
        /// <returns>string with field name found in the Field Name dictionary if it 
        /// exists or null otherwise</returns>
        public static string GetFieldName(AeroPDFieldNames enumAeroGDBFieldName)
        {
            // This stays null when the field enum is unregistered or any prerequisite is missing.
            string strFieldName = null;

            try
            {
                // Names come from the master list alone, so the production database is not
                // required here.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    UID ipUID = GetFieldUID(enumAeroGDBFieldName) as UID;

                    if (ipUID != null)
                    {
                        // Fields and tables share one GetName call on the mapper. Only the
                        // dictionary the UID came from decides which kind of name is returned.
                        strFieldName = m_ipMLMapper.GetName(ipUID);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return strFieldName;
        }

        /// <summary>
        /// Static method to retrieve the table name in the master list given the enum
        /// </summary>
        /// <param name="enumAeroGDBTableName">ENUM of table to retrieve a name for</param>
        /// <returns>string with table name found in the Table Name dictionary if it 
        /// exists or null otherwise</returns>
        public static string GetTableName(AeroPDTableNames enumAeroGDBTableName)
        {
            // This stays null when the table enum is unregistered or any prerequisite is missing.
            string strTableName = null;

            try
            {
                // This is the same guard as GetFieldName. A table name can be resolved even when
                // no production database is open.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    UID ipUID = GetTableUID(enumAeroGDBTableName) as UID;

                    if (ipUID != null)
                    {
                        // The name returned here is what DoesCDRTableExist looks up in the
                        // production database.
                        strTableName = m_ipMLMapper.GetName(ipUID);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return strTableName;
        }

        /// <summary>
        /// Static method to determine if an Aero table is editable. Assumes the AERO Geodatabase
        /// workspace and is pointed at the dictionary workspace has has been set in the utility class
        /// </summary>
        /// <param name="enumAeroPDTableName">Aero Table enum</param>
        /// <returns>true if table is editable and false otherwise</returns>
        public static bool IsEditable(AeroPDTableNames enumAeroPDTableName)
        {
            // false is the answer both when the table cannot be opened and when an error occurs. A
            // false result does not show that the table exists.
            bool bEditable = false;

            try
            {
                // No guard of its own is needed. GetAeroPDTable already requires the production
                // database and returns null when anything is missing.
                ITable ipTable = GetAeroPDTable(enumAeroPDTableName);

                if (ipTable != null)
                {
                    // Editability is judged on the table object opened from the production
                    // database, not on the name.
                    bEditable = GeodatabaseUtilities.Table_IsEditable(ipTable);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return bEditable;
        }

        /// <summary>
        /// Static method to determine if an Aero table exists in the production database. Assumes the AERO Geodatabase
        /// workspace has been set in the utility class
        /// </summary>
        /// <param name="enumAeroPDTableName">Aero Table enum</param>
        /// <returns>true if table exists and false otherwise</returns>
        public static bool DoesCDRTableExist(AeroPDTableNames enumAeroPDTableName)
        {
            // The result stays false when the guard fails, when the name cannot be resolved or
            // when the lookup throws.
            bool bExists = false;

            try
            {
                // Both the master list and the production database are needed: the first turns the
                // enum into a name, the second is searched for it.
                if (AeroReferenceUtilities.ProductLibrary != null && AeroReferenceUtilities.ProductLibrary.Workspace != null && AeroReferenceUtilities.ProductionDatabase != null && AeroReferenceUtilities.ProductionDatabase.Workspace != null && AeroReferenceUtilities.PLEnvironment != null && m_ipMLMapper != null)
                {
                    string strTableName = GetTableName(enumAeroPDTableName);

                    // A null name means the enum is unregistered or the name lookup failed. An
                    // empty name cannot be searched for, so both return false at once.
                    if (string.IsNullOrEmpty(strTableName))
                        return false;

                    // The existence check is done by name only, in the production database. A
                    // table held under another owner or workspace is not considered.
                    bExists = AeroReferenceUtilities.ProductionDatabase.TableExists(strTableName);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return bExists;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Method to set up the dictionaries that store the table names and UIDs and
        /// the field names and UIDs
        /// </summary>
        private static void SetUpDictionaries()
        {
            //Table dictionary
            // The two production database classes the aviation add-in asks for by these names (its FSS process).
            m_oTableNamesDictionary[AeroPDTableNames.NAVAIDS] = GuidUtilities.ConvertStringToUID("{74021222-67FB-43D2-8DD4-07EE3C582617}");
            m_oTableNamesDictionary[AeroPDTableNames.ChartNotes] = GuidUtilities.ConvertStringToUID("{8C523D13-6A7D-4454-9308-1E7FDD186391}");
            m_oTableNamesDictionary[AeroPDTableNames.tTAXIWAYHOLDSHORTLINEL] = GuidUtilities.ConvertStringToUID("{BE76F638-16F6-4b66-9A72-F134823E4916}");
            // Entries are assigned through the indexer rather than Add. A repeated enum key
            // therefore replaces the earlier UID instead of throwing, and the last assignment
            // wins.
            m_oTableNamesDictionary[AeroPDTableNames.tTAXIWAYHOLDPOSITIONP] = GuidUtilities.ConvertStringToUID("{96ADB2F4-2E1C-4455-9A8A-DCC2AB5D5CB1}");
            m_oTableNamesDictionary[AeroPDTableNames.tTAXIWAYHOLDINGPOSITIONP] = GuidUtilities.ConvertStringToUID("{CB526194-997F-43d4-9EBA-AEE779C81D35}");
            m_oTableNamesDictionary[AeroPDTableNames.tBUILDINGP] = GuidUtilities.ConvertStringToUID("{49177522-4C94-4a97-BD4A-0AB21C9E3057}");
            m_oTableNamesDictionary[AeroPDTableNames.tBUILDINGA] = GuidUtilities.ConvertStringToUID("{5E0AC7AA-67BD-4258-B480-C34E6A5DE578}");
            m_oTableNamesDictionary[AeroPDTableNames.tGATEP] = GuidUtilities.ConvertStringToUID("{DFBC3D69-8607-40f4-843D-435A080EB032}");
            m_oTableNamesDictionary[AeroPDTableNames.tOBSTACLEP] = GuidUtilities.ConvertStringToUID("{EA969D70-A78F-44c0-9EB0-025F5967CB47}");
            m_oTableNamesDictionary[AeroPDTableNames.tOBSTACLEL] = GuidUtilities.ConvertStringToUID("{8C523D13-6A7D-4454-9308-1E7FDD186391}");
            m_oTableNamesDictionary[AeroPDTableNames.tOBSTACLEA] = GuidUtilities.ConvertStringToUID("{D6F94904-E117-4ec5-A5FB-9B7697E77469}");
            m_oTableNamesDictionary[AeroPDTableNames.tAPRONAREAA] = GuidUtilities.ConvertStringToUID("{7F32CE16-672F-46f7-AC0F-D4B012D213BC}");
            m_oTableNamesDictionary[AeroPDTableNames.tHOLDINGPOSITIONINGLINEL] = GuidUtilities.ConvertStringToUID("{BA4F1B7E-B6C5-42d1-92F6-82F8311C4AEF}");
            m_oTableNamesDictionary[AeroPDTableNames.tNOPARKINGAREAA] = GuidUtilities.ConvertStringToUID("{99C897F8-B8D1-4289-A42A-A2E23143DA84}");
            m_oTableNamesDictionary[AeroPDTableNames.tAPRONL] = GuidUtilities.ConvertStringToUID("{2149A424-98B0-464e-8192-C5FC48FBA4D9}");
            m_oTableNamesDictionary[AeroPDTableNames.tCENTERLINEL] = GuidUtilities.ConvertStringToUID("{E7C603B6-E3D6-470F-8959-8377785F80BE}");
            m_oTableNamesDictionary[AeroPDTableNames.tLANDINGDECISIONPOINTP] = GuidUtilities.ConvertStringToUID("{984E656E-0F86-47a0-B804-3508509CCC7A}");
            m_oTableNamesDictionary[AeroPDTableNames.tLANDINGTHRESHOLDP] = GuidUtilities.ConvertStringToUID("{452810E5-367B-4406-8F5C-B778C4D98674}");
            m_oTableNamesDictionary[AeroPDTableNames.tRUNWAYINTERSECTIONL] = GuidUtilities.ConvertStringToUID("{1143DE8F-D41F-4a80-A5A1-88C0746E0EB5}");
            m_oTableNamesDictionary[AeroPDTableNames.tTAXIWAYINTERSECTIONP] = GuidUtilities.ConvertStringToUID("{356071AD-8C8D-4160-BE29-7A10A7853005}");
            m_oTableNamesDictionary[AeroPDTableNames.tRUNWAYINTERSECTIONP] = GuidUtilities.ConvertStringToUID("{74021222-67FB-43d2-8DD4-07EE3C582617}");
            m_oTableNamesDictionary[AeroPDTableNames.tAPRONMARKINGINGROUNDP] = GuidUtilities.ConvertStringToUID("{FB19BE58-00D6-4098-8FB0-73500EE3BA4A}");
            m_oTableNamesDictionary[AeroPDTableNames.tAERODROMEMARKINGINGROUNDP] = GuidUtilities.ConvertStringToUID("{12C7904C-AF5B-4181-8F25-F5B82ADDCC22}");
            m_oTableNamesDictionary[AeroPDTableNames.tAERODROMELIGHTINGPOINTP] = GuidUtilities.ConvertStringToUID("{2B891647-0CC0-46b0-AB17-68FB85A28C91}");
            m_oTableNamesDictionary[AeroPDTableNames.tAPRONLIGHTINGP] = GuidUtilities.ConvertStringToUID("{2F850B5C-2952-429b-B079-2C6BD533038B}");
            m_oTableNamesDictionary[AeroPDTableNames.tAPRONMARKINGINGROUNDA] = GuidUtilities.ConvertStringToUID("{6CA7C72C-42A8-40a1-937C-5047FA67ED50}");
            m_oTableNamesDictionary[AeroPDTableNames.tAERODROMESURVEYPOINTS] = GuidUtilities.ConvertStringToUID("{F26BF338-0A9C-4fc9-84B1-91E13683BF56}");
            m_oTableNamesDictionary[AeroPDTableNames.tAERODROMESURVEYTIEPOINTS] = GuidUtilities.ConvertStringToUID("{5EFCA943-4445-4678-9A47-51651AAA2999}");
            m_oTableNamesDictionary[AeroPDTableNames.tGATEA] = GuidUtilities.ConvertStringToUID("{78DCF949-90BC-4fd7-AE00-4DBC3F8AEF4E}");
            m_oTableNamesDictionary[AeroPDTableNames.tAERODROMEMARKINGINGROUNDA] = GuidUtilities.ConvertStringToUID("{A9A39576-F494-49f7-BCD6-BA2B2A8723FF}");

            //Field Dictionary
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDSHORTLINELSHAPE] = GuidUtilities.ConvertStringToUID("{7A76491E-923A-45d4-ABAF-A58CD28C11B4}");
            // Field UIDs are stored separately from table UIDs. A field enum is only ever resolved
            // through GetFieldUID, never through the table dictionary.
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDSHORTLINELTYPE] = GuidUtilities.ConvertStringToUID("{51F046C2-5E99-49e4-9C0F-D4B41E105E86}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDSHORTLINELSECURITY] = GuidUtilities.ConvertStringToUID("{041E82AB-C6B1-4bc2-9E33-BDF668545B74}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDSHORTLINELLIGHTINGISAVAILABLE] = GuidUtilities.ConvertStringToUID("{28E8C710-DA06-47be-803F-2DDBE657271F}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDSHORTLINELGUID] = GuidUtilities.ConvertStringToUID("{6E0A71A3-EF6E-4a44-8062-3602C073AC7C}");
            m_oFieldNamesDictionary[AeroPDFieldNames.BUILDINGAACCURACY] = GuidUtilities.ConvertStringToUID("{28C16D63-5057-4b39-8B85-236BEB59DDE4}");
            m_oFieldNamesDictionary[AeroPDFieldNames.BUILDINGAALTITUDE] = GuidUtilities.ConvertStringToUID("{DD47126E-7172-4bd6-9E6B-57A6EA1AC375}");
            m_oFieldNamesDictionary[AeroPDFieldNames.GATEPSHAPE] = GuidUtilities.ConvertStringToUID("{0A1B8A13-D1FF-46f0-8B57-E628AE897261}");
            m_oFieldNamesDictionary[AeroPDFieldNames.GATEPTYPE] = GuidUtilities.ConvertStringToUID("{DCDF6953-C3B7-48d3-A941-FB4585B1B296}");
            m_oFieldNamesDictionary[AeroPDFieldNames.GATEPSECURITY] = GuidUtilities.ConvertStringToUID("{2B285BB1-5B97-499d-8416-05FF862817A0}");
            m_oFieldNamesDictionary[AeroPDFieldNames.GATEPLIGHTINGISAVAILABLE] = GuidUtilities.ConvertStringToUID("{727F1C83-639C-451c-A0A5-D16D375E8A15}");
            m_oFieldNamesDictionary[AeroPDFieldNames.GATEPACCURACY] = GuidUtilities.ConvertStringToUID("{1228D2EE-F5CD-452d-A4C0-58462C65E381}");
            m_oFieldNamesDictionary[AeroPDFieldNames.GATEPID] = GuidUtilities.ConvertStringToUID("{0802DF7C-DBA2-4766-8A99-397B76B6FBA4}");
            m_oFieldNamesDictionary[AeroPDFieldNames.OBSTACLEPCONDITION] = GuidUtilities.ConvertStringToUID("{2D684BA4-6DE5-4239-A7C3-A73EAFEDF822}");
            m_oFieldNamesDictionary[AeroPDFieldNames.OBSTACLEPREFERENCEID] = GuidUtilities.ConvertStringToUID("{65090FBF-3407-4006-811A-BF81AA284A8E}");
            m_oFieldNamesDictionary[AeroPDFieldNames.OBSTACLEPSHAPE] = GuidUtilities.ConvertStringToUID("{F29DDCDE-C48A-4e79-92AD-0AD746A30895}");
            m_oFieldNamesDictionary[AeroPDFieldNames.OBSTACLEPLOCALAIRSPACESTATUS] = GuidUtilities.ConvertStringToUID("{9476C275-CC35-4cdc-ABF4-E775092695AD}");
            m_oFieldNamesDictionary[AeroPDFieldNames.OBSTACLEPLIGHTINGISAVAILABLE] = GuidUtilities.ConvertStringToUID("{9DABCCEA-E9C9-4f27-A03B-3CCD67ABF3B2}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONAREAASURFACETYPE] = GuidUtilities.ConvertStringToUID("{CF65D97F-6488-48cf-A5AE-5C3C9FAB712D}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONAREAACLASSIFICATION] = GuidUtilities.ConvertStringToUID("{2DD273E2-9F12-40da-9BD2-2DB9658C6533}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONAREAANAME] = GuidUtilities.ConvertStringToUID("{622871FD-0AB7-461f-BF30-CD82468D38CF}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONAREAANATURE] = GuidUtilities.ConvertStringToUID("{F29CE537-6A3A-4865-B574-7C8A1E5D1ED8}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDINGPOSITIONINGLINELSHAPE] = GuidUtilities.ConvertStringToUID("{13C96C01-FFFE-4444-82B2-0C72C5D3F672}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDINGPOSITIONINGLINELSURFACETYPE] = GuidUtilities.ConvertStringToUID("{EBDCDBC7-B453-4022-BD6D-84D7050CE14B}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDINGPOSITIONINGLINELLIGHTINGISAVAILABLE] = GuidUtilities.ConvertStringToUID("{CB295071-571A-4eae-A2C4-43F18606232D}");
            m_oFieldNamesDictionary[AeroPDFieldNames.HOLDINGPOSITIONINGLINELGUID] = GuidUtilities.ConvertStringToUID("{00E0FB3F-DEE1-4c52-9FB6-38ADE36D9B7B}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLIGHTINGPDESIGNATOR] = GuidUtilities.ConvertStringToUID("{1DA98037-CC7C-4fac-84AA-48E304174BEF}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLIGHTINGPTYPE] = GuidUtilities.ConvertStringToUID("{87C97B4C-863B-4fea-B86F-C87E5FDE1074}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLIGHTINGPID] = GuidUtilities.ConvertStringToUID("{38ABBAE1-672E-45C0-9A26-554DCED10EE8}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLATITUDE] = GuidUtilities.ConvertStringToUID("{29CB2DCF-5915-443c-B639-A4778B7495C0}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLONGITUDE] = GuidUtilities.ConvertStringToUID("{2AF06ECD-9ED6-4de8-8C56-F159AFE07EA9}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLIDENTIFIER] = GuidUtilities.ConvertStringToUID("{2E21EB49-E967-4786-BF3B-E9600D91A990}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPDESIGNATORNUMBER] = GuidUtilities.ConvertStringToUID("{E94A7E17-7EF4-40b4-84B8-437B2021FE84}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPNUMBER] = GuidUtilities.ConvertStringToUID("{83E9B61F-7C83-48da-8C82-4846881BF2E4}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPLATITUDE] = GuidUtilities.ConvertStringToUID("{F16A15E5-26F1-4c32-A9DD-2C4814DAA061}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPLONGITUDE] = GuidUtilities.ConvertStringToUID("{5CDCC5BE-CEC0-4a33-908D-ADCA3F0DE481}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLWIDTH] = GuidUtilities.ConvertStringToUID("{25C4A6FC-1D02-458d-AD02-F3E708B350E5}");
            m_oFieldNamesDictionary[AeroPDFieldNames.NOPARKINGAREAAGUID] = GuidUtilities.ConvertStringToUID("{0A3C9311-6808-4339-94ED-9807D1A76C87}");
            m_oFieldNamesDictionary[AeroPDFieldNames.NOPARKINGAREAAAREASIZE] = GuidUtilities.ConvertStringToUID("{BD51C685-ECA8-4064-A1D7-95D1366BCB36}");
            m_oFieldNamesDictionary[AeroPDFieldNames.NOPARKINGAREAANAME] = GuidUtilities.ConvertStringToUID("{EC1B4069-976E-4d19-B1E6-4C5CAFB82483}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLSURFACETYPE] = GuidUtilities.ConvertStringToUID("{7D0C8DDC-8BDD-45a7-9262-705C05A74E9A}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPACCURACY] = GuidUtilities.ConvertStringToUID("{7B8C27CD-AC7B-4365-8E07-93DA61D63F26}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPALTITUDE] = GuidUtilities.ConvertStringToUID("{5E8077B0-0E27-4ebb-BC80-CE7ACAE145DA}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPHEIGHTUOM20] = GuidUtilities.ConvertStringToUID("{22A9AD3A-44AC-4e67-A8EE-1B7D9A5F5447}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLLEFTEDGELIGHTINGPAPRONAIDSERVICE] = GuidUtilities.ConvertStringToUID("{A5D64717-6489-4894-B7CA-815FBB809E17}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLSHAPE] = GuidUtilities.ConvertStringToUID("{651F229D-FACA-46A0-A008-87FB30FED34D}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPAPRONAIDSERVICE] = GuidUtilities.ConvertStringToUID("{F5DF6F0A-9AC9-4ce5-A298-732CCC387873}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPNUMBER] = GuidUtilities.ConvertStringToUID("{CA573525-E3D3-4b97-BD67-ECD103EE6856}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPDESIGNATORNUMBER] = GuidUtilities.ConvertStringToUID("{D1AFE90D-BD2D-41fe-BE45-726147C84EF3}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPALTITUDE] = GuidUtilities.ConvertStringToUID("{FE4D1881-89D5-4dca-8531-373B00D15025}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPLATITUDE] = GuidUtilities.ConvertStringToUID("{51577301-027C-401d-A367-A24B53234D12}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPLONGITUDE] = GuidUtilities.ConvertStringToUID("{D962AD11-E51A-4ac7-AF8F-0A477851A948}");
            m_oFieldNamesDictionary[AeroPDFieldNames.APRONLRIGHTEDGELIGHTINGPACCURACY] = GuidUtilities.ConvertStringToUID("{F29CE537-6A3A-4865-B574-7C8A1E5D1ED8}");
        }

        /// <summary>
        /// Retrieve a UID (as an IUID) given a Aero Table enum
        /// </summary>
        /// <param name="enumAeroGDBTableName">ENUM of the table you want to retrieve the name for</param>
        /// <returns>IUID</returns>
        private static IUID GetTableUID(AeroPDTableNames enumAeroGDBTableName)
        {
            // This stays null when the enum has no entry. Callers treat a null UID as "not
            // configured" and skip the mapper call.
            IUID pUID = null;

            try
            {
                UIDClass pUIDClass;
                // TryGetValue is used so that an enum missing from the dictionary sets pUIDClass
                // to null rather than throwing KeyNotFoundException. The return value is not
                // needed, because null already carries that meaning.
                m_oTableNamesDictionary.TryGetValue(enumAeroGDBTableName, out pUIDClass);
                // UIDClass is assigned directly to the IUID return type. The public callers then
                // cast it back with "as UID".
                pUID = pUIDClass;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return pUID;
        }

        /// <summary>
        /// Retrieve a UID (as an IUID) given a Aero Field enum
        /// </summary>
        /// <param name="enumAeroGDBFieldName">ENUM of the Field you want to retrieve the name for</param>
        /// <returns>IUID</returns>
        private static IUID GetFieldUID(AeroPDFieldNames enumAeroGDBFieldName)
        {
            // This stays null when the field enum has no entry in the field dictionary.
            IUID pUID = null;

            try
            {
                UIDClass pUIDClass;
                // As with tables, a missing key yields null instead of an exception.
                m_oFieldNamesDictionary.TryGetValue(enumAeroGDBFieldName, out pUIDClass);
                pUID = pUIDClass;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeroMLHelper).Namespace, ex);
            }

            return pUID;
        }

        #endregion
    }
}
