' Stand-in for the host's IGroupLayer interface (Carto).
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
    ''' <summary>
    ''' Declares only Add and Clear, while the ArcObjects IGroupLayer also has Delete and Expanded.
    ''' </summary>
    <ComImport, Guid("4806461F-B633-4C7A-8557-C5418E7E9036"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGroupLayer
        Inherits ILayer
        Sub Add(Layer As ILayer)
        Sub Clear()
    End Interface
End Namespace
