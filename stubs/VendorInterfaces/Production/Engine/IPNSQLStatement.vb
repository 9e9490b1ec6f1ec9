' Stand-in for the vendor's production (replication) environment's SQL statement of an extraction.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("ED6EEF05-641A-4367-BB99-5289AFEA75E4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNSQLStatement
        ReadOnly Property SQLStatement As IPLTSSQLStatement
    End Interface
End Namespace
