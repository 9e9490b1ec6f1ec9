using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The coclass interface of S57ProductTableManagerClass: creating it creates the class.
    /// </summary>
    [ComImport, Guid("381D24F5-13F5-4A22-9A1E-61D1C4B51F33"), CoClass(typeof(S57ProductTableManagerClass))]
    public interface S57ProductTableManager : IS57ProductTableManager
    {
    }
}
