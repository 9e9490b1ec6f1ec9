' Stand-in for the host's ISimpleFillSymbol interface (Display).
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
    <ComImport, Guid("4D39B019-8ED5-4E8E-9F27-6C137C0E973B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISimpleFillSymbol
        Inherits IFillSymbol
        Shadows Property Color As IColor
        Shadows Property Outline As ILineSymbol
        Property Style As esriSimpleFillStyle
    End Interface
End Namespace
