' Stand-in for the host's IGxObjectEdit interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    ''' <summary>
    ''' Unlike ArcObjects, lacks Rename, CanRename and CanCopy.
    ''' </summary>
    <ComImport, Guid("24F3FA23-8BEF-489D-B180-D37EBDBDC874"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxObjectEdit
        Function CanDelete() As Boolean
        Sub Delete()
    End Interface
End Namespace
