' Stand-in for the vendor's feature builder's environment (the interpreters, spatial library and settings of an editing session).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("A00C5087-0BF9-4939-BFEE-663CC2D86FA8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBEnvironment
        ReadOnly Property FBGeometryInterpreters As IArray
    End Interface
End Namespace
