' Stand-in for the host's IEnumVersionInfo interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("BD2BA65A-9529-4FD4-AEF5-32A575DF3AAC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumVersionInfo
        Function [Next]() As IVersionInfo
        Sub Reset()
    End Interface
End Namespace
