/*
 * Wraps one geodatabase row's field values, held in an AeroElementData, so that profile edits can
 * be kept in a stream and written back to the database. The constructors build that data in one of
 * three ways: from a row, from cloned field and related lists, or from another instance with OID
 * -1. Load and Save mirror each other by writing an integer and then the element data.
 * StoreUpdates pushes field changes into the table, creating a row when the OID is negative and
 * then taking that row's OID. A second call therefore updates the same row instead of creating
 * another.
 */
namespace ESRI.Production.Aeronautical.Engine.Elements.ICAOProfile
{
    using System.Runtime.InteropServices;
    using ESRI.ArcGIS.esriSystem;
    using ESRI.ArcGIS.Geodatabase;
    using ESRI.Production.Aeronautical.Engine.Interfaces;
    using ESRI.Production.Aeronautical.Engine.Utilities;
    using ESRI.Production.Engine;
    using System.ComponentModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Guid("47207DDB-5105-40C7-8A0B-1E77770AB6E9"), ClassInterface(ClassInterfaceType.None), ComVisible(true)]
    public class AeroProfileData: StorableObject
    {
        #region Member Variables
        /// <remarks>Version 0: Initial version</remarks>
        private int m_iVersion = 0;

        /// <summary>
        /// Runtime-only status that callers set and read. Save does not write it, so a newly loaded
        /// instance starts at aeroPDSNoChange.
        /// </summary>
        private aeroProfileDataStatus _DataStatus = aeroProfileDataStatus.aeroPDSNoChange;
        [Browsable(false)]
        public AeroElementData ElementData { get; private set; } 
        #endregion


        #region Constructor and Destructor
        
        /// <summary>
		/// Constructor.
		/// </summary>
		public AeroProfileData()
		{
			// Leaves ElementData null until Load fills it. The properties below that read
			// ElementData need it set before use.
			m_guidCLSID = GetType().GUID;
        }

        /// <summary>
        /// Constructor. Used to create new profile data
        /// </summary>
        /// <param name="row"></param>
        public AeroProfileData(IRow row, List<IAeroUIElementField> ipFieldList, String sTableName)
        {
            m_guidCLSID = GetType().GUID;
            ElementData = new AeroElementData(row, sTableName, ipFieldList);
        }

        /// <summary>
        /// Constructor. Used to create new profile data
        /// </summary>
        /// <param name="sFeatureClassName"></param>
        public AeroProfileData(String sFeatureClassName, List<AeroElementData> oRelatedData, List<AeroFieldData> ipFieldData, Int32 iOID)
        {
            m_guidCLSID = GetType().GUID;

            // Each field and related item is passed through Clone before use. A null list becomes
            // an empty list rather than null.
            List<AeroFieldData> oClonedFieldData = new List<AeroFieldData>();
            if (ipFieldData != null)
            {
                foreach (AeroFieldData item in ipFieldData)
                {
                    oClonedFieldData.Add(item.Clone() as AeroFieldData);
                }
            }

            List<AeroElementData> oClonedRelated = new List<AeroElementData>();
            if (oRelatedData != null)
            {
                foreach (AeroElementData item in oRelatedData)
                {
                    oClonedRelated.Add(item.Clone() as AeroElementData);
                }
            }

            ElementData = new AeroElementData(sFeatureClassName, oClonedRelated, oClonedFieldData, iOID);
        }

        public AeroProfileData(AeroProfileData oExistingProfileData)
        {
            m_guidCLSID = GetType().GUID;
            // Passes the existing field and related lists as given, without the per-item Clone of
            // the constructor above. It sets OID to -1, so StoreUpdates will create a new row for
            // this copy.
            ElementData = new AeroElementData(oExistingProfileData.ElementData.FeatureClassName,
                oExistingProfileData.ElementData.RelatedData, oExistingProfileData.ElementData.FieldDataList, -1);
        }

        #endregion

        #region Support Methods

        public override void Load(IStream pstm)
        {
            base.Load(pstm);

            // Reads the integer that Save writes first, which is the version. The element data is
            // read only when that integer is not negative; otherwise ElementData keeps its current
            // value.
            Int32 iOID = m_oPersistStreamHelper.ReadInt32(pstm);
            if (iOID >= 0)
            {
                ElementData = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroElementData;
            }
        }

        public aeroProfileDataStatus DataStatus
        {
            get
            {
                return _DataStatus;
            }
            set
            {
                _DataStatus = value;
            }
        }

        /// <summary>
        /// This property and the two after it read straight from ElementData. They need it set by a
        /// non-default constructor or by Load.
        /// </summary>
        public virtual bool IsDatabaseUpdated
        {
            get
            {
                return ElementData.DatabaseUpdated;
            }
        }
        public virtual bool IsUpdated
        {
            get
            {
                return ElementData.IsUpdated();
            }
        }

        public virtual bool GetRecreate
        {
            get
            {
                return ElementData.GetRecreate;
            }
        }
        #endregion Support Methods


        #region Overriden StorableObject Methods

        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);
            // The write order (base state, version, element data) must match the reads in Load.
            m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
            m_oPersistStreamHelper.SaveObjectSafely(pstm, ElementData);
        }
        #endregion



        public virtual bool IsValid
        {
            get
            {
                // True when no field reports itself invalid. An empty field list counts as valid.
                return ElementData.FieldDataList.Count(o => !o.Valid) == 0;
            }
        }



        public virtual bool StoreUpdates(ESRI.ArcGIS.Geodatabase.IWorkspace workspace)
        {
            try
            {
                // Resolves the table from ElementData's feature class name in the given workspace.
                // A name that does not resolve to an ITable makes the method return false.
                IAeroQualifiedName oQualifiedName = new AeroQualifiedName(workspace, false);
                ITable ipTable = oQualifiedName.GetDataset(ElementData.FeatureClassName) as ITable;

                if (ipTable != null)
                {
                    //When the Oid is < 0 it means it is disjoint feature and we need to re-create it.
                    IRow ipRow = ElementData.OID < 0 ? ipTable.CreateRow() : ipTable.GetRow(ElementData.OID);
                    
                    // Tells each field whether it is writing into a freshly created row.
                    bool bRecreate = ElementData.OID < 0;

                    //Loop the attributes and update them.
                    bool bHasUpdates = false;
                    if (ipRow != null)
                    {
                        foreach (AeroFieldData oField in ElementData.FieldDataList)
                        {
                            // Store is called for every field before its result is OR-ed in. All
                            // fields therefore write, even after an earlier one has reported a
                            // change.
                            bool bHasFieldUpdates = oField.Store(ipRow, bRecreate);
                            bHasUpdates |= bHasFieldUpdates;
                        }

                        // The row is stored only when some field changed. With no changes the
                        // method still returns true.
                        if (bHasUpdates) 
                        {
                            ipRow.Store();

                            // After the store, an open edit operation is ended and a new one
                            // started, so later edits fall into a separate operation.
                            if (((ESRI.ArcGIS.Geodatabase.IWorkspaceEdit2)workspace).IsInEditOperation)
                            {
                                ((ESRI.ArcGIS.Geodatabase.IWorkspaceEdit)workspace).StopEditOperation();
                                ((ESRI.ArcGIS.Geodatabase.IWorkspaceEdit)workspace).StartEditOperation();
                            }

                            // Example: a copy with OID -1 gets a new row, and after Store the
                            // row's OID, say 57, replaces -1. The next call then takes the GetRow
                            // path.
                            if (ElementData.OID < 0) ElementData.UpdateOID(ipRow.OID);
                        }
                    }
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors go to the shared handler and the method returns false.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            
            return false;
        }

        public virtual void CompareData(AeroProfileData aeroProfileData)
        {
            if (aeroProfileData != null)
            {
                // Delegates the comparison to ElementData. A null argument is ignored.
                ElementData.CompareData(aeroProfileData.ElementData);
            }
        }

        public virtual List<AeroElementData> GetElementDataListToRegister()
        {
            // Returns a fresh list on each call. It is empty when there is no element data, and
            // otherwise holds just ElementData.
            if (ElementData == null) return new List<AeroElementData>();

            return new List<AeroElementData>() { ElementData};
        }
    }
}
