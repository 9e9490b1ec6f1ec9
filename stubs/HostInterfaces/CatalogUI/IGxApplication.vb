' Stand-in for the host's IGxApplication interface (catalog UI): the catalog application's selection.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.CatalogUI
    <ComImport, Guid("3A0D9C1E-4F8B-4E62-9D27-B6C1A5E0F493"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxApplication
        ReadOnly Property SelectedObject As IGxObject
        ReadOnly Property Location As IGxObject
    End Interface
End Namespace
