/*
 * Builds a comparable description of one geodatabase relationship class from either of two
 * sources, an XML dataset element or a live IRelationshipClass, and reports how two such
 * descriptions differ. Both constructors cut qualified names down to the text after the last dot
 * and turn absent values into empty strings or fixed defaults, so the compare methods can call
 * ToLower on names and keys without null checks. CompareRelationshipClass checks class-level
 * settings and relationship rules. CompareRelationshipClassFields checks fields and subtypes, and
 * also stores what the target lacks in listMissingFields and MissingSubtypes. In both methods the
 * instance is the "schema" side and the argument is the "target" side, and an empty returned
 * string means no difference was found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace UpdateGeodatabaseSchema
{
    /// <summary>
    /// Each instance is filled once by one of the two constructors; the only later changes come
    /// from AddField during construction and from CompareRelationshipClassFields, which replaces
    /// listMissingFields and may set MissingSubtypes.
    /// </summary>
    public class DatabaseRelationshipClass
    {
        /// <summary>
        /// Holds only the part after the last dot of the source name, so "owner.Parcels_Rel" and
        /// "Parcels_Rel" produce the same Name.
        /// </summary>
        public string Name { get; private set; }
        public esriDatasetType enumDatasetType { get; private set; }
        /// <summary>
        /// An empty string means the relationship class has no feature dataset in either source.
        /// </summary>
        public string FeatureDatasetName { get; private set; }
        public UID uidCLSID { get; private set; }
        public UID uidEXTCLSID { get; private set; }
        public string sConfigKeyWord { get; private set; }
        public string sOIDFieldName { get; private set; }
        public string OriginClass { get; private set; }
        public string DestinationClass { get; private set; }
        public string ForwardLabel { get; private set; }
        public string BackwardLabel { get; private set; }
        public esriRelCardinality Cardinality { get; private set; }
        public esriRelNotification Notification { get; private set; }
        public bool IsComposite { get; private set; }
        public bool IsAttributed { get; private set; }
        public List<DatabaseField> Fields { get; private set; }
        public DatabaseSubtypes Subtypes { get; private set; }
        public string SubTypeFieldName { get; private set; }
        public string DefaultSubtypeCode { get; private set; }
        /// <summary>
        /// Replaced on every call to CompareRelationshipClassFields with this instance's fields
        /// that have no case-insensitive name match in the compared class.
        /// </summary>
        public List<DatabaseField> listMissingFields { get; private set; }
        /// <summary>
        /// Set to this instance's Subtypes only when the compared class has no subtypes; it keeps
        /// its earlier value otherwise.
        /// </summary>
        public DatabaseSubtypes MissingSubtypes { get; private set; }
        public List<DatabaseRelationshipRule> listMissingRelationshipRules { get; private set; }
        /// <summary>
        /// The four key names below start as empty strings in both constructors, so the compare
        /// method can lower-case them even when the source gave no key.
        /// </summary>
        public string OriginPrimaryKey { get; private set; }
        public string DestinationPrimaryKey { get; private set; }
        public string OriginForeignKey { get; private set; }
        public string DestinationForeignKey { get; private set; }

        /// <summary>
        /// True only when at least one rule was read; an absent or empty rule list leaves it false.
        /// </summary>
        public bool HasRelationshipRules { get; private set; }
        public List<DatabaseRelationshipRule> RelationshipRules { get; private set; }
        /// <summary>
        /// Adds a field unless one with the same name, ignoring case, is already present; the first
        /// one added wins, so after "OBJECTID" a later "ObjectID" is dropped.
        /// </summary>
        public void AddField(DatabaseField oField)
        {
            if (Fields.Exists(x => x.Name.ToLower() == oField.Name.ToLower()))
            {
                // already in list
            }
            else
            {
                Fields.Add(oField);
            }
        }
        /// <summary>
        /// Reads a relationship class from an XML dataset element, matching child elements by local
        /// name without case so the namespace and letter case of the tags do not matter.
        /// sFeatureDSName is cut to its last dotted part just like the class names.
        /// </summary>
        public DatabaseRelationshipClass(XElement oDataset, string sFeatureDSName)
        {

            // The lists are created before any parsing so AddField and the rule loop can append to
            // them.
            Fields = new List<DatabaseField>();
            RelationshipRules = new List<DatabaseRelationshipRule>();
            listMissingFields = new List<DatabaseField>();
            listMissingRelationshipRules = new List<DatabaseRelationshipRule>();

            XElement oNameElement = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Name".ToLower());
            XElement oDatasetType = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "DatasetType".ToLower());
            this.enumDatasetType = Utilities.ConvertStringToDatasetType(oDatasetType.Value);
            string sName = oNameElement != null ? oNameElement.Value : "";
            // Split on "." and Last keep the unqualified name, e.g. "gdb.owner.Pipes_Rel" gives
            // "Pipes_Rel"; an absent Name element gives "" because Split of "" yields one empty
            // item.
            this.Name = sName.Split(".".ToCharArray()).ToList().Last();
            this.FeatureDatasetName = sFeatureDSName.Split(".".ToCharArray()).ToList().Last();
            XElement oCLSID = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "CLSID".ToLower());
            this.uidCLSID = oCLSID != null ? Utilities.ConvertStringToUID(oCLSID.Value) : null;
            XElement oEXTCLSID = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "EXTCLSID".ToLower());
            this.uidEXTCLSID = oEXTCLSID != null ? Utilities.ConvertStringToUID(oEXTCLSID.Value) : null;
            XElement oConfigurationKeyword = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "ConfigurationKeyword".ToLower());
            this.sConfigKeyWord = oConfigurationKeyword != null ? oConfigurationKeyword.Value : "";
            XElement oOIDFieldName = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "OIDFieldName".ToLower());
            this.sOIDFieldName = oOIDFieldName != null ? oOIDFieldName.Value : "";
            // The origin name is the first Name child inside OriginClassNames, cut to its last
            // dotted part like the class name.
            XElement oOriginClassNames = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "OriginClassNames".ToLower()).Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Name".ToLower());
            string sOriginClassName = oOriginClassNames != null ? oOriginClassNames.Value : "";
            this.OriginClass = sOriginClassName.Split(".".ToCharArray()).ToList().Last();
            XElement oDestinationClassNames = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "DestinationClassNames".ToLower());
            // The destination lookup checks DestinationClassNames for null before looking inside
            // it, so an absent element leaves DestinationClass as "".
            XElement oClassName = oDestinationClassNames != null ? oDestinationClassNames.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Name".ToLower()) : null;
            string sClassName = oClassName != null ? oClassName.Value : "";
            this.DestinationClass = sClassName.Split(".".ToCharArray()).ToList().Last();
            XElement oForwardPathLabel = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "ForwardPathLabel".ToLower());
            this.ForwardLabel = oForwardPathLabel != null ? oForwardPathLabel.Value : "";
            XElement oBackwardPathLabel = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "BackwardPathLabel".ToLower());
            this.BackwardLabel = oBackwardPathLabel != null ? oBackwardPathLabel.Value : "";
            XElement oCardinality = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Cardinality".ToLower());
            // When no Cardinality element exists the class is treated as many-to-many, and a
            // missing Notification falls back to none.
            this.Cardinality = oCardinality != null ? Utilities.ConvertStringToRelCardinality(oCardinality.Value) : esriRelCardinality.esriRelCardinalityManyToMany;
            XElement oNotification = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "Notification".ToLower());
            this.Notification = oNotification != null ? Utilities.ConvertStringToRelNotification(oNotification.Value) : esriRelNotification.esriRelNotificationNone;
            XElement oIsComposite = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "IsComposite".ToLower());
            // Convert.ToBoolean accepts "true" or "false" in any letter case; an absent element
            // counts as false.
            this.IsComposite = oIsComposite != null ? Convert.ToBoolean(oIsComposite.Value) : false;
            XElement oIsAttributed = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "IsAttributed".ToLower());
            this.IsAttributed = oIsAttributed != null ? Convert.ToBoolean(oIsAttributed.Value) : false;

            // Fields and subtypes are only read for attributed classes; otherwise Fields stays
            // empty and Subtypes stays null.
            if (IsAttributed)
            {
                foreach (XElement XField in Utilities.GetAttributeElements(oDataset, "Field"))
                {
                    // AddField skips any field whose name repeats an earlier one, ignoring case.
                    this.AddField(new DatabaseField(XField));
                }
                XElement oSubTypeFieldName = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "SubTypeFieldName".ToLower());
                SubTypeFieldName = oSubTypeFieldName != null ? oSubTypeFieldName.Value : "";
                XElement oDefaultSubtypeCode = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "DefaultSubtypeCode".ToLower());
                DefaultSubtypeCode = oDefaultSubtypeCode != null ? oDefaultSubtypeCode.Value : "";
                // Subtypes are built only when both the subtype field name and the default code
                // are non-empty; with either missing, Subtypes remains null.
                if (!string.IsNullOrEmpty(SubTypeFieldName) && !string.IsNullOrEmpty(DefaultSubtypeCode))
                {
                    this.Subtypes = new DatabaseSubtypes(SubTypeFieldName, DefaultSubtypeCode, oDataset);
                }
            }

            // Relationship keys
            XElement oXOriginClassKeys = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "OriginClassKeys".ToLower());
            // Defaulting all four keys to "" here means a missing key element compares as an empty
            // key rather than null.
            IEnumerable<XElement> oKeys = null;
            this.OriginPrimaryKey = "";
            this.OriginForeignKey = "";
            this.DestinationPrimaryKey = "";
            this.DestinationForeignKey = "";
            if (oXOriginClassKeys != null)
            {
                oKeys = oXOriginClassKeys.Elements();
                foreach (var key in oKeys)
                {
                    // Element("KeyRole") and Element("ObjectKeyName") match exact names with no
                    // namespace, unlike the case-insensitive local-name lookups elsewhere; a later
                    // key with the same role overwrites an earlier one.
                    if (key.Element("KeyRole").Value == "esriRelKeyRoleOriginPrimary")
                    {
                        this.OriginPrimaryKey = key.Element("ObjectKeyName").Value;
                    }
                    else if (key.Element("KeyRole").Value == "esriRelKeyRoleOriginForeign")
                    {
                        this.OriginForeignKey = key.Element("ObjectKeyName").Value;
                    }
                }
            }
            XElement oXDestinationClassKeys = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "DestinationClassKeys".ToLower());
            if (oXDestinationClassKeys != null)
            {
                oKeys = oXDestinationClassKeys.Elements();
                foreach (var key in oKeys)
                {
                    // Destination keys follow the same pattern as origin keys, selecting on the
                    // destination role values.
                    if (key.Element("KeyRole").Value == "esriRelKeyRoleDestinationPrimary")
                    {
                        this.DestinationPrimaryKey = key.Element("ObjectKeyName").Value;
                    }
                    else if (key.Element("KeyRole").Value == "esriRelKeyRoleDestinationForeign")
                    {
                        this.DestinationForeignKey = key.Element("ObjectKeyName").Value;
                    }
                }
            }
            // Relationship rules
            XElement oXRelationshipRules = oDataset.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "RelationshipRules".ToLower());
            if (oXRelationshipRules != null)
            {
                oKeys = oXRelationshipRules.Elements();
                // An empty RelationshipRules element gives the same result as an absent one:
                // HasRelationshipRules is false and no rules are added.
                if (oKeys.Count() < 1)
                {
                    HasRelationshipRules = false;
                }
                else
                {
                    HasRelationshipRules = true;
                    foreach (var oXRelationshipRule in oKeys)
                    {
                        // RelationshipRuleInfo
                        DatabaseRelationshipRule oDatabaseRelationshipRule = new DatabaseRelationshipRule();
                        // Every rule value is kept as the raw element text, so the other
                        // constructor converts its numbers to strings for the two sources to
                        // compare as equal text.
                        oDatabaseRelationshipRule.HelpString = oXRelationshipRule.Element("HelpString").Value;
                        oDatabaseRelationshipRule.RuleID = oXRelationshipRule.Element("RuleID").Value;
                        oDatabaseRelationshipRule.DestinationClassID = oXRelationshipRule.Element("DestinationClassID").Value;
                        oDatabaseRelationshipRule.DestinationSubtypeCode = oXRelationshipRule.Element("DestinationSubtypeCode").Value;
                        oDatabaseRelationshipRule.OriginClassID = oXRelationshipRule.Element("OriginClassID").Value;
                        oDatabaseRelationshipRule.OriginSubtypeCode = oXRelationshipRule.Element("OriginSubtypeCode").Value;
                        oDatabaseRelationshipRule.DestinationMinimumCardinality = oXRelationshipRule.Element("DestinationMinimumCardinality").Value;
                        oDatabaseRelationshipRule.DestinationMaximumCardinality = oXRelationshipRule.Element("DestinationMaximumCardinality").Value;
                        oDatabaseRelationshipRule.OriginMinimumCardinality = oXRelationshipRule.Element("OriginMinimumCardinality").Value;
                        oDatabaseRelationshipRule.OriginMaximumCardinality = oXRelationshipRule.Element("OriginMaximumCardinality").Value;
                        RelationshipRules.Add(oDatabaseRelationshipRule);
                    }
                }
            }
        }
        /// <summary>
        /// Reads the same description from a live relationship class, using the object-class,
        /// dataset, table and subtype interfaces it may implement and falling back to empty strings
        /// or null where a cast fails.
        /// </summary>
        public DatabaseRelationshipClass(IRelationshipClass ipRelationshipClass)
        {
            Fields = new List<DatabaseField>();
            RelationshipRules = new List<DatabaseRelationshipRule>();
            listMissingFields = new List<DatabaseField>();
            listMissingRelationshipRules = new List<DatabaseRelationshipRule>();

            string sName = (ipRelationshipClass as IDataset).Name;
            // A null dataset name becomes "", otherwise the text after the last dot, matching the
            // XML constructor.
            this.Name = sName != null ? sName.Split(".".ToCharArray()).ToList().Last() : "";
            this.enumDatasetType = esriDatasetType.esriDTRelationshipClass;
            // A relationship class outside any feature dataset gets "" here, the same as an absent
            // value in XML.
            string sFeatureDatasetName = ipRelationshipClass.FeatureDataset != null ? ipRelationshipClass.FeatureDataset.Name : "";
            this.FeatureDatasetName = sFeatureDatasetName.Split(".".ToCharArray()).ToList().Last();
            // uidCLSID, uidEXTCLSID and sOIDFieldName come from IObjectClass only when the
            // relationship class implements it; otherwise they are null, null and "".
            this.uidCLSID = (ipRelationshipClass as IObjectClass) != null ? (ipRelationshipClass as IObjectClass).CLSID : null;
            this.uidEXTCLSID = (ipRelationshipClass as IObjectClass) != null ? (ipRelationshipClass as IObjectClass).EXTCLSID : null;
            this.sOIDFieldName = (ipRelationshipClass as IObjectClass) != null ? (ipRelationshipClass as IObjectClass).OIDFieldName : "";
            // Starts as null, not "" as in the XML constructor, and is replaced by the name of the
            // first entry in the workspace's configuration keyword enumeration when the workspace
            // supports IWorkspaceConfiguration.
            sConfigKeyWord = null;
            IDataset oDataset = ipRelationshipClass as IDataset;
            if (oDataset != null)
            {
                IWorkspaceConfiguration oWorkspaceConfig = oDataset.Workspace as IWorkspaceConfiguration;
                if (oWorkspaceConfig != null)
                {
                    this.sConfigKeyWord = oWorkspaceConfig.ConfigurationKeywords.Next().Name;
                }
            }

            // Origin and destination names are taken through IDataset and cut to the last dotted
            // part; a class that is not an IDataset yields "".
            string sOriginClassName = ipRelationshipClass.OriginClass is IDataset ? (ipRelationshipClass.OriginClass as IDataset).Name : "";
            this.OriginClass = sOriginClassName.Split(".".ToCharArray()).ToList().Last();
            string sDestinationClassName = ipRelationshipClass.DestinationClass is IDataset ? (ipRelationshipClass.DestinationClass as IDataset).Name : "";
            this.DestinationClass = sDestinationClassName.Split(".".ToCharArray()).ToList().Last();
            
            this.ForwardLabel = ipRelationshipClass.ForwardPathLabel != null ? ipRelationshipClass.ForwardPathLabel : "";
            this.BackwardLabel = ipRelationshipClass.BackwardPathLabel != null ? ipRelationshipClass.BackwardPathLabel : "";

            // Null key names become "", so the compare method can lower-case them and its
            // empty-schema exceptions apply.
            this.OriginPrimaryKey = ipRelationshipClass.OriginPrimaryKey != null ? ipRelationshipClass.OriginPrimaryKey : "";
            this.OriginForeignKey = ipRelationshipClass.OriginForeignKey != null ? ipRelationshipClass.OriginForeignKey : "";
            this.DestinationPrimaryKey = ipRelationshipClass.DestinationPrimaryKey != null ? ipRelationshipClass.DestinationPrimaryKey : "";
            this.DestinationForeignKey = ipRelationshipClass.DestinationForeignKey != null ? ipRelationshipClass.DestinationForeignKey : "";

            this.Cardinality = ipRelationshipClass.Cardinality;
            this.Notification = ipRelationshipClass.Notification;

            this.IsComposite = ipRelationshipClass.IsComposite;
            this.IsAttributed = ipRelationshipClass.IsAttributed;

            if (IsAttributed)
            {
                // For an attributed class the fields come from the ITable view of the relationship
                // class, read by index from 0 to FieldCount - 1.
                IFields ipFields = (ipRelationshipClass as ITable).Fields;
                for (int j = 0; j < ipFields.FieldCount; j++)
                {
                    this.AddField(new DatabaseField(ipFields.get_Field(j)));
                }

                // Subtypes are built only when the class implements ISubtypes and reports
                // HasSubtype; otherwise Subtypes stays null.
                if ((ipRelationshipClass as ISubtypes) != null && (ipRelationshipClass as ISubtypes).HasSubtype)
                {
                    this.Subtypes = new DatabaseSubtypes(ipRelationshipClass as ISubtypes, ipFields);
                }
            }

            // Relationship rules
            IEnumRule ipEnumRelationshipRule = ipRelationshipClass.RelationshipRules;
            IRule ipRule;
            this.HasRelationshipRules = false;
            // Next returns null once the enumeration is exhausted, which ends the loop;
            // HasRelationshipRules becomes true on the first rule read.
            while ((ipRule = ipEnumRelationshipRule.Next()) != null)
            {
                IRelationshipRule oRR = ipRule as IRelationshipRule;

                // RelationshipRuleInfo
                DatabaseRelationshipRule oDatabaseRelationshipRule = new DatabaseRelationshipRule();
                oDatabaseRelationshipRule.HelpString = oRR.Helpstring;
                // Numeric rule values become decimal strings, e.g. ID 3 becomes "3", to match the
                // text read by the XML constructor.
                oDatabaseRelationshipRule.RuleID = Convert.ToString(oRR.ID);
                oDatabaseRelationshipRule.DestinationClassID = Convert.ToString(oRR.DestinationClassID);
                oDatabaseRelationshipRule.DestinationSubtypeCode = Convert.ToString(oRR.DestinationSubtypeCode);
                oDatabaseRelationshipRule.OriginClassID = Convert.ToString(oRR.OriginClassID);
                oDatabaseRelationshipRule.OriginSubtypeCode = Convert.ToString(oRR.OriginSubtypeCode);
                oDatabaseRelationshipRule.DestinationMinimumCardinality = Convert.ToString(oRR.DestinationMinimumCardinality);
                oDatabaseRelationshipRule.DestinationMaximumCardinality = Convert.ToString(oRR.DestinationMaximumCardinality);
                oDatabaseRelationshipRule.OriginMinimumCardinality = Convert.ToString(oRR.OriginMinimumCardinality);
                oDatabaseRelationshipRule.OriginMaximumCardinality = Convert.ToString(oRR.OriginMaximumCardinality);

                RelationshipRules.Add(oDatabaseRelationshipRule);
                this.HasRelationshipRules = true;
            }
        }
        /// <summary>
        /// Compares class-level settings with another description and returns one line of " - "
        /// separated differences prefixed with this instance's Name, or "" when none are found.
        /// Names and keys compare without case; enum and boolean values compare directly.
        /// </summary>
        public string CompareRelationshipClass(DatabaseRelationshipClass oDatabaseRelationshipClass)
        {
            string sResult = "";
            string sDifferences = "";
            if (IsAttributed != oDatabaseRelationshipClass.IsAttributed)
            {
                sDifferences += string.Format(" - is attributed: schema is \"{0}\" while target is \"{1}\"", Convert.ToString(IsAttributed), Convert.ToString(oDatabaseRelationshipClass.IsAttributed));
            }
            if (FeatureDatasetName.ToLower() != oDatabaseRelationshipClass.FeatureDatasetName.ToLower())
            {
                sDifferences += string.Format(" - feature dataset: schema is \"{0}\" while target is \"{1}\"", FeatureDatasetName, oDatabaseRelationshipClass.FeatureDatasetName);
            }

            if (OriginClass.ToLower() != oDatabaseRelationshipClass.OriginClass.ToLower())
            {
                sDifferences += string.Format(" - origin class: schema is \"{0}\" while target is \"{1}\"", OriginClass, oDatabaseRelationshipClass.OriginClass);
            }
            if (OriginPrimaryKey.ToLower() != oDatabaseRelationshipClass.OriginPrimaryKey.ToLower())
            {
                // An empty primary key on the schema side matches a target key of "objectid" in
                // any case and is not reported.
                if (OriginPrimaryKey.ToLower() == "" && oDatabaseRelationshipClass.OriginPrimaryKey.ToLower() == "objectid")
                {
                    // We consider this situation normal
                }
                else
                {
                    sDifferences += string.Format(" - origin primary key: schema is \"{0}\" while target is \"{1}\"", OriginPrimaryKey, oDatabaseRelationshipClass.OriginPrimaryKey);
                }
            }
            if (OriginForeignKey.ToLower() != oDatabaseRelationshipClass.OriginForeignKey.ToLower())
            {
                // An empty foreign key on the schema side matches a target key made only of
                // spaces; since the values already differ, only a whitespace-only target reaches
                // this branch.
                if (OriginForeignKey.ToLower() == "" && oDatabaseRelationshipClass.OriginForeignKey.ToLower().Trim() == "")
                {
                    // We consider this situation normal
                }
                else
                {
                    sDifferences += string.Format(" - origin foreign key: schema is \"{0}\" while target is \"{1}\"", OriginForeignKey, oDatabaseRelationshipClass.OriginForeignKey);
                }
            }
            if (DestinationClass.ToLower() != oDatabaseRelationshipClass.DestinationClass.ToLower())
            {
                sDifferences += string.Format(" - destination class: schema is \"{0}\" while target is \"{1}\"", DestinationClass, oDatabaseRelationshipClass.DestinationClass);
            }
            if (DestinationPrimaryKey.ToLower() != oDatabaseRelationshipClass.DestinationPrimaryKey.ToLower())
            {
                // Same rule as for the origin primary key: an empty schema key and a target key of
                // "objectid" are accepted.
                if (DestinationPrimaryKey.ToLower() == "" && oDatabaseRelationshipClass.DestinationPrimaryKey.ToLower() == "objectid")
                {
                    // We consider this situation normal
                }
                else
                {
                    sDifferences += string.Format(" - destination primary key: schema is \"{0}\" while target is \"{1}\"", DestinationPrimaryKey, oDatabaseRelationshipClass.DestinationPrimaryKey);
                }
            }
            if (DestinationForeignKey.ToLower() != oDatabaseRelationshipClass.DestinationForeignKey.ToLower())
            {
                if (DestinationForeignKey.ToLower() == "" && oDatabaseRelationshipClass.DestinationForeignKey.ToLower().Trim() == "")
                {
                    // We consider this situation normal
                }
                else
                {
                    sDifferences += string.Format(" - destination foreign key: schema is \"{0}\" while target is \"{1}\"", DestinationForeignKey, oDatabaseRelationshipClass.DestinationForeignKey);
                }
            }
            if (Cardinality != oDatabaseRelationshipClass.Cardinality)
            {
                sDifferences += string.Format(" - cardinality: schema is \"{0}\" while target is \"{1}\"", Convert.ToString(Cardinality), Convert.ToString(oDatabaseRelationshipClass.Cardinality));
            }
            if (Notification != oDatabaseRelationshipClass.Notification)
            {
                sDifferences += string.Format(" - notification: schema is \"{0}\" while target is \"{1}\"", Convert.ToString(Notification), Convert.ToString(oDatabaseRelationshipClass.Notification));
            }
            if (IsComposite != oDatabaseRelationshipClass.IsComposite)
            {
                sDifferences += string.Format(" - is composite: schema is \"{0}\" while target is \"{1}\"", Convert.ToString(IsComposite), Convert.ToString(oDatabaseRelationshipClass.IsComposite));
            }
            // This reports a mismatch in either direction, while the block below adds the rule
            // details only when the schema has rules and the target has none.
            if (HasRelationshipRules != oDatabaseRelationshipClass.HasRelationshipRules)
            {
                sDifferences += string.Format(" - has relationship rules: schema is \"{0}\" while target is \"{1}\"", Convert.ToString(HasRelationshipRules), Convert.ToString(oDatabaseRelationshipClass.HasRelationshipRules));
            }

            if (HasRelationshipRules == true && oDatabaseRelationshipClass.HasRelationshipRules == false)
            {
                sDifferences += " - missing relationship rules: ";
                // Each schema rule is written out field by field so the message shows the full
                // rule that the target lacks.
                foreach (DatabaseRelationshipRule oR in RelationshipRules)
                {
                    sDifferences += "rule ID " + oR.RuleID + ": ";
                    sDifferences += "origin ID " + oR.OriginClassID + " ";
                    sDifferences += "origin subtype code " + oR.OriginSubtypeCode + " ";
                    sDifferences += "origin minimum cardinality " + oR.OriginMinimumCardinality + " ";
                    sDifferences += "origin maximum cardinality " + oR.OriginMaximumCardinality + " ";
                    sDifferences += "destination ID " + oR.DestinationClassID + " ";
                    sDifferences += "destination subtype code " + oR.DestinationSubtypeCode + " ";
                    sDifferences += "destination minimum cardinality " + oR.DestinationMinimumCardinality + " ";
                    sDifferences += "destination maximum cardinality " + oR.DestinationMaximumCardinality + " ";
                }
            }

            // Rules are matched by RuleID as exact strings. Only schema rules are checked, so
            // rules found only on the target are not reported, and helpstrings and class IDs are
            // not compared.
            if (HasRelationshipRules == true && oDatabaseRelationshipClass.HasRelationshipRules == true)
            {
                foreach (DatabaseRelationshipRule oDatabaseRelationshipRule in RelationshipRules)
                {
                    DatabaseRelationshipRule databaseRelationshipRule = oDatabaseRelationshipClass.RelationshipRules.Find(o=>o.RuleID == oDatabaseRelationshipRule.RuleID);
                    if(databaseRelationshipRule == null)
                    {
                        sDifferences += " - missing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID;
                    }
                    else
                    {
                        if(oDatabaseRelationshipRule.OriginSubtypeCode != databaseRelationshipRule.OriginSubtypeCode)
                        {
                            sDifferences += " - differing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID + " schema origin subtype code is " + oDatabaseRelationshipRule.OriginSubtypeCode + " while target is " + databaseRelationshipRule.OriginSubtypeCode;
                        }
                        if (oDatabaseRelationshipRule.OriginMinimumCardinality != databaseRelationshipRule.OriginMinimumCardinality)
                        {
                            sDifferences += " - differing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID + " schema origin minimum cardinality is " + oDatabaseRelationshipRule.OriginMinimumCardinality + " while target is " + databaseRelationshipRule.OriginMinimumCardinality;
                        }
                        if (oDatabaseRelationshipRule.OriginMaximumCardinality != databaseRelationshipRule.OriginMaximumCardinality)
                        {
                            sDifferences += " - differing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID + " schema origin maximum cardinality is " + oDatabaseRelationshipRule.OriginMaximumCardinality + " while target is " + databaseRelationshipRule.OriginMaximumCardinality;
                        }
                        if (oDatabaseRelationshipRule.DestinationSubtypeCode != databaseRelationshipRule.DestinationSubtypeCode)
                        {
                            sDifferences += " - differing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID + " schema destination subtype code is " + oDatabaseRelationshipRule.DestinationSubtypeCode + " while target is " + databaseRelationshipRule.DestinationSubtypeCode;
                        }
                        if (oDatabaseRelationshipRule.DestinationMinimumCardinality != databaseRelationshipRule.DestinationMinimumCardinality)
                        {
                            sDifferences += " - differing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID + " schema destination minimum cardinality is " + oDatabaseRelationshipRule.DestinationMinimumCardinality + " while target is " + databaseRelationshipRule.DestinationMinimumCardinality;
                        }
                        if (oDatabaseRelationshipRule.DestinationMaximumCardinality != databaseRelationshipRule.DestinationMaximumCardinality)
                        {
                            sDifferences += " - differing relationship rule: rule ID " + oDatabaseRelationshipRule.RuleID + " schema destination maximum cardinality is " + oDatabaseRelationshipRule.DestinationMaximumCardinality + " while target is " + databaseRelationshipRule.DestinationMaximumCardinality;
                        }
                    }
                }
            }

            // The class name is added only when something differed, e.g. "Relationship Class -
            // Difference - Pipes_Rel - cardinality: schema is ...".
            if (!string.IsNullOrEmpty(sDifferences))
            {
                sResult = "Relationship Class - Difference - " + Name + sDifferences;
            }

            return sResult;
        }
        /// <summary>
        /// Compares fields and subtypes with another description and returns "" when they match. As
        /// a side effect it replaces listMissingFields and may set MissingSubtypes. Fields are
        /// matched by name without case, and fields found only on the target are not reported.
        /// </summary>
        public string CompareRelationshipClassFields(DatabaseRelationshipClass oDatabaseRelationshipClass)
        {
            string sResult = "";

            // The missing-field check is done twice with the same predicate: once for the names
            // used in the message and once for the DatabaseField list kept in listMissingFields.
            List<DatabaseField> ipOtherFCFields = oDatabaseRelationshipClass.Fields;

            // Look for missing fields
            List<string> ipMissingFieldsName =
                    Fields
                    .Where(o => ipOtherFCFields.Where(j => j.Name.ToLower() == o.Name.ToLower()).Count() == 0)
                    .Select(o => o.Name).ToList();

            // List of missing fields
            this.listMissingFields =
                Fields
                .Where(o => ipOtherFCFields.Where(j => j.Name.ToLower() == o.Name.ToLower()).Count() == 0)
                .ToList();

            // Look for field parameter differences            
            List<string> listFieldsDifference = new List<string>();

            // Only fields present on both sides are compared, and only on type, domain name,
            // nullability and required; the domain name comparison is case-sensitive.
            foreach (DatabaseField oField in Fields)
            {
                DatabaseField oOtherField = ipOtherFCFields.FirstOrDefault(o => o.Name.ToLower() == oField.Name.ToLower());

                if (oOtherField != null)
                {
                    string sFieldInfo = "";
                    if (oField.Type != oOtherField.Type)
                        sFieldInfo += string.Format("Schema type is {0} while target is {1}. ", oField.Type, oOtherField.Type);

                    if (oField.DomainName != oOtherField.DomainName)
                        sFieldInfo += string.Format("Schema domain is {0} while target is {1}. ", oField.DomainName, oOtherField.DomainName);

                    if (oField.IsNullable != oOtherField.IsNullable)
                        sFieldInfo += string.Format("Schema IsNullable is {0} while target is {1}. ", Convert.ToString(oField.IsNullable), Convert.ToString(oOtherField.IsNullable));

                    if (oField.Required != oOtherField.Required)
                        sFieldInfo += string.Format("Schema required is {0} while target is {1}. ", Convert.ToString(oField.Required), Convert.ToString(oOtherField.Required));

                    if (!string.IsNullOrEmpty(sFieldInfo))
                    {
                        // Each differing field gives one entry such as "Diameter: Schema type is
                        // ... while target is ... ".
                        listFieldsDifference.Add(oField.Name + ": " + sFieldInfo);
                    }

                }
            }
            List<string> listDifferences = new List<string>();

            // MissingSubtypes is only assigned here, so after a call where the target has subtypes
            // it keeps whatever value it had before.
            if(oDatabaseRelationshipClass.Subtypes == null)
            {
                MissingSubtypes = Subtypes;
            }
            // The subtype text from Utilities.CompareSubtype is added first, so it comes before
            // the field sections in the result.
            string sSubtypeInfo = Utilities.CompareSubtype(Subtypes, oDatabaseRelationshipClass.Subtypes, "Subtypes");
            if (!string.IsNullOrEmpty(sSubtypeInfo))
            {
                listDifferences.Add(sSubtypeInfo);
            }

            if (ipMissingFieldsName.Count > 0)
            {
                // The inner Format with "" produces "---", so two missing fields give ". Fields
                // Missing ---Owner Notes".
                listDifferences.Add(string.Format(". Fields Missing {0}{1}", string.Format("{0}---{0}",""), string.Join(" ", ipMissingFieldsName.ToArray())));
            }
            if (listFieldsDifference.Count > 0)
            {
                listDifferences.Add(string.Format(". Fields Difference{0}{1}", string.Format("{0}---{0}",""), string.Join(" ", listFieldsDifference.ToArray())));
            }

            if (listDifferences.Count > 0)
            {
                // The name is followed by two spaces and the sections are joined with three
                // spaces, e.g. "Relationship Class  Pipes_Rel  . Fields Missing ---Owner".
                sResult = string.Format("Relationship Class  {0}{1}{1}{2}", Name, " ", string.Join(string.Format("{0}{0}{0}", " "), listDifferences.ToArray()));
            }

            return sResult;
        }
    }
}
