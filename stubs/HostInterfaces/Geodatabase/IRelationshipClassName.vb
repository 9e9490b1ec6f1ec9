' Stand-in for the host's IRelationshipClassName interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8105d1e1-3dd7-44ec-99d0-448d030ce01f"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRelationshipClassName
        ReadOnly Property IsAttributed As Boolean
    End Interface
End Namespace
