' Stand-in for the host's IGroupElement3 interface (Carto).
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
    <ComImport, Guid("F91D46C9-597C-46FB-B160-156F386BE2F8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGroupElement3
        Inherits IGroupElement2
        Shadows Sub AddElement(Element As IElement)
        Shadows Sub ClearElements()
        Shadows Sub DeleteElement(Element As IElement)
        Shadows ReadOnly Property ElementCount As Integer
        Shadows Property Elements As IEnumElement
        Shadows ReadOnly Property Element(Index As Integer) As IElement
        Shadows Sub Refresh()
        Sub ReplaceElement(existingElement As IElement, newElement As IElement)
    End Interface
End Namespace
