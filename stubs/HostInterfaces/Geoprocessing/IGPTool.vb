' Stand-in for the host's IGPTool interface (geoprocessing): a tool of a toolbox.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("6C0B2B6E-6F71-4E55-9B8E-3D0B34A3E0C2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPTool
        ReadOnly Property Name As String
        ReadOnly Property DisplayName As String
        ReadOnly Property Description As String
        ReadOnly Property HelpFile As String
        ReadOnly Property HelpContext As Integer
    End Interface
End Namespace
