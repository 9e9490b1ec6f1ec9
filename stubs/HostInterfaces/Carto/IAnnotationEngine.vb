' Stand-in for the host's IAnnotationEngine interface (Carto).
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
    <ComImport, Guid("699839AC-8D06-42AD-9A93-A299B28B950A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnotationEngine
        ReadOnly Property Name As String
        ReadOnly Property FeatureLayerPropertiesID As UID
    End Interface
End Namespace
