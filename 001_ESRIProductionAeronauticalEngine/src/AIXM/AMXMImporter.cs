/*
 * Imports an AMXM message into a geodatabase. Execute lower-cases the requested table names,
 * resolves the message, workspace and log paths, and hands them to Parse. Parse loads the table
 * and field mappings from the importer support directory, builds the message parser, registers the
 * subtype override on it and processes the message. Path and log-path errors throw out of Execute,
 * while any failure during parsing becomes a false return.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;
using System.IO;
using ESRI.Production.Aeronautical.Engine.AIXM.AMXM;
namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    [ComVisible(true), Guid("CDB10A11-4483-4F4C-A051-DC9AD6816ECB")]
    public class AMXMImporter : IAIXMImporter
    {
        private const string m_c_fieldJson = "AMXMFieldMappings.json";
        private const string m_c_tableJson = "AMXMTableMappings.json";
        private const string m_c_domainOverrideJson = "DomainOverrides.json";
        private const string m_c_relationshipOverrideJson = "RelationshipOverrides.json";

        private const string m_c_supportFilesDirectoryPath = "DataExchange/AMXM/Importer";
        private const string m_c_catalogPath = @"ArcCatalog";
        private const string m_c_connectionPathString = @"Database Connections";
        private const string m_c_defaultLogName = "ImportAMXM_";

        public bool Execute(string workspacePath, string aixmMessagePath, string logPath, ESRI.Production.Engine.IBSTRArray ipTableList)
        {
            List<string> includedTables = ListFromBSTRArray(ipTableList);
            // The message path and the workspace path go through the same CheckPath, and both are
            // resolved before parsing starts, so a bad path throws here instead of returning
            // false.
            return Parse(CheckPath(aixmMessagePath), CheckPath(workspacePath), GetDefaultLogPath(logPath), includedTables);
        }

        private string CheckPath(string path)
        {
            string currentDirectory = Directory.GetCurrentDirectory();
            string connectDir = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.userPreferences), m_c_catalogPath);
            // A directory counts only when the given path itself ends in .GDB, in any case, and
            // exists; the current-directory and ArcCatalog fallbacks look for files only.
            if (File.Exists(path))
            {
                return path;
            }
            else if (path.ToUpper().EndsWith(".GDB") && Directory.Exists(path))
            {
                return path;
            }
            else if (File.Exists(Path.Combine(currentDirectory, path)))
            {
                return Path.Combine(currentDirectory, path);
            }
            else if (File.Exists(Path.Combine(connectDir, path)))
            {
                return Path.Combine(connectDir, path);
            }
            else if (path.Contains(m_c_connectionPathString))
            {
                // The connection rewrite does not check existence: "Database Connections\prod.sde"
                // resolves to <userPreferences>/ArcCatalog/prod.sde.
                string catalogPath = path.Replace(m_c_connectionPathString, "").TrimStart(Path.DirectorySeparatorChar);
                return Path.Combine(connectDir, catalogPath);
            }
            else
            {
                throw new System.IO.FileNotFoundException(string.Format("{0} is not a valid path.", path));
            }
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
                // An existing directory gets a file named ImportAMXM_<yyyy-MM-dd_HH-mm>.txt inside
                // it; a new file in an existing directory is used as given; an existing file or a
                // missing parent directory throws.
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

        private List<string> ListFromBSTRArray(ESRI.Production.Engine.IBSTRArray ipTableList)
        {
            List<string> includedTables = new List<string>();
            // A null array gives an empty list, and table names are lower-cased before they reach
            // the parser.
            if (ipTableList != null)
            {
                for (int i = 0; i < ipTableList.Count; i++)
                {
                    includedTables.Add(ipTableList.GetString(i).ToLower());
                }
            }
            return includedTables;
        }

        private bool Parse(string amxmMessagePath, string workspaceName, string logPath, List<string> includedTables)
        {
            try
            {
                AIXMMappings mappings = new AIXMMappings(JoinFullPath(m_c_tableJson), JoinFullPath(m_c_fieldJson));
                AMXMMessageParser parser = new AMXMMessageParser(mappings);
                AMXMSubtypeOverride subtypeOverride = new AMXMSubtypeOverride(mappings);

                // The override is registered before ProcessAIXMMessage, so it is in place for the
                // whole message.
                parser.RegisterOverride(subtypeOverride);

                parser.ProcessAIXMMessage(amxmMessagePath, workspaceName, logPath, includedTables);
            }
            catch
            {
                return false;
            }

            return true;
        }

        private string JoinFullPath(string path)
        {
            string productionDirectory = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.primaryConfiguration);
            string importFilesDirectory = Path.Combine(productionDirectory, m_c_supportFilesDirectoryPath);
            return Path.Combine(importFilesDirectory, path);
        }
    }
}
