' Stand-in for the host's ICallout interface (Display).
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
    <ComImport, Guid("F38F9D2E-68A3-4EF9-8B0B-B572743922DC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICallout
        Property AnchorPoint As IPoint
        Property LeaderTolerance As Double
    End Interface
End Namespace
