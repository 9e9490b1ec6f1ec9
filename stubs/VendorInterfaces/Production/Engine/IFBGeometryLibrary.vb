' Stand-in for the vendor's feature builder's geometry library (the geometry operations a function may use).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("A201A3FD-8535-49FC-BA0E-1125BCC9A7E6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBGeometryLibrary
    End Interface
End Namespace
