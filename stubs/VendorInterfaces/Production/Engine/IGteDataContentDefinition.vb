' Stand-in for the vendor's graphic table engine's definition of a table's data content.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("73EC66EB-F366-4E82-93FE-6A86D7A8523A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteDataContentDefinition
    End Interface
End Namespace
