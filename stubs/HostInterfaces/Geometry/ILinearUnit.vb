' Stand-in for the host's ILinearUnit interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("b012524f-8752-4c40-8889-994fad204433"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILinearUnit
        Inherits IUnit
        ReadOnly Property MetersPerUnit As Double
    End Interface
End Namespace
