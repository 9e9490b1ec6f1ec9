/*
 * Holds cartographic inclusion and exclusion exceptions per map instance and feature class, loads
 * them from the plts_CartoException table and writes changes back. Load reads every row into a
 * CartoExceptionRow, groups the rows by MAPID_TXT and then REFERENCECLASS_TXT, and builds one
 * CartoExceptionInfo per pair. Add stores each info under the upper-cased instance id and the
 * feature class name. Each info keeps two CartoExceptionCollection sets of upper-cased feature
 * ids, and its Add moves an id so that it sits in at most one of them. An info's OnChange is
 * relayed as the manager's own OnChange, and the manager drops entries that become empty, while
 * SaveException writes only to the table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{

    /// <summary>
    /// Snapshot of one exception table row: the map id, reference class and reference feature as
    /// strings, plus the exception type.
    /// </summary>
    internal sealed class CartoExceptionRow
    {
        public string MapID { get; private set; }
        public string ReferenceClass { get; private set; }
        public string ReferenceFeature { get; private set; }

        public pltsCartoExceptionType ExceptionType { get; private set; }

        /// <summary>
        /// Wraps this single row in a new CartoExceptionInfo, so the result holds only
        /// ReferenceFeature, in Inclusions or Exclusions according to ExceptionType, or in neither
        /// for pltsCETNone.
        /// </summary>
        public ICartoExceptionInfo GetCartoExceptionInfo()
        {
            ICartoExceptionInfo cartoExceptionInfo = new CartoExceptionInfo();
            cartoExceptionInfo.Add(ReferenceFeature, ExceptionType);
            return cartoExceptionInfo;
        }

        /// <summary>
        /// The dictionary must map all four field names used here; a missing name throws
        /// KeyNotFoundException. Null text values become empty strings, and a null TYPE_CODE
        /// becomes 0.
        /// </summary>
        public CartoExceptionRow(IRow ipCartoExceptionRow, Dictionary<string, int> ipFieldIndexDictionary)
        {
            this.MapID = ipCartoExceptionRow.GetValue<string>(ipFieldIndexDictionary["MAPID_TXT"], "");
            this.ReferenceClass = ipCartoExceptionRow.GetValue<string>(ipFieldIndexDictionary["REFERENCECLASS_TXT"], "");
            this.ReferenceFeature = ipCartoExceptionRow.GetValue<string>(ipFieldIndexDictionary["REFERENCEFEATURE_ID"], "");
            object oTypeCode = ipCartoExceptionRow.get_Value(ipFieldIndexDictionary["TYPE_CODE"]);
            // Convert.ToInt32 accepts whatever numeric type the field returns before the value is
            // cast to the enum.
            this.ExceptionType = (pltsCartoExceptionType)(oTypeCode is DBNull ? 0 : Convert.ToInt32(oTypeCode));
        }
    }

    /// <summary>
    /// Case-insensitive set of feature id strings: every key is upper-cased on the way in, so
    /// Add("ab") and Contains("AB") refer to the same entry.
    /// </summary>
    [ProgId("ESRI.Production.Aeronautical.Engine.Cartographic.CartoExceptionDictionary")]
    [Guid("f75a28da-b33c-46f2-822e-c89258b48b90")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICartoExceptionCollection))]
    internal sealed class CartoExceptionCollection : ICartoExceptionCollection, IEnumerable<string>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Only the keys matter; every stored byte value is 0.
        /// </summary>
        private Dictionary<string, byte> m_oCEDictionary;

        public CartoExceptionCollection()
        {
            m_oCEDictionary = new Dictionary<string, byte>();
        }

        #region ICartoExceptionCollection Members

        public int Count
        {
            get
            {
                return m_oCEDictionary.Count;
            }
        }

        public bool Remove(string strItem)
        {
            // Returns false when the upper-cased key is absent; a null argument throws at ToUpper.
            return m_oCEDictionary.Remove(strItem.ToUpper());
        }

        public void Add(string strKey)
        {
            // Dictionary.Add throws ArgumentException for a key that is already present after
            // upper-casing, so callers check Contains first, as CartoExceptionInfo.Add does.
            m_oCEDictionary.Add(strKey.ToUpper(), 0);
        }

        public bool Contains(string strKey)
        {
            return m_oCEDictionary.ContainsKey(strKey.ToUpper());
        }

        #endregion

        #region IEnumerable<string> Members

        public IEnumerator<string> GetEnumerator()
        {
            // Enumerates the stored upper-cased keys, not the strings originally passed in.
            // Changing the set while enumerating invalidates the enumerator.
            return (IEnumerator<string>)m_oCEDictionary.Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)m_oCEDictionary.Keys.GetEnumerator();
        }

        #endregion
    }

    /// <summary>
    /// Pair of exception sets for one instance and feature class, holding feature ids that are
    /// explicitly included and those explicitly excluded.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("fc6c784d-59d4-4f95-9d99-d6a421e7c648")]
    [ProgId("ESRI.Production.Aeronautical.Engine.Cartographic.CartoExceptionInfo")]
    internal sealed class CartoExceptionInfo : ICartoExceptionInfo
    {
        private ICartoExceptionCollection m_ipInclusionsCollection;
        private ICartoExceptionCollection m_ipExclusionsCollection;

        public CartoExceptionInfo()
        {
            m_ipInclusionsCollection = new CartoExceptionCollection();
            m_ipExclusionsCollection = new CartoExceptionCollection();
        }

        #region ICartoExceptionInfo Members

        /// <summary>
        /// Raised after every Add call and after either set is replaced; CartoExceptionManager.Add
        /// subscribes its relay handler here.
        /// </summary>
        public event System.EventHandler OnChange;

        public ICartoExceptionCollection Inclusions
        {
            get
            {
                return m_ipInclusionsCollection;
            }
            set
            {
                try
                {
                    // Replacing a set only swaps the reference and raises OnChange; it does not
                    // merge the sets or check for ids that are also in the other set.
                    m_ipInclusionsCollection = value;
                    if (OnChange != null)
                    {
                        OnChange(this, new EventArgs());
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        public ICartoExceptionCollection Exclusions
        {
            get
            {
                return m_ipExclusionsCollection;
            }
            set
            {
                try
                {
                    m_ipExclusionsCollection = value;
                    if (OnChange != null)
                    {
                        OnChange(this, new EventArgs());
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(GetType().Namespace, ex);
                }
            }
        }

        public void Add(string strGFID, pltsCartoExceptionType eCartoExceptionType)
        {
            try
            {
                // Puts strGFID in the set named by the type and removes it from the other set
                // first. For example, an id in Inclusions added with pltsCETExclude leaves
                // Inclusions and enters Exclusions, and pltsCETNone removes it from whichever set
                // holds it. The Contains checks before each Add keep CartoExceptionCollection.Add
                // from throwing on duplicates.
                switch (eCartoExceptionType)
                {
                    case pltsCartoExceptionType.pltsCETExclude:
                        {
                            if (Inclusions.Contains(strGFID))
                            {
                                (Inclusions as CartoExceptionCollection).Remove(strGFID);
                            }
                            if (!Exclusions.Contains(strGFID))
                            {
                                Exclusions.Add(strGFID);
                            }
                            break;
                        }
                    case pltsCartoExceptionType.pltsCETInclude:
                        {
                            if (Exclusions.Contains(strGFID))
                            {
                                (Exclusions as CartoExceptionCollection).Remove(strGFID);
                            }
                            if (!Inclusions.Contains(strGFID))
                            {
                                Inclusions.Add(strGFID);
                            }
                            break;
                        }
                    case pltsCartoExceptionType.pltsCETNone:
                        {
                            // An else-if is enough here because Add keeps an id in only one set,
                            // so at most one removal is needed.
                            if (Inclusions.Contains(strGFID))
                            {
                                (Inclusions as CartoExceptionCollection).Remove(strGFID);
                            }
                            else if (Exclusions.Contains(strGFID))
                            {
                                (Exclusions as CartoExceptionCollection).Remove(strGFID);

                            }
                            break;
                        }
                }
                // Fires even when nothing changed, for example when the id was already in the
                // target set. The manager's handler then relays the event and drops the entry if
                // both sets are now empty.
                if (OnChange != null)
                {
                    OnChange(this, new EventArgs());
                }

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Inclusions are checked first, so if both sets hold the id (possible only through the
        /// setters) the result is pltsCETInclude. An unknown id gives pltsCETNone.
        /// </summary>
        public pltsCartoExceptionType GetExceptionInfo(string strGFID)
        {
            pltsCartoExceptionType eType = pltsCartoExceptionType.pltsCETNone;
            try
            {
                if (Inclusions.Contains(strGFID))
                {
                    eType = pltsCartoExceptionType.pltsCETInclude;
                }
                else if (Exclusions.Contains(strGFID))
                {
                    eType = pltsCartoExceptionType.pltsCETExclude;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return eType;
        }

        #endregion
    }

    /// <summary>
    /// Keeps every loaded CartoExceptionInfo in memory, keyed by instance id and feature class
    /// name, and reads from or writes to the backing exception table.
    /// </summary>
    [ProgId("ESRI.Production.Aeronautical.Engine.Cartographic.CartoExceptionManager")]
    [Guid("be9772c5-88e8-4cb3-a811-856991ecc097")]
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class CartoExceptionManager : ICartoExceptionManager
    {
        /// <summary>
        /// Opened once by Load and reused afterwards; SaveException and
        /// ReadAllFeatureClassesForInstance do nothing while it is null.
        /// </summary>
        private ITable m_ipCETable;
        /// <summary>
        /// The key is (upper-cased instance id, feature class name as given). The class name keeps
        /// its case, so 'Runway' and 'RUNWAY' are separate entries.
        /// </summary>
        private Dictionary<KeyValuePair<string, string>, ICartoExceptionInfo> m_oInstanceExceptionDictionary;
        /// <summary>
        /// One shared delegate, created on the first Add, so that the same delegate can be
        /// unsubscribed and resubscribed on each info.
        /// </summary>
        private System.EventHandler m_oOnChangeEventHandler;
		
		private IAeroUtilities m_ipAeroUtilities = new AeroUtilitiesClass();
        #region Lifespan

        public CartoExceptionManager()
        {
            m_oInstanceExceptionDictionary = new Dictionary<KeyValuePair<string, string>, ICartoExceptionInfo>();
        }

        /// <summary>
        /// Loads the table at once; the parameterless constructor leaves the table unopened until
        /// Load is called.
        /// </summary>
        public CartoExceptionManager(IWorkspace ipPDWorkspace)
        {
            m_oInstanceExceptionDictionary = new Dictionary<KeyValuePair<string, string>, ICartoExceptionInfo>();
            Load(ipPDWorkspace);
        }

        #endregion

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, so O'Hare becomes O''Hare. A
        /// null value passes through and concatenates as empty text.
        /// </summary>
        private static string EscapeQueryValue(string strValue)
        {
            return strValue == null ? null : strValue.Replace("'", "''");
        }

        private void CartoExceptionManager_OnChange(object oSender, EventArgs e)
        {
            // Check the cartoexceptioninfo object that the instance/fc combination relates to.
            // also check if the cartoexceptioninfo object is empty and if so delete from the master list.
            // fire off a changed event with the instance id and fc name parameters.
            try
            {
                string strInstanceId = null;
                string strFCName = null;
                ICartoExceptionInfo ipCartoExceptionInfo = oSender as ICartoExceptionInfo;
                if (ipCartoExceptionInfo != null)
                {
                    // Finds the key by comparing stored values by reference. An info that is no
                    // longer in the dictionary, for example after Clear, matches nothing, and its
                    // event is ignored.
                    foreach (KeyValuePair<KeyValuePair<string, string>, ICartoExceptionInfo> kv in m_oInstanceExceptionDictionary)
                    {
                        if (ipCartoExceptionInfo == kv.Value)
                        {
                            strInstanceId = kv.Key.Key;
                            strFCName = kv.Key.Value;
                            break;
                        }
                    }
                    if (strInstanceId != null && strFCName != null)
                    {
                        CartoExceptionManagerEventArgs oCEMEventArgs = new CartoExceptionManagerEventArgs(strInstanceId, strFCName);
                        if (OnChange != null)
                        {
                            OnChange(this, oCEMEventArgs);
                        }

                        // The manager's OnChange fires before an emptied entry is removed, so
                        // listeners can still look the entry up. Removing the entry here is
                        // allowed because the foreach over the dictionary has already ended.
                        if (ipCartoExceptionInfo.Exclusions.Count + ipCartoExceptionInfo.Inclusions.Count == 0)
                        {
                            KeyValuePair<string, string> p = new KeyValuePair<string, string>(strInstanceId, strFCName);
                            m_oInstanceExceptionDictionary.Remove(p);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void SaveException(string strFCName, string strInstanceId, string strGFID, pltsCartoExceptionType eCartoExceptionType)
        {
            try
            {
                // Writes one exception straight to the table, matching an existing row by feature
                // id, class and instance. The in-memory dictionary is not touched here, and
                // nothing is written unless the table is open and editable.
                if ((m_ipCETable != null) && (WorkspaceUtilities.IsEditable(m_ipCETable)))
                {
                    int iGFIDIdx = m_ipCETable.FindField("GFID");
                    int iRepIdIdx = m_ipCETable.FindField("Replication_Id");
                    int iTypeCodeIdx = m_ipCETable.FindField("TYPE_CODE");
                    int iReferenceFeatureIdx = m_ipCETable.FindField("REFERENCEFEATURE_ID");
                    int iReferenceClassIdx = m_ipCETable.FindField("REFERENCECLASS_TXT");
                    int iMapIDIdx = m_ipCETable.FindField("MAPID_TXT");
                    string strReferenceFeatureField = "REFERENCEFEATURE_ID";
                    string strReferenceClassField = "REFERENCECLASS_TXT";
                    string strInstanceIDField = "MAPID_TXT";
                    IQueryFilter ipQFilter = new QueryFilterClass();
                    ipQFilter.WhereClause = strReferenceFeatureField
                               + " = '"
                               + EscapeQueryValue(strGFID)
                               + "' AND "
                               + strReferenceClassField
                               + " = '"
                               + EscapeQueryValue(strFCName)
                               + "' AND "
                               + strInstanceIDField + " = '" + EscapeQueryValue(strInstanceId) + "'";
                    ipQFilter.SubFields = strReferenceFeatureField + ","
                               + strReferenceClassField + ","
                               + strInstanceIDField + ",TYPE_CODE";
                    ICursor ipCursor = m_ipCETable.Search(ipQFilter, false);
                    IRow ipRow = ipCursor.NextRow();
                    // An existing row is updated to the new type, or deleted when the type is
                    // pltsCETNone; only the first matching row is touched.
                    if (ipRow != null)
                    {
                        if (pltsCartoExceptionType.pltsCETNone != eCartoExceptionType)
                        {
                            // This index comes from the full table, while the cursor was opened
                            // with SubFields that include this field.
                            ipRow.set_Value(iTypeCodeIdx, eCartoExceptionType);
                            ipRow.Store();
                        }
                        else
                        {
                            ipRow.Delete();
                        }
                    }
                    else
                    {
                        // When no row matches, a new row is inserted with the given type, whatever
                        // that type is, including pltsCETNone. The row's own GFID is a new Guid,
                        // and the reference feature id goes through the same UID conversion.
                        ICursor ipInsertCursor = m_ipCETable.Insert(true);
                        IRowBuffer ipBuffer = m_ipCETable.CreateRowBuffer();
                        ipBuffer.set_Value(iGFIDIdx, GuidUtilities.ConvertStringToUID(Guid.NewGuid().ToString()).Value);
                        // Any failure while setting Replication_Id, such as FindField having
                        // returned -1, is ignored, and the row is still inserted.
                        try
                        {
                            ipBuffer.set_Value(iRepIdIdx, GuidUtilities.ConvertStringToUID(Guid.NewGuid().ToString()).Value);
                        }
                        catch { }
                        ipBuffer.set_Value(iTypeCodeIdx, eCartoExceptionType);
                        ipBuffer.set_Value(iReferenceFeatureIdx, GuidUtilities.ConvertStringToUID(strGFID).Value);
                        ipBuffer.set_Value(iReferenceClassIdx, strFCName);
                        ipBuffer.set_Value(iMapIDIdx, strInstanceId);
                        ipInsertCursor.InsertRow(ipBuffer);
                        // Each inserted row gets its own insert cursor, which is released as soon
                        // as the row is inserted.
                        Marshal.FinalReleaseComObject(ipInsertCursor);
                    }
                    Marshal.FinalReleaseComObject(ipCursor);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, ex);
            }
        }

        /// <summary>
        /// Each id goes through SaveException, which catches its own errors, so one failed id does
        /// not stop the rest. A null array is caught by the outer handler.
        /// </summary>
        public void SaveExceptions(string strFCName, string strInstanceId, string[] oStrGFIDs, pltsCartoExceptionType eCartoExceptionType)
        {
            try
            {
                foreach (string g in oStrGFIDs)
                {
                    SaveException(strFCName, strInstanceId, g, eCartoExceptionType);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, ex);
            }
        }

        /// <summary>
        /// Returns the distinct instance ids in dictionary order, upper-cased as Add stored them.
        /// An empty dictionary gives an empty array, and null comes back only if an error is
        /// handled before the array is created.
        /// </summary>
        public string[] GetAllInstanceNames()
        {
            string[] InstanceNames = null;
            System.Collections.Specialized.StringCollection oSCInstanceNames = new System.Collections.Specialized.StringCollection();
            try
            {
                foreach (KeyValuePair<KeyValuePair<string, string>, ICartoExceptionInfo> kv in m_oInstanceExceptionDictionary)
                {
                    string strInstanceId = kv.Key.Key;
                    if (!oSCInstanceNames.Contains(strInstanceId))
                    {
                        oSCInstanceNames.Add(strInstanceId);
                    }
                }
                InstanceNames = new string[oSCInstanceNames.Count];
                oSCInstanceNames.CopyTo(InstanceNames, 0);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return InstanceNames;
        }

        /// <summary>
        /// Merges every feature class of one instance into a new CartoExceptionInfo that the
        /// manager neither stores nor watches, so changes to it reach nothing. strInstanceId is
        /// compared with exact case against the upper-cased keys, so 'a1' finds nothing while 'A1'
        /// does. Because the merged Add moves ids between sets, the last entry in dictionary order
        /// that lists an id decides which set it ends in.
        /// </summary>
        public ICartoExceptionInfo GetCartoExceptionInfo(string strInstanceId)
        {
            ICartoExceptionInfo compoundInstanceEx = new CartoExceptionInfo();
            try
            {
                foreach (KeyValuePair<KeyValuePair<string, string>, ICartoExceptionInfo> kv in m_oInstanceExceptionDictionary)
                {
                    KeyValuePair<string, string> p = kv.Key;
                    if (strInstanceId == p.Key)
                    {
                        ICartoExceptionInfo ipCartoExceptionInfo = kv.Value;
                        foreach (string g in ipCartoExceptionInfo.Inclusions as CartoExceptionCollection)
                        {
                            compoundInstanceEx.Add(g, pltsCartoExceptionType.pltsCETInclude);
                        }
                        foreach (string g in ipCartoExceptionInfo.Exclusions as CartoExceptionCollection)
                        {
                            compoundInstanceEx.Add(g, pltsCartoExceptionType.pltsCETExclude);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);

            }
            return compoundInstanceEx;
        }

        /// <summary>
        /// Direct lookup that upper-cases the instance id but not the class name, and returns null
        /// when there is no entry. A null argument throws at ToUpper, outside any try.
        /// </summary>
        public ICartoExceptionInfo GetCartoExceptionInfo(string strInstanceId, string strFCName)
        {
            KeyValuePair<string, string> p = new KeyValuePair<string, string>(strInstanceId.ToUpper(), strFCName);
            ICartoExceptionInfo ce = null;
            m_oInstanceExceptionDictionary.TryGetValue(p, out ce);
            return ce;
        }

        /// <summary>
        /// Compares instance ids case-insensitively, and a null strInstanceId matches every
        /// instance. Returns the first hit in dictionary order, checking inclusions before
        /// exclusions in each entry, so an id included for one class and excluded for another gets
        /// whichever entry comes first.
        /// </summary>
        public pltsCartoExceptionType GetCartoExceptionType(string strGFID, string strInstanceId)
        {
            try
            {
                foreach (KeyValuePair<KeyValuePair<string, string>, ICartoExceptionInfo> kv in m_oInstanceExceptionDictionary)
                {
                    if (strInstanceId == null || strInstanceId.ToUpper() == kv.Key.Key.ToUpper())
                    {
                        if (kv.Value.Inclusions.Contains(strGFID))
                        {
                            return pltsCartoExceptionType.pltsCETInclude;
                        }
                        else if (kv.Value.Exclusions.Contains(strGFID))
                        {
                            return pltsCartoExceptionType.pltsCETExclude;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return pltsCartoExceptionType.pltsCETNone;
        }

        /// <summary>
        /// Reads the feature id from MASTER_ID and the instance from MAPID_TXT; if either field is
        /// missing the result is pltsCETNone. A null MAPID_TXT value makes the string cast throw,
        /// which lands in the catch and leaves pltsCETNone as the result.
        /// </summary>
        public pltsCartoExceptionType GetCartoExceptionType(IFeature ipCartoFeature)
        {
            pltsCartoExceptionType eExType = pltsCartoExceptionType.pltsCETNone;
            try
            {
                int iGFIDIdx = ipCartoFeature.Fields.FindField("MASTER_ID");
                int iMapIDIdx = ipCartoFeature.Fields.FindField("MAPID_TXT");
                string strGFID = null;
                string strMapID = null;
                if ((iGFIDIdx >= 0) && (iMapIDIdx >= 0))
                {
                    strGFID = GuidUtilities.ConvertGUID(ipCartoFeature.get_Value(iGFIDIdx));
                    strMapID = (string)ipCartoFeature.get_Value(iMapIDIdx);
                }
                if ((strGFID != null) && (strMapID != null))
                {
                    eExType = this.GetCartoExceptionType(strGFID, strMapID);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return eExType;
        }

        /// <summary>
        /// Same lookup for a master feature, whose id is read from its GFID field. Unlike the
        /// string overload, a null strInstanceId returns pltsCETNone here instead of searching all
        /// instances.
        /// </summary>
        public pltsCartoExceptionType GetCartoExceptionType(IFeature ipMasterFeature, string strInstanceId)
        {
            pltsCartoExceptionType eExType = pltsCartoExceptionType.pltsCETNone;
            try
            {
                int iGFIDIdx = ipMasterFeature.Fields.FindField("GFID");
                string strGFID = null;
                if (iGFIDIdx >= 0)
                {
                    strGFID = GuidUtilities.ConvertGUID(ipMasterFeature.get_Value(iGFIDIdx));
                }
                if ((strGFID != null) && (strInstanceId != null))
                {
                    eExType = this.GetCartoExceptionType(strGFID, strInstanceId);

                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return eExType;
        }

        /// <summary>
        /// Empties the dictionary only and keeps the table handle. The removed CartoExceptionInfo
        /// objects stay subscribed, but their later events find no key and are ignored.
        /// </summary>
        public void Clear()
        {
            m_oInstanceExceptionDictionary.Clear();
        }

        public void Load(IWorkspace ipPDWorkspace)
        {
            IRow ipCartoExceptionRow;
            try
            {
                // The table is opened only on the first call; later calls reuse it even if a
                // different workspace is passed.
                if (m_ipCETable == null)
                {
                    m_ipCETable = this.m_ipAeroUtilities.Workspace_OpenTable(ipPDWorkspace, "plts_CartoException");
                }
                if (m_ipCETable != null)
                {
                    IWorkspaceEdit ipWSEdit = (m_ipCETable as IDataset).Workspace as IWorkspaceEdit;
                    // For a versioned workspace outside an edit session, the version is refreshed
                    // and the dictionary is emptied before reading. Otherwise existing entries
                    // stay, and because Add keeps the info already stored for a key, reloaded rows
                    // for that key are not stored.
                    if (ipWSEdit is IVersion)
                    {
                        if (!ipWSEdit.IsBeingEdited())
                        {
                            IVersion2 ipVersion = ipWSEdit as IVersion2;
                            ipVersion.RefreshVersion();
                            // Refresh the dictionaries.
                            m_oInstanceExceptionDictionary.Clear();
                        }
                    }
                    // An empty table adds nothing and leaves whatever the dictionary already held.
                    if (m_ipCETable.RowCount(null) > 0)
                    {
                        List<string> fieldNames = new List<string>()
                        {
                            "MAPID_TXT"
                            ,"REFERENCECLASS_TXT"
                            ,"REFERENCEFEATURE_ID"
                            ,"TYPE_CODE"
                        };
                        var ipFieldIndexDictionary = WorkspaceUtilities.GetFieldIndices(m_ipCETable.Fields, fieldNames.ToArray(), false);
                        // A recycling cursor reuses the row object on each NextRow, so each row is
                        // copied into a CartoExceptionRow before the cursor advances.
                        ICursor ipCETCursor = m_ipCETable.Search(null, true);
                        List<CartoExceptionRow> oCETypes = new List<CartoExceptionRow>();
                        ipCartoExceptionRow = ipCETCursor.NextRow();
                        while (ipCartoExceptionRow != null)
                        {
                            oCETypes.Add(new CartoExceptionRow(ipCartoExceptionRow, ipFieldIndexDictionary));
                            ipCartoExceptionRow = ipCETCursor.NextRow();
                        }

                        // Groups rows by instance and then by class. For example, rows (a1,
                        // Runway, id1, Exclude) and (a1, Runway, id2, Include) build one info
                        // under key (A1, Runway) with id2 included and id1 excluded. Grouping is
                        // case-sensitive before Add upper-cases the instance, so 'a1' and 'A1'
                        // form separate groups, and the second group's Add finds the key already
                        // present.
                        var instanceNames = oCETypes.Select(o => o.MapID).Distinct().ToList();
                        foreach (var sInstanceName in instanceNames)
                        {
                            var referenceFCNames = from o in oCETypes
                                                   where o.MapID == sInstanceName
                                                   select o.ReferenceClass;
                            foreach (var sFCName in referenceFCNames.Distinct().ToList())
                            {
                                ICartoExceptionInfo ipCartoExceptionInfo = new CartoExceptionInfo();
                                var exceptions = from o in oCETypes
                                                 where o.MapID == sInstanceName && o.ReferenceClass == sFCName
                                                 select o;
                                foreach (var kv in exceptions)
                                {
                                    ipCartoExceptionInfo.Add(kv.ReferenceFeature, kv.ExceptionType);
                                }
                                this.Add(sInstanceName, sFCName, ipCartoExceptionInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(AeronauticalEngineProperties).Namespace, ex);
            }
        }

        /// <summary>
        /// Returns the live key collection, not a copy. Any change to the dictionary, including a
        /// removal by the OnChange relay, invalidates an enumeration that is in progress.
        /// </summary>
        public Dictionary<KeyValuePair<string, string>, ICartoExceptionInfo>.KeyCollection GetKeys()
        {
            return m_oInstanceExceptionDictionary.Keys;
        }

        /// <summary>
        /// Lists the distinct class names stored for one instance, comparing strInstanceId with
        /// exact case against the upper-cased keys.
        /// </summary>
        public List<string> GetAllFeatureClassesInInstance(string strInstanceId)
        {
            List<string> oReferenceClasses = new List<string>();
            try
            {

                foreach (KeyValuePair<KeyValuePair<string, string>, ICartoExceptionInfo> kv in m_oInstanceExceptionDictionary)
                {
                    KeyValuePair<string, string > p = kv.Key;
                    if (strInstanceId == p.Key && !oReferenceClasses.Contains(p.Value))
                    {
                        oReferenceClasses.Add(p.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return oReferenceClasses;
        }


        public void Add(string strInstanceId, string strFCName, ICartoExceptionInfo ipCartoExceptionInfo)
        {
            try
            {
                // A null info is ignored. The first info stored for a key is kept; a later info
                // for the same key is not stored, but it is still subscribed and still triggers
                // OnChange.
                if (ipCartoExceptionInfo != null)
                {
                    KeyValuePair<string, string> opKVP = new KeyValuePair<string, string>(strInstanceId.ToUpper(), strFCName);
                    //// Check if exception collection exists
                    if (!m_oInstanceExceptionDictionary.ContainsKey(opKVP))
                    {
                        m_oInstanceExceptionDictionary.Add(opKVP, ipCartoExceptionInfo);
                    }
                    // Removing the handler before adding it keeps one subscription per info when
                    // the same info is added again. On the first call the delegate is only
                    // created, since nothing is subscribed yet.
                    if (m_oOnChangeEventHandler == null)
                    {
                        m_oOnChangeEventHandler = new EventHandler(CartoExceptionManager_OnChange);
                    }
                    else
                    {
                        (ipCartoExceptionInfo as CartoExceptionInfo).OnChange -= m_oOnChangeEventHandler;
                    }
                    (ipCartoExceptionInfo as CartoExceptionInfo).OnChange += m_oOnChangeEventHandler;
                    // fire off event.
                    CartoExceptionManagerEventArgs ceme_args = new CartoExceptionManagerEventArgs(strInstanceId.ToUpper(), strFCName);
                    // Raised on every Add with a non-null info, whether or not the key was new.
                    if (OnChange != null) { OnChange(this, ceme_args); }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

        }

        /// <summary>
        /// Carries the instance id and class name of the entry that changed; raised by Add and by
        /// the relay from a CartoExceptionInfo.
        /// </summary>
        public event CartoExceptionManagerEventHandler OnChange;

        public delegate void CartoExceptionManagerEventHandler(object sender, CartoExceptionManagerEventArgs e);

        /// <summary>
        /// Gets a list of reference feature classes for the specified instance.
        /// </summary>
        private List<string> ReadAllFeatureClassesForInstance(string strInstanceId)
        {
            List<string> oReferenceClasses = new List<string>();
            IRow ipReferenceRow;
            ICursor ipCursor;
            try
            {
                if (m_ipCETable != null)
                {
                    IQueryFilter ipQFilter = new QueryFilterClass();
                    string strInstanceIDField = "MAPID_TXT";
                    int iInstanceIDIdx = m_ipCETable.FindField("MAPID_TXT");
                    string strReferenceClassField = "REFERENCECLASS_TXT";
                    int iReferenceClassIdx = m_ipCETable.FindField(strReferenceClassField);
                    // Reads class names straight from the table rather than from the dictionary,
                    // matching rows whose MAPID_TXT equals the given text.
                    ipQFilter.WhereClause = strInstanceIDField + " = '" + EscapeQueryValue(strInstanceId) + "'";
                    ipQFilter.SubFields = strReferenceClassField;
                    ipCursor = m_ipCETable.Search(ipQFilter, false);
                    ipReferenceRow = ipCursor.NextRow();
                    while (ipReferenceRow != null)
                    {
                        // The index comes from the full table's fields. A null class value makes
                        // the string cast throw, and the list gathered so far is returned after
                        // the catch.
                        string strReferenceClassName = (string)ipReferenceRow.get_Value(iReferenceClassIdx);
                        if (!oReferenceClasses.Contains(strReferenceClassName))
                        {
                            oReferenceClasses.Add(strReferenceClassName);
                        }
                        ipReferenceRow = ipCursor.NextRow();
                    }
                    Marshal.FinalReleaseComObject(ipCursor);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return oReferenceClasses;
        }
    }

    /// <summary>
    /// Identifies a dictionary entry by instance id and feature class. Add passes the upper-cased
    /// id, while the relay in CartoExceptionManager_OnChange passes the key as it was stored.
    /// </summary>
    internal sealed class CartoExceptionManagerEventArgs : System.EventArgs
    {
        private readonly string c_strInstanceId;
        private readonly string c_strFCName;

        public CartoExceptionManagerEventArgs(string strInstanceId, string strFCName)
        {
            this.c_strInstanceId = strInstanceId;
            this.c_strFCName = strFCName;
        }

        public string InstanceId
        {
            get { return this.c_strInstanceId; }
        }

        public string FeatureClass
        {
            get { return this.c_strFCName; }
        }
    }

}
