' Stand-in for the host's IGPProcess interface (geoprocessor).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geoprocessor
    <ComImport, Guid("A5512FBC-16BA-4C24-B1D7-5A9C805F29D0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPProcess
        ReadOnly Property ToolName As String
        ReadOnly Property [Alias] As String
        ReadOnly Property ParameterInfo As Object
        ReadOnly Property ToolboxName As String
        ReadOnly Property ToolboxDirectory As String
    End Interface
End Namespace
