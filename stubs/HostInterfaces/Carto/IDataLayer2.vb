' Stand-in for the host's IDataLayer2 interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Carto
    <ComImport, Guid("03019E3F-8AE7-4D63-A801-DC2B97CC1682"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDataLayer2
        Inherits IDataLayer
        Function InWorkspace(Workspace As IWorkspace) As Boolean
    End Interface
End Namespace
