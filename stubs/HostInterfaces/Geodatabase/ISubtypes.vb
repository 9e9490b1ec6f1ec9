' Stand-in for the host's ISubtypes interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8E2C84F6-1B2B-4648-97F9-A31FA8C35EEC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISubtypes
        ReadOnly Property HasSubtype As Boolean
        Property DefaultSubtypeCode As Integer
        Property DefaultValue(SubtypeCode As Integer, FieldName As String) As Object
        Property Domain(SubtypeCode As Integer, FieldName As String) As IDomain
        Property SubtypeFieldName As String
        ReadOnly Property SubtypeFieldIndex As Integer
        ReadOnly Property SubtypeName(SubtypeCode As Integer) As String
        ReadOnly Property Subtypes As IEnumSubtype
        Sub AddSubtype(SubtypeCode As Integer, SubtypeName As String)
        Sub DeleteSubtype(SubtypeCode As Integer)
    End Interface
End Namespace
