' Stand-in for the host's IEnumGxObject interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    <ComImport, Guid("7C5A6CFE-21FD-4DB0-93DB-4DDDC5F0825F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumGxObject
        Function [Next]() As IGxObject
        Sub Reset()
    End Interface
End Namespace
