' Stand-in for the vendor framework's IQueryBuilderDialog interface (a where clause written for a table).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Desktop
    <ComImport, Guid("E1E8FB7A-C1A2-4BC9-B678-90DF12DB382F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryBuilderDialog
        Property WhereClause As String
        ReadOnly Property WasCanceled As Boolean
        Sub SelectRows(ipTable As ITable, hWndParent As System.IntPtr)
    End Interface
End Namespace
