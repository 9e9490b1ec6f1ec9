using System;
using System.Collections.Generic;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Describes one editor field. FieldIndex, FieldDataType and CodedValueDictionary are filled in
    /// by AeroUIElementTable.Initialize from the actual table.
    /// </summary>
    public class AeroUIElementField : IAeroUIElementField
    {
        /// <summary>
        /// Field Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Is the field required
        /// </summary>
        public bool Required { get; set; }
        /// <summary>
        /// visible 
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Field Type
        /// </summary>
        public aeroUIElementFieldType FieldType { get; set; }
        /// <summary>
        /// Field index for the field name
        /// </summary>
        public int FieldIndex { get; set; }
        /// <summary>
        /// Dictionary of Coded Values
        /// </summary>
        public Dictionary<string, object> CodedValueDictionary { get; set; }
        /// <summary>
        /// Default Value
        /// </summary>
        public object DefaultValue { get; set; }
        /// <summary>
        /// Original Database Field Type
        /// </summary>
        public esriFieldType FieldDataType { get; set; }
        /// <summary>
        /// Determines if Recreate is necessary
        /// </summary>
        public Boolean RequiresRecreate { get; set; }
        /// <summary>
        /// List of values if require recreate is to be performed
        /// </summary>
        public List<string> RequiresValueList { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="blnRequired"></param>
        /// <param name="eFieldType"></param>
        /// <param name="iFieldIndex"></param>
        /// <param name="oDefault"></param>
        public AeroUIElementField(string sName, bool blnRequired, bool blnVisible, aeroUIElementFieldType eFieldType, int iFieldIndex = -1, object oDefault = null, Boolean blnRequiresRecreate = false, List<String> oRequiresValueList = null)
        {
            this.Name = sName;
            this.Required = blnRequired;
            this.Visible = blnVisible;
            this.FieldType = eFieldType;
            // -1 means the index is not yet known. Initialize overwrites it in every case.
            this.FieldIndex = iFieldIndex;
            this.DefaultValue = oDefault;
            this.RequiresRecreate = blnRequiresRecreate;
            // May be null. AeroFieldData substitutes an empty list.
            this.RequiresValueList = oRequiresValueList;
            
        }

        /// <summary>
        /// Constructor for a visible string field by default: an editable field shows its value,
        /// a required one must have it, and the principal value is its default.
        /// </summary>
        public AeroUIElementField(string sName, bool blnRequired = false, bool blnVisible = true, aeroUIElementFieldType? eFieldType = null, bool isEditable = false, bool isRequired = false, string principalValue = null)
            : this(sName, blnRequired || isRequired, blnVisible || isEditable, eFieldType ?? aeroUIElementFieldType.aeroUIEFTString, -1, principalValue)
        {
        }
    }
}
