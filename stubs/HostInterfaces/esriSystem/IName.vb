' Stand-in for the host's IName interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("45D4E38E-A9C3-4277-8CA8-76FDE9A2D30E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IName
        Property NameString As String
        Function Open() As Object
    End Interface
End Namespace
