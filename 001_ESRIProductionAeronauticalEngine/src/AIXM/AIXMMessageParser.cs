/*
 * Reads an AIXM 4.5 XML message one top-level element at a time and turns each element into
 * feature containers through the table mappings. Registered overrides can add features or hold
 * them back, and everything else goes to a single-threaded queue that writes to the named
 * workspace. A root named aixm-update makes the load an update. Before any feature is streamed,
 * the workspace is opened once so that prepopulating overrides receive existing rows and rows
 * whose client keys will change, and attributed relationship rows are stored so changed or
 * withdrawn features can find their existing object IDs. Features held back by the overrides are
 * returned at the end and queued before the queue shuts down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using System.IO;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The message parser is responsible for pulling the feature data out of the XML message and into a generic format that the rest of the system can understand.
    /// </summary>
    class AIXMMessageParser
    {
        /// <summary>
        /// Keys are looked up with lower-cased element names in ParseFeatureElement, so a key that
        /// is not lower case never matches.
        /// </summary>
        private AIXMMappings _mappings;
        /// <summary>
        /// Local name of the root attribute whose value becomes the source text of every feature in
        /// the message.
        /// </summary>
        private const string _originAttrName = "origin";
        /// <summary>
        /// Excluded when GetExistingOID collects the _id values that identify an attributed
        /// relationship row.
        /// </summary>
        private const string _c_clientKey = "clientkey_id";
        /// <summary>
        /// Kept in registration order; ApplyOverrides, FlushOverrides and both prepopulate passes
        /// walk the overrides in this order.
        /// </summary>
        private List<IAIXMLogicOverride> _overrides = new List<IAIXMLogicOverride>();
        private InternalAIXMGeometryCreator _internalGeometryCreator = new InternalAIXMGeometryCreator();
        /// <summary>
        /// May be null; elements without a direct table mapping are then dropped.
        /// </summary>
        private AIXMElementOverride _ElementOverride = null;
        /// <summary>
        /// Used by TruncateAndLowercase to split qualified names on dots.
        /// </summary>
        private readonly char[] _splitChars;
        private const string _navaidAssocTableName = "navaidassociation";
        private const string _navaidComponentTableName = "navaidcomponent";
        private const string _navaidSystemTableName = "navaidsystem";

        /// <summary>
        /// Associate the client keys of engine-managed feature objects (by unique ID) to feature objects within a snapshot.
        /// </summary>
        private Dictionary<HashSet<string>, AIXM45PreExistingFeature> _existingByUniqueID = new Dictionary<HashSet<string>, AIXM45PreExistingFeature>(HashSet<string>.CreateSetComparer());

        /// <summary>
        /// Engine owned unique identifiers for attributed relationship classes.
        /// </summary>
        private HashSet<string> _attributedRelationshipNames = new HashSet<string>();

        /// <summary>
        /// Lower-cased table names that PrePopulateRelationships skips when loading existing rows.
        /// </summary>
        private readonly HashSet<string> _excludedLoadTables;

        /// <summary>
        /// The element override may be null.
        /// </summary>
        public AIXMMessageParser(AIXMMappings mappings, AIXMElementOverride elementOverride)
        {
            this._mappings = mappings;
            this._ElementOverride = elementOverride;
            _splitChars = new char[] { '.' };
            _excludedLoadTables = new HashSet<string> 
            { 
                "airspaceassociation",
            };
        }

        /// <summary>
        /// Overrides registered after ProcessAIXMMessage has started miss the prepopulate passes
        /// and the features that have already been parsed.
        /// </summary>
        public void RegisterOverride(IAIXMLogicOverride logicOverride)
        {
            _overrides.Add(logicOverride);
        }

        public void ProcessAIXMMessage(string aixmMessagePath,
            string workspaceName,
            string logPath,
            List<string> includedTables)
        {
            string fileName = aixmMessagePath;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;

            AIXMSingleThreadedQueue featureQueue = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(fileName, settings))
                {
                    // Read before the reader is positioned on content; the result becomes the
                    // first content of the rebuilt root document.
                    string header = reader.ReadOuterXml();
                    // Skips any declaration and stops on the root element, whose local name
                    // decides the load type.
                    reader.MoveToContent();
                    string rootName = reader.LocalName;

                    // The comparison ignores case; any other root name gives a Snapshot load.
                    CursorType type = rootName.ToLower() == "aixm-update" ? CursorType.Update : CursorType.Snapshot;

                    // Only updates need existing data. The three prepopulate passes run in this
                    // order and finish before any feature is parsed or queued, so overrides and
                    // GetExistingOID see the database without this message's changes.
                    if (type == CursorType.Update)
                    {
                        IWorkspaceFactory workspaceFactory;
                        IWorkspace workspace = OpenWorkspace(workspaceName, out workspaceFactory);
                        IAeroQualifiedName qualifiedName = new AeroQualifiedName(workspace, false);
                        PrePopulateRelationships(fileName, settings, qualifiedName, _mappings, _overrides, workspace);

                        PrePopulateClientKeys(fileName, settings, workspace, qualifiedName, _overrides);

                        PrePopulateAttributedRelationships(qualifiedName, workspace);

                        qualifiedName = null;

                        // The workspace and its factory are released here, before the queue is
                        // created with the same workspace name.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(workspace);
                        workspace = null;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(workspaceFactory);
                        workspaceFactory = null;

                        GC.Collect();
                    }

                    // Rebuilds only the root element and its attributes, so the origin attribute
                    // can be read without loading the message body.
                    XDocument rootDoc = GetRootWithAttributes(reader, header);
                    string sourceText = GetSourceText(rootDoc.Root);

                    // From this point on the finally block flushes and shuts down the queue, even
                    // if parsing throws. An exception before this point leaves nothing to flush.
                    featureQueue = new AIXMSingleThreadedQueue(workspaceName, includedTables, type, logPath, AIXM_ImportVersion.AIXM45);

                    // Consumes the root start tag. Each ReadOuterXml below returns one top-level
                    // child as text and moves to the next sibling, until the root end tag or end
                    // of file stops the loop.
                    reader.ReadStartElement();
                    while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
                    {
                        foreach (AIXMFeatureContainer aixm45Feature in ParseFeatures(reader.ReadOuterXml(), sourceText))
                        {
                            if (aixm45Feature == null)
                                continue;

                            // The parsed feature comes first, followed by any features the
                            // overrides add.
                            foreach (AIXMFeatureContainer feature in ApplyOverrides(aixm45Feature))
                            {
                                // Features an override marks DelayWrite are not queued here; only
                                // what the overrides' FlushRemaining returns at the end is queued.
                                if (feature.DelayWrite)
                                    continue;

                                QueueFeature(featureQueue, feature);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (featureQueue != null)
                {
                    // Features returned at the end go through the same QueueFeature steps before
                    // ShutdownQueue.
                    foreach (AIXMFeatureContainer feature in FlushOverrides())
                    {
                        QueueFeature(featureQueue, feature);
                    }

                    featureQueue.ShutdownQueue();
                }
            }
        }

        /// <summary>
        /// For each table and each old key from GetWithdrawnClientKeys, finds the rows whose client
        /// key contains the part of the old key from its first colon. Those rows, with their
        /// rewritten NewClientKey, go to every prepopulate override twice: once under an empty
        /// table name and once under the real name. A table that cannot be opened still produces
        /// calls with an empty list. Each table and key pair runs its own query.
        /// </summary>
        private void PrePopulateClientKeys(string fileName, XmlReaderSettings settings, IWorkspace workspace, IAeroQualifiedName qualifiedName, List<IAIXMLogicOverride> overrides)
        {
            Dictionary<string, string> allWithdrawnKeys = GetWithdrawnClientKeys(fileName, settings);

            IEnumerable<string> tableNames = GetTableNames(workspace);

            foreach (string tableName in tableNames)
            {
                ITable table = qualifiedName.GetTable(tableName);

                foreach (string key in allWithdrawnKeys.Keys)
                {
                    List<AIXM45PreExistingFeature> data = PullClientkeyData(table, tableName, key, allWithdrawnKeys[key]);

                    foreach (IAIXMLogicOverride logicOverride in overrides)
                    {
                        IAIXMLogicPrePopulate prePopulate = logicOverride as IAIXMLogicPrePopulate;
                        if (prePopulate != null)
                        {
                            prePopulate.PrePopulate(string.Empty, data);
                            prePopulate.PrePopulate(tableName, data);
                        }
                    }
                }
                if (table != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(table);
            }
        }

        /// <summary>
        /// A table without a GFID field, a CLIENTKEY_ID field or an object ID gives an empty list.
        /// </summary>
        private List<AIXM45PreExistingFeature> PullClientkeyData(ITable table, string tableName, string searchClientKey, string newClientKey)
        {
            List<AIXM45PreExistingFeature> results = new List<AIXM45PreExistingFeature>();

            if (table == null)
                return results;

            int gfidIdx = table.FindField("GFID");
            int clientKeyIdx = table.FindField("CLIENTKEY_ID");
            int subtypeIdx = table.FindField("SUBTYPE_CODE");
            if (gfidIdx < 0 || clientKeyIdx < 0 || !table.HasOID)
                return results;

            // Both keys must contain a colon; otherwise IndexOf returns -1 and Substring throws.
            // The kept part includes the colon: for old key A:X1 and new key A:X2, the base is :X1
            // and the replacement is :X2.
            string baseKey = searchClientKey.Substring(searchClientKey.IndexOf(':'));
            string newKey = newClientKey.Substring(newClientKey.IndexOf(':'));


            IQueryFilter filter = new QueryFilterClass();
            // Single quotes are doubled for SQL. With base :X1 the clause is CLIENTKEY_ID LIKE
            // '%:X1%', so a stored key B:X1:Y matches and gets NewClientKey B:X2:Y. Replace
            // rewrites every occurrence of the base.
            filter.WhereClause = string.Format("{0} LIKE '%{1}%'", "CLIENTKEY_ID", baseKey.Replace("'", "''"));
            // A recycling cursor reuses the row object, so each row's values are copied out before
            // NextRow.
            ICursor cursor = table.Search(filter, true);

            IRow row = cursor.NextRow();

            while (row != null)
            {
                string gfid = row.GetValue<string>(gfidIdx, "");
                string clientKey = row.GetValue<string>(clientKeyIdx, "");
                // -1 when the table has no SUBTYPE_CODE field; otherwise GetValue is given -1 as
                // its default.
                int existingSubtype = subtypeIdx < 0 ? -1 : row.GetValue<int>(subtypeIdx, -1);
                // The null and false arguments take the places that PullFeatureData fills with the
                // GUID map and the RID flag.
                AIXM45PreExistingFeature result = new AIXM45PreExistingFeature(row.OID, gfid, clientKey, existingSubtype, tableName, null, false);
                result.NewClientKey = result.ClientKey.Replace(baseKey, newKey);
                results.Add(result);

                row = cursor.NextRow();
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(filter);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);

            return results;
        }

        /// <summary>
        /// Returns lower-cased unqualified names of all feature classes and tables, plus only the
        /// attributed relationship classes. The three lists are concatenated without removing
        /// duplicates.
        /// </summary>
        private IEnumerable<string> GetTableNames(IWorkspace workspace)
        {
            List<string> names = new List<string>();

            names.AddRange(GetDatasetNames(workspace.get_DatasetNames(esriDatasetType.esriDTFeatureClass)));
            names.AddRange(GetDatasetNames(workspace.get_DatasetNames(esriDatasetType.esriDTTable)));
            names.AddRange(GetDatasetNames(workspace.get_DatasetNames(esriDatasetType.esriDTRelationshipClass), IsAttrRel));

            return names;
        }

        /// <summary>
        /// True only for relationship class names that report IsAttributed; any other dataset name
        /// fails the cast and gives false.
        /// </summary>
        private bool IsAttrRel(IDatasetName name)
        {
            IRelationshipClassName relName = name as IRelationshipClassName;
            if (relName != null)
            {
                if (relName.IsAttributed)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null predicate keeps every name. Each name object is released after use and the
        /// enumerator is released at the end, so callers must not reuse the enumerator.
        /// </summary>
        private IEnumerable<string> GetDatasetNames(IEnumDatasetName names, Func<IDatasetName, bool> predicate = null)
        {
            List<string> results = new List<string>();
            for (IDatasetName name = names.Next(); name != null; name = names.Next())
            {
                if (predicate == null || predicate(name))
                {
                    string resultName = GeodatabaseUtilities.DatasetName_GetUnqualifiedName(name).ToLower();
                    results.Add(resultName);
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(name);
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(names);

            return results;
        }

        /// <summary>
        /// Opens the message a second time, separately from the caller's reader, and maps old UIDs
        /// to new ones. Every element child of a top-level group that has two or more element
        /// children counts, whatever its name: the first is parsed as the old version and the last
        /// as the new. Both are parsed as Changed with a fixed source text. A later pair with the
        /// same old UID overwrites the earlier one.
        /// </summary>
        private Dictionary<string, string> GetWithdrawnClientKeys(string fileName, XmlReaderSettings settings)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();

            using (XmlReader reader = XmlReader.Create(fileName, settings))
            {
                reader.MoveToContent();
                reader.ReadStartElement();
                while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
                {
                    // Each top-level child is loaded on its own, so only one group is held in
                    // memory at a time.
                    XElement element = XElement.Parse(reader.ReadOuterXml());
                    if (element.Name.LocalName.ToLower() == "group")
                    {
                        foreach (XNode node in element.Nodes())
                        {
                            XElement other = node as XElement;
                            if (other != null && other.Elements().Count() > 1)
                            {
                                AIXMFeatureContainer start = ParseFeatureElement(other.Elements().First(), UpdateType.Changed, "placeholder");
                                // The end is parsed only to read its UID. If its element has no
                                // mapping it is null and the entry is skipped.
                                AIXMFeatureContainer end = ParseFeatureElement(other.Elements().Last(), UpdateType.Changed, "placeholder");
                                if (start != null && end != null)
                                {
                                    results[start.UID] = end.UID;
                                }
                            }
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Loads every row of each workspace table whose name does not end in _c and is not in the
        /// excluded set. The row list goes to every prepopulate override under that table's
        /// lower-cased name.
        /// </summary>
        private void PrePopulateRelationships(string messageName, XmlReaderSettings settings, IAeroQualifiedName qualifiedName, AIXMMappings mappings, List<IAIXMLogicOverride> overrides, IWorkspace workspace)
        {
            IEnumerable<string> tableNames = GetTableNames(workspace);
            foreach (string tableName in tableNames)
            {
                if (!tableName.ToLower().EndsWith("_c") && !_excludedLoadTables.Contains(tableName.ToLower()))
                {
                    List<AIXM45PreExistingFeature> data = PullFeatureData(qualifiedName, tableName);

                    foreach (IAIXMLogicOverride logicOverride in overrides)
                    {
                        IAIXMLogicPrePopulate prePopulate = logicOverride as IAIXMLogicPrePopulate;
                        if (prePopulate != null)
                        {
                            prePopulate.PrePopulate(tableName, data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the factory from the path's ending, ignoring case: mdb opens an Access personal
        /// geodatabase, gdb opens a file geodatabase, and anything else is opened as an SDE
        /// connection file. The caller receives the factory and must release it together with the
        /// workspace.
        /// </summary>
        private IWorkspace OpenWorkspace(string path, out IWorkspaceFactory ipWorkspaceFactory)
        {
            if (path.ToLower().EndsWith("mdb"))
            {
                ipWorkspaceFactory = new AccessWorkspaceFactoryClass();
            }
            else if (path.ToLower().EndsWith("gdb"))
            {
                ipWorkspaceFactory = new FileGDBWorkspaceFactoryClass();
            }
            else
            {
                ipWorkspaceFactory = new SdeWorkspaceFactoryClass();
            }

            return ipWorkspaceFactory.OpenFromFile(path, 0);
        }

        /// <summary>
        /// Reads every row of one table into pre-existing feature records. Ordinary tables are
        /// keyed by GFID and CLIENTKEY_ID. A table whose object ID field is named RID is keyed by
        /// its relationship's origin and destination foreign keys. navaidassociation is keyed by
        /// its system and component ID fields.
        /// </summary>
        private List<AIXM45PreExistingFeature> PullFeatureData(IAeroQualifiedName qualifiedName, string tableName)
        {
            ITable table = OpenTable(qualifiedName, tableName);
            
            if (table == null)
                return new List<AIXM45PreExistingFeature>();

            // An empty filter returns all rows. The cursor recycles its row object, so values are
            // copied out before each NextRow.
            ICursor cursor = table.Search(new QueryFilterClass(), true);
            IRow row = cursor.NextRow();

            // A table without an object ID field is never treated as RID-keyed.
            bool usesRID = table.HasOID ? table.OIDFieldName.ToLower() == "rid" : false;

            int firstIDIndex = usesRID ? GetFirstIDIndex(table) : cursor.FindField("GFID");
            int secondIDIndex = usesRID ? GetSecondIDIndex(table) : cursor.FindField("CLIENTKEY_ID");

            int subtypeIndex = cursor.FindField("SUBTYPE_CODE");

            bool isNavaidAssoc = tableName.ToLower() == _navaidAssocTableName;

            // This choice comes after the RID choice, so it wins even when navaidassociation is
            // RID-keyed.
            if (isNavaidAssoc)
            {
                firstIDIndex = cursor.FindField("NAVAIDSYSTEM_ID");
                secondIDIndex = cursor.FindField("NAVAIDCOMPONENT_ID");
            }

            // Ordinary tables need both key fields, at least one row and an object ID; otherwise
            // the result is empty. navaidassociation needs only the key fields and a row, and its
            // rows get OID -1 when there is no object ID.
            if (!isNavaidAssoc && (firstIDIndex < 0 || secondIDIndex < 0 || row == null || !row.HasOID))
                return new List<AIXM45PreExistingFeature>();

            if (isNavaidAssoc && (firstIDIndex < 0 || secondIDIndex < 0 || row == null))
                return new List<AIXM45PreExistingFeature>();

            List<AIXM45PreExistingFeature> results = new List<AIXM45PreExistingFeature>();

            while (row != null)
            {
                // For RID-keyed and navaid association tables, GFID and ClientKey hold the two
                // foreign key values rather than the row's own identifiers.
                string gfid = row.GetValue<string>(firstIDIndex, "");
                string clientKey = row.GetValue<string>(secondIDIndex, "");
                int existingSubtype = subtypeIndex < 0 ? -1 : row.GetValue<int>(subtypeIndex, -1);
                int oid = row.HasOID ? row.OID : -1;

                // Every non-empty GUID field of the row is collected as well, keyed by lower-cased
                // field name.
                Dictionary<string, string> allGuids = PullAllGuids(row, cursor.Fields);

                results.Add(new AIXM45PreExistingFeature(oid, gfid, clientKey, existingSubtype, tableName, allGuids, usesRID));

                row = cursor.NextRow();
            }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(table);

            return results;
        }

        /// <summary>
        /// Only a table that is also a relationship class has foreign keys. Any other table gives
        /// -1, which makes PullFeatureData return an empty list.
        /// </summary>
        private int GetSecondIDIndex(ITable table)
        {
            IRelationshipClass relationship = table as IRelationshipClass;
            if (relationship == null)
                return -1;

            string secondKeyName = relationship.DestinationForeignKey;
            return table.FindField(secondKeyName);
        }

        /// <summary>
        /// Uses the origin foreign key for the first ID, mirroring the destination key used for the
        /// second.
        /// </summary>
        private int GetFirstIDIndex(ITable table)
        {
            IRelationshipClass relationship = table as IRelationshipClass;
            if (relationship == null)
                return -1;

            string secondKeyName = relationship.OriginForeignKey;
            return table.FindField(secondKeyName);
        }

        /// <summary>
        /// Reads only fields of GUID type and leaves out null or empty values, so the map may be
        /// empty but is never null.
        /// </summary>
        private Dictionary<string, string> PullAllGuids(IRow row, IFields fields)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();
            for (int index = 0; index < fields.FieldCount; index++)
            {
                IField field = fields.get_Field(index);
                if (field.Type == esriFieldType.esriFieldTypeGUID)
                {
                    string guid = row.GetValue<string>(index, "");
                    if (!string.IsNullOrEmpty(guid))
                    {
                        results[field.Name.ToLower()] = guid;
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns null when GetDataset gives null or a dataset that is not a table; callers treat
        /// that as no rows.
        /// </summary>
        private ITable OpenTable(IAeroQualifiedName qualifiedName, string tableName)
        {
            IDataset openDataset = qualifiedName.GetDataset(tableName);
            return openDataset as ITable;
        }

        /// <summary>
        /// Order matters here. The existing object ID is looked up from FieldData before geometry
        /// is built, and FeatureXML is cleared only after CreateGeometry has had the container, so
        /// the queued container carries no XML.
        /// </summary>
        private void QueueFeature(AIXMSingleThreadedQueue threadedQueue, AIXMFeatureContainer f)
        {
            // New and snapshot features never look up an existing object.
            if (f.Update == UpdateType.Changed || f.Update == UpdateType.Withdrawn)
            {
                GetExistingOID(f);
            }            

            _internalGeometryCreator.CreateGeometry(f);

            f.FeatureXML = null;

            threadedQueue.EnqueueFeature(f);
        }

        /// <summary>
        /// Acts only when TableName exactly matches a recorded lower-cased attributed relationship
        /// name. The values of all fields ending in _id, except clientkey_id, form a set in which
        /// order and duplicates do not matter: fields a_id X, b_id Y and clientkey_id Z give {X,
        /// Y}. If a stored row has an equal set, its object ID is attached to the feature.
        /// </summary>
        private void GetExistingOID(AIXMFeatureContainer feature)
        {
            if (!_attributedRelationshipNames.Contains(feature.TableName))
            {
                return;
            }

            Dictionary<string, string> usedFields = new Dictionary<string, string>();
            foreach (string field in feature.FieldData.Keys)
            {
                if (field.EndsWith("_id") && field != AIXMMessageParser._c_clientKey)
                {
                    usedFields[field] = feature.FieldData[field];
                }
            }

            HashSet<string> key = new HashSet<string>(usedFields.Values);

            if (_existingByUniqueID.ContainsKey(key))
            {
                feature.ExistingFeatureObjectid = _existingByUniqueID[key].OID;
                //for some reason, some of the fields are specified as added when it should be a change.  These fields are not needed, so the values are removed.
                foreach (string fieldName in usedFields.Keys)
                {
                    feature.FieldData.Remove(fieldName);
                }
            }
        }

        /// <summary>
        /// Results are gathered in registration order; each override decides what its
        /// FlushRemaining returns.
        /// </summary>
        private IEnumerable<AIXMFeatureContainer> FlushOverrides()
        {
            //defer the read on these features until the rest of the data has been dumped, 
            //so the data can be pulled from the DB after the changes have been made.
            List<AIXMFeatureContainer> results = new List<AIXMFeatureContainer>();
            foreach (IAIXMLogicOverride logicOverride in _overrides)
            {
                results.AddRange(logicOverride.FlushRemaining());
            }
            return results;
        }

        /// <summary>
        /// The attribute is found by its plain local name, which works because
        /// GetRootWithAttributes strips prefixes. A missing origin attribute gives "".
        /// </summary>
        private string GetSourceText(XElement root)
        {
            XAttribute attribute = root.Attribute(_originAttrName);
            return attribute == null ? "" : attribute.Value;
        }

        /// <summary>
        /// Copies the root's attributes onto a new empty element with the root's local name,
        /// cutting each attribute name after its first colon, so xsi:noNamespaceSchemaLocation
        /// becomes noNamespaceSchemaLocation. Two attributes that share a local name under
        /// different prefixes make the XElement constructor throw.
        /// </summary>
        private XDocument GetRootWithAttributes(XmlReader reader, string header)
        {
            string rootName = reader.LocalName;
            List<XAttribute> rootAttributes = new List<XAttribute>();
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    int indexOfColon = reader.Name.IndexOf(':');
                    string localName = indexOfColon > -1 ? reader.Name.Substring(indexOfColon + 1) : reader.Name;
                    rootAttributes.Add(new XAttribute(localName, reader.Value));
                }
                // Returns the reader from the last attribute to the root element, so the caller's
                // ReadStartElement still works.
                reader.MoveToElement();
            }

            return new XDocument(header, new XElement(rootName, rootAttributes));
        }
        
        /// <summary>
        /// Every override sees the same original feature, not the features added by earlier
        /// overrides. The original stays first in the list even when an override marks it
        /// DelayWrite.
        /// </summary>
        private List<AIXMFeatureContainer> ApplyOverrides(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> newFeatures = new List<AIXMFeatureContainer>();

            newFeatures.Add(feature);

            foreach (IAIXMLogicOverride logicOverride in _overrides)
            {
                newFeatures.AddRange(logicOverride.ApplyOverride(feature));
            }

            return newFeatures;
        }

        /// <summary>
        /// A top-level group holds update entries whose element names give the update type; any
        /// other top-level element is one snapshot feature. Unmapped elements yield null and are
        /// left out, so the list can be empty but never contains null.
        /// </summary>
        private IEnumerable<AIXMFeatureContainer> ParseFeatures(string featureText, string sourceText)
        {
            XElement element = XElement.Parse(featureText);
            List<AIXMFeatureContainer> aixmFeatures = new List<AIXMFeatureContainer>();

            if (element.Name.LocalName.ToLower() == "group")
            {
                foreach (XNode node in element.Nodes())
                {
                    XElement elementNode = node as XElement;
                    if (elementNode != null)
                    {
                        // Changed entries may hold a before and after pair and go through
                        // ProcessChangedGroup. New, withdrawn and unrecognized entries parse only
                        // their first child node, and unrecognized entries get Snapshot.
                        UpdateType update = GetUpdateType(elementNode);
                        AIXMFeatureContainer aixmFeature = update == UpdateType.Changed ?
                            ProcessChangedGroup(elementNode, update, sourceText) :
                            ParseFeatureElement(elementNode.FirstNode as XElement, update, sourceText);

                        if (aixmFeature != null)
                        {
                            aixmFeatures.Add(aixmFeature);
                        }
                    }
                }
            }
            else
            {
                AIXMFeatureContainer aixmFeature = ParseFeatureElement(element, UpdateType.Snapshot, sourceText);
                if (aixmFeature != null)
                {
                    aixmFeatures.Add(aixmFeature);
                }
            }

            return aixmFeatures;
        }

        /// <summary>
        /// A single element child is parsed directly. Otherwise the first element child is the old
        /// version and the last is the new one. Only the new container is returned, with the old
        /// UID in OldClientKey. Children in between are ignored, and if either end is unmapped the
        /// whole entry is dropped.
        /// </summary>
        private AIXMFeatureContainer ProcessChangedGroup(XElement elementNode, UpdateType update, string sourceText)
        {
            //the airport sample is in a slightly different format than the brussels airport, where in the airport, the before and after are free-standing, not nested in <before> and <after>.
            if (elementNode.Elements().Count() == 1)
            {
                return ParseFeatureElement(elementNode.FirstNode as XElement, update, sourceText);
            }
            else
            {
                AIXMFeatureContainer feature = ParseFeatureElement(elementNode.Elements().First(), update, sourceText);
                AIXMFeatureContainer newFeature = ParseFeatureElement(elementNode.Elements().Last(), update, sourceText);
                if (feature == null || newFeature == null)
                    return null;
                newFeature.OldClientKey = feature.UID;
                return newFeature;
            }
        }

        /// <summary>
        /// Resolves the table from the lower-cased element name, lets the mappings fill the
        /// container's fields, and returns null whenever no table mapping can be found.
        /// </summary>
        private AIXMFeatureContainer ParseFeatureElement(XElement featureXML, UpdateType updateType, string sourceText)
        {
            string elementName = featureXML.Name.LocalName.ToLower();

            // Replace removes every occurrence of uid anywhere in the name, not just a suffix:
            // FooUid becomes foo.
            if (updateType == UpdateType.Withdrawn || updateType == UpdateType.Changed)
            {
                //bit of a hack, but can't find any evidence of why this happens.  In the example XML, it provides <UID>, but it should be <Uid>
                //This is defensive code in case of a future fix where it actually provides <Uid>.

                //For aerodrome branch (typeAbstractAerodrome.xsd and extension UPDATE_withdrawn.xsd / extension UPDATE_changed.xsd) the attribute symboliccode is expected to be Uid, everywhere else attribute symboliccode is expected to be UID 

                //The name is lowercased first, so both UId and UID are replaced
                elementName = elementName.Replace("uid", "");
            }

            // When the name has no direct mapping, the element override may supply another name
            // from the element's content. An empty name or a name that is still unmapped drops the
            // element.
            if (!_mappings.TableMappings.ContainsKey(elementName))
            {

                if (_ElementOverride != null)
                {
                    elementName = _ElementOverride.GetTableElementName(elementName, featureXML);
                    if (string.IsNullOrEmpty(elementName))
                        return null;

                    if (!_mappings.TableMappings.ContainsKey(elementName))
                        return null;

                }
                else
                {
                    return null;
                }
            }

            string tableName = _mappings.TableMappings[elementName];

            // The container keeps the element name as it stands after uid removal or override.
            // Overrides such as the predefined level table one compare against that name.
            AIXMFeatureContainer feature = new AIXMFeatureContainer(
                featureXML,
                tableName,
                updateType,
                sourceText,
                null,
                elementName);

            _mappings.ParseFeatureFields(feature, null, string.Empty);

            return feature;
        }

        /// <summary>
        /// Ignores case; a null node or any name other than new, changed or withdrawn counts as
        /// Snapshot.
        /// </summary>
        private UpdateType GetUpdateType(XElement node)
        {
            if (node == null)
                return UpdateType.Snapshot;

            string nameDown = node.Name.LocalName.ToLower();

            switch (nameDown)
            {
                case "new":
                    return UpdateType.New;
                case "changed":
                    return UpdateType.Changed;
                case "withdrawn":
                    return UpdateType.Withdrawn;
            }
            return UpdateType.Snapshot;
        }

        /// <summary>
        /// Stores each row that has both key values under its HashSetKey; a later row with an equal
        /// key replaces the earlier one. The table name is recorded even when no rows are stored,
        /// so GetExistingOID still checks that table.
        /// </summary>
        private void PrePopulateAttributedRelationships(IAeroQualifiedName qualifiedName, IWorkspace workspace)
        {
            IEnumerable<string> attridbutedRelationTables = GetAttrRelTables(workspace);
            foreach (string tableName in attridbutedRelationTables)
            {
                List<AIXM45PreExistingFeature> data = PullFeatureData(qualifiedName, tableName);

                foreach (var feature in data)
                {
                    if (!string.IsNullOrEmpty(feature.GFID) && !string.IsNullOrEmpty(feature.ClientKey))
                    {
                        _existingByUniqueID[feature.HashSetKey] = feature;
                    }
                }

                _attributedRelationshipNames.Add(TruncateAndLowercase(tableName));
            }
        }

        private IEnumerable<string> GetAttrRelTables(IWorkspace workspace)
        {
            return GetDatasetNames(workspace.get_DatasetNames(esriDatasetType.esriDTRelationshipClass), IsAttrRel);
        }

        /// <summary>
        /// Keeps the text after the last dot, lower-cased: owner.table gives table, and a name
        /// without dots is kept whole. Split always returns at least one part, so the result is
        /// never null.
        /// </summary>
        private string TruncateAndLowercase(string tableName)
        {
            return tableName.ToLower().Split(_splitChars).LastOrDefault();
        }
    }
}
