' Stand-in for the host's IRowBuffer interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("A6094563-9A32-4920-B888-37F80BB68DB5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IRowBuffer
        Property Value(Index As Integer) As Object
        ReadOnly Property Fields As IFields
    End Interface
End Namespace
