' Stand-in for the host's IConvertAnnotationElement interface (Carto).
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
    <ComImport, Guid("EBF0BC30-E532-47E8-AB62-0EA9257FC2CE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConvertAnnotationElement
        Sub ConvertAnnotationElement(annotationFeature As IAnnotationFeature, display As IDisplay)
    End Interface
End Namespace
