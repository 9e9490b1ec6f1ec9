' Stand-in for the vendor's feature builder's construction function.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("1B29EEE2-A15A-431A-B926-47D19344A002"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBFunction
        WriteOnly Property Environment As IFBEnvironment
        ReadOnly Property ParameterInfo As IFBParameterList
        ReadOnly Property Geometries As IFBGeometryCollection
        Function Execute(ipFBFunctionSettings As IFBFunctionSettings, ByRef ipParameterList As IFBParameterList, ByRef ipMessages As IGPMessages) As Boolean
        Function Validate(ipParameterList As IFBParameterList, ByRef ipMessages As IGPMessages) As Boolean
        Sub Reset()
        Function IsSpatialLibrarySupported(ipFBSpatialLibrary As IFBSpatialLibrary) As Boolean
        Function IsGeometryLibrarySupported(ipFBGeometryLibrary As IFBGeometryLibrary) As Boolean
    End Interface
End Namespace
