' Stand-in for the vendor's production (replication) environment's extraction queries of class versions.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("4820CC25-13D2-46B2-ACCA-EB41E726E76D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNClassVersionQueryManager
        Function GetClassVersionQueriesByClassVersion(ipClassVersion As IPCatClassVersion) As IPNClassVersionQueryCollection
    End Interface
End Namespace
