/*
 * Offers two entry points for derived airspace geometry, both filtered by a where clause and both
 * reporting through geoprocessing messages.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Builds derived airspace geometry from DG_Airspace rows.
    /// </summary>
    [ComVisible(true)]
    [Guid("E6A2F0B4-1C7D-4E93-B58A-2D9F6C3E7A15")]
    public interface IDerivedGeometry
    {
        void Execute(IWorkspace ipWorkspace, string strWhereClause, IGPMessages ipMessages, ITrackCancel ipTrackCancel);
        /// <summary>
        /// Takes the workspace as a path rather than an open workspace, has no cancel tracker, and
        /// returns a string.
        /// </summary>
        string Execute2(string bstrWorkspacePath, string bstrWhereClause, IGPMessages ipGPMessages);
    }
}
