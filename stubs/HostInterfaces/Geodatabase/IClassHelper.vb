' Stand-in for the host's IClassHelper interface (geodatabase): the class a class extension belongs to.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Geodatabase
    <ComImport, Guid("343A9F4D-95E3-4334-98F4-FB6F07D6205C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface IClassHelper
        ReadOnly Property [Class] As IClass
    End Interface
End Namespace
