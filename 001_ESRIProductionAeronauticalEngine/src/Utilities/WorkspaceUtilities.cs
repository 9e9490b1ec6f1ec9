/*
 * Static helpers around ArcObjects geodatabase access: reading and writing row values with
 * defaults, loading and saving persisted objects in blob fields, resolving table and versioned
 * view names, mapping field names to indices, and building lists from cursors. Many methods catch
 * failures, pass them to the engine exception handler and return '', false, null, a default or an
 * empty list instead of throwing. GetFieldIndices produces the index maps that GetValue,
 * ReviewerRecord and GetDataList consume, and a negative index in such a map stands for a missing
 * field. Opening tables and feature classes is delegated to one shared utility object created in
 * the static constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    internal static class WorkspaceUtilities
    {
        /// <summary>
        /// One instance shared by every caller. It is created once, before the class is first used,
        /// and serves all the Workspace_* lookups.
        /// </summary>
        private static IAeroUtilities m_ipAeroUtilties;

        static WorkspaceUtilities()
        {
            m_ipAeroUtilties = new AeroUtilitiesClass();
        }

        #region needed here
        /// <summary>
        /// Returns the dataset name without database or owner qualifiers. File and local workspaces
        /// already give a bare name; remote ones are parsed. A null dataset or workspace returns
        /// ''.
        /// </summary>
        public static string GetDatasetLessUser(IDataset ipDataset) {
            string toReturn = "";
            try
            {
                if (ipDataset != null && ipDataset.Workspace != null)
                {
                    switch (ipDataset.Workspace.Type)
                    {
                        case esriWorkspaceType.esriFileSystemWorkspace:
                        case esriWorkspaceType.esriLocalDatabaseWorkspace:
                            toReturn = ipDataset.Name;
                            break;
                        // Only the table part is kept; the database and owner outputs are
                        // discarded.
                        case esriWorkspaceType.esriRemoteDatabaseWorkspace:
                            string strDbName = "";
                            string strOwnerName = "";
                            ParseFullTableName(ipDataset,out strDbName,out strOwnerName,out toReturn);
                            break;
                        default:
                            // Any other workspace type throws here, and the catch below reports
                            // it, so the result stays ''.
                            throw new InvalidEnumValueException("esriWorkspaceType", (int)ipDataset.Workspace.Type);
                    }
                }
            }
            catch (System.Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
            return toReturn;
        }

        /// <summary>
        /// Every output starts as '' and stays that way when the dataset, workspace or name is
        /// missing, when the workspace does not implement ISQLSyntax, or when parsing throws.
        /// </summary>
        public static void ParseFullTableName(IDataset ipDataset, out string strDbName, out string strOwnerName, out string strTableName)
        {
            strDbName = "";
            strOwnerName = "";
            strTableName = "";
            try {
                if (ipDataset != null && ipDataset.Workspace != null && !String.IsNullOrEmpty(ipDataset.Name))
                {
                    if (ipDataset.Workspace as ISQLSyntax != null)
                        ((ISQLSyntax)ipDataset.Workspace).ParseTableName(ipDataset.Name, out strDbName, out strOwnerName, out strTableName);
                }
            }
            catch (System.Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
            
        }

        /// <summary>
        /// For a null table, or one that does not implement IDatasetEditInfo, the 'as' cast yields
        /// null and the property access throws; the handler is called and false is returned.
        /// </summary>
        public static bool IsEditable(ITable ipTable)
        {
            bool test = false;
            try
            {
                test = (ipTable as IDatasetEditInfo).CanEdit;
            }
            catch (System.Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
            return test;
        }

        /// <summary>
        /// Reads a field with a fallback. A negative index, as GetFieldIndices stores for a missing
        /// field, never touches the row, so ipRow may be null in that case.
        /// </summary>
        public static T GetValue<T>(IRow ipRow, int iIndex, object oDefault = null)
        {
            if (iIndex < 0){
                // oDefault is null unless the caller gave one; then default(T) is returned.
                return (oDefault != null ? (T)oDefault : default(T));
            }else{
                // This read sits outside the try, so a null row or an out-of-range index raises to
                // the caller.
                object value = ipRow.get_Value(iIndex);
                try{
                    // The cast is an unboxing conversion and needs the exact stored type. A field
                    // holding a boxed int read as GetValue<long> throws and falls through to
                    // default(T), and oDefault is ignored on that path.
                    return ((value != null && value != DBNull.Value) ? (T)value :( oDefault != null? (T)oDefault : default(T)));
                }catch{

                }
                return default(T);
            }
        }

        /// <summary>
        /// Same fallback rule as GetValue, applied to a property set. If GetProperty throws,
        /// oDefault or default(T) is returned; if the cast fails, default(T) is returned.
        /// </summary>
        public static T GetPropertyValue<T>(IPropertySet ipPropertySet, string sPropertyName, object oDefault = null)
        {
            try
            {
                object value = ipPropertySet.GetProperty(sPropertyName);
                try
                {
                    return ((value != null && value != DBNull.Value) ? (T)value : (oDefault != null ? (T)oDefault : default(T)));
                }catch
                {
                }
            }catch{
                return (oDefault != null ? (T)oDefault : default(T));
            }
           
            return default(T);
        }
        #endregion
        #region plts specific
        /// <summary>
        /// Rebuilds a stored statement by loading the blob field's stream into a new
        /// PLTSSQLStatementClass. A field that is not a blob stream, or fails to load, is reported
        /// and gives null.
        /// </summary>
        public static IPLTSSQLStatement GetPLTSSqlStatement(IRow ipRow, int iIndex)
        {
            try {
                IMemoryBlobStream ipMemoryBlobStream = ipRow.get_Value(iIndex) as IMemoryBlobStream;
                IPersistStream value = new PLTSSQLStatementClass();
                value.Load((IStream)ipMemoryBlobStream);
                return (IPLTSSQLStatement)value;
            }catch(Exception ex){
                ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
            return null;
        }

        #endregion
        #region Persist Style Stuff
        /// <summary>
        /// Reads a persisted object of whatever class the stream records and returns it as
        /// IPersist, or null after reporting a failure.
        /// </summary>
        public static IPersist GetPersistValue(IRow ipRow, int iIndex)
        {
            try
            {
                IMemoryBlobStream ipMemoryBlobStream = ipRow.get_Value(iIndex) as IMemoryBlobStream;
                // Rewinds first, since an IStream is read from its current position and a stream
                // read earlier would otherwise start partway through its data.
                SystemUtilities.Stream_SeekStreamToBeginning((IStream)ipMemoryBlobStream);
                IObjectStream ipObjectStream = new ObjectStreamClass();
                ipObjectStream.Stream = (IStream)ipMemoryBlobStream;
                IPersist ipPersist = null;
                object value = new object();
                value = ipPersist;
                // LoadObject needs the IPersist interface identifier, taken here from the GUID of
                // the interop type.
                Guid iidPersist = System.Runtime.InteropServices.Marshal.GenerateGuidForType(typeof(IPersist));
                ipPersist = ipObjectStream.LoadObject(ref iidPersist, value) as IPersist;                
                return ipPersist;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Unlike the other blob readers, this one has no try block. A null return means the field
        /// is not a blob stream, while load failures raise to the caller.
        /// </summary>
        public static IPropertySet GetPropset(IRow row, int idx)
        {
            IMemoryBlobStream memoryBlobStream = row.get_Value(idx) as IMemoryBlobStream;
            if (memoryBlobStream == null)
                return null;

            // duplicate the memblobstream - otherwise the propset does not get loaded properly
            object obj;
            ((IMemoryBlobStreamVariant)memoryBlobStream).ExportToVariant(out obj);

            IMemoryBlobStream memoryBlobStream2 = new MemoryBlobStreamClass();
            ((IMemoryBlobStreamVariant)memoryBlobStream2).ImportFromVariant(obj);

            IPersistStream persistStream = new PropertySetClass();

            persistStream.Load((IStream)memoryBlobStream2);
            return persistStream as IPropertySet;
        }

        /// <summary>
        /// Serialises ipPersist into a new memory blob and puts it in the field. ipPersist must
        /// implement IPersistStream, or the cast throws and is reported. Save is passed 0, so the
        /// object's dirty flag is not cleared. The row is only set, not stored; persisting it is
        /// left to the caller.
        /// </summary>
        public static void SetPersistValue(IRow ipRow, int iIndex, IPersist ipPersist)
        {
            try
            {
                IMemoryBlobStream ipMemoryBlobStream = new MemoryBlobStreamClass();
                IPersistStream ipPersistStream = (IPersistStream)ipPersist;
                ipPersistStream.Save((IStream)ipMemoryBlobStream, 0);
                IPersistStreamHelper ipPersistStreamHelper = new PersistStreamHelperClass();

                ipRow.set_Value(iIndex, ipMemoryBlobStream);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
        }
        #endregion
        #region versions

        /// <summary>
        /// Points the database session at the workspace's version by running the DBMS-specific
        /// set_current_version procedure under the dataset owner's schema. Returns false for a DBMS
        /// other than Oracle or PostgreSQL, and when any step throws. Every other path, including
        /// those where no SQL runs at all, ends in true.
        /// </summary>
        public static bool ExecuteSetCurrentVersion(IDataset ipDataset)
        {
            bool test = false;
            try
            {
                if (ipDataset != null)
                {
                    IWorkspace ipWorkspace = ipDataset.Workspace;
                    if (ipWorkspace != null)
                    {
                        esriWorkspaceType eType = ipWorkspace.Type;
                        if (eType == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                        {
                            IVersionedWorkspace ipVersionedWorkspace = ipWorkspace as IVersionedWorkspace;
                            if (ipVersionedWorkspace != null)
                            {
                                IVersion ipVersion = ipVersionedWorkspace as IVersion;
                                if (ipVersion != null)
                                {
                                    string sVersionName = ipVersion.VersionName;
                                    IVersion ipDefaultVersion = ipVersionedWorkspace.DefaultVersion;
                                    if (ipDefaultVersion != null)
                                    {
                                        string sDefaultVersionName = ipDefaultVersion.VersionName;
                                        string strTableName, strDbName, strOwnerName;
                                        ISQLSyntax ipSQLSyntax = ipVersionedWorkspace as ISQLSyntax;
                                        if (ipSQLSyntax != null)
                                        {
                                            ipSQLSyntax.ParseTableName(ipDataset.Name, out strDbName, out strOwnerName, out strTableName);
                                            // The owner parsed from the dataset name is used as
                                            // the schema that holds the procedure. An unqualified
                                            // name has no owner, so no SQL is run.
                                            if (!String.IsNullOrEmpty(strOwnerName))
                                            {
                                                string strSQL = "";
                                                // Single quotes are doubled for the SQL literal, so
                                                // a version named a'b becomes 'a''b'.
                                                string sQuotedVersionName = (sVersionName ?? "").Replace("'", "''");

                                                IDatabaseConnectionInfo2 ipDatabaseConnectionInfo = ipWorkspace as IDatabaseConnectionInfo2;
                                                if (ipDatabaseConnectionInfo != null)
                                                {
                                                    esriConnectionDBMS eConnectionDBMS = ipDatabaseConnectionInfo.ConnectionDBMS;
                                                    if (eConnectionDBMS == esriConnectionDBMS.esriDBMS_Oracle)
                                                    {
                                                        strSQL = String.Format("BEGIN {0}.version_util.set_current_version ('{1}'); END;", strOwnerName, sQuotedVersionName);
                                                    }
                                                    else if (eConnectionDBMS == esriConnectionDBMS.esriDBMS_PostgreSQL)
                                                    {
                                                        strSQL = String.Format("SELECT {0}.sde_set_current_version('{1}')", strOwnerName, sQuotedVersionName);
                                                    }
                                                    else
                                                    {
                                                        // Other DBMS types leave here with false before any
                                                        // SQL runs.
                                                        return false;
                                                    }

                                                    if (!String.IsNullOrEmpty(strSQL))
                                                    {
                                                        try
                                                        {
                                                            // Success returns at once; a failure is swallowed so
                                                            // that Oracle can try again below.
                                                            ipWorkspace.ExecuteSQL(strSQL);
                                                            return true;
                                                        }
                                                        catch (System.Exception)
                                                        {
                                                        }

                                                        // The second Oracle attempt calls the procedure
                                                        // under the sde schema. If that throws too, the
                                                        // outer catch makes the result false.
                                                        if (eConnectionDBMS == esriConnectionDBMS.esriDBMS_Oracle)
                                                        {
                                                            strSQL = String.Format("BEGIN {0}.version_util.set_current_version ('{1}'); END;", "sde", sQuotedVersionName);
                                                            ipWorkspace.ExecuteSQL(strSQL);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                test = true;
            }
            catch (System.Exception)
            {
                test = false;
            }

            return test;
        }

        /// <summary>
        /// The returned name is used exactly as ArcObjects gives it; no qualifier is stripped,
        /// unlike in GetDatasetLessUser.
        /// </summary>
        public static string GetVersionedViewName(IFeatureClass ipFeatureClass)
        {
            //
            //Use the versioned view when the feature class has one
            //
            if (ipFeatureClass != null)
            {
                IVersionedView ipVersionedView = ipFeatureClass as IVersionedView;
                if (ipVersionedView != null)
                {
                    if (ipVersionedView.HasVersionedView == true)
                    {
                        return ipVersionedView.VersionedViewName;

                    }
                }
                //
                //Otherwise return the feature class name
                //
                return (ipFeatureClass as IDataset).Name;

            }
            else
                return "";
        }
        #endregion
        #region Get Field Indicies
        /// <summary>
        /// Maps each name to the result of FindField, which is negative for an absent field;
        /// repeated names collapse into one key. With blnThrowException false, the map is returned
        /// with its negative entries, and callers such as Reviewer_GetRecordList check for them.
        /// </summary>
        public static Dictionary<string, int> GetFieldIndices(IFields ipFields, string[] sFieldNames, bool blnThrowException = true)
        {
            Dictionary<string, int> kvp = new Dictionary<string, int>();
            foreach (string fieldName in sFieldNames)
            {
                kvp[fieldName]=ipFields.FindField(fieldName);
            }
            if(kvp.Count(o => o.Value < 0) > 0)
            {
                IEnumerable<string> missingfields = kvp.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                if (blnThrowException == true)
                {
                    // The message lists every missing name joined by commas, for example 'A,B',
                    // placed into the engine's format string.
                    throw new System.MissingFieldException(String.Format(AeronauticalEngine.FixMakeupMissingFieldList, string.Join(",", missingfields.ToArray())));
                }
            }
            return kvp;
        }

        /// <summary>
        /// Returns the reviewer records for one session. A missing required field is reported
        /// through sError, with an empty list and no query run; other failures go to the handler,
        /// and whatever was read so far is returned.
        /// </summary>
        public static List<ReviewerRecord> Reviewer_GetRecordList(ITable ipTable, int iSessionID, out string sError)
        {
            List<ReviewerRecord> list = new List<ReviewerRecord>();
            sError = "";
            try
            {
                List<String> fieldsNames = new List<String>() { "OriginTable", "MAPID_TXT", "ReviewStatus" };
                Dictionary<string, int> dictionaryIndices = GetFieldIndices(ipTable.Fields, fieldsNames.ToArray(), false);
                if (dictionaryIndices.Count(o => o.Value < 0) > 0)
                {
                    sError = String.Format("Missing following required reviewer fields {0}.", string.Join(",", dictionaryIndices.Where(o => o.Value < 0).Select(o => o.Key).ToArray()));
                    return list;
                }
                IQueryFilter ipQueryFilter = new QueryFilterClass();
                // The session id is an int, so it formats as a bare number, for example SessionID
                // = 12.
                ipQueryFilter.WhereClause = String.Format("SessionID = {0}", iSessionID);
                // Only the three fields the records need are fetched.
                ipQueryFilter.SubFields = String.Join(",",fieldsNames.ToArray());
                // This is a recycling cursor, so NextRow reuses the same row object. That is why
                // ReviewerRecord copies the values out at once instead of keeping the row.
                ICursor ipCursor = ipTable.Search(ipQueryFilter, true);
                IRow ipRow = ipCursor.NextRow();
                while (ipRow != null)
                {
                    list.Add(new ReviewerRecord(ipRow, dictionaryIndices));
                    ipRow = ipCursor.NextRow();                
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(typeof(WorkspaceUtilities).Namespace, ex);
            }
            return list;
        }
        #endregion

        /// <summary>
        /// These four methods pass straight through to the shared utility object; what happens on a
        /// missing table or class is up to that object.
        /// </summary>
        public static ITable Workspace_OpenTable(IWorkspace ipWorkspace, string sTableName)
        {
            return m_ipAeroUtilties.Workspace_OpenTable(ipWorkspace, sTableName);
        }

        public static IFeatureClass Workspace_OpenFeatureClass(IWorkspace pWorkspace, String bstrFeatureClass)
        {
            return m_ipAeroUtilties.Workspace_OpenFeatureClass(pWorkspace, bstrFeatureClass);
        }

        public static bool Workspace_FeatureClassExists(IFeatureWorkspace pFeatureWorkspace, string sClassName)
        {
            return m_ipAeroUtilties.Workspace_FeatureClassExists(pFeatureWorkspace, sClassName);
        }

        public static bool Workspace_TableExists(IFeatureWorkspace pFeatureWorkspace, String sTableName)
        {
            return m_ipAeroUtilties.Workspace_TableExists(pFeatureWorkspace, sTableName);
        }
        
        //takes a source list of type T, and a maximum # of entries to have in a chunk.
        //returns a list containing lists of type T with no more than iMaxCount of each nested list
        public static List<List<T>> Split<T>(this List<T> source,int iMaxCount)
        {
            // Items are grouped by index divided by iMaxCount. Five items with a limit of 2 give
            // keys 0,0,1,1,2, that is [a,b],[c,d],[e]. An empty source gives an empty list. An
            // iMaxCount of 0 with any items throws DivideByZeroException when ToList runs the
            // query.
            return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / iMaxCount)
                .Select(x => x.Select(v => v.Value).ToList())
                .ToList();
        }

        /// <summary>
        /// blnSetDBNull takes precedence: when true, the field is cleared to DBNull whatever oValue
        /// holds. Only the value is set; storing the row is left to the caller.
        /// </summary>
        public static void SetValue(IRow ipRow, int iIndex, object oValue, bool blnSetDBNull = false)
        {
            if (blnSetDBNull)
            {
                ipRow.set_Value(iIndex, System.DBNull.Value);
            }
            else
            {
                ipRow.set_Value(iIndex, oValue);
            }
        }

        /// <summary>
        /// Same rule for a feature buffer; here the parameter named ipRow is the buffer.
        /// </summary>
        public static void SetValue(IFeatureBuffer ipRow, int iIndex, object oValue, bool blnSetDBNull = false)
        {
            if (blnSetDBNull)
            {
                ipRow.set_Value(iIndex, System.DBNull.Value);
            }
            else
            {
                ipRow.set_Value(iIndex, oValue);
            }
        }

        /// <summary>
        /// Returns '' when every name resolves, or when either argument is null. Otherwise the
        /// unresolved names, joined by commas, go into the engine's error format. A name counts as
        /// unresolved when GetQualifiedName returns null or ''.
        /// </summary>
        public static string CheckTables(IAeroQualifiedName ipAeroQualifiedName, List<String> listTableNames)
        {
            if (listTableNames != null && ipAeroQualifiedName!=null)
            {
                string strTableNamesEmpty = String.Join(",", listTableNames.Where(o => String.IsNullOrEmpty(ipAeroQualifiedName.GetQualifiedName(o))).ToArray());
                if (!String.IsNullOrEmpty(strTableNamesEmpty))
                    return String.Format(AeronauticalEngine.Workspace_CheckTablesError, strTableNamesEmpty);
            }
            return "";
        }

        /// <summary>
        /// Write access needs all three privilege bits. SQLPrivileges 14 (2+4+8) returns true,
        /// while 6 (2+4) fails the delete check and returns false.
        /// </summary>
        public static bool DatasetName_HaveWriteAccess(IName ipDatasetName)
        {
            ISQLPrivilege ipSQLPrivilege = ipDatasetName as ISQLPrivilege;
            if (ipSQLPrivilege == null) // not all workspaces support privileges
                return true; // workspaces w/o privilege support assume write access (e.g. file gdbs)

            if ((ipSQLPrivilege.SQLPrivileges&4) != 4)  // need insert.
                return false;

            if ((ipSQLPrivilege.SQLPrivileges & 8) != 8)  // need delete.
                return false;

            if ((ipSQLPrivilege.SQLPrivileges & 2) != 2)  // need update.
                return false;

            return true;
        }
        #region General Helpers
        /// <summary>
        /// Builds one T per row by calling construct with the row and the shared index map. The
        /// cursor recycles rows by default, so construct must copy values rather than keep the row.
        /// GetCursor gives null when the search fails, and the NextRow call on that null then
        /// throws to the caller.
        /// </summary>
        public static List<T> GetDataList<T>(ITable ipTable,Dictionary<string,int> ipFieldIndices, 
                                            string strWhereClause, Func<IRow, Dictionary<string, int>, T> construct  /* delegate type function: Construct */)
        {
            List<T> listData = new List<T>();
            ICursor ipCursor = GetCursor(ipTable, strWhereClause);
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                listData.Add(construct(ipRow, ipFieldIndices));
                ipRow = ipCursor.NextRow();
            }
            return listData;
        }

        /// <summary>
        /// Same loop, but construct receives the UI field list instead of an index map.
        /// </summary>
        public static List<T> GetDataList<T>(ITable ipTable, List<Interfaces.IAeroUIElementField> ipFieldList,
                                            string strWhereClause, Func< IRow, List<Interfaces.IAeroUIElementField>, T > construct  /* delegate type function: Construct */)
        {
            List<T> listData = new List<T>();
            ICursor ipCursor = GetCursor(ipTable, strWhereClause);
            IRow ipRow = ipCursor.NextRow();
            while (ipRow != null)
            {
                listData.Add(construct(ipRow, ipFieldList));
                ipRow = ipCursor.NextRow();
            }
            return listData;
        }

        /// <summary>
        /// A null or empty where clause searches with no filter and so returns every row. Any
        /// failure in the search is swallowed and null is returned.
        /// </summary>
        public static ICursor GetCursor(ITable ipTable, string strWhereClause, bool blnRecycling = true)
        {
            try
            {
                if (String.IsNullOrEmpty(strWhereClause))
                {
                    return ipTable.Search(null, blnRecycling);
                }
                IQueryFilter queryFilter = new QueryFilterClass();
                queryFilter.WhereClause = strWhereClause;
                return ipTable.Search(queryFilter, blnRecycling);
            }
            catch
            {
            }
            return null;
        }
        #endregion
    }
}
