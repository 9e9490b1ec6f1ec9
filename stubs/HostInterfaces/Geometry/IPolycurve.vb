' Stand-in for the host's IPolycurve interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("66780d89-18e8-4248-8002-a5d6e0f05602"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolycurve
        Inherits ICurve
        Sub Densify(maxSegmentLength As Double, maxDeviation As Double)
        Sub Generalize(maxAllowableOffset As Double)
        Sub Weed(maxAllowableOffsetFactor As Double)
        Sub Smooth(maxAllowableOffset As Double)
        Sub SplitAtPoint(splitPoint As IPoint, projectOnto As Boolean, createPart As Boolean, <Out> ByRef SplitHappened As Boolean, <Out> ByRef newPartIndex As Integer, <Out> ByRef newSegmentIndex As Integer)
        Sub SplitAtDistance(distance As Double, asRatio As Boolean, createPart As Boolean, <Out> ByRef SplitHappened As Boolean, <Out> ByRef newPartIndex As Integer, <Out> ByRef newSegmentIndex As Integer)
    End Interface
End Namespace
