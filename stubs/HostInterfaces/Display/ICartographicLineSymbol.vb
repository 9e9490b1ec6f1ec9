' Stand-in for the host's ICartographicLineSymbol interface (Display).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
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

Namespace ESRI.ArcGIS.Display
    <ComImport, Guid("5D1CC98B-9BBB-4ACC-9904-0BE8B17D74AB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICartographicLineSymbol
        Inherits ILineSymbol
        Shadows Property Color As IColor
        Shadows Property Width As Double
        Property Cap As esriLineCapStyle
        Property Join As esriLineJoinStyle
        Property MiterLimit As Double
    End Interface
End Namespace
