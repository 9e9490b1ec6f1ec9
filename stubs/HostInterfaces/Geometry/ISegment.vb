' Stand-in for the host's ISegment interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects' GetSubSegment and Densify.
    ''' </summary>
    <ComImport, Guid("5a7aadbf-0191-4fc6-9b54-beec17984a69"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISegment
        Inherits ICurve
        Sub SplitAtDistance(distances As Double, asRatio As Boolean, <Out> ByRef fromSegment As ISegment, <Out> ByRef toSegment As ISegment)
    End Interface
End Namespace
