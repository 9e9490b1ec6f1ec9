' Stand-in for the host's IEditor interface (Editor).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase
Imports ESRI.ArcGIS.Carto
Imports ESRI.ArcGIS.Display
Imports ESRI.ArcGIS.Framework
Imports ESRI.ArcGIS.ArcMapUI
Imports ESRI.ArcGIS.SystemUI
Imports ESRI.ArcGIS.Output
Imports ESRI.ArcGIS.Controls
Imports ESRI.ArcGIS.CartoUI
Imports ESRI.ArcGIS.DisplayUI
Imports ESRI.ArcGIS.GeoprocessingUI
Imports stdole

Namespace ESRI.ArcGIS.Editor
    ''' <summary>
    ''' Declares a subset; ArcObjects' IEditor also has members such as RedoOperation and
    ''' FindExtension.
    ''' </summary>
    <ComImport, Guid("24DEE7BE-AA1C-46D2-BD5E-84BBB918A05E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IEditor
        ReadOnly Property EditState As esriEditState
        ReadOnly Property EditWorkspace As IWorkspace
        ReadOnly Property Map As IMap
        ReadOnly Property Parent As IApplication
        ReadOnly Property Display As IScreenDisplay
        ReadOnly Property EditSelection As IEnumFeature
        ReadOnly Property SelectionCount As Integer
        Property CurrentTask As IEditTask
        Sub StartEditing(Workspace As IWorkspace)
        Sub StopEditing(saveChanges As Boolean)
        Sub StartOperation()
        Sub StopOperation(menuText As String)
        Sub AbortOperation()
        Sub UndoOperation()
    End Interface
End Namespace
