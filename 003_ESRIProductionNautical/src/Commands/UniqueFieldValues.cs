/*
 * Collects the distinct values of a named field across one or more tables. Coded subtype and
 * domain values are paired with their descriptions. Results are cached per table and field, keyed
 * by the table's location plus the field name. InitWithTheMxd binds the cache to a map document:
 * it records the application window and drops cached lists when the document title changes.
 * GetFieldValues reuses or rebuilds each table's list and merges the lists. While a list is built,
 * a one-second timer raises a flag, so a progress dialog appears only for scans that take longer
 * than that. Static helpers list coded values from subtypes and domains, translate a stored code,
 * and build the cache key.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Timers;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;


namespace ESRI.Production.Nautical.Commands
{
    #region FieldValues helper class
    [ComVisible(false)]
    internal class UniqueFieldValues : IDisposable
    {
        /// <summary>
        /// Cache of value lists keyed by ConstructFeatureClassKey plus "_" plus the field name, so
        /// one table can hold several cached fields.
        /// </summary>
        private Dictionary<string, List<FieldVal>> m_DictUniqueValues = new Dictionary<string, List<FieldVal>>();
        /// <summary>
        /// Title of the bound document; empty until InitWithTheMxd first runs.
        /// </summary>
        private String m_sMxdName = "";
        /// <summary>
        /// Counts one second while a value list is being built; its tick lets the scan show
        /// progress.
        /// </summary>
        private System.Timers.Timer m_timerKeepTime = new System.Timers.Timer();
        /// <summary>
        /// Set from the timer's Elapsed handler and read at every thousandth row of a scan. It is
        /// reset at the start of GetFieldValues and after each build.
        /// </summary>
        private bool m_bShowProgress;
        /// <summary>
        /// Application window handle used as the parent of the progress dialog; it stays 0 until
        /// InitWithTheMxd has run.
        /// </summary>
        private int m_hWnd;

        public UniqueFieldValues()
        {
            m_timerKeepTime.Interval = 1000; // 1000 milliseconds, 1 second
            // Enabling starts the timer right away. That first tick only sets the flag, which
            // GetFieldValues clears before scanning.
            m_timerKeepTime.Enabled = true;
            m_timerKeepTime.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrKeepTime_Elapsed);
        }

        /// <summary>
        /// The handler stops the timer after one tick, so the flag stays set until
        /// ConstructUniqueValueList resets it.
        /// </summary>
        void tmrKeepTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            m_bShowProgress = true;
            m_timerKeepTime.Stop();
        }
        /// <summary>
        /// Empties every cached list before dropping the dictionary, then installs a fresh empty
        /// cache.
        /// </summary>
        public void ClearValues()
        {
            if (m_DictUniqueValues != null)
            {
                foreach (KeyValuePair<string, List<FieldVal>> pair in m_DictUniqueValues)
                    pair.Value.Clear();
                m_DictUniqueValues.Clear();
                m_DictUniqueValues = null;
            }
            m_DictUniqueValues = new Dictionary<string, List<FieldVal>>();
        }
        /// <summary>
        /// The window handle is refreshed on every call. The first call only records the title and
        /// keeps the cache. A later call with a different title, compared ignoring case, discards
        /// all cached lists; the same title keeps them.
        /// </summary>
        public void InitWithTheMxd(IMxDocument mxd)
        {
            String sMxdName = ((IDocument)mxd).Title;
            m_hWnd = ((IApplication)((IDocument)mxd).Parent).hWnd;
            if (m_sMxdName.Length == 0)
            {
                m_sMxdName = sMxdName;
                return;
            }
            if (String.Compare(m_sMxdName, sMxdName, true) != 0)
            { // mxd name changed, the unique field value table should be re-built
                if (m_DictUniqueValues != null)
                {
                    foreach (KeyValuePair<string, List<FieldVal>> pair in m_DictUniqueValues)
                        pair.Value.Clear();
                    m_DictUniqueValues.Clear();
                    m_DictUniqueValues = null;
                }
                m_DictUniqueValues = new Dictionary<string, List<FieldVal>>();
                m_sMxdName = sMxdName;
            }
        }
        /// <summary>
        /// Returns the values from every table in order, merged with duplicates removed. An empty
        /// table list gives an empty result, and a null table makes ConstructFeatureClassKey throw.
        /// </summary>
        public List<FieldVal> GetFieldValues(List<ITable> listTables, string fieldName, bool bEditing)
        {
            List<FieldVal> listUniqueValues = new List<FieldVal>();
            List<string> listValues = new List<string>();
            m_bShowProgress = false;
            try
            {
                foreach (ITable ipTable in listTables)
                {
                    string sFeatureClassKey = ConstructFeatureClassKey(ipTable);
                    sFeatureClassKey += "_" + fieldName;
                    List<FieldVal> listUniqueFieldValues = null;
                    // While editing, data may differ from any cached list, so the list is always
                    // rebuilt; otherwise it is built only when the key is not yet cached.
                    if (bEditing || (false == m_DictUniqueValues.ContainsKey(sFeatureClassKey)))
                    {
                        // The key does not exist, build the unique values 
                        m_timerKeepTime.Start();
                        listUniqueFieldValues = ConstructUniqueValueList(ipTable, fieldName);
                        m_timerKeepTime.Stop();

                        // Lists built during editing are not stored, so the cache only ever holds
                        // lists from non-editing scans.
                        if (bEditing == false)
                            m_DictUniqueValues.Add(sFeatureClassKey, listUniqueFieldValues);
                    }
                    else
                    {
                        listUniqueFieldValues = m_DictUniqueValues[sFeatureClassKey];
                    }
                    foreach (FieldVal val in listUniqueFieldValues)
                    {
                        // Duplicates across tables are detected by FieldVal's string form; the
                        // first occurrence is kept and the order is preserved.
                        if (false == listValues.Contains(val.ToString()))
                        {
                            listValues.Add(val.ToString());
                            listUniqueValues.Add(val);
                        }
                    }
                }
            }
            finally
            {
                // The finally block stops the timer even when a build throws.
                m_timerKeepTime.Stop();
            }

            return listUniqueValues;
        }
        /// <summary>
        /// Returns true when the field is the subtype field itself, when any subtype gives the
        /// field a coded-value domain, or when the field's own domain is coded. An unknown field
        /// gives false.
        /// </summary>
        public bool FieldHasCodedDomainOrSubtype(ITable pTable, string sFieldName)
        {
            IField pField = GetField(pTable, sFieldName);
            if (pField == null)
                return false;
            ISubtypes pSubtypes = pTable as ISubtypes;
            if (null != pSubtypes && pSubtypes.HasSubtype)
            {
                if (IsFieldSubtype(pSubtypes, pField.Name))
                    return true;
                IEnumSubtype pEnumSub = pSubtypes.Subtypes as IEnumSubtype;
                pEnumSub.Reset();
                int subtypeCode = 0;
                // The subtype enumeration ends when Next returns null or an empty name.
                for (string subtypeName = pEnumSub.Next(out subtypeCode); null != subtypeName && subtypeName.Length > 0; subtypeName = pEnumSub.Next(out subtypeCode))
                {
                    IDomain pDomain = pSubtypes.get_Domain(subtypeCode, pField.Name);
                    if (pDomain != null && pDomain.Type == esriDomainType.esriDTCodedValue)
                        return true;
                }
            }
            return (null != pField.Domain && pField.Domain.Type == esriDomainType.esriDTCodedValue);
        }
        /// <summary>
        /// Looks up the field by name first, then by alias; returns -1 when neither matches.
        /// </summary>
        private static int GetFieldIndex(ITable pTable, string sFieldName)
        {
            int fieldIndex = pTable.Fields.FindField(sFieldName);
            if (fieldIndex == -1)
            {
                // If the field name not found, try alias name
                fieldIndex = pTable.Fields.FindFieldByAliasName(sFieldName);
            }
            return fieldIndex;
        }
        private static IField GetField(ITable pTable, string sFieldName)
        {
            int fieldIndex = GetFieldIndex(pTable, sFieldName);
            if (fieldIndex == -1)
                return null;
            return pTable.Fields.get_Field(fieldIndex);
        }

        /// <summary>
        /// Only tables whose field has coded subtypes or domains contribute. Values are collected
        /// by their string form, without duplicates, in order of first appearance.
        /// </summary>
        public List<String> UniqueValuesFromField(List<ITable> tables, string sFieldName)
        {
            List<String> results = new List<String>();

            foreach (ITable itable in tables)
            {
                if (FieldHasCodedDomainOrSubtype(itable, sFieldName))
                {
                    foreach (KeyValuePair<string, FieldVal> pair in ListOfValuesFromField(itable, sFieldName))
                    {
                        if (!results.Contains(pair.Value.ToString()))
                            results.Add(pair.Value.ToString());
                    }
                }
            }
            return results;
        }
        /// <summary>
        /// Scans the table once and returns one FieldVal per distinct non-empty value in row order.
        /// Each FieldVal carries its translation and field type, and an unknown field gives an
        /// empty list. If the user cancels the progress dialog, the scan stops and the values
        /// gathered so far are returned.
        /// </summary>
        public List<FieldVal> ConstructUniqueValueList(ITable ipTable, string sFieldName)
        {
            List<FieldVal> listUniqueValues = new List<FieldVal>();

            int fieldIndex = GetFieldIndex(ipTable, sFieldName);
            if (fieldIndex == -1)
                return listUniqueValues;

            IField pField = ipTable.Fields.get_Field(fieldIndex);
            List<string> listStringValues = new List<string>();

            ITrackCancel trackCancel = null;
            IProgressDialog2 progressDialog = null;
            int nRecord = 0;
            try
            {
                IQueryFilter2 qf = new QueryFilterClass();
                (qf as IQueryFilterDefinition3).PrefixClause = "DISTINCT";
                qf.SubFields = pField.Name;
                ISubtypes pSubtypes = ipTable as ISubtypes;
                if (null != pSubtypes && pSubtypes.HasSubtype)
                    qf.AddField(pSubtypes.SubtypeFieldName);

                ICursor cursor = ipTable.Search(qf, true);
                IRow row = cursor.NextRow();

                while (null != row)
                {
                    nRecord++;
                    // Progress is checked only every 1000 rows. A 3500-row scan checks at rows
                    // 1000, 2000 and 3000.
                    if ((nRecord % 1000) == 0)
                    {
                        // The dialog is created once, at the first check after the timer has
                        // flagged that the scan has run for a second. Later checks update that
                        // same dialog.
                        if (m_bShowProgress && null == trackCancel)
                        {
                            trackCancel = new CancelTrackerClass();
                            trackCancel.CancelOnClick = true;
                            trackCancel.CancelOnKeyPress = true;
                            progressDialog = ((IProgressDialogFactory)(new ProgressDialogFactoryClass())).Create(trackCancel, m_hWnd) as IProgressDialog2;
                            progressDialog.Animation = esriProgressAnimationTypes.esriProgressSpiral;
                            progressDialog.Title = ((IDataset)ipTable).Name;
                            progressDialog.Description = "Record " + nRecord + ", reading '" + sFieldName + "'";
                            (progressDialog as IStepProgressor).MaxRange = 100;
                            (progressDialog as IStepProgressor).Position = 1;
                            progressDialog.ShowDialog();
                        }
                        else if (null != trackCancel)
                        {
                            if (trackCancel.Continue() == false)
                                break;
                            progressDialog.Description = "Record " + nRecord + ", reading '" + sFieldName + "'";
                            (progressDialog as IStepProgressor).Step();
                            // The total row count is unknown, so the step position wraps from the
                            // maximum of 100 back to 0 and the bar keeps cycling.
                            if ((progressDialog as IStepProgressor).Position == (progressDialog as IStepProgressor).MaxRange)
                                (progressDialog as IStepProgressor).Position = 0;
                        }
                    }

                    object value = row.get_Value(fieldIndex);
                    string sValue = value.ToString();
                    // A database null is recorded as the text "NULL", and empty strings are
                    // skipped.
                    if (value is System.DBNull)
                        sValue = "NULL";
                    if (sValue.Length > 0)
                        if (listStringValues.Contains(sValue) == false)
                        {
                            listStringValues.Add(sValue);
                            String sTranslatedValue = "";
                            // "NULL" gets no translation; every other value is translated through
                            // subtypes or coded domains.
                            if (sValue.CompareTo("NULL") != 0)
                                sTranslatedValue = TranslateValue(row, pField, sValue);
                            FieldVal val = new FieldVal(sValue, sTranslatedValue);
                            val.m_FieldType = pField.Type;
                            listUniqueValues.Add(val);
                        }
                    row = cursor.NextRow();
                }
            }
            finally
            {
                // Resetting the flag here makes the next build wait for a fresh timer tick; the
                // dialog is hidden only if it was shown.
                m_bShowProgress = false;
                if (null != trackCancel)
                {
                    progressDialog.HideDialog();
                    progressDialog = null;
                    trackCancel = null;
                }
            }

            return listUniqueValues;
        }
        /// <summary>
        /// Returns coded values keyed by their code's string form. For the subtype field it lists
        /// subtype codes and names. Otherwise it merges the coded domains of every subtype, with
        /// the first occurrence of a code kept. With no result it falls back to the field's own
        /// domain. A missing field gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, FieldVal> ListOfValuesFromField(ITable pTable, string sFieldName)
        {
            Dictionary<string, FieldVal> dictValues = new Dictionary<string, FieldVal>();

            IField pField = GetField(pTable, sFieldName);
            if (pField == null)
                return dictValues;

            ISubtypes pSubtypes = pTable as ISubtypes;
            if (null != pSubtypes && pSubtypes.HasSubtype)
            {
                IEnumSubtype pEnumSub = pSubtypes.Subtypes as IEnumSubtype;
                pEnumSub.Reset();
                int subtypeCode = 0;
                if (IsFieldSubtype(pSubtypes, pField.Name))
                    for (string subtypeName = pEnumSub.Next(out subtypeCode); null != subtypeName && subtypeName.Length > 0; subtypeName = pEnumSub.Next(out subtypeCode))
                    {
                        FieldVal val = new FieldVal(subtypeCode.ToString(), subtypeName);
                        dictValues.Add(val.m_Value, val);
                    }
                if (dictValues.Count > 0)
                    return dictValues;
                // The first pass consumed the enumeration, so it is reset before walking the
                // subtypes again.
                pEnumSub.Reset();
                for (string subtypeName = pEnumSub.Next(out subtypeCode); null != subtypeName && subtypeName.Length > 0; subtypeName = pEnumSub.Next(out subtypeCode))
                    AddDomainValues(pSubtypes.get_Domain(subtypeCode, pField.Name), dictValues);
                if (dictValues.Count > 0)
                    return dictValues;
            }
            // Reached when the table has no subtypes or when neither subtype pass found any
            // values.
            AddDomainValues(pField.Domain, dictValues);
            return dictValues;
        }
        /// <summary>
        /// Ignores null and non-coded domains, and skips codes already present so that earlier
        /// entries win.
        /// </summary>
        private static void AddDomainValues(IDomain pDomain, Dictionary<string, FieldVal> dictValues)
        {
            if (pDomain != null && pDomain.Type == esriDomainType.esriDTCodedValue)
            {
                ICodedValueDomain pCodedDomain = pDomain as ICodedValueDomain;
                for (int codeIndex = 0; codeIndex < pCodedDomain.CodeCount; codeIndex++)
                {
                    FieldVal val = new FieldVal(pCodedDomain.get_Value(codeIndex).ToString(), pCodedDomain.get_Name(codeIndex));
                    if (false == dictValues.ContainsKey(val.m_Value))
                        dictValues.Add(val.m_Value, val);
                }
            }
        }
        /// <summary>
        /// Turns a stored value into its description, or returns an empty string when none is
        /// found.
        /// </summary>
        public static string TranslateValue(IRow pRow, IField pField, string value)
        {
            if (value.Length == 0)
                return "";
            ISubtypes pSubtypes = pRow.Table as ISubtypes;
            if (null != pSubtypes && pSubtypes.HasSubtype && IsFieldSubtype(pSubtypes, pField.Name))
            {
                // For the subtype field the value is parsed as a subtype code; a parse or lookup
                // failure yields an empty string.
                try
                {
                    return pSubtypes.get_SubtypeName(int.Parse(value));
                }
                catch
                {
                    return "";
                }
            }
            else if (null != pSubtypes && pSubtypes.HasSubtype)
            {
                IEnumSubtype pEnumSub = pSubtypes.Subtypes;
                pEnumSub.Reset();
                // For other fields, the row's own subtype selects the domain. A null subtype, or
                // no match there, falls back to the field's default domain.
                object subtypeObject = pRow.get_Value(pSubtypes.SubtypeFieldIndex);
                if (false == subtypeObject is System.DBNull)
                {
                    int subtypeCode = int.Parse(subtypeObject.ToString());
                    String subtypeValue = GetDomainValue(pSubtypes.get_Domain(subtypeCode, pField.Name), value);
                    if (!String.IsNullOrEmpty(subtypeValue))
                        return subtypeValue;
                }
            }
            return GetDomainValue(pField.Domain, value);
        }
        /// <summary>
        /// Matches by comparing each code's string form with the value and returns the first
        /// matching name, or an empty string.
        /// </summary>
        private static string GetDomainValue(IDomain pDomain, string value)
        {
            if (pDomain != null && pDomain.Type == esriDomainType.esriDTCodedValue)
            {
                ICodedValueDomain pCodedDomain = pDomain as ICodedValueDomain;
                for (int index = 0; index < pCodedDomain.CodeCount; index++)
                {
                    if (pCodedDomain.get_Value(index).ToString().CompareTo(value) == 0)
                        return pCodedDomain.get_Name(index);
                }
            }
            return "";
        }
        private static bool IsFieldSubtype(ISubtypes pSubtypes, string sFieldName)
        {
            // Comparison ignores case; a table whose subtype field name is empty never matches.
            return (pSubtypes.SubtypeFieldName.Length > 0 && pSubtypes.SubtypeFieldName.ToLower().CompareTo(sFieldName.ToLower()) == 0);
        }
        /// <summary>
        /// Builds a location key for the table from its workspace. An empty workspace path gives a
        /// database server path with instance, database and version for remote workspaces, then the
        /// dataset and table names. A .sde path gives a Database Connections path. A .gds path
        /// gives a server path with the default version. A .mdb path gets the names appended. Any
        /// other path is combined with the feature dataset and table names.
        /// </summary>
        public static string ConstructFeatureClassKey(ITable ipTable)
        {
            if (ipTable == null)
                throw new ApplicationException("The ITable parameter is null.");

            IWorkspace pWorkspace = ((IDataset)ipTable).Workspace;
            string sFeatureClassKey = pWorkspace.PathName;
            if (sFeatureClassKey.Length == 0)
            {
                if (pWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                {
                    string sInstance = "";
                    string sDatabase = "";
                    string sVersion = "";
                    try
                    {
                        // Missing connection properties are swallowed, leaving those parts of the
                        // key empty.
                        sInstance = (string)pWorkspace.ConnectionProperties.GetProperty("INSTANCE");
                        sDatabase = (string)pWorkspace.ConnectionProperties.GetProperty("DATABASE");
                        sVersion = (string)pWorkspace.ConnectionProperties.GetProperty("VERSION");
                    }
                    catch
                    {
                    }
                    sFeatureClassKey = @"Database Servers\" + sInstance + @"\" + sDatabase + " (VERSION:" + sVersion + @")\";
                }
                sFeatureClassKey += GetNames(ipTable);
                return sFeatureClassKey;
            }

            string extension = Path.GetExtension(sFeatureClassKey).ToLower().Trim();
            if (extension.Length == 0 && pWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
            {   // Deal with an ArcSDE feature dataset, chop off feature dataset name from the path
                // For a remote workspace whose path has no extension, the last path segment is
                // dropped, and the extension is read again from what remains.
                int index = sFeatureClassKey.LastIndexOf('\\');
                sFeatureClassKey = sFeatureClassKey.Substring(0, index);
                extension = Path.GetExtension(sFeatureClassKey).ToLower().Trim();
            }
            if (extension.CompareTo(".sde") == 0)
            {
                sFeatureClassKey = @"Database Connections\" + Path.GetFileName(sFeatureClassKey) + @"\";
                sFeatureClassKey += GetNames(ipTable);
            }
            else if (extension.CompareTo(".gds") == 0)
            {
                IVersionedWorkspace pVersionWorkspace = pWorkspace as IVersionedWorkspace;
                string version = pVersionWorkspace.DefaultVersion.VersionName;
                // The version in the key is the workspace's default version name.
                sFeatureClassKey = @"Database Servers\" + Path.GetFileName(sFeatureClassKey) + @"\" + Path.GetFileName(pWorkspace.PathName) + @" (VERSION:" + version + @")\";
                sFeatureClassKey += GetNames(ipTable);
            }
            else if (extension.CompareTo(".mdb") == 0)
            {
                sFeatureClassKey += @"\";
                sFeatureClassKey += GetNames(ipTable);
            }
            else
            {
                IFeatureClass pNextFeatureClass = null;
                try
                {
                    pNextFeatureClass = ipTable as IFeatureClass;
                }
                catch (System.Exception)
                { // ignored  
                }
                if (null != pNextFeatureClass && null != pNextFeatureClass.FeatureDataset)
                    sFeatureClassKey = Path.Combine(pWorkspace.PathName, pNextFeatureClass.FeatureDataset.Name) + @"\";

                sFeatureClassKey = Path.Combine(sFeatureClassKey, ((IDataset)ipTable).Name);
            }
            return sFeatureClassKey;
        }
        /// <summary>
        /// Returns "Dataset\Table" for a feature class inside a feature dataset, otherwise just the
        /// table name.
        /// </summary>
        private static string GetNames(ITable ipTable)
        {
            string sFeatureClassKey = "";
            IFeatureClass pNextFeatureClass = null;
            try
            {
                pNextFeatureClass = ipTable as IFeatureClass;
            }
            catch (System.Exception)
            { // ignored  
            }
            if (null != pNextFeatureClass && null != pNextFeatureClass.FeatureDataset)
                sFeatureClassKey = sFeatureClassKey + pNextFeatureClass.FeatureDataset.Name + @"\";
            sFeatureClassKey += ((IDataset)ipTable).Name;
            return sFeatureClassKey;
        }
        #region IDisposable Members

        /// <summary>
        /// After disposal the timer and cache are null, so the instance must not be used again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        private bool m_bIsDisposed = false;
        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing.
            if (!m_bIsDisposed && disposing)
            {
                if (m_timerKeepTime != null)
                {
                    m_timerKeepTime.Stop();
                    m_timerKeepTime = null;
                }
                if (m_DictUniqueValues != null)
                {
                    foreach (KeyValuePair<string, List<FieldVal>> pair in m_DictUniqueValues)
                        pair.Value.Clear();
                    m_DictUniqueValues.Clear();
                    m_DictUniqueValues = null;
                }

                GC.SuppressFinalize(this);
                m_bIsDisposed = true;
            }
        }
        #endregion
    }
    #endregion
}
