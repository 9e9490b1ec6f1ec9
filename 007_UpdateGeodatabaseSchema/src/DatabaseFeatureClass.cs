/*
 * Builds a comparable description of a geodatabase table or feature class, either from an XML
 * dataset element or from a live ArcObjects IFeatureClass or ITable. It gathers the field list,
 * subtypes, class IDs, configuration keyword and shape details. All three constructors follow the
 * same order: add fields through AddField, which keeps the first of any names differing only in
 * case; build subtypes; strip the shape-derived names in the exclusion list; then set
 * FieldsLoaded. CompareFeatureClass then checks this instance, reported as the schema, against
 * another, reported as the target. It returns one text report and also fills listMissingFields and
 * MissingSubtypes, so those two only mean something after a comparison has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace UpdateGeodatabaseSchema
{
    // Represents one of the following: Feature Class, Table, Object Class
    public class DatabaseFeatureClass
    {
        #region Constructor
        /// <summary>
        /// Child elements are matched by local name ignoring case, so namespace and letter case of
        /// the XML tags do not matter. The DatasetType element is read without a null check, so it
        /// must be present.
        /// </summary>
        public DatabaseFeatureClass(XElement oDataset, string sFeatureDSName)
        {
            // Initialization of fields
            this.listMissingFields = new List<DatabaseField>();
            // Name
            XElement oNameElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("Name").ToLower());
            // Type
            XElement oTypeElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("DatasetType").ToLower());
            // Which type of dataset
            IsFeatureClass = (oTypeElement.Value == "esriDTFeatureClass" ? true : false);
            this.enumDatasetType = Utilities.ConvertStringToDatasetType(oTypeElement.Value);
            // A missing Name element gives "". The split on the next step keeps only the part
            // after the last dot, so "OWNER.ROADS" becomes "ROADS" and "ROADS" stays as is.
            string sNodeName = (oNameElement == null ? "" : oNameElement.Value);
            // Remove owner (if any)
            this.Name = sNodeName.Split(".".ToCharArray()).ToList().Last();
            // Get field info
            this.Fields = new List<DatabaseField>();
            // Going through AddField means that if two Field elements share a name in any case,
            // only the first is kept.
            foreach (var field in Utilities.GetAttributeElements(oDataset, "Field"))
            {
                this.AddField(new DatabaseField(field));
            }
            // Get subtype info
            XElement oElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("SubTypeFieldName").ToLower());
            this.SubTypeFieldName = (oElement == null ? "" : oElement.Value);
            XElement oDefaultSubtypeCodeElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("DefaultSubtypeCode").ToLower());
            // Subtypes are built only when both the subtype field name and the default code are
            // non-empty. Otherwise Subtypes stays null, which the comparison methods treat as
            // having no subtypes.
            this.DefaultSubtypeCode = (oDefaultSubtypeCodeElement == null ? "" : oDefaultSubtypeCodeElement.Value);
            // Get subtypes
            if (!string.IsNullOrEmpty(this.SubTypeFieldName) && !string.IsNullOrEmpty(this.DefaultSubtypeCode))
            {
                this.Subtypes = new DatabaseSubtypes(this.SubTypeFieldName, this.DefaultSubtypeCode, oDataset);
            }
            // Compile the list of fields while excluding unnecessary fields
            this.Fields.RemoveAll(o => this.ipExcludedFieldNameList.Where(j => j.ToUpper() == o.Name.ToUpper()).Count() > 0);
            // This is set only after the exclusion step has pruned shape and length/area fields by
            // case-insensitive name, so "Shape_Area" is removed just like "SHAPE_Area".
            this.FieldsLoaded = true;
            // Now, get the info from GDBX
            // Feature dataset Name
            this.sFeatureDatasetName = (sFeatureDSName == null ? "" : sFeatureDSName);
            // CLSID
            XElement oCLSIDElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("CLSID").ToLower());
            // Both class IDs are null when their element is absent.
            this.uidCLSID = (oCLSIDElement == null ? null : Utilities.ConvertStringToUID(oCLSIDElement.Value));
            // EXTCLSID
            XElement oEXTCLSIDElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("EXTCLSID").ToLower());
            this.uidEXTCLSID = (oEXTCLSIDElement == null ? null : Utilities.ConvertStringToUID(oEXTCLSIDElement.Value));
            // ConfigKeyWord
            XElement oConfigKeywordElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("ConfigurationKeyword").ToLower());
            this.sConfigKeyWord = (oConfigKeywordElement == null ? "" : oConfigKeywordElement.Value);
            // OID Field Name
            XElement oOIDFieldNameElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("OIDFieldName").ToLower());
            this.sOIDFieldName = (oOIDFieldNameElement == null ? "" : oOIDFieldNameElement.Value);
            
            // Load feature class specific information
            if (this.IsFeatureClass)
            {
                // Shape Field name
                XElement oShapeFieldNameElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("ShapeFieldName").ToLower());
                this.sShapeFieldName = (oShapeFieldNameElement == null ? "" : oShapeFieldNameElement.Value);
                // Feature Type
                XElement oFeatureTypeElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("FeatureType").ToLower());
                // When the elements are absent, the feature type defaults to simple and the
                // geometry type to esriGeometryAny. For non-feature-class datasets these, and the
                // shape field name, keep their type defaults.
                this.enumFeatureType = (oFeatureTypeElement == null ? esriFeatureType.esriFTSimple : Utilities.ConvertStringToFeatureType(oFeatureTypeElement.Value));
                // Shape Type
                XElement oShapeTypeElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == ("ShapeType").ToLower());
                this.enumGeometryType = (oShapeTypeElement == null ? esriGeometryType.esriGeometryAny : Utilities.ConvertStringToGeometryType(oShapeTypeElement.Value));
            }
        }

        // Creates a class twin (a copy) from the DE
        public DatabaseFeatureClass(IFeatureClass ipFeatureClass)
        {
            // Initilize the field list
            this.ipExcludedFieldNameList = new List<string> { "SHAPE_Length", "SHAPE_Area", "SHAPE.STArea()", "SHAPE.STLength()", "SHAPE", "SHAPE.LEN", "SHAPE.AREA" };
            // This is a feature class
            this.IsFeatureClass = true;
            // Get the subsection of the name
            string sName = (ipFeatureClass as IDataset).Name;
            // Remove owner (if any)
            this.Name = sName.Split(".".ToCharArray()).ToList().Last();
            // Fields are read in index order, so on a case-insensitive name clash the lower index
            // wins.
            this.Fields = new List<DatabaseField>();
            IFields ipFields = ipFeatureClass.Fields;
            for (int i = 0; i < ipFields.FieldCount; i++)
            {
                this.AddField(new UpdateGeodatabaseSchema.DatabaseField(ipFields.get_Field(i)));
            }
            // Subtypes are built only when the class implements ISubtypes and reports HasSubtype;
            // otherwise they stay null.
            if (ipFeatureClass is ISubtypes)
            {
                if ((ipFeatureClass as ISubtypes).HasSubtype)
                {
                    this.Subtypes = new DatabaseSubtypes(ipFeatureClass as ISubtypes, ipFields);
                }
            }
            // Compile the list of fields while excluding unnecessary fields
            this.Fields.RemoveAll(o => this.ipExcludedFieldNameList.Where(j => j.ToUpper() == o.Name.ToUpper()).Count() > 0);
            this.FieldsLoaded = true;
            // Now, get the info from DE
            this.uidCLSID = ipFeatureClass.CLSID;
            this.uidEXTCLSID = ipFeatureClass.EXTCLSID;
            this.sOIDFieldName = ipFeatureClass.OIDFieldName;
            this.sShapeFieldName = ipFeatureClass.ShapeFieldName;
            this.enumDatasetType = esriDatasetType.esriDTFeatureClass;
            this.enumFeatureType = ipFeatureClass.FeatureType;
            this.enumGeometryType = ipFeatureClass.ShapeType;
            // This stays null when the class is not an IDataset or its workspace does not expose
            // IWorkspaceConfiguration.
            this.sConfigKeyWord = null;
            IDataset ipDataset = ipFeatureClass as IDataset;
            if (ipDataset != null)
            {
                IWorkspaceConfiguration ipWC = ipDataset.Workspace as IWorkspaceConfiguration;
                if (ipWC != null)
                {
                    // Takes the name of the first keyword yielded by the workspace's
                    // ConfigurationKeywords enumeration.
                    this.sConfigKeyWord = ipWC.ConfigurationKeywords.Next().Name;
                }
            }
        }

        // Creates a class twin (a copy) of a table from the DE
        public DatabaseFeatureClass(ITable ipTable)
        {
            // Initilize the field list
            this.ipExcludedFieldNameList = new List<string> { "SHAPE_Length", "SHAPE_Area", "SHAPE.STArea()", "SHAPE.STLength()", "SHAPE", "SHAPE.LEN", "SHAPE.AREA" };
            // This is a feature class
            this.IsFeatureClass = true;
            // Get the subsection of the name
            string sName = (ipTable as IDataset).Name;
            // Remove owner (if any)
            this.Name = sName.Split(".".ToCharArray()).ToList().Last();
            // This follows the same field, subtype and exclusion steps as the feature class
            // constructor.
            this.Fields = new List<DatabaseField>();
            IFields ipFields = ipTable.Fields;
            for (int i = 0; i < ipFields.FieldCount; i++)
            {
                this.AddField(new DatabaseField(ipFields.get_Field(i)));
            }
            if (ipTable is ISubtypes)
            {
                if ((ipTable as ISubtypes).HasSubtype)
                {
                    this.Subtypes = new DatabaseSubtypes(ipTable as ISubtypes, ipFields);
                }
            }
            // Compile the list of fields while excluding unnecessary fields
            this.Fields.RemoveAll(o => this.ipExcludedFieldNameList.Where(j => j.ToUpper() == o.Name.ToUpper()).Count() > 0);
            this.FieldsLoaded = true;
            // Now, get the info from DE
            this.uidCLSID = ipTable.CLSID;
            this.uidEXTCLSID = ipTable.EXTCLSID;
            this.sOIDFieldName = ipTable.OIDFieldName;
            // Forcing the table type makes CompareFeatureClass skip the geometry check and label
            // the report "Table".
            this.enumDatasetType = esriDatasetType.esriDTTable;
            // There is no shape field. Geometry and feature type are never assigned here and keep
            // their type defaults.
            this.sShapeFieldName = null;
            this.sConfigKeyWord = null;
            IDataset ipDataset = ipTable as IDataset;
            if (ipDataset != null)
            {
                IWorkspaceConfiguration ipWC = ipDataset.Workspace as IWorkspaceConfiguration;
                if (ipWC != null)
                {
                    // Same rule as for feature classes: the first keyword the workspace
                    // enumerates.
                    this.sConfigKeyWord = ipWC.ConfigurationKeywords.Next().Name;
                }
            }
        }
        #endregion

        // Feature class name
        public string Name { get; private set; }
        // Is Class Feature Class or Table
        public bool IsFeatureClass { get; private set; }
        // To mark if the list of fields has been compiled
        public bool FieldsLoaded { get; set; }
        // List of fields
        public List<DatabaseField> Fields { get; private set; }
        // List of missing fields
        public List<DatabaseField> listMissingFields { get; private set; }
        // List of missing subtypes
        public DatabaseSubtypes MissingSubtypes { get; private set; }
        // List of subtypes
        public DatabaseSubtypes Subtypes { get; private set; }
        // Class feature dataset name
        public string sFeatureDatasetName { get; private set; }
        // Class CLSID
        public UID uidCLSID { get; private set; }
        // Class EXTCLSID
        public UID uidEXTCLSID { get; private set; }
        // Class ConfigKeyWord
        public string sConfigKeyWord { get; private set; }
        // Class shape type
        public esriGeometryType enumGeometryType { get; private set; }
        // Class Dataset Type
        public esriDatasetType enumDatasetType { get; private set; }
        // Class Feature Type
        public esriFeatureType enumFeatureType { get; private set; }
        // Class OID Field Name
        public string sOIDFieldName { get; private set; }
        // Class Shape Field Name
        public string sShapeFieldName { get; private set; }
        // Class Subtype Field Name
        public string SubTypeFieldName { get; private set; }
        // Class Default Subtype Code
        public string DefaultSubtypeCode { get; private set; }
        // Get the List of field names that need excluding
        private List<string> ipExcludedFieldNameList = new List<string> { "SHAPE_Length", "SHAPE_Area", "SHAPE.STArea()", "SHAPE.STLength()", "SHAPE", "SHAPE.LEN", "SHAPE.AREA" };

        /// <summary>
        /// Checks for duplicates ignoring case. For example, "OBJECTID" followed by "ObjectId"
        /// keeps only "OBJECTID". Fields must already be created.
        /// </summary>
        public void AddField(DatabaseField oField)
        {
            if (!Fields.Exists(x => x.Name.ToLower() == oField.Name.ToLower()))
            {
                Fields.Add(oField);
            }
        }

        /// <summary>
        /// Field names are matched ignoring case. Fields present only in the other class are not
        /// reported. The result is "" when nothing differs.
        /// </summary>
        public string CompareFeatureClass(DatabaseFeatureClass oFeatureClass)
        {
            string sReturn = "";
            List<DatabaseField> ipOtherFCFields = oFeatureClass.Fields;
            // Lists the names of this class's fields that have no case-insensitive match in the
            // other class.
            List<string> missingFieldNames = this.Fields.Where(o => ipOtherFCFields.Where(j => j.Name.ToLower() == o.Name.ToLower()).Count() == 0).Select(o => o.Name).ToList();
            // Holds the same missing fields as objects, replacing any list from an earlier
            // comparison.
            this.listMissingFields = this.Fields.Where(o => ipOtherFCFields.Where(j => j.Name.ToLower() == o.Name.ToLower()).Count() == 0).ToList();
            // Each entry reads "NAME: " followed by every differing property message for that
            // field.
            var fieldTypeMismatch = new List<string>();
            foreach (var oField in this.Fields)
            {
                // Only proceed with comparison for fields that are present in the other feature class
                DatabaseField ipOtherField = ipOtherFCFields.FirstOrDefault(o => o.Name.ToLower() == oField.Name.ToLower());
                if (ipOtherField != null)
                {
                    // Go thru each property and check to see if it matches
                    string property = "";
                    // Types are compared as exact text, so both sides must spell them the same
                    // way, for example as esriFieldType member names.
                    if (oField.Type != ipOtherField.Type)
                        property += String.Format("Schema type is {0} while target is {1}. ", oField.Type, ipOtherField.Type);
                    // Domain names are compared case-sensitively. Both constructors use "" for no
                    // domain, so two fields without a domain match.
                    if (oField.DomainName != ipOtherField.DomainName)
                    {
                        property += String.Format("Schema domain is {0} while target is {1}. ", oField.DomainName, ipOtherField.DomainName);
                    }
                    if (oField.IsNullable != ipOtherField.IsNullable)
                        property += String.Format("Schema IsNullable is {0} while target is {1}. ", Convert.ToString(oField.IsNullable), Convert.ToString(ipOtherField.IsNullable));
                    if (oField.Required != ipOtherField.Required)
                        property += String.Format("Schema required is {0} while target is {1}. ", Convert.ToString(oField.Required), Convert.ToString(ipOtherField.Required));
                        
                    // Adds per-subtype domain differences for this field. This adds nothing when
                    // either class has no subtypes.
                    property += this.CompareSubtypeDomainsForField(this.Subtypes, oFeatureClass.Subtypes, oField);

                    if (!string.IsNullOrEmpty(property))
                        fieldTypeMismatch.Add(oField.Name + ": " + property);
                }
            }
            // Geometry type is checked only when this class is a feature class.
            if ((this.enumDatasetType == esriDatasetType.esriDTFeatureClass) && (oFeatureClass.enumGeometryType != this.enumGeometryType))
                fieldTypeMismatch.Add(String.Format("SHAPE: schema is {0} while target is {1}", Convert.ToString(this.enumGeometryType), Convert.ToString(oFeatureClass.enumGeometryType)));

            List<string> lsCompareResult = new List<string>();

            // With no target subtypes, all of this class's subtypes count as missing. That value
            // may itself be null.
            if (oFeatureClass.Subtypes == null)
                this.MissingSubtypes = this.Subtypes;
            // compare subtypes between feature classes
            string subtypeCompareResult = Utilities.CompareSubtype(this.Subtypes, oFeatureClass.Subtypes, "Subtypes");
            // Any non-empty subtype report marks the whole subtype set as missing, not only the
            // subtypes that differ.
            if (!string.IsNullOrEmpty(subtypeCompareResult))
            {
                this.MissingSubtypes = this.Subtypes; 
                lsCompareResult.Add(subtypeCompareResult);
            }
            if (missingFieldNames.Count > 0)
                lsCompareResult.Add(String.Format(". Fields Missing {0}{1}", String.Format("{0}---{0}", ""), String.Join(" ", missingFieldNames.ToArray())));
            if (fieldTypeMismatch.Count > 0)
                lsCompareResult.Add(String.Format(". Fields Difference{0}{1}", String.Format("{0}---{0}", ""), String.Join(" ", fieldTypeMismatch.ToArray())));
            if (lsCompareResult.Count > 0)
            {
                // The header is followed by two spaces, and sections are joined by three spaces.
                // For example: "Table  PARCELS  . Fields Missing ---A". Any type other than table
                // gets the "Feature Class" label.
                if (this.enumDatasetType == esriDatasetType.esriDTTable)
                    sReturn = String.Format("Table  {0}{1}{1}{2}", this.Name, " ", String.Join(String.Format("{0}{0}{0}", " "), lsCompareResult.ToArray()));
                else
                    sReturn = String.Format("Feature Class {0}{1}{1}{2}", this.Name, " ", String.Join(String.Format("{0}{0}{0}", " "), lsCompareResult.ToArray()));
            }
            // Stays "" when no section was added, which signals that the classes match.
            return sReturn;
        }

        // Checks the field's subtype for domain mismatch issues
        private string CompareSubtypeDomainsForField(DatabaseSubtypes thisSubtypes, DatabaseSubtypes otherSubtypes, DatabaseField field)
        {
            string propertyIssues = "";

            // cache the name of the domain used by the field for each subtype
            Dictionary<string, string> thisSubtypeDomains = new Dictionary<string, string>();
            Dictionary<string, string> otherSubtypeDomains = new Dictionary<string, string>();

            // If either side lacks subtypes there is nothing to compare, so the result is "".
            if (thisSubtypes == null || otherSubtypes == null)
            {
                // no subtypes to worry about
                return propertyIssues;
            }

            foreach (DatabaseSubtype subtype in thisSubtypes.CodedValues)
            {
                // Maps subtype name to the domain overriding this field. Subtypes without an entry
                // for the field, or with an empty domain, are left out, so both cases look alike.
                // A repeated subtype name overwrites the earlier one.
                DatabaseSubtypeFieldInfo fieldInfo = subtype.SubtypeFieldInfo.FirstOrDefault(o => o.FieldName.ToLower() == field.Name.ToLower());
                if (fieldInfo != null && !String.IsNullOrEmpty(fieldInfo.DomainName))
                {
                    thisSubtypeDomains[subtype.SubtypeName] = fieldInfo.DomainName;
                }
            }

            foreach (DatabaseSubtype subtype in otherSubtypes.CodedValues)
            {
                DatabaseSubtypeFieldInfo fieldInfo = subtype.SubtypeFieldInfo.FirstOrDefault(o => o.FieldName.ToLower() == field.Name.ToLower());
                if (fieldInfo != null && !String.IsNullOrEmpty(fieldInfo.DomainName))
                {
                    otherSubtypeDomains[subtype.SubtypeName] = fieldInfo.DomainName;
                }
            }

            // go through the union of subtypes with domain overrides and check their domains
            var allSubtypes = new HashSet<string>(thisSubtypeDomains.Keys);
            // The union covers subtypes that have an override on either side.
            allSubtypes.UnionWith(otherSubtypeDomains.Keys);

            foreach (var subtype in allSubtypes)
            {
                // A one-sided override equal to this class's field domain is not a difference. For
                // example, subtype "Main" with "D1" here, nothing in the target, and field domain
                // "D1" is skipped. Both branches compare against this side's field.
                if (thisSubtypeDomains.ContainsKey(subtype) && !otherSubtypeDomains.ContainsKey(subtype) && thisSubtypeDomains[subtype] == field.DomainName)
                {
                    continue; // it is okay to have the same domain as the parent field
                }
                else if (otherSubtypeDomains.ContainsKey(subtype) && !thisSubtypeDomains.ContainsKey(subtype) && otherSubtypeDomains[subtype] == field.DomainName)
                {
                    continue; // it is okay to have the same domain as the parent field
                }

                // If one side overrides with "D2" and the other has none, the message is "Subtype
                // Main has domain D2 while target has no domain. ".
                string thisSubtypeDomain = thisSubtypeDomains.ContainsKey(subtype) ? "domain " + thisSubtypeDomains[subtype] : "no domain";
                string otherSubtypeDomain = otherSubtypeDomains.ContainsKey(subtype) ? "domain " + otherSubtypeDomains[subtype] : "no domain";
                if (thisSubtypeDomain != otherSubtypeDomain)
                {
                    propertyIssues += String.Format("Subtype {0} has {1} while target has {2}. ", subtype, thisSubtypeDomain, otherSubtypeDomain);
                }
            }

            return propertyIssues;
        }
    }
}
