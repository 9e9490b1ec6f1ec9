' Stand-in for the host's IBoundsProperties interface (Carto).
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
    <ComImport, Guid("763433DC-9E54-4376-A6E7-71C2D6B9E719"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBoundsProperties
        Property FixedAspectRatio As Boolean
        ReadOnly Property FixedSize As Boolean
    End Interface
End Namespace
