' Stand-in for the host's IConstructGeodetic interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("dacc0620-7869-4b08-8c50-0052ad9d81c2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructGeodetic
        Sub ConstructGeodeticLineFromPoints(geodeticType As esriGeodeticType, fromPoint As IPoint, toPoint As IPoint, pLinearUnit As ILinearUnit, densifyMethod As esriCurveDensifyMethod, densifyParameter As Double)
    End Interface
End Namespace
