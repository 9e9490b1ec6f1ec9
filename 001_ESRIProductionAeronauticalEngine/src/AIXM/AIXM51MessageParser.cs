/*
 * Reads an AIXM 5.1 message one member element at a time and turns each feature time slice into a
 * container that is written through a single-threaded queue to a geodatabase. Each container
 * passes through the registered overrides, then gets its geometry, then goes through the ATS route
 * override before it is queued. Features the overrides hold back are flushed into the same queue
 * when parsing ends, even if parsing fails. In update mode the existing geodatabase rows are read
 * first, so that generated GUIDs can be swapped for the GFIDs already stored and queued features
 * can be matched to their existing object IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    // This version of the processor is used to read AIXM 5.1 messages.
    [System.Runtime.InteropServices.ComVisible(false)]
    class AIXM51MessageParser : IAIXMGuidCreator
    {
        //
        // Private Members
        //

        private const string _originAttrName = "id";
        private const string _gfidName = "gfid";

        /// <summary>
        /// Table mappings and field parsing used for every parsed feature; a feature tag with no
        /// table mapping is skipped.
        /// </summary>
        private AIXMMappings _mappings;
        /// <summary>
        /// Set at construction; it switches on the geodatabase pre-read, the GUID replacement and
        /// the object ID matching, and marks every feature as an Update instead of New.
        /// </summary>
        private bool _runAsUpdate;
        /// <summary>
        /// Created anew at the start of each ProcessAIXMMessage call; all features get their
        /// geometry from it just before they are queued.
        /// </summary>
        InternalAIXM51GeometryCreator _internalGeometryCreator = null;
        /// <summary>
        /// Overrides in registration order; ApplyOverrides and FlushOverrides walk them in this
        /// order.
        /// </summary>
        private List<IAIXMLogicOverride> _overrides = new List<IAIXMLogicOverride>();
        // Client key -> the data we know about a pre-existing feature that shares the client key
        // No client key is mapped to multiple features, but multiple features can share a client key
        // This is a list for cases where two features share a client key
        Dictionary<String, List<AIXM45PreExistingFeature>> _existingFeatures = new Dictionary<String, List<AIXM45PreExistingFeature>>();
        // Same data structure as _existingFeatures, but indexed using their unique ID(s), rather than clientkey
        Dictionary<HashSet<String>, AIXM45PreExistingFeature> _existingByUniqueID = new Dictionary<HashSet<String>, AIXM45PreExistingFeature>(HashSet<String>.CreateSetComparer());
        // client keys -> new GUIDs
        Dictionary<String, String> _newGuidMappings = new Dictionary<String, String>();
        /// <summary>
        /// Braces trimmed from both ends of client keys so that "{abc}" and "abc" index the same
        /// entry.
        /// </summary>
        private char[] _stripChars;
        private char[] _splitChars;
        /// <summary>
        /// Attributed relationship table names, lowercased with any qualifying prefix removed; for
        /// these tables the unique ID comes from the replaced GUIDs, not the gfid field.
        /// </summary>
        private HashSet<string> _attributedRelationshipNames = new HashSet<string>();

        public AIXM51MessageParser(AIXMMappings mappings, bool runAsUpdate)
        {
            _mappings = mappings;
            _runAsUpdate = runAsUpdate;
            _stripChars = new char[] { '{', '}' };
            _splitChars = new char[] { '.' };

        }

        public void RegisterOverride(IAIXMLogicOverride logicOverride)
        {
            // Overrides that implement IAIXMGuidCreatorRegister get this parser, so they can call
            // CreateGuid, CreateClientKey and MergeClientKeys while they build features.
            var registers = logicOverride as IAIXMGuidCreatorRegister;
            if (registers != null)
            {
                registers.RegisterGuidCreator(this);
            }
            _overrides.Add(logicOverride);
        }

        public void ProcessAIXMMessage(string aixmMessagePath, string workspaceName, string logPath, List<string> includedTables)
        {
            string strSource = aixmMessagePath;

            XmlReaderSettings messageSettings = new XmlReaderSettings();
            messageSettings.IgnoreComments = true;
            messageSettings.IgnoreWhitespace = true;

            AIXMSingleThreadedQueue queue = null;
            _internalGeometryCreator = new InternalAIXM51GeometryCreator(aixmMessagePath);
            var routeOverride = new AIXM51_ATSRouteOverride();
            try
            {
                // Existing rows are loaded before any feature is parsed, because CreateGuid and
                // EnqueueFeature look them up while parsing runs.
                if (_runAsUpdate)
                {
                    IWorkspaceFactory readFactory = null;
                    var workspace = OpenWorkspace(workspaceName, out readFactory);
                    IAeroQualifiedName qualifiedName = new AeroQualifiedName(workspace, false);
                    PrePopulateExisting(qualifiedName, workspace);
                    PrePopulateAttributedRelationships(qualifiedName, workspace);
                    qualifiedName = null;
                    // The queue later gets the workspace only by name, so the handles opened here
                    // for reading are released and collected before it is created.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workspace);
                    workspace = null;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(readFactory);
                    readFactory = null;
                    GC.Collect();

                }

                using (XmlReader messageReader = XmlReader.Create(strSource, messageSettings))
                {
                    // Captures the outer XML at the reader's starting position; it becomes the
                    // leading content of the separate root document built below.
                    string strHeader = messageReader.ReadOuterXml();
                    messageReader.MoveToContent();


                    string strTagName = messageReader.LocalName;

                    // A root element named aixm-update selects the update cursor and any other
                    // root selects insert; update mode then overrides both with BaselineAsUpdate.
                    CursorType cursorType = strTagName.ToLower() == "aixm-update" ? CursorType.AIXM51Update : CursorType.AIXM51Insert;
                    cursorType = _runAsUpdate ? CursorType.BaselineAsUpdate : cursorType;

                    // Only the root element and its attributes are kept, so the message id can be
                    // read without loading the whole file.
                    XDocument root = GetRootWithAttributes(messageReader, strHeader);
                    string sourceText = GetSourceText(root.Root);
                    queue = new AIXMSingleThreadedQueue(workspaceName, includedTables, cursorType, logPath, AIXM_ImportVersion.AIXM51);


                    // Steps inside the root element so that each ReadOuterXml below returns one
                    // complete child element and moves past it.
                    messageReader.ReadStartElement();

                    // Stops at the root's end tag or at end of file.
                    while (!messageReader.EOF && !(messageReader.NodeType == XmlNodeType.EndElement))
                    {
                        string temp = messageReader.ReadOuterXml();
                        foreach (AIXMFeatureContainer feature in ParseFeatures(temp, sourceText))
                        {

                            if (feature != null)
                            {
                                foreach (AIXMFeatureContainer overrideFeature in ApplyOverrides(feature))
                                {
                                    // Features marked DelayWrite are not written here; in this
                                    // method only what the overrides return from FlushRemaining is
                                    // written later.
                                    if (!overrideFeature.DelayWrite)
                                    {
                                        _internalGeometryCreator.CreateGeometry(overrideFeature);
                                        // The route override runs after geometry creation and can
                                        // return zero, one or more features for each input.
                                        foreach (AIXMFeatureContainer internalOver in routeOverride.ApplyOverride(overrideFeature))
                                        {
                                            EnqueueFeature(queue, internalOver);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            finally
            {
                // A null queue means the failure came before the queue was opened, so there is
                // nothing to flush into.
                if (queue != null)
                {
                    // Flushes first the registered overrides and then the route override, so
                    // features they held back are still written when parsing throws.
                    foreach (AIXMFeatureContainer feature in FlushOverrides())
                    {
                        _internalGeometryCreator.CreateGeometry(feature);
                        EnqueueFeature(queue, feature);
                    }

                    foreach (AIXMFeatureContainer feature in routeOverride.FlushRemaining())
                    {
                        _internalGeometryCreator.CreateGeometry(feature);
                        EnqueueFeature(queue, feature);
                    }

                    // Called last, after every flushed feature is queued.
                    queue.ShutdownQueue();
                }
            }
        }

        /// <summary>
        /// In update mode, swaps generated GUIDs for provider GUIDs and attaches the object ID of a
        /// matching existing row before queuing.
        /// </summary>
        private void EnqueueFeature(AIXMSingleThreadedQueue queue, AIXMFeatureContainer feature)
        {
            if (_runAsUpdate)
            {

                // Replacements are collected first and applied in a second loop, because assigning
                // to FieldData while enumerating its keys would break the enumeration.
                Dictionary<String, String> newToProviderGuidMapping = new Dictionary<string, string>();

                foreach (var key in feature.FieldData.Keys)
                {
                    // Only field values that CreateGuid produced are in _newGuidMappings; other
                    // values stay as they are.
                    if (_newGuidMappings.ContainsKey(feature.FieldData[key]))
                    {
                        newToProviderGuidMapping[key] = _newGuidMappings[feature.FieldData[key]];
                    }

                }
                foreach (var key in newToProviderGuidMapping.Keys)
                {
                    feature.FieldData[key] = newToProviderGuidMapping[key];
                }

                // An ordinary feature is matched by its single gfid value; an attributed
                // relationship row, or a feature with no gfid field, is matched by the set of
                // provider GUIDs swapped in above.
                var uniqueID = new HashSet<String>(feature.FieldData.ContainsKey(_gfidName) && !_attributedRelationshipNames.Contains(feature.TableName) ? WrapInList(feature.FieldData[_gfidName]) : newToProviderGuidMapping.Values.ToList());
                if (_existingByUniqueID.ContainsKey(uniqueID))
                {
                    feature.ExistingFeatureObjectid = _existingByUniqueID[uniqueID].OID;
                }
            }
            // The container no longer holds its parsed XML once it is handed to the queue.
            feature.FeatureXML = null;
            queue.EnqueueFeature(feature);
        }

        private List<String> WrapInList(String val)
        {
            List<String> lst = new List<string>();
            lst.Add(val);
            return lst;
        }


        /// <summary>
        /// Each override's remaining features are gathered in registration order; they are not
        /// passed through ApplyOverrides again.
        /// </summary>
        private IEnumerable<AIXMFeatureContainer> FlushOverrides()
        {
            List<AIXMFeatureContainer> containers = new List<AIXMFeatureContainer>();
            foreach (IAIXMLogicOverride logicOverride in _overrides)
            {
                containers.AddRange(logicOverride.FlushRemaining());
            }
            return containers;
        }

        //
        // The internal workings of this class
        //

        private string GetSourceText(XElement root)
        {
            // Root attributes have lost their prefixes in GetRootWithAttributes, so "gml:id" is
            // found here as "id"; with no id attribute the source text is "".
            XAttribute att = root.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == _originAttrName.ToLower());
            return (att == null) ? "" : att.Value;
        }


        // The XDocument object used to parse the message will only contain the portion parsed, which is the feature tag
        // This builds a document containing the document root, plus all attributes on the root element
        private XDocument GetRootWithAttributes(XmlReader reader, string header)
        {
            string rootName = reader.LocalName;
            List<XAttribute> attributes = new List<XAttribute>();
            if (reader.HasAttributes)
            {
                while (reader.MoveToNextAttribute())
                {
                    // strip namespaces to prevent later namespace lookup failure
                    int nameSpaceLoc = reader.Name.IndexOf(':');
                    // For example "gml:id" becomes "id" and an unprefixed "version" stays as is.
                    string name = (nameSpaceLoc > -1) ? reader.Name.Substring(nameSpaceLoc + 1) : reader.Name;
                    attributes.Add(new XAttribute(name, reader.Value));
                }
                // Returns the reader from the attributes to the element node, which
                // ReadStartElement in the caller needs.
                reader.MoveToElement();
            }
            return new XDocument(header, new XElement(rootName, attributes));
        }

        /// <summary>
        /// Returns the input feature followed by everything the overrides derive from it; each
        /// derived feature is passed through all overrides again, recursively, until they return
        /// nothing.
        /// </summary>
        private List<AIXMFeatureContainer> ApplyOverrides(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> output = new List<AIXMFeatureContainer>();
            output.Add(feature);

            List<AIXMFeatureContainer> prev = new List<AIXMFeatureContainer>();
            foreach (IAIXMLogicOverride logicOverride in _overrides)
            {
                try
                {
                    // Every override sees the original feature, not the output of the override
                    // before it.
                    prev.AddRange(logicOverride.ApplyOverride(feature));
                }
                catch (Exception e)
                {
                    // A failing override is recorded on the input feature and the other overrides
                    // still run.
                    feature.Errors.Add("Failed to parse feature: " + e.Message);
                }
            }

            if (prev.Count > 0)
            {
                foreach (AIXMFeatureContainer iFeature in prev)
                {
                    try
                    {
                        output.AddRange(ApplyOverrides(iFeature));
                    }
                    catch (Exception e)
                    {
                        // Errors from deeper levels are also recorded on this level's input
                        // feature, not on the derived feature that failed.
                        feature.Errors.Add("Failed to parse feature: " + e.Message);
                    }
                }
            }

            return output;
        }


        private IEnumerable<AIXMFeatureContainer> ParseFeatures(string featureText, string sourceText)
        {
            // Parses one member element; an empty list results if it is not a mapped member.
            XElement featureXML = XElement.Parse(featureText);

            List<AIXMFeatureContainer> containers = new List<AIXMFeatureContainer>();
            containers.AddRange(
                ParseFeatureElement(featureXML,
                                    _runAsUpdate ? UpdateType.Update : UpdateType.New,
                                    sourceText)
            );

            return containers;
        }

        private List<AIXMFeatureContainer> ParseFeatureElement(XElement featureXML, UpdateType updateType, string sourceText)
        {
            List<AIXMFeatureContainer> outputFeatures = new List<AIXMFeatureContainer>();

            string memberName = featureXML.Name.LocalName;

            // Only hasMember and member wrappers are handled, case-insensitively; any other
            // element yields no features.
            if (memberName.ToLower() == "hasmember" ||
                memberName.ToLower() == "member")
            {

                List<XElement> featureMembers = featureXML.Elements().ToList<XElement>();

                if (featureMembers.Count > 0)
                {
                    // Only the first child of the wrapper is read; its local name, lowercased,
                    // picks the target table.
                    string featureTag = featureMembers[0].Name.LocalName;
                    if (_mappings.TableMappings.ContainsKey(featureTag.ToLower()))
                    {
                        string tableName = _mappings.TableMappings[featureTag.ToLower()];


                        // One client key is taken from the feature element and shared by all of
                        // its time slices.
                        var clientKey = GetClientKey(featureMembers[0]);


                        // All the actual data is stored in the timeslice sub-element
                        foreach (XElement element in GetTimeSliceElements(featureMembers[0]))
                        {
                            // Each time slice becomes its own container, so a feature with three
                            // time slices gives three containers for the same table and client
                            // key.
                            var container = new AIXMFeatureContainer(element, tableName, updateType, sourceText, clientKey, featureTag.ToLower());
                            _mappings.ParseFeatureFields(container, null, "");
                            outputFeatures.Add(container);
                        }
                    }
                }
            }
            return outputFeatures;
        }

        // Iterate over gml:descendantsAndSelf() and returns all timeslice elements
        private IEnumerable<XElement> GetTimeSliceElements(XElement oElement)
        {
            // Matches elements whose local name is timeSlice in any case at any depth under the
            // feature, the feature itself included.
            return oElement.DescendantsAndSelf().Where(o => o != null && o.Name.LocalName.ToLower() == "timeslice".ToLower());
        }

        // Looks for an "identifier" element and returns its value as the clientKey.
        // If there is none, looks for an "id" attribute and uses its value
        private String GetClientKey(XElement xElement)
        {
            string sEntry = "";

            // AIXM 5.1 Amendment states that client key should be within the identifier tag
            var clientIDElement = GetElementFromPath(xElement, "identifier");
            if (clientIDElement != null)
            {
                // The identifier is searched among all descendants, so the first one in document
                // order wins, even a nested one.
                return clientIDElement.Value;
            }

            // The id attribute is checked only on the feature element itself; if neither is found
            // the key is "".
            var foundID = xElement.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == _originAttrName);
            if (foundID != null)
            {
                return foundID.Value;
            }

            return sEntry;
        }

        // Returns the first element, itself included, whose local name matches sName
        private XElement GetElementFromPath(XElement xElement, string sName)
        {
            return xElement.DescendantsAndSelf().FirstOrDefault(o => o.Name.LocalName.ToLower() == sName.ToLower());
        }

        private IWorkspace OpenWorkspace(string path, out IWorkspaceFactory ipWorkspaceFactory)
        {
            // The suffix picks the factory: "...mdb" opens a personal geodatabase, "...gdb" a file
            // geodatabase, and any other path is treated as an SDE connection file.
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
        /// Indexes every row of every non-relationship dataset by brace-stripped client key and by
        /// unique ID.
        /// </summary>
        private void PrePopulateExisting(IAeroQualifiedName qualifiedName, IWorkspace workspace)
        {
            var affectedTables = GetAffectedTables(workspace);
            foreach (var tableName in affectedTables)
            {
                var readFeature = PullFeatureData(qualifiedName, tableName);
                foreach (var iFeature in readFeature)
                {
                    // Rows sharing a client key are appended to the same list; CreateGuid later
                    // uses only the first.
                    AddToList(_existingFeatures, StripBraces(iFeature.ClientKey), iFeature);
                    // If two rows share a unique ID the one read later replaces the earlier.
                    _existingByUniqueID[iFeature.HashSetKey] = iFeature;
                }
            }

            var problems = new HashSet<HashSet<String>>(HashSet<String>.CreateSetComparer());
            foreach (string key in _existingFeatures.Keys)
            {
                if (_existingFeatures[key].Count > 1)
                {
                    problems.Add(new HashSet<string>(_existingFeatures[key].Select(v => v.Table)));
                }
            }
            string output = "";
            foreach (var outsideSet in problems)
            {
                output += string.Join(",", outsideSet) + System.Environment.NewLine;
            }
        }

        private void AddToList(Dictionary<string, List<AIXM45PreExistingFeature>> existingFeatures, string clientkey, AIXM45PreExistingFeature feature)
        {
            if (!existingFeatures.ContainsKey(clientkey))
            {
                existingFeatures[clientkey] = new List<AIXM45PreExistingFeature>();
            }
            existingFeatures[clientkey].Add(feature);
        }

        private string StripBraces(string clientKey)
        {
            return clientKey.Trim(_stripChars);
        }

        /// <summary>
        /// Adds relationship rows to the unique ID index and records which tables are attributed
        /// relationships.
        /// </summary>
        private void PrePopulateAttributedRelationships(IAeroQualifiedName qualifiedName, IWorkspace workspace)
        {
            var attrRelTables = GetAttrRelTables(workspace);
            foreach (var tableName in attrRelTables)
            {
                var readFeature = PullFeatureData(qualifiedName, tableName);
                foreach (var iFeature in readFeature)
                {
                    // Rows missing either foreign key are left out, because a partial key could
                    // not match a queued feature's set of GUIDs.
                    if (!string.IsNullOrEmpty(iFeature.GFID) && !string.IsNullOrEmpty(iFeature.ClientKey))
                    {
                        _existingByUniqueID[iFeature.HashSetKey] = iFeature;
                    }
                }
                // For example "owner.AirportHasRunway" is stored as "airporthasrunway", the form
                // EnqueueFeature compares with the feature's table name.
                _attributedRelationshipNames.Add(TruncateAndLowercase(tableName));
            }
        }

        private string TruncateAndLowercase(string tableName)
        {
            return tableName.ToLower().Split(_splitChars).LastOrDefault();
        }

        private IEnumerable<string> GetAttrRelTables(IWorkspace workspace)
        {
            var output = new List<string>();

            IEnumDatasetName names = workspace.get_DatasetNames(esriDatasetType.esriDTRelationshipClass);
            IRelationshipClassName datasetName = names.Next() as IRelationshipClassName;
            while (datasetName != null)
            {
                // Only attributed relationship classes have rows of their own to read.
                if (datasetName.IsAttributed)
                {
                    output.Add((datasetName as IDatasetName).Name);
                }
                datasetName = names.Next() as IRelationshipClassName;
            }
            return output;
        }

        private IEnumerable<string> GetAffectedTables(IWorkspace workspace)
        {
            HashSet<string> output = new HashSet<string>();

            IEnumDatasetName names = workspace.get_DatasetNames(esriDatasetType.esriDTAny);
            IDatasetName datasetName = names.Next();
            while (datasetName != null)
            {
                // Returns every dataset in the workspace except relationship classes.
                if (datasetName.Type != esriDatasetType.esriDTRelationshipClass)
                {
                    output.Add(datasetName.Name);
                }
                datasetName = names.Next();
            }
            return output;
        }

        private List<AIXM45PreExistingFeature> PullFeatureData(IAeroQualifiedName qualifiedName, string tableName)
        {
            ITable table = OpenTable(qualifiedName, tableName);
            if (table == null) return new List<AIXM45PreExistingFeature>();

            // The second argument requests a recycling cursor, so the row object is reused and
            // each value is copied out before NextRow is called.
            ICursor cursor = table.Search(new QueryFilterClass(), true);

            IRow row = cursor.NextRow();

            // A table whose object ID field is named RID, in any case, is read as a relationship
            // table.
            bool IsRelationship = table.HasOID ? table.OIDFieldName.ToLower() == "rid".ToLower() : false;
            // For relationship tables the origin foreign key stands in for GFID and the
            // destination foreign key for CLIENTKEY_ID.
            int gfidIndex = IsRelationship ? GetFirstIDIndex(table) : cursor.FindField("GFID");
            int clientKeyIndex = IsRelationship ? GetSecondIDIndex(table) : cursor.FindField("CLIENTKEY_ID");
            int subtypeIndex = cursor.FindField("SUBTYPE_CODE");

            // Returns an empty list if either key field is missing, the table has no rows, or the
            // first row has no object ID.
            if (gfidIndex < 0 || clientKeyIndex < 0 || row == null || !row.HasOID) return new List<AIXM45PreExistingFeature>();

            List<AIXM45PreExistingFeature> features = new List<AIXM45PreExistingFeature>();
            while (row != null)
            {
                string gfidValue = WorkspaceUtilities.GetValue<string>(row, gfidIndex, "");
                string clientKeyValue = WorkspaceUtilities.GetValue<string>(row, clientKeyIndex, "");
                // Without a SUBTYPE_CODE field, or with an empty value, the subtype is -1.
                int subType = subtypeIndex < 0 ? -1 : WorkspaceUtilities.GetValue<int>(row, subtypeIndex, -1);

                var oid = row.HasOID ? row.OID : -1;
                Dictionary<String, String> allGuids = PullAllGuids(row, cursor.Fields);
                features.Add(new AIXM45PreExistingFeature(oid, gfidValue, clientKeyValue, subType, tableName, allGuids, IsRelationship));
                row = cursor.NextRow();
            }
            System.Runtime.InteropServices.Marshal.ReleaseComObject(cursor);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(table);

            return features;
        }

        /// <summary>
        /// Gives -1 when the table is not a relationship class or has no field with the destination
        /// foreign key name.
        /// </summary>
        private int GetSecondIDIndex(ITable table)
        {
            IRelationshipClass relationshipClass = table as IRelationshipClass;
            if (relationshipClass == null) return -1;

            var destKey = relationshipClass.DestinationForeignKey;
            return table.FindField(destKey);
        }

        /// <summary>
        /// Same as GetSecondIDIndex, but for the origin foreign key.
        /// </summary>
        private int GetFirstIDIndex(ITable table)
        {
            IRelationshipClass relationshipClass = table as IRelationshipClass;
            if (relationshipClass == null) return -1;

            var originKey = relationshipClass.OriginForeignKey;
            return table.FindField(originKey);
        }

        private ITable OpenTable(IAeroQualifiedName qualifiedName, string tableName)
        {
            IDataset ds = qualifiedName.GetDataset(tableName);
            return ds as ITable;
        }

        /// <summary>
        /// Collects every non-empty GUID-typed field of the row, keyed by lowercased field name.
        /// </summary>
        private Dictionary<String, String> PullAllGuids(IRow row, IFields fields)
        {
            Dictionary<String, String> output = new Dictionary<string, string>();
            for (int i = 0; i < fields.FieldCount; i++)
            {
                var field = fields.get_Field(i);
                if (field.Type == esriFieldType.esriFieldTypeGUID)
                {
                    string val = WorkspaceUtilities.GetValue<string>(row, i, "");
                    if (!string.IsNullOrEmpty(val))
                    {
                        output[field.Name.ToLower()] = val;
                    }
                }
            }
            return output;
        }


        private List<String> GetTableNames(XElement element, Dictionary<string, string> mappings)
        {
            List<string> output = new List<string>();

            var name = element.Name.LocalName.ToLower();
            if (mappings.ContainsKey(name))
            {
                output.Add(mappings[name]);
            }
            var shortName = name.Replace("uid", "");
            if (mappings.ContainsKey(shortName))
            {
                output.Add(mappings[shortName]);
            }
            foreach (var child in element.Elements())
            {
                output.AddRange(GetTableNames(child, mappings));
            }
            return output;

        }


        /// <summary>
        /// Returns a fresh GUID and records which provider GUID should replace it when the feature
        /// is queued.
        /// </summary>
        public string CreateGuid(string clientkey)
        {
            var guid = NewGuid();
            // For example "uuid.{abc}" becomes "abc", the same form PrePopulateExisting used as
            // its key.
            var strippedKey = StripBraces(clientkey.Replace("uuid.", ""));
            // If an existing row has client key "abc" with GFID P1, a new GUID G1 is mapped to P1;
            // with no match, G1 maps to itself and stays unchanged in EnqueueFeature.
            var providerGuid = _existingFeatures.ContainsKey(strippedKey) ? _existingFeatures[strippedKey].First().GFID : guid;
            _newGuidMappings[guid] = providerGuid;
            return guid;
        }

        /// <summary>
        /// Takes the element's own id attribute first; without one, it takes the id attribute of
        /// the first child that has any attributes.
        /// </summary>
        public string CreateClientKey(string parentClientkey, XElement element)
        {
            if (element != null)
            {
                var id = element.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == _originAttrName);
                if (id != null)
                {
                    return id.Value;
                }
                else
                {
                    var child = element.Elements().FirstOrDefault(e => e.HasAttributes);
                    if (child != null)
                    {
                        var subitem = child.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == _originAttrName);
                        if (subitem != null)
                        {
                            // If that child has no id attribute the result is "", even when a
                            // later child has one.
                            return subitem.Value;
                        }
                    }
                }
            }
            return "";

        }

        public String MergeClientKeys(String firstClientKey, String secondClientKey)
        {
            // Interleaves the characters of both keys and stops at the shorter one, so "abc" and
            // "12345" give "a1b2c3".
            return string.Join("", firstClientKey.Zip(secondClientKey, (x, y) => x.ToString() + y.ToString()));
        }

        private string NewGuid()
        {
            // Creates a new GUID through an ArcObjects UID; the returned string is the exact text
            // that EnqueueFeature later looks for in field values.
            IUID guid = new UIDClass();
            guid.Generate();
            return guid.Value.ToString();
        }
    }
}
