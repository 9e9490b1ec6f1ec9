' Stand-in for the vendor's reviewer library's utilities.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.Reviewer.Public.Engine
    <ComImport, Guid("CAD81E02-2ADB-45F2-A061-438D546E9675"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRevUtils
    End Interface
End Namespace
