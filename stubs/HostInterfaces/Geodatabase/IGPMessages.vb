' Stand-in for the host's IGPMessages interface (geodatabase).
Imports System.Runtime.InteropServices
Imports ESRI.ArcGIS.esriSystem
Imports ESRI.ArcGIS.Geometry

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("B0F64F40-AB4D-4CA3-9D6E-8D1DCB3D65E3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IGPMessages
        ReadOnly Property Count As Integer
        ReadOnly Property MaxSeverity As esriGPMessageSeverity
        WriteOnly Property Callback As IGPMessagesCallback
        Function GetMessage(Index As Integer) As IGPMessage
        Sub AddMessage(Message As String)
        Sub AddWarning(Message As String)
        Sub AddError(ErrorCode As Integer, Message As String)
        Sub AddAbort(Message As String)
        Sub ReplaceError(Index As Integer, ErrorCode As Integer, Message As String)
        Sub ReplaceWarning(Index As Integer, Message As String)
        Sub ReplaceMessage(Index As Integer, Message As String)
        Sub AddMessages(Messages As IGPMessages)
        Sub Remove(Index As Integer)
        Sub Clear()
    End Interface
End Namespace
