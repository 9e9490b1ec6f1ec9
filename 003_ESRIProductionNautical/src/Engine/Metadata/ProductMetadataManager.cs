using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The coclass interface of ProductMetadataManagerClass: creating it creates the class.
    /// </summary>
    [ComImport, Guid("1C047BA4-F525-442B-807D-AFC61EF1661B"), CoClass(typeof(ProductMetadataManagerClass))]
    public interface ProductMetadataManager : IProductMetadataManager
    {
    }
}
