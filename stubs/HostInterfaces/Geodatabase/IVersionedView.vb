' Stand-in for the host's IVersionedView interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("8F9E9440-5B14-4431-A151-1E0AE887EF11"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IVersionedView
        ReadOnly Property HasVersionedView As Boolean
        ReadOnly Property VersionedViewName As String
        Sub CreateVersionedView(viewName As String)
        Sub DropVersionedView()
    End Interface
End Namespace
