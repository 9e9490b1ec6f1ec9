using System;
using System.Collections.Generic;
using System.Linq;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Helpers that read rows through configured table relationships into nested AeroElementData
    /// trees, read field values with defaults and register fields in the element catalog.
    /// </summary>
    public static class ElementDataUtilities
    {
        /// <summary>
        /// Method to populate data based on specified Table name and query (A recursive method to navigate to all related tables)
        /// </summary>
        /// <param name="ipWorkspace">Workspace</param>
        /// <param name="sTableName">Input Table name to use in all processing logic</param>
        /// <param name="sQuery">Query to use on the input table</param>
        /// <param name="ipTables">List of all UI element reference tables</param>
        /// <param name="ipRelationships">List of all UI element reference relationships</param>
        /// <returns>A list of input AeroElementData</returns>
        public static List<AeroElementData> PopulateData(IWorkspace ipWorkspace, string sTableName, string sQuery, List<IAeroUIElementTable> ipTables, List<IAeroUIElementRelationShip> ipRelationships, string sPostFixClause = null)
        {
            List<AeroElementData> ipElementDataList = new List<AeroElementData>();

            // Any exception is passed to ExceptionHandler and the rows gathered so far are
            // returned, so a failure deep in a child table yields a partial list rather than an
            // error to the caller.
            try
            {
                //Get the reference table
                IAeroUIElementTable ipUITable = ipTables.FirstOrDefault(o => o.Name.ToLower() == sTableName.ToLower());
                // An unknown table name is not an error: the method returns an empty list.
                if (ipUITable != null)
                {
                    ITable ipTable = GetTable(ipWorkspace, ipUITable);
                    // The UI table is initialized with the opened table before its fields are read
                    // for each row; if GetTable returned null this receives null.
                    ipUITable.Initialize(ipTable);

                    //Get all the relationship that has the current table as the Source Table
                    List<IAeroUIElementRelationShip> ipAllChildrenRelationShipList = ipRelationships.Where(o => o.SourceTable.Name.ToLower() == ipUITable.Name.ToLower()).ToList();

                    //Get all the data from the table based on query
                    IQueryFilter ipQueryFilter = new QueryFilter();
                    // A null or empty query selects every row of the table.
                    ipQueryFilter.WhereClause = sQuery;
                    if (!String.IsNullOrEmpty(sPostFixClause))
                    {
                        ((IQueryFilterDefinition)ipQueryFilter).PostfixClause = sPostFixClause;
                    }
                    // The cursor is recycling, so each row is consumed by the AeroElementData
                    // constructor before NextRow is called again.
                    ICursor ipCursor = ipTable.Search(ipQueryFilter, true);
                    IRow ipRow = ipCursor.NextRow();
                    while (ipRow != null)
                    {
                        //Create the rowdata class and add it to the list
                        AeroElementData ipElmData;

                        // Table names are compared case-insensitively here and in every lookup, so
                        // configured names need not match the geodatabase casing.
                        if (ipUITable.Name.ToLower() == "ProcedureLeg".ToLower())
                        {
                            //Special case, leg geometry calculated in the class AeroProfileProcedureLegData
                            ipElmData = new AeroProfileProcedureLegData(ipRow, ipUITable.Name, ipUITable.GetAllFields());
                        }
                        else
                        {
                            ipElmData = new AeroElementData(ipRow, ipUITable.Name, ipUITable.GetAllFields());
                        }

                        //For each child table get the child records and add it in child row data class
                        foreach (IAeroUIElementRelationShip ipRelationship in ipAllChildrenRelationShipList)
                        {
                            // Initialize is called again for every parent row, because a
                            // relationship builds its destination, query and post-fix clause from
                            // that row's values; they must be read only after this call.
                            ipRelationship.Initialize(ipElmData, ipTables, ipWorkspace);
                            // A relationship that leaves no destination or no query after
                            // initializing is skipped, so a parent row may have no children of
                            // that kind.
                            if (ipRelationship.DestinationTable != null && !String.IsNullOrEmpty(ipRelationship.SQLQuery))
                            {
                                string SQLQuery = ipRelationship.SQLQuery;
                                // Recursion follows the relationships of the child table in turn;
                                // a cycle in the configured relationships would recurse without
                                // end.
                                List<AeroElementData> ipChildRowList = PopulateData(ipWorkspace, ipRelationship.DestinationTable.Name, SQLQuery, ipTables, ipRelationships, ipRelationship.PostFixClause);
                                foreach (AeroElementData ipChildRow in ipChildRowList)
                                {
                                    ipElmData.AddRelatedData(ipChildRow);
                                }
                            }
                        }

                        ipElementDataList.Add(ipElmData);
                        ipRow = ipCursor.NextRow();
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("ElementDataUtilities", ex);
            }

            return ipElementDataList;
        }

        /// <summary>
        /// Opens the table as a plain table or as a feature class according to the UI table type;
        /// any failure returns null.
        /// </summary>
        public static ITable GetTable(IWorkspace ipWorkspace, IAeroUIElementTable ipUITable)
        {
            try
            {
                // This dataset type is computed but not used by the branches below.
                esriDatasetType oDatasetType = (ipUITable.TableType == aeroUIElementTableType.aeroUIETTTable) ? esriDatasetType.esriDTTable : esriDatasetType.esriDTFeatureClass;
                string sTableName = ipUITable.Name;
                if (ipUITable.TableType == aeroUIElementTableType.aeroUIETTTable)
                {
                    return WorkspaceUtilities.Workspace_OpenTable(ipWorkspace, sTableName);
                }
                else
                {
                    // Feature classes are returned through their ITable interface so both kinds
                    // are searched the same way.
                    return WorkspaceUtilities.Workspace_OpenFeatureClass(ipWorkspace, sTableName) as ITable;
                }
            }
            catch (Exception ex)
            {
            }
            return null;

        }

        /// <summary>
        /// Returns the field's updated value cast to T, or the default when the field is missing,
        /// null or DBNull; a failed cast returns default(T), not the supplied default.
        /// </summary>
        public static T GetFieldValue<T>(AeroElementData oElementData, string sFieldName, object oDefault = null) 
        {
            try
            {
                if (oElementData != null)
                {
                    AeroFieldData oFieldData = oElementData.GetFieldData(sFieldName);
                    object oValue = null;
                    if (oFieldData != null)
                    {
                        oValue = oFieldData.UpdatedValue;
                    }
                    // Example: GetFieldValue<int>(data, "X", 5) returns 5 when X is DBNull, and 0
                    // when X holds a string, because the cast fails.
                    oDefault = ((oValue == null) || (oValue == DBNull.Value)) ? oDefault : oValue;
                }

                //Set the default value
                return (oDefault != null) ? (T)oDefault : default(T);
            }
            catch
            { 
                //Nothing to do. Return the default
            }
            //Return the default
            return default(T);
        }

        /// <summary>
        /// Unlike GetFieldValue, DBNull is returned as is; only a missing field or a null value
        /// falls back to the default.
        /// </summary>
        public static object GetFieldValueAsObject(AeroElementData oElementData, string sFieldName, object oDefault = null)
        {
            object oValue = null;
            try
            {
                if (oElementData != null)
                {
                    AeroFieldData oFieldData = oElementData.GetFieldData(sFieldName);
                    if (oFieldData != null)
                    {
                        oValue = oFieldData.UpdatedValue;
                    }
                }
            }
            catch
            {
                //Nothing to do. Return the default
            }

            //Return the value
            return (oValue == null) ? oDefault : oValue;
        }

        /// <summary>
        /// Method to register elemen catalog source information based on the row data
        /// </summary>
        /// <param name="sMapid">Map portion of mapid</param>
        /// <param name="oElementDataList">List of Element Data</param>
        /// <param name="sElementName">Element Name. Ex TerminalProcedure</param>
        /// <param name="oElementType">Element Type (ElementObject, ElementStyle etc)</param>
        public static void RegisterWithElementCatalog(string sMapid, List<AeroElementData> oElementDataList, string sElementName, aeroCDElementType oElementType)
        {
            try
            {
                //Nothing to do if there is no production database
                if (AeroReferenceUtilities.ProductionDatabase == null)
                { return; }

                //The mapid needs at least four tokens
                List<string> ipMapIDTokens = sMapid.Split(":".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList<string>();
                // Example: "a:b:c:d:e" yields five tokens and the common mapid "a::b::c::d"; empty
                // tokens from doubled colons are dropped before counting.
                if (ipMapIDTokens.Count < 4)
                {
                    return;
                }

                string sCommonMapid = String.Join("::", ipMapIDTokens.Take(4).ToArray());
                //Get the Aeronautical environment component
                IAeronauticalPDEnvironment ipAeroProduction = AeroReferenceUtilities.ProductionDatabase.FindComponentByName(ProductionMappingConstants.AeronauticalPDEnvironmentName) as IAeronauticalPDEnvironment;
                if (ipAeroProduction != null)
                {
                    IElementCatalogManager ipEleCatalogManager = ipAeroProduction.ElementCatalogManager;
                    if (ipEleCatalogManager != null)
                    {
                        // The production database is saved once, after all entries of the whole
                        // tree are added.
                        RegisterElementDataWithElementCatalog(sCommonMapid, oElementDataList, sElementName, oElementType, ipEleCatalogManager);
                        //Save to Catalog
                        AeroReferenceUtilities.ProductionDatabase.Save(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("ElementDataUtilities", ex);
            }
        }

        /// <summary>
        /// Adds one catalog entry per non-GFID field of each record, keyed by the record's GFID,
        /// then recurses into related records.
        /// </summary>
        private static void RegisterElementDataWithElementCatalog(string sMapid, List<AeroElementData> ipElementDataList, string sElementName, aeroCDElementType oElementType, IElementCatalogManager ipEleCatalogManager)
        {
            foreach (AeroElementData ipElementData in ipElementDataList)
            {
                //Get the GFID which will be GFID parameter to correlate element with its shape
                AeroFieldData ipFieldGFID = ipElementData.GetFieldData("GFID");
                // Records without a GFID value add no entries themselves, but their related
                // records are still visited below.
                if (ipFieldGFID != null && ipFieldGFID.FieldValue != null)
                {
                    foreach (AeroFieldData oFieldData in ipElementData.FieldDataList)
                    {
                        //Skip GFID field
                        if (oFieldData.FieldName.ToLower() != "GFID".ToLower())
                        {
                            // A failed entry is ignored so the remaining fields and records are
                            // still registered.
                            try
                            {
                                ipEleCatalogManager.AddEntry(sMapid, ipFieldGFID.FieldValue.ToString(), oFieldData.FieldName, ipElementData.FeatureClassName, sElementName, oElementType);
                            }
                            catch (Exception ex)
                            { }
                        }
                    }
                }

                // Nested records are registered under the same mapid, element name and type as the
                // top record.
                RegisterElementDataWithElementCatalog(sMapid, ipElementData.RelatedData, sElementName, oElementType, ipEleCatalogManager);
            }
        }

        /// <summary>
        /// Method to populate data based on specified Table name and query (A simple and efficient method to fetch related data)
        /// </summary>
        /// <param name="ipWorkspace">Workspace</param>
        /// <param name="sTableName">Input Table name to use in all processing logic</param>
        /// <param name="sQuery">Query to use on the input table</param>
        /// <param name="ipTables">List of all UI element reference tables</param>
        /// <param name="ipRelationships">List of all UI element reference relationships</param>
        /// <returns></returns>
        public static List<AeroElementData> PopulateData2(IWorkspace ipWorkspace, string sTableName, string sQuery, List<IAeroUIElementTable> ipTables, List<IAeroUIElementRelationShip> ipRelationships, string sPostFixClause = null)
        {
            // Reads all parent rows first and then runs one IN query per relationship, instead of
            // one query per parent row.
            List<AeroElementData> ipElementDataList = new List<AeroElementData>();

            try
            {
                //Get the reference table
                IAeroUIElementTable ipUITable = ipTables.FirstOrDefault(o => o.Name.ToLower() == sTableName.ToLower());
                if (ipUITable != null)
                {
                    ITable ipTable = GetTable(ipWorkspace, ipUITable);
                    ipUITable.Initialize(ipTable);

                    //Get all the relationship that has the current table as the Source Table
                    List<IAeroUIElementRelationShip> ipAllRelationShipList = ipRelationships.Where(o => o.SourceTable.Name.ToLower() == ipUITable.Name.ToLower()).ToList();

                    //Get all the data from the table based on query
                    IQueryFilter ipQueryFilter = new QueryFilter();
                    ipQueryFilter.WhereClause = sQuery;
                    if (!String.IsNullOrEmpty(sPostFixClause))
                    {
                        ((IQueryFilterDefinition)ipQueryFilter).PostfixClause = sPostFixClause;
                    }
                    ICursor ipCursor = ipTable.Search(ipQueryFilter, true);
                    IRow ipRow = ipCursor.NextRow();
                    while (ipRow != null)
                    {
                        //Create the rowdata class and add it to the list
                        AeroElementData ipElmData = new AeroElementData(ipRow, ipUITable.Name, ipUITable.GetAllFields());
                        ipElementDataList.Add(ipElmData);
                        ipRow = ipCursor.NextRow();
                    }

                    // Relationships here use only their source and destination fields; SQLQuery
                    // and Initialize are not used.
                    foreach (IAeroUIElementRelationShip ipRelationship in ipAllRelationShipList)
                    {
                        List<string> ipValues = new List<string>();
                        if (ipRelationship.SourceField.FieldType == aeroUIElementFieldType.aeroUIEFTString)
                        {
                            // String keys are quoted with embedded single quotes doubled;
                            // duplicates are removed to keep the IN list short.
                            ipValues = ipElementDataList.Where(o => o.GetFieldData(ipRelationship.SourceField.Name).FieldValue != null).Select(o => String.Format("'{0}'", o.GetFieldData(ipRelationship.SourceField.Name).FieldValue.ToString().Replace("'", "''"))).Distinct().ToList();
                        }
                        else
                        {
                            // Rows with a null source value are left out of the IN list.
                            ipValues = ipElementDataList.Where(o => o.GetFieldData(ipRelationship.SourceField.Name).FieldValue != null && !(o.GetFieldData(ipRelationship.SourceField.Name).FieldValue is DBNull)).Select(o => String.Format("{0}", o.GetFieldData(ipRelationship.SourceField.Name).FieldValue.ToString())).Distinct().ToList();
                        }

                        // With no parent rows the IN list would be empty, so no child query is
                        // made.
                        if (ipRelationship.DestinationTable != null && ipValues.Count() > 0)
                        {
                            string sQueryChild = String.Format("{0} IN ({1})", ipRelationship.DestinationField.Name, (String.Join(",", ipValues.ToArray())));
                            // Children are loaded with PopulateData, so their own relationships
                            // are followed row by row.
                            List<AeroElementData> ipDestinationRowData = PopulateData(ipWorkspace, ipRelationship.DestinationTable.Name, sQueryChild, ipTables, ipRelationships, ipRelationship.PostFixClause);
                            foreach (AeroElementData ipRow1 in ipElementDataList)
                            {
                                object oKeyValue = ipRow1.GetFieldData(ipRelationship.SourceField.Name).FieldValue;
                                if (oKeyValue == null)
                                {
                                    continue;
                                }
                                string sValue = oKeyValue.ToString();
                                // Children are matched to parents by comparing string forms of the
                                // two key fields.
                                List<AeroElementData> ipDestinationRowDataSubset = ipDestinationRowData.Where(o => o.GetFieldData(ipRelationship.DestinationField.Name).FieldValue.ToString() == sValue).ToList<AeroElementData>();
                                if (ipDestinationRowDataSubset != null)
                                {
                                    foreach (AeroElementData ipDestinationRow1 in ipDestinationRowDataSubset)
                                    {
                                        ipRow1.AddRelatedData(ipDestinationRow1);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("ElementDataUtilities", ex);
            }

            return ipElementDataList;
        }

    }
}
