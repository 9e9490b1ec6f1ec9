' Stand-in for the vendor's production (replication) environment's utilities (the extraction SQL of a class version dataset for an entry).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("D0AE3E5D-1187-4BDC-BCB5-234CC73825D7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNUtils
        Function GetSQLStatement(ipClassVersionDataset As IPCatClassVersionDatasetRelationship, ipEntry As IPCatEntry) As IPNSQLStatement
    End Interface
End Namespace
