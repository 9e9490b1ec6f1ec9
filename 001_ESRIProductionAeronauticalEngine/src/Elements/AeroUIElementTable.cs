using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Interfaces;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Elements
{
    /// <summary>
    /// Describes an editor table: an ordered set of fields, matched to a geodatabase table once.
    /// </summary>
    public class AeroUIElementTable : IAeroUIElementTable
        
    {
        /// <summary>
        /// Table Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Table Type
        /// </summary>
        public aeroUIElementTableType TableType { get; set; }

        public List<IAeroUIElementField> m_ipFields;
        private Boolean m_blnHasInitialized = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public AeroUIElementTable()
        {
            this.m_ipFields = new List<IAeroUIElementField>();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="eTableType"></param>
        public AeroUIElementTable(String sName, aeroUIElementTableType eTableType)
        {
            this.m_ipFields = new List<IAeroUIElementField>();
            this.Name = sName;
            this.TableType = eTableType;
        }
        /// <summary>
        /// Adds a Field to the UIElement's List of Fields in order
        /// </summary>
        /// <param name="oUIField"></param>
        public void AddField(IAeroUIElementField oUIField)
        {
            // Names are compared case-insensitively, so "NAME" and "Name" count as one field. The
            // first one added wins.
            if (this.GetField(oUIField.Name) == null)
                this.m_ipFields.Add(oUIField);
        }

        /// <summary>
        /// Gets All Fields in the table
        /// </summary>
        /// <returns></returns>
        public List<IAeroUIElementField> GetAllFields()
        {
            return this.m_ipFields;
        }
        /// <summary>
        /// Gets a Field In AeroUIElementTable
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public IAeroUIElementField GetField(string sName)
        {
            // Matching ignores case, to line up with FindField in the geodatabase.
            return this.m_ipFields.FirstOrDefault(o => o.Name.ToLower() == sName.ToLower());
        }

        /// <summary>
        /// Initialize the UI Element Table with information based on the Geodatabase Version
        /// </summary>
        /// <param name="ipTable"></param>
        public void Initialize(ITable ipTable)
        {
            // Runs only once. A later call with a different table is ignored, so the first table
            // decides the indexes and coded values.
            if (!m_blnHasInitialized)
            {
                //  Get Subtype Field Index
                int iSubtypeField = -2;

                ISubtypes ipSubtype = ipTable as ISubtypes;

                if (ipSubtype != null)
                    iSubtypeField = ipSubtype.SubtypeFieldIndex;

                //  Test each field to see if it is a valid field
                foreach (IAeroUIElementField ipField in this.m_ipFields)
                {
                    ipField.FieldIndex = ipTable.Fields.FindField(ipField.Name);

                    if (ipField.FieldIndex >= 0)
                    {
                        ipField.FieldDataType = ipTable.Fields.get_Field(ipField.FieldIndex).Type;

                        //  Test for a subtype field - it will not have a domain but instead to generate the dictionary
                        //              using the subtype dictionary for the table
                        if (ipField.FieldIndex == iSubtypeField)
                        {
                            Dictionary<string, object> oCVDictionary = new Dictionary<string, object>();

                            IEnumSubtype ipEnumSubtype = ipSubtype.Subtypes;
                            int iSubtypeCode;
                            string sSubtypeDNAme = ipEnumSubtype.Next(out iSubtypeCode);

                            // Enumeration stops at the first empty name. A duplicate subtype name
                            // would throw on Add.
                            while (!string.IsNullOrEmpty(sSubtypeDNAme))
                            {
                                oCVDictionary.Add(sSubtypeDNAme, iSubtypeCode);
                                sSubtypeDNAme = ipEnumSubtype.Next(out iSubtypeCode);
                            }

                            ipField.CodedValueDictionary = oCVDictionary;

                        }
                        else
                        {
                            //  Otherwise check its domain for coded values and update the dictionary
                            ICodedValueDomain2 ipCVD = ipTable.Fields.get_Field(ipField.FieldIndex).Domain as ICodedValueDomain2;

                            if (ipCVD != null)
                            {
                                Dictionary<string, object> oCVDictionary = new Dictionary<string, object>();

                                for (int ii = 0; ii < ipCVD.CodeCount; ii++)
                                {
                                    // Labels are keys, so two codes that share a name would throw
                                    // here.
                                    oCVDictionary.Add(ipCVD.get_Name(ii), ipCVD.get_Value(ii));
                                }
                                ipField.CodedValueDictionary = oCVDictionary;
                            }
                            else
                            {
                                ipField.CodedValueDictionary = null;
                            }

                        }

                    }
                    else
                    {
                        // A field not found in the table gets a default type and no coded values,
                        // and keeps index -1.
                        ipField.FieldDataType = esriFieldType.esriFieldTypeSmallInteger;
                        ipField.CodedValueDictionary = null;
                    }
                }

                this.m_blnHasInitialized = true;
            }
        }

    }
}
