' Stand-in for the host's ILookupSymbol interface (Carto).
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
    <ComImport, Guid("BBDB2A51-5EEB-4FB7-B4D1-A2B3028DD0B3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ILookupSymbol
        Function LookupSymbol(firstPass As Boolean, Feature As IFeature) As ISymbol
        Sub ResetLookupSymbol(Symbol As ISymbol)
    End Interface
End Namespace
