' Stand-in for the host's IGPEnvironmentManager interface (geoprocessing).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Catalog

Namespace ESRI.ArcGIS.Geoprocessing
    <ComImport, Guid("5FD1D8B9-2D5F-4176-9445-004E572C0786"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPEnvironmentManager
        Function GetEnvironments() As IArray
        Function GetLocalEnvironments() As IArray
    End Interface
End Namespace
