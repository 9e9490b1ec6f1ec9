' Stand-in for the host's ISQLPrivilege interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' No Revoke here, unlike the host interface.
    ''' </summary>
    <ComImport, Guid("B749F8E4-76CC-4FBD-BE88-0ECD835B9280"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISQLPrivilege
        ReadOnly Property SQLPrivileges As Integer
        Sub Grant(user As String, privileges As Integer, withGrant As Boolean)
    End Interface
End Namespace
