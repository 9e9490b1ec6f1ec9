' Stand-in for the host's IRay interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike ArcObjects IRay, does not extend IGeometry.
    ''' </summary>
    <ComImport, Guid("819d317b-466f-438f-ae7f-33b09f0cea04"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRay
        Property Origin As IPoint
        Property Vector As IVector
        Function Intersects(geometry As IGeometry) As Boolean
        Sub QueryFirstIntersection(geometry As IGeometry, outPoint As IPoint)
    End Interface
End Namespace
