' Stand-in for the host's ILine interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("b27bee92-5122-4b7a-83ec-b1a164f054fe"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILine
        Inherits ISegment
        Sub PutCoords(from As IPoint, toPoint As IPoint)
        Sub QueryCoords(from As IPoint, toPoint As IPoint)
        ReadOnly Property Angle As Double
    End Interface
End Namespace
