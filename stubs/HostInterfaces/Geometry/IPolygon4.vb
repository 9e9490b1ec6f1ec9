' Stand-in for the host's IPolygon4 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("fe7136ef-b96c-47ae-9bcf-230a6fe402d3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolygon4
        Inherits IPolygon3
        Sub SimplifyEx(splitNonSimpleRings As Boolean, mergeCoincidentRings As Boolean, removeDegeneratedRings As Boolean)
    End Interface
End Namespace
