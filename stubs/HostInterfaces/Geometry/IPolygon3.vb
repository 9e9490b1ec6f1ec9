' Stand-in for the host's IPolygon3 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("a01cf699-dd2d-4167-85ca-0f0029d0642b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolygon3
        Inherits IPolygon2
        ReadOnly Property ExteriorRingBag As IGeometry
        Sub SimplifySpaghetti()
        Sub QueryExteriorRingsEx(numRings As Integer, <Out> ByRef exteriorRings As IRing)
    End Interface
End Namespace
