' Stand-in for the host's IMultipoint interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("aa2feaa4-a72a-4724-bec7-807c58921498"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMultipoint
        Inherits IGeometry
    End Interface
End Namespace
