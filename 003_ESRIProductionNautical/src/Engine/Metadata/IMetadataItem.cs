using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// One element of a product's or instance's metadata: its name and value.
    /// </summary>
    [Guid("E189ABB4-8730-481E-A177-D7656B217FC1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMetadataItem
    {
        string ElementName { get; }
        object Value { get; set; }
    }
}
