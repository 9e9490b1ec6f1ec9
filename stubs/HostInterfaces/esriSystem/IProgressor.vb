' Stand-in for the host's IProgressor interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("0B8F290D-1C93-40BA-975F-C1793C0A22A2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IProgressor
        Property Message As String
        Sub Show()
        Sub Hide()
        Sub [Step]()
    End Interface
End Namespace
