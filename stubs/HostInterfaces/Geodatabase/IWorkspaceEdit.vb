' Stand-in for the host's IWorkspaceEdit interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("6A5F70AA-F7D8-4296-8667-35454392BFE1"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IWorkspaceEdit
        Sub StartEditing(withUndoRedo As Boolean)
        Sub StopEditing(saveEdits As Boolean)
        Function IsBeingEdited() As Boolean
        Sub StartEditOperation()
        Sub StopEditOperation()
        Sub AbortEditOperation()
        Sub UndoEditOperation()
        Sub RedoEditOperation()
        Sub HasUndos(<Out> ByRef hasUndos As Boolean)
        Sub HasRedos(<Out> ByRef hasRedos As Boolean)
        Sub HasEdits(<Out> ByRef pHasEdits As Boolean)
        Sub EnableUndoRedo()
        Sub DisableUndoRedo()
    End Interface
End Namespace
