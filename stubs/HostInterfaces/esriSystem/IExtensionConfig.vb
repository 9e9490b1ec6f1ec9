' Stand-in for the host's IExtensionConfig interface (system library: the enabled state of an extension).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("5A0BD4B7-CE54-4CA2-B62E-4D651E0BA35D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IExtensionConfig
        ReadOnly Property ProductName As String
        ReadOnly Property Description As String
        Property State As esriExtensionState
    End Interface
End Namespace
