' Stand-in for the host's AppRef coclass interface (framework): the running application; AppRefClass (Host)
' implements it. Declared here, beside IApplication, since vendor interface signatures take AppRef.
Imports System.Runtime.InteropServices

Namespace ESRI.ArcGIS.Framework
    <ComImport, Guid("E1740EC5-9513-11D2-A2DF-0000F8774FB5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface AppRef
        Inherits IApplication
    End Interface
End Namespace
