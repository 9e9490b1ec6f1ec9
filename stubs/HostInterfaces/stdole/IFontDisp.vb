' Stand-in for the host's IFontDisp interface (OLE standard types).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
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

Namespace stdole
    ''' <summary>
    ''' stdole's IFontDisp is an empty dispatch interface; this stub declares the font properties
    ''' directly.
    ''' </summary>
    <ComImport, Guid("06E34A92-33EA-4504-AAC7-03E894DF692C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFontDisp
        Property Name As String
        Property Size As Decimal
        Property Bold As Boolean
        Property Italic As Boolean
        Property Underline As Boolean
    End Interface
End Namespace
