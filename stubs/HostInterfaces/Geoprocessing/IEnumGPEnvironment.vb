' Stand-in for the host's IEnumGPEnvironment interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("7C2FD3FA-3921-432E-BA89-82818F65511C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumGPEnvironment
        Function [Next]() As IGPEnvironment
        Sub Reset()
    End Interface
End Namespace
