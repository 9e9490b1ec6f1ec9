' Stand-in for the host's IPolygon2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("596d0aa4-431f-4d28-9628-69092607f20c"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolygon2
        Inherits IPolygon
    End Interface
End Namespace
