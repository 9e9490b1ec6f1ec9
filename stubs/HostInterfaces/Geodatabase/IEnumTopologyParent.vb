' Stand-in for the host's IEnumTopologyParent interface (geodatabase): the features a topology element belongs to.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8584d919-03cd-491f-b9cb-ac3b3afccbe7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumTopologyParent
        Function [Next]() As esriTopologyParent
        Sub Reset()
        ReadOnly Property Count As Integer
    End Interface
End Namespace
