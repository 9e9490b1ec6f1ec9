' Stand-in for the vendor's production (replication) environment's extraction query of a class version dataset.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("D78823EC-9E18-44B6-8E1A-9AB901BE1F63"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNQuery
        ReadOnly Property ClassVersionDataset As IPCatClassVersionDatasetRelationship
        ReadOnly Property SQLStatement As IPLTSSQLStatement
    End Interface
End Namespace
