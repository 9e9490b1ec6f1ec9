' Stand-in for the vendor's product catalog's permissions of users on entries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("216B260D-F376-4B79-9260-B57289B88525"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatPermissionManager
        Function GetPermissionByUserAndEntryRecursive(ipUser As ICKBUser, ipEntry As IPCatEntry) As IPCatPermission
    End Interface
End Namespace
