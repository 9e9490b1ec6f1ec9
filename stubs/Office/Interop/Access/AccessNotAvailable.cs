// Part of the Office Access interop stand-in: the error every call of the Access application gives, since there is
// no Access engine on this machine (Office Access cannot be had; no Access automation runs under Mono).
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Access
{
    internal static class AccessNotAvailable
    {
        public static COMException Error(string call)
        {
            return new COMException("Microsoft Access is not available: " + call, unchecked((int)0x80040154));
        }
    }
}
