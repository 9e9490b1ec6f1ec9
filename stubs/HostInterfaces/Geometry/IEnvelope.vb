' Stand-in for the host's IEnvelope interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IEnvelope, no Depth or Z and M range members (ZMin, ZMax, MMin, MMax) are
    ''' declared.
    ''' </summary>
    <ComImport, Guid("8d157973-e73d-4334-8119-f5b5646dab4d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnvelope
        Inherits IGeometry
        Property Width As Double
        Property Height As Double
        Property LowerLeft As IPoint
        Property UpperLeft As IPoint
        Property UpperRight As IPoint
        Property LowerRight As IPoint
        Property XMin As Double
        Property YMin As Double
        Property XMax As Double
        Property YMax As Double
        Sub QueryCoords(<Out> ByRef XMin As Double, <Out> ByRef YMin As Double, <Out> ByRef XMax As Double, <Out> ByRef YMax As Double)
        Sub PutCoords(XMin As Double, YMin As Double, XMax As Double, YMax As Double)
        Sub Union(inEnvelope As IEnvelope)
        Sub Intersect(inEnvelope As IEnvelope)
        Sub Offset(X As Double, Y As Double)
        Sub Expand(dx As Double, dy As Double, asRatio As Boolean)
        Sub CenterAt(p As IPoint)
    End Interface
End Namespace
