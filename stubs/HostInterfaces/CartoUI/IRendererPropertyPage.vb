' Stand-in for the host's IRendererPropertyPage interface (CartoUI).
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
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.CartoUI
    <ComImport, Guid("A48EF796-FBEA-4475-B31D-75639E867FD9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRendererPropertyPage
        Function CanEdit(obj As IFeatureRenderer) As Boolean
        ReadOnly Property ClassID As UID
        ReadOnly Property Description As String
        ReadOnly Property Name As String
        ReadOnly Property PreviewImage As Integer
        ReadOnly Property RendererClassID As UID
        ReadOnly Property [Type] As String
    End Interface
End Namespace
