' Stand-in for the host's IGxFolder interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    <ComImport, Guid("4D08A232-6C2F-4663-A2AA-3910C2DC6C16"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxFolder
    End Interface
End Namespace
