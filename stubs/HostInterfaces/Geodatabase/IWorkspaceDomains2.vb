' Stand-in for the host's IWorkspaceDomains2 interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("45663767-25B0-4DF2-B820-2677FB9FF746"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceDomains2
        Inherits IWorkspaceDomains
        Sub AlterDomain(Domain As IDomain)
    End Interface
End Namespace
