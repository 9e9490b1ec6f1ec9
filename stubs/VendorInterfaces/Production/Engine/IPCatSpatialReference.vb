' Stand-in for the vendor product catalog's spatial reference entry of an instance.
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("850962C7-81D6-4867-B3E1-60CCACDCC1E5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPCatSpatialReference
        ReadOnly Property SpatialReference As Global.ESRI.ArcGIS.Geometry.ISpatialReference
    End Interface
End Namespace
