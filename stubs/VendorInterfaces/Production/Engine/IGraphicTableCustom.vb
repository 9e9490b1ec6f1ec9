' Stand-in for the vendor's graphic table engine's custom settings of a graphic table.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("AACF3C3B-97FD-4C21-B347-FAA24FB73279"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGraphicTableCustom
        Property StandardPages As gtePropertyPage
    End Interface
End Namespace
