' Stand-in for the host's ITextElement interface (Carto).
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
    <ComImport, Guid("2546460F-581C-4B4F-A557-8579FF00D019"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextElement
        Inherits IElement
        Property [Text] As String
        Property Symbol As ITextSymbol
        Property ScaleText As Boolean
    End Interface
End Namespace
