' Stand-in for the host's IGraphicsOutline interface (Display).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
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

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("1CC3CCCD-EEF3-427C-A18A-D859BD25CBEB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicsOutline
        Function GetAllOutlineParts(p1 As Object, p2 As Object, p3 As Integer, p4 As Object) As IGeometry
    End Interface
End Namespace
