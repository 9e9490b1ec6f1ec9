' Stand-in for the host's IGPName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("DBC1587A-CAD5-4F5E-A493-084A3AF302F3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPName
        Property Name As String
        Property DisplayName As String
        Property Category As String
        Property Description As String
        Property Factory As ESRI.ArcGIS.Geoprocessing.IGPFunctionFactory
    End Interface
End Namespace
