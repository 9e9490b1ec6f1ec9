' Stand-in for the host's IGPReplicaOptions interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("623C71E1-898F-42FD-B866-DCA7A81649C1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPReplicaOptions
        Property AccessType As esriReplicaAccessType
        Property RegisterReplicaOnly As Boolean
    End Interface
End Namespace
