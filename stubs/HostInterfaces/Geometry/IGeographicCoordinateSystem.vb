' Stand-in for the host's IGeographicCoordinateSystem interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("322192a7-7767-4a90-83cd-13b4261a200c"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeographicCoordinateSystem
        Inherits ISpatialReference
        ReadOnly Property CoordinateUnit As IAngularUnit
        ReadOnly Property Datum As IDatum
    End Interface
End Namespace
