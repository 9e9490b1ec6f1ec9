' Stand-in for the host's IEnumIDs interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("9150A68D-DA0D-4123-B220-4C23BF7AA3D2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumIDs
        Function [Next]() As Integer
        Sub Reset()
    End Interface
End Namespace
