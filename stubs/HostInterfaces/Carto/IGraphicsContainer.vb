' Stand-in for the host's IGraphicsContainer interface (Carto).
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
    <ComImport, Guid("333DB77F-A276-4BEE-B096-A3B296A37D0D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicsContainer
        Sub AddElement(Element As IElement, zorder As Integer)
        Sub AddElements(Elements As IElementCollection, zorder As Integer)
        Sub DeleteElement(Element As IElement)
        Sub DeleteAllElements()
        Sub UpdateElement(Element As IElement)
        Sub Reset()
        Function [Next]() As IElement
        Function FindFrame(frameObject As Object) As IFrameElement
        Function LocateElements(Point As IPoint, Tolerance As Double) As IEnumElement
        Function LocateElementsByEnvelope(envelope As IEnvelope) As IEnumElement
        Sub BringToFront(Elements As IEnumElement)
        Sub SendToBack(Elements As IEnumElement)
        Sub PutElementOrder(order As Object)
        Function GetElementOrder(Elements As IEnumElement) As Object
    End Interface
End Namespace
