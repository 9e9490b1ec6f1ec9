' Stand-in for the host's ITopologicalOperator4 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("5e8727af-b55d-46e3-afe2-a8f556081316"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologicalOperator4
        Inherits ITopologicalOperator3
        Function Cut2(cutter As IPolyline) As IGeometryCollection
    End Interface
End Namespace
