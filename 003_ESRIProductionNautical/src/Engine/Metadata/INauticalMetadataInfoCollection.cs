using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The stored versions of a product.
    /// </summary>
    [Guid("A5FEFE05-8251-4072-92B3-03B78135AF50")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalMetadataInfoCollection
    {
        int Count { get; }
        INauticalMetadataInfo Next();
        void Reset();
    }
}
