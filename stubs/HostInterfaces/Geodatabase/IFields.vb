' Stand-in for the host's IFields interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("B4480037-6CBD-4D2E-ADE8-873611135FCE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFields
        ReadOnly Property FieldCount As Integer
        ReadOnly Property Field(Index As Integer) As IField
        Function FindField(Name As String) As Integer
        Function FindFieldByAliasName(Name As String) As Integer
    End Interface
End Namespace
