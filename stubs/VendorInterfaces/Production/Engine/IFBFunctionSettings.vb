' Stand-in for the vendor's feature builder's function settings (the libraries a function runs with).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("447C0B84-F1EB-42D4-A230-37CB8F063518"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBFunctionSettings
        Function GetSpatialLibrary() As IFBSpatialLibrary
        Function GetGeometryLibrary() As IFBGeometryLibrary
    End Interface
End Namespace
