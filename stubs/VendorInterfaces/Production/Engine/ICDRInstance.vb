' Stand-in for the vendor framework's ICDRInstance interface (a product instance maintained in a production database).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("F5C6C8EA-53E9-493B-B5D8-F38A0BA58691"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICDRInstance
        ReadOnly Property PCatInstance As IPCatInstance
    End Interface
End Namespace
