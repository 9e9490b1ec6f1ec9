/*
 * Resolves GUID keys to geodatabase table and field names and opens the matching tables and
 * feature classes. The constructor fills two static name dictionaries. GetName looks up a key's
 * uppercased GUID string in the table dictionary first, then the field dictionary. GetFeatureClass
 * and GetTable join that name with the workspace's DATABASE connection value and a given owner
 * into a qualified name before opening it. GetCDRFeatureClass and GetCDRTable supply the owner and
 * workspace of AeroReferenceUtilities.ProductionDatabase. Public methods pass exceptions to
 * ExceptionHandler instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX;


namespace ESRI.Production.Aeronautical.Engine.DataAccess
{
    class AeroMLMapper : IMLMapper
    {
        /// <summary>
        /// Static, so every instance shares both maps; each new AeroMLMapper replaces them with
        /// fresh dictionaries and refills them with the same entries.
        /// </summary>
        private static Dictionary<string, string> m_oTableNamesDictionary;
        private static Dictionary<string, string> m_oFieldNamesDictionary;



        /// <summary>
        /// The dictionaries stay null until some instance has been constructed, so GetName and
        /// everything built on it depend on at least one construction first.
        /// </summary>
        public AeroMLMapper()
        {
            try
            {


                // Both dictionaries must exist before SetUpDictionaries runs, since it writes into
                // them by indexer; the indexer also means a repeated key keeps its last value
                // instead of throwing.
                m_oTableNamesDictionary = new Dictionary<string, string>();
                m_oFieldNamesDictionary = new Dictionary<string, string>();
                SetUpDictionaries();

            }
            catch (Exception ex)
            {
                // A failure here is reported but not rethrown, so the object is still created and
                // later lookups run against whatever the dictionaries hold.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Gets the CDR IFeatureClass for the specified UID key.
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public IFeatureClass GetCDRFeatureClass(UID pKey)
        {
            // Stays null when the key is null, no production database is set, its workspace is
            // null, or any step below throws.
            IFeatureClass pFeatureClass = null;

            try
            {
                //Get the database connection properties.
                IProductionDatabase pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;

                //If the input Key is not null and we have a valid database connection
                if (pKey != null && pProductionDatabase != null && pProductionDatabase.Workspace != null)
                {
                    //Open the CDR feature class.
                    pFeatureClass = GetFeatureClass(pKey, pProductionDatabase.Owner, pProductionDatabase.Workspace);

                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return pFeatureClass;
        }

        /// <summary>
        /// Gets the CDR ITable for the specified UID key.
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public ITable GetCDRTable(UID pKey)
        {
            // Same guards and defaults as GetCDRFeatureClass; only the final opening call differs.
            ITable pTable = null;

            try
            {
                //Get the database connection properties.
                IProductionDatabase pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;

                //If the input Key is not null and we have a valid database connection
                if (pKey != null && pProductionDatabase != null && pProductionDatabase.Workspace != null)
                {
                    //Open the CDR table.
                    pTable = GetTable(pKey, pProductionDatabase.Owner, pProductionDatabase.Workspace);

                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return pTable;
        }

        /// <summary>
        /// Gets the IFeatureClass for the specified UID key for the given owner and workspace connection.
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="sOwnerName"></param>
        /// <param name="pWorkspace"></param>
        /// <returns></returns>
        public IFeatureClass GetFeatureClass(UID pKey, string sOwnerName, IWorkspace pWorkspace)
        {
            // Null is returned when GetName finds no name or any step throws; for example a null
            // pKey fails at the Value access after the IUID cast and lands in the catch.
            IFeatureClass pFeatureClass = null;

            try
            {
                //Find the GUID.
                string sGUID = GuidUtilities.ConvertGUID((pKey as IUID).Value);

                //Find the database name.
                string sDatabaseName = GetDatabase(pWorkspace);

                //Find the table name.
                string sTableName = GetName(pKey);
                // GetName yields null for a GUID found in neither dictionary and an empty string
                // if its own lookup threw; both cases skip opening anything.
                if (!string.IsNullOrEmpty(sTableName))
                {
                    //Create the fully qualified table name
                    ISQLSyntax pSQLSyntax = pWorkspace as ISQLSyntax;
                    // Combines the DATABASE connection value (empty when absent), the owner and
                    // the mapped name in the qualification syntax the workspace itself defines.
                    string sQualifiedTableName = pSQLSyntax.QualifyTableName(sDatabaseName, sOwnerName, sTableName);

                    //Open the table.
                    pFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(pWorkspace, sQualifiedTableName);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }


            return pFeatureClass;
        }

        /// <summary>
        /// Gets the field index for the specified UID key for the given table.
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="pTable"></param>
        /// <returns></returns>
        public int GetFieldIndex(UID pKey, ITable pTable)
        {
            // -1 matches what ITable.FindField returns for a missing field, so callers get the
            // same value for an unmapped key, a field absent from the table, or an exception such
            // as a null pTable.
            int iFieldIndex = -1;

            try
            {
                //Find the field name.
                string sFieldName = GetName(pKey);
                if (!string.IsNullOrEmpty(sFieldName))
                {
                    //Find the field index from the table using the field name.
                    iFieldIndex = pTable.FindField(sFieldName);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return iFieldIndex;
        }

        /// <summary>
        /// Gets the Name for the specified UID key
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public string GetName(UID pKey)
        {
            // This initial value survives only when an exception is thrown before the lookups; a
            // GUID in neither dictionary comes back as null, because TryGetValue sets its out
            // argument to the default on a miss.
            string sName = "";

            try
            {
                //Find the GUID.
                string sGUID = GuidUtilities.ConvertGUID((pKey as IUID).Value);
                // The dictionary keys are stored uppercase with braces and the default comparer is
                // case-sensitive, so this uppercasing lets lowercase GUID text match; any other
                // formatting difference would still miss.
                sGUID = sGUID.ToUpper();

                // Table names are checked first; if a GUID were in both dictionaries, the table
                // name would be returned and the field name never reached.
                if (!m_oTableNamesDictionary.TryGetValue(sGUID, out sName))
                {
                    // The bool result is not used; the out value alone decides what is returned.
                    m_oFieldNamesDictionary.TryGetValue(sGUID, out sName);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return sName;
        }


        /// <summary>
        /// Gets the ITable for the specified UID key for the given owner and workspace connection.
        /// </summary>
        /// <param name="pKey"></param>
        /// <param name="sOwnerName"></param>
        /// <param name="pWorkspace"></param>
        /// <returns></returns>
        public ITable GetTable(UID pKey, string sOwnerName, IWorkspace pWorkspace)
        {
            // Stays null for an unmapped key, an exception in the outer steps, or any failure
            // inside the inner open.
            ITable pTable = null;

            try
            {
                //Find the GUID.
                string sGUID = GuidUtilities.ConvertGUID((pKey as IUID).Value);

                //Find the database name.
                string sDatabaseName = GetDatabase(pWorkspace);

                //Find the table name.
                string sTableName = GetName(pKey);
                if (!string.IsNullOrEmpty(sTableName))
                {
                    //Create the fully qualified table name
                    ISQLSyntax pSQLSyntax = pWorkspace as ISQLSyntax;
                    string sQualifiedTableName = pSQLSyntax.QualifyTableName(sDatabaseName, sOwnerName, sTableName);

                    //Open the table.
                    try
                    {
                        // The empty catch around this call takes every error from opening, so a
                        // table that cannot be opened yields null without reaching
                        // ExceptionHandler, unlike failures in the steps before it.
                        pTable = GeodatabaseUtilities.Workspace_OpenTable(pWorkspace, sQualifiedTableName);
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Errors from the name lookup, database lookup or qualification reach this
                // handler; errors from opening the table do not.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return pTable;
        }



        //PRIVATE:-------------------------------------------------------
        /// <summary>
        /// Sets up the internal dictionaries.
        /// </summary>
        private void SetUpDictionaries()
        {
            //Add table names to the Dictionary.
            m_oTableNamesDictionary["{BE76F638-16F6-4B66-9A72-F134823E4916}"] = "ADHP";
            // Table GUID keys mapped to unqualified table names; GetFeatureClass and GetTable hand
            // these to QualifyTableName, so each must match the stored name of the table in the
            // geodatabase.
            m_oTableNamesDictionary["{96ADB2F4-2E1C-4455-9A8A-DCC2AB5D5CB1}"] = "ATSRoute";
            m_oTableNamesDictionary["{CB526194-997F-43D4-9EBA-AEE779C81D35}"] = "AirBoundaryArea";
            m_oTableNamesDictionary["{49177522-4C94-4A97-BD4A-0AB21C9E3057}"] = "AirBoundaryLine";
            m_oTableNamesDictionary["{5E0AC7AA-67BD-4258-B480-C34E6A5DE578}"] = "Airspace";
            m_oTableNamesDictionary["{DFBC3D69-8607-40F4-843D-435A080EB032}"] = "plts_CartoException";
            m_oTableNamesDictionary["{EA969D70-A78F-44C0-9EB0-025F5967CB47}"] = "PN_ExtractionQuery";
            m_oTableNamesDictionary["{8C523D13-6A7D-4454-9308-1E7FDD186391}"] = "ChartNotes";
            m_oTableNamesDictionary["{D6F94904-E117-4EC5-A5FB-9B7697E77469}"] = "Contour";
            m_oTableNamesDictionary["{7F32CE16-672F-46F7-AC0F-D4B012D213BC}"] = "DesignatedPoint";
            m_oTableNamesDictionary["{BA4F1B7E-B6C5-42D1-92F6-82F8311C4AEF}"] = "HoldingPattern";
            m_oTableNamesDictionary["{99C897F8-B8D1-4289-A42A-A2E23143DA84}"] = "MTRPoint";
            m_oTableNamesDictionary["{2149A424-98B0-464E-8192-C5FC48FBA4D9}"] = "MTRSegment";
            m_oTableNamesDictionary["{E7C603B6-E3D6-470F-8959-8377785F80BE}"] = "plts_MapsheetsMaintainedLUT";
            m_oTableNamesDictionary["{984E656E-0F86-47A0-B804-3508509CCC7A}"] = "plts_ModelVersion";
            m_oTableNamesDictionary["{452810E5-367B-4406-8F5C-B778C4D98674}"] = "MultiAirBoundaryAreas";
            m_oTableNamesDictionary["{1143DE8F-D41F-4A80-A5A1-88C0746E0EB5}"] = "MultiNavaids";
            m_oTableNamesDictionary["{356071AD-8C8D-4160-BE29-7A10A7853005}"] = "NavaidComponent";
            m_oTableNamesDictionary["{74021222-67FB-43D2-8DD4-07EE3C582617}"] = "Navaids";
            m_oTableNamesDictionary["{FB19BE58-00D6-4098-8FB0-73500EE3BA4A}"] = "Notes";
            m_oTableNamesDictionary["{12C7904C-AF5B-4181-8F25-F5B82ADDCC22}"] = "Avoidance";
            m_oTableNamesDictionary["{2B891647-0CC0-46B0-AB17-68FB85A28C91}"] = "FacilityFormingRadial";
            m_oTableNamesDictionary["{2F850B5C-2952-429B-B079-2C6BD533038B}"] = "RefuelingTrack";
            m_oTableNamesDictionary["{6CA7C72C-42A8-40A1-937C-5047FA67ED50}"] = "RefuelingPoint";
            m_oTableNamesDictionary["{F26BF338-0A9C-4FC9-84B1-91E13683BF56}"] = "SpecialUseAirspace";
            m_oTableNamesDictionary["{5EFCA943-4445-4678-9A47-51651AAA2999}"] = "SpotHeight";
            m_oTableNamesDictionary["{78DCF949-90BC-4FD7-AE00-4DBC3F8AEF4E}"] = "ProcedureLeg";
            m_oTableNamesDictionary["{A9A39576-F494-49F7-BCD6-BA2B2A8723FF}"] = "ProcedureLeg_C";



            //Field names
            m_oFieldNamesDictionary["{7A76491E-923A-45D4-ABAF-A58CD28C11B4}"] = "CartoAngle_Val";
            // Field GUID keys mapped to field names, consulted by GetName only after the table
            // lookup misses and then passed by GetFieldIndex to ITable.FindField.
            m_oFieldNamesDictionary["{51F046C2-5E99-49E4-9C0F-D4B41E105E86}"] = "Channel_Txt";
            m_oFieldNamesDictionary["{041E82AB-C6B1-4BC2-9E33-BDF668545B74}"] = "ChartType_Code";
            m_oFieldNamesDictionary["{28E8C710-DA06-47BE-803F-2DDBE657271F}"] = "ClientKey_Id";
            m_oFieldNamesDictionary["{6E0A71A3-EF6E-4A44-8062-3602C073AC7C}"] = "CollocatedFSS";
            m_oFieldNamesDictionary["{28C16D63-5057-4B39-8B85-236BEB59DDE4}"] = "DMEStyle_Code";
            m_oFieldNamesDictionary["{DD47126E-7172-4BD6-9E6B-57A6EA1AC375}"] = "DesignPntMCA_Code";
            m_oFieldNamesDictionary["{0A1B8A13-D1FF-46F0-8B57-E628AE897261}"] = "DesignPntMRA_Code";
            m_oFieldNamesDictionary["{DCDF6953-C3B7-48D3-A941-FB4585B1B296}"] = "Direction_Code";
            m_oFieldNamesDictionary["{2B285BB1-5B97-499D-8416-05FF862817A0}"] = "EndDesigPntAnnoStyle_Code";
            m_oFieldNamesDictionary["{727F1C83-639C-451C-A0A5-D16D375E8A15}"] = "FeatureClass";
            m_oFieldNamesDictionary["{1228D2EE-F5CD-452D-A4C0-58462C65E381}"] = "FeatureID";
            m_oFieldNamesDictionary["{0802DF7C-DBA2-4766-8A99-397B76B6FBA4}"] = "FlagAngle_Val";
            m_oFieldNamesDictionary["{2D684BA4-6DE5-4239-A7C3-A73EAFEDF822}"] = "FlagColor_Code";
            m_oFieldNamesDictionary["{65090FBF-3407-4006-811A-BF81AA284A8E}"] = "FlagType_Code";
            m_oFieldNamesDictionary["{F29DDCDE-C48A-4E79-92AD-0AD746A30895}"] = "Flt_level";
            m_oFieldNamesDictionary["{9476C275-CC35-4CDC-ABF4-E775092695AD}"] = "Frequency_Val";
            m_oFieldNamesDictionary["{9DABCCEA-E9C9-4F27-A03B-3CCD67ABF3B2}"] = "FrequencyClass_Code";
            m_oFieldNamesDictionary["{CF65D97F-6488-48CF-A5AE-5C3C9FAB712D}"] = "GFID";
            m_oFieldNamesDictionary["{2DD273E2-9F12-40DA-9BD2-2DB9658C6533}"] = "ICAO_Txt";
            m_oFieldNamesDictionary["{622871FD-0AB7-461F-BF30-CD82468D38CF}"] = "inclusion_note";
            m_oFieldNamesDictionary["{F29CE537-6A3A-4865-B574-7C8A1E5D1ED8}"] = "IsVisible";
            m_oFieldNamesDictionary["{13C96C01-FFFE-4444-82B2-0C72C5D3F672}"] = "LabelStatus_Code";
            m_oFieldNamesDictionary["{EBDCDBC7-B453-4022-BD6D-84D7050CE14B}"] = "LastMod_Date";
            m_oFieldNamesDictionary["{CB295071-571A-4EAE-A2C4-43F18606232D}"] = "Lat_Txt";
            m_oFieldNamesDictionary["{00E0FB3F-DEE1-4C52-9FB6-38ADE36D9B7B}"] = "Length_Val";
            m_oFieldNamesDictionary["{1DA98037-CC7C-4FAC-84AA-48E304174BEF}"] = "Level_Code";
            m_oFieldNamesDictionary["{87C97B4C-863B-4FEA-B86F-C87E5FDE1074}"] = "Long_Txt";
            m_oFieldNamesDictionary["{38ABBAE1-672E-45C0-9A26-554DCED10EE8}"] = "MapId_Txt";
            m_oFieldNamesDictionary["{29CB2DCF-5915-443C-B639-A4778B7495C0}"] = "MapsheetId_Txt";
            m_oFieldNamesDictionary["{2AF06ECD-9ED6-4DE8-8C56-F159AFE07EA9}"] = "Master_Id";
            m_oFieldNamesDictionary["{2E21EB49-E967-4786-BF3B-E9600D91A990}"] = "MileageBreakdown_Code";
            m_oFieldNamesDictionary["{E94A7E17-7EF4-40B4-84B8-437B2021FE84}"] = "ModelRevision_Val";
            m_oFieldNamesDictionary["{83E9B61F-7C83-48DA-8C82-4846881BF2E4}"] = "nav_ident";
            m_oFieldNamesDictionary["{F16A15E5-26F1-4C32-A9DD-2C4814DAA061}"] = "Product";
            m_oFieldNamesDictionary["{5CDCC5BE-CEC0-4A33-908D-ADCA3F0DE481}"] = "ReferenceClass_Txt";
            m_oFieldNamesDictionary["{25C4A6FC-1D02-458D-AD02-F3E708B350E5}"] = "ReferenceFeature_Id";
            m_oFieldNamesDictionary["{0A3C9311-6808-4339-94ED-9807D1A76C87}"] = "Replication_Id";
            m_oFieldNamesDictionary["{BD51C685-ECA8-4064-A1D7-95D1366BCB36}"] = "SQLQuery";
            m_oFieldNamesDictionary["{EC1B4069-976E-4D19-B1E6-4C5CAFB82483}"] = "StartDesigPntAnnoStyle_Code";
            m_oFieldNamesDictionary["{7D0C8DDC-8BDD-45A7-9262-705C05A74E9A}"] = "suas_level";
            m_oFieldNamesDictionary["{7B8C27CD-AC7B-4365-8E07-93DA61D63F26}"] = "Type_Code";
            m_oFieldNamesDictionary["{5E8077B0-0E27-4EBB-BC80-CE7ACAE145DA}"] = "Version_Txt";
            m_oFieldNamesDictionary["{22A9AD3A-44AC-4E67-A8EE-1B7D9A5F5447}"] = "wpt_ident";
            m_oFieldNamesDictionary["{A5D64717-6489-4894-B7CA-815FBB809E17}"] = "CartoModified_Code";
            m_oFieldNamesDictionary["{651F229D-FACA-46A0-A008-87FB30FED34D}"] = "AnnoSizeChange";
            m_oFieldNamesDictionary["{F5DF6F0A-9AC9-4CE5-A298-732CCC387873}"] = "Scale";
            m_oFieldNamesDictionary["{CA573525-E3D3-4B97-BD67-ECD103EE6856}"] = "special_exclusion";
            m_oFieldNamesDictionary["{D1AFE90D-BD2D-41FE-BE45-726147C84EF3}"] = "MapDestinationHide";
            m_oFieldNamesDictionary["{FE4D1881-89D5-4DCA-8531-373B00D15025}"] = "HPEntry_Code";
            m_oFieldNamesDictionary["{51577301-027C-401D-A367-A24B53234D12}"] = "Course_Val";
            m_oFieldNamesDictionary["{D962AD11-E51A-4AC7-AF8F-0A477851A948}"] = "DirTurn_Code";
        }
               

        /// <summary>
        /// Returns the value of the workspace connection property named DATABASE in any letter
        /// case, or an empty string when the workspace, its properties or that entry is missing.
        /// </summary>
        private string GetDatabase(IWorkspace pWorkspace)
        {
            string sName = "";

            try
            {
                if (pWorkspace != null && pWorkspace.ConnectionProperties != null)
                {
                    object pKeys;
                    object pValues;

                    IPropertySet pPropertySet = pWorkspace.ConnectionProperties;
                    // GetAllProperties returns names and values as two parallel object arrays, so
                    // one index pairs each name with its value.
                    pPropertySet.GetAllProperties(out pKeys, out pValues);

                    System.Array pKeyArray = pKeys as System.Array;
                    System.Array pValueArray = pValues as System.Array;

                    // The loop does not stop at a match, so if more than one name matched after
                    // uppercasing, for example Database and DATABASE, the last one's value would
                    // win.
                    for (int i = 0; i < pKeyArray.Length; i++)
                    {
                        if (pKeyArray.GetValue(i).ToString().ToUpper() == "DATABASE")
                        {
                            // ToString throws on a null value; the catch then reports it and
                            // whatever sName already held is returned.
                            sName = pValueArray.GetValue(i).ToString();
                        }
                    }
                }

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return sName;
        }
    }
}
