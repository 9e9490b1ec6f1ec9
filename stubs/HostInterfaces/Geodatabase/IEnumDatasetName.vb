' Stand-in for the host's IEnumDatasetName interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6657D095-A7D4-4D09-A786-8EDE0F388B68"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumDatasetName
        Function [Next]() As IDatasetName
        Sub Reset()
    End Interface
End Namespace
