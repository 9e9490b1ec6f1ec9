/*
 * Keeps two case-insensitive maps for a geodatabase workspace: bare table name to qualified name,
 * and qualified name to IDatasetName. Callers can then open datasets, feature classes and tables,
 * or qualify field names, without knowing the owner or database prefix. Initialize fills both maps
 * either from a property set returned by AeroUtilitiesClass or, when the reinitialize flag is set,
 * by walking the workspace's dataset names and descending into feature datasets. Keys are stored
 * upper-cased, and the first dataset seen for a given bare name keeps that key. Lookups resolve
 * only what Initialize has added, and most failures go to ExceptionHandler and yield an empty or
 * null result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using System.Linq;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// COM-exposed implementation of IAeroQualifiedName; an instance is tied to whichever workspace
    /// or workspaces were passed to Initialize.
    /// </summary>
    [ComVisible(true)]
    [Guid("837CCC09-6EB4-4F66-AFE6-150A22A0D7C0")]
    public sealed class AeroQualifiedName : IAeroQualifiedName
    {
        #region member variables
        /// <summary>
        /// Taken from the workspace in Initialize and used only to split a qualified dataset name
        /// into owner, database and table parts; if the workspace does not implement ISQLSyntax it
        /// stays null and the first ParseTableName call throws into the handler.
        /// </summary>
        private ISQLSyntax m_ipSqlSyntax;
        /// <summary>
        /// Upper-cased bare table name to the qualified name exactly as the dataset reported it,
        /// e.g. key "AIRPORT" to value "Owner.Airport".
        /// </summary>
        private Dictionary<string, string> m_ipTableName_QualifiedNameDictionary;
        /// <summary>
        /// Upper-cased qualified name to its IDatasetName, so a dataset can be opened later without
        /// enumerating the workspace again.
        /// </summary>
        private Dictionary<string, IDatasetName> m_ipQualifiedName_DatasetNameDictionary;
        /// <summary>
        /// When true, Initialize enumerates the workspace directly instead of using the property
        /// set; only the second constructor sets it.
        /// </summary>
        private bool m_blnReInitialize = false;
        #endregion

        #region constructor

        /// <summary>
        /// Leaves both maps empty, so every lookup returns empty or null until Initialize is
        /// called.
        /// </summary>
        public AeroQualifiedName()
        {
            this.m_ipTableName_QualifiedNameDictionary = new Dictionary<string, string>();
            this.m_ipQualifiedName_DatasetNameDictionary = new Dictionary<string, IDatasetName>();
        }

        /// <summary>
        /// Stores the flag before calling Initialize, because Initialize reads it to choose the
        /// enumeration path.
        /// </summary>
        public AeroQualifiedName(IWorkspace ipWorkspace, bool blnReintialize = false)
        {
            this.m_ipTableName_QualifiedNameDictionary = new Dictionary<string, string>();
            this.m_ipQualifiedName_DatasetNameDictionary = new Dictionary<string, IDatasetName>();
            this.m_blnReInitialize = blnReintialize;
            this.Initialize(ipWorkspace);
        }


        #endregion

        #region IAeroQualifiedName Members

        /// <summary>
        /// Case-insensitive on the bare name only; a name not found gives the empty string rather
        /// than null, and a null argument throws from ToUpper because nothing here catches it.
        /// </summary>
        public string GetQualifiedName(string strTableName)
        {
         
            if (this.m_ipTableName_QualifiedNameDictionary.ContainsKey(strTableName.ToUpper()))
            {
                return this.m_ipTableName_QualifiedNameDictionary[strTableName.ToUpper()];
            }

            return "";
        }

        /// <summary>
        /// Adds to the existing maps without clearing them, so calling it again for another
        /// workspace merges entries and keeps earlier values for keys that already exist.
        /// </summary>
        public void Initialize(IWorkspace ipWorkspace)
        {
            try
            {
                this.m_ipSqlSyntax = ipWorkspace as ISQLSyntax;

                if (this.m_blnReInitialize == false)
                {
                    IAeroUtilities pAeroUtils = new AeroUtilitiesClass();

                    // Only the values of this property set are used, and they are expected to be
                    // IDatasetName objects; the keys are ignored.
                    IPropertySet ipDatasets = pAeroUtils.Workspace_GetDatasets(ipWorkspace);

                    object objKeys, objValues;
                    ipDatasets.GetAllProperties(out objKeys, out objValues);

                    object[] objK = null;
                    object[] objV = null;
                    // GetAllProperties returns parallel arrays, so index i of the keys matches
                    // index i of the values.
                    objK = (object[])objKeys;
                    objV = (object[])objValues;
                    object pObjValue = null;
                    for (int i = 0; i < objK.Length; i++)
                    {
                        pObjValue = objV[i];

                        if (pObjValue != null)
                        {
                            IDatasetName ipDsetName = pObjValue as IDatasetName;

                            string strOwner, strDatabase, strTableName;
                            // For "DB.OWNER.AIRPORT" the table part is "AIRPORT", which becomes
                            // the bare-name key.
                            this.m_ipSqlSyntax.ParseTableName(ipDsetName.Name, out strOwner, out strDatabase, out strTableName);

                            // If two owners both have an AIRPORT table, only the first one found
                            // is reachable by the bare name; the second is still reachable by its
                            // full qualified name through the other map.
                            if (!this.m_ipTableName_QualifiedNameDictionary.ContainsKey(strTableName.ToUpper()))
                            {
                                this.m_ipTableName_QualifiedNameDictionary.Add(strTableName.ToUpper(), ipDsetName.Name);
                            }

                            if (!this.m_ipQualifiedName_DatasetNameDictionary.ContainsKey(ipDsetName.Name.ToUpper()))
                            {
                                this.m_ipQualifiedName_DatasetNameDictionary.Add(ipDsetName.Name.ToUpper(), ipDsetName);
                            }
                        }
                    }
                }
                else
                {
                    // Lists only top-level names; ProcessDataset recurses into feature datasets to
                    // reach the feature classes inside them.
                    IEnumDatasetName pDatasetNames = ipWorkspace.get_DatasetNames(esriDatasetType.esriDTAny);
                    this.ProcessDatasets(pDatasetNames);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Accepts either a bare or a qualified name and tries the bare-name map first. For
        /// example, "airport" becomes "AIRPORT", maps to "Owner.Airport", which is upper-cased to
        /// find the IDatasetName that is then opened. Each call opens the dataset again through
        /// IName.Open; the result is null when the name is unknown or opening fails.
        /// </summary>
        public IDataset GetDataset(string strDatasetName)
        {
            try
            {
                IDatasetName ipDatasetName = null;
                if (this.m_ipTableName_QualifiedNameDictionary.ContainsKey(strDatasetName.ToUpper()))
                {
                    // get the name
                    string strQualifiedName = this.m_ipTableName_QualifiedNameDictionary[strDatasetName.ToUpper()].ToUpper();

                    // get the dataset name
                    ipDatasetName = this.m_ipQualifiedName_DatasetNameDictionary[strQualifiedName];
                }
                else if (this.m_ipQualifiedName_DatasetNameDictionary.ContainsKey(strDatasetName.ToUpper()))
                {
                    ipDatasetName = this.m_ipQualifiedName_DatasetNameDictionary[strDatasetName.ToUpper()];
                }

                if (ipDatasetName != null)
                {
                    return (ipDatasetName as IName).Open() as IDataset;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return null;
        }

        /// <summary>
        /// Returns null both for unknown names and for datasets that are not feature classes,
        /// because of the as-cast.
        /// </summary>
        public IFeatureClass GetFeatureClass(string strDatasetName)
        {
            try
            {
                IDataset pDataset = this.GetDataset(strDatasetName);
                if (pDataset != null)
                {
                    return pDataset as IFeatureClass;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return null;
        }

        /// <summary>
        /// Feature classes also implement ITable, so this returns them as well as plain tables.
        /// </summary>
        public ITable GetTable(string strDatasetName)
        {
            try
            {
                IDataset pDataset = this.GetDataset(strDatasetName);
                if (pDataset != null)
                {
                    return pDataset as ITable;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return null;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Resets the enumerator so iteration always starts at the first name; together with
        /// ProcessDataset this recurses through feature datasets.
        /// </summary>
        private void ProcessDatasets(IEnumDatasetName ipEnumDatasetName)
        {
            try
            {
                if (ipEnumDatasetName != null)
                {
                    ipEnumDatasetName.Reset();
                    IDatasetName pDatasetName = null;
                    while ((pDatasetName = ipEnumDatasetName.Next()) != null)
                    {
                        this.ProcessDataset(pDatasetName);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private void ProcessDataset(IDatasetName ipDatasetName)
        {
            try
            {
                if (ipDatasetName != null)
                {
                    // A feature dataset itself is not added to either map; only the feature
                    // classes it contains are.
                    if (ipDatasetName.Type == ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTFeatureDataset)
                    {
                        IFeatureDatasetName pFeatureDatasetName = ipDatasetName as IFeatureDatasetName;
                        this.ProcessDatasets(pFeatureDatasetName.FeatureClassNames);
                    }
                    else
                    {
                        // Same key rules as the property-set path in Initialize: the first dataset
                        // for a bare name keeps it.
                        string strOwner, strDatabase, strTableName;
                        this.m_ipSqlSyntax.ParseTableName(ipDatasetName.Name, out strOwner, out strDatabase, out strTableName);

                        if (!this.m_ipTableName_QualifiedNameDictionary.ContainsKey(strTableName.ToUpper()))
                        {
                            this.m_ipTableName_QualifiedNameDictionary.Add(strTableName.ToUpper(), ipDatasetName.Name);
                        }

                        if (!this.m_ipQualifiedName_DatasetNameDictionary.ContainsKey(ipDatasetName.Name.ToUpper()))
                        {
                            this.m_ipQualifiedName_DatasetNameDictionary.Add(ipDatasetName.Name.ToUpper(), ipDatasetName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        #endregion

        #region IAeroQualifiedName Members


        /// <summary>
        /// Checks only the bare-name map, so a fully qualified name returns false unless it also
        /// happens to be a bare key.
        /// </summary>
        public bool DatasetExists(string sTableName)
        {
            return m_ipTableName_QualifiedNameDictionary.ContainsKey(sTableName.ToUpper());
        }

        /// <summary>
        /// If the table name "airport" is stored as "Owner.Airport", field "NAME" becomes
        /// "Owner.Airport.NAME". A name that is already qualified is used as passed, and an unknown
        /// table returns the field name unchanged.
        /// </summary>
        public string GetQualifiedFieldName(string sTableName, string sFieldName)
        {
            string strName = sFieldName;
            try
            {
                // try to get the full qualified database name
                if (DatasetExists(sTableName))
                {
                    strName = String.Format("{0}.{1}", this.GetQualifiedName(sTableName), sFieldName);
                }
                    // If the table name is already a full qualified name, use the prefix as it is
                else if (this.m_ipQualifiedName_DatasetNameDictionary.ContainsKey(sTableName.ToUpper()))
                {
                    strName = String.Format("{0}.{1}", sTableName, sFieldName);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return strName;
        }


        /// <summary>
        /// Splits each entry on dots and treats the last two parts as table and field.
        /// "AIRPORT.NAME" is re-qualified through GetQualifiedFieldName, and so is
        /// "X.AIRPORT.NAME", which uses only "AIRPORT" and "NAME". A name with no dot is copied
        /// unchanged. If an exception occurs, the entries added so far are returned.
        /// </summary>
        public IBSTRArray QualifyFieldNames(IBSTRArray ipInBstrArray)
        {
            IBSTRArray ipOUtArray = new BSTRArrayClass();
            try
            {
                for (int i = 0; i < ipInBstrArray.Count; i++)
                {
                    string sFieldName = ipInBstrArray.GetString(i);                    
                    
                        string[] sPartsOFFieldName = sFieldName.Split(".".ToCharArray());
                        if (sPartsOFFieldName.Length > 1)
                        {
                            ipOUtArray.AddString(GetQualifiedFieldName(sPartsOFFieldName[sPartsOFFieldName.Length - 2], sPartsOFFieldName[sPartsOFFieldName.Length - 1]));
                        }
                        else
                        {
                            ipOUtArray.AddString(sFieldName);
                        }
                    
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return ipOUtArray;
        }

        /// <summary>
        /// Selects dataset names whose key ends in "_C" (or "_A") and whose key without those two
        /// characters is also a key. For example, "OWNER.RUNWAY_C" is returned only if
        /// "OWNER.RUNWAY" is present. The result is an empty list when nothing matches or an
        /// exception occurs.
        /// </summary>
        public List<IDatasetName> GetCartoorAnnoDatasetNames(bool blnCarto)
        {
            List<IDatasetName> ipNames = new List<IDatasetName>();
            try
            {
                string sEndComaprestring = (blnCarto ? "_C" : "_A");
               return  m_ipQualifiedName_DatasetNameDictionary.Where(o => o.Key.ToUpper().EndsWith(sEndComaprestring) &&
                    m_ipQualifiedName_DatasetNameDictionary.Count(x => x.Key.ToUpper() == o.Key.Remove(o.Key.Length - 2)) > 0).Select(o => o.Value).ToList();
               
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

            return ipNames;
        }

        /// <summary>
        /// Returns every IDatasetName in the map's enumeration order, including those only
        /// reachable by qualified name.
        /// </summary>
        public List<IDatasetName> GetAllDatasetNames()
        {
            return m_ipQualifiedName_DatasetNameDictionary.Select(o => o.Value).ToList();
        }
        #endregion
    }
}
