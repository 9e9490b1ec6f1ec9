' Stand-in for the host's IQueryFilterDefinition3 interface (geodatabase): a clause put before the field list (e.g. DISTINCT).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("E22BDB87-8EE0-4079-ADA6-824511329866"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryFilterDefinition3
        Property PrefixClause As String
    End Interface
End Namespace
