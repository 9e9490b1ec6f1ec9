' Stand-in for the host's IDataLayer interface (Carto).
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
    ''' Empty here, though ArcObjects IDataLayer declares members such as Connect and
    ''' DataSourceName.
    ''' </summary>
    <ComImport, Guid("257BAB3E-83B7-46D3-9DEC-BC949A079F96"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDataLayer
    End Interface
End Namespace
