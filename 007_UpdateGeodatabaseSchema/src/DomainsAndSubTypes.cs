/*
 * Builds in-memory descriptions of geodatabase subtypes and attribute domains from two sources: an
 * XML schema definition and a live geodatabase read through ArcObjects interfaces. The
 * constructors of each class fill the same string-based properties, so an object loaded from XML
 * can be set against one loaded from the database. DatabaseDomain.CompareDomain does that
 * comparison, treating the instance as the schema side and its argument as the target. It returns
 * a text of differences, empty when they agree.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using System.Xml.Linq;
using System.Collections.Generic;
/******************************************************************************************************************************
 * The definitions for the subtype and domain classes.  
 * **************************************************************************************************************************/
namespace UpdateGeodatabaseSchema
{
    /// <summary>
    /// Holds a table's subtype field name, its default subtype code and the subtypes themselves;
    /// codes are kept as strings whichever constructor is used.
    /// </summary>
    public class DatabaseSubtypes
    {
        /// <summary>
        /// Constructor to build a subtypes objects from an xml definition for a database
        /// </summary>
        /// <param name="sSubtypeFieldName">Name of the subtype field</param>
        /// <param name="sDefaultSubtypeCode">Name of the default subtype code</param>
        /// <param name="oDataset">XML element containing the xml definition of the subtypes</param>
        public DatabaseSubtypes(string sSubtypeFieldName, string sDefaultSubtypeCode, XElement oDataset)
        {
            SubtypeFieldName = sSubtypeFieldName;
            DefaultSubtypeCode = sDefaultSubtypeCode;
            CodedValues = new List<DatabaseSubtype>();

            // Load the subtypes
            List<XElement> oSubtypes = Utilities.GetAttributeElements(oDataset, "Subtype").ToList();
            // Each Subtype element is parsed by the DatabaseSubtype constructor; entries are added
            // in document order, and repeated codes become separate entries.
            foreach (XElement oSubtype in oSubtypes)
            {
                CodedValues.Add(new DatabaseSubtype(oSubtype));
            }
        }
        /// <summary>
        /// Constructor to build a subtypes object from a geodatabase
        /// </summary>
        /// <param name="ipSubtypes">Database subtypes object containing the subtype information for a table</param>
        /// <param name="tableFields">Fields of the table</param>
        public DatabaseSubtypes(ISubtypes ipSubtypes, IFields tableFields)
        {
            SubtypeFieldName = ipSubtypes.SubtypeFieldName;
            // The integer default code becomes a string so it has the same form as a code read
            // from XML, for example 3 becomes "3".
            DefaultSubtypeCode = ipSubtypes.DefaultSubtypeCode.ToString();
            CodedValues = new List<DatabaseSubtype>();

            // Get a list of the names of the fields in the file
            List<string> fieldNames = GetFieldNames(tableFields);

            // Load the subtype objects
            IEnumSubtype ipSubtypeEnum = ipSubtypes.Subtypes;
            int iSubtypeCode;
            // Next returns the subtype name and passes its code through the out parameter; a null
            // or empty name ends the loop.
            string sSubtype = ipSubtypeEnum.Next(out iSubtypeCode);
            while (!string.IsNullOrEmpty(sSubtype))
            {
                DatabaseSubtype oDatabaseSubtype = new DatabaseSubtype(iSubtypeCode.ToString(), sSubtype);

                // Add the field info into the filed info list
                foreach (string sFieldName in fieldNames)
                {
                    // Every table field is queried for every subtype, and only fields with a
                    // domain assigned for this subtype get a field info entry, whose third
                    // argument is passed as an empty string.
                    IDomain ipDomain = ipSubtypes.get_Domain(iSubtypeCode, sFieldName);
                    if (ipDomain != null)
                    {
                        oDatabaseSubtype.SubtypeFieldInfo.Add(new DatabaseSubtypeFieldInfo(sFieldName, ipDomain.Name, ""));
                    }
                }

                // Add the subtype to the coded values
                CodedValues.Add(oDatabaseSubtype);
                // Advancing at the end of the body, after the add, keeps each code paired with the
                // name returned in the same call.
                sSubtype = ipSubtypeEnum.Next(out iSubtypeCode);
            }
        }

        /// <summary>
        /// Get a list of the names of the fields in the subtype file.
        /// </summary>
        /// <param name="tableFields">Fields of the table</param>
        /// <returns>List of field names</returns>
        private List<string> GetFieldNames(ESRI.ArcGIS.Geodatabase.IFields tableFields)
        {
            List<string> fieldNames = new List<string>();
            // Fields are read by index up to FieldCount; a table with no fields gives an empty
            // list, and then no subtype gets field info.
            for (int i = 0; i < tableFields.FieldCount; i++)
            {
                ESRI.ArcGIS.Geodatabase.IField ipField = tableFields.get_Field(i);
                fieldNames.Add(ipField.Name);
            }

            return fieldNames;
        }

        // Properties

        public List<DatabaseSubtype> CodedValues { get; private set; }

        public string DefaultSubtypeCode { get; private set; }
        public string SubtypeFieldName { get; private set; }

    }



    /// <summary>
    /// Describes one attribute domain either as a range with minimum and maximum kept as strings,
    /// or as a list of code and name pairs.
    /// </summary>
    public class DatabaseDomain
    {
        public DatabaseDomain(XElement oDomainElement)
        {
            XAttribute oAttribute = Utilities.GetAttribute(oDomainElement, "Type");
            DomainName = Utilities.GetElementValue(oDomainElement, "DomainName");
            DomainFieldType = Utilities.GetElementValue(oDomainElement, "FieldType");
            CodedValues = new List<DataMapping>();
            // Without a Type attribute only the name and field type are set: IsCodedValueDomain
            // stays false, DomainType, MinValue and MaxValue stay null, and CodedValues stays
            // empty.
            if (oAttribute != null)
            {
                // The type is matched without regard to case, and any other value is treated as a
                // coded value domain.
                if (oAttribute.Value.ToLower() == "esri:RangeDomain".ToLower())
                {
                    IsCodedValueDomain = false;
                    DomainType = "Range";
                    MinValue = Utilities.GetElementValue(oDomainElement, "MinValue");
                    MaxValue = Utilities.GetElementValue(oDomainElement, "MaxValue");

                }
                else
                {
                    // Empty strings match what the database constructor stores for a coded value
                    // domain, so the range properties of two coded value domains are equal.
                    MinValue = "";
                    MaxValue = "";
                    IsCodedValueDomain = true;
                    DomainType = "CodedValue";

                    List<XElement> oElements = Utilities.GetAttributeElements(oDomainElement, "CodedValue").ToList();
                    foreach (XElement oElement in oElements)
                    {
                        string sName = Utilities.GetElementValue(oElement, "Name");
                        string sValue = Utilities.GetElementValue(oElement, "Code");
                        CodedValues.Add(new DataMapping(sValue, sName, true));
                    }
                }
            }
        }

        public DatabaseDomain(IDomain ipDomain)
        {
            DomainName = ipDomain.Name;
            CodedValues = new List<DataMapping>();
            // Any domain type other than a range is treated as a coded value domain and cast to
            // ICodedValueDomain.
            if (ipDomain.Type == esriDomainType.esriDTRange)
            {
                IsCodedValueDomain = false;
                DomainType = "Range";
                // The enum name, such as esriFieldTypeDouble, is what CompareDomain tests for, and
                // it is compared as text with the FieldType value read from XML.
                DomainFieldType = ipDomain.FieldType.ToString();
                // The bounds are stored through ToString, so their text can differ from the XML
                // form; CompareDomain parses double and float ranges for this reason.
                MinValue = (((ESRI.ArcGIS.Geodatabase.IRangeDomain)ipDomain).MinValue).ToString();
                MaxValue = (((ESRI.ArcGIS.Geodatabase.IRangeDomain)ipDomain).MaxValue).ToString();
            }
            else
            {
                MinValue = "";
                MaxValue = "";
                IsCodedValueDomain = true;
                DomainType = "CodedValue";
                DomainFieldType = ipDomain.FieldType.ToString();

                for (int i = 0; i < ((ESRI.ArcGIS.Geodatabase.ICodedValueDomain)ipDomain).CodeCount; i++)
                {
                    string sName = ((ESRI.ArcGIS.Geodatabase.ICodedValueDomain)ipDomain).get_Name(i);
                    string sValue = (((ESRI.ArcGIS.Geodatabase.ICodedValueDomain)ipDomain).get_Value(i)).ToString();
                    CodedValues.Add(new DataMapping(sValue, sName, true));
                }
            }
        }

        /// <summary>
        /// Compares this domain, taken as the schema, with the target domain and returns an empty
        /// string when they agree, otherwise every difference joined into one message.
        /// </summary>
        public string CompareDomain(DatabaseDomain oDomain)
        {
            string sMessage = "";
            // When one side is a range and the other a coded value domain, values are not compared
            // and only the kind mismatch is reported.
            if (IsCodedValueDomain == oDomain.IsCodedValueDomain)
            {
                if (IsCodedValueDomain)
                {
                    sMessage += Utilities.CompareDataMappingLists(this.CodedValues, oDomain.CodedValues, "Code");
                }
                else
                {
                    // Alter by a very small amount due to rounding errors on the floating point numbers
                    if (DomainFieldType == "esriFieldTypeDouble" || DomainFieldType == "esriFieldTypeFloat")
                    {
                        // Both bounds are checked against a tolerance of 0.0001. For example, a
                        // schema minimum of "0.1" against a target of "0.10000000149" differs by
                        // about 1.5e-9 and passes, while "0.2" differs by 0.1 and causes one
                        // message that shows both ranges.
                        double fSchemaMinValue = Utilities.ParseDouble(MinValue);
                        double fMinValueDifference = Math.Abs(Utilities.ParseDouble(oDomain.MinValue) - fSchemaMinValue); ;
                        double fSchemaMaxValue = Utilities.ParseDouble(MaxValue);
                        double fMaxValueDifference = Math.Abs(Utilities.ParseDouble(oDomain.MaxValue) - fSchemaMaxValue); ;
                        if (fMinValueDifference > 0.0001 || fMaxValueDifference > 0.0001)
                        {
                            sMessage += string.Format(" Range in schema is {0} to {1} while target is {2} to {3}.", MinValue, MaxValue, oDomain.MinValue, oDomain.MaxValue);
                        }
                    }
                    else
                    {
                        // Other field types compare the text exactly, so "5" against "5.0" is
                        // reported as a difference.
                        if (MinValue != oDomain.MinValue || MaxValue != oDomain.MaxValue)
                        {
                            sMessage += string.Format(" Range in schema is {0} to {1} while target is {2} to {3}.", MinValue, MaxValue, oDomain.MinValue, oDomain.MaxValue);
                        }
                    }
                }
            }
            else
            {
                sMessage += string.Format(" Is Coded Value in schema is {0} while target is {1}.", IsCodedValueDomain, oDomain.IsCodedValueDomain);
            }

            // Field type and domain type are checked even after a kind mismatch, so that case
            // usually also adds a Domain Type message.
            if (DomainFieldType != oDomain.DomainFieldType)
            {
                sMessage += string.Format(" Domain Field Type in schema is {0} while target is {1}.", DomainFieldType, oDomain.DomainFieldType);
            }

            if (DomainType != oDomain.DomainType)
            {
                sMessage += string.Format(" Domain Type in schema is {0} while target is {1}.", DomainType, oDomain.DomainType);
            }

            if (!string.IsNullOrEmpty(sMessage))
            {
                // The name prefix is added only when something differed. The message parts already
                // begin with a space, so the result reads like "Domain D  Range in schema is 0 to
                // 10 while target is 0 to 12."
                sMessage = string.Format("Domain {0}{1}{2}", DomainName, " ", sMessage);
            }


            return sMessage;
        }

        // Properties
        public List<DataMapping> CodedValues { get; private set; }

        public string DomainFieldType { get; private set; }
        public string DomainName { get; private set; }
        public string DomainType { get; private set; }
        public bool IsCodedValueDomain { get; private set; }
        public string MaxValue { get; private set; }
        public string MinValue { get; private set; }
    }
}
