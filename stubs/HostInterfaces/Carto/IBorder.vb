' Stand-in for the host's IBorder interface (Carto).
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
    <ComImport, Guid("1B96E51A-7252-46F3-B062-F914E1D8188B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBorder
        Property Name As String
        Property Gap As Double
        Sub QueryBounds(Display As IDisplay, Shape As IGeometry, Bounds As IEnvelope)
    End Interface
End Namespace
