' Stand-in for the host's ICircularArc interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's ICircularArc, FromAngle, ToAngle, CentralAngle and IsCounterClockwise are
    ''' not declared.
    ''' </summary>
    <ComImport, Guid("3907b248-1a3f-4157-9bcb-5966e7cf55c2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICircularArc
        Inherits ISegment
        Property CenterPoint As IPoint
        Property Radius As Double
        ReadOnly Property IsLine As Boolean
        ReadOnly Property IsPoint As Boolean
        Sub PutCoords(Center As IPoint, from As IPoint, toPoint As IPoint, arcOrientation As esriArcOrientation)
        Sub QueryCoords(Center As IPoint, from As IPoint, toPoint As IPoint, ByRef isCCW As Boolean, ByRef IsMinor As Boolean)
    End Interface
End Namespace
