' Stand-in for the host's IHookHelper interface (Controls).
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
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Controls
    <ComImport, Guid("31F53E8B-7CBA-4C82-8297-F3EE2B4A66B6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IHookHelper
        ''' <summary>
        ''' Typed IApplication here; ArcObjects types Hook as Object.
        ''' </summary>
        Property Hook As IApplication
        ReadOnly Property ActiveView As IActiveView
    End Interface
End Namespace
