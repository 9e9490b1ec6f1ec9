/*
 * Holds one field of a geodatabase row for editing. FieldValue is the value read from the row when
 * the object is built, and UpdatedValue is the edited value; Store writes UpdatedValue back when
 * it differs or the feature is new. CompareFieldData records another instance's value as the old
 * database value, and GetRecreate then uses that snapshot to decide whether symbology must be
 * recreated. Coded values are looked up by comparing each code's string form with the current
 * value. Save and Load write and read the state in a fixed order, with a version number first.
 * Lookups and emptiness checks also set Error as a side effect.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// COM-visible with a fixed Guid; the parameterless constructor copies this type's GUID into
    /// m_guidCLSID.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("6307EE4E-C6B5-40E0-99B2-66643E0BCCD0")]
    public class AeroFieldData : StorableObject
    {
        /// <summary>
        /// Persisted Version Number 
        /// </summary>
        private int m_iVersion = 1;
        /// <summary>
        /// Field index for the field name
        /// </summary>
        public int FieldIndex { get; private set; }
        /// <summary>
        /// Field name
        /// </summary>
        public string FieldName { get; private set; }
        /// <summary>
        /// Error message if data was bad 
        /// </summary>
        public string Error { get; private set; }
        /// <summary>
        /// Field Value - Original Database Value
        /// </summary>
        public Object FieldValue { get; private set; }
        /// <summary>
        /// Updated Value
        /// </summary>
        public Object UpdatedValue { get; set; }
        /// <summary>
        /// Field visible in UI
        /// </summary>
        public bool Visible { get; private set; }
        /// <summary>
        /// Check if data is valid or not - if empty then data is missing
        /// </summary>
        public bool Valid
        {
            // Only fields that are both required and visible are checked; every other field counts
            // as valid.
            get
            {
                // An empty code value means missing data. A value with no coded match returns its
                // error text, which is not empty, so it still passes this test.
                if (this.Required && this.Visible)
                    return !string.IsNullOrEmpty(this.GetCodeValue());
                else
                    return true;

            }
        }
        /// <summary>
        /// Store the data in passed in row if the data was updated
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public bool Store(IRow row, bool isNewFeature)
        {
            // The index is resolved by name only when no index was known yet, for example after
            // construction without a row.
            if (this.FieldIndex < 0)
            {
                this.FieldIndex = row.Fields.FindField(this.FieldName);
            }
            // New features write every field, even one whose value never changed.
            if (this.IsUpdated() || isNewFeature)
            {
                if (this.FieldIndex >= 0)
                {
                    // DBNull and empty strings both have an empty ToString, so both are written as
                    // DBNull. For example, "" becomes a database null.
                    row.set_Value(this.FieldIndex, string.IsNullOrEmpty(this.UpdatedValue.ToString()) ? DBNull.Value : this.UpdatedValue);
                    // After writing, FieldValue catches up with UpdatedValue, so IsUpdated stays
                    // false until the next edit.
                    this.FieldValue = this.UpdatedValue;

                    return true;
                }
            }
            // Reached when nothing changed on an existing feature, or when the field name was not
            // found in the row.
            return false;
        }
        /// <summary>
        /// Field Required
        /// </summary>
        public bool Required { get; private set; }
        /// <summary>
        /// Field Type (used to determine if data updated otherwise wont store)
        /// </summary>
        public esriFieldType FieldType { get; private set; }
        /// <summary>
        /// Key Value Pair of coded values 
        /// </summary>
        public Dictionary<string, object> CodedValueDictionary { get; private set; }
        /// <summary>
        /// Defines if data requires a recreate of the symbology
        /// </summary>
        public bool RequiresDataRecreate { get; private set; }
        /// <summary>
        /// Defines if data will cause a recreate of the symbology
        /// AFTER data items have been compared
        /// </summary>
        public bool Recreate { get; private set; }
        /// <summary>
        /// List of Values the data has to have to cause recreate
        /// </summary>
        public List<String> RequireValueList { get; private set; }
        /// <summary>
        /// Old database value used in for comparsion
        /// </summary>
        public string OldDatabaseValue { get; private set; }
        /// <summary>
        /// Old database code value
        /// </summary>
        public string OldDatabaseCodeValue { get; private set; }
        /// <summary>
        /// Compare Database Value to check if required for creation
        /// </summary>
        public bool DatabaseUpdated
        {
            get
            {
                // Stays false until CompareFieldData has supplied a snapshot; after that it
                // compares string forms, so 5 and "5" count as equal.
                return this._HadDatabaseValue && !string.Equals(this.UpdatedValue.ToString(), this.OldDatabaseValue);
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public AeroFieldData()
            : base()
        {
            // The GUID comes from the class's Guid attribute.
            this.m_guidCLSID = this.GetType().GUID;
            // Starts as an empty string rather than null; OldDatabaseValue has no such default and
            // stays null until a snapshot or Load sets it.
            this.OldDatabaseCodeValue = "";
        }
        /// <summary>
        /// Recreate is decided only when RequiresDataRecreate is set. With an empty value list, any
        /// change triggers it. With a list {"A"}, "B" to "A" and "A" to "B" trigger it, but "B" to
        /// "C" does not.
        /// </summary>
        private bool GetRecreate(string sOriginalValue, string sTestValue)
        {
            Boolean blnRecreate = false;
            ////////////////////////////////////////////////////////////////////////////
            //if requires data recreate then see if recreate is needed
            ////////////////////////////////////////////////////////////////////////////
            if (this.RequiresDataRecreate)
            {
                ////////////////////////////////////////////////////////////////////////////
                //if no require value list then set blnRecreate to data has changed
                ////////////////////////////////////////////////////////////////////////////
                if (this.RequireValueList.Count == 0)
                {
                    // With no list, any change in the string values triggers a recreate.
                    blnRecreate = !string.Equals(sOriginalValue,sTestValue);
                }
                else if (!string.Equals(sOriginalValue, sTestValue))
                {
                    ////////////////////////////////////////////////////////////////////////////
                    //if value is in list or old value is in list then recreate
                    ////////////////////////////////////////////////////////////////////////////
                    blnRecreate = this.RequireValueList.Contains(sTestValue) | this.RequireValueList.Contains(sOriginalValue);


                }
            }
            // False whenever RequiresDataRecreate is off or the two values are equal.
            return blnRecreate;
        }
        /// <summary>
        /// Public entry point; it asks the private overload only after DatabaseUpdated confirms a
        /// snapshot exists and differs.
        /// </summary>
        public bool GetRecreate()
        {
            if (this.DatabaseUpdated)
            {
                // The current value is passed first and the old one second. The test only checks
                // equality and list membership for each value, so the order does not change the
                // result.
                return this.GetRecreate(this.UpdatedValue.ToString(), this.OldDatabaseValue);
            }
            return false;
        }
        /// <summary>
        /// Compare Field Data to see if original data update value
        /// </summary>
        /// <param name="aeroFieldData"></param>
        /// <returns></returns>
        public void CompareFieldData(AeroFieldData aeroFieldData)
        {
            // The other instance's UpdatedValue becomes this object's old database value, as a
            // string.
            this.OldDatabaseValue = aeroFieldData.UpdatedValue.ToString();
            // The old code is resolved through the other instance's dictionary and may be error
            // text when its value has no coded match.
            this.OldDatabaseCodeValue = aeroFieldData.GetCodeValue();
            // Marks that a snapshot exists; DatabaseUpdated stays false until this is set.
            this._HadDatabaseValue = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ipRow"></param>
        /// <param name="sFieldName"></param>
        /// <param name="oCVDictionary"></param>
        /// <param name="iFieldIndex"></param>
        /// <param name="blnRequired"></param>
        /// <param name="oDefault"></param>
        public AeroFieldData(IRow ipRow, string sFieldName, Dictionary<string, object> oCVDictionary, bool blnRequired = false, int iFieldIndex = -1, bool blnVisible = true, object oDefault = null, esriFieldType eFieldType = esriFieldType.esriFieldTypeSmallInteger, Boolean blnRequiresRecreate = false, List<String> oRequiresValueList = null)
            : this()
        {
            // Chains to the parameterless constructor first, so the GUID and the empty
            // OldDatabaseCodeValue are already set.
            FieldName = sFieldName;
            this.Required = blnRequired;
            this.Visible = blnVisible;
            // A new dictionary is built in key order, so later changes to the caller's dictionary
            // do not reach this object.
            this.CodedValueDictionary = oCVDictionary == null ? null : oCVDictionary.OrderBy(o=>o.Key).ToDictionary(o => o.Key, x => x.Value);
            this.FieldType = eFieldType;
            this.Recreate = false;
            this.RequiresDataRecreate = blnRequiresRecreate;
            // The value list is kept only when blnRequiresRecreate is true; otherwise it becomes
            // an empty list, so it is never null.
            this.RequireValueList = oRequiresValueList == null ? new List<String>() : blnRequiresRecreate ? oRequiresValueList : new List<String>();
            this.OldDatabaseCodeValue = "";

            // Without a row, both values start as DBNull and the field counts as empty.
            this.FieldValue = DBNull.Value;
            this.UpdatedValue = this.FieldValue;
            // A negative index is normalized to -1 so that Store can resolve it by name later.
            this.FieldIndex = iFieldIndex >= 0 ? iFieldIndex : -1;

            if (ipRow != null)
            {
                // An explicit index wins over looking the field up by name.
                this.FieldIndex = iFieldIndex >= 0 ? iFieldIndex : ipRow.Fields.FindField(sFieldName);
                if (this.FieldIndex >= 0)
                {
                    this.FieldValue = ipRow.get_Value(this.FieldIndex);

                    // Null is turned into DBNull so that the later ToString calls have an object
                    // to work on.
                    if (this.FieldValue == null)
                        this.FieldValue = DBNull.Value;

                    // Both values start equal, so IsUpdated is false right after loading.
                    this.UpdatedValue = this.FieldValue;

                    // The default applies only when the row value is empty. It is set on both
                    // FieldValue and UpdatedValue, so Store writes it only for a new feature.
                    if (oDefault != null)
                    {
                        if (this.IsEmpty())
                        {
                            this.FieldValue = oDefault;
                            this.UpdatedValue = this.FieldValue;
                        }
                    }
                    // IsEmpty already writes the same message into Error; the assignment here
                    // repeats it.
                    if (blnRequired)
                    {
                        if (this.IsEmpty())
                            this.Error = string.Format("Value for {0} is missing.", this.FieldName);
                    }
                }
                else
                {
                    // A field absent from the row leaves FieldIndex negative. ToString then shows
                    // this error, and Store retries the lookup by name.
                    this.Error = string.Format("Field {0} is missing.", this.FieldName);
                    this.FieldValue = DBNull.Value;
                    this.UpdatedValue = this.FieldValue;
                }
            }
            
        }
        /// <summary>
        /// Shows Error instead of the value when the field is empty and either required or
        /// unresolved; the IsEmpty call has just refreshed that error.
        /// </summary>
        public override string ToString()
        {
            if (this.IsEmpty() && (this.Required || this.FieldIndex < 0))
                return string.Format("{0}: {1}", this.FieldName, this.Error);
            else
                return string.Format("{0}: {1}", this.FieldName, this.GetDisplayValue());
        }
        /// <summary>
        /// Uses object.Equals on boxed values, so the types must match too. A boxed int 5 and a
        /// boxed short 5 count as updated.
        /// </summary>
        public bool IsUpdated()
        {
            return !object.Equals(this.UpdatedValue, this.FieldValue);
        }
        /// <summary>
        /// The read order must mirror Save exactly; a difference shifts every later field in the
        /// stream.
        /// </summary>
        public override void Load(IStream pstm)
        {
            // always call base class Load first to init security & licensing
            base.Load(pstm);

            try
            {
                // Reading the version first lets version 0 streams, which lack the trailing
                // fields, still load.
                int iVersion = this.m_oPersistStreamHelper.ReadInt32(pstm);

                // Fields common to every version.
                if (iVersion >= 0)
                {
                    this.FieldIndex = this.m_oPersistStreamHelper.ReadInt32(pstm);
                    this.FieldName = this.m_oPersistStreamHelper.ReadString(pstm);
                    this.Error = this.m_oPersistStreamHelper.ReadString(pstm);
                    this.Required = this.m_oPersistStreamHelper.ReadBoolean(pstm);
                    this.Visible = this.m_oPersistStreamHelper.ReadBoolean(pstm);

                    // A flag written by Save tells whether a coded value property set follows.
                    bool blnHasCodeValueDictionary = this.m_oPersistStreamHelper.ReadBoolean(pstm);
                    if (blnHasCodeValueDictionary)
                    {
                        IPropertySet ipProp = this.m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPropertySet;
                        object key, value;
                        // GetAllProperties returns two parallel arrays, so keys[i] names
                        // values[i].
                        ipProp.GetAllProperties(out key, out value);

                        this.CodedValueDictionary = new Dictionary<string, object>();
                        object[] keys = null;
                        object[] values = null;

                        keys = (object[])key;
                        values = (object[])value;


                        for (int ii = 0; ii < keys.Length; ii++)
                        {
                            this.CodedValueDictionary.Add(keys[ii] as string, values[ii]);
                        }


                    }

                    IPropertySet ipValue = this.m_oPersistStreamHelper.ReadObjectSafely(pstm) as IPropertySet;

                    // Both values come back from one property set, which keeps their original
                    // types.
                    this.FieldValue = ipValue.GetProperty("FieldValue");
                    this.UpdatedValue = ipValue.GetProperty("UpdatedValue");
                    this.RequireValueList = new List<string>();
                    // Defaults for version 0 streams; version 1 data below overwrites them.
                    this.FieldType = esriFieldType.esriFieldTypeSmallInteger;                    
                }
                // Version 1 adds the field type, recreate settings, value list and snapshot state.
                if (iVersion >= 1)
                {
                    this.FieldType = (esriFieldType)this.m_oPersistStreamHelper.ReadInt32(pstm);
                    this.RequiresDataRecreate = this.m_oPersistStreamHelper.ReadBoolean(pstm);
                    // The list is stored as a count followed by that many strings.
                    int iRCount = this.m_oPersistStreamHelper.ReadInt32(pstm);
                    this.RequireValueList = new List<string>();
                    for (int ii = 0; ii < iRCount; ii++)
                    {
                        this.RequireValueList.Add(this.m_oPersistStreamHelper.ReadString(pstm));
                    }
                    this.OldDatabaseValue = this.m_oPersistStreamHelper.ReadString(pstm);
                    this.OldDatabaseCodeValue = this.m_oPersistStreamHelper.ReadString(pstm);
                    this._HadDatabaseValue = this.m_oPersistStreamHelper.ReadBoolean(pstm);
                }
                
            }
            catch (Exception ourEx)
            {
                // Errors while reading are passed to the shared handler and not rethrown, so a
                // partly read object may remain.
                ExceptionHandler.HandleException(this.GetType().Namespace, ourEx);
            }
        }
        /// <summary>
        /// Always writes the current version layout; Load reads the same order back.
        /// </summary>
        public override void Save(IStream pstm, int fClearDirty)
        {
            // let base do work if any necessary
            base.Save(pstm, fClearDirty);

            try
            {
                // first assignmnet should be serialized version number so we can change in future
                this.m_oPersistStreamHelper.SaveInt32(pstm, this.m_iVersion);

                this.m_oPersistStreamHelper.SaveInt32(pstm, this.FieldIndex);
                this.m_oPersistStreamHelper.SaveString(pstm, this.FieldName);
                this.m_oPersistStreamHelper.SaveString(pstm, this.Error);
                this.m_oPersistStreamHelper.SaveBoolean(pstm, this.Required);

                this.m_oPersistStreamHelper.SaveBoolean(pstm, this.Visible);

                // The presence flag is written even when there is no dictionary, so Load always
                // knows whether to read one.
                this.m_oPersistStreamHelper.SaveBoolean(pstm, this.CodedValueDictionary != null);


                if (this.CodedValueDictionary != null)
                {
                    // The coded values are copied into a property set so they can be persisted as
                    // a COM object.
                    IPropertySet ipProp = new PropertySetClass();
                    foreach (string item in this.CodedValueDictionary.Keys)
                    {
                        ipProp.SetProperty(item, this.CodedValueDictionary[item]);
                    }

                    this.m_oPersistStreamHelper.SaveObjectSafely(pstm, ipProp as IPersist);
                }

                // Both values go into one property set, so they keep their types instead of being
                // turned into strings.
                IPropertySet ipPropSet = new PropertySetClass();
                ipPropSet.SetProperty("FieldValue", this.FieldValue);
                ipPropSet.SetProperty("UpdatedValue", this.UpdatedValue);

               
                //save value properties
                this.m_oPersistStreamHelper.SaveObjectSafely(pstm, ipPropSet as IPersist);

                // Stored as an integer and cast back to esriFieldType in Load.
                this.m_oPersistStreamHelper.SaveInt32(pstm, (int)this.FieldType);
                this.m_oPersistStreamHelper.SaveBoolean(pstm, this.RequiresDataRecreate);
                // The count comes first so Load knows how many strings to read.
                this.m_oPersistStreamHelper.SaveInt32(pstm, this.RequireValueList.Count);
                foreach (string itemRV in this.RequireValueList)
                {
                    this.m_oPersistStreamHelper.SaveString(pstm, itemRV);
                }
                this.m_oPersistStreamHelper.SaveString(pstm, this.OldDatabaseValue);
                this.m_oPersistStreamHelper.SaveString(pstm, this.OldDatabaseCodeValue);
                // Saving this flag keeps DatabaseUpdated working after a reload.
                this.m_oPersistStreamHelper.SaveBoolean(pstm, this._HadDatabaseValue);

            }
            catch (Exception ourEx)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ourEx);
            }

        }

        /// <summary>
        /// Set only by CompareFieldData or Load; it gates DatabaseUpdated and therefore
        /// GetRecreate.
        /// </summary>
        private bool _HadDatabaseValue = false;
        /// <summary>
        /// Returns "name (code)" for coded fields. For example, an entry "Paved" with value 1 gives
        /// "Paved (1)". Values are matched by string, so a short 1 matches an int 1.
        /// </summary>
        private string GetDisplayValue()
        {
            try
            {
                // A field without a coded value dictionary shows its raw value.
                if (this.CodedValueDictionary != null)
                {

                    //  Get the display value from dictionary
                    KeyValuePair<string, Object> ovKVP = this.CodedValueDictionary.FirstOrDefault(o => o.Value.ToString() == this.UpdatedValue.ToString());

                    //  Test for value in dictionary
                    if (ovKVP.Value != null)
                    {
                        return string.Format("{0} ({1})", ovKVP.Key, ovKVP.Value.ToString());
                    }
                    else
                    {
                        // An empty value shows as blank rather than as an error.
                        if (string.IsNullOrEmpty(this.UpdatedValue.ToString()))
                        {
                            return "";

                        }
                        else
                        {

                            //  otherwise it is an error
                            this.Error = string.Format("Value {1} for {0} is incorrect.", this.FieldName, this.UpdatedValue);

                            // An unmatched value stores the message in Error and returns it as the
                            // display text.
                            return string.Format("{0}", this.Error);
                        }


                    }
                }

                return this.UpdatedValue == null ? "" : this.UpdatedValue.ToString();
            }
            catch (Exception ourEx)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ourEx);
            }
            // Reached only after an exception has been handled.
            return "";
        }
        /// <summary>
        /// Same lookup as GetDisplayValue, but returns only the code name, for example "Paved".
        /// Valid and CompareFieldData depend on this result.
        /// </summary>
        public string GetCodeValue()
        {
            try
            {
                if (this.CodedValueDictionary != null)
                {

                    //  Get the display value from dictionary
                    KeyValuePair<string, Object> ovKVP = this.CodedValueDictionary.FirstOrDefault(o => o.Value.ToString() == this.UpdatedValue.ToString());

                    //  Test for value in dictionary
                    if (ovKVP.Value != null)
                    {
                        return string.Format("{0}", ovKVP.Key);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this.UpdatedValue.ToString()))
                        {
                            return "";

                        }
                        else
                        {

                            //  otherwise it is an error
                            this.Error = string.Format("Value {1} for {0} is incorrect.", this.FieldName, this.UpdatedValue);

                            return string.Format("{0}", this.Error);
                        }


                    }
                }

                return this.UpdatedValue == null ? "" : this.UpdatedValue.ToString();
            }
            catch (Exception ourEx)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ourEx);
            }
            return "";
        }
        /// <summary>
        /// Same lookup applied to the original FieldValue, giving the code name the row had before
        /// editing.
        /// </summary>
        public string GetOldCodeValue()
        {
            try
            {
                if (this.CodedValueDictionary != null)
                {

                    //  Get the display value from dictionary
                    KeyValuePair<string, Object> ovKVP = this.CodedValueDictionary.FirstOrDefault(o => o.Value.ToString() == this.FieldValue.ToString());

                    //  Test for value in dictionary
                    if (ovKVP.Value != null)
                    {
                        return string.Format("{0}", ovKVP.Key);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(this.FieldValue.ToString()))
                        {
                            return "";

                        }
                        else
                        {

                            //  otherwise it is an error
                            this.Error = string.Format("Value {1} for {0} is incorrect.", this.FieldName, this.FieldValue);

                            return string.Format("{0}", this.Error);
                        }


                    }
                }

                return this.FieldValue == null ? "" : this.FieldValue.ToString();
            }
            catch (Exception ourEx)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ourEx);
            }
            return "";
        }

        /// <summary>
        /// Checks UpdatedValue and also writes the missing-value message into Error. An empty
        /// string does not count as empty here, even though Store writes it as DBNull.
        /// </summary>
        private bool IsEmpty()
        {
            if (this.UpdatedValue == null || this.UpdatedValue == DBNull.Value)
                this.Error = string.Format("Value for {0} is missing.", this.FieldName);

            return (this.UpdatedValue == null || this.UpdatedValue == DBNull.Value);
        }
    }
}
