' Stand-in for the host's IMapDocument interface (Carto).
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
    <ComImport, Guid("06CD7CD6-2BEF-472A-98CB-942892D5E862"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMapDocument
        ''' <summary>
        ''' Typed Object here, whereas the ArcObjects IMapDocument types PageLayout as IPageLayout.
        ''' </summary>
        ReadOnly Property PageLayout As Object
        ReadOnly Property ActiveView As IActiveView
        ReadOnly Property DocumentFilename As String
    End Interface
End Namespace
