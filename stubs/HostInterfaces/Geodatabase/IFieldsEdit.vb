' Stand-in for the host's IFieldsEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("56513CEF-F28D-4C2C-AE30-59F071E54155"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFieldsEdit
        WriteOnly Property FieldCount_2 As Integer
        WriteOnly Property Field_2(Index As Integer) As IField
        Sub AddField(Field As IField)
        Sub DeleteField(Field As IField)
        Sub DeleteAllFields()
    End Interface
End Namespace
