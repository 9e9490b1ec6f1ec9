using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Interfaces;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// COM-visible, persistable record of one feature or row: its field values, related records and
    /// UI selection state.
    /// </summary>
    [Guid("A58B4989-45F3-4C38-8E6F-6DDA487E6ADF")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    /// <summary>
    /// Class to store an Aero Element.
    /// </summary>
    public class AeroElementData : StorableObject
    {
        /// <summary>
        /// List of <see cref="AeroFieldData"/> elements
        /// </summary>
        public List<AeroFieldData> FieldDataList { get; private set; }

        /// <summary>
        /// Dictionary of <see cref="AeroFieldData"/> elements
        /// </summary>
        public Dictionary<string, AeroFieldData> FieldDataDictionary { get; private set; }

        /// <summary>
        /// List of related <see cref="AeroElementData"/>
        /// </summary>
        public List<AeroElementData> RelatedData { get; private set; }

        /// <summary>
        /// Element Feature Class Name
        /// </summary>
        public string FeatureClassName { get; private set; }

        /// <summary>
        /// Error during creation or update
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Element OID
        /// </summary>
        public int OID { get; private set; }

        /// <summary>
        /// Persistence version written first by Save; Load reads the field dictionary only when the
        /// stored version is 1 or higher.
        /// </summary>
        private int m_iVersion = 1;

        /// <summary>
        /// Element UI Selection
        /// </summary>
        public aeroElementDataSelection Selection { get; set; }

        /// <summary>
        /// Constructor. 
        /// </summary>
        public AeroElementData()
        {
            m_guidCLSID = this.GetType().GUID;
        }

        /// <summary>
        /// Updates OID to a new one
        /// </summary>
        /// <param name="oid"></param>
        public void UpdateOID(int oid)
        {
            // Only a record that has no database row yet, marked by OID -1 from the row
            // constructor, takes a new OID; once an OID is set it is never overwritten here.
            if (OID < 0)
                OID = oid;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        public AeroElementData(IRow ipRow, string sFeatureClassName, List<IAeroUIElementField> ipFieldList)
        {
            m_guidCLSID = this.GetType().GUID;
            FeatureClassName = sFeatureClassName;
            FieldDataList = new List<AeroFieldData>();
            FieldDataDictionary = new Dictionary<string, AeroFieldData>();
            RelatedData = new List<AeroElementData>();
            // A null row makes a record for a feature not yet stored, marked by OID -1 so
            // UpdateOID can assign one later.
            OID = ipRow == null ? -1 : ipRow.OID;
            foreach (var field in ipFieldList)
            {
                AeroFieldData fieldData = new AeroFieldData(ipRow, field.Name, field.CodedValueDictionary,
                   field.Required, field.FieldIndex, field.Visible, field.DefaultValue, field.FieldDataType, field.RequiresRecreate,
                   field.RequiresValueList);

                FieldDataList.Add(fieldData);
                // The dictionary is keyed by exact field name, so a repeated name keeps the last
                // field data while the list keeps every entry.
                FieldDataDictionary[fieldData.FieldName] = fieldData;
            }
            Selection = aeroElementDataSelection.aeroEDSNone;
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        public AeroElementData(string sFeatureClassName, List<AeroElementData> oRelatedData, List<AeroFieldData> ipFieldData, int iOID)
        {
            m_guidCLSID = this.GetType().GUID;
            FeatureClassName = sFeatureClassName;
            // The given lists are stored by reference, not copied, so later changes made by the
            // caller show up in this record.
            FieldDataList = ipFieldData;
            RelatedData = oRelatedData;
            OID = iOID;
            Selection = aeroElementDataSelection.aeroEDSNone;
            FieldDataDictionary = new Dictionary<string, AeroFieldData>();
            foreach (AeroFieldData fieldData in ipFieldData)
            {
                FieldDataDictionary[fieldData.FieldName] = fieldData;
            } 
        }

        /// <summary>
        /// Is the database updated?
        /// </summary>
        public bool DatabaseUpdated
        {
            get
            {
                // True when at least one field reports DatabaseUpdated; an empty field list gives
                // false.
                return FieldDataList.Where(o => o.DatabaseUpdated).Count() > 0;
            }
        }

        /// <summary>
        /// Compares the field data with the given aero element data
        /// </summary>
        /// <param name="aeroElementData"></param>
        public void CompareData(AeroElementData aeroElementData)
        {
            foreach (var field in aeroElementData.FieldDataList)
            {
                var myField = GetFieldData(field.FieldName);
                if (myField != null)
                {
                    // Only fields present in both records are compared, because GetFieldData never
                    // returns null and the placeholder it makes for an unknown name is not part of
                    // this record.
                    myField.CompareFieldData(field);
                }
            }
        }


        /// <summary>
        /// Requires new element because one ore more fields can not be updated
        /// </summary>
        public bool GetRecreate
        {
            get
            {
                foreach (var field in FieldDataList)
                {
                    // One field that needs recreation is enough for the whole element to need
                    // replacing instead of being updated in place.
                    if (field.GetRecreate())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Write out the feature class name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return FeatureClassName;
        }

        /// <summary>
        /// Returns true if the feature has any updated fields
        /// </summary>
        /// <returns></returns>
        public bool IsUpdated()
        {
            return FieldDataList.Where(o => o.IsUpdated()).Count() > 0;
        }

        /// <summary>
        /// Returns a list of updated fields
        /// </summary>
        /// <returns></returns>
        public List<AeroFieldData> GetUpdatedFieldList()
        {
            return FieldDataList.Where(o => o.IsUpdated()).ToList();
        }

        /// <summary>
        /// Adds a related data element to this element.
        /// </summary>
        /// <param name="oData"></param>
        public virtual void AddRelatedData(AeroElementData oData)
        {
            if (RelatedData == null)
            {
                RelatedData = new List<AeroElementData>();
            }
            // A related record with the same feature class name, compared without case, and the
            // same OID replaces the earlier one, so each pair appears at most once.
            RelatedData.RemoveAll(o => o.FeatureClassName.ToLower() == oData.FeatureClassName.ToLower() && o.OID == oData.OID);
            RelatedData.Add(oData);
        }

        /// <summary>
        /// Returns a field data for a given field name
        /// </summary>
        /// <param name="sFieldName"></param>
        /// <returns></returns>
        public AeroFieldData GetFieldData(string sFieldName)
        {
            if (FieldDataList == null)
            {
                FieldDataList = new List<AeroFieldData>();
            }
            // The field is looked up in the list without case, unlike FieldDataDictionary, whose
            // keys are matched with case.
            AeroFieldData oAeroFieldData = FieldDataList.FirstOrDefault(o => o.FieldName.ToLower() == sFieldName.ToLower());
            if (oAeroFieldData == null)
            {
                // An unknown name never yields null: a detached placeholder field with no row,
                // index -1 and small-integer type is returned, and it is not added to the list.
                oAeroFieldData = new AeroFieldData(null, sFieldName, new Dictionary<string, object>(), false, -1, true, null, 
                    esriFieldType.esriFieldTypeSmallInteger, false, null);
            }
            return oAeroFieldData;
        }

        /// <summary>
        /// Returns a field value from the field data.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sFieldName"></param>
        /// <param name="oDefault"></param>
        /// <returns></returns>
        public T GetFieldValue<T>(string sFieldName, object oDefault = null)
        {
            AeroFieldData oAeroFieldData = GetFieldData(sFieldName);
            try
            {
                // Null-like stored values, DBNull or text that prints as empty, return the
                // caller's default; the default must be castable to T or this throws and falls
                // through to default(T).
                if (oAeroFieldData == null || oAeroFieldData.UpdatedValue == System.DBNull.Value || (oAeroFieldData.UpdatedValue != null && string.IsNullOrEmpty(oAeroFieldData.UpdatedValue.ToString())))
                    return oDefault == null ? default(T) : (T)oDefault;
                object oValue = oAeroFieldData.UpdatedValue;

                // The value is first converted to the CLR type of the field, then to T when T is
                // another type; for example, an Integer field read as long gives the Int32 as long.
                switch (oAeroFieldData.FieldType)
	            {
		            case esriFieldType.esriFieldTypeSmallInteger:
                        oValue = Convert.ToInt16(oValue);
                        break;
		            case esriFieldType.esriFieldTypeInteger:
                        oValue = Convert.ToInt32(oValue);
                        break;
		            case esriFieldType.esriFieldTypeSingle:
                        oValue = Convert.ToSingle(oValue);
                        break;
                    case esriFieldType.esriFieldTypeDouble:
                        oValue = Convert.ToDouble(oValue);
                        break;
                    case esriFieldType.esriFieldTypeString:
                        oValue = Convert.ToString(oValue);
                        break;
                    case esriFieldType.esriFieldTypeDate:
                        oValue = Convert.ToDateTime(oValue);
                        break;
                    case esriFieldType.esriFieldTypeOID:
                        oValue = Convert.ToInt32(oValue);
                        break;
                }
                // A failed conversion or cast is swallowed, so errors look the same as a stored
                // default(T).
                return oValue is T ? (T)oValue : (T)Convert.ChangeType(oValue, typeof(T));
            }
            catch
            {
            }
            return default(T);
        }

        /// <summary>
        /// Sets an element field data for this element. 
        /// <para>Note: The element field data must have a valid field name that already exists in this element.</para>
        /// </summary>
        /// <param name="oFieldData"></param>
        public void SetFieldData(AeroFieldData oFieldData)
        {
            if (oFieldData != null)
            {
                if (FieldDataList == null)
                {
                    FieldDataList = new List<AeroFieldData>();
                }
                // An existing field with the same name, compared without case, is replaced;
                // FieldDataDictionary is not updated here and can still hold the old entry.
                FieldDataList.RemoveAll(o => o.FieldName.ToLower() == oFieldData.FieldName.ToLower());
                FieldDataList.Add(oFieldData);
            }
        }


        /// <summary>
        /// Saves the component to a IStream object
        /// </summary>
        /// <param name="pstm"></param>
        /// <param name="fClearDirty"></param>
        public override void Save(IStream pstm, int fClearDirty)
        {
            base.Save(pstm, fClearDirty);
            try
            {
                // The write order here must match Load exactly: version, class name, error, OID,
                // selection, field list, related list, then keyed dictionary.
                m_oPersistStreamHelper.SaveInt32(pstm, m_iVersion);
                m_oPersistStreamHelper.SaveString(pstm, this.FeatureClassName);
                m_oPersistStreamHelper.SaveString(pstm, this.Error);
                m_oPersistStreamHelper.SaveInt32(pstm, this.OID);
                m_oPersistStreamHelper.SaveInt32(pstm, (int)this.Selection);
                // Each list is written with its count first so Load knows how many objects to read
                // back.
                m_oPersistStreamHelper.SaveInt32(pstm, this.FieldDataList.Count);
                foreach (var FieldData in FieldDataList)
                {
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, FieldData);
                }
                m_oPersistStreamHelper.SaveInt32(pstm, this.RelatedData.Count);
                foreach (var relatedData in RelatedData)
                {
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, relatedData);
                }
                m_oPersistStreamHelper.SaveInt32(pstm, this.FieldDataDictionary.Count);
                foreach (var keyValue in FieldDataDictionary)
                {
                    m_oPersistStreamHelper.SaveString(pstm, keyValue.Key);
                    m_oPersistStreamHelper.SaveObjectSafely(pstm, keyValue.Value);
                }
            }
            catch (Exception ex)
            {
                // A failure partway through leaves a partly written stream and is only reported,
                // not rethrown.
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Loads a component from a IStream object
        /// </summary>
        /// <param name="pstm"></param>
        public override void Load(IStream pstm)
        {
            base.Load(pstm);
            try
            {
                // The dictionary is reset first so a stream written at version 0 loads with an
                // empty dictionary instead of leftover entries.
                FieldDataDictionary = new Dictionary<string, AeroFieldData>();
                int version = m_oPersistStreamHelper.ReadInt32(pstm);
                if (version >= 0)
                {
                    this.FeatureClassName = m_oPersistStreamHelper.ReadString(pstm);
                    this.Error = m_oPersistStreamHelper.ReadString(pstm);
                    this.OID = m_oPersistStreamHelper.ReadInt32(pstm);
                    this.Selection = (aeroElementDataSelection)m_oPersistStreamHelper.ReadInt32(pstm);
                    int iCount = m_oPersistStreamHelper.ReadInt32(pstm);
                    FieldDataList = new List<AeroFieldData>();
                    for (int pIndex = 0; pIndex < iCount; pIndex++)
                    {
                        // An object that does not load as the expected type is added as null, so
                        // later code that walks the lists can meet null entries.
                        AeroFieldData pFieldData = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroFieldData;
                        FieldDataList.Add(pFieldData);
                    }
                    iCount = m_oPersistStreamHelper.ReadInt32(pstm);
                    RelatedData = new List<AeroElementData>();
                    for (int pIndex = 0; pIndex < iCount; pIndex++)
                    {
                        AeroElementData pRelatedData = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroElementData;
                        RelatedData.Add(pRelatedData);
                    }
                }
                // The dictionary section exists only from version 1 onward; a version 0 stream
                // stops after the related records.
                if (version >=1)
                {
                    int iCount = m_oPersistStreamHelper.ReadInt32(pstm);
                    for (int pIndex = 0; pIndex < iCount; pIndex++)
                    {
                        string key = m_oPersistStreamHelper.ReadString(pstm);
                        AeroFieldData pFieldData = m_oPersistStreamHelper.ReadObjectSafely(pstm) as AeroFieldData;
                        // Add throws on a repeated key, which the catch below reports, leaving the
                        // dictionary only partly loaded.
                        FieldDataDictionary.Add(key, pFieldData);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
    }
}
