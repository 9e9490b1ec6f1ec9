' Stand-in for the host's IRow interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("BF3C0FC7-2549-49B8-ABC4-6BECBA506319"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRow
        Inherits IRowBuffer
        ReadOnly Property HasOID As Boolean
        ReadOnly Property OID As Integer
        ReadOnly Property Table As ITable
        Sub Store()
        Sub Delete()
    End Interface
End Namespace
