' Stand-in for the vendor's graphic table engine's interactive table builder (builds the table from its template).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("498EC1E7-AC85-46D3-809A-C386ED166FBB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteInteractiveTableBuilder
        Property Template As IGteGenericTableTemplate
    End Interface
End Namespace
