' Stand-in for the host's IAnnoClass interface (Carto).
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
    <ComImport, Guid("F88252C3-E1B6-48B8-9426-EE9187DE99A4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAnnoClass
        ReadOnly Property FeatureIDFieldIndex As Integer
    End Interface
End Namespace
