' Stand-in for the host's IGeometry4 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("199bb29e-d295-4ace-8e42-bc8305b7810e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometry4
        Inherits IGeometry2
    End Interface
End Namespace
