using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The coclass interface of NauticalEngineUtilsClass: creating it creates the class.
    /// </summary>
    [ComImport, Guid("56C922BC-6A45-4BEE-A5ED-5B1D57341CD6"), CoClass(typeof(NauticalEngineUtilsClass))]
    public interface NauticalEngineUtils : INauticalEngineUtils
    {
    }
}
