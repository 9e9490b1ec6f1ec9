' Stand-in for the host's IProximityOperator interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("a253f773-dd26-4bb1-a7dd-fed25dab416f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProximityOperator
        Sub QueryNearestPoint(inPoint As IPoint, extension As esriSegmentExtension, nearest As IPoint)
        Function ReturnNearestPoint(inPoint As IPoint, extension As esriSegmentExtension) As IPoint
        Function ReturnDistance(other As IGeometry) As Double
    End Interface
End Namespace
