using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The coclass interface of S57UtilsClass: creating it creates the class.
    /// </summary>
    [ComImport, Guid("1FF364BD-F73A-4D4A-BE91-7634575047EF"), CoClass(typeof(S57UtilsClass))]
    public interface S57Utils : IS57Utils
    {
    }
}
