' Stand-in for the vendor's feature builder's function utilities (geodesic circles, buffered segments, arcs, azimuth intersections).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("57476E4A-9C8D-4D60-93DD-C2E06ABF5E25"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBFunctionUtilities
        Property Environment As IFBEnvironment
        Function BuildGeodesicCircle(ipSpatialLibrary As IFBSpatialLibrary, ByRef ipParameterList As IFBParameterList, ipSpatialReference As ISpatialReference, sName As String, sLabel As String, sDescription As String) As IFBGeometry
        Function FBGeodesicBufferSegment(ipSpatialLibrary As IFBSpatialLibrary, ByRef ipParameterList As IFBParameterList, ipSpatialReference As ISpatialReference, sName As String, sLabel As String, sDescription As String) As IFBGeometry
        Function FBBufferSegment(ipFromPoint As IFBPointProperties, ipToPoint As IFBPointProperties, dRightBuffer As Double, dLeftBuffer As Double, eEndType As pltsFBBufferEndType) As IFBGeometry
        Function AzimuthAzimuth(ipSpatialLibrary As IFBSpatialLibrary, ByRef ipParameterList As IFBParameterList, ipSpatialReference As ISpatialReference, sName As String, sLabel As String, sDescription As String) As IFBGeometryCollection
        Function BuildArc(bClockwise As Boolean, dFromAzimuth As Double, dToAzimuth As Double, dRadius As Double, ipCenterPoint As IPoint, ipSpatialLibrary As IFBSpatialLibrary) As IPolyline
        Sub GetAdjustedAzimuths(ipParameterList As IFBParameterList, <Out> ByRef ipAzimuths As IPropertySet)
    End Interface
End Namespace
