/*
 * Entry point for importing an AIXM 4.5 message into a geodatabase. Execute resolves the message,
 * workspace and log paths, lowercases the table filter and calls Parse. Parse builds the mappings
 * and the element override from the JSON support files. It registers a fixed list of overrides on
 * an AIXMMessageParser, and some of them share state such as the domain override, the relationship
 * override and the navaid member-node map. It then processes the message in a single call. Path
 * helpers fall back from the given path to the working directory and then to the ArcCatalog data
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    [ComVisible(true)]
    [Guid("7A043E2F-A02C-4B78-97CC-A800C10F27F2")]
    public class AIXM45Importer : IAIXMImporter
    {
        /// <summary>
        /// Support file names, resolved under the 4.5 importer folder of the production root by
        /// JoinFullPath.
        /// </summary>
        private const string m_c_fieldJson = "45FieldMappings.json";
        private const string m_c_tableJson = "45TableMappings.json";
        private const string m_c_domainOverrideJson = "45DomainOverrides.json";
        private const string m_c_elementOverrideJson = "45ElementOverrides.json";
        private const string m_c_relationshipOverrideJson = "45RelationshipOverrides.json";
        private const string m_c_supportFilesDirectoryPath = "DataExchange/AIXM/Importer/45";
        private const string m_c_catalogPath = "ArcCatalog";
        private const string m_c_connectionPathString = "Database Connections";
        private const string m_c_defaultLogName = "ImportAIXM45_";

        /// <param name="workspacePath">Can be either a full path, a filename in the startup directory or the ArcCatalog folder, a .gdb folder within the ArcCatalog folder, or a UNC path - all without the nested "Database Connections" folder.</param>
        /// <param name="aixmMessagePath">Can be either a full path or a filename in the startup directory or the ArcCatalog folder.</param>
        /// <param name="logPath">A directory, full file path to an existing file or full file path to a new file. If there is no log path use the share\data\DataExchange\logs\ImportAIXM45_yyyy-MM-dd_HH-mm.txt default log path.</param>
        /// <param name="ipTableList">The list of table names to filter the data processed.</param>
        /// <returns>bool</returns>
        public bool Execute(string workspacePath, string aixmMessagePath, string logPath, IBSTRArray ipTableList)
        {
            List<string> tables = ListFromBSTRArray(ipTableList);
            // The message path and the workspace path are resolved the same way, and CheckPath
            // throws FileNotFoundException when neither can be located, so Parse never runs on an
            // unresolved path.
            return Parse(CheckPath(aixmMessagePath), CheckPath(workspacePath), GetDefaultLogPath(logPath), tables);
        }

        /// <summary>
        /// Tries the path as given, then relative to the current directory, then relative to the
        /// ArcCatalog folder, and returns the first that exists as a file or directory. A path that
        /// exists nowhere is still accepted when it contains the Database Connections segment.
        /// </summary>
        private string CheckPath(string path)
        {
            string cwd = Directory.GetCurrentDirectory();
            string catalogPath = Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.PRODUCTION_DATA), m_c_catalogPath);

            if (PathExists(path))
            {
                return path;
            }

            if (PathExists(Path.Combine(cwd, path)))
            {
                return Path.Combine(cwd, path);
            }

            if (PathExists(Path.Combine(catalogPath, path)))
            {
                return Path.Combine(catalogPath, path);
            }

            if (path.Contains(m_c_connectionPathString))
            {
                // Example: "Database Connections\site.sde" becomes "site.sde" after the segment
                // and the leading separator are removed, and is joined to the catalog folder
                // without checking that it exists.
                string connectionPath = path.Replace(m_c_connectionPathString, "").TrimStart(Path.DirectorySeparatorChar);
                return Path.Combine(catalogPath, connectionPath);
            }

            throw new FileNotFoundException(string.Format("\"{0}\" is not a valid path.", path));
        }

        private bool PathExists(string path)
        {
            return File.Exists(path) || Directory.Exists(path);
        }

        private string GetDefaultLogPath(string logPath)
        {
            // The default name is the ImportAIXM45_ prefix plus the current local time in
            // yyyy-MM-dd_HH-mm form, with a .txt extension.
            string defaultFileName = m_c_defaultLogName + DateTime.Now.ToString("yyyy-MM-dd_HH-mm") + ".txt";

            if (string.IsNullOrEmpty(logPath))
            {
                string directoryPath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.DATAEXCHANGE_LOGS);
                return Path.Combine(directoryPath, defaultFileName);
            }

            string fullLogPath = Path.GetFullPath(logPath);
            string fileDirectoryPath = Path.GetDirectoryName(fullLogPath);

            // An existing directory receives the timestamped default file name. Otherwise the path
            // is treated as a file name.
            if (Directory.Exists(logPath))
            {
                return Path.Combine(logPath, defaultFileName);
            }

            // A file path is accepted when its directory exists, whether or not the file itself exists.
            if (Directory.Exists(fileDirectoryPath))
            {
                return logPath;
            }

            throw new FileNotFoundException("Log file path was invalid.");
        }

        private List<string> ListFromBSTRArray(IBSTRArray ipTableList)
        {
            List<string> list = new List<string>();

            if (ipTableList != null)
            {
                for (int i = 0; i < ipTableList.Count; i++)
                {
                    // Table names are lowercased so the filter can be matched independently of
                    // case. A null array gives an empty list.
                    list.Add(ipTableList.GetString(i).ToLower());
                }
            }

            return list;
        }

        private bool Parse(string aixmMessagePath, string workspaceName, string logPath, List<string> includedTables)
        {

            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();

            // The table and field mappings are shared with the overrides that remap features,
            // including the derived-geometry and embedded-table overrides.
            AIXMMappings mappings = new AIXMMappings(JoinFullPath(m_c_tableJson), JoinFullPath(m_c_fieldJson));
            AIXMElementOverride elementOverride = new AIXMElementOverride(JoinFullPath(m_c_elementOverrideJson));
            AIXMMessageParser parser = new AIXMMessageParser(mappings, elementOverride);
            AIXMDomainOverride domainOverride = new AIXMDomainOverride(JoinFullPath(m_c_domainOverrideJson));
            // The domain and relationship override instances are kept in locals because later
            // overrides take them as constructor arguments and so work with the same objects.
            parser.RegisterOverride(domainOverride);
            RelationshipOverride relationshipOverride = new RelationshipOverride(JoinFullPath(m_c_relationshipOverrideJson));
            parser.RegisterOverride(relationshipOverride);
            // Ils and Mls are passed only to the timesheet embedded-table override registered on
            // the next line.
            List<string> fileGDBOnlyTables = new List<string>() { "Ils", "Mls" };
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "Timsh", "timetable_id", "timesheet", null, fileGDBOnlyTables, false, null, null, null, null));
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "Cdl", "frequency_id", "callsign", null, null, false, null, null, null, null));
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "Msa", "msagroup_id", "msa", null, null, false, null, null, null, null));
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "Pll", "predefinedlevelcolumn_id", "predefinedlevel", null, null, false, null, null, null, null));
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "Rul", "availability_id", "atsroutelevel", relationshipOverride, null, false, null, null, null, null));
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "Apg", "lightsys_id", "lightelement", null, null, false, new string[] { "Flg", "Rlg", "Tyg", "Tlg" }, null, domainOverride, null));
            parser.RegisterOverride(new AIXMEmbeddedTableOverride(mappings, "SerUid", "navaid_id", "serviceonnavaid", relationshipOverride, null, false, null, new string[] {"vor"}, null, null));
            // This instance is registered as an override and also supplied as a natural-key
            // validator, so both roles share one object.
            NavaidLimitationOverride navaidLimitationOverride = new NavaidLimitationOverride(mappings);
            parser.RegisterOverride(navaidLimitationOverride);
            parser.RegisterOverride(new ADHPUsageOverride(mappings, domainOverride));
            parser.RegisterOverride(new ADHPSurfaceAreaOverride(mappings));
            parser.RegisterOverride(new AirspaceOverride());
            parser.RegisterOverride(new AIXM45DerivedGeometryOverride(mappings));
            parser.RegisterOverride(new ADHPSupplyOverride());
            parser.RegisterOverride(new AIXMPredefinedLevelTableOverride());
            parser.RegisterOverride(new AIXM45TimesheetWithdrawOverride());
            // Shared by NavaidSystemOverride and ATSRouteOverride, which both receive this same
            // dictionary.
            Dictionary<string, HashSet<NavaidSystemNode>> uidToMemberNodeMap = new Dictionary<string, HashSet<NavaidSystemNode>>();
            // This timesheet override is not registered with the parser; it is handed only to
            // NavaidSystemOverride.
            AIXMEmbeddedTableOverride timeSheetEmbeddedOverride = new AIXMEmbeddedTableOverride(mappings, "Timsh", "timetable_id", "timesheet", null, null, false, null, null, null, null);
            parser.RegisterOverride(new NavaidSystemOverride(mappings, domainOverride, uidToMemberNodeMap, timeSheetEmbeddedOverride));
            parser.RegisterOverride(new ATSRouteOverride(aixmMessagePath, uidToMemberNodeMap));
            parser.RegisterOverride(new NavSysCheckPtOverride());
            List<IAIXMNaturalKeyValidator> validators = new List<IAIXMNaturalKeyValidator>();
            validators.Add(navaidLimitationOverride);
            parser.RegisterOverride(new AIXM45NaturalKeyOverride(validators));
            // All reading and writing happens inside this call. Parse returns true whenever it
            // completes without an exception.
            parser.ProcessAIXMMessage(aixmMessagePath, workspaceName, logPath, includedTables);
            watch.Stop();
            return true;
        }

        /// <summary>
        /// Builds the full path of a support file: production root, then the 4.5 importer folder,
        /// then the file name.
        /// </summary>
        private string JoinFullPath(string path)
        {
            string productionPath = ResourceUtilities.GetDirectoryPath(productionDirectoryPath.PRODUCTION_ROOT);
            string folderPath = Path.Combine(productionPath, m_c_supportFilesDirectoryPath);
            return Path.Combine(folderPath, path);
        }
    }
}
