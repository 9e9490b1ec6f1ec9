' Stand-in for the host's IEnumSubtype interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("E93EA1BA-A9D9-4BBD-BB3F-84DA753DEBC3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumSubtype
        Function [Next](<Out> ByRef SubtypeCode As Integer) As String
        Sub Reset()
    End Interface
End Namespace
