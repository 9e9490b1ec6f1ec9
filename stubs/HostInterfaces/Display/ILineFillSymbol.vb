' Stand-in for the host's ILineFillSymbol interface (Display).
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
    <ComImport, Guid("354ACFDC-314E-4FA2-9FB8-A15ED2A8D35C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILineFillSymbol
        Inherits IFillSymbol
        Shadows Property Color As IColor
        Shadows Property Outline As ILineSymbol
        Property Angle As Double
        Property Offset As Double
        Property Separation As Double
        Property LineSymbol As ILineSymbol
    End Interface
End Namespace
