' Stand-in for the vendor framework's ICryptographyUtils interface (AES encryption of caller-supplied bytes).
Imports System.Runtime.InteropServices

Namespace ESRI.Production.Engine
    <ComImport, Guid("C7819E9B-EDEC-4798-9F74-ADB02ECC3C3C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)>
    Public Interface ICryptographyUtils
        Function AESEncrypt(ByVal Key As Byte(), ByVal IV As Byte(), ByVal Data As Byte()) As Byte()
        Function AESDecrypt(ByVal Key As Byte(), ByVal IV As Byte(), ByVal Data As Byte()) As Byte()
    End Interface
End Namespace
