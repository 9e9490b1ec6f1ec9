/*
 * Static helpers shared by the multi-feature code: one sets up a trace debugger, one returns a
 * dataset's workspace, and one reports whether a feature class holds rows tagged to a chart other
 * than the master. Each helper passes exceptions to ExceptionHandler and then returns null or
 * false instead of throwing.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aeronautical;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aviation.WelreTo.MultiFeatures
{
    [ClassInterface(ClassInterfaceType.None), ComVisible(true), Guid("8173F10A-2B08-41E9-9E55-539A7D1EA9B4")]
    public class modUtilities
    {
        private System.Drawing.Image m_pIcon = null;

        /// <summary>
        /// Ends with the debugger switched on. MultiFeatureClassAdapter's constructor calls this
        /// and then turns it off, so the final state depends on what the caller does next.
        /// </summary>
        public static void InitDebugger(ESRI.Production.Engine.ITraceDebugger pDebugger)
        {
            try
            {
                pDebugger.SetIndentSize(4);
                pDebugger.SetDebugFile(string.Format(Resources.MultFeatDebugLogPath, AeroLogPaths.GetDebugLogPath()));
                pDebugger.TurnOn();
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex); }
        }


        public static ESRI.ArcGIS.Geodatabase.IWorkspace GetWorkspace(ESRI.ArcGIS.Geodatabase.IDataset pDataset)
        {
            try
            {
                return pDataset.Workspace;
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex); }
            return null;
        }

        public static bool HasCartoFeatures(ESRI.ArcGIS.Geodatabase.IFeatureClass pFeatureClass)
        {
            IQueryFilter pQFilter = null;
            try
            {
                int iFieldIndex = pFeatureClass.Fields.FindField("MAPID");

                // Without a MAPID field no row can be tagged to a chart, so the class counts as
                // having none.
                if (iFieldIndex == -1)
                {
                    return false;
                }
                pQFilter = new ESRI.ArcGIS.Geodatabase.QueryFilterClass();
                pQFilter.WhereClause = string.Format("{0} <> 'MASTER'", "MAPID");
                // A count of one or more non-master rows gives true. An exception ends in the
                // false returned after the finally block.
                return (pFeatureClass.FeatureCount(pQFilter) > 0);
            }
            catch (Exception ex)
            { ExceptionHandler.HandleException(typeof(modUtilities).Namespace, ex); }
            finally
            {
                if (pQFilter != null)
                {
                    Marshal.ReleaseComObject(pQFilter); pQFilter = null;
                }
            }
            return false;
        }

    }
}
