' Stand-in for the host's ILineCallout interface (Display).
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
    <ComImport, Guid("7365979C-2607-43B8-AB6F-84012A2E1C2C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILineCallout
        Inherits ICallout
        Property LeaderLine As ILineSymbol
        Property Style As esriLineCalloutStyle
        Property Gap As Double
        Property AccentBar As ILineSymbol
        Property Border As IFillSymbol
    End Interface
End Namespace
