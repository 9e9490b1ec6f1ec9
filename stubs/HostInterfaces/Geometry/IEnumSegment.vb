' Stand-in for the host's IEnumSegment interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("14e5f8fc-cfe3-406e-910a-2a3fde54cf2f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumSegment
        Sub [Next](<Out> ByRef outSegment As ISegment, ByRef outPartIndex As Integer, ByRef segmentIndex As Integer)
        Sub Reset()
    End Interface
End Namespace
