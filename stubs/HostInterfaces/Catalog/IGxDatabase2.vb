' Stand-in for the host's IGxDatabase2 interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    <ComImport, Guid("FBDDF46C-773E-44CF-AEAE-9850A5FE7260"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxDatabase2
        Inherits IGxDatabase
        ReadOnly Property IsConnected As Boolean
        Sub Connect()
        Sub Disconnect()
    End Interface
End Namespace
