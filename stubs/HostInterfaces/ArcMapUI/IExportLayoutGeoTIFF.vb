' Stand-in for the host's IExportLayoutGeoTIFF interface (ArcMapUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.ArcMapUI
    <ComImport, Guid("8B459145-41C7-4DF8-BC5D-2464408D564D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExportLayoutGeoTIFF
        Property Map As IMap
        Property PageLayout As IPageLayout
    End Interface
End Namespace
