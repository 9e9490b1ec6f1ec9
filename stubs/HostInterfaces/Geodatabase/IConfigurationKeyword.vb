' Stand-in for the host's IConfigurationKeyword interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("0A147D82-20E8-4B77-8EF8-930590E8C94D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConfigurationKeyword
        ReadOnly Property Name As String
        ReadOnly Property Description As String
    End Interface
End Namespace
