' Stand-in for the host's IStringArray interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("9E7365E6-47A9-452E-9E05-13FA2889F808"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStringArray
        ReadOnly Property Count As Integer
        Property Element(Index As Integer) As String
        Sub Add(Element As String)
        Sub Insert(Index As Integer, Element As String)
        Sub Remove(Index As Integer)
        Sub RemoveAll()
    End Interface
End Namespace
