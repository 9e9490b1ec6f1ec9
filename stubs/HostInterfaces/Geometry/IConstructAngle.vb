' Stand-in for the host's IConstructAngle interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("836a0f14-ab7f-4829-bebe-9ae1d0401a3b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IConstructAngle
        Function ConstructThreePoint(from As IPoint, through As IPoint, toPoint As IPoint) As Double
    End Interface
End Namespace
