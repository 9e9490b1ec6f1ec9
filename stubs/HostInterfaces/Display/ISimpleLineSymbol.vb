' Stand-in for the host's ISimpleLineSymbol interface (Display).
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
    <ComImport, Guid("34EA0C8B-BE85-498F-914F-798ED96FA736"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISimpleLineSymbol
        Inherits ILineSymbol
        Shadows Property Color As IColor
        Shadows Property Width As Double
        Property Style As esriSimpleLineStyle
    End Interface
End Namespace
