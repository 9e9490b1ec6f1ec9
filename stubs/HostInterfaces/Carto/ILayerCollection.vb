' Stand-in for the host's ILayerCollection interface (Carto).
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
    <ComImport, Guid("7DA8E13F-3B51-4769-A606-F5E0E2FB0203"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILayerCollection
        ReadOnly Property Count As Integer
        Function GetItem(iIndex As Integer) As ILayer
    End Interface
End Namespace
