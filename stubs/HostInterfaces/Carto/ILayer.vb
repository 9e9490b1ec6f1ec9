' Stand-in for the host's ILayer interface (Carto).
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
    ''' Lacks members of the ArcObjects ILayer, such as TipText and SupportedDrawPhases.
    ''' </summary>
    <ComImport, Guid("1C4ED7B8-7438-46EE-9A53-72679E884461"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILayer
        Property Name As String
        Property Visible As Boolean
        ReadOnly Property Valid As Boolean
        Property AreaOfInterest As IEnvelope
        Property SpatialReference As ISpatialReference
        Property MinimumScale As Double
        Property MaximumScale As Double
        Property ShowTips As Boolean
        Property Cached As Boolean
        Sub Draw(DrawPhase As esriDrawPhase, Display As IDisplay, TrackCancel As ITrackCancel)
    End Interface
End Namespace
