' Stand-in for the host's IGxDatabase interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    <ComImport, Guid("ACFEF302-59D6-4A9D-AB4D-034E7EB7167D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxDatabase
        ReadOnly Property Workspace As IWorkspace
        ReadOnly Property IsRemoteDatabase As Boolean
    End Interface
End Namespace
