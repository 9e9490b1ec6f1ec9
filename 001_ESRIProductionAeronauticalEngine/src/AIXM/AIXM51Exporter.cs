/*
 * Exports a geodatabase to an AIXM 5.1 XML message. Execute builds the config file paths, turns
 * the property-set settings into a filter dictionary, and opens the workspace and the output
 * writer. It then removes the export type, editor-tracking time and time-window keys from that
 * dictionary before an AIXMExportXMLGenerator gets the remaining filters. That order matters
 * because the helper methods that read those keys also delete them. The generator is given
 * temporality logic and AIXM51ExportOrgauthAssocLogic as custom logic. The two loader classes read
 * a relationships JSON file into lists of query objects keyed by table name.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Xml;
using System.Web.Script.Serialization;

namespace ESRI.Production.Aeronautical.Engine.AIXM {

    #region AIXM5.1 Exporter
    /// <summary>
    /// The class for AIXM exporter
    /// </summary>
    [Guid("07DC72E7-D8E3-4F68-A1E9-9E05A734174E")]
    [ComVisible(true)]
    public class AIXM51Exporter : IAIXMExporter {
        private const string m_c_relJson = "51ExportRelationships.json";
        private const string m_c_domJson = "51DomainOverrides.json";
        private const string m_c_templateXML = "51ExportTemplate.xml";
        /// <summary>
        /// JoinFullPath resolves these relative folders under the production aeronautical data
        /// directory.
        /// </summary>
        private const string m_c_exportFilesDirectoryPath = "DataExchange/AIXM/Exporter/51";
        private const string m_c_importFilesDirectoryPath = "DataExchange/AIXM/Importer/51";
        private const string m_c_connectionPathString = "Database Connections";
        private const string m_c_catalogPath = "ArcCatalog";
        private const string m_c_defaultLogName = "AIXM51Export_";

        /// <summary>
        /// These keys control the export itself and are removed from the filters before they reach
        /// the generator.
        /// </summary>
        private const string m_c_exportTypeKey = "export_type";
        private const string m_c_fromTimeKey = "from_time";
        private const string m_c_toTimeKey = "to_time";
        private const string m_c_lastModKey = "last_modified_time";
        /// <summary>
        /// False gives compact output: no indentation, and newline handling set to None in
        /// CreateXMLWriter.
        /// </summary>
        private const Boolean m_c_prettyPrint = false;

        /// <summary>
        /// Runs the exporter logic.
        /// </summary>
        /// <param name="workspace">The input workspace.</param>
        /// <param name="messagePath">Where the converted AIXM5.1 message is saved.</param>
        /// <param name="ipSettings">Filter parameters for the export tool.</param>
        /// <param name="logPath">The output path for the message log file. Null uses the Default_Log_Path set in the config.wmx file.</param>
        /// <returns>A String representing the results of the export.</returns>
        public string Execute(string workspace, string messagePath, IPropertySet ipSettings, string logPath) {
            string templateXMLPath = JoinFullPath(m_c_exportFilesDirectoryPath, m_c_templateXML);
            string relJSONPath = JoinFullPath(m_c_exportFilesDirectoryPath, m_c_relJson);
            // The domain overrides file is read from the importer folder, not the exporter folder.
            string domJSONPath = JoinFullPath(m_c_importFilesDirectoryPath, m_c_domJson);
            string defaultLogFilePath = GetDefaultLogPath(logPath);

            Dictionary<string, object> filters = GetFilters(ipSettings);
            IFeatureWorkspace featureWorkspace = OpenFeatureWorkspace(workspace);
            XmlWriter stream = CreateXMLWriter(messagePath);
            // The export_type key must be in the settings, or this lookup throws
            // KeyNotFoundException. Lowercasing lets "PermDelta" match the "permdelta" check in
            // GetEditorTrackingDate.
            string temporalityType = filters[m_c_exportTypeKey].ToString().ToLower();
            filters.Remove(m_c_exportTypeKey);
            // Both this call and CreateTemporalityLogic delete the keys they read, so GenerateXML
            // sees only the remaining filters.
            DateTime editorTimestamp = GetEditorTrackingDate(filters, temporalityType);

            AIXMExportXMLGenerator xmlGen = new AIXMExportXMLGenerator(templateXMLPath, relJSONPath, domJSONPath, CreateSettings(), defaultLogFilePath);
            xmlGen.AddCustomLogic(CreateTemporalityLogic(filters, temporalityType));
            xmlGen.AddCustomLogic(new AIXM51ExportOrgauthAssocLogic(featureWorkspace));
            // featureWorkspace is null when the opened workspace is not an IFeatureWorkspace; in
            // that case no XML is generated, but the empty string is still returned.
            if (featureWorkspace != null && filters != null && stream != null) {

                xmlGen.GenerateXML(featureWorkspace, filters, editorTimestamp, stream);
            }
            return "";
        }

        /// <summary>
        /// The last_modified_time key is removed whenever it is present, but its value is returned
        /// only for "permdelta". For example, "baseline" with a timestamp still drops the key and
        /// returns DateTime.MinValue. A non-null value that is not a DateTime throws
        /// InvalidCastException.
        /// </summary>
        private DateTime GetEditorTrackingDate(Dictionary<string, object> filters, string temporalityType) {
            // If present, get Editor Tracking timestamp from Dictionary, then remove it from Dictionary
            if (filters.ContainsKey(m_c_lastModKey)) {
                object dt = filters[m_c_lastModKey];
                filters.Remove(m_c_lastModKey);
                // If permdelta type, then return object
                if (temporalityType == "permdelta") {
                    if (dt != null) {
                        return (DateTime)dt;
                    }
                    return DateTime.MinValue;
                }
            }
            return DateTime.MinValue;
        }

        private IAIXMExportLogic CreateTemporalityLogic(Dictionary<string, object> filters, string temporalityType) {
            // A missing bound defaults to the current time. If only from_time is given and it lies
            // in the future, toTime is "now", the check below fails, and the method throws.
            DateTime fromTime = DateTime.Now;
            DateTime toTime = DateTime.Now;
            if (filters.ContainsKey(m_c_fromTimeKey)) {
                fromTime = (DateTime)filters[m_c_fromTimeKey];
                filters.Remove(m_c_fromTimeKey);
            }

            if (filters.ContainsKey(m_c_toTimeKey)) {
                toTime = (DateTime)filters[m_c_toTimeKey];
                filters.Remove(m_c_toTimeKey);
            }

            // Equal bounds are accepted; only a from_time strictly later than to_time is rejected.
            if (fromTime > toTime)
                throw new ArgumentException("Invalid from_time. from_time must occur before to_time.");
            return new AIXM51ExportTemporalityLogic(temporalityType, fromTime, toTime);
        }

        private AIXMExportXMLGeneratorSettings CreateSettings() {
            // The root element is AIXMBasicMessage in the message namespace, and each feature is
            // written under a hasMember element in that same namespace.
            AIXMExportXMLGeneratorSettings returnVal = new AIXMExportXMLGeneratorSettings("AIXMBasicMessage", "http://www.aixm.aero/schema/5.1/message", "hasMember", "http://www.aixm.aero/schema/5.1/message");
            returnVal.AddDocumentStartAttribute("xmlns", "aixm", null, "http://www.aixm.aero/schema/5.1");
            returnVal.AddDocumentStartAttribute("xmlns", "gco", null, "http://www.isotc211.org/2005/gco");
            returnVal.AddDocumentStartAttribute("xmlns", "gmd", null, "http://www.isotc211.org/2005/gmd");
            returnVal.AddDocumentStartAttribute("xmlns", "gts", null, "http://www.isotc211.org/2005/gts");
            returnVal.AddDocumentStartAttribute("xmlns", "gml", null, "http://www.opengis.net/gml/3.2");
            returnVal.AddDocumentStartAttribute("xmlns", "message", null, "http://www.aixm.aero/schema/5.1/message");
            returnVal.AddDocumentStartAttribute("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            returnVal.AddDocumentStartAttribute("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            returnVal.AddDocumentStartAttribute("xmlns", "html", null, "http://www.w3.org/1999/xhtml");
            // Every message gets the same fixed gml:id value on its root element.
            returnVal.AddDocumentStartAttribute("gml", "id", null, "uniqueid");
            returnVal.AddDocumentStartAttribute("xsi", "schemaLocation", null, "http://www.aixm.aero/schema/5.1/message http://www.aixm.aero/schema/5.1/message/AIXM_BasicMessage.xsd");
            return returnVal;
        }

        private IFeatureWorkspace OpenFeatureWorkspace(String workspace) {
            // CheckPath either returns a resolved path or throws FileNotFoundException.
            string fgdbPath = CheckPath(workspace);

            IWorkspaceFactory factory;
            // The factory is chosen by the path's ending, ignoring case: "mdb" gives a personal
            // geodatabase, "gdb" a file geodatabase, and anything else, such as an .sde connection
            // file, is opened as SDE.
            if (fgdbPath.ToLower().EndsWith("mdb")) {
                factory = new ESRI.ArcGIS.DataSourcesGDB.AccessWorkspaceFactoryClass();
            }
            else if (fgdbPath.ToLower().EndsWith("gdb")) {
                factory = new ESRI.ArcGIS.DataSourcesGDB.FileGDBWorkspaceFactoryClass();
            }
            else {
                factory = new ESRI.ArcGIS.DataSourcesGDB.SdeWorkspaceFactoryClass();
            }
            // The zero is the parent window handle. The "as" cast returns null instead of throwing
            // when the workspace is not a feature workspace.
            return factory.OpenFromFile(fgdbPath, 0) as IFeatureWorkspace;
        }

        private XmlWriter CreateXMLWriter(String messagePath) {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = m_c_prettyPrint;
            settings.NewLineOnAttributes = false;
            // Entitizing newlines matters only when indenting, so compact output leaves them
            // unchanged.
            settings.NewLineHandling = m_c_prettyPrint ? NewLineHandling.Entitize : NewLineHandling.None;
            return XmlWriter.Create(messagePath, settings);
        }

        /// <summary>
        /// A null property set gives an empty dictionary, which then makes the export_type lookup
        /// in Execute throw.
        /// </summary>
        private Dictionary<string, object> GetFilters(IPropertySet ipSettings) {
            Dictionary<string, object> filters = new Dictionary<string, object>();
            if (ipSettings != null) {
                Object parameterName;
                Object parameterValue;
                // GetAllProperties returns two parallel object arrays; index i in the names array
                // pairs with index i in the values array.
                ipSettings.GetAllProperties(out parameterName, out parameterValue);
                object[] parameterNameArray = parameterName as object[];
                object[] parameterValueArray = parameterValue as object[];
                for (int i = 0; i < ipSettings.Count; i++) {
                    // A repeated name would overwrite the earlier entry, so the last value wins.
                    filters[parameterNameArray[i] as string] = parameterValueArray[i];
                }
            }
            return filters;
        }

        private string JoinFullPath(string root, string path) {
            // Every config file sits under the production aeronautical data directory, whatever
            // the current working directory is.
            string directoryBase = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.productionAeronauticalData);
            string directoryPath = Path.Combine(directoryBase, root);
            return Path.Combine(directoryPath, path);
        }

        /// <summary>
        /// Paths are tried in this order: as given, then under the current directory, then under
        /// the ArcCatalog folder of the production path. Only the last case, a path containing
        /// "Database Connections", is returned without checking that it exists.
        /// </summary>
        private string CheckPath(string path) {
            string currentPath = Directory.GetCurrentDirectory();
            string catalogPath = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.productionPath), m_c_catalogPath);

            if (PathExists(path)) {
                return path;
            }
            else if (PathExists(Path.Combine(currentPath, path))) {
                return Path.Combine(currentPath, path);
            }
            else if (PathExists(Path.Combine(catalogPath, path))) {
                return Path.Combine(catalogPath, path);
            }
            else if (path.Contains(m_c_connectionPathString)) {
                // Example: "Database Connections\conn.sde" becomes "\conn.sde" after Replace, then
                // "conn.sde" after TrimStart, and is finally joined onto catalogPath. Replace
                // removes every occurrence of the text, not only the first.
                string catalogEntry = path.Replace(m_c_connectionPathString, "").TrimStart(Path.DirectorySeparatorChar);
                return Path.Combine(catalogPath, catalogEntry);
            }

            throw new FileNotFoundException(String.Format("\"{0}\" is not a valid path.", path));
        }

        private bool PathExists(string path) {
            return File.Exists(path) || Directory.Exists(path);
        }

        private string GetDefaultLogPath(string logPath) {
            String defaultLogFilePath;
            // The minute-level timestamp in format yyyy-MM-dd_HH-mm means two runs within the same
            // minute produce the same file name.
            string logFileName = m_c_defaultLogName + DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + ".txt";
            if (String.IsNullOrEmpty(logPath)) {
                defaultLogFilePath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.productionLogs);
                return Path.Combine(defaultLogFilePath, logFileName);
            }
            else {
                string fullPath = Path.GetFullPath(logPath);
                string fullDirectoryPath = Path.GetDirectoryName(fullPath);
                // An existing directory gets the timestamped file name appended. A path to a file
                // that does not yet exist, in an existing folder, is used as given. An existing
                // file, or a missing folder, throws.
                if (Directory.Exists(logPath)) {
                    return Path.Combine(logPath, logFileName);
                }
                else if (Directory.Exists(fullDirectoryPath) && !File.Exists(logPath)) {
                    return logPath;
                }
                else {
                    throw new FileNotFoundException("Log file path was invalid.");
                }
            }
        }
    }
    #endregion

    #region Exporter Configuration JSON Loaders
    /// <summary>
    /// This class is used to load in Relationship mapper JSON files.
    /// </summary>
    class AIXMExportRelationshipMapper {
        /// <summary>
        /// Maps each table name to the relationship queries defined for it in the JSON file.
        /// </summary>
        public Dictionary<string, List<AIXMExportRelationshipQuery>> Relationships { get; private set; }
        public AIXMExportRelationshipMapper(string filePath) {
            // The callback below is handed one table name with its raw list of dictionaries, and
            // returns that table's entry.
            JsonLoader<List<AIXMExportRelationshipQuery>, List<Dictionary<string, object>>> relationshipLoader = new JsonLoader<List<AIXMExportRelationshipQuery>, List<Dictionary<string, object>>>(filePath, JsonLoader);
            Relationships = relationshipLoader.Values;
        }

        /// <summary>
        /// Builds one query object per dictionary, each tagged with the table name it was listed
        /// under.
        /// </summary>
        private KeyValuePair<string, List<AIXMExportRelationshipQuery>> JsonLoader(string tableName, List<Dictionary<string, object>> values) {
            List<AIXMExportRelationshipQuery> resultValueList = new List<AIXMExportRelationshipQuery>();
            foreach (var val in values) {
                resultValueList.Add(new AIXMExportRelationshipQuery(tableName, val));
            }
            return new KeyValuePair<string, List<AIXMExportRelationshipQuery>>(tableName, resultValueList);
        }
    }

    /// <summary>
    /// Holds one relationship definition: the related tables, the sub-fields, a where clause,
    /// optional special keys and an optional client-key replacement field.
    /// </summary>
    class AIXMExportRelationshipQuery {
        private const string _c_fieldsKey = "fields";
        private const string _c_tablesKey = "tables";
        private const string _c_whereKey = "where";
        private const string _c_specialKey = "specialkeys";
        private const string _c_clientKeyReplace = "replaceWithClientkey";

        public String MainTable { get; private set; }
        public List<String> Tables { get; private set; }
        public List<String> SubFields { get; private set; }
        public String Query { get; private set; }
        public Dictionary<String, String> SpecialKeys { get; private set; }
        public String ClientKeyReplaceField { get; private set; }

        public AIXMExportRelationshipQuery(String tableName, Dictionary<String, Object> val) {
            MainTable = tableName;

            // The "tables", "fields" and "where" keys are required, since a missing one makes the
            // indexer throw. A value that is not an ArrayList becomes an empty list.
            Tables = ToList(val[_c_tablesKey] as System.Collections.ArrayList);
            SubFields = ToList(val[_c_fieldsKey] as System.Collections.ArrayList);
            Query = val[_c_whereKey].ToString();
            SpecialKeys = new Dictionary<string, string>();
            // Special keys are optional; when they are present, each value is stored as text
            // through ToString.
            if (val.ContainsKey(_c_specialKey)) {
                Dictionary<string, object> temp = val[_c_specialKey] as Dictionary<string, object>;
                foreach (string key in temp.Keys) {
                    SpecialKeys[key] = temp[key].ToString();
                }
            }

            // ClientKeyReplaceField stays null when the JSON entry has no replaceWithClientkey
            // key.
            if (val.ContainsKey(_c_clientKeyReplace)) {
                ClientKeyReplaceField = val[_c_clientKeyReplace].ToString();
            }
        }

        /// <summary>
        /// A null list gives an empty list, and each element is converted with ToString.
        /// </summary>
        private List<String> ToList(System.Collections.ArrayList arrayList) {
            List<String> returnVal = new List<string>();
            if (arrayList != null) {
                foreach (var o in arrayList) {
                    returnVal.Add(o.ToString());
                }
            }
            return returnVal;
        }
    }
    #endregion
}
