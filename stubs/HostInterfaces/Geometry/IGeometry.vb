' Stand-in for the host's IGeometry interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    ''' <summary>
    ''' Unlike the host's IGeometry, this stub declares no SnapToSpatialReference or
    ''' GeoNormalizeFromLongitude.
    ''' </summary>
    <ComImport, Guid("12d9b7f5-631e-46a5-9f8e-f6474d7909ac"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGeometry
        ReadOnly Property GeometryType As esriGeometryType
        ReadOnly Property Dimension As esriGeometryDimension
        Property SpatialReference As ISpatialReference
        ReadOnly Property IsEmpty As Boolean
        Sub SetEmpty()
        Sub QueryEnvelope(outEnvelope As IEnvelope)
        ReadOnly Property Envelope As IEnvelope
        Sub Project(newReferenceSystem As ISpatialReference)
        Sub GeoNormalize()
    End Interface
End Namespace
