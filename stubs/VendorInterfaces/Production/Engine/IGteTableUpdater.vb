' Stand-in for the vendor's graphic table engine's table updater (the part that keeps a table's content).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("16D42151-AF9A-414F-9A5D-F0991D4207FC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteTableUpdater
        ReadOnly Property GraphicTableRef As IGraphicTableRef
        Sub Initialize(ipTableRef As IGraphicTableRef)
        Sub Uninitialize()
    End Interface
End Namespace
