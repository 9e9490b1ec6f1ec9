' Stand-in for the host's IAppDisplay interface (Display).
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
    <ComImport, Guid("E7C11F3E-BBAD-4592-9B52-23ABFA1817EC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IAppDisplay
        ReadOnly Property DisplayTransformation As IDisplayTransformation
        ReadOnly Property FocusScreen As IScreenDisplay
        Sub RefreshDisplay()
    End Interface
End Namespace
