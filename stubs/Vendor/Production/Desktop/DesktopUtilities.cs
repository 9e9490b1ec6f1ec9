// Stand-in for the vendor framework's DesktopUtilities helpers: the application's editor and its edit state, browsing for a
// workspace or table, the workspaces of a document, and zooming the display to a geometry.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public static class DesktopUtilities
    {
        /// <summary>The application's editor extension, or null.</summary>
        public static IEditor Application_GetEditor(IApplication ipApp)
        {
            if (ipApp == null)
                return null;
            UID ipUID = new UIDClass();
            ipUID.Value = "esriEditor.Editor";
            return ipApp.FindExtensionByCLSID(ipUID) as IEditor;
        }

        /// <summary>The workspace the user picks (null when cancelled).</summary>
        public static IWorkspace BrowseForWorkspace(IntPtr hWnd, string sStartingLocation)
        {
            return CatalogUtilities.BrowseForWorkspace(hWnd.ToInt32(), "Select Workspace", "Select", sStartingLocation);
        }

        /// <summary>The table the user picks (null when cancelled).</summary>
        public static ITable BrowseForTable(IntPtr hWnd, string sStartingLocation)
        {
            return CatalogUtilities.BrowseForDataset(hWnd.ToInt32(), "Select Table", "Select", sStartingLocation, esriDatasetType.esriDTTable) as ITable;
        }

        /// <summary>The name of the user running the application.</summary>
        public static string GetWindowsUsername()
        {
            return Environment.UserName;
        }

        /// <summary>The unqualified name of the table.</summary>
        public static string GetTableName(ITable ipTable)
        {
            return GeodatabaseUtilities.Table_GetName(ipTable);
        }

        /// <summary>The workspaces of the feature layers and tables of the document's maps (a set of IWorkspace).</summary>
        public static ISet GetDocWorkspaces(IMxDocument ipMxDocument)
        {
            ISet ipSet = new SetClass();
            List<IWorkspace> workspaces = new List<IWorkspace>();
            IMaps ipMaps = ipMxDocument.Maps;
            for (int m = 0; m < ipMaps.Count; m++)
            {
                IMap ipMap = ipMaps.get_Item(m);
                foreach (ILayer ipLayer in CartoUtilities.Map_GetLayers(ipMap, true))
                {
                    IDataset ipDataset = (ipLayer is IFeatureLayer ? ((IFeatureLayer)ipLayer).FeatureClass : null) as IDataset;
                    if (ipDataset != null && ipDataset.Workspace != null && !workspaces.Contains(ipDataset.Workspace))
                        workspaces.Add(ipDataset.Workspace);
                }
                IStandaloneTableCollection ipTables = ipMap as IStandaloneTableCollection;
                for (int t = 0; ipTables != null && t < ipTables.StandaloneTableCount; t++)
                {
                    IDataset ipDataset = ipTables.get_StandaloneTable(t).Table as IDataset;
                    if (ipDataset != null && ipDataset.Workspace != null && !workspaces.Contains(ipDataset.Workspace))
                        workspaces.Add(ipDataset.Workspace);
                }
            }
            foreach (IWorkspace ipWorkspace in workspaces)
                ipSet.Add(ipWorkspace);
            ipSet.Reset();
            return workspaces.Count == 0 ? null : ipSet;
        }

        /// <summary>Centres the display on the geometry's extent (a point: at the current scale).</summary>
        public static void Display_ZoomToGeometry(IDisplay ipDisplay, IGeometry ipGeometry)
        {
            if (ipDisplay == null || ipGeometry == null || ipGeometry.IsEmpty)
                return;
            IDisplayTransformation ipTransformation = ipDisplay.DisplayTransformation;
            IEnvelope ipExtent = ipGeometry.Envelope;
            if (ipExtent.Width == 0 && ipExtent.Height == 0)
            {
                IEnvelope ipVisible = ipTransformation.VisibleBounds;
                ipVisible.CenterAt(((IArea)ipExtent).Centroid);
                ipTransformation.VisibleBounds = ipVisible;
            }
            else
            {
                ipExtent.Expand(1.1, 1.1, true);
                ipTransformation.VisibleBounds = ipExtent;
            }
        }

        /// <summary>True while the application's editor is editing.</summary>
        public static bool Application_InEditSession(IApplication ipApp)
        {
            IEditor ipEditor = Application_GetEditor(ipApp);
            return ipEditor != null && ipEditor.EditState == esriEditState.esriStateEditing;
        }
    }
}
