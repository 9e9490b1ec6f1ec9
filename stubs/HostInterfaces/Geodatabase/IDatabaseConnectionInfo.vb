' Stand-in for the host's IDatabaseConnectionInfo interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("5C13F632-A62E-403D-B316-DD6932DA9EDA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDatabaseConnectionInfo
        ReadOnly Property ConnectedUser As String
        ReadOnly Property ConnectedDatabase As String
    End Interface
End Namespace
