' Stand-in for the host's ITextMargins interface (Display).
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
    <ComImport, Guid("36FBE69F-DA84-4B47-B910-7989D70A2DD9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextMargins
        Property LeftMargin As Double
        Property TopMargin As Double
        Property RightMargin As Double
        Property BottomMargin As Double
        Sub PutMargins(Left As Double, Top As Double, Right As Double, Bottom As Double)
        Sub QueryMargins(<Out> ByRef Left As Double, <Out> ByRef Top As Double, <Out> ByRef Right As Double, <Out> ByRef Bottom As Double)
    End Interface
End Namespace
