' Stand-in for the host's IEditSelectionCache interface (editor): the editor's selected features, hit-tested at a point.
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Editor
    <ComImport, Guid("C3546372-8E3E-4F53-89AE-506BB41E478D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditSelectionCache
        Sub Initialize(Editor As IEditor, Tolerance As Integer)
        Function HitTest(Point As IPoint) As Boolean
    End Interface
End Namespace
