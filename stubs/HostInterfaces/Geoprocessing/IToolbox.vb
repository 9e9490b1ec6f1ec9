' Stand-in for the host's IToolbox interface (geoprocessing): a toolbox and its tools.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("22F3D88D-3E03-485D-A909-31BD3BE9F661"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IToolbox
        Function OpenTool(Name As String) As IGPTool
    End Interface
End Namespace
