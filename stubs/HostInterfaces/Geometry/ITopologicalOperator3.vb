' Stand-in for the host's ITopologicalOperator3 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("0769a348-fb25-493c-96d1-adfab48f2b01"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITopologicalOperator3
        Inherits ITopologicalOperator2
        Function get_IsSimpleEx(<Out> ByRef reason As esriNonSimpleReasonEnum) As Boolean
    End Interface
End Namespace
