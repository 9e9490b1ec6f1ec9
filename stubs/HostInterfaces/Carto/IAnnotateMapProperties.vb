' Stand-in for the host's IAnnotateMapProperties interface (Carto).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Carto
    <ComImport, Guid("3E55669B-08C4-44B3-8E95-7DA771AF9F18"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotateMapProperties
        Property AnnotateLayerPropertiesCollection As IAnnotateLayerPropertiesCollection
    End Interface
End Namespace
