' Stand-in for the vendor's feature builder's geometry settings of an environment.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("82954A79-53E1-43F8-B8F3-1DE6D0027539"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IFBGeometrySettings
        ReadOnly Property SegmentLength As Double
    End Interface
End Namespace
