' Stand-in for the vendor's feature builder's topology operator over feature builder geometries.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("26FBEC88-BA3B-46FA-B978-67295CC9F3AD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBTopologyOperator
        Property Environment As IFBEnvironment
        Function Union(ipFBGeometryCollection As IFBGeometryCollection, bKeepParts As Boolean) As IFBGeometry
    End Interface
End Namespace
