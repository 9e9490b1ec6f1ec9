' Stand-in for the host's IPersist interface (esriSystem).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("0000010c-0000-0000-c000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPersist
        Sub GetClassID(<Out> ByRef pClassID As Guid)
    End Interface
End Namespace
