' Stand-in for the host's ISettingsInRegistry interface (system library): an object's settings kept for the current user.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("D16564F5-08D4-4D05-A8BE-E10CFD643054"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISettingsInRegistry
        Sub StoreForCurrentUser(ByVal Key As String)
        Sub RestoreForCurrentUser(ByVal Key As String)
    End Interface
End Namespace
