' Stand-in for the host's IDocumentDatasets interface (ArcMapUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.ArcMapUI
    <ComImport, Guid("522E845F-4E79-4A3C-B8F5-8DC1C18A3387"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDocumentDatasets
        ReadOnly Property Datasets As IEnumDataset
    End Interface
End Namespace
