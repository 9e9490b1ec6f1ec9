' Stand-in for the vendor's production (replication) environment's collection of class version queries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("BB48BBE7-0AEB-45A7-A564-136F9CA8A37B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNClassVersionQueryCollection
        ReadOnly Property Count As Integer
        Function Item(lIndex As Integer) As IPNQuery
    End Interface
End Namespace
