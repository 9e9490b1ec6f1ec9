' Stand-in for the vendor framework's IPDEvents_Event interface (the production database environment's events).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("173AE09E-467A-4416-8F88-FCA155ED166B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPDEvents_Event
        Event OnPDWorkspaceChanged As IPDEvents_OnPDWorkspaceChangedEventHandler
    End Interface
End Namespace
