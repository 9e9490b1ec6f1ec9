' Stand-in for the host's IMarkerSymbol interface (Display).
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
    <ComImport, Guid("A3699C44-F11E-4D37-A6BC-4C7ED18A83CA"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IMarkerSymbol
        Property Size As Double
        Property Color As IColor
        Property Angle As Double
        Property XOffset As Double
        Property YOffset As Double
    End Interface
End Namespace
