' Stand-in for the host's IGroupElement interface (Carto).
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
    <ComImport, Guid("86D51719-62B8-4BD5-A044-E5BE7EBEDD4C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGroupElement
        Inherits IElement
        Sub AddElement(Element As IElement)
        Sub AddElements(Elements As IElementCollection)
        Sub ClearElements()
        Sub DeleteElement(Element As IElement)
        ReadOnly Property ElementCount As Integer
        Property Elements As IEnumElement
        ReadOnly Property Element(Index As Integer) As IElement
    End Interface
End Namespace
