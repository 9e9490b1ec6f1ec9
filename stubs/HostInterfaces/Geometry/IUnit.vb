' Stand-in for the host's IUnit interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("430562a6-9efa-4650-99a8-c407b823e1f9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IUnit
        ReadOnly Property Name As String
        ReadOnly Property FactoryCode As Integer
    End Interface
End Namespace
