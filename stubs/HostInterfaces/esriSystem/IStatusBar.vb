' Stand-in for the host's IStatusBar interface (system library: the application's status bar).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("B77D0C34-47B7-4FA7-973D-00985E13C1B8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IStatusBar
        Property Message(pane As Integer) As String
        ReadOnly Property ProgressBar As IStepProgressor
        ReadOnly Property Visible As Boolean
        Sub ShowProgressBar(Message As String, min As Integer, max As Integer, [Step] As Integer, onePanel As Boolean)
        Sub StepProgressBar()
        Sub HideProgressBar()
        Sub PlayProgressAnimation(playAnim As Boolean)
    End Interface
End Namespace
