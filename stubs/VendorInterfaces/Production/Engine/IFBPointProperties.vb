' Stand-in for the vendor's feature builder's significant point (a point with its kind, source, label and description).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("524EACCE-5952-49CB-AEC2-F95FE1618561"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBPointProperties
        Property Point As IPoint
        Property Environment As IFBEnvironment
        Property SourceType As pltsFBSignificantPointSourceType
        Property [Type] As pltsFBSignificantPointType
        Property Name As String
        Property Label As String
        Property Description As String
    End Interface
End Namespace
