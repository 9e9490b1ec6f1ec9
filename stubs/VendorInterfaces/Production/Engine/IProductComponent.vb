' Stand-in for the vendor's framework's component of a product environment (e.g. the catalog or the library's files).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("067B21BB-ABFC-459A-BE7B-92A0DD4C1D75"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProductComponent
    End Interface
End Namespace
