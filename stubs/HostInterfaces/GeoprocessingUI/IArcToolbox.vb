' Stand-in for the host's IArcToolbox interface (GeoprocessingUI: the toolboxes of the application).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geoprocessing
Namespace ESRI.ArcGIS.GeoprocessingUI
    <ComImport, Guid("7B9BD3D0-D746-4367-A2D0-E8D7C79DA273"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IArcToolbox
        Function GetToolbyNameString(Name As String) As IGPTool
    End Interface
End Namespace
