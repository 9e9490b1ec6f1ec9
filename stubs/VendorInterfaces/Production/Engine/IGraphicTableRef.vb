' Stand-in for the vendor's graphic table engine's reference to a graphic table (what its updater is given).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("66FCC960-6586-4AAD-932B-DED617BCD957"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicTableRef
    End Interface
End Namespace
