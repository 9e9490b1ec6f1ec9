' Stand-in for the host's IVector interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("6d464857-29cd-4512-9e75-d629a9ac3c96"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVector
    End Interface
End Namespace
