' Stand-in for the host's IGPParameter3 interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("71C10E75-5387-4E9C-B05A-72B425368102"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPParameter3
        Inherits IGPParameter
    End Interface
End Namespace
