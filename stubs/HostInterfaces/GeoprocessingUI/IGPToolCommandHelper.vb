' Stand-in for the host's IGPToolCommandHelper interface (GeoprocessingUI).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Editor
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports stdole

Namespace ESRI.ArcGIS.GeoprocessingUI
    ''' <summary>
    ''' Empty here, unlike the public interface, which sets and invokes tools.
    ''' </summary>
    <ComImport, Guid("08342FD8-677B-4F29-8070-DE5BA88C7F27"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPToolCommandHelper
    End Interface
End Namespace
