' Stand-in for the host's IVariantArray interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("CDB09565-EE40-4F10-A1D4-41E8B3D23EB8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVariantArray
        ReadOnly Property Count As Integer
        Property Element(Index As Integer) As Object
        Sub Add(Element As Object)
        Sub Insert(Index As Integer, Element As Object)
        Sub Remove(Index As Integer)
        Sub RemoveAll()
    End Interface
End Namespace
