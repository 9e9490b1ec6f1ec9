' Stand-in for the host's IEditInteraction interface (Display).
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
    <ComImport, Guid("B81073E4-8EC4-423B-BB1E-9619225C5214"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditInteraction
        Sub ModifyAttributes(editParams As Object, attrArray As Object)
        ReadOnly Property IsEditableAttribute(editParams As Object, attrIndex As Integer) As Boolean
    End Interface
End Namespace
