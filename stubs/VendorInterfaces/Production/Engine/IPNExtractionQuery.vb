' Stand-in for the vendor's production (replication) environment's extraction query of a catalog entry and a class version dataset.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("8322B2D6-2FB9-4EEB-A5A6-C73268978822"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNExtractionQuery
        ReadOnly Property ClassVersionDataset As IPCatClassVersionDatasetRelationship
        ReadOnly Property SQLStatement As IPLTSSQLStatement
    End Interface
End Namespace
