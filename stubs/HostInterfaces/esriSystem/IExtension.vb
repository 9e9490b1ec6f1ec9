' Stand-in for the host's IExtension interface (system library: an extension of the application).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("6D81413F-B612-4CE0-9B7C-A89014F3F9A8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExtension
        ReadOnly Property Name As String
        Sub Startup(ByRef initializationData As Object)
        Sub Shutdown()
    End Interface
End Namespace
