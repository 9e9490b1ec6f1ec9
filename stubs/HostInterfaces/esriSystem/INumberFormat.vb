' Stand-in for the host's INumberFormat interface (system library: formats numbers as text).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("B1D1C244-0488-43F1-8ADF-B8B96DBEB520"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface INumberFormat
        Function ValueToString(Value As Double) As String
    End Interface
End Namespace
