' Stand-in for the vendor's graphic table engine's element of a cell's content.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("545621B3-6A45-4DEE-A42E-4C8D3C88F613"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteCellContentElement
    End Interface
End Namespace
