' Stand-in for the vendor's feature builder's geometry (a shape with its name, label, description, points and parameters).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("01FFE45D-548A-4261-975F-FAF80EB13286"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBGeometry
        Property Name As String
        Property Label As String
        Property Description As String
        Property FunctionName As String
        Property GeometryType As pltsFBGeometryType
        Property Shape As IGeometry
        ReadOnly Property ShapeCopy As IGeometry
        ReadOnly Property PointProperties As IFBPointPropertiesCollection
        Property Parameters As IFBParameterList
        Property Environment As IFBEnvironment
        Property Source As String
        Function GetDescription(ipSpatialReference As ISpatialReference, sFormat As String, bUseCoordinates As Boolean, iDecimals As Integer) As String
    End Interface
End Namespace
