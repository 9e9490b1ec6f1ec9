' Stand-in for the host's ITrackCancel interface (system library).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.Geometry
Imports ESRI.ArcGIS.Geodatabase

Namespace ESRI.ArcGIS.esriSystem
    ''' <summary>
    ''' The library's StartTimer, StopTimer and TimerFired are absent here.
    ''' </summary>
    <ComImport, Guid("5A1F43D2-15C7-4671-9928-AC72CB1012F8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ITrackCancel
        Property Progressor As IProgressor
        Property CancelOnClick As Boolean
        Property CancelOnKeyPress As Boolean
        Property CheckTime As Integer
        Function [Continue]() As Boolean
        Sub Cancel()
        Sub Reset()
    End Interface
End Namespace
