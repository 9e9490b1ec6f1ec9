' Stand-in for the host's IEnumGPName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("C64D6520-F6D9-4D32-A78A-CF7C344A9C23"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumGPName
        Function [Next]() As IGPName
        Sub Reset()
    End Interface
End Namespace
