#pragma warning disable 1591

using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using System.Runtime.InteropServices;


namespace ESRI.Production.Aviation.WelreTo.Mabas
{
    [Guid("BBC73645-791F-46C6-BA3F-CEE0519DEF53")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class modUtilities
    {
        /// <summary>
        /// Set nowhere in the code shown; the helpers below report failures through
        /// ExceptionHandler rather than this flag.
        /// </summary>
        public static bool g_blnErrorOccured;
        /// <summary>
        /// Gets the workspace for a given dataset.
        /// </summary>
        /// <param name="pDataset"></param>
        /// <returns></returns>
        public static ESRI.ArcGIS.Geodatabase.IWorkspace GetWorkspace(ESRI.ArcGIS.Geodatabase.IDataset pDataset)
        {
            try
            {
                return pDataset.Workspace;
            }
            catch (System.Exception ex)
            {
                // On failure the exception is handed to ExceptionHandler and null is returned, so
                // callers must check for null.
                ExceptionHandler.HandleException(
                    typeof(AeroWorkspaces).Namespace,
                    ex);
            }
            return null;
        }

        /// <summary>
        /// Determine if a feature class has MapID features that are cartographic features.  
        /// Added so that the mabas table view will show 
        /// the cartographic features and chart objects together in the same grid.
        /// </summary>
        /// <param name="pFeatureClass"></param>
        /// <returns></returns>
        public static bool HasCartoFeatures(ESRI.ArcGIS.Geodatabase.IFeatureClass pFeatureClass)
        {
            try
            {
                // A class without a MAPID field cannot hold chart-specific features, so the count
                // query is skipped.
                int intMapIDFieldIndex = pFeatureClass.Fields.FindField("MAPID");
                if(intMapIDFieldIndex == -1){
                    return false;
                }

                IQueryFilter pQueryFilter = new QueryFilterClass();
                // Rows whose MAPID is MASTER are excluded; any other value, NULL aside, counts as
                // a cartographic feature of a chart.
                pQueryFilter.WhereClause = string.Format("{0} <> '{1}'", "MAPID", "MASTER");
                return pFeatureClass.FeatureCount(pQueryFilter) > 0;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(
                    typeof(AeroWorkspaces).Namespace,
                    ex);
            }
            return false;
        }

        /// <summary>
        /// Null, NULL, <NULL>, UNK
        /// </summary>
        /// <param name="strString"></param>
        /// <returns></returns>
        public static bool StringIsNull(string strString)
        {
            try
            {

                // Treats the literal markers "NULL", "<NULL>" and "UNK" the same as a value
                // GetValueIsNull reports as empty. Comparison is case-sensitive, so "null" or
                // "unk" do not match.
                return Utilities.GetValueIsNull(strString) || strString == "NULL" || strString == "<NULL>" || strString == "UNK";
                 
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(
                    typeof(AeroWorkspaces).Namespace,
                    ex);
            }
            return false;
        }
        /// <summary>
        /// Identifies the chart for the given feature
        /// </summary>
        /// <param name="pFeature"></param>
        /// <returns></returns>
        public static IPCatInstance GetChartForFeature(IFeature pFeature)
        {
            try
            {
                //Get MAPID value
                string sMAPTITLE = string.Empty;
                // Throws if the feature has no MAPID field (FindField gives -1) or the value is
                // null; the catch then returns null.
                sMAPTITLE = pFeature.get_Value(pFeature.Fields.FindField("MAPID")).ToString();

                //find the chart by MapSheet id and chart type.
                IPCatInstance pChart =
                    (IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath(sMAPTITLE);

                return pChart;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(
                    typeof(AeroWorkspaces).Namespace,
                    ex);
            }
            return null;
        }

        /// <summary>
        /// Replaces ' with ''
        /// </summary>
        /// <param name="sString"></param>
        /// <returns></returns>
        public static string PrepareDatabaseString(string sString)
        {
            try
            {
                // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
                // O'Hare becomes O''Hare. A null input throws and yields an empty string.
                return sString.Replace("'", "''");
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(
                    typeof(AeroWorkspaces).Namespace,
                    ex);
            }
            return string.Empty;
        }
    }
}

#pragma warning restore 1591
