' Stand-in for the host's ISymbol interface (Display).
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
    <ComImport, Guid("9B8D609E-0C88-4D31-B654-D6EFEF06864F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISymbol
        Property ROP2 As esriRasterOpCode
        Sub SetupDC(hDC As Integer, transformation As ITransformation)
        Sub ResetDC()
        Sub Draw(Geometry As IGeometry)
        Sub QueryBoundary(hDC As Integer, displayTransform As ITransformation, Geometry As IGeometry, boundary As IPolygon)
    End Interface
End Namespace
