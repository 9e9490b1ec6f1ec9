' Stand-in for the host's IMask interface (Display).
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
    <ComImport, Guid("B97AD787-0475-4579-A0C3-5F4AA183DEFA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMask
        Property MaskStyle As esriMaskStyle
        Property MaskSize As Double
        Property MaskSymbol As IFillSymbol
    End Interface
End Namespace
