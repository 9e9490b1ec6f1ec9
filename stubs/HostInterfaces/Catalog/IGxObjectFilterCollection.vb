' Stand-in for the host's IGxObjectFilterCollection interface (catalog).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.Catalog
    <ComImport, Guid("3075B1FC-81C3-48C4-834D-D23EA4F32C0D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGxObjectFilterCollection
        Sub AddFilter(filter As IGxObjectFilter, [default] As Boolean)
        Sub RemoveAllFilters()
    End Interface
End Namespace
