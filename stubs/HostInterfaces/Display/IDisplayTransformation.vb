' Stand-in for the host's IDisplayTransformation interface (Display).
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
    <ComImport, Guid("11A067A6-B245-4E25-93CF-36B6EF3B0720"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IDisplayTransformation
        Inherits ITransformation
        Property SpatialReference As ISpatialReference
        Property VisibleBounds As IEnvelope
        Property Bounds As IEnvelope
        ReadOnly Property FittedBounds As IEnvelope
        Property Resolution As Double
        Property ScaleRatio As Double
        Property ReferenceScale As Double
        Property Rotation As Double
        Property Units As esriUnits
        Function ToMapPoint(X As Integer, Y As Integer) As IPoint
        Sub FromMapPoint(mapPoint As IPoint, <Out> ByRef X As Integer, <Out> ByRef Y As Integer)
        Function FromPoints(pointDistance As Double) As Double
        Function ToPoints(mapDistance As Double) As Double
        Sub TransformRect(mapRect As IEnvelope, ByRef deviceRect As tagRECT, options As Integer)
        Sub TransformCoords(ByRef mapPoints As WKSPoint, ByRef devPoints As tagPOINT, numPoints As Integer, options As Integer)
        Sub SetDeviceFrame(ByRef deviceFrame As tagRECT)
        ReadOnly Property DeviceFrame As tagRECT
    End Interface
End Namespace
