' Stand-in for the host's ICurve interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's ICurve, this stub declares no QueryNormal.
    ''' </summary>
    <ComImport, Guid("0c2bf494-846f-4c4c-b779-6396d83488b1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICurve
        Inherits IGeometry
        ReadOnly Property Length As Double
        Property FromPoint As IPoint
        Sub QueryFromPoint(from As IPoint)
        Property ToPoint As IPoint
        Sub QueryToPoint(toPoint As IPoint)
        Sub QueryPoint(extension As esriSegmentExtension, DistanceAlongCurve As Double, asRatio As Boolean, outPoint As IPoint)
        Sub QueryTangent(extension As esriSegmentExtension, DistanceAlongCurve As Double, asRatio As Boolean, Length As Double, tangent As ILine)
        Sub GetSubcurve(fromDistance As Double, toDistance As Double, asRatio As Boolean, <Out> ByRef outSubcurve As ICurve)
        Sub QueryPointAndDistance(extension As esriSegmentExtension, inPoint As IPoint, asRatio As Boolean, outPoint As IPoint, ByRef DistanceAlongCurve As Double, ByRef distanceFromCurve As Double, ByRef bRightSide As Boolean)
        ReadOnly Property IsClosed As Boolean
        Sub ReverseOrientation()
    End Interface
End Namespace
