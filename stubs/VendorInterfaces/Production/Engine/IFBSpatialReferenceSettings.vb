' Stand-in for the vendor's feature builder's spatial reference settings of an environment.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("72F7A72E-6081-486A-84C6-45A53219C14C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBSpatialReferenceSettings
        ReadOnly Property SpatialReference As ISpatialReference
        ReadOnly Property ProjectedCoordinateFormat As ICoordinateMask2
        ReadOnly Property GeographicCoordinateFormat As ICoordinateMask2
    End Interface
End Namespace
