' Stand-in for the host's IRowChanges interface (geodatabase): which values of a row were changed since it was fetched or stored.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("3d0d535d-57e8-4f18-ab03-15fdbfdf9b10"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRowChanges
        ReadOnly Property ValueChanged(Index As Integer) As Boolean
    End Interface
End Namespace
