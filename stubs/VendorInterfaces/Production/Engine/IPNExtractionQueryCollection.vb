' Stand-in for the vendor's production (replication) environment's collection of extraction queries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("CC3D4C78-534B-4E35-9BF4-7EB8B083159C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNExtractionQueryCollection
        ReadOnly Property Count As Integer
        Function Item(lIndex As Integer) As IPNExtractionQuery
    End Interface
End Namespace
