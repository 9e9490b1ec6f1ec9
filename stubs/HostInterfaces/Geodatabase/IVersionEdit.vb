' Stand-in for the host's IVersionEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    ''' <summary>
    ''' Lacks the host's Reconcile2 and its common-ancestor version.
    ''' </summary>
    <ComImport, Guid("6F6C3AC9-8029-4C3A-85ED-C7AD3A0FFC71"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionEdit
        ReadOnly Property ReconcileVersion As IVersion
        Function Reconcile(VersionName As String) As Boolean
        Function CanPost() As Boolean
        Sub Post(VersionName As String)
    End Interface
End Namespace
