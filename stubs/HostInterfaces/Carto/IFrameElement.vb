' Stand-in for the host's IFrameElement interface (Carto).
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
    ''' Lacks IsEmpty and Thumbnail, which the ArcObjects IFrameElement also declares.
    ''' </summary>
    <ComImport, Guid("D27728D6-3B90-49CE-91DE-FE1C4D827AFB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFrameElement
        ReadOnly Property [Object] As Object
        Property Border As IBorder
        Property Background As IBackground
        Property DraftMode As Boolean
    End Interface
End Namespace
