' Stand-in for the vendor's production (replication) environment's extraction queries of catalog entries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("422F7D85-DD3A-4264-9739-E309B08605B4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNExtractionQueryManager
        Function GetExtractionQueriesByEntry(ipEntry As Object) As IPNExtractionQueryCollection
    End Interface
End Namespace
