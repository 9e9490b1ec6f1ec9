' Stand-in for the vendor's product catalog's permission of a user on an entry.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("C57E0987-9847-4C26-A438-D7CFB54EC518"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatPermission
        ReadOnly Property Permission As pcatPermissionLevel
    End Interface
End Namespace
