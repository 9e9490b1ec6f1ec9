' Stand-in for the vendor's feature builder's collection of geometries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("E33CFC7B-6F44-40E2-BDA1-6BDD4BDAAC43"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBGeometryCollection
        ReadOnly Property Count As Integer
        Sub Add(ipFBGeometry As IFBGeometry)
        Function GetFBGeometry(iIndex As Integer) As IFBGeometry
        Sub RemoveAll()
    End Interface
End Namespace
