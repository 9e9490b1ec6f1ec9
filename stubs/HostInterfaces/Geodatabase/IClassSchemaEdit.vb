' Stand-in for the host's IClassSchemaEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' This stub lacks AlterClassExtensionCLSID and AlterInstanceCLSID, which the library declares.
    ''' </summary>
    <ComImport, Guid("EB9EB598-1F53-4042-987D-5BBC10E53FE8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IClassSchemaEdit
        Sub RegisterAsObjectClass(OIDFieldName As String, ConfigKeyword As String)
        Sub AlterAliasName(Name As String)
        Sub AlterFieldAliasName(FieldName As String, AliasName As String)
        Sub AlterDomain(FieldName As String, Domain As IDomain)
        Sub AlterDefaultValue(FieldName As String, Value As Object)
    End Interface
End Namespace
