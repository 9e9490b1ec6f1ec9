' Stand-in for the host's IProjectedCoordinateSystem2 interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("a413994b-cd31-41fc-ae5e-22f40fa914ac"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProjectedCoordinateSystem2
        Inherits IProjectedCoordinateSystem
        Property LatitudeOfOrigin As Double
    End Interface
End Namespace
