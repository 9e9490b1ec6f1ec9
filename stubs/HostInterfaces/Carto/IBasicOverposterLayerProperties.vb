' Stand-in for the host's IBasicOverposterLayerProperties interface (Carto).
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
    ''' <summary>
    ''' Empty here, though ArcObjects IBasicOverposterLayerProperties declares members such as
    ''' LineLabelPosition.
    ''' </summary>
    <ComImport, Guid("9BA58973-94C2-4FEB-81D5-C9B0242DAF7C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBasicOverposterLayerProperties
    End Interface
End Namespace
