' Stand-in for the host's IEnumRelationshipClass interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("B3481783-1496-4B06-8B1C-A34F2879DAFB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEnumRelationshipClass
        Function [Next]() As IRelationshipClass
        Sub Reset()
    End Interface
End Namespace
