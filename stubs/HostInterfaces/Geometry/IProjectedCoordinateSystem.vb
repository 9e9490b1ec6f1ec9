' Stand-in for the host's IProjectedCoordinateSystem interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects' FalseEasting, FalseNorthing and ScaleFactor members.
    ''' </summary>
    <ComImport, Guid("e38f1cc7-0b67-4126-ac3d-2d14d0650295"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProjectedCoordinateSystem
        Inherits ISpatialReference
        ReadOnly Property GeographicCoordinateSystem As IGeographicCoordinateSystem
        ReadOnly Property CoordinateUnit As ILinearUnit
        ReadOnly Property Projection As IProjection
        Property CentralMeridian(inDegrees As Boolean) As Double
    End Interface
End Namespace
