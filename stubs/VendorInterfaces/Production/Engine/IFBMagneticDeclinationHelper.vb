' Stand-in for the vendor's feature builder's magnetic declination helper (fills a parameter list's magnetic variation).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("73E68E15-5D92-45FC-B2DA-26C6A21A71B1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBMagneticDeclinationHelper
        Sub GetMagneticDeclination(ByRef ipParameterList As IFBParameterList)
    End Interface
End Namespace
