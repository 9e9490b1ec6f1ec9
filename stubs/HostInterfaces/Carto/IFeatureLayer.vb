' Stand-in for the host's IFeatureLayer interface (Carto).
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
    <ComImport, Guid("40A9E885-5533-11d0-98BE-00805F7CED21"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFeatureLayer
        Inherits ILayer
        Shadows Property Name As String
        Shadows Property Visible As Boolean
        Property FeatureClass As IFeatureClass
        Property DataSourceType As String
        Property DisplayField As String
        Property Selectable As Boolean
        Property ScaleSymbols As Boolean
        Function Search(QueryFilter As IQueryFilter, Recycling As Boolean) As IFeatureCursor
    End Interface
End Namespace
