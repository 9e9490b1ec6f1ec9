using ESRI.ArcGIS.Geodatabase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Generates AIXM from templates. This new template-based AIXM engine is specifically created to be amendable in the future to other versions of AIXM.
    /// </summary>
    class AIXMExportXMLGenerator
    {
        /// <summary>
        /// Built once in the constructor and shared across every table, so template parsing cost is
        /// paid a single time per generator.
        /// </summary>
        private readonly AixmExportXMLTemplate  _xmlTemplate;
        private readonly AIXMExportRelationshipMapper _relationships;
        private readonly List<IAIXMExportLogic> _customLogic;
        private readonly IAIXMExportLogic _domainLogic;
        private readonly IAIXMExportLogic _geometryLogic;
        private readonly AIXMExportXMLGeneratorSettings _settings;
        private readonly List<string> _errors;
        private readonly string _logPath;
        
        /// <summary>
        /// Instantiates an instance of the AIXM export XML generator.
        /// </summary>
        /// <param name="templateXML">Specifies the path to the XML template to use for XML generation.</param>
        /// <param name="relationshipJson">Specifies the path to the JSON file containing the relationship mapping for the templates.</param>
        /// <param name="domainJson">Specifies the path to the JSON file containing domain mapping.</param>
        /// <param name="settings">Specifies the settings object for export.</param>
        /// <param name="logPath">Specifies the path to the export log file.</param>
        public AIXMExportXMLGenerator(string templateXML, string relationshipJson, string domainJson, AIXMExportXMLGeneratorSettings settings, string logPath)
        {
            // Created before the geometry and domain logic because both receive this same list and
            // append to it during the export.
            _errors = new List<string>();
            _xmlTemplate = new AixmExportXMLTemplate(templateXML);
            _relationships = new AIXMExportRelationshipMapper(relationshipJson);
            _customLogic = new List<IAIXMExportLogic>();
            // Domain JSON is read here, so a missing or malformed mapping file fails construction
            // rather than the export.
            _domainLogic = GetDomainTranslations(domainJson);
            _geometryLogic = new AIXM51ExportGeometryLogic(_errors);
            _settings = settings;
            _logPath = logPath;
        }

        /// <summary>
        /// Generates XML from the specified workspace and filters.
        /// </summary>
        /// <param name="workspace">Specifies the workspace containing the data to export. This should be a feature workspace connected to a file geodatabase.</param>
        /// <param name="filters">Specifies a dictionary of the table names to export and corresponding definition query used on the table.</param>
        /// <param name="editorTrackingDate">Specifies the date to use for the editor tracking fields.</param>
        /// <param name="writer">Specifies the XmlWriter object that will handle writing out the XML.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        public void GenerateXML(IFeatureWorkspace workspace, Dictionary<string, object> filters, System.DateTime editorTrackingDate, XmlWriter writer)
        {
            // The finally block runs even when an export step throws, so the writer is always
            // closed and whatever errors were gathered still reach the log.
            try
            {
                // Get the tables to export
                // If no filters are passed into this method, the full GDB export filters built from the template are used.
                List<AIXMExportTableDefinition> filteredTableDefinitions = CreateTableDefinitions((filters.Count == 0) ? _xmlTemplate.GetFullGDBFilters() : filters, editorTrackingDate);

                // Write start of document root element
                WriteRootElement(writer);

                // Write out AIXM elements for each table
                foreach (AIXMExportTableDefinition definition in filteredTableDefinitions)
                {
                    // Create list of any logic that should be applied during cursor execution.
                    List<IAIXMExportLogic> exportLogicToApply = CreateLogicList(_domainLogic);
                    // Tables without a relationship entry get null, which the export table must
                    // accept.
                    List<AIXMExportRelationshipQuery> relationshipsForTable = _relationships.Relationships.ContainsKey(definition.Name) ? _relationships.Relationships[definition.Name] : null;
                    // Create the cursor over the data
                    AIXMExportTable exportTable = new AIXMExportTable(workspace, definition, relationshipsForTable, exportLogicToApply, _errors);
                    // Write the AIXM data
                    WriteTableData(writer, exportTable);
                }

                // Close out the XML document
                writer.WriteEndElement();
                // The root element must already be open from WriteRootElement; this closes it
                // before the document end.
                writer.WriteEndDocument();
                writer.Flush();

                // Export logs
                LogTableStats(filteredTableDefinitions, _errors);
            }
            finally
            {
                // Close the writer
                writer.Close();
                // Close and Dispose are both called on the caller's writer, so it cannot be reused
                // after this method returns.
                writer.Dispose();

                // write errors out to log
                LogErrors(_errors, _logPath);
            }
        }

        /// <summary>
        /// Writes statistics about the number of rows written.
        /// </summary>
        /// <param name="definitions">List of all table definitions processed while creating the output AIXM extract.</param>
        /// <param name="_errors">List of errors that accumulated during the export, if any.</param>
        private void LogTableStats(List<AIXMExportTableDefinition> definitions, List<string> _errors)
        {
            // Only tables with at least one written row count here, e.g. three definitions with
            // counts 5, 0 and 2 report "2 tables exported".
            _errors.Add(Environment.NewLine + string.Format("{0} tables exported.", definitions.Count(d => d.WrittenRowCount > 0)));
            foreach (var definition in definitions)
            {
                // Stats are appended to the error list so they land in the same log file as the
                // errors.
                _errors.Add(string.Format("\t{0}: {1} features exported.", definition.Name, definition.WrittenRowCount));
            }
        }

        /// <summary>
        /// Writes errors that occurred during conversion.
        /// </summary>
        /// <param name="errors">List of errors that accumulated during the export, if any.</param>
        /// <param name="logPath">Path to the log file that should be written.</param>
        private void LogErrors(List<string> errors, string logPath)
        {
            var logBuilder = new StringBuilder();
            foreach (var error in errors)
            {
                logBuilder.Append(error + Environment.NewLine);
            }

            // File.Create overwrites any existing log at this path, so each export keeps only its
            // own log.
            using (var log = new StreamWriter(File.Create(logPath)))
            {
                log.Write(logBuilder);
            }
        }

        /// <summary>
        /// Adds the specified logic to the logic list to be applied when writing out the XML.
        /// </summary>
        /// <param name="logic">Custom logic to be added to the list.</param>
        public void AddCustomLogic(IAIXMExportLogic logic)
        {
            _customLogic.Add(logic);
        }

        /// <summary>
        /// Creates a list of logic instances that are to be applied during data export.
        /// </summary>
        /// <param name="domainLogic">Domain translation logic to be applied last, if any.</param>
        /// <returns>Returns the ordered list of logic to apply.</returns>
        private List<IAIXMExportLogic> CreateLogicList(IAIXMExportLogic domainLogic)
        {
            // Create list of any logic that should be applied during cursor execution.
            var list = new List<IAIXMExportLogic>();
            // User-added export logic always happens first in case conversions should be customized.
            list.AddRange(_customLogic);
            // The default geometry logic is always evaluated second.
            list.Add(_geometryLogic);
            // Null domain logic is tolerated by leaving it out, so the list then holds only custom
            // and geometry logic.
            if (domainLogic != null)
            {
                // AIXM domain logic is evaluated last.
                list.Add(domainLogic);
            }
            return list;
        }

        /// <summary>
        /// Writes AIXM XML data.
        /// </summary>
        /// <param name="writer">XML writer used for writing AIXM XML elements.</param>
        /// <param name="exportTable">AIXMTable object encapsulating the table to be processed.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        private void WriteTableData(XmlWriter writer, AIXMExportTable exportTable)
        {
            for (var exportFeature = exportTable.NextFeature(); exportFeature != null; exportFeature = exportTable.NextFeature())
            {
                // A row counts as written only when it passes validation, so the per-table count
                // can be lower than the rows read.
                if (WriteRowData(writer, _xmlTemplate, exportTable.TableDefinition.Name, exportFeature))
                {
                    exportTable.TableDefinition.IncrementWrittenCount();
                }
            }
        }

        /// <summary>
        /// Writes the row as an AIXM feature and returns true if it was valid and written.
        /// </summary>
        /// <param name="writer">XML writer used for writing AIXM XML elements.</param>
        /// <param name="template">XML template used for determining tags and attributes to be used.</param>
        /// <param name="tableName">Name of the table being written to XML.</param>
        /// <param name="data">Row containing the data to be written out to XML.</param>
        /// <exception cref="System.NullReferenceException"></exception>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        private bool WriteRowData(XmlWriter writer, AixmExportXMLTemplate template, string tableName, AIXMExportFeature data)
        {
            var exportXML = CreateFeatureXML(template, tableName, data);

            if (FeatureIsValid(exportXML))
            {
                // Each valid feature is wrapped in the configured member element before its
                // content is written.
                writer.WriteStartElement(_settings.FeatureStartElement.LocalName, _settings.FeatureStartElement.Namespace);
                exportXML.WriteTo(writer);
                writer.WriteEndElement();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the feature is valid (i.e. should be exported).
        /// </summary>
        /// <param name="feature">Feature to be evaluated.</param>
        /// <returns>Returns true if the feature has content and a non-empty identifier.</returns>
        private bool FeatureIsValid(XElement feature)
        {
            // A null or childless element is rejected before the identifier search runs.
            if (feature != null && feature.Nodes().Count() > 0)
            {
                // Only the first descendant named "identifier" in any namespace is checked; a
                // feature whose first one is empty is skipped even if a later one has a value.
                var id = feature.Descendants().FirstOrDefault(e => e.Name.LocalName == "identifier");
                if (id != null && !string.IsNullOrEmpty(id.Value))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Creates an XML element representing the data specified, based on the template.
        /// </summary>
        /// <param name="template">XML template to use to build the XML.</param>
        /// <param name="tableName">Name of the table being processed.</param>
        /// <param name="data">Row containing the data to be represented by the feature XML.</param>
        /// <returns>Returns the populated feature XML.</returns>
        private XElement CreateFeatureXML(AixmExportXMLTemplate template, string tableName, AIXMExportFeature data)
        {
            return template.PopulateTemplate(tableName, data.Data, data.SupplementalData);
        }

        /// <summary>
        /// Initiates the AIXM extract by writing the AIXM root document element.
        /// </summary>
        /// <param name="writer">XML writer object to write the root document element.</param>
        /// <exception cref="System.Xml.XmlException"></exception>
        private void WriteRootElement(XmlWriter writer)
        {
            // Write start of document root element
            writer.WriteStartDocument();
            writer.WriteStartElement(_settings.DocumentStartElement.LocalName, _settings.DocumentStartElement.Namespace);
            foreach (var element in _settings.DocumentStartAttributes)
            {
                // A null namespace lets the writer resolve the prefix, so attribute prefixes must
                // be declared by earlier attributes or be standard ones such as xmlns.
                writer.WriteAttributeString(element.Prefix, element.LocalName, null, element.Value);
            }
        }

        /// <summary>
        /// Creates dictionary of definitions that encompass each table in the GDB.
        /// </summary>
        /// <param name="filters">Specifies a dictionary of the table names to export and corresponding definition query used on the table.</param>
        /// <param name="editorTrackingDate">Specifies the date to use for the editor tracking fields.</param>
        /// <returns>Returns a list of table definitions that should be used to determine what tables in the GDB are exported.</returns>
        private List<AIXMExportTableDefinition> CreateTableDefinitions(Dictionary<string, object> filters, DateTime editorTrackingDate)
        {
            var definitions = new List<AIXMExportTableDefinition>();
            foreach (var name in filters)
            {
                // All of the tables in filteredTables need to be processed.
                var definition = new AIXMExportTableDefinition(name.Key, name.Value.ToString(), editorTrackingDate);
                definitions.Add(definition);
            }
            return definitions;
        }

        /// <summary>
        /// Creates a logic object for performing AIXM domain translation.
        /// </summary>
        /// <param name="domainMappingCSV">File path to the domain mapping JSON file.</param>
        /// <returns>Returns domain translation logic encapsulated as a custom logic object.</returns>
        private IAIXMExportLogic GetDomainTranslations(string domainMappingCSV)
        {
            // Retrieve the domain mapping
            var loader = new JsonLoader<Dictionary<string, AIXMFieldDomain>, Dictionary<string, Dictionary<string, string>>>(domainMappingCSV, JsonBuilder);
            return new AIXM51ExportDomainTranslationLogic(loader.Values, _errors);
        }

        /// <summary>
        /// Builds a domain object from its component strings.
        /// </summary>
        /// <param name="name">Name of the table to which the domain applies.</param>
        /// <param name="values">Mapping of domains to corresponding domain values.</param>
        /// <returns>Returns an AIXM Field Domain object instance.</returns>
        private KeyValuePair<string, Dictionary<string, AIXMFieldDomain>> JsonBuilder(string name, Dictionary<string, Dictionary<string, string>> values)
        {
            var allDomains = new Dictionary<string, AIXMFieldDomain>();
            foreach (var domain in values)
            {
                // Keys are lower-cased, so two domain names differing only by case make Add throw
                // on the duplicate key.
                allDomains.Add(domain.Key.ToLower(), new AIXMFieldDomain(name.ToLower(), domain.Key.ToLower(), domain.Value));
            }
            return new KeyValuePair<string, Dictionary<string, AIXMFieldDomain>>(name.ToLower(), allDomains);
        }
    }
}
