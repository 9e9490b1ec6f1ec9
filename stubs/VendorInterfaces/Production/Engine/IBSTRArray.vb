' Stand-in for the vendor framework's IBSTRArray interface (an array of strings passed to COM calls).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("9F265435-7720-417A-AA7A-625F98A0B60B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IBSTRArray
        ReadOnly Property Count As Integer
        Function GetString(ByVal Index As Integer) As String
        Sub Add(ByVal Value As String)
        Sub AddString(ByVal Value As String)
    End Interface
End Namespace
