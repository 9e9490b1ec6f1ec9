' Stand-in for the host's ITextParser interface (Display).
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
    <ComImport, Guid("313EAD7A-561C-43EE-AABD-35A2F4BA8D72"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITextParser
        Property TextSymbol As ITextSymbol
        Property [Text] As String
        Sub HasTags(hasTags As Boolean)
        Sub Reset()
        Sub [Next]()
    End Interface
End Namespace
