' Stand-in for the host's IGeometricEffect interface (Display).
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
    <ComImport, Guid("E23998A9-E112-45D0-B2B1-8444E9E51572"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometricEffect
        Function NextGeometry() As IGeometry
        Sub Reset(Geometry As IGeometry)
        ReadOnly Property OutputType(inputType As esriGeometryType) As esriGeometryType
    End Interface
End Namespace
