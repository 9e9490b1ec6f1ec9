' Stand-in for the host's IDoubleFillScaleBar interface (Carto).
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
    <ComImport, Guid("12315F62-AF36-4CD1-B8E6-4B507687C735"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDoubleFillScaleBar
        Property FillSymbol1 As IFillSymbol
        Property FillSymbol2 As IFillSymbol
    End Interface
End Namespace
