' Stand-in for the host's IVersionInfo interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6DA625A3-F220-4D61-8198-9154791CBED0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionInfo
        ReadOnly Property VersionName As String
        ReadOnly Property Description As String
        ReadOnly Property Access As esriVersionAccess
        ReadOnly Property Created As Object
        ReadOnly Property Modified As Object
        ReadOnly Property Parent As IVersionInfo
        ReadOnly Property Children As IEnumVersionInfo
        Function IsOwner() As Boolean
    End Interface
End Namespace
