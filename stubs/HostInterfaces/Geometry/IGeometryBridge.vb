' Stand-in for the host's IGeometryBridge interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("0312553c-6c70-4629-94a9-24233d6e8e18"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometryBridge
        Sub Densify(inSegment As ISegment, maxDeviation As Double, ByRef pcOutSegments As Integer, ByRef segments As ILine())
    End Interface
End Namespace
