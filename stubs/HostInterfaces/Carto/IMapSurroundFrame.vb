' Stand-in for the host's IMapSurroundFrame interface (Carto).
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
    <ComImport, Guid("5C871F62-2EA8-4811-9DCF-817BC4CCEBBE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMapSurroundFrame
        Property MapFrame As IMapFrame
        ReadOnly Property MapSurround As IMapSurround
    End Interface
End Namespace
