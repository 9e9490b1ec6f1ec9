' Stand-in for the host's IParameter interface (geometry).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geometry
    <ComImport, Guid("1082483b-cef7-4fc9-9732-4d2166d0d9cc"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IParameter
        ReadOnly Property Name As String
        ReadOnly Property FactoryCode As Integer
        Property Value As Double
    End Interface
End Namespace
