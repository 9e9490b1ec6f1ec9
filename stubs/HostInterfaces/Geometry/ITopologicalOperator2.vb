' Stand-in for the host's ITopologicalOperator2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("df13a005-2c71-4715-a31c-16905ea67199"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologicalOperator2
        Inherits ITopologicalOperator
        Shadows Property IsKnownSimple As Boolean
    End Interface
End Namespace
