' Stand-in for the vendor framework's IPDEnvironment interface (the production database environment component).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("FA4C92A2-91C7-4114-9A10-DC6AA8A47969"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPDEnvironment

        ReadOnly Property CDRInstanceManager As ICDRInstanceManager
    End Interface
End Namespace
