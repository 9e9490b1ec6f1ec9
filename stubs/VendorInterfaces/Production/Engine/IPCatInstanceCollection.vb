' Stand-in for the vendor product catalog's collection of instances.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("A08D68E5-5EA0-4BF7-AED3-EE94643912A1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatInstanceCollection
        ReadOnly Property Count As Integer
        Function Item(ByVal lIndex As Integer) As IPCatInstance
    End Interface
End Namespace
