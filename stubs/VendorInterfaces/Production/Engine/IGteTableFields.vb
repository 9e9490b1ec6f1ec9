' Stand-in for the vendor's graphic table engine's fields of a table's data content.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Production.Engine
    <ComImport, Guid("0B1C3D30-B239-4EAD-921D-1BE844C4A5E3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGteTableFields
    End Interface
End Namespace
