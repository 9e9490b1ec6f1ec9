' Stand-in for the host's IVersion interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("626B03AE-96C1-45B2-A556-BBFE9E6A8E23"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersion
        Property VersionName As String
        Property Description As String
        Property Access As esriVersionAccess
        ReadOnly Property VersionInfo As IVersionInfo
        Function CreateVersion(newName As String) As IVersion
        Function HasParent() As Boolean
        Sub Delete()
    End Interface
End Namespace
