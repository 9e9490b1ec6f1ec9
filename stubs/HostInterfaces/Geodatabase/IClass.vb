' Stand-in for the host's IClass interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' Unlike ArcObjects IClass, this stub lacks Indexes, AddIndex and DeleteIndex.
    ''' </summary>
    <ComImport, Guid("6FFB0FBD-87E5-4397-9632-55E440FBD7A9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IClass
        ReadOnly Property Fields As IFields
        ReadOnly Property HasOID As Boolean
        ReadOnly Property OIDFieldName As String
        ReadOnly Property CLSID As UID
        ReadOnly Property EXTCLSID As UID
        ReadOnly Property Extension As Object
        ReadOnly Property ExtensionProperties As IPropertySet
        Function FindField(Name As String) As Integer
        Sub AddField(Field As IField)
        Sub DeleteField(Field As IField)
    End Interface
End Namespace
