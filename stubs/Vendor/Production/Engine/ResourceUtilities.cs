// Stand-in for the vendor framework's ResourceUtilities: the production install folders. The install root is the
// folder of the running program (where the parts ship their support files, e.g. DataExchange\...); logs, scripts
// and user preferences are folders below it.
using System;
using System.IO;

namespace ESRI.Production.Engine
{
    public static class ResourceUtilities
    {
        public static string GetDirectoryPath(productionDirectoryPath eDirectory)
        {
            string sRoot = AppDomain.CurrentDomain.BaseDirectory;
            string sSubFolder;
            switch (eDirectory)
            {
                case productionDirectoryPath.DATAEXCHANGE_LOGS:
                case productionDirectoryPath.Log:
                case productionDirectoryPath.productionDirectoryLog:
                case productionDirectoryPath.productionLogs:
                    sSubFolder = "Logs";
                    break;
                case productionDirectoryPath.Help:
                case productionDirectoryPath.HelpDir:
                    sSubFolder = "Help";
                    break;
                case productionDirectoryPath.Scripts:
                    sSubFolder = "Scripts";
                    break;
                case productionDirectoryPath.userPreferences:
                case productionDirectoryPath.ProductionUserDocDirectoryInDocuments:
                    sSubFolder = "UserPreferences";
                    break;
                default:
                    sSubFolder = "";
                    break;
            }
            string sPath = Path.Combine(sRoot, sSubFolder);
            Directory.CreateDirectory(sPath);
            // The root directory is handed out as a folder path ending in its separator (callers append file paths to it).
            if (eDirectory == productionDirectoryPath.directoryRoot)
                return sPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return sPath;
        }

        /// <summary>The installed version of a production solution ("major.minor"): the framework stand-in's own.</summary>
        public static string GetRealVersion(productionSolutionName eSolution)
        {
            Version oVersion = typeof(ResourceUtilities).Assembly.GetName().Version;
            return oVersion.Major + "." + oVersion.Minor;
        }
    }
}
