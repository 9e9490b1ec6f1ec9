' Stand-in for the host's IEditLayers interface (Editor).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Editor
    <ComImport, Guid("0B06A8FA-559B-4045-B4F0-731F5FE55891"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditLayers
        ReadOnly Property CurrentLayer As IFeatureLayer
        ReadOnly Property CurrentSubtype As Integer
        Function IsEditable(Layer As IFeatureLayer) As Boolean
        Sub SetCurrentLayer(Layer As IFeatureLayer, Subtype As Integer)
    End Interface
End Namespace
