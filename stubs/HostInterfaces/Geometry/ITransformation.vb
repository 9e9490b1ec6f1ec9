' Stand-in for the host's ITransformation interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("bab3e599-ec8b-407e-b49b-35a607df7503"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITransformation
    End Interface
End Namespace
