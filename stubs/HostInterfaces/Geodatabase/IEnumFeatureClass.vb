' Stand-in for the host's IEnumFeatureClass interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("CDEB07A4-C141-49E6-A75B-4A1E9651D2AE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumFeatureClass
        Function [Next]() As IFeatureClass
        Sub Reset()
    End Interface
End Namespace
