/*
 * Imports an AIXM 5.1 message file into a workspace. Execute lowercases the COM table list,
 * resolves the message and workspace paths, and picks a log file path. It then hands these to
 * Parse, which loads table and field mappings from JSON support files under the production
 * directory. Parse builds a parser, registers a fixed sequence of overrides plus one override per
 * row read from the attributed-relationship and embedded-table JSON files, and processes the
 * message. AttributeRelationshipRow and EmbeddedTableRow hold those JSON entries, and their
 * ToString results serve as the keys the JSON builders return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Exposed to COM under a fixed GUID so COM clients can create the importer through
    /// IAIXMImporter.
    /// </summary>
    [Guid("3F1B7D12-D97F-4880-A0C6-CB8613DC152D")]
    [ComVisible(true)]
    public class AIXM51Importer : IAIXMImporter
    {
        //Start Aeronautical Support Files
        const string m_c_fieldJson = "51FieldMappings.json";
        /// <summary>
        /// Support file names; JoinFullPath places each one under the production directory's
        /// DataExchange/AIXM/Importer/51 folder.
        /// </summary>
        const string m_c_tableJson = "51TableMappings.json";
        const string m_c_domainOverrideJson = "51DomainOverrides.json";
        const string m_c_relationshipOverrideJson = "51RelationshipOverrides.json";
        const string m_c_EmbeddedTableOverrideJson = "51EmbeddedTableOverride.json";
        const string m_c_AttributedRelationshipJson = "51AttributedRelationship.json";
        //End Aeronautical Support Files

        const string m_c_supportFilesDirectoryPath = "DataExchange/AIXM/Importer/51";
        /// <summary>
        /// Folder name combined with the Help resource directory; CheckPath uses it as a fallback
        /// location for relative paths and connection files.
        /// </summary>
        const string m_c_catalogPath = "ArcCatalog";
        /// <summary>
        /// Path fragment that CheckPath strips before re-rooting the remainder under the catalog
        /// folder.
        /// </summary>
        const string m_c_connectionPathString = "Database Connections";
        /// <summary>
        /// Prefix of generated log names, followed by a minute-resolution timestamp and ".txt".
        /// </summary>
        const string m_c_defaultLogName = "ImportAIXM51_";
        /// <summary>
        /// Pseudo table name that switches the parser into update mode; it is compared against the
        /// already lowercased table list.
        /// </summary>
        const string m_c_runAsUpdateFlag = "run_as_update";


        /// <summary>
        /// Path problems surface as FileNotFoundException before parsing starts; otherwise the
        /// result is whatever Parse returns.
        /// </summary>
        public bool Execute(string workspacePath, string aixmMessagePath, string logPath, IBSTRArray ipTableList)
        {
            List<string> includedTables = ListFromBSTRArray(ipTableList);
            return Parse(CheckPath(aixmMessagePath), CheckPath(workspacePath), GetDefaultLogPath(logPath), includedTables);
        }

        /// <summary>
        /// Tries the candidates in order: an existing file as given, an existing directory ending
        /// in .gdb (any case), the path under the current directory, then the path under the
        /// catalog folder.
        /// </summary>
        private string CheckPath(string path)
        {
            string currentDir = Directory.GetCurrentDirectory();
            string catalogPath = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.Help), m_c_catalogPath);

            if (File.Exists(path))
            {
                return path;
            }
            else if (path.ToUpper().EndsWith(".GDB") && Directory.Exists(path))
            {
                return path;
            }
            else if (File.Exists(Path.Combine(currentDir, path)))
            {
                return Path.Combine(currentDir, path);
            }
            else if (File.Exists(Path.Combine(catalogPath, path)))
            {
                return Path.Combine(catalogPath, path);
            }
            else if (path.Contains(m_c_connectionPathString))
            {
                string trimmedFile = path.Replace(m_c_connectionPathString, "").TrimStart(Path.DirectorySeparatorChar);
                return Path.Combine(catalogPath, trimmedFile);
            }
            else
            {
                throw new FileNotFoundException(string.Format("{0} is not a valid path.", path));
            }
        }

        /// <summary>
        /// With no log path, the log goes to the Log resource directory under a generated name.
        /// </summary>
        private string GetDefaultLogPath(string logPath)
        {
            string defaultLogName = m_c_defaultLogName + DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + ".txt";
            if (string.IsNullOrEmpty(logPath))
            {
                string defaultPath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.Log);
                return Path.Combine(defaultPath, defaultLogName);
            }
            else
            {
                string logFullPath = Path.GetFullPath(logPath);
                string logDirectory = Path.GetDirectoryName(logFullPath);
                // An existing directory receives the generated file name; any other path is taken
                // as a new file name only if its parent directory exists and no file is already
                // there, so an existing log file is rejected.
                if (Directory.Exists(logPath))
                {
                    return Path.Combine(logPath, defaultLogName);
                }
                else if (Directory.Exists(logDirectory) && !File.Exists(logPath))
                {
                    return logPath;
                }
                else
                {
                    throw new FileNotFoundException("Log file path was invalid.");
                }
            }
        }

        /// <summary>
        /// A null array yields an empty list. Names are lowercased so that later lookups, such as
        /// the update flag check, ignore the caller's casing.
        /// </summary>
        private List<string> ListFromBSTRArray(IBSTRArray ipTableList)
        {
            List<string> includedTables = new List<string>();
            if (ipTableList != null)
            {
                for (int i = 0; i < ipTableList.Count; i++)
                {
                    includedTables.Add(ipTableList.GetString(i).ToLower());
                }
            }
            return includedTables;
        }

        /// <summary>
        /// The relationship override is created before every override that takes it in its
        /// constructor, and the domain override is passed on to the procedure and notes overrides,
        /// so these construction steps must keep their relative order.
        /// </summary>
        private bool Parse(string aixmMessagePath, string workspaceName, string logPath, List<string> includedTables)
        {
            System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();

            AIXMMappings 
                mappings = new AIXMMappings(JoinFullPath(m_c_tableJson), JoinFullPath(m_c_fieldJson));

            // Runs before the parser is given the table list, because it removes the update flag
            // so the flag is not treated as a table name.
            bool runAsUpdate = CheckForRunAsUpdate(includedTables);

            AIXM51MessageParser parser = new AIXM51MessageParser(mappings, runAsUpdate);

            IAIXMLogicOverride override_1 = new AIXMDomainOverride(JoinFullPath(m_c_domainOverrideJson));
            parser.RegisterOverride(override_1);

            AIXM51RelationshipOverride relationshipOverride = new AIXM51RelationshipOverride(JoinFullPath(m_c_relationshipOverrideJson));
            parser.RegisterOverride(relationshipOverride);

            TemporalityOverride temporalityOverride = new TemporalityOverride(relationshipOverride);
            parser.RegisterOverride(temporalityOverride);

            AIXM51NavaidIndicationOverride navaidOverride = new AIXM51NavaidIndicationOverride(relationshipOverride);
            parser.RegisterOverride(navaidOverride);

            // One override is registered per attributed-relationship row; the mappings are passed
            // only when the row's PopulateAttributes flag is set, otherwise null is passed.
            List<AttributeRelationshipRow> attributedRelationships = LoadAttributeJson();
            foreach (AttributeRelationshipRow row in attributedRelationships)
            {
                AIXM51AttribteRelationshipOverride overrideInstance = 
                    new AIXM51AttribteRelationshipOverride(
                        relationshipOverride, 
                        row.ElementName,
                        row.SourceTableName, 
                        row.SourceID, 
                        row.DestinationID, 
                        row.DestinationTableName, 
                        row.PopulateAttributes ? mappings : null);

                parser.RegisterOverride(overrideInstance);
            }

            AirspaceAuthOverride airspaceOverride = new AirspaceAuthOverride(relationshipOverride);
            parser.RegisterOverride(airspaceOverride);

            AirspaceAssociationOverride associationOverride = new AirspaceAssociationOverride(relationshipOverride);
            parser.RegisterOverride(associationOverride);

            // One embedded-table override is registered per JSON row; the constructor positions
            // this importer does not fill are passed as null.
            List<EmbeddedTableRow> embeddedTables = LoadEmbeddedTableJson();
            foreach (EmbeddedTableRow row in embeddedTables)
            {
                AIXMEmbeddedTableOverride embeddedOverride = 
                    new AIXMEmbeddedTableOverride(
                        mappings, row.ElementName, 
                        row.SourceID, 
                        row.DestinationTableName, 
                        null, 
                        row.IgnoreTableList,
                        row.Reverse,
                        null,null,null,
                        row.ExclusiveCreateList);

                parser.RegisterOverride(embeddedOverride);
            }

            ADHPUsage51Override adhpOverride = new ADHPUsage51Override(mappings);
            parser.RegisterOverride(adhpOverride);

            AIXM51ObstacleStructureOverride obstacleStructureOverride = new AIXM51ObstacleStructureOverride(mappings);
            parser.RegisterOverride(obstacleStructureOverride);

            Address51Override addressOverride = new Address51Override(mappings);
            parser.RegisterOverride(addressOverride);

            AIXM51TerminalProcedureOverride procedureOverride = new AIXM51TerminalProcedureOverride(mappings, override_1);
            parser.RegisterOverride(procedureOverride);

            AIXM51MSAOverride msaOverride = new AIXM51MSAOverride(mappings);
            parser.RegisterOverride(msaOverride);

            AIXM51MultiTableOverride multiTableOverride = new AIXM51MultiTableOverride();
            parser.RegisterOverride(multiTableOverride);

            AIXM51FrequencyOverride frequencyOverride = new AIXM51FrequencyOverride();
            parser.RegisterOverride(frequencyOverride);

            AIXM51NotesOverride notesOverride = new AIXM51NotesOverride(mappings, override_1);
            parser.RegisterOverride(notesOverride);

            // The log path is passed through, so the parser writes the log itself; any exception
            // it throws propagates out of Execute.
            parser.ProcessAIXMMessage(aixmMessagePath, workspaceName, logPath, includedTables);

            stopwatch.Stop();

            return true;
        }

        /// <summary>
        /// List.Remove deletes only the first occurrence, so a duplicated flag would leave one copy
        /// in the table list.
        /// </summary>
        private bool CheckForRunAsUpdate(List<string> includedTables)
        {
            if (includedTables.Contains(m_c_runAsUpdateFlag))
            {
                includedTables.Remove(m_c_runAsUpdateFlag);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For example, "51FieldMappings.json" resolves to
        /// &lt;ProductionDir&gt;\DataExchange/AIXM/Importer/51\51FieldMappings.json.
        /// </summary>
        private string JoinFullPath(string path)
        {
            string productionDir = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.ProductionDir);
            string fullDir = Path.Combine(productionDir, m_c_supportFilesDirectoryPath);
            return Path.Combine(fullDir, path);
        }

        /// <summary>
        /// The loader calls AttributedRelationshipJsonBuilder for each named entry, and the built
        /// rows are returned as a list.
        /// </summary>
        private List<AttributeRelationshipRow> LoadAttributeJson()
        {
            JsonLoader<AttributeRelationshipRow, Dictionary<string, string>> attributedRelationships =
                new JsonLoader<AttributeRelationshipRow, Dictionary<string, string>>(
                    JoinFullPath(m_c_AttributedRelationshipJson),
                    AttributedRelationshipJsonBuilder);

            return attributedRelationships.Values.Values.ToList();
        }

        /// <summary>
        /// Only the element name is lowercased here; table names and IDs keep the casing written in
        /// the JSON file.
        /// </summary>
        private KeyValuePair<string, AttributeRelationshipRow> AttributedRelationshipJsonBuilder(string name, Dictionary<string, string> values)
        {
            AttributeRelationshipRow row = new AttributeRelationshipRow(name.ToLower(), values);
            return new KeyValuePair<string, AttributeRelationshipRow>(row.ToString(), row);
        }

        private List<EmbeddedTableRow> LoadEmbeddedTableJson()
        {
            JsonLoader<EmbeddedTableRow, Dictionary<string, object>> embeddedTables =
                new JsonLoader<EmbeddedTableRow, Dictionary<string, object>>(
                    JoinFullPath(m_c_EmbeddedTableOverrideJson),
                    EmbeddedTableJsonBuilder);

            return embeddedTables.Values.Values.ToList();
        }

        /// <summary>
        /// The name is passed unchanged because the EmbeddedTableRow constructor lowercases it
        /// itself.
        /// </summary>
        private KeyValuePair<string, EmbeddedTableRow> EmbeddedTableJsonBuilder(string name, Dictionary<string, object> values)
        {
            EmbeddedTableRow row = new EmbeddedTableRow(name, values);
            return new KeyValuePair<string, EmbeddedTableRow>(row.ToString(), row);
        }
    }

    /// <summary>
    /// One entry of the attributed-relationship JSON file. SourceName, SourceID, DestinationName
    /// and DestinationID are required, and indexing throws KeyNotFoundException if any of them is
    /// absent.
    /// </summary>
    public class AttributeRelationshipRow
    {
        public string ElementName { get; private set; }
        public string SourceTableName { get; private set; }
        public string SourceID { get; private set; }
        public string DestinationID { get; private set; }
        public string DestinationTableName { get; private set; }
        public bool PopulateAttributes { get; private set; }

        public AttributeRelationshipRow(string name, Dictionary<string, string> values)
        {
            // The flag is set only when the value is exactly "true"; "True" or a missing key both
            // give false.
            PopulateAttributes = values.ContainsKey("PopulateAttributes") && values["PopulateAttributes"] == "true";
            ElementName = name;
            SourceTableName = values["SourceName"];
            SourceID = values["SourceID"];
            DestinationTableName = values["DestinationName"];
            DestinationID = values["DestinationID"];
        }

        /// <summary>
        /// Builds the builder key from all five fields, for example element "a", source "T1", IDs
        /// "s" and "d", and destination "T2" give "a_T1_s_d_T2".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}_{3}_{4}", ElementName, SourceTableName, SourceID, DestinationID, DestinationTableName);
        }
    }
    /// <summary>
    /// One entry of the embedded-table JSON file, whose values arrive as objects from the
    /// deserializer.
    /// </summary>
    public class EmbeddedTableRow
    {
        public string ElementName { get; private set; }
        public string SourceID { get; private set; }
        public string DestinationTableName { get; private set; }
        public List<string> IgnoreTableList { get; private set; }
        public List<string> ExclusiveCreateList { get; private set; }
        public bool Reverse { get; private set; }
        public EmbeddedTableRow(string name, Dictionary<string, object> values)
        {
            // Reverse is true only when the value's text is exactly "true".
            Reverse = values.ContainsKey("Reverse") && values["Reverse"].ToString() == "true";
            // Element name, source ID and destination name are lowercased, but entries in the two
            // lists keep their original casing.
            ElementName = name.ToLower();
            SourceID = values["SourceID"].ToString().ToLower();
            DestinationTableName = values["DestinationName"].ToString().ToLower();
            // When the key is absent the list stays null rather than empty. The value must be an
            // ArrayList or the cast throws, and null or empty entries are skipped.
            if (values.ContainsKey("IgnoreTableList"))
            {
                IgnoreTableList = new List<string>();
                System.Collections.ArrayList ignoreList =
                   (System.Collections.ArrayList)values["IgnoreTableList"];
                foreach (object obj in ignoreList)
                {
                    string newIgnore = obj.ToString();
                    if (!string.IsNullOrEmpty(newIgnore))
                        IgnoreTableList.Add(newIgnore);
                }
            }

            // Built the same way as IgnoreTableList: it is null when absent, and blank entries are
            // dropped.
            if (values.ContainsKey("ExclusiveCreateList"))
            {
                ExclusiveCreateList = new List<string>();
                System.Collections.ArrayList exclusiveCreatesList =
                    (System.Collections.ArrayList)values["ExclusiveCreateList"];
                foreach (object obj in exclusiveCreatesList)
                {
                    string newExclusiveCreate = obj.ToString();
                    if (!string.IsNullOrEmpty(newExclusiveCreate))
                        ExclusiveCreateList.Add(newExclusiveCreate);
                }
            }
        }

        /// <summary>
        /// Key built from the three identifying fields, for example "a", "s" and "t2" give
        /// "a_s_t2"; the list and Reverse settings do not affect it.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}_{1}_{2}", ElementName, SourceID, DestinationTableName);
        }
    }
}
