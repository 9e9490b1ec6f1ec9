using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The coclass interface of ProductConfigurationManagerClass: creating it creates the class.
    /// </summary>
    [ComImport, Guid("F7D079A9-4CF8-4204-92FC-16B2249DA104"), CoClass(typeof(ProductConfigurationManagerClass))]
    public interface ProductConfigurationManager : IProductConfigurationManager
    {
    }
}
