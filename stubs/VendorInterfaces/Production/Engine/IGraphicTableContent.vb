' Stand-in for the vendor's graphic table engine's data content of a graphic table.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("2321D007-B06D-4AEB-9F68-4AED281C70CF"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicTableContent
        Property DataContentDefinition As IGteDataContentDefinition
        Sub InvalidateDataContent()
    End Interface
End Namespace
