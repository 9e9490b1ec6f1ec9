' Stand-in for the host's IClone interface (system).
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.esriSystem
    <ComImport, Guid("633d146b-4958-44e6-ab65-e17bebc6c7e9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IClone
        Function Clone() As IClone
        Sub Assign(src As IClone)
        Function IsEqual(other As IClone) As Boolean
        Function IsIdentical(other As IClone) As Boolean
    End Interface
End Namespace
