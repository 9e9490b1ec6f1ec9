' Stand-in for the vendor framework's ICDRModelVersion interface (the data model version a production database uses).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("E597374F-C1AE-409D-8F48-C17D3D6A70CD"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICDRModelVersion
        ReadOnly Property ModelVersionID As Integer
    End Interface
End Namespace
