' Stand-in for the host's ITextBackground interface (Display).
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
    ''' Empty here, unlike the ArcObjects interface, which declares members.
    ''' </summary>
    <ComImport, Guid("008A77ED-F729-47E9-8F78-9A32BB00D7A1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextBackground
    End Interface
End Namespace
