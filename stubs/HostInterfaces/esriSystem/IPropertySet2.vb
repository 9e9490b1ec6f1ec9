' Stand-in for the host's IPropertySet2 interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("EBB5E12A-2D06-47F3-90A5-43E61D2E40CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IPropertySet2
        Inherits IPropertySet
    End Interface
End Namespace
