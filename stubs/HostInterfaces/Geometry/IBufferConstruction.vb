' Stand-in for the host's IBufferConstruction interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("30f5a5a9-7eb1-47cf-b844-08d62b82d31e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBufferConstruction
        Function Buffer(inGeometry As IGeometry, distance As Double) As IGeometry
        Sub ConstructBuffers(inGeometries As IEnumGeometry, distance As Double, outBufferedGeometries As IGeometryCollection)
    End Interface
End Namespace
