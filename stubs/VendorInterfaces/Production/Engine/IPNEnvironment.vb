' Stand-in for the vendor framework's IPNEnvironment interface (the production (replication) environment component).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("3CE8E0B9-65E1-4875-9852-EAC33379513B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPNEnvironment
        ReadOnly Property PNClassVersionQueryManager As IPNClassVersionQueryManager
        ReadOnly Property PNExtractionQueryManager As IPNExtractionQueryManager
    End Interface
End Namespace
