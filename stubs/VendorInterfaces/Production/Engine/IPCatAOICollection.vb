' Stand-in for the vendor product catalog's collection of areas of interest.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("B84CB0C0-C6F3-475B-A467-AC9E4C369BC6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatAOICollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPCatAOI
    End Interface
End Namespace
