' Stand-in for the host's IRelationalOperator2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("d5eb244c-3802-4df1-9d44-f53f42a7b1f8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationalOperator2
        Inherits IRelationalOperator
    End Interface
End Namespace
