/*
 * Static helpers over the shared aeronautical references. GetAeroWorkspace returns the production
 * database's workspace, and IsAixmModel reports whether the production database version type is
 * Aixm51. Both log any exception through ExceptionHandler and then return null or false.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;


namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Helpers for the production workspace
    /// </summary>
    [ComVisible(true)]
    [Guid("840EC52F-0418-4650-9BD4-886C3C77E089")]
    [ClassInterface(ClassInterfaceType.None)]
    public static class AeroWorkspaces
    {
        /// <summary>
        /// Method to return IWorkspace of database
        /// </summary>
        /// <returns></returns>
        public static ESRI.ArcGIS.Geodatabase.IWorkspace GetAeroWorkspace()
        {
            try
            {
                // Returns null when no production database is set or when reading it throws.
                if (ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase != null)
                {
                    return ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase.Workspace as ESRI.ArcGIS.Geodatabase.IWorkspace;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return null;
        }

        /// <summary>
        /// Check to see if the workspace is in AIXM model
        /// </summary>
        /// <returns>bool</returns>
        public static bool IsAixmModel(this ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace)
        {
            // The workspace argument is not read. The answer comes from
            // AeroReferenceUtilities.AeroPDVersionInfo, so any workspace, even null, gives the
            // same result.
            try
            {
                if (ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.AeroPDVersionInfo != null)
                {
                    return (ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.AeroPDVersionInfo.Type == Aeronautical.Engine.AeroPDType.Aixm51);
                }   
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(AeroWorkspaces).Namespace, ex);
            }
            return false; // AIXM class model is not setup correctly
        }
    }
}
