' Stand-in for the vendor product catalog's list of PCat instances (the charts a process works on).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("B74398CA-91CE-452C-81B5-29510AB472A5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatInstanceList
        ReadOnly Property Count As Integer
        Property Capacity As Integer
        Function Item(ByVal iIndex As Integer) As IPCatInstance
        Sub Add(ByVal pPCatInstance As IPCatInstance)
        Sub Clear()
        Function ContainsPath(ByVal sPath As String) As Boolean
    End Interface
End Namespace
