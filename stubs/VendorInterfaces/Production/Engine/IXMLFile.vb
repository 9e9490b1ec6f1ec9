' Stand-in for the vendor framework's IXMLFile interface (an XML configuration file).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("FF6CFA18-4B8D-4A97-8B1A-85953F76B905"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IXMLFile
        ReadOnly Property FileName As String
    End Interface
End Namespace
