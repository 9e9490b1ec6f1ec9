' Stand-in for the host's IGPSystemToolboxLocation interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("4818A1EA-D8FC-4E16-ACA3-0F0F0B43026A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPSystemToolboxLocation
        Property PathName As String
    End Interface
End Namespace
