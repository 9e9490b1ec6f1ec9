' Stand-in for the host's IDataElement interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Catalog
Imports ESRI.ArcGIS.Geoprocessing

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("84F335CD-64AA-4F13-9A39-73A9581857C7"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDataElement
        Property Name As String
        Property CatalogPath As String
        Property Type As String
    End Interface
End Namespace
