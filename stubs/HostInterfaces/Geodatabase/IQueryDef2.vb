' Stand-in for the host's IQueryDef2 interface (geodatabase).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("63a12e97-9c8f-4dc7-bb09-c31514f151f4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IQueryDef2
        Inherits IQueryDef
        Function Evaluate2(Recycling As Boolean) As ICursor
    End Interface
End Namespace
