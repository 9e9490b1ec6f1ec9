' Stand-in for the host's IEnumConfigurationKeyword interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("9AF3BE5D-6FE5-4B58-AC5F-3E954CBF6ACD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumConfigurationKeyword
        Function [Next]() As IConfigurationKeyword
        Sub Reset()
    End Interface
End Namespace
