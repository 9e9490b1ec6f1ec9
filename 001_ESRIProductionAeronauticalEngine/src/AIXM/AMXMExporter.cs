/*
 * Exports geodatabase content as an AMXM XML message through the generic AIXM export generator.
 * Execute resolves the template, relationship and domain-override files under the production
 * configuration directory, resolves the log path, turns the property set into filters, opens the
 * workspace and the output writer, and then runs the generator. Generation happens only when the
 * workspace, filters and writer are all present, and the writer is closed afterwards in every
 * case. Invalid workspace or log paths throw FileNotFoundException before the output file is
 * created.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.DataSourcesGDB;
using System.Xml;
using ESRI.ArcGIS.esriSystem;
using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    [ComVisible(true), Guid("870DB4CD-AEB4-4B88-98AE-424E764BAA8F")]
    public class AMXMExporter : IAIXMExporter
    {
        private const string m_c_relJson = "AMXMExportRelationships.json";
        private const string m_c_domJson = "AMXMDomainOverrides.json";
        private const string m_c_templateXML = "AMXMExportTemplate.xml";

        private const string m_c_exportFilesDirectoryPath = "DataExchange/AMXM/Exporter";
        private const string m_c_importFilesDirectoryPath = "DataExchange/AMXM/Importer";
        private const string m_c_connectionPathString = @"Database Connections";
        private const string m_c_catalogPath = @"ArcCatalog";

        /// <summary>
        /// Keys are compared in lower case, and these timing and export-type settings are kept out
        /// of the filter set passed to the generator.
        /// </summary>
        private readonly HashSet<string> m_c_filterKeyExclusion = new HashSet<string>() { "export_type", "from_time", "to_time", "last_modified_time" };

        private const string m_c_defaultLogName = "AMXMExport_";
        private const bool m_c_prettyPrint = false;

        public string Execute(string workspace, string messagePath, IPropertySet ipSettings, string logPath)
        {
            string templateXMLPath = JoinFullPath(m_c_exportFilesDirectoryPath, m_c_templateXML);
            string relPath = JoinFullPath(m_c_exportFilesDirectoryPath, m_c_relJson);
            // The domain overrides are read from the importer's support directory, not the
            // exporter's.
            string domPath = JoinFullPath(m_c_importFilesDirectoryPath, m_c_domJson);
            string defaultLogPath = GetDefaultLogPath(logPath);

            Dictionary<string, object> filters = GetFilters(ipSettings);
            IFeatureWorkspace fWorkspace = OpenFeatureWorkspace(workspace);
            XmlWriter writer = CreateXMLWriter(messagePath);
            try
            {
                AIXMExportXMLGenerator generator = new AIXMExportXMLGenerator(templateXMLPath, relPath, domPath, CreateSettings(), defaultLogPath);

                // A path that does not open as a feature workspace leaves fWorkspace null; then no
                // XML is generated, but the created file is still closed and an empty string
                // returned.
                if (fWorkspace != null && filters != null && writer != null)
                {
                    generator.GenerateXML(fWorkspace, filters, DateTime.MinValue, writer);
                }
            }
            finally
            {
                // The writer is flushed and closed here, whether or not generation succeeded.
                if (writer != null)
                {
                    writer.Close();
                }
            }
            // Every path that reaches this point returns an empty string; failures propagate as
            // exceptions.
            return "";
        }

        private AIXMExportXMLGeneratorSettings CreateSettings()
        {
            // The settings carry the AerodromeMappingDatabase and featureMember names and the AMXM
            // namespace; the calls below declare the amxm, gco, gmd, gml, xlink and xsi prefixes
            // and a gml:id on the document start.
            AIXMExportXMLGeneratorSettings settings = new AIXMExportXMLGeneratorSettings("AerodromeMappingDatabase", "http://www.amxm.aero/schema/2.0.0", "featureMember", "http://www.amxm.aero/schema/2.0.0");

            settings.AddDocumentStartAttribute("xmlns", "amxm", null, "http://www.amxm.aero/schema/2.0.0");
            settings.AddDocumentStartAttribute("xmlns", "gco", null, "http://www.isotc211.org/2005/gco");
            settings.AddDocumentStartAttribute("xmlns", "gmd", null, "http://www.isotc211.org/2005/gmd");
            settings.AddDocumentStartAttribute("xmlns", "gml", null, "http://www.opengis.net/gml/3.2");
            settings.AddDocumentStartAttribute("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
            settings.AddDocumentStartAttribute("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");

            settings.AddDocumentStartAttribute("gml", "id", null, "uniqueid");

            return settings;
        }

        private IFeatureWorkspace OpenFeatureWorkspace(string workspace)
        {
            // Must convert path to an .sde file if it's a database connection (e.g. if it came from ArcObjects)
            string filePath = CheckPath(workspace);
            IWorkspaceFactory factory; 
            // The factory is chosen by the path's ending: mdb uses the Access factory, gdb the
            // file geodatabase factory, and anything else, such as an .sde connection file, the
            // SDE factory. The check has no dot, so any path ending in those letters matches.
            if (filePath.ToLower().EndsWith("mdb"))
            {
                factory = new AccessWorkspaceFactoryClass();
            }
            else if (filePath.ToLower().EndsWith("gdb"))
            {
                factory = new FileGDBWorkspaceFactoryClass();
            }
            else
            {
                factory = new SdeWorkspaceFactoryClass();
            }
            return factory.OpenFromFile(filePath, 0) as IFeatureWorkspace;
        }

        private XmlWriter CreateXMLWriter(string messagePath)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // With indentation off and newlines left as written, elements are written with no
            // whitespace between them.
            settings.Indent = m_c_prettyPrint;
            settings.NewLineOnAttributes = false;
            settings.NewLineHandling = NewLineHandling.None;
            return XmlWriter.Create(messagePath, settings);
        }

        private Dictionary<string, object> GetFilters(IPropertySet ipSettings)
        {
            Dictionary<string, object> filters = new Dictionary<string, object>();

            if (ipSettings != null)
            {
                object keys;
                object values;
                // GetAllProperties returns parallel key and value arrays, so index i pairs a name
                // with its value.
                ipSettings.GetAllProperties(out keys, out values);
                object[] inputKeys = keys as object[];
                object[] inputValues = values as object[];
                for (int i = 0; i < ipSettings.Count; i++)
                {
                    string key = inputKeys[i] as string;
                    if (!m_c_filterKeyExclusion.Contains(key.ToLower()))
                    {
                        // Kept keys retain their original case; a null property set gives an empty
                        // dictionary.
                        filters[key] = inputValues[i];
                    }
                }
            }
            return filters;
        }

        private string JoinFullPath(string root, string path)
        {
            // For example, root DataExchange/AMXM/Exporter and file AMXMExportTemplate.xml resolve
            // to <primary configuration>/DataExchange/AMXM/Exporter/AMXMExportTemplate.xml.
            string productionDirectory = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.primaryConfiguration);
            string importFilesDirectory = Path.Combine(productionDirectory, root);
            return Path.Combine(importFilesDirectory, path);
        }

        private string CheckPath(string path)
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            string connectDir = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.userPreferences), m_c_catalogPath);

            // Candidates are tried in order: the path as given, then under the current directory,
            // then under the user's ArcCatalog folder, and finally a "Database Connections" path
            // rewritten to that folder.
            if (PathExists(path))
            {
                return path;
            }
            else if (PathExists(Path.Combine(currentDirectory, path)))
            {
                return Path.Combine(currentDirectory, path);
            }
            else if (PathExists(Path.Combine(connectDir, path)))
            {
                return Path.Combine(connectDir, path);
            }
            else if (path.Contains(m_c_connectionPathString))
            {
                // This branch does not check existence: "Database Connections\prod.sde" becomes
                // "prod.sde" after the trim and resolves to <userPreferences>/ArcCatalog/prod.sde.
                string catalogPath = path.Replace(m_c_connectionPathString, "").TrimStart(Path.DirectorySeparatorChar);
                return Path.Combine(connectDir, catalogPath);
            }
            else
            {
                throw new System.IO.FileNotFoundException(string.Format("\"{0}\" is not a valid path.", path));
            }
        }

        private bool PathExists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        private string GetDefaultLogPath(string logPath)
        {
            string defaultLogFile = m_c_defaultLogName + DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + ".txt";
            if (String.IsNullOrEmpty(logPath))
            {
                string logDirectory = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.actions);
                return Path.Combine(logDirectory, defaultLogFile);
            }
            else
            {
                string fullPath = Path.GetFullPath(logPath);
                string directory = Path.GetDirectoryName(fullPath);
                // An existing directory gets a file named AMXMExport_<yyyy-MM-dd_HH-mm>.txt inside
                // it; otherwise the path must name a not-yet-existing file in an existing
                // directory, so an existing file is rejected.
                if (Directory.Exists(logPath))
                {
                    return Path.Combine(logPath, defaultLogFile);
                }
                else if (Directory.Exists(directory) && !File.Exists(logPath))
                {
                    return logPath;
                }
                else
                {
                    throw new System.IO.FileNotFoundException("Log file path was invalid.");
                }
            }
        }
    }
}
