' Stand-in for the host's IGroupElement2 interface (Carto).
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
    <ComImport, Guid("30163911-E28E-4294-B219-49615FC411BB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGroupElement2
        Inherits IGroupElement
        Shadows Sub AddElement(Element As IElement)
        Shadows Sub ClearElements()
        Shadows Sub DeleteElement(Element As IElement)
        Shadows ReadOnly Property ElementCount As Integer
        Shadows Property Elements As IEnumElement
        Shadows ReadOnly Property Element(Index As Integer) As IElement
        Sub Refresh()
    End Interface
End Namespace
