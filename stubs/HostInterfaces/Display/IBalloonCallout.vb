' Stand-in for the host's IBalloonCallout interface (Display).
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
    <ComImport, Guid("D72A92C4-41C7-4687-B284-00ABA4F9B9C9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBalloonCallout
        Inherits ICallout
        Property Symbol As IFillSymbol
        Property Style As esriBalloonCalloutStyle
    End Interface
End Namespace
