' Stand-in for the host's IPropertySupport interface (Carto).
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
    <ComImport, Guid("4C172148-D9FB-48FA-9B90-3861BC6ED245"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPropertySupport
        Function Applies(pUnk As Object) As Boolean
        Function Apply(newObject As Object) As Object
        Function CanApply(pUnk As Object) As Boolean
        ReadOnly Property Current(pUnk As Object) As Object
    End Interface
End Namespace
