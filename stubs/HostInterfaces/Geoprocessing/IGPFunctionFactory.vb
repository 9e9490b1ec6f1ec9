' Stand-in for the host's IGPFunctionFactory interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("8C596C53-A135-43AF-AA26-CBB65EA3A60A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPFunctionFactory
        ReadOnly Property CLSID As UID
        ReadOnly Property Name As String
        ReadOnly Property [Alias] As String
        Function GetFunction(Name As String) As IGPFunction
        Function GetFunctionName(Name As String) As IGPName
        Function GetFunctionNames() As IEnumGPName
        Function GetFunctionEnvironments() As IEnumGPEnvironment
    End Interface
End Namespace
