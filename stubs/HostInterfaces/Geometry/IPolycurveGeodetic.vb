' Stand-in for the host's IPolycurveGeodetic interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("8beab58a-c527-49a6-b22c-8d6333dc0d97"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPolycurveGeodetic
        Sub DensifyGeodetic(geodeticType As esriGeodeticType, pLinearUnit As ILinearUnit, densifyMethod As esriCurveDensifyMethod, densifyParameter As Double)
    End Interface
End Namespace
