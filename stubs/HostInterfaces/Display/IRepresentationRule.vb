' Stand-in for the host's IRepresentationRule interface (Display).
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
    ''' <summary>
    ''' Declares no members, unlike ArcObjects, where a rule exposes its symbol layers.
    ''' </summary>
    <ComImport, Guid("DDC4ED45-96BA-4A7E-859D-D0A5C4F8D2FA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRepresentationRule
    End Interface
End Namespace
