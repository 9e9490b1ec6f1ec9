' Stand-in for the host's ISpatialReferenceFactory interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Lacks ArcObjects members such as CreateDatum, CreateSpheroid and
    ''' CreateESRISpatialReferenceFromPRJFile.
    ''' </summary>
    <ComImport, Guid("3c219b04-a80e-436a-af4d-5b3b0b5e8bde"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ISpatialReferenceFactory
        Function CreateGeographicCoordinateSystem(gcsType As Integer) As IGeographicCoordinateSystem
        Function CreateProjectedCoordinateSystem(pcsType As Integer) As IProjectedCoordinateSystem
        Function CreateUnit(unitType As Integer) As IUnit
        Function CreateProjection(projectionType As Integer) As IProjection
        Function CreateParameter(parameterType As Integer) As IParameter
    End Interface
End Namespace
